/*
 * Copies tuning values from the nested PD.DATA table into static GlobalData fields when the object
 * starts. Each section method reads PD.DATA[section][platform][key], turns the entry into text and
 * parses it as a float, an int or an HTML color string. Start calls SetPlatform first, so every
 * lookup uses the key that method sets. A missing section, platform or key, or a number that will
 * not parse, throws and stops the sections after it from loading.
 */
using UnityEngine;
using System.Globalization;

public class EditorSettingToGlobalData : MonoBehaviour {

	////////////////////////////////////輸入平台
	private string platform = "Editor";
	////////////////////////////////////輸入平台

	// Use this for initialization
	void Start () {

		// Must stay first: the platform field starts as "Editor", and every later lookup reads the
		// key set here.
		SetPlatform ();

		// The section calls after SetPlatform read separate table entries. Their order only
		// decides which bad entry throws first and which GlobalData values were already set when
		// it does.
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
		// Overwrites the initial "Editor" value every time, so all sections are read from their
		// "Home" entries.
		platform="Home";
	}

	void Adverising()
	{
		// float.Parse and int.Parse throw on a missing or non-numeric entry. The floats are read
		// with the invariant culture, so a value like "1.5" parses whatever the machine's culture.
		GlobalData.ADVERTISINGTEXTURETIME = float.Parse(PD.DATA ["Advertising"] [platform] ["ADVERTISINGTEXTURETIME"].ToString (), CultureInfo.InvariantCulture);
		GlobalData.ADVERTISINGRESENDTIME = float.Parse(PD.DATA ["Advertising"] [platform] ["ADVERTISINGRESENDTIME"].ToString (), CultureInfo.InvariantCulture);
		GlobalData.ADVERTISING_REFLASH_ADVERTISINGFILENAME_TIME = float.Parse(PD.DATA ["Advertising"] [platform] ["ADVERTISINGREFLASHADVERTISINGFILENAMETIME"].ToString (), CultureInfo.InvariantCulture);
	}
	void CustomizeTheme()
	{
		GlobalData.Efx_RESENDTIME = float.Parse(PD.DATA ["CustomizeTheme"] [platform] ["EfxRESENDTIME"].ToString (), CultureInfo.InvariantCulture);
		GlobalData.Efx_REFLASH_ADVERTISINGFILENAME_TIME = float.Parse(PD.DATA ["CustomizeTheme"] [platform] ["EfxREFLASHADVERTISINGFILENAMETIME"].ToString (), CultureInfo.InvariantCulture);
	}
	void Game()
	{
		GlobalData.BLOCK_HIT_DELAY_TIME = float.Parse(PD.DATA ["Game"] [platform] ["BLOCKHITDELAYTIME"].ToString (), CultureInfo.InvariantCulture);
		GlobalData.BLOCK_MISS_DELAY_TIME = float.Parse(PD.DATA ["Game"] [platform] ["BLOCKMISSDELAYTIME"].ToString (), CultureInfo.InvariantCulture);
		GlobalData.WEBCAMERA_PAUSE_TIME = float.Parse(PD.DATA ["Game"] [platform] ["WEBCAMERAPAUSETIME"].ToString (), CultureInfo.InvariantCulture);		
		GlobalData.ONLINE_FISRT_IDLETIME = float.Parse(PD.DATA ["Game"] [platform] ["ONLINEFISRTIDLETIME"].ToString (), CultureInfo.InvariantCulture);
		GlobalData.ONLINE_NOTFIRST_IDLETIME = float.Parse(PD.DATA ["Game"] [platform] ["ONLINENOTFIRSTIDLETIME"].ToString (), CultureInfo.InvariantCulture);
		GlobalData.GameBull_DBull_Time = float.Parse(PD.DATA ["Game"] [platform] ["GameBullDBullTime"].ToString (), CultureInfo.InvariantCulture);

		// One Color variable is reused for all six lookups. The success flag TryParseHtmlString
		// returns is ignored, so each GlobalData color gets whatever the call wrote to c for that
		// string.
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
		GlobalData.GameOverAutoExitTime = float.Parse(PD.DATA ["GameOver"] [platform] ["GameOverAutoExitTime"].ToString (), CultureInfo.InvariantCulture);
	}
	void Idle()
	{
		GlobalData.MAXIDLETIME_NOTMENU = float.Parse(PD.DATA ["Idle"] [platform] ["MAXIDLETIMENOTMENU"].ToString (), CultureInfo.InvariantCulture);
	}
	void League()
	{
		GlobalData.UPDATE_LEAGUERANKINGDATA_TIME = float.Parse(PD.DATA ["League"] [platform] ["UPDATELEAGUERANKINGDATATIME"].ToString (), CultureInfo.InvariantCulture);
	}
	void Ranking()
	{
		GlobalData.RANKINGS_REFLASH_TIME = float.Parse(PD.DATA ["Ranking"] [platform] ["RANKINGSREFLASHTIME"].ToString (), CultureInfo.InvariantCulture);
		GlobalData.RANKINGS_RESEND_TIME = float.Parse(PD.DATA ["Ranking"] [platform] ["RANKINGSRESENDTIME"].ToString (), CultureInfo.InvariantCulture);
		GlobalData.RANKINGS_PER_SHOW_TIME = float.Parse(PD.DATA ["Ranking"] [platform] ["RANKINGSPERSHOWTIME"].ToString (), CultureInfo.InvariantCulture);
		// int.Parse uses the current culture, unlike the float reads above. A whole number such as
		// "10" reads the same either way, but a decimal entry such as "10.5" throws here.
		GlobalData.SAVE_PLAYER_COUNT = int.Parse(PD.DATA ["Ranking"] [platform] ["SAVEPLAYERCOUNT"].ToString ());
	}
	void Robot()
	{
		GlobalData.RobotDeley = float.Parse(PD.DATA ["Robot"] [platform] ["RobotDeley"].ToString (), CultureInfo.InvariantCulture);
	}
	void System()
	{
		GlobalData.PING_SEVER_TIME = float.Parse(PD.DATA ["System"] [platform] ["PINGSEVERTIME"].ToString (), CultureInfo.InvariantCulture);
		// Read as a whole number of minutes, so a fractional entry throws and UPDATE_MONEY_TIME
		// below is never set.
		GlobalData.MAXOFFLINETIMEMINUTES =  int.Parse(PD.DATA ["System"] [platform] ["MAXOFFLINETIMEMINUTES"].ToString ());
		GlobalData.UPDATE_MONEY_TIME = float.Parse(PD.DATA ["System"] [platform] ["UPDATEMONEYTIME"].ToString (), CultureInfo.InvariantCulture);
	}
	

	// Update is called once per frame
	void Update () {

	}
}
