/*
 * Builds the fun-zone game list for the second menu column and turns a confirmed choice into game
 * settings before opening the player-count column. Init decides which games appear and fills the
 * parallel arrays ItemString, previewsText, nowFunZoneType and previews, all indexed by
 * currentItem. Up, Down and touch input move currentItem and refresh highlight, price and preview.
 * Next writes the static Game fields, fills the third page and switches the shared NewMenu2D
 * state. Init must run before any of these, because they all index its arrays.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class NewMenu2D_FunZone : NewMenu2D_Base
{
    public enum FunZoneType
    {
        Hunter,
        Hunter701,
        Roulette,
        TicTacToe,
        Boxing,
        FSeven,
        SuperBartender,
        BigBull,
        ShootOut,
        AYCP
    }

    /// <summary>
    /// Game kind for each visible entry, parallel to ItemString. Next and ChangePrice switch on
    /// nowFunZoneType[currentItem], so its order must match the list built in Init.
    /// </summary>
    public FunZoneType[] nowFunZoneType;
    private bool MaskOn;
    protected override void Init()
    {
        GameSettingDatas tmpSetting = GameSettingDatas.GetInstance();
        // Entry order here fixes every index in the menu. Roulette, FSeven and SuperBartender drop
        // out when ProhibitGames is set, ShootOut needs DevelopMenu.ShootOut, and AYCP needs
        // Game.isBusiness. Example: with ProhibitGames on, ShootOut off and no business mode, the
        // list is Hunter, Hunter701, TicTacToe, Boxing, BigBull, so index 2 is TicTacToe.
        List<string> __itemString = new List<string>();
        __itemString.Add("Hunter");
        __itemString.Add("Hunter701");
        if (!tmpSetting.ProhibitGames)
        {
            __itemString.Add("Roulette");
        }
        __itemString.Add("TicTacToe");
        __itemString.Add("Boxing");

        if (!tmpSetting.ProhibitGames)
        {
            __itemString.Add("FSeven");
        }
        if (!tmpSetting.ProhibitGames)
        {
            __itemString.Add("SuperBartender");
        }
        __itemString.Add("BigBull");
        if (DevelopMenu.ShootOut)
        {
            __itemString.Add("ShootOut");
        }
        if (Game.isBusiness)
        {
            __itemString.Add("AYCP");
        }

        ItemString = new string[__itemString.Count];
        previewsText = new string[__itemString.Count];

        for (int i = 0; i < __itemString.Count; i++)
        {
            // Each name becomes localization keys by prefix: Hunter gives Menu2D_Hunter for the
            // label and Menu2D_detail_Hunter for the preview text.
            ItemString[i] = I2.Loc.ScriptLocalization.Get("Menu2D_" + __itemString[i]);
            previewsText[i] = I2.Loc.ScriptLocalization.Get("Menu2D_detail_" + __itemString[i]);
        }
        nowFunZoneType = new FunZoneType[__itemString.Count];
        for (int i = 0; i < __itemString.Count; i++)
        {
            // Enum.Parse needs each string to match a FunZoneType member name exactly, otherwise
            // it throws.
            nowFunZoneType[i] = (FunZoneType)System.Enum.Parse(typeof(FunZoneType), __itemString[i]);
        }
        previews = new Texture[__itemString.Count];
        for (int i = 0; i < previews.Length; i++)
        {
            // Preview textures are looked up under Resources by the same name; the as cast leaves
            // null when no Texture is found there.
            previews[i] = Resources.Load("Texture/NewMenu2D/Preview/" + __itemString[i]) as Texture;
        }
    }

    public override void Up()
    {
      if(MaskOn==true){
        return;
      }

        // Moving up from the first entry wraps to the last; highlight, price and preview text are
        // then refreshed for the new index.
        currentItem--;
        if (currentItem < 0)
        {
            currentItem = ItemString.Length - 1;
        }
        ChangeSelectItemColor(ItemStatus.SecondItem, currentItem);
        ChangePrice();
        NewMenu2D.instance.ChangePreviewImageAndText(previewsText[currentItem]);
    }

    public override void Down()
    {
      if(MaskOn==true){
        return;
      }

        // Moving down past the last entry wraps to index 0.
        currentItem++;
        if (currentItem > ItemString.Length - 1)
        {
            currentItem = 0;
        }

        ChangeSelectItemColor(ItemStatus.SecondItem, currentItem);
        ChangePrice();
        NewMenu2D.instance.ChangePreviewImageAndText(previewsText[currentItem]);
    }

    public override void Back()
    {
      if(MaskOn==true){
        return;
      }

        // The state must change before UpdatePointTarget so that NewMenu2D.instance.point refers
        // to the main column. The second column is then cleared with -1 and the main column's
        // currentItem is highlighted again.
        NewMenu2D.instance.curState = NewMenu2D.MainItemState.MAIN;
        NewMenu2D.instance.UpdatePointTarget();

        GoToBack();
        ChangeSelectItemColor(ItemStatus.SecondItem, -1);
        ChangeSelectItemColor(ItemStatus.FirstItem, NewMenu2D.instance.point.currentItem);
    }

    IEnumerator IEBack()
    {
        yield return null;
      ChangeSelectItemColor(ItemStatus.FirstItem, NewMenu2D.instance.point.currentItem);
    }

    public override void Next(bool p_isTouch)
    {
        // Each game case sets type, team flag and round cap. Only TicTacToe, FSeven,
        // SuperBartender and ShootOut also set MaxPlayer, while BigBull sizes the Player array
        // from whatever MaxPlayer already holds. AYCP sets no Game fields and leaves Next at once
        // when AllYouCanPlay_Mod is on.
        switch (nowFunZoneType[currentItem])
        {
            case FunZoneType.Hunter:

                Game.Type = GameType._501HUNTER;
                Game.IsTeam = false;
                Game.MaxRound = 10;
                break;
            case FunZoneType.Hunter701:

                Game.Type = GameType._701HUNTER;
                Game.IsTeam = false;
                Game.MaxRound = 20;
                break;
            case FunZoneType.Roulette:

                Game.Type = GameType._ROULETTE;
                Game.IsTeam = false;
                Game.MaxRound = 10;
                break;
            case FunZoneType.TicTacToe:

                Game.Type = GameType._TICTACTOE;
                Game.IsTeam = false;
                Game.MaxRound = 12;
                Game.MaxPlayer = 2;
                Game.Player = new PlayerObject[Game.MaxPlayer];
                break;
            case FunZoneType.Boxing:

                Game.Type = GameType._BOXING;
                Game.IsTeam = false;
                Game.MaxRound = 10;
                break;
            case FunZoneType.FSeven:

                Game.Type = GameType._FSEVEN;
                Game.IsTeam = false;
                Game.MaxRound = 8;
                Game.MaxPlayer = 4;
                Game.Player = new PlayerObject[Game.MaxPlayer];
                break;
            case FunZoneType.SuperBartender:

                Game.Type = GameType._SUPERBARTENDER;
                Game.IsTeam = false;
                Game.MaxRound = 8;
                Game.MaxPlayer = 4;
                Game.Player = new PlayerObject[Game.MaxPlayer];
                break;
            case FunZoneType.BigBull:

                Game.Type = GameType._BIGBULL;
                Game.IsTeam = false;
                Game.MaxRound = 8;
                Game.Player = new PlayerObject[Game.MaxPlayer];
                break;
            case FunZoneType.ShootOut:

                Game.Type = GameType._SHOOTOUT;
                Game.IsTeam = false;
                Game.MaxRound = 8;
                Game.MaxPlayer = 4;
                Game.Player = new PlayerObject[Game.MaxPlayer];
                break;
            case FunZoneType.AYCP:
                if (AllYouCanPlayManger.AllYouCanPlay_Mod)
                {
                    return;
                }
                break;  
        }

        // Player-count choices for the third column: 1P only for FSeven, ShootOut and BigBull, 2P
        // always, and 3P/4P for every type but TicTacToe, so TicTacToe offers only 2P. For AYCP,
        // Game.Type keeps its earlier value and decides this list.
        List<newMenu2DThirdType> thirdItem = new List<newMenu2DThirdType>();
        if (Game.Type == GameType._FSEVEN || Game.Type == GameType._SHOOTOUT || Game.Type == GameType._BIGBULL)
        {
            thirdItem.Add(newMenu2DThirdType._1P);
        }
        thirdItem.Add(newMenu2DThirdType._2P);
        if (Game.Type != GameType._TICTACTOE)
        {
            thirdItem.Add(newMenu2DThirdType._3P);
            thirdItem.Add(newMenu2DThirdType._4P);
        }

        NewMenu2D.instance.ThirdPage.SetThirdItemText(thirdItem.ToArray());

        // preState records this column so the next screen can return here.
        NewMenu2D.instance.preState = NewMenu2D.MainItemState.FunZone;

			// AYCP outside business mode shows a hint and stops before curState changes. In
			// business mode it opens the all-you-can-play page, and every other game opens the
			// player page.
			if(nowFunZoneType[currentItem] == FunZoneType.AYCP){
			if(!GameParams.GetInstance().IsBusiness){
				PopupSystem.DisplayHintMessage(I2.Loc.ScriptLocalization.Get("CantUsedInNormalMode"));
				return;
			}
            NewMenu2D.instance.curState = NewMenu2D.MainItemState.AllYouCanPlay;
            NewMenu2D.instance.UpdatePointTarget();
        }
        else
        {
            NewMenu2D.instance.curState = NewMenu2D.MainItemState.Player;
        }

        // After the state change, point is the newly targeted menu, so its price and item texts
        // feed the third column.
        NewMenu2D.instance.point.ChangePrice();


        NewMenu2D.instance.UpdatePointTarget();

        ChangeThridItemText(NewMenu2D.instance.point.ItemString);
        if (nowFunZoneType[currentItem] == FunZoneType.AYCP)
        {
            Game.GAME_NAME = I2.Loc.ScriptLocalization.Get("Menu2D_AYCP");
        }
        else
        {
            Game.GAME_NAME = GameParams.GetGameName(Game.Type);
        }

        // Opens the third column from the current second-column index; p_isTouch is passed through
        // from the caller.
        GoToNext(ItemStatus.ThirdItem,ItemStatus.SecondItem, currentItem, false, p_isTouch);
    }

    public override void ChangePrice()
    {
      // Every FunZoneType case overwrites the Game.Type starting value, so the highlighted entry
      // is priced rather than the last stored game. AYCP maps to Undefined.
      GameType tmpGame = Game.Type;
        switch (nowFunZoneType[currentItem])
        {
            case FunZoneType.Hunter:
                tmpGame = GameType._501HUNTER;
              break;
            case FunZoneType.Hunter701:
              tmpGame = GameType._701HUNTER;
              break;
            case FunZoneType.Roulette:
              tmpGame = GameType._ROULETTE;
              break;
            case FunZoneType.TicTacToe:
              tmpGame = GameType._TICTACTOE;
              break;
            case FunZoneType.Boxing:
              tmpGame = GameType._BOXING;
              break;
            case FunZoneType.FSeven:
              tmpGame = GameType._FSEVEN;
              break;
            case FunZoneType.SuperBartender:
              tmpGame = GameType._SUPERBARTENDER;
              break;
            case FunZoneType.BigBull:
              tmpGame = GameType._BIGBULL;
              break;
            case FunZoneType.ShootOut:
              tmpGame = GameType._SHOOTOUT;
              break;
            case FunZoneType.AYCP:
                tmpGame = GameType.Undefined;
                break;
        }

        NewMenu2D.instance.ShowGamePrice(tmpGame, GameType.Undefined, 3);
    }

    /// <summary>
    /// A touch on a new entry only selects it, opens the preview and closes the third column.
    /// pressCount remembers that entry, so a second touch on it confirms through Next. CheckOnline
    /// equal to 2 passes false as p_isTouch; any other value passes true.
    /// </summary>
    public override void Touch_ChangeSelect(int p_number)
    {
        currentItem = p_number;
        if (pressCount != p_number)
        {
            ChangeSelectItemColor(ItemStatus.SecondItem, currentItem);
            ChangePrice();
            NewMenu2D.instance.OpenPreviewImage();
            Debug.Log("open preview window");
            NewMenu2D.instance.CloseThridItem();
            NewMenu2D.instance.ChangePreviewImageAndText(previewsText[currentItem]);
            pressCount = p_number;
        }
        else
        {
            if (CheckOnline == 2)
            {
                Next(false);
            }
            else
            {
                Next(true);
            }
        }

    }
}
