/*
 * Holds the game's global state as static fields, along with helpers that use it: scene loading
 * through a loading scene, sound playback from Resources, member login and profile requests to the
 * board server, and copying server JSON into each player's custom background and text settings.
 * The network methods are coroutines. They report only through the callbacks passed in, so a
 * caller must start them and react inside those callbacks. memberLogin and GetPlayerInfo both
 * build their URLs from ServerIpControl.BIG_BOARD_SERVER_IP. GetMachine derives a machine
 * identifier from isBusiness, BusinessMac, BusinessIdentify and DeviceName.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using I2.Loc.SimpleJSON;


public static class Game
{
	public static string GAME_NAME;
	public static bool IsLeague = false;
    public static string Conpany_name;
    public static Queue<GameType> GamesList = new Queue<GameType>();	
	public static int Coin = 0;
	public static int MaxRound = 10;
	public static int MaxPlayer = 1;
	public static int MaxScore = 301;
	public static GameType _Type = GameType.Null;
	public static GameType Type{
		get { return _Type; }
		set{_Type = value;}
	}
	private static bool _isTeam = false;
	public static bool IsTeam{
		get { return _isTeam; }
		set{_isTeam = value;}
	}

	public static bool[] isAutoHandicapScore = new bool[4];
	public static int PlayerWinnerId;
	public static bool Online_Robot = false;
	public static int local_RobotLevel = 12;
	//取得最大可重擲數
	public static int returnMaxTimes
    {
		// The settings singleton is read on every access, so a change to ReturnDartsNumber shows
		// up at once without resetting anything here.
		get {
			GameSettingDatas settingData = GameSettingDatas.GetInstance() ;
			return settingData.ReturnDartsNumber;
        }
	}

	//設定LED控制類型
	public static int LedCtrlType = 0;

	/// <summary>
	/// Entry i holds the index of another player slot: 0 maps to 2, 1 to 3, 2 to 0 and 3 to 1.
	/// </summary>
	public static int[] TeamPlayer = new int[] { 2, 3, 0, 1 };

	/// <summary>
	/// Slots may be null, which is why GetPlayerByName skips null entries.
	/// </summary>
	public static PlayerObject[] Player = new PlayerObject[4];

	public static int BackGroundState = 1;
	public static string BusinessIdentify = string.Empty;
	
	public static string Mac = string.Empty;
	public static string BusinessMac = string.Empty;
	
	public static string DeviceName = "CalsaTro";
	public static string BlueToothState = string.Empty;
	
	public static bool isLocked = false;
	
	public static int menutype = 0;
								
	public static int isopensetting = 0;
	public static bool isBusiness = false; //是否為business ,預設為非business版
	public static bool isSteelBoard = false;
						
	/// <summary>
	/// Clears popups first, then either redirects or hands the target to the loading scene, which
	/// reads Loading.SceneIndex to know what to open.
	/// </summary>
	public static void LoadLevel (int tmpScene)
	{
		PopupSystem.ClearPopup();

        // While isopensetting is zero or below, a request for the menu scene is rerouted by a
        // recursive call with NewMenu2D, which then takes the else branch.
        if (tmpScene == SceneMenu.Menu && isopensetting<=0) {
			LoadLevel (SceneMenu.NewMenu2D);					
		} else {
			Loading.SceneIndex = tmpScene;
			// A target of 0 or below still overwrites Loading.SceneIndex, but no scene is loaded.
			if (tmpScene>0){			
				Application.LoadLevel (SceneMenu.sceneName [SceneMenu.Loading]);
			}
		}
	
	}


	static string[] m_AudioNameArray;
	
	/// <summary>
	/// The clip is loaded from Resources under "Audio/" plus the name and played on the shared
	/// initObject source, so a new call cuts off whatever that source was playing.
	/// </summary>
	public static void PlayAudio (string name)
	{
		GameObject.Find ("/initObject").GetComponent<AudioSource>().clip = (AudioClip)Resources.Load ("Audio/" + name, typeof(AudioClip));
		GameObject.Find ("/initObject").GetComponent<AudioSource>().Play ();
	}




	public static void PlayAudio (AudioName name = AudioName.Select)
	{
		PlayAudio (name.ToString ());
	}

	public static void PlayEffectAudio (string name)
	{
		// Each call instantiates its own EffectAudio object, so effects can overlap. The object is
		// destroyed after the clip's length in seconds.
		GameObject _obj = (GameObject)(Object.Instantiate (Resources.Load ("Prefabs/Object/EffectAudio") as GameObject));
		_obj.GetComponent<AudioSource>().clip = (AudioClip)Resources.Load ("Audio/" + name, typeof(AudioClip));
		_obj.GetComponent<AudioSource>().Play ();
		Object.Destroy (_obj,_obj.GetComponent<AudioSource>().clip.length);
	}

	public static void PlayEffectAudio (AudioName name)
	{			
		PlayEffectAudio (name.ToString ());						
	}


	/// <summary>
	/// Coroutine that posts the card number to the member login endpoint and reports through
	/// exactly one of the success, card-error or online-error callbacks. OnFinish runs last in
	/// every path that reaches the end.
	/// </summary>
	public static IEnumerator memberLogin(string card,System.Action<JSONNode,string> OnLoginSuccess,System.Action OnShowOnlineError,System.Action<bool> OnShowCardError,System.Action OnFinish)
    {
        if (memberCard == null)
		{
			memberCard = new string[4];				
		}
				
		// A card already present in memberCard sends no request and goes straight to OnFinish.
		if (System.Array.IndexOf(memberCard,card) == -1)
		{
			string APIServer = ServerIpControl.BIG_BOARD_SERVER_IP;

            WWWForm form = new WWWForm();
			form.AddField("card_no", card);			
			WWW loginWWW = new WWW(APIServer + "/member/login",form);
			yield return loginWWW;
			Log.Show(loginWWW.text);
			// On a failed request, card errors are separated from connection errors by the text of
			// the error message.
			if (!loginWWW.isDone || !string.IsNullOrEmpty(loginWWW.error))
			{
				// Only an error text of at least 16 characters that starts with "400" or "401"
				// counts as a card rejection. Every other failure is treated as an online error.
				if (loginWWW.error.Length >= 16)
				{
					if (loginWWW.error.Substring(0,3) == "400" || loginWWW.error.Substring(0,3) == "401")
					{
						OnShowCardError(false);							
					}
					else
					{
						OnShowOnlineError();							
					}
				}
				else
				{
					OnShowOnlineError();						
				}
			}
			else
			{
				if (!string.IsNullOrEmpty(loginWWW.error))
				{
					OnShowCardError(true);						
				}
				else
				{
					// Success needs a non-empty token and an isValid field equal to the text
					// "true". For example, {"token":"x","isValid":"false"} falls to
					// OnShowCardError(false).
					if (
						!string.IsNullOrEmpty(I2.Loc.SimpleJSON.JSON.Parse(loginWWW.text)["token"].Value) && 
						((string)(I2.Loc.SimpleJSON.JSON.Parse(loginWWW.text)["isValid"].Value)).ToString().CompareTo("true") == 0
						)
					{
                        PopupSystem.DisplayLoginEffect ();
                        JSONNode apiData = I2.Loc.SimpleJSON.JSON.Parse(loginWWW.text);
						OnLoginSuccess(apiData,card);
					}
					else
					{
						OnShowCardError(false);
					}													
				}						
			}																			
		}
		// Runs after both the skipped and the requested paths, so callers can release their
		// waiting state here.
		OnFinish();
	}
	
	/// <summary>
	/// Returns the first non-null slot in Game.Player whose name matches, or null when none does.
	/// </summary>
	public static PlayerObject GetPlayerByName(string name)
	{
		foreach (PlayerObject p in Player)
		{
			if (p != null && p.name == name)
				return p;
		}
		return null;
	}
	
	
	/// <summary>
	/// Coroutine that fetches a member's profile with the login token sent as a header. It calls
	/// OnGetInfoSuccess with both the raw text and the parsed JSON.
	/// </summary>
	public static IEnumerator GetPlayerInfo(string token,string card,System.Action<string,JSONNode> OnGetInfoSuccess,System.Action OnShowOnlineError)
	{
		string APIServer = ServerIpControl.BIG_BOARD_SERVER_IP;		
		string memberurl = APIServer + "/member" + "?mac=" + ServerIpControl.MACHINE_MAC + "&card=" + card;		
		Dictionary<string, string> headers = new Dictionary<string, string>();		
		headers.Add("WWW-Authenticate",token);				
		WWW memberWWW = new WWW(memberurl,null,headers);
		yield return memberWWW;
		Log.Show(memberWWW.text);
		JSONNode jsonData = I2.Loc.SimpleJSON.JSON.Parse(memberWWW.text);
						
		// The response counts as invalid when it is shorter than 10 characters, fails to parse, or
		// lacks a member_id.
		if (memberWWW.text == null || memberWWW.text.Length < 10 || jsonData == null || string.IsNullOrEmpty(((string)jsonData["member_id"].Value).ToString()))
		{
			OnShowOnlineError();
		}
		else
		{
			OnGetInfoSuccess(memberWWW.text,jsonData);
		}		
	}
	
	
	/// <summary>
	/// Returns an empty string when no rule below sets a value.
	/// </summary>
	public static string GetMachine()
	{
		string mac = string.Empty;
		// In business mode, the identifier comes from BusinessIdentify, and only when BusinessMac
		// contains one of the two checked names. Otherwise the result stays empty.
		if (isBusiness)
		{
			if (BusinessMac.Length>0)
			{						
				if (BusinessMac.Contains("CalsaTroH2COM") || BusinessMac.Contains("CalsaTroCB1"))
				{
					mac = BusinessIdentify;							
				}		
			}
			else
			{
				mac = string.Empty;	
			}												
		}
		else
		{
			// In the non-business path, the device name picks between fixed identifiers. A name
			// with the checked prefix is returned as is unless it contains '?', in which case a
			// fixed name is used instead.
			string _devName = DeviceName;
			if (_devName.CompareTo("?????") == 0)
			{
				mac = "GRANBOARD";					
			}
			else
			{
				if (_devName.StartsWith("CalsaTroH"))
				{
					if (_devName.Contains("?"))
					{
						mac = "CalsaTroH2";							
					}
					else
					{	
						mac = _devName;									
					}								
				}
				else
				{
					mac = "OTHER";						
				}					
			}
		}
		
		return mac;
	}
	
		
		
	#region CustomBGJson
	/// <summary>
	/// Empties all three background URLs and clears the three dynamic flags, so a following
	/// SetPlayerCustomBGJson_DBG call starts with every flag off.
	/// </summary>
	public static void ClearPlayerCustomBGJson(int player)
	{
		Player[player].customBG.Cricket = string.Empty;
		Player[player].customBG.Game01 = string.Empty;
		Player[player].customBG.CountUp = string.Empty;

		Player[player].customBG.dbg_01 = false;
		Player[player].customBG.dbg_Cricket = false;
		Player[player].customBG.dbg_CountUp = false;
	}
	
	/// <summary>
	/// Copies only the background URLs found in the JSON and leaves the others, along with the
	/// dynamic flags, unchanged. Any exception is logged and the remaining keys are skipped.
	/// </summary>
	public static void SetPlayerCustomBGJson(int player,JSONNode bgjson)
	{
		Debug.LogError("Game 設定玩家自訂義背景");
		if (bgjson == null)
			return;
		try
		{
			if (bgjson.Find("gam.crk","url") != null)
			{
				Player[player].customBG.Cricket = (string)bgjson.Find("gam.crk","url");
			}
			
			if (bgjson.Find("gam.01g","url") != null)
			{
				Player[player].customBG.Game01 = (string)bgjson.Find("gam.01g","url");
			}
			
			if (bgjson.Find("gam.cup","url") != null)
			{
				Player[player].customBG.CountUp = (string)bgjson.Find("gam.cup","url");
			}
		}
		catch (System.Exception ex)
		{
			Log.Show(ex.Message);
		}
	}
	

	/// <summary>
	/// Like SetPlayerCustomBGJson, but it also marks each copied background as dynamic. It never
	/// sets a flag back to false, so ClearPlayerCustomBGJson must run first to drop old flags.
	/// </summary>
	public static void SetPlayerCustomBGJson_DBG(int player,JSONNode bgjson)
	{
		Debug.LogError("CardPlayerSystem 設定動態背景");
		if (bgjson == null)
			return;
		try
		{
			if (bgjson.Find("gam.crk","url") != null)
			{
				Player[player].customBG.Cricket = (string)bgjson.Find("gam.crk","url");
				Player[player].customBG.dbg_Cricket = true;
			}
			
			if (bgjson.Find("gam.01g","url") != null)
			{
				Player[player].customBG.Game01 = (string)bgjson.Find("gam.01g","url");
				Player[player].customBG.dbg_01 = true;
			}
			
			if (bgjson.Find("gam.cup","url") != null)
			{
				Player[player].customBG.CountUp = (string)bgjson.Find("gam.cup","url");
				Player[player].customBG.dbg_CountUp = true;
			}
		}
		catch (System.Exception ex)
		{
			Log.Show(ex.Message);
		}
	}
	#endregion
	
	#region CustomTextJson
	/// <summary>
	/// Copies each custom effect text present in the JSON. Two key spellings are read for every
	/// field.
	/// </summary>
	public static void SetPlayerCustomTextJson(int p_player,JSONNode txtjson)
	{
		if (txtjson == null)
			return;
		if (txtjson["bull"] != null)
			Player[p_player].customText.bull = ((string)txtjson["bull"].Value).ToString();
		if (txtjson["double_bull"] != null)
			Player[p_player].customText.Dbull = ((string)txtjson["double_bull"].Value).ToString();
		if (txtjson["low_ton"] != null)
			Player[p_player].customText.lowTon = ((string)txtjson["low_ton"].Value).ToString();
		if (txtjson["high_ton"] != null)
			Player[p_player].customText.highTon = ((string)txtjson["high_ton"].Value).ToString();
		if (txtjson["white_horse"] != null)
			Player[p_player].customText.whiteHorse = ((string)txtjson["white_horse"].Value).ToString();
		if (txtjson["hat_trick"] != null)
			Player[p_player].customText.hatTrick= ((string)txtjson["hat_trick"].Value).ToString();
		if (txtjson["ton80"] != null)
			Player[p_player].customText.ton80 = ((string)txtjson["ton80"].Value).ToString();
		if (txtjson["three_in_the_black"] != null)
			Player[p_player].customText.threeInTheBlack = ((string)txtjson["three_in_the_black"].Value).ToString();
		if (txtjson["three_in_a_bed"] != null)
			Player[p_player].customText.threeInABed = ((string)txtjson["three_in_a_bed"].Value).ToString();
		// The short keys are checked after the long ones, so they win when both are present. For
		// example, "bull":"A" together with "fx_.txt.bul":"B" leaves bull set to "B".
		if (txtjson["fx_.txt.bul"] != null)
			Player[p_player].customText.bull = ((string)txtjson["fx_.txt.bul"].Value).ToString();
		if (txtjson["fx_.txt.dbl"] != null)
			Player[p_player].customText.Dbull = ((string)txtjson["fx_.txt.dbl"].Value).ToString();
		if (txtjson["fx_.txt.ltn"] != null)
			Player[p_player].customText.lowTon = ((string)txtjson["fx_.txt.ltn"].Value).ToString();
		if (txtjson["fx_.txt.htn"] != null)
			Player[p_player].customText.highTon = ((string)txtjson["fx_.txt.htn"].Value).ToString();
		if (txtjson["fx_.txt.whs"] != null)
			Player[p_player].customText.whiteHorse = ((string)txtjson["fx_.txt.whs"].Value).ToString();
		if (txtjson["fx_.txt.htk"] != null)
			Player[p_player].customText.hatTrick= ((string)txtjson["fx_.txt.htk"].Value).ToString();
		if (txtjson["fx_.txt.ton"] != null)
			Player[p_player].customText.ton80 = ((string)txtjson["fx_.txt.ton"].Value).ToString();
		if (txtjson["fx_.txt.bak"] != null)
			Player[p_player].customText.threeInTheBlack = ((string)txtjson["fx_.txt.bak"].Value).ToString();
		if (txtjson["fx_.txt.bed"] != null)
			Player[p_player].customText.threeInABed = ((string)txtjson["fx_.txt.bed"].Value).ToString();
	}
	#endregion
	
	/// <summary>
	/// Maps the localization language name to the server's locale code. Unknown names, and several
	/// listed languages, fall back to "en-us".
	/// </summary>
	public static string GetServerLanguage(string p_CurrentLanguage)
	{
		string _out_lan = "en-us";
		switch (p_CurrentLanguage)
		{
		case "ChineseTraditional":
			_out_lan = "zh-tw";
			break;
		case "ChineseSimplified":
			_out_lan = "zh-cn";
			break;
		case "English":
			_out_lan = "en-us";
			break;
		case "Français":
			_out_lan = "fr-fr";
			break;
		case "Español":
			_out_lan = "es-es";
			break;
		case "Japanese":
			_out_lan = "ja-jp";
			break;
		case "한국어":
			_out_lan = "ko-kr";
			break;
		case "Русский":
			_out_lan = "en-us";
			break;
		case "Thai":
			_out_lan = "en-us";
			break;
		case "Vietnamese":
			_out_lan = "en-us";
			break;
		}
		return _out_lan;
	}
	
	/// <summary>
	/// Created with four empty slots on the first memberLogin call and compared against each card
	/// there.
	/// </summary>
	private static string[] memberCard;
}
