/*
 * Third-column list of ranking seasons from LeagueDataCtrl.RankData. Confirming a season opens the
 * LeagueRankings panel for it and records this list as that panel's return state. Up and Down wrap
 * across the entries, and Back restores the state saved in NewMenu2D.preState.
 */
using UnityEngine;
using System.Collections;

public class NewMenu2D_LeagueRankList :NewMenu2D_Base {
	private string[] rankingsID;
	
	public override void Up(){
		if (PopupSystem.IsHintMessageShowing())
		{
			Game.PlayAudio(AudioName.CANCEL);
			PopupSystem.ClearPopup();
			return;
		}

		currentItem--;
		if(currentItem < 0){
			currentItem = ItemString.Length - 1;
		}
		ChangeSelectItemColor(ItemStatus.ThirdItem,currentItem);
	}
	
	public override void Down(){
		if (PopupSystem.IsHintMessageShowing())
		{
			Game.PlayAudio(AudioName.CANCEL);
			PopupSystem.ClearPopup();
			return;
		}

		currentItem++;
		if(currentItem > ItemString.Length -1){
			currentItem = 0;
		}
		ChangeSelectItemColor(ItemStatus.ThirdItem,currentItem);
	}

	public override void Back(){
		if (PopupSystem.IsHintMessageShowing())
		{
			Game.PlayAudio(AudioName.CANCEL);
			PopupSystem.ClearPopup();
			return;
		}

		NewMenu2D.instance.curState = NewMenu2D.instance.preState;
		NewMenu2D.instance.UpdatePointTarget();
		
		GoToBack();
		
		NewMenu2D.instance.OpenPreviewImage();
		NewMenu2D.instance.CloseThridItem();
		ChangeSelectItemColor(ItemStatus.ThirdItem, -1);
		
		StartCoroutine(IEBack());
	}
	
	/// <summary>
	/// Waits one frame, then highlights the second-column entry at the restored point's currentItem
	/// again.
	/// </summary>
	IEnumerator IEBack()
	{
		yield return null;
		ChangeSelectItemColor(ItemStatus.SecondItem, NewMenu2D.instance.point.currentItem);
	}
	
	public override void Next(bool p_isTouch = false){
		if (PopupSystem.IsHintMessageShowing())
		{
			Game.PlayAudio(AudioName.CANCEL);
			PopupSystem.ClearPopup();
			return;
		}

		ToLeagueRank();
	}
	
	public void SetLeagueListShow(LeagueDataCtrl.LeagueRankDataForm p_data){
		// The array holds at most the first six seasons.
		ItemString = new string[Mathf.Min(p_data.list.Length, 6)];
		// Row i holds p_data.list[i].season, and that row index is what ToLeagueRank passes on.
		for(int i = 0; i < p_data.list.Length; i++){
			if(i>=6){
				break;
			}
			ItemString[i] = p_data.list[i].season;
		}
	}
	
	void ToLeagueRank(){
		// The selected row index is handed to LeagueRankings before its panel opens and the other
		// columns and the preview close. The current state is stored as its preState before
		// curState changes, so UpdatePointTarget then targets the rankings panel.
		NewMenu2D.instance.LeagueRankings.SetLeagueRankDataNumber(currentItem);
		NewMenu2D.instance.OpenLeagueRankingsItem();
		NewMenu2D.instance.CloseSecondItem();
		NewMenu2D.instance.CloseThridItem();
		NewMenu2D.instance.ClosePreviewImage();
		NewMenu2D.instance.LeagueRankings.preState = NewMenu2D.instance.curState;
		NewMenu2D.instance.curState = NewMenu2D.MainItemState.LeagueRankings;
		NewMenu2D.instance.UpdatePointTarget();
		
		NewMenu2D.instance.LeagueRankings.UpdateInterFace(0);
		NewMenu2D.instance.ChangeTip_OK_Text(I2.Loc.ScriptLocalization.Get("OnlineMenu_TxtConfirm"));
	}
	
	public override void Touch_ChangeSelect(int p_number){
		GameParams.ShowLog("Current:" + currentItem.ToString() + "Touch:" + p_number.ToString());
		currentItem = p_number;
		if(pressCount != p_number){
			ChangeSelectItemColor(ItemStatus.ThirdItem, currentItem);
			pressCount = p_number;
			ChangePrice();
		}
		else{
			Next(false);
		}
	}
}
