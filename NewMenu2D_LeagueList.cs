/*
 * Shows the league names from NewMenu2D_League in pages of seven in the third column and starts or
 * resumes the chosen league. currentItem is the row within the page and nowPage is the page, so
 * the list index is currentItem + nowPage * 7. That index is used for both ItemString and the
 * parallel leagueID array. Next resumes from progress saved in PlayerPrefs when it matches,
 * otherwise it loads the league detail and changes scene.
 */
using UnityEngine;
using System.Collections;

public class NewMenu2D_LeagueList :NewMenu2D_Base {

	int nowPage;

	[SerializeField] GameObject nextPageBtnObj;
	[SerializeField] GameObject prePageBtnObj;

	private string[] leagueID;

	void Update()
	{
	}

	public override void Up(){
		if (PopupSystem.IsHintMessageShowing())
		{
			Game.PlayAudio(AudioName.CANCEL);
			PopupSystem.ClearPopup();
			return;
		}

		// Above the first row, with more than seven entries, the previous page opens at its last
		// row, and page 0 wraps to the final page. Example with 16 entries: (16-1)/7 gives page 2,
		// and 15-14 gives row 1, the last entry. With seven or fewer entries the selection just
		// wraps to the last row.
		currentItem--;
		if(currentItem < 0){
			if(ItemString.Length>7){
				nowPage--;
				if(nowPage < 0){
					nowPage = (ItemString.Length-1)/7;
					currentItem = (ItemString.Length-1)- (ItemString.Length-1)/7*7;
				}
				else{
					currentItem = 6;
				}
				ToPage(nowPage);
			}
			else{
				currentItem = ItemString.Length - 1;
			}

		}
		CheckPageTip();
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
		// Leaving the seventh row or passing the final entry opens the next page at row 0,
		// wrapping to page 0. Example with 10 entries, on page 1 (rows 0-2): row 3 gives 3+7=10,
		// so the page becomes 2, and 2*7>=10 wraps it to 0.
		if(currentItem >= 7 || (currentItem + nowPage * 7 >= ItemString.Length)){
			nowPage++;
			if(nowPage * 7 >= ItemString.Length){
				nowPage = 0;
			}
			ToPage(nowPage);
			currentItem = 0;
		}
		CheckPageTip();
		ChangeSelectItemColor(ItemStatus.ThirdItem,currentItem);
	}


	public void OnNextPageBtn()
	{
		if (ItemString.Length > 7)
		{
			nowPage++;
			if (nowPage * 7 >= ItemString.Length)
			{
				nowPage = 0;
			}
			ToPage(nowPage);
		}
		CheckPageTip();
		// pressCount is reset so the first touch on the new page selects rather than confirms.
		pressCount = -1;
		currentItem = 0;
	}

	public void OnPrePageBtn()
	{
		if (ItemString.Length > 7)
		{
			nowPage--;
			if (nowPage < 0)
			{
				nowPage = (ItemString.Length - 1) / 7;
			}
			ToPage(nowPage);
		}
		CheckPageTip();
		pressCount = -1;
		currentItem = 0;
	}

	void ToPage(int p_page)
	{
		// Highlights row 0, then sends at most seven names starting at p_page*7 to the third
		// column; the last page may hold fewer.
		ChangeSelectItemColor(ItemStatus.ThirdItem, 0);

		int count = 0;
		System.Collections.Generic.List<string> _itemString = new System.Collections.Generic.List<string>();

		for (int i = p_page * 7; i < ItemString.Length; i++)
		{
			count++;
			_itemString.Add(ItemString[i]);
			if (count == 7) break;
		}

		string[] itemString = _itemString.ToArray();
		ChangeThridItemText(itemString);
}

	public void CheckPageTip()
	{
		nextPageBtnObj.SetActive(HasNextPage());
		prePageBtnObj.SetActive(HasPrePage());
	}

	/// <summary>
	/// Both arrows show whenever there are more than seven entries, since paging wraps in either
	/// direction.
	/// </summary>
	bool HasNextPage()
	{
		if (ItemString.Length > 7) return true;
		return false;
	}

	bool HasPrePage()
	{
		if (ItemString.Length > 7) return true;
		return false;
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
	
	public override void Next(bool p_isTouch = false){
		if (PopupSystem.IsHintMessageShowing())
		{
			Game.PlayAudio(AudioName.CANCEL);
			PopupSystem.ClearPopup();
			return;
		}
		// Saved progress is used when the PlayerPrefs entry LeagueIngID plus the league ID holds
		// that same ID.
		if(leagueID[currentItem + nowPage*7] == PlayerPrefs.GetString("LeagueIngID"+leagueID[currentItem + nowPage*7])){
			LeagueRecovery(leagueID[currentItem + nowPage*7]);
		}
		else{
			ToNewLeague();
		}
	}

	void ToNewLeague(){
		LeagueSystem.START_LEAGUE_SCREEN_TYPE = LeagueScreenType.Main;
		string tempStr = LeagueDataCtrl.S_GetLeagueDetailJsonStrByID(leagueID[currentItem + nowPage*7]);

		// Detail strings of ten characters or fewer count as no data. A parsed league with a
		// nonzero win field is treated as ended and is not entered; a null parse result still
		// loads.
		if(tempStr.Length > 10){
			LeagueSystem.LeagueData ll = LeagueSystem.FormLeageData(tempStr);
			if(ll!=null){
				bool IsEnd = false;

				int tCMROUND = ll.match_detail.Length; // 目前最大輪數
				if(ll.win != 0){
					IsEnd = true;
				}
			
				if(IsEnd){
					PopupSystem.DisplayHintMessage(I2.Loc.ScriptLocalization.Get("Menu2D_LeagueEnd"));
					return;
				}
			}
			LeagueSystem.ResetLeagueData();
			LeagueSystem.s_detailjson = tempStr;
			LeagueSystem.id = leagueID[currentItem + nowPage*7];
			LeagueSystem.isDownLoadTeamTexture = false;
			Game.LoadLevel (SceneMenu.CalsaTroLeague);
		}
		else{
			PopupSystem.DisplayHintMessage(I2.Loc.ScriptLocalization.Get("Menu2D_NoLeagueDetailData"));
		}
	}

	void LeagueRecovery(string p_leagueID){
		LeagueSystem.START_LEAGUE_SCREEN_TYPE = LeagueScreenType.Main;
		// Resumes from the detail JSON saved under LeagueIngDt plus the ID, and the ID itself is
		// reread from LeagueIngID.
		string tJson =  PlayerPrefs.GetString("LeagueIngDt"+p_leagueID);
		LeagueSystem.LeagueData ll = LeagueSystem.FormLeageData(tJson);
		LeagueSystem.ResetLeagueData();
		LeagueSystem.s_detailjson = tJson;
		LeagueSystem.id = PlayerPrefs.GetString("LeagueIngID"+p_leagueID);
		LeagueSystem.isDownLoadTeamTexture = false;
		Game.LoadLevel (SceneMenu.CalsaTroLeague);
	}
	
	public void SetLeagueListShow(string[] str, string[] id){
		// Null or empty input keeps the previous list. id must hold at least as many entries as
		// str, because both arrays are copied by the same index.
		if((str == null)||(str.Length < 1)){
			return;
		}
		else{
			nowPage = 0;
			ItemString = new string[str.Length];
			leagueID = new string[str.Length];
			for(int i = 0; i < str.Length ; i++){
				ItemString[i] = str[i];
				leagueID[i] = id[i];
			}
		}
	}
	
	IEnumerator IEBack()
	{
		yield return null;
		ChangeSelectItemColor(ItemStatus.SecondItem, NewMenu2D.instance.point.currentItem);
	}
	
	public override void Touch_ChangeSelect(int p_number){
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
