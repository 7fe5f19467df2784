/*
 * Drives a two-entry submenu, the online lobby and the rankings, through the base class's Up,
 * Down, Back and Next hooks. Init fills the labels and preview texts from localization and sets
 * the gamble rankings to data set 1. Every navigation call first checks for a showing hint popup;
 * if there is one, the call closes it and uses up that input. Next either loads the online lobby
 * scene or switches the shared NewMenu2D state to the rankings panel.
 */
using UnityEngine;

public class NewMenu2D_OnlinePK: NewMenu2D_Base {
	private	static 	UnityEngine.Events.UnityAction 	qm;  
	
	protected override void Init()
	{
		ItemString = new string[2];
		ItemString[0] = I2.Loc.ScriptLocalization.Get ("Menu_BtnVSOnline");
		ItemString[1] = I2.Loc.ScriptLocalization.Get ("Menu2D_Rankings");
		previewsText = new string[2];
		previewsText[0] = I2.Loc.ScriptLocalization.Get ("Menu_BtnVSOnline");
		previewsText[1] = I2.Loc.ScriptLocalization.Get ("Menu2D_Rankings");
		NewMenu2D.instance.GambleRankings1.SetGamble_RankDataNumber (1);
	}
	
	#region ----- Select Function -----
	public override void Up()
	{
		if(PopupSystem.IsHintMessageShowing())
		{
			Game.PlayAudio( AudioName.System_panel_close );
			PopupSystem.ClearPopup();
			return;
		}
		
		// Selection wraps around: Up from item 0 goes to the last index (1 here), and Down from 1
		// returns to 0.
		currentItem--;
		if(currentItem < 0)
		{
			currentItem = ItemString.Length-1;
		}
		ChangeSelectItemColor(ItemStatus.SecondItem, currentItem);
		NewMenu2D.instance.ChangePreviewImageAndText(previewsText[currentItem]);
	}
	public override void Down()
	{
		if(PopupSystem.IsHintMessageShowing())
		{
			Game.PlayAudio( AudioName.System_panel_close );
			PopupSystem.ClearPopup();
			return;
		}
		
		currentItem++;
		if(currentItem > ItemString.Length-1)
		{
			currentItem = 0;
		}
		ChangeSelectItemColor(ItemStatus.SecondItem, currentItem);
		NewMenu2D.instance.ChangePreviewImageAndText(previewsText[currentItem]);
	}
	public override void Back()
	{
		if(PopupSystem.IsHintMessageShowing())
		{
			Game.PlayAudio( AudioName.System_panel_close );
			PopupSystem.ClearPopup();
			return;
		}
		
		// The state is reset to MAIN before UpdatePointTarget, so the pointer moves to the
		// first-level menu, whose highlight is then restored.
		NewMenu2D.instance.curState = NewMenu2D.MainItemState.MAIN;
		NewMenu2D.instance.UpdatePointTarget();
		GoToBack();
		ChangeSelectItemColor(ItemStatus.SecondItem, -1);
		ChangeSelectItemColor(ItemStatus.FirstItem, NewMenu2D.instance.point.currentItem);
	}
	public override void Next(bool p_isTouch = false )
	{
		if(PopupSystem.IsHintMessageShowing())
		{
			Game.PlayAudio( AudioName.System_panel_close );
			PopupSystem.ClearPopup();
			return;
		}
		
		switch(currentItem)
		{
		case 0://聯網大廳
			Debug.Log("進入聯網大廳");
			// Business builds go straight to the card login scene with one player. Otherwise at
			// least one logged-in player is needed before scene 6 loads, and a login hint is shown
			// when there is none.
			if(GameParams.GetInstance().IsBusiness)
			{
				Game.Type = GameType.OnlinePK_Business;
				Game.MaxPlayer = 1;
				Game.LoadLevel(SceneMenu.CardLogin);
			}
			else
			{
                if (PlayerInfoPool.playerAmount == 0)
                {
					PopupSystem.DisplayHintMessage(I2.Loc.ScriptLocalization.Get("Popup_LoginHint"), MainMenuEnter.ColliderOpen);
                }
                else
                {
                    Game.LoadLevel(6);
                }
			}
			break;
		case 1:
			NewMenu2D.instance.GambleRankings1.SetGamble_RankDataNumber (1);
			NewMenu2D.instance.OpenLeagueRankingsItem();
			NewMenu2D.instance.CloseSecondItem();
			NewMenu2D.instance.CloseThridItem();
			NewMenu2D.instance.ClosePreviewImage();
			// preState has to be captured here, before curState is overwritten on the next line.
			NewMenu2D.instance.GambleRankings1.preState = NewMenu2D.instance.curState;
			NewMenu2D.instance.curState = NewMenu2D.MainItemState.GambleRankings1;
			NewMenu2D.instance.UpdatePointTarget();
			NewMenu2D.instance.GambleRankings1.UpdateInterFace(1);
			NewMenu2D.instance.ChangeTip_OK_Text (I2.Loc.ScriptLocalization.Get("OnlineMenu_TxtConfirm"));
			break;
		default:
			break;
		}
	}
    #endregion
	
	public override void Touch_ChangeSelect(int p_number)
	{
		currentItem = p_number;
		// A first touch on an item only selects and previews it. Touching the same item again,
		// when pressCount already matches, confirms it through Next.
		if(pressCount != p_number)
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
			Next(true);
		}
	}

	public override void ChangePrice ()
	{
		GameType gameType = (GameType)(-1);
		NewMenu2D.instance.ShowGamePrice(gameType, (GameType)(-1));
	}
}
