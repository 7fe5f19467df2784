using UnityEngine;

/// <summary>
/// Copies the per-platform settings table in PD.DATA into GlobalData once at Start, so anything
/// reading these globals must run after this object's Start.
/// </summary>
public class EditorSettingToGlobalData : MonoBehaviour {

	////////////////////////////////////輸入平台
	private string platform = "Editor";
	////////////////////////////////////輸入平台

	// Use this for initialization
	void Start () {

		// Must run first, since every loader below indexes PD.DATA by the platform key; it
		// replaces the field's initial "Editor" with "Home".
		SetPlatform ();

		Adverising ();

		Idle ();

		CustomizeTheme ();

		Ranking ();

		League ();

		Robot ();

		Game ();

		GameOver ();

		System ();
	}

	void SetPlatform()
	{
		platform="Home";
	}

	void Adverising()
	{
		// float.Parse and int.Parse throw on a missing or non-numeric entry, and they follow the
		// current culture, so a value like "1.5" can fail where the decimal separator is a comma.
		GlobalData.ADVERTISINGTEXTURETIME = float.Parse(PD.DATA ["Advertising"] [platform] ["ADVERTISINGTEXTURETIME"].ToString ());
		GlobalData.ADVERTISINGRESENDTIME = float.Parse(PD.DATA ["Advertising"] [platform] ["ADVERTISINGRESENDTIME"].ToString ());
		GlobalData.ADVERTISING_REFLASH_ADVERTISINGFILENAME_TIME = float.Parse(PD.DATA ["Advertising"] [platform] ["ADVERTISINGREFLASHADVERTISINGFILENAMETIME"].ToString ());
	}
	void CustomizeTheme()
	{
		GlobalData.Efx_RESENDTIME = float.Parse(PD.DATA ["CustomizeTheme"] [platform] ["EfxRESENDTIME"].ToString ());
		GlobalData.Efx_REFLASH_ADVERTISINGFILENAME_TIME = float.Parse(PD.DATA ["CustomizeTheme"] [platform] ["EfxREFLASHADVERTISINGFILENAMETIME"].ToString ());
	}
	void Game()
	{
		GlobalData.BLOCK_HIT_DELAY_TIME = float.Parse(PD.DATA ["Game"] [platform] ["BLOCKHITDELAYTIME"].ToString ());
		GlobalData.BLOCK_MISS_DELAY_TIME = float.Parse(PD.DATA ["Game"] [platform] ["BLOCKMISSDELAYTIME"].ToString ());
		GlobalData.WEBCAMERA_PAUSE_TIME = float.Parse(PD.DATA ["Game"] [platform] ["WEBCAMERAPAUSETIME"].ToString ());		
		GlobalData.ONLINE_FISRT_IDLETIME = float.Parse(PD.DATA ["Game"] [platform] ["ONLINEFISRTIDLETIME"].ToString ());
		GlobalData.ONLINE_NOTFIRST_IDLETIME = float.Parse(PD.DATA ["Game"] [platform] ["ONLINENOTFIRSTIDLETIME"].ToString ());
		GlobalData.GameBull_DBull_Time = float.Parse(PD.DATA ["Game"] [platform] ["GameBullDBullTime"].ToString ());

		// TryParseHtmlString returns false on a bad colour string and its result is ignored here,
		// so that colour is left as whatever the failed parse wrote into c.
		Color c;
		ColorUtility.TryParseHtmlString(PD.DATA ["Game"] [platform] ["GameMissColor"].ToString (),out c);
		GlobalData.Game_MissColor = c;
		ColorUtility.TryParseHtmlString(PD.DATA ["Game"] [platform] ["GameBullColor"].ToString (),out c);
		GlobalData.Game_BullColor = c;
		ColorUtility.TryParseHtmlString(PD.DATA ["Game"] [platform] ["GameDBullColor"].ToString (),out c);
		GlobalData.Game_DBullColor = c;
		ColorUtility.TryParseHtmlString(PD.DATA ["Game"] [platform] ["GameSingleColor"].ToString (),out c);
		GlobalData.Game_SingleColor = c;
		ColorUtility.TryParseHtmlString(PD.DATA ["Game"] [platform] ["GameDoubleColor"].ToString (),out c);
		GlobalData.Game_DoubleColor = c;
		ColorUtility.TryParseHtmlString(PD.DATA ["Game"] [platform] ["GameTripleColor"].ToString (),out c);
		GlobalData.Game_TripleColor = c;

	}
	void GameOver()
	{
		GlobalData.GameOverAutoExitTime = float.Parse(PD.DATA ["GameOver"] [platform] ["GameOverAutoExitTime"].ToString ());
	}
	void Idle()
	{
		GlobalData.MAXIDLETIME_NOTMENU = float.Parse(PD.DATA ["Idle"] [platform] ["MAXIDLETIMENOTMENU"].ToString ());
	}
	void League()
	{
		GlobalData.UPDATE_LEAGUERANKINGDATA_TIME = float.Parse(PD.DATA ["League"] [platform] ["UPDATELEAGUERANKINGDATATIME"].ToString ());
	}
	void Ranking()
	{
		GlobalData.RANKINGS_REFLASH_TIME = float.Parse(PD.DATA ["Ranking"] [platform] ["RANKINGSREFLASHTIME"].ToString ());
		GlobalData.RANKINGS_RESEND_TIME = float.Parse(PD.DATA ["Ranking"] [platform] ["RANKINGSRESENDTIME"].ToString ());
		GlobalData.RANKINGS_PER_SHOW_TIME = float.Parse(PD.DATA ["Ranking"] [platform] ["RANKINGSPERSHOWTIME"].ToString ());
		// Parsed as a whole count, so a value such as "10.0" throws rather than rounding.
		GlobalData.SAVE_PLAYER_COUNT = int.Parse(PD.DATA ["Ranking"] [platform] ["SAVEPLAYERCOUNT"].ToString ());
	}
	void Robot()
	{
		GlobalData.RobotDeley = float.Parse(PD.DATA ["Robot"] [platform] ["RobotDeley"].ToString ());
	}
	void System()
	{
		GlobalData.PING_SEVER_TIME = float.Parse(PD.DATA ["System"] [platform] ["PINGSEVERTIME"].ToString ());
		// Whole minutes, parsed as int, unlike the float time settings around it.
		GlobalData.MAXOFFLINETIMEMINUTES =  int.Parse(PD.DATA ["System"] [platform] ["MAXOFFLINETIMEMINUTES"].ToString ());
		GlobalData.UPDATE_MONEY_TIME = float.Parse(PD.DATA ["System"] [platform] ["UPDATEMONEYTIME"].ToString ());
	}
	

	// Update is called once per frame
	void Update () {

	}
}
