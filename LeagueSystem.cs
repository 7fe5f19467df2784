/*
 * Runs a league match across four screens (main, coin toss, game end, surrender). It parses a
 * league JSON string into nested serializable classes held in the static DATA field, sends
 * remote-panel key codes to whichever screen is current, and can turn the data back into JSON for
 * storage in PlayerPrefs. Awake hands every screen this system and the shared view. Start
 * initializes the screens, parses s_detailjson only while isSetLeagueData is false, and then
 * switches to the screen stored in START_LEAGUE_SCREEN_TYPE. The static fields outlive any one
 * instance of the component, so a later instance resumes with the same match data and screen until
 * ResetLeagueData clears them.
 */
using UnityEngine;
using System.Collections;
using System.Text.RegularExpressions;
using I2.Loc.SimpleJSON;


/// <summary>
/// Must be placed on an object whose inspector references all four screen components and their
/// GameObjects, because Awake, Start and the open and close methods use each of them without a null
/// check.
/// </summary>
public class LeagueSystem : MonoBehaviour
{
	//各類別
	public League_MainScreen mainScreen;
	[SerializeField]
	League_TossCionScreen tossCoinScreen;
	[SerializeField]
	League_GameEndScreen gameEndScreen;
	[SerializeField]
	League_SureenderSreen surrenderScreen;
	
	/// <summary>
	/// The screen that receives key presses in KeyBoard. Only ChangePoint assigns it, so it stays
	/// null until the first ChangScreen call in Start.
	/// </summary>
	League_ScreenBase screenPoint;


	[Header("測試資料")]
    public string testJson;

    /// <summary>
    /// Raw league JSON that Start parses. Start treats null, or any string of 10 characters or
    /// fewer, as missing data.
    /// </summary>
    public static string s_detailjson     = null;//json 資料


	//view
	[SerializeField]
	LeagueView leagueView;

	//各類別使用的螢幕
	[SerializeField]
	GameObject mainScreenObj;
	[SerializeField]
	GameObject tossCoinScreenObj;
	[SerializeField]
	GameObject gameEndScreenObj;
	[SerializeField]
	GameObject surrenderScreenObj;
	


	//記錄從外部要進入哪一畫面
	public static LeagueScreenType START_LEAGUE_SCREEN_TYPE ;

	//對應 test Json 檔
	[SerializeField]
	LeagueData leagueData;
	//記錄比賽資料
	public static LeagueData DATA;

	//記錄比賽者
	public static string id;
    //是否已經下載過團隊原圖
    public static bool isDownLoadTeamTexture = false;
	public static bool s_isplayerchange  = false;     //團隊選手有互換
	/// <summary>
	/// Set once a parse succeeds, so that later Start calls reuse DATA instead of parsing
	/// s_detailjson again. Only ResetLeagueData sets it back to false.
	/// </summary>
	static bool isSetLeagueData = false;

    //設定第2,第3場比賽是否有交換選手
    public static bool isChangePlayer_2And3 = false;

      /// <summary>
      /// Root of the parsed league. FormLeageData fills every field except machine_locked,
      /// match_locked and dealer, which keep their defaults.
      /// </summary>
      [System.Serializable]
	public class LeagueData
	{
        public bool machine_locked;
        public bool match_locked;
		public string season;
		public string name;
        public string dealer;
		public string id;
		public LeagueTeamData team1;
		public LeagueTeamData team2;
		/// <summary>
		/// SetLeagueWinTeam sets this to 1 or 2 for the team with the higher total score, and to -1
		/// for a tie.
		/// </summary>
		public int win;
		public int score1;
		public int score2;
		/// <summary>
		/// Index into match_detail of the match being played. IsLeagueGameCountIsEnd reads it
		/// without a range check.
		/// </summary>
		public int nowGameCount;
		public int nowGameLeg;
		
		/// <summary>
		/// Sorted by ascending order in FormLeageData, so the last entry is the match with the
		/// highest order. IsLeagueIsEnd depends on that.
		/// </summary>
		public LeagueMatchDetail[] match_detail;
	}

	[System.Serializable]
	public class LeagueTeamData
	{
		public string name;
		public string icon;
        public string shop;
		public LeagueMember[] member;
		public Texture teamTexture;

        /// <summary>
        /// Fields start as empty strings so LeageDataToJson can write them even if nothing set
        /// them. member starts as null.
        /// </summary>
        public LeagueTeamData()
        {
            name = string.Empty;
            icon = string.Empty;
            shop = string.Empty;
        }
	}
	[System.Serializable]
	public class LeagueMember
	{
		public string name;
		public string account;
		public string rating;
		public string cardnumber;


        public LeagueMember()
        {
            name = string.Empty;
            account = string.Empty;              
            rating = string.Empty;               
            cardnumber = string.Empty;            
        }
        /// <summary>
        /// Stores the four strings exactly as given; no null or empty handling happens here.
        /// </summary>
        public LeagueMember(string pname, string paccount, string prating, string pcardnumber)
        {
            name = pname;
            account = paccount;
            rating = prating;
            cardnumber = pcardnumber;
        }

	}

	[System.Serializable]
	public class LeagueMatchDetail
	{
		/// <summary>
		/// IsLeagueIsEnd treats any nonzero value on the last match as the league being over.
		/// </summary>
		public int win;
		public int player_count;
		/// <summary>
		/// Legs won by each side in this match. IsLeagueGameCountIsEnd compares them with a
		/// majority of legs.Length.
		/// </summary>
		public int score1;
		public int score2;

		public bool is_let_rating_score;
		public string rating_limit_max;
		public string rating_limit_min;

		/// <summary>
		/// FormLeageData replaces an empty team limit and an empty offset value with "0". It leaves
		/// rating_limit_max and rating_limit_min exactly as parsed.
		/// </summary>
		public string rating_limit_team_max;
		public string rating_limit_team_min;

		public string rating_limit_offset;
		public string rating_limit_offset_up;
		public string rating_limit_offset_down;

		public int order;
		public int bust;
		public int surrender;

		/// <summary>
		/// Both arrays have player_count entries. Slot j of team1 and slot j of team2 are filled
		/// together in FormLeageData.
		/// </summary>
		public LeagueMember[] team1;
		public LeagueMember[] team2;

		public LeagueMatchDetail_Legs[] legs;
	}

	[System.Serializable]
	public class LeagueMatchDetail_Legs
	{
		public int order;
		public int game;

		public string game_round;

		public LeagueMatchDetail_Legs_Setting setting;

		public int win;
		public string[] rating_1;
		public string[] rating_2;

        /// <summary>
        /// Defaults give two empty rating slots per side and win -1, the same state the parsing
        /// constructor produces for a leg with no winner and no ratings.
        /// </summary>
        public LeagueMatchDetail_Legs()
        {
            order = 0;
            game = 0;
            game_round = "Default";
            setting = new LeagueMatchDetail_Legs_Setting();
            win = -1;
            rating_1 = new string[2];
            rating_1[0] = string.Empty;
            rating_1[1] = string.Empty;
            rating_2 = new string[2];
            rating_2[0] = string.Empty;
            rating_2[1] = string.Empty;
        }

        /// <summary>
        /// p_gameRound arrives as the JSON text of the node, so a string value comes wrapped in
        /// double quotes. Every double quote is removed here, for example "\"R1\"" becomes "R1".
        /// </summary>
        public LeagueMatchDetail_Legs(int porder,int pgame, string psetting_in, string psetting_out, int p_win, string[] p_rating_1, string[] p_rating_2 ,string p_gameRound) 
        {
            order = porder;
            game = pgame;

            string reg = Regex.Replace(p_gameRound, "\"", string.Empty);

            game_round = reg;
           
            setting = new LeagueMatchDetail_Legs_Setting(psetting_in, psetting_out);
            // A win of 0 is stored as -1. The sequence 0, 1, 2 therefore becomes -1, 1, 2, and
            // LeageDataToJson writes the -1 back out.
            win = p_win == 0 ? -1 : p_win;
            rating_1 = p_rating_1;
            rating_2 = p_rating_2;


            // A null or empty rating array is replaced by two empty strings, so LeageDataToJson
            // can always index both arrays.
            if (p_rating_1 == null || p_rating_1.Length == 0)
            {
                rating_1 = new string[2];
                rating_1[0] = string.Empty;
                rating_1[1] = string.Empty;
            }
            if (p_rating_2 == null || p_rating_2.Length == 0)
            {
                rating_2 = new string[2];
                rating_2[0] = string.Empty;
                rating_2[1] = string.Empty;
            }

        }



	}

    [System.Serializable]
    public class LeagueMatchDetail_Legs_Setting
    {
        public string g01_in;
        public string g01_out;

        public LeagueMatchDetail_Legs_Setting()
        {
            g01_in = string.Empty;
            g01_out = string.Empty;
        }

        /// <summary>
        /// Null inputs become empty strings, so the ToString calls on g01_in and g01_out in
        /// LeageDataToJson have a value to work on.
        /// </summary>
        public LeagueMatchDetail_Legs_Setting(string psetting_in, string psetting_out)
        {
            if (psetting_in == null)
            {
                g01_in = string.Empty;
            }
            else
            {
                g01_in = psetting_in;
            }

            if (psetting_out == null)
            {
                g01_out = string.Empty;
            }
            else
            {
                g01_out = psetting_out;
            }
        }
    }



    /// <summary>
    /// 重製比賽資料
    /// </summary>
    public static void ResetLeagueData()
    {
        // Clearing this flag makes the next Start parse s_detailjson again instead of reusing
        // DATA. START_LEAGUE_SCREEN_TYPE and id are not reset.
        isSetLeagueData = false;
        DATA = null;
        s_isplayerchange = false;
    }
	




	void Awake()
	{
		// Runs in Awake so every screen already has this system and the view before Start calls
		// InitAll and opens a screen.
		SetLeagueView();
	}


	void SetLeagueView()
	{
		mainScreen.SetLeagueSystemAndView(this, leagueView);
		tossCoinScreen.SetLeagueSystemAndView(this, leagueView);
		gameEndScreen.SetLeagueSystemAndView(this, leagueView);
		surrenderScreen.SetLeagueSystemAndView(this, leagueView);
	}
		


	void Start ()
	{
		// Every screen is initialized before any of them is opened by ChangScreen below.
		InitAll();

		//當資料已經設定過 就不再抓取
		if (!isSetLeagueData)
		{
            if (s_detailjson!=null && s_detailjson.Length>10)
            {
                // Returns null when parsing throws, which sends control to the error branch below.
                DATA = FormLeageData(s_detailjson);
            }
            else
            {
                DATA = null;
            }

                if (DATA == null)
                {
                    PopupSystem.DisplayHintMessage("League data read error!");

                    // The screen change after this block still runs even when DATA is null and the
                    // menu scene is being loaded.
                    Game.LoadLevel(SceneMenu.NewMenu2D);
                }
                else
                {

                    //不是從 TossCoin 進來時 才會去清除 PlayerInfoPool的內容
                    if (START_LEAGUE_SCREEN_TYPE != LeagueScreenType.TossCoin)
                    {
                        PlayerInfoPool.ClearAll();
                    }

                    isSetLeagueData = true;
                }
		}
		leagueData = DATA;
		// START_LEAGUE_SCREEN_TYPE is set by the caller before the scene loads, and ChangScreen
		// writes it back, so the next Start reopens the last screen shown.
		ChangScreen(START_LEAGUE_SCREEN_TYPE);
	}

    /// <summary>
    /// 儲存比賽資料，以免使用者關閉程式，而造成比賽資誆消失
    /// </summary>
    public void SaveLeagueDataToLocal()
    {
        //先儲存key
        PlayerPrefs.SetString("LeagueIngID" + DATA.id, DATA.id);
        // Both keys end with the match id, so several matches can be stored side by side. DATA
        // must be non-null, and its id must be set, before calling.
        PlayerPrefs.SetString("LeagueIngDt" + DATA.id, LeageDataToJson(DATA));
    }

	void InitAll()
	{
		mainScreen.Init();
		tossCoinScreen.Init();
		gameEndScreen.Init();
		surrenderScreen.Init();
	}

	void ChangePoint(LeagueScreenType p_type)
	{
		// A type that none of these cases covers leaves screenPoint pointing at the previous
		// screen.
		switch (p_type)
		{
			case LeagueScreenType.Main:
				screenPoint = mainScreen;
				break;
			case LeagueScreenType.TossCoin:
				screenPoint = tossCoinScreen;
				break;
			case LeagueScreenType.GameEnd:
				screenPoint = gameEndScreen;
				break;
			case LeagueScreenType.Surrender:
				screenPoint = surrenderScreen;
				break;
		}
	}

	void Update()
	{
		// Reads one message code per frame. KeyBoard ignores every value except the five it
		// handles.
		int data = Message.Recv;
		KeyBoard(data); //判別遙控面板按鍵
	}


	void KeyBoard(int p_data)
	{
		// Calls screenPoint directly, so a screen must have been chosen through ChangScreen first.
		// Start does this before the first Update.
		switch (p_data)
		{
			case 87: //確認
				screenPoint.KeyOk();
				break;
			case 83: //上
				screenPoint.KeyUp();
				break;
			case 84: //下
				screenPoint.KeyDown();
				break;
			case 86: //右
				screenPoint.KeyRight();
				break;
			case 85: //左
				screenPoint.KeyLeft();
				break;
		}

	}


	/// <summary>
	/// 外部呼叫的function 可用來打開某個面板
	/// </summary>
	/// <param name="p_screenType">面板對象</param>
	public void OpenScreen(LeagueScreenType p_screenType)
	{
		// Each case activates that screen's GameObject before calling its Open, so Open runs on an
		// active object.
		switch (p_screenType)
		{
			case LeagueScreenType.Main:
				OnMainScreenOpen();
				break;
			case LeagueScreenType.TossCoin:
				OnTossCoinScreenOpen();
				break;
			case LeagueScreenType.GameEnd:
				OnGameEndScreenOpen();
				break;
			case LeagueScreenType.Surrender:
				OnSurrenderScreenOpen();
				break;
		}
	}

	void OnMainScreenOpen()
	{
		print("開啟 主畫面");

		mainScreenObj.SetActive(true);
		mainScreen.Open();

	}
	void OnSurrenderScreenOpen()
	{
		print("開啟 投降畫面");
		surrenderScreenObj.SetActive(true);
		surrenderScreen.Open();

	}
	void OnGameEndScreenOpen()
	{
		print("開啟 結束畫面");

		gameEndScreenObj.SetActive(true);
		gameEndScreen.Open();
	}
	void OnTossCoinScreenOpen()
	{
		print("開啟 TossCoin畫面");
		tossCoinScreenObj.SetActive(true);
		tossCoinScreen.Open();

	}


	// 關閉中間畫面
	public void CloseAllMiddleScreen()
	{
		print("關閉所有中間畫面");
		// All four screen objects are deactivated, whichever one is open.
		mainScreenObj.SetActive(false);
		tossCoinScreenObj.SetActive(false);
		gameEndScreenObj.SetActive(false);
		surrenderScreenObj.SetActive(false);
	}

	public void ChangScreen(LeagueScreenType p_type)
	{
		print("切換畫面到"+p_type);
		// Order matters: closing first leaves only the requested screen active, and screenPoint is
		// repointed after Open so key presses go to the new screen.
		CloseAllMiddleScreen();
		OpenScreen(p_type);
		ChangePoint(p_type);
		START_LEAGUE_SCREEN_TYPE = p_type;
	}


	/// <summary>
	/// 判斷是否切換下個比賽場次用
	/// </summary>
	/// <returns></returns>
	public static bool IsLeagueGameCountIsEnd()
	{
		// A match is over once either side has won a majority of its legs. With 5 legs, 5 / 2 + 1
		// = 3 wins are needed; with 4 legs, 4 / 2 + 1 = 3 as well. DATA must be set and
		// nowGameCount must be a valid index.
		int scoreCheckNum = (DATA.match_detail[DATA.nowGameCount].legs.Length / 2) + 1;
		if (DATA.match_detail[DATA.nowGameCount].score1 >= (scoreCheckNum) || DATA.match_detail[DATA.nowGameCount].score2 >= scoreCheckNum)
		{
			return true;
		}
		return false;
	}


	/// <summary>
	/// 判斷是否該跳職比賽結束頁
	/// </summary>
	/// <returns></returns>
	public static bool IsLeagueIsEnd()
	{
		// Only the last match, the one with the highest order after sorting, is checked. The
		// method throws if match_detail is empty.
		if (DATA.match_detail[DATA.match_detail.Length - 1].win == 0)
		{
			return false;
		}
		else
		{
			return true;
		}
	}



	/// <summary>
	///  解析 League 的 Json檔
	/// </summary>
	/// <param name="str"></param>
	/// <returns></returns>
	public static LeagueData FormLeageData(string str)
	{
		LeagueData _leagueData = null;

        // i and j are shared across loops. j is also reused as the flag that marks whether the
        // insertion sort below placed the current match.
        int i = 0,j = 0,k = 0;
        

        // Any exception raised while reading the nodes, such as an index error, is caught below,
        // so a malformed document yields null instead of a partly filled object.
        try
        {
            JSONNode N = JSON.Parse(str);
            //新增一筆比賽資料
            _leagueData = new LeagueData();

            _leagueData.season = N["season"];
            _leagueData.name = N["name"];
            _leagueData.id = N["id"];

            _leagueData.win = N["win"].AsInt;
            _leagueData.score1 = N["score1"].AsInt;
            _leagueData.score2 = N["score2"].AsInt;
            _leagueData.nowGameCount = N["nowGameCount"].AsInt;
            _leagueData.nowGameLeg = N["nowGameLeg"].AsInt;
            // The parsed "id" is overwritten with the static id, so the stored id is whatever the
            // caller assigned to LeagueSystem.id before parsing.
            _leagueData.id = id;
            _leagueData.team1 = new LeagueTeamData();
            _leagueData.team2 = new LeagueTeamData();



            _leagueData.team1.name = N["team1"]["name"];
            _leagueData.team1.icon = N["team1"]["logo"];
            _leagueData.team1.shop = N["team1"]["shop"];
            // A missing shop key is turned into an empty string, so later code and LeageDataToJson
            // never see null here. name and icon get no such treatment.
            if (_leagueData.team1.shop == null)
            {
                _leagueData.team1.shop = string.Empty;
            }
           
	 

            // The team member list is sized from the JSON array, so an empty array gives a
            // zero-length member array.
            JSONArray t1_member = N["team1"]["member"].AsArray;
            _leagueData.team1.member = new LeagueMember[t1_member.Count];
            for (i = 0; i < t1_member.Count; i++)
            {
                _leagueData.team1.member[i] = new LeagueMember(t1_member[i]["name"].Value, t1_member[i]["account"].Value, t1_member[i]["rating"].Value, t1_member[i]["cardnumber"].Value);
            }

            



            _leagueData.team2.name = N["team2"]["name"];
            _leagueData.team2.icon = N["team2"]["logo"];
            _leagueData.team2.shop = N["team2"]["shop"];
            if (_leagueData.team2.shop == null)
            {
                _leagueData.team2.shop = string.Empty;
            }
           
            JSONArray t2_member = N["team2"]["member"].AsArray;

            _leagueData.team2.member = new LeagueMember[t2_member.Count];

            for (i = 0; i < t2_member.Count; i++)
            {
                _leagueData.team2.member[i] = new LeagueMember(t2_member[i]["name"].Value, t2_member[i]["account"].Value, t2_member[i]["rating"].Value, t2_member[i]["cardnumber"].Value);
            }

            // Matches are parsed into a temporary array and then insertion-sorted by order into
            // tempArrayList. The result is ascending no matter how the JSON lists them.
            JSONArray match_detail = N["match_detail"].AsArray;
            LeagueMatchDetail[] LeagueMatchDetail_temp = new LeagueMatchDetail[match_detail.Count];
            System.Collections.ArrayList tempArrayList = new System.Collections.ArrayList();
            for (i = 0; i < match_detail.Count; i++)
            {
                LeagueMatchDetail_temp[i] = new LeagueMatchDetail();

                LeagueMatchDetail_temp[i].order = match_detail[i]["order"].AsInt;
                LeagueMatchDetail_temp[i].player_count = match_detail[i]["player_count"].AsInt;
                LeagueMatchDetail_temp[i].rating_limit_max = match_detail[i]["rating_limit_max"].Value;
                LeagueMatchDetail_temp[i].is_let_rating_score = match_detail[i]["is_let_rating_score"].AsBool;
                LeagueMatchDetail_temp[i].rating_limit_min = match_detail[i]["rating_limit_min"].Value;
                LeagueMatchDetail_temp[i].rating_limit_team_max = match_detail[i]["rating_limit_team_max"].Value;
                // Empty team limit and offset values default to "0", so code that converts them to
                // numbers always gets a number.
                if (string.IsNullOrEmpty(LeagueMatchDetail_temp[i].rating_limit_team_max))
                {
                    LeagueMatchDetail_temp[i].rating_limit_team_max = "0";
                }
                LeagueMatchDetail_temp[i].rating_limit_team_min = match_detail[i]["rating_limit_team_min"].Value;
                if (string.IsNullOrEmpty(LeagueMatchDetail_temp[i].rating_limit_team_min))
                {
                    LeagueMatchDetail_temp[i].rating_limit_team_min = "0";
                }
                LeagueMatchDetail_temp[i].rating_limit_offset = match_detail[i]["rating_limit_offset"].Value;
                LeagueMatchDetail_temp[i].rating_limit_offset_up = match_detail[i]["rating_limit_offset_up"].Value;
                LeagueMatchDetail_temp[i].rating_limit_offset_down = match_detail[i]["rating_limit_offset_down"].Value;

                if (string.IsNullOrEmpty(LeagueMatchDetail_temp[i].rating_limit_offset))
                {
                    LeagueMatchDetail_temp[i].rating_limit_offset = "0";
                }
                if (string.IsNullOrEmpty(LeagueMatchDetail_temp[i].rating_limit_offset_up))
                {
                    LeagueMatchDetail_temp[i].rating_limit_offset_up = "0";
                }
                if (string.IsNullOrEmpty(LeagueMatchDetail_temp[i].rating_limit_offset_down))
                {
                    LeagueMatchDetail_temp[i].rating_limit_offset_down = "0";
                }

                LeagueMatchDetail_temp[i].bust = match_detail[i]["bust"].AsInt;
                LeagueMatchDetail_temp[i].surrender = match_detail[i]["surrender"].AsInt;
                LeagueMatchDetail_temp[i].score1 = match_detail[i]["score1"].AsInt;
                LeagueMatchDetail_temp[i].score2 = match_detail[i]["score2"].AsInt;
                LeagueMatchDetail_temp[i].win = match_detail[i]["win"].AsInt;



                //新增隊員
                LeagueMatchDetail_temp[i].team1 = new LeagueMember[(int)match_detail[i]["player_count"].AsInt];
                LeagueMatchDetail_temp[i].team2 = new LeagueMember[(int)match_detail[i]["player_count"].AsInt];


                // Slot j of team2 is decided by team1's name. If team1 slot j has no name, both
                // slots become empty members, whatever team2 holds.
                for (int _j = 0; _j < (int)match_detail[i]["player_count"].AsInt; _j++)
                {
                    if (string.IsNullOrEmpty(match_detail[i]["team1"][_j]["name"].Value))
                    {
                        LeagueMatchDetail_temp[i].team1[_j] = new LeagueMember();
                        LeagueMatchDetail_temp[i].team2[_j] = new LeagueMember();
                    }
                    else
                    {
                        LeagueMatchDetail_temp[i].team1[_j] = new LeagueMember(match_detail[i]["team1"][_j]["name"].Value, match_detail[i]["team1"][_j]["account"].Value, match_detail[i]["team1"][_j]["rating"].Value, match_detail[i]["team1"][_j]["cardnumber"].Value);
                        LeagueMatchDetail_temp[i].team2[_j] = new LeagueMember(match_detail[i]["team2"][_j]["name"].Value, match_detail[i]["team2"][_j]["account"].Value, match_detail[i]["team2"][_j]["rating"].Value, match_detail[i]["team2"][_j]["cardnumber"].Value);
                    }
                }

                //新增 rating

                JSONArray rating_temp = match_detail[i]["legs"].AsArray;
                LeagueMatchDetail_temp[i].legs = new LeagueMatchDetail_Legs[rating_temp.Count];


                for (j = 0; j < rating_temp.Count; j++)
                {
                    // Each array is sized from its own JSON list, but both are filled in one loop
                    // bounded by rating_1's length.
                    string[] rating_1_temp = new string[rating_temp[j]["rating_1"].AsArray.Count];
                    string[] rating_2_temp = new string[rating_temp[j]["rating_2"].AsArray.Count];

                    for (k = 0; k < rating_1_temp.Length; k++)
                    {
                        rating_1_temp[k] = rating_temp[j]["rating_1"][k];
                        rating_2_temp[k] = rating_temp[j]["rating_2"][k];
                    }
                    // game_round is passed through ToString, which keeps the JSON quotes. The leg
                    // constructor strips them.
                    LeagueMatchDetail_temp[i].legs[j] = new LeagueMatchDetail_Legs(rating_temp[j]["order"].AsInt, rating_temp[j]["game"].AsInt,
                                                                                        rating_temp[j]["setting"]["g01_in"].Value, rating_temp[j]["setting"]["g01_out"].Value,
                                                                                        rating_temp[j]["win"].AsInt, rating_1_temp, rating_2_temp,rating_temp[j]["game_round"].ToString());
                }

                // The first match seeds the sorted list. Each later match is inserted before the
                // first entry with a strictly greater order, so equal orders keep their original
                // sequence.
                if (i == 0)
                {
                    tempArrayList.Add(LeagueMatchDetail_temp[i]);
                }
                else
                {
                    for (j = 0; j < tempArrayList.Count; j++)
                    {
                        // Example: orders 2, 1, 3 arrive. The list becomes [2]; then 1 is inserted
                        // before 2, giving [1, 2]; then 3 finds no greater entry and is appended,
                        // giving [1, 2, 3].
                        if ((tempArrayList[j] as LeagueMatchDetail).order > LeagueMatchDetail_temp[i].order)
                        {
                            tempArrayList.Insert(j, LeagueMatchDetail_temp[i]);
                            // Setting j to -1 records that the match was inserted, so the append
                            // below is skipped. Without this, the loop ends with j equal to Count
                            // and the match would be added twice.
                            j = -1;
                            break;
                        }
                    }

                    if (j > -1)
                    {
                        tempArrayList.Add(LeagueMatchDetail_temp[i]);
                    }

                }
            }
            
            // The sorted list becomes match_detail. The unsorted temporary array is discarded.
            _leagueData.match_detail = (LeagueMatchDetail[])tempArrayList.ToArray(typeof(LeagueMatchDetail));


        }
		catch (System.Exception e)
		{
            Log.Show(e.Message);
            // Callers receive null for any failure and must check for it, as Start does.
            _leagueData = null;
		}


		return _leagueData;

	}


	/// <summary>
	/// 將 LeagueData 轉回 Json
	/// </summary>
	/// <param name="p_data"></param>
	/// <returns></returns>
	public static string LeageDataToJson(LeagueData p_data)
	{
		// Produces the same key layout FormLeageData reads. Integers and booleans are written as
		// strings, and AsInt and AsBool read them back when the result is parsed again.
		int i = 0, j = 0, k = 0;

		JSONClass N = new JSONClass();
		N.Add("season", p_data.season);
		N.Add("name", p_data.name);



		JSONClass t1 = new JSONClass();
		t1.Add("name", p_data.team1.name);
		t1.Add("logo", p_data.team1.icon);
        t1.Add("shop", p_data.team1.shop);

        JSONArray t1_member = new JSONArray();

		// Top-level team members are written with name, account and rating only. cardnumber is not
		// included here, unlike the per-match member lists below.
		for (i = 0; i < p_data.team1.member.Length; i++)
		{
			JSONClass _temp = new JSONClass();
			_temp.Add("name", p_data.team1.member[i].name);
			_temp.Add("account", p_data.team1.member[i].account);
			_temp.Add("rating", p_data.team1.member[i].rating);
			t1_member.Add(_temp);
		}
		t1.Add("member", t1_member);
		N.Add("team1", t1);



		JSONClass t2 = new JSONClass();
		t2.Add("name", p_data.team2.name);
		t2.Add("logo", p_data.team2.icon);
        t2.Add("shop", p_data.team2.shop);

        JSONArray t2_member = new JSONArray();

        for (i = 0; i < p_data.team2.member.Length; i++)
        {
            JSONClass _temp = new JSONClass();
            _temp.Add("name", p_data.team2.member[i].name);
            _temp.Add("account", p_data.team2.member[i].account);
            _temp.Add("rating", p_data.team2.member[i].rating);
            t2_member.Add(_temp);
        }
        t2.Add("member", t2_member);

        N.Add("team2", t2);



		JSONArray match_detail = new JSONArray();


        // Matches are written in their current array order, which is the sorted order
        // FormLeageData produced.
        for (i = 0; i < p_data.match_detail.Length; i++)
        {

            JSONClass match_detail_temp = new JSONClass();

            match_detail_temp.Add("win", p_data.match_detail[i].win.ToString());
            match_detail_temp.Add("player_count", p_data.match_detail[i].player_count.ToString());
            match_detail_temp.Add("score1", p_data.match_detail[i].score1.ToString());
            match_detail_temp.Add("score2", p_data.match_detail[i].score2.ToString());



            match_detail_temp.Add("rating_limit_max", p_data.match_detail[i].rating_limit_max);
            match_detail_temp.Add("is_let_rating_score", p_data.match_detail[i].is_let_rating_score.ToString());
            match_detail_temp.Add("rating_limit_min", p_data.match_detail[i].rating_limit_min);
            match_detail_temp.Add("rating_limit_team_max", p_data.match_detail[i].rating_limit_team_max);
            match_detail_temp.Add("rating_limit_team_min", p_data.match_detail[i].rating_limit_team_min);
            match_detail_temp.Add("rating_limit_offset", p_data.match_detail[i].rating_limit_offset);
            match_detail_temp.Add("rating_limit_offset_up", p_data.match_detail[i].rating_limit_offset_up);
            match_detail_temp.Add("rating_limit_offset_down", p_data.match_detail[i].rating_limit_offset_down);



            match_detail_temp.Add("bust", p_data.match_detail[i].bust.ToString());
            match_detail_temp.Add("surrender", p_data.match_detail[i].surrender.ToString());
            match_detail_temp.Add("order", p_data.match_detail[i].order.ToString());




            JSONArray legs = new JSONArray();
            for (j = 0; j < p_data.match_detail[i].legs.Length; j++)
            {
                JSONClass legs_temp = new JSONClass();


                legs_temp.Add("game", p_data.match_detail[i].legs[j].game.ToString());
                legs_temp.Add("order", p_data.match_detail[i].legs[j].order.ToString());
                legs_temp.Add("game_round", p_data.match_detail[i].legs[j].game_round);

                JSONClass setting = new JSONClass();
                // ToString is called on these fields, so they must not be null. Both setting
                // constructors ensure that.
                setting.Add("g01_in", p_data.match_detail[i].legs[j].setting.g01_in.ToString());
                setting.Add("g01_out", p_data.match_detail[i].legs[j].setting.g01_out.ToString());





                legs_temp.Add("setting", setting);

                legs_temp.Add("win", p_data.match_detail[i].legs[j].win.ToString());






                JSONArray rating_1_temp = new JSONArray();
                JSONArray rating_2_temp = new JSONArray();


                // Both rating arrays are written in one loop bounded by rating_1's length, the
                // same pairing FormLeageData uses when reading them.
                for (k = 0; k < p_data.match_detail[i].legs[j].rating_1.Length; k++)
                {
                    rating_1_temp.Add(p_data.match_detail[i].legs[j].rating_1[k]);
                    rating_2_temp.Add(p_data.match_detail[i].legs[j].rating_2[k]);
                }


                legs_temp.Add("rating_1", rating_1_temp);
                legs_temp.Add("rating_2", rating_2_temp);





                legs.Add(legs_temp);
            }
            match_detail_temp.Add("legs", legs);
            //新增人員
            JSONArray t1_member_array = new JSONArray();

            // Every member slot is written, including empty ones created for unnamed slots, so
            // player_count and the array lengths stay consistent when the output is parsed again.
            for (j = 0; j < p_data.match_detail[i].team1.Length; j++)
            {
                JSONClass _temp = new JSONClass();


                _temp.Add("account", p_data.match_detail[i].team1[j].account);
                _temp.Add("name", p_data.match_detail[i].team1[j].name);
                _temp.Add("rating", p_data.match_detail[i].team1[j].rating.ToString());
                _temp.Add("cardnumber", p_data.match_detail[i].team1[j].cardnumber.ToString());
                t1_member_array.Add(_temp);
            }

            match_detail_temp.Add("team1", t1_member_array);

            JSONArray t2_member_array = new JSONArray();

            for (j = 0; j < p_data.match_detail[i].team2.Length; j++)
            {
                JSONClass _temp = new JSONClass();

                _temp.Add("account", p_data.match_detail[i].team2[j].account);
                _temp.Add("name", p_data.match_detail[i].team2[j].name);
                _temp.Add("rating", p_data.match_detail[i].team2[j].rating.ToString());
                _temp.Add("cardnumber", p_data.match_detail[i].team2[j].cardnumber.ToString());
                t2_member_array.Add(_temp);
            }

            match_detail_temp.Add("team2", t2_member_array);



            match_detail.Add(match_detail_temp);
        }


		// The league id is not written. A parse of this JSON takes its id from the static id
		// instead.
		N.Add("win", p_data.win.ToString());
        N.Add("score1", p_data.score1.ToString());
        N.Add("score2", p_data.score2.ToString());
		N.Add("nowGameCount", p_data.nowGameCount.ToString());
		N.Add("nowGameLeg", p_data.nowGameLeg.ToString());
		N.Add("match_detail", match_detail);
		// The full JSON is logged before it is returned, which means every save also writes the
		// match data to the log.
		Log.Show ("[gameresjson]:\n" + N.ToString ());
		return N.ToString();

	}



	/// <summary>
	/// 在 兩人賽 2v2 1v2 ，對戰時 對方選手都會自動用數字做排序，若使用者要手動變更對戰者則可用此 function
	/// </summary>
	public static void PlayerExchange()
	{
        // In team play, slots 0 and 1 are swapped, and so are slots 2 and 3, so Game.Player needs
        // at least four entries. Otherwise only slots 0 and 1 are swapped.
        if (Game.IsTeam)
        {
            PlayerObject _player = Game.Player[0];
            Game.Player[0] = Game.Player[1];
            Game.Player[1] = _player;

            _player = Game.Player[2];
            Game.Player[2] = Game.Player[3];
            Game.Player[3] = _player;
        }
        else
        {
            PlayerObject _player = Game.Player[1];
            Game.Player[1] = Game.Player[0];
            Game.Player[0] = _player;
        }

		// Toggled instead of set, so two calls restore the original order and leave the flag false
		// again.
		s_isplayerchange = !s_isplayerchange;
	}


	/// <summary>
	/// 外部設定以單一比賽資料 來判斷 該比賽的是哪隊獲勝
	/// </summary>
	public static void SetLeagueWinTeam()
	{
		// Compares the league-wide totals score1 and score2, not the per-match scores. Example: 3
		// to 2 gives win 1, and 2 to 2 gives -1.
		if (DATA.score1 > DATA.score2)
		{
			DATA.win = 1;
		}
		else if (DATA.score2 > DATA.score1)
		{
			DATA.win = 2;
		}
		else
		{
			DATA.win = -1;
		}
	}

	/// <summary>
	/// 設定League比賽的主簿分吃選手名字
	/// </summary>
	/// <param name="p_team"></param>
	/// <param name="p_playerNumber"></param>
	/// <returns></returns>
	public string GetLeague_MainScreen(int p_team, int p_playerNumber)
	{
		// Delegates to the view with the team and player index unchanged. This system only
		// forwards the call.
		return leagueView.GetFingthPlayerName(p_team,p_playerNumber);
	}

	/// <summary>
	/// 設定League比賽的主抓分吃選手顏色
	/// </summary>
	/// <param name="p_team"></param>
	/// <param name="p_playerNumber"></param>
	/// <returns></returns>
	public Color GetFingthPlayerColor(int p_team, int p_playerNumber)
	{
		// Same pass-through as above, returning the colour the view assigns to that player.
		return leagueView.GetFingthPlayerColor(p_team,p_playerNumber);
	}



}
