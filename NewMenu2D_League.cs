/*
 * Second-column menu with two fixed entries: entering a league and viewing league rankings. Up and
 * Down wrap the selection and refresh highlight and preview text. Next reads league data from
 * LeagueDataCtrl, hands it to the LeagueList or LeagueRankList page and switches the shared
 * NewMenu2D state, or shows a no-data hint when nothing is available.
 */
using UnityEngine;
using System;

public class NewMenu2D_League :NewMenu2D_Base {
	
	private bool MaskOn;
	protected override void Init(){
		// Labels and preview texts are parallel arrays indexed by currentItem: 0 enters a league
		// and 1 shows rankings, matching the cases in Next.
		ItemString = new String[2];
		ItemString[0] = I2.Loc.ScriptLocalization.Get("Menu2D_EnterLeague");
		ItemString[1] = I2.Loc.ScriptLocalization.Get("Menu2D_LeagueRank");
		previewsText = new String[2];
		previewsText[0] = I2.Loc.ScriptLocalization.Get("Menu2D_detail_EnterLeague");
		previewsText[1] = I2.Loc.ScriptLocalization.Get("Menu2D_detail_LeagueRank");
	}
	
	public override void Up(){
		// While a hint popup is showing, a key press only closes it with the cancel sound and does
		// no navigation; Down, Back and Next do the same.
		if (PopupSystem.IsHintMessageShowing())
		{
			Game.PlayAudio(AudioName.CANCEL);
			PopupSystem.ClearPopup();
			return;
		}

		if(MaskOn==true){
		}
		else{
			currentItem--;
			if(currentItem < 0){
				currentItem = ItemString.Length - 1;
			}
			ChangeSelectItemColor(ItemStatus.SecondItem,currentItem);
			NewMenu2D.instance.ChangePreviewImageAndText(previewsText[currentItem]);
		}
	}
	
	public override void Down(){
		if (PopupSystem.IsHintMessageShowing())
		{
			Game.PlayAudio(AudioName.CANCEL);
			PopupSystem.ClearPopup();
			return;
		}

		if(MaskOn==true){
		}
		else{
			currentItem++;
			if(currentItem > ItemString.Length -1){
				currentItem = 0;
			}
			
			ChangeSelectItemColor(ItemStatus.SecondItem,currentItem);
			NewMenu2D.instance.ChangePreviewImageAndText(previewsText[currentItem]);
		}
	}
	
	public override void Back(){
		if (PopupSystem.IsHintMessageShowing())
		{
			Game.PlayAudio(AudioName.CANCEL);
			PopupSystem.ClearPopup();
			return;
		}

		if(MaskOn==true){
		}
		else{	
			NewMenu2D.instance.curState = NewMenu2D.MainItemState.MAIN;
			NewMenu2D.instance.UpdatePointTarget();
			
			GoToBack();
			ChangeSelectItemColor(ItemStatus.SecondItem, -1);
			ChangeSelectItemColor(ItemStatus.FirstItem, NewMenu2D.instance.point.currentItem);
		}
	}
	
	public override void Next(bool p_isTouch = false){
		if (PopupSystem.IsHintMessageShowing())
		{
			Game.PlayAudio(AudioName.CANCEL);
			PopupSystem.ClearPopup();
			return;
		}

		switch(currentItem){
		case 0:
			{
				// A refresh is requested before the ID array is read. Names are then fetched one
				// per ID, so tempStr and tempID stay index-aligned when passed to the list page.
				LeagueDataCtrl.S_StartRefreshLeaguesData();
				string[] tempID = LeagueDataCtrl.S_GetLeagueIDArray();
				if((tempID != null)&&(tempID.Length >= 1)){
					string[] tempStr = new string[tempID.Length];

					for(int i = 0;i <tempStr.Length ; i++){
						tempStr[i] = LeagueDataCtrl.S_GetLeagueName(tempID[i]);

					}
					if((tempStr != null)&&(tempStr.Length >= 1)){

						// The list must be filled before the state change, because
						// UpdatePointTarget makes it the active point, whose ItemString becomes
						// the third-column text.
						NewMenu2D.instance.LeagueList.SetLeagueListShow(tempStr, tempID);
						
						NewMenu2D.instance.preState = NewMenu2D.MainItemState.League;
						NewMenu2D.instance.curState = NewMenu2D.MainItemState.LeagueList;
						NewMenu2D.instance.UpdatePointTarget();
						
						ChangeThridItemText(NewMenu2D.instance.point.ItemString);
						Game.GAME_NAME = GameParams.GetGameName( Game.Type);
						GoToNext(ItemStatus.ThirdItem, ItemStatus.SecondItem, currentItem, false, p_isTouch);
					}
					else{
						PopupSystem.DisplayHintMessage(I2.Loc.ScriptLocalization.Get ("Menu2D_NoLeagueData"));
					}
				}
				else{
					PopupSystem.DisplayHintMessage(I2.Loc.ScriptLocalization.Get ("Menu2D_NoLeagueData"));
				}
			}
			break;
		case 1:
			Debug.Log("聯賽排名");
			// Rankings open only when RankData exists and has at least one entry; otherwise the
			// same no-data hint as case 0 appears.
			if((LeagueDataCtrl.RankData!=null)&&(LeagueDataCtrl.RankData.list.Length != 0)){
				NewMenu2D.instance.LeagueRankList.SetLeagueListShow(LeagueDataCtrl.RankData);
				
				NewMenu2D.instance.preState = NewMenu2D.MainItemState.League;
				NewMenu2D.instance.curState = NewMenu2D.MainItemState.LeagueRankList;
				NewMenu2D.instance.UpdatePointTarget();
				
				ChangeThridItemText(NewMenu2D.instance.point.ItemString);
				Game.GAME_NAME = GameParams.GetGameName( Game.Type);
				GoToNext(ItemStatus.ThirdItem, ItemStatus.SecondItem, currentItem, false, p_isTouch);
			}
			else{
				PopupSystem.DisplayHintMessage(I2.Loc.ScriptLocalization.Get ("Menu2D_NoLeagueData"));
			}
			break;
		}
	}
	
	public override void Touch_ChangeSelect(int p_number){
		// The first touch on an entry selects and previews it; touching the same entry again,
		// tracked by pressCount, confirms through Next.
		currentItem = p_number;
		if(pressCount != p_number){
			ChangeSelectItemColor(ItemStatus.SecondItem, currentItem);
			ChangePrice();
			NewMenu2D.instance.OpenPreviewImage();
			Debug.Log("open preview window");
			NewMenu2D.instance.CloseThridItem();
			NewMenu2D.instance.ChangePreviewImageAndText(previewsText[currentItem]);
			pressCount = p_number;
		}
		else{
			if(CheckOnline == 2){
				Next(false);
			}
			else{
				Next(true);
			}
		}
		
	}

	public override void ChangePrice(){
		// This menu has no game to price, so Undefined is passed for both game types.
		GameType tmpGame = GameType.Undefined;
		NewMenu2D.instance.ShowGamePrice(tmpGame,GameType.Undefined,3);
	}
}
