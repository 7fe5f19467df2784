/*
 * Builds the practice-mode submenu and turns the chosen mode into global game settings. Init
 * builds the visible mode list, leaving out Horse when ProhibitGames is set. From that one name
 * list it derives the labels, detail texts, enum values and preview textures, so all four arrays
 * share indices. Up, Down and touch selection move currentItem and refresh the colours, price and
 * preview. Next writes Game.Type, the round count and the player array, chooses the player-count
 * options for the third-level menu, and moves the shared NewMenu2D state to Player.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using I2.Loc;

public class NewMenu2D_Practice : NewMenu2D_Base {
	public enum PracticeType
	{
		CountUp = 0,
		Bermuda,
		Sniper,
		Archery,
		Horse,
		Bull_Practice,
        Double_Practice,
        Triple_Practice,
	}

	public PracticeType[] nowPracticeType;
    private bool MaskOn = false;
    protected override void Init()
	{
		GameSettingDatas a = GameSettingDatas.GetInstance();

		List<string> p_list = new List<string>();
		p_list.Add ("CountUp");
		p_list.Add ("Bermuda");
		p_list.Add ("Sniper");
		p_list.Add ("Archery");
		
		// With ProhibitGames set the list has 7 entries instead of 8, so every entry after Archery
		// shifts down by one. Next and ChangePrice therefore look up nowPracticeType[currentItem]
		// instead of using currentItem as a mode number.
		if (!a.ProhibitGames) 
		{
			p_list.Add("Horse");
		}
		p_list.Add ("Bull_Practice");
		p_list.Add ("Double_Practice");
		p_list.Add ("Triple_Practice");
		
		ItemString = new string[p_list.Count];
		previewsText = new string[p_list.Count];
		for(int i = 0;i < p_list.Count;i++)
		{
			ItemString [i] = ScriptLocalization.Get ("Menu2D_" + p_list [i]);
			previewsText [i] = ScriptLocalization.Get ("Menu2D_detail_" + p_list [i]);	
		}
		
		nowPracticeType = new PracticeType[p_list.Count];
		for(int i = 0;i < p_list.Count;i++)
		{
			// Enum.Parse needs each list string to match a PracticeType member name exactly, so
			// renaming either side breaks this loop.
			nowPracticeType[i] = (PracticeType)Enum.Parse(typeof(PracticeType),p_list[i]);
		}
		previews = new Texture[p_list.Count];
		for (int i = 0; i < previews.Length; i++) 
		{
			// The `as` cast leaves the entry null when no texture exists at that Resources path.
			previews [i] = Resources.Load ("Texture/NewMenu2D/Preview/" + p_list [i]) as Texture;
		}
	}
	
	#region ----- Select Function -----
	public override void Up()
	{
        // Every navigation input is ignored while MaskOn is set.
        if (MaskOn) return;
		// Selection wraps around: with 8 modes, Up from 0 lands on 7; with Horse removed, it lands
		// on 6.
		currentItem--;
		if(currentItem < 0)
		{
			currentItem = ItemString.Length-1;
		}
		ChangeSelectItemColor(ItemStatus.SecondItem, currentItem);
		ChangePrice();
		NewMenu2D.instance.ChangePreviewImageAndText(previewsText[currentItem]);
	}
	public override void Down()
	{
        if (MaskOn) return;
        currentItem++;
		if(currentItem > ItemString.Length-1)
		{
			currentItem = 0;
		}
		ChangeSelectItemColor(ItemStatus.SecondItem, currentItem);
		ChangePrice();
		NewMenu2D.instance.ChangePreviewImageAndText(previewsText[currentItem]);
	}
	public override void Back()
	{
        if (MaskOn) return;
        NewMenu2D.instance.curState = NewMenu2D.MainItemState.MAIN;
		NewMenu2D.instance.UpdatePointTarget();
		GoToBack();
        ChangeSelectItemColor(ItemStatus.SecondItem, -1);
		ChangeSelectItemColor(ItemStatus.FirstItem, NewMenu2D.instance.point.currentItem);
	}
	
	private IEnumerator IEBack()
	{
		yield return null;
		ChangeSelectItemColor(ItemStatus.FirstItem, NewMenu2D.instance.point.currentItem);
        
    }
	
	public override void Next(bool p_isTouch)
	{
		switch (nowPracticeType[currentItem]) {
		
		case PracticeType.CountUp:
			Game.Type = GameType.OnlinePK_CountUP;
			Game.IsTeam = false;
			Game.MaxRound = 8;
            Game.IsTeam = false;
            break;
		
		case PracticeType.Bermuda:
			Game.Type = GameType.OnlinePK_Bermuda;
			Game.IsTeam = false;
			Game.MaxRound = 13;
            Game.IsTeam = false;
            break;
		
		case PracticeType.Sniper:
			Game.Type =  GameType.OnlinePK_Sniper;
			Game.IsTeam = false;
			Game.MaxRound = 8;
            // Game.Player is reallocated at Game.MaxPlayer length for every mode except CountUp
            // and Bermuda, which keep the existing array.
            Game.Player = new PlayerObject[Game.MaxPlayer];//from menu2d need new player
			break;

		case PracticeType.Archery:
			Game.Type =  GameType.OnlinePK_Archery;
			Game.IsTeam = false;
			Game.MaxRound = 8;
			Game.Player = new PlayerObject[Game.MaxPlayer];
			break;

		case PracticeType.Horse:
			Game.Type = GameType.OnlinePK_HORSE;
			Game.IsTeam = false;
			Game.MaxRound = 15;
			Game.Player = new PlayerObject[Game.MaxPlayer];
			break;

		case PracticeType.Bull_Practice:
			Game.Type = GameType.OnlinePK_Bull_Practice;
			Game.IsTeam = false;
			Game.MaxRound = 25;
			Game.Player = new PlayerObject[Game.MaxPlayer];
			break;
        case PracticeType.Double_Practice:
            Game.Type = GameType.OnlinePK_Double_Practice;
            Game.IsTeam = false;
            Game.MaxRound = 25;
            Game.Player = new PlayerObject[Game.MaxPlayer];
            break;
        case PracticeType.Triple_Practice:
            Game.Type = GameType.OnlinePK_Triple_Practice;
            Game.IsTeam = false;
            Game.MaxRound = 25;
            Game.Player = new PlayerObject[Game.MaxPlayer];
            break;
        }
		
		// Every mode offers 1P to 4P. Only CountUp, Bermuda and Sniper add 2v2, and only CountUp
		// and Sniper add a Rankings entry.
		List<newMenu2DThirdType> p_thirdList = new List<newMenu2DThirdType> ();
		p_thirdList.Add (newMenu2DThirdType._1P);
		p_thirdList.Add (newMenu2DThirdType._2P);
		p_thirdList.Add (newMenu2DThirdType._3P);
		p_thirdList.Add (newMenu2DThirdType._4P);

		//判斷是否可使用 2v2 & 2v2/Rankings 選項
		if (Game.Type == GameType.OnlinePK_CountUP)
		{
			p_thirdList.Add (newMenu2DThirdType._2v2);
			p_thirdList.Add (newMenu2DThirdType._Rankings);
		}
		if (Game.Type == GameType.OnlinePK_Bermuda) 
		{
			p_thirdList.Add (newMenu2DThirdType._2v2);
		}

		if (Game.Type == GameType.OnlinePK_Sniper) 
		{
			p_thirdList.Add (newMenu2DThirdType._2v2);
			p_thirdList.Add (newMenu2DThirdType._Rankings);
		}
		
		// The third-level items are set and the state switched to Player before UpdatePointTarget.
		// This way point.ItemString, read just below, is taken after the pointer has moved to the
		// new menu.
		NewMenu2D.instance.ThirdPage.SetThirdItemText (p_thirdList.ToArray ());
		NewMenu2D.instance.preState = NewMenu2D.MainItemState.Practice;
		NewMenu2D.instance.curState = NewMenu2D.MainItemState.Player;
		NewMenu2D.instance.UpdatePointTarget();
		ChangeThridItemText(NewMenu2D.instance.point.ItemString);
		Game.GAME_NAME = GameParams.GetGameName (Game.Type);
		GoToNext(ItemStatus.ThirdItem, ItemStatus.SecondItem, currentItem,false,p_isTouch);
	}
	#endregion
	
	public override void ChangePrice()
	{
		// Every PracticeType member has a case below, so this starting value is replaced for all
		// eight modes.
		GameType gameType = GameType.OnlinePK_301;
		switch (nowPracticeType[currentItem]) {
		
		case PracticeType.CountUp:
			gameType = GameType.OnlinePK_CountUP;
			break;
		
		case PracticeType.Bermuda:
			gameType = GameType.OnlinePK_Bermuda;
			break;
		
		case PracticeType.Sniper:
			gameType = GameType.OnlinePK_Sniper;
			break;

		case PracticeType.Archery:
			gameType = GameType.OnlinePK_Archery;
			break;

		case PracticeType.Horse:
			gameType = GameType.OnlinePK_HORSE;
			break;

        case PracticeType.Double_Practice:
            gameType = GameType.OnlinePK_Double_Practice;
            break;
        case PracticeType.Bull_Practice:
			gameType = GameType.OnlinePK_Bull_Practice;
			break;
        case PracticeType.Triple_Practice:
            gameType = GameType.OnlinePK_Triple_Practice;
            break;
        }
		NewMenu2D.instance.ShowGamePrice(gameType, (GameType)(-1));
	}

	public override void Touch_ChangeSelect(int p_number)
	{
		currentItem = p_number;
		// A first touch previews the item. A repeated touch confirms it, passing false as Next's
		// touch flag when CheckOnline equals 2 and true otherwise.
		if(pressCount != p_number)
		{
			
			ChangeSelectItemColor(ItemStatus.SecondItem, currentItem);
			ChangePrice();
			NewMenu2D.instance.OpenPreviewImage();
			NewMenu2D.instance.CloseThridItem();
			NewMenu2D.instance.ChangePreviewImageAndText(previewsText[currentItem]);
			pressCount = p_number;
		}
		else if(CheckOnline == 2)
		{
			Next (false);
		}else{
			Next (true);
		}
	}
}
