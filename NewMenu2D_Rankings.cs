/*
 * Shows a ten-row rankings table for one game type, ten pages deep, read from the static
 * Rankings.RankingsList by game index and row offset. UpdateInterFace stores the page and type,
 * refills the rows and title, and updates the page counter and the top-three rank icons. Up and
 * Down change pages through it, and Next toggles a mode between its paired variants. Back closes
 * the panel and restores the earlier menu state.
 */
using UnityEngine;
using I2.Loc;
using UnityEngine.UI;
using NewMenu2DUtility;

public class NewMenu2D_Rankings : NewMenu2D_Base {
	//前一個state
	[HideInInspector]
	public NewMenu2D.MainItemState preState;
	
	
	//當前所在頁碼
	private	int	nowPage;
	private GameType nowGameType;
	[SerializeField]
	private Transform[] rankingsTransform = new Transform[10];
	#region ----- Select Function -----


	public override void Up()
	{
		// Pages wrap within 0 to 9: Up from page 0 shows page 9, and Down from page 9 returns to
		// page 0.
		nowPage--;
		if(nowPage < 0)
		{
			nowPage = 9;
		}
		UpdateInterFace(nowGameType, nowPage);
		
		Game.PlayAudio( AudioName.System_Arrow );
	}

	public override void Down()
	{
		nowPage++;
		if(nowPage > 9)
		{
			nowPage = 0;
		}
		UpdateInterFace(nowGameType, nowPage);
		
		Game.PlayAudio( AudioName.System_Arrow_Down );
	}

	public override void Back()
	{
		
		NewMenu2D.instance.CloseRankingsItem();
		NewMenu2D.instance.OpenSecondItem();
		print (NewMenu2D.instance.preState);
		// The Player state reopens the third-level menu; any other earlier state shows the preview
		// image again.
		if(NewMenu2D.instance.Rankings.preState != NewMenu2D.MainItemState.Player)
		{
			NewMenu2D.instance.OpenPreviewImage();
		}
		else
		{
			NewMenu2D.instance.OpenThridItem();
		}
		NewMenu2D.instance.curState = preState;
		NewMenu2D.instance.UpdatePointTarget();
		NewMenu2D.instance.ChangeTip_OK_Text("Ok");
	}
	
	public override void Next(bool p_isTouch)
	{
		// For example, OnlinePK_CountUP becomes OnlinePK_CountUP_Daily and back again. A type with
		// no pair falls back to Gamble, and the view restarts at page 0.
		nowGameType = NowGameTypeChangeToOnline (nowGameType);
		UpdateInterFace(nowGameType, 0);
		// An even RankingsList index sets the OK tip to the switch-to-online text, and an odd one
		// to the switch-to-local text.
		int p_gameNumber = Rankings.GameTypeToArray(nowGameType);
		//單機換聯網
		if(p_gameNumber%2 == 0)
		{
			NewMenu2D.instance.ChangeTip_OK_Text(I2.Loc.ScriptLocalization.Get("Menu2D_ChangeToOnline"));
		}
		else
		{
			NewMenu2D.instance.ChangeTip_OK_Text(I2.Loc.ScriptLocalization.Get("Menu2D_ChangeToLocal"));
		}
	}
	
	/// <summary>
	/// 更新排行榜面板
	/// </summary>
	public void UpdateInterFace(GameType p_gameType , int p_page)
	{
		nowPage = p_page;
		nowGameType = p_gameType;
		UpdateRankingsData (p_gameType , p_page);
		UpdatePageNumberText ();
		if (nowPage == 0) 
		{
			RankingsImage (true);
		}
		else
		{
			RankingsImage(false);
		}
	}
	
	public void UpdateRankingsData(GameType p_gameType , int p_page)
	{
		int p_gameNumber = Rankings.GameTypeToArray (p_gameType);
		SetScoreType (p_gameNumber);
		// Row i of page p reads entry i + p*10, so page 3, row 4 reads index 34, and pages 0 to 9
		// reach index 99.
		for(int i = 0; i < 10;i ++)
		{
			//排名
			rankingsTransform[i].Find("Rank/Text").GetComponent<Text>().text = Rankings.RankingsList[p_gameNumber , i+p_page*10].rank;
			//暱稱
			rankingsTransform[i].Find("Name").GetComponent<Text>().text = Rankings.RankingsList[p_gameNumber , i+p_page*10].nickname;
			//分數
			rankingsTransform[i].Find("Score").GetComponent<Text>().text = Rankings.RankingsList[p_gameNumber , i+p_page*10].score;
			//國籍
			if(Rankings.RankingsList[p_gameNumber , i+p_page*10].nation == string.Empty)
			{
				// An empty nation hides the flag, so the row does not keep showing a texture from
				// an earlier page.
				rankingsTransform[i].Find("Country").GetComponent<RawImage>().enabled = false;
			}
			else
			{
				rankingsTransform[i].Find("Country").GetComponent<RawImage>().enabled = true;
				rankingsTransform[i].Find("Country").GetComponent<RawImage>().texture = GameParams.GetLocationTexture(Rankings.RankingsList[p_gameNumber , i+p_page*10].nation);
			}

			// Dealer names that contain either of two fixed substrings are shown blank; null or
			// empty names pass through unchanged.
			string str = Rankings.RankingsList [p_gameNumber, i + p_page * 10].dealer;
			if (!string.IsNullOrEmpty (str)) {
				if (str.IndexOf ("melratec") != -1) {
					str = string.Empty;
				}
				if (str.IndexOf ("CalsaTroTech") != -1) {
					str = string.Empty;
				}
			}
			//商店
			rankingsTransform[i].Find("Shop").GetComponent<Text>().text = str;
		}
		// The title is the localized name of the RankingsGameType member with this index, coloured
		// by GetGameTypeColor.
		transform.Find ("RankingsItem/Title/Text6").GetComponent<Text> ().text = ScriptLocalization.Get (((Rankings.RankingsGameType)p_gameNumber).ToString());
		transform.Find ("RankingsItem/Title/Text6").GetComponent<Text> ().color = GetGameTypeColor(p_gameNumber);
		System.DateTime tmpTime;
		// If lastUpdateTime is missing or cannot be parsed, the exception is caught and the time
		// label is cleared.
		try
		{
			tmpTime = System.DateTime.Parse(Rankings.lastUpdateTime);
			transform.Find("RankingsItem/Time").GetComponent<Text>().text = string.Format(ScriptLocalization.Get ("Rankings_LastTime"), tmpTime.Year, tmpTime.Month, tmpTime.Day);
		}
		catch
		{
			transform.Find("RankingsItem/Time").GetComponent<Text>().text = string.Empty;
		}
	}
	
	private void SetScoreType(int p_GameNumber)
	{
		// Indices 0 and 1 label the score column PPD, 2 and 3 MPR, and any other index a localized
		// score heading.
		if(p_GameNumber == 0 || p_GameNumber == 1)
		{
			transform.Find("RankingsItem/Title/Text3").GetComponent<Text>().text = "PPD";
		}
		else if(p_GameNumber == 2 || p_GameNumber == 3)
		{
			transform.Find("RankingsItem/Title/Text3").GetComponent<Text>().text = "MPR";
		}
		else
		{
			transform.Find("RankingsItem/Title/Text3").GetComponent<Text>().text = ScriptLocalization.Get("Rankings_Score");
		}
	}
	
	private void UpdatePageNumberText()
	{
		// The counter is shown 1-based, so page index 0 displays 1/10.
		transform.Find("RankingsItem/PageSwitching/PageCount").GetComponent<Text>().text = (nowPage+1)+ "/10";
	}

	private Color32 GetGameTypeColor(int p_GameNumber)
	{
		// Indices share colours in pairs (0-1, 2-3, 4-5, 6-7); any other index gives fully
		// transparent black.
		Color32 p_color = new Color32(0,0,0,0);
		switch (p_GameNumber) {
		case 0:
			p_color = new Color32(0,209,255,255);
			break;
		case 1:
			p_color = new Color32(0,209,255,255);
			break;
		case 2:
			p_color = new Color32(255,144,0,255);
			break;
		case 3:
			p_color = new Color32(255,144,0,255);
			break;
		case 4:
			p_color = new Color32(146,255,0,255);
			break;
		case 5:
			p_color = new Color32(146,255,0,255);
			break;
		case 6:
			p_color = new Color32(189,119,255,255);
			break;
		case 7:
			p_color = new Color32(189,119,255,255);
			break;
		default:
			break;
		}
		return p_color;
	}

	private GameType NowGameTypeChangeToOnline(GameType p_gameType)
	{
		GameType p_return = GameType.Gamble;
		switch (p_gameType) {
		case GameType.Gamble:
			p_return = GameType.GambleOnline;
			break;
		case GameType.GambleOnline:
			p_return = GameType.Gamble;
			break;
		case GameType.OnlinePK_CountUP:
			p_return = GameType.OnlinePK_CountUP_Daily;
			break;
		case GameType.OnlinePK_CountUP_Daily:
			p_return = GameType.OnlinePK_CountUP;
			break;
		case GameType.OnlinePK_Sniper:
			p_return = GameType.OnlinePK_Sniper_Daily;
			break;
		case GameType.OnlinePK_Sniper_Daily:
			p_return = GameType.OnlinePK_Sniper;
			break;
		case GameType.OnlinePK_Cricket:
			p_return = GameType.OnlinePK_Cricket_Daily;
			break;
		case GameType.OnlinePK_Cricket_Daily:
			p_return = GameType.OnlinePK_Cricket;
			break;
		}
		return p_return;
	}

	void RankingsImage(bool p_isOpen)
	{
		// Rank icons are toggled on the first three rows only, and UpdateInterFace shows them on
		// page 0 alone.
		for (int i = 0; i < 3; i++) 
		{
			rankingsTransform[i].Find ("Rank/RawImage").gameObject.SetActive (p_isOpen);
		}
	}
	#endregion
}
