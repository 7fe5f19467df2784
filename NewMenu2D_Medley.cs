/*
 * Runs the medley game submenu, a list of eight choices whose labels and preview texts sit in two
 * arrays at matching indices. Up, Down and Touch_ChangeSelect move currentItem around the list and
 * refresh the highlight, price and preview through the shared NewMenu2D.instance. Next either sets
 * up a SuperV match and loads a login scene (item 0), or stores the chosen GameType in gametype
 * and moves the shared menu to the player step. While MaskOn is true, Up, Down and Back do
 * nothing.
 */
using System;
using System.IO;
using System.Collections;
using UnityEngine;
using I2.Loc;
using MileRia.Assets.Script.Init.Network;
using System.Collections.Generic;
using UnityEngine.UI;
public class NewMenu2D_Medley : NewMenu2D_Base
{
    bool MaskOn;
    [HideInInspector]
    public GameType gametype = GameType.Medley_301;

    protected override void Init()
    {
        // Index order here must match the switch cases in Next and ChangePrice, so adding an item
        // means changing all four places.
        ItemString = new string[8];
        ItemString[0] = ScriptLocalization.Get("Menu2D_SuperV");
        ItemString[1] = "301";
        ItemString[2] = "501";
        ItemString[3] = "701";
        ItemString[4] = ScriptLocalization.Get("Menu2D_301CR");
        ItemString[5] = ScriptLocalization.Get("Menu2D_501CR");
        ItemString[6] = ScriptLocalization.Get("Menu2D_701CR");
        ItemString[7] = ScriptLocalization.Get("Menu2D_Cricket");

        previewsText = new string[8];
        previewsText[0] = ScriptLocalization.Get("Menu2D_detail_SuperV");
        previewsText[1] = ScriptLocalization.Get("Menu2D_All301");
        previewsText[2] = ScriptLocalization.Get("Menu2D_All501");
        previewsText[3] = ScriptLocalization.Get("Menu2D_All701");
        previewsText[4] = ScriptLocalization.Get("Menu2D_detail_301CR");
        previewsText[5] = ScriptLocalization.Get("Menu2D_detail_501CR");
        previewsText[6] = ScriptLocalization.Get("Menu2D_detail_701CR");
        previewsText[7] = ScriptLocalization.Get("Menu2D_AllCR");
    }



    public override void Up()
    {
        if (MaskOn)
            return;
        // Wraps from the top to the bottom: at 0, Up gives -1, which becomes ItemString.Length - 1
        // = 7.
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
        if (MaskOn)
            return;
        // Wraps from the bottom to the top: at 7, Down gives 8, which is past the last index and
        // becomes 0.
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
        if (MaskOn)
            return;
        // Returns the shared menu to MAIN, clears this list's highlight with -1, then highlights
        // the main menu's current item again.
        NewMenu2D.instance.curState = NewMenu2D.MainItemState.MAIN;
        NewMenu2D.instance.UpdatePointTarget();
        GoToBack();
        ChangeSelectItemColor(ItemStatus.SecondItem, -1);
        ChangeSelectItemColor(ItemStatus.FirstItem, NewMenu2D.instance.point.currentItem);
    }
    /// <summary>
    /// Waits one frame before highlighting the main menu's current item.
    /// </summary>
    IEnumerator IEBack()
    {
        yield return null;
        ChangeSelectItemColor(ItemStatus.FirstItem, NewMenu2D.instance.point.currentItem);
    }
    public override void Next(bool p_isTouch)
    {
        // Item 0 returns early and skips the state change and GoToNext. An index outside 0..7
        // leaves gametype as it was.
        switch (currentItem)
        {
            case 0:
                StartSuperVgames();
                return;
            case 1:
                gametype = GameType.Medley_301;
                break;
            case 2:
                gametype = GameType.Medley_501;
                break;
            case 3:
                gametype = GameType.Medley_701;
                break;
            case 4:
                gametype = GameType.Medley_301CR;
                break;
            case 5:
                gametype = GameType.Medley_501CR;
                break;
            case 6:
                gametype = GameType.Medley_701CR;
                break;
            case 7:
                gametype = GameType.Medley_Cricket;
                break;
        }
        // preState records this menu so the player step knows where it came from. The point calls
        // below run after UpdatePointTarget has handled the new state.
        NewMenu2D.instance.preState = NewMenu2D.MainItemState.Medley;
        NewMenu2D.instance.curState = NewMenu2D.MainItemState.MedleyPlayer;
        NewMenu2D.instance.UpdatePointTarget();

        NewMenu2D.instance.point.ChangePrice();
        ChangeThridItemText(NewMenu2D.instance.point.ItemString);

        GoToNext(ItemStatus.ThirdItem, ItemStatus.SecondItem, currentItem, false, p_isTouch);
    }

    public override void ChangePrice()
    {
        // Classic_301_1 remains only if currentItem is outside 0..7. Items 1 to 7 all show the
        // price for GameType.None, and item 0 uses the two-argument overload and returns.
        GameType Target = GameType.Classic_301_1;
        switch (currentItem)
        {
            case 0:
                Target = GameType.Medley_SuperV;
                NewMenu2D.instance.ShowGamePrice(GameType.Medley_SuperV, GameType.Medley_SuperV);
                return;
            case 1:
                Target = GameType.None;
                break;
            case 2:
                Target = GameType.None;
                break;
            case 3:
                Target = GameType.None;
                break;
            case 4:
                Target = GameType.None;
                break;
            case 5:
                Target = GameType.None;
                break;
            case 6:
                Target = GameType.None;
                break;
            case 7:
                Target = GameType.None;
                break;
        }
        NewMenu2D.instance.ShowGamePrice(Target);
    }

    public void StartSuperVgames()
    {
        // Fills the static Game and GamePK settings for a best-of-five, two-player match: five
        // rounds, three wins needed, and 15 rounds per game.
        Game.Type = GameType.Medley_SuperV;
        GamePK.MatchType = GameType.Classic_701;

        Game.GAME_NAME = GameParams.GetGameName(GamePK.MatchType);

        if (GamePK.CynoNixPKGameNowRound != 0)
            GamePK.CynoNixPKGameNowRound = 0;

        GamePK.CynoNixPKGameMaxRound = 5;
        GamePK.winMax = 3;

        // Each player gets one winner flag per round, so the array length must equal
        // CynoNixPKGameMaxRound (5).
        GamePK.CalsaTroWinnerFlag1 = new int[5];
        GamePK.CalsaTroWinnerFlag2 = new int[5];

        Game.MaxRound = 15;
        Game.MaxScore = 701;

        GamePK.Type = GameType.Game01_Score501;
        GamePK.Game01MaxScore = GamePK.Game01MaxScoreEnum.Leg501;
        Game.MaxPlayer = 2;
        Game.MaxRound = 15;
        Game.Player = new PlayerObject[Game.MaxPlayer];
        GamePK.CalsaTroCode = GamePK.CalsaTroPKenum.MedleySuperVGame;

        // Marks every round as undecided with -1. The inner loop repeats the same two assignments.
        for (int x = 0; x < GamePK.CynoNixPKGameMaxRound; x++)
        {
            for (int y = 0; y < 2; y++)
            {
                GamePK.CalsaTroWinnerFlag1[x] = -1;
                GamePK.CalsaTroWinnerFlag2[x] = -1;
            }
        }
        // Business setups go to the card login scene and all others go to the player login scene.
        if (GameParams.GetInstance().IsBusiness)
        {
            Game.LoadLevel(SceneMenu.CardLogin);
        }
        else
        {
            Game.LoadLevel(SceneMenu.PlayerLogin);
        }
    }
    public override void Touch_ChangeSelect(int p_number)
    {
        // pressCount holds the last tapped index. The first tap on an item selects and previews
        // it, and a second tap on the same item calls Next.
        currentItem = p_number;
        if (pressCount != p_number)
        {
            ChangeSelectItemColor(ItemStatus.SecondItem, currentItem);
            ChangePrice();
            NewMenu2D.instance.OpenPreviewImage();
            NewMenu2D.instance.CloseThridItem();
            NewMenu2D.instance.ChangePreviewImageAndText(previewsText[currentItem]);
            pressCount = p_number;
        }
        else
        {
            // When CheckOnline is 2, Next receives false as its touch flag.
            if (CheckOnline == 2)
                Next(false);
            else
                Next(true);
        }

    }

}
