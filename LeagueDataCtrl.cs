/*
 * Fetches this machine's league match list and each match's detail JSON, keeps them as
 * LeagueDataform entries in m_leagueDatas, and answers name, id and detail lookups through static
 * S_ methods that go through s_instance. It also pulls ranking JSON into the static RankData and
 * uploads match results, keeping pending league ids and their data in PlayerPrefs for retry.
 * Update drives this from a frame counter and a seconds countdown, and each network step is a
 * coroutine with retries.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LeagueDataCtrl : MonoBehaviour {
	[SerializeField] private LeagueRankDataForm testRankData;
	public static LeagueRankDataForm RankData;
	public string testLeagueRank;
	public string TestData;

	/// <summary>
	/// One league match, with id, season, name and both team names from the list response, plus the
	/// detail JSON fetched later and whether that detail marks the match ended.
	/// </summary>
	public class LeagueDataform {
		public string m_id;
		public string m_seaon;
		public string m_name;
		public string m_team1;
		public string m_team2;
		public string m_detailjson;
		public bool   m_isend;

		public LeagueDataform() {
			m_id = string.Empty;
			m_seaon = string.Empty;
			m_name = string.Empty;
			m_team1 = string.Empty;
			m_team2 = string.Empty;
			m_detailjson = string.Empty;
			m_isend = false;
		}
		public LeagueDataform(string id,string seaon,string name,string team1,string team2) {
			m_id = id;
			m_seaon = seaon;
			m_name = name;
			m_team1 = team1;
			m_team2 = team2;
			m_detailjson = string.Empty;
			m_isend = false;
		}

		/// <summary>
		/// Stores the raw detail and sets m_isend from its win field: a nonzero value such as 1 or
		/// 2 marks the match ended, zero reopens it, and text that does not parse leaves m_isend
		/// unchanged.
		/// </summary>
		public void SetDetailJsonStr(string val) {
			m_detailjson = val;

			I2.Loc.SimpleJSON.JSONNode arrayjson = I2.Loc.SimpleJSON.JSON.Parse(val);
			if(arrayjson != null) {
				bool issetwin = false;
				var team1win = arrayjson["win"].AsInt;
				if(team1win != 0) {
					issetwin = true;
				}

				if(issetwin) 
					m_isend = true;
				else
					m_isend = false;
			}
		}
		public string GetDetailJsonStr() {
			return m_detailjson;
		}
		public string GetID() {
			return m_id;
		}
		public string GetSeaon() {
			return m_seaon;
		}
		public string GetName() {
			return m_name;
		}
		public string GetTeamName(int loc) {
			if(loc == 0)
				return m_team1;
			
			return m_team2;
		}
	}

    #region 聯賽排行榜資料
	[System.Serializable]
	public class LeagueRankDataForm {
		public LeagueRankdList[] list;
		public LeagueRankDataForm(LeagueRankdList[] p_list){
			list=p_list;
		}
	}

	[System.Serializable]
	public class LeagueRankdList {
		public string season;
		public LeagueRankRankings[] rankings;
		public LeagueRankdList(string p_season, LeagueRankRankings[] p_rankDatas) {
			season=p_season;
			rankings=p_rankDatas;
		}
	}

	[System.Serializable]
	public class LeagueRankRankings {
		public int order;
		public string team;
		public int score;
		public string nation;
		public LeagueRankRankings(int p_order, string p_team, int p_score, string p_nation) {
			order=p_order;
			team=p_team;
			score=p_score;
			nation=p_nation;
		}
	}
    #endregion

	/// <summary>
	/// Set in Start; every static S_ method dereferences it, so they may only be called after Start
	/// has run on an instance.
	/// </summary>
	private static LeagueDataCtrl s_instance;
	private int m_counter;
	private ArrayList m_leagueDatas;

	private bool m_isopenset;

	[SerializeField] private float updateRankDataTime;

	void Start() {
		// Starting at 53900 makes the first list refresh fire about 100 frames after Start, when
		// the counter reaches 54000; clearing m_isopenset then keeps Update from firing it again.
		m_counter = 53900;

		s_instance = this;
		m_leagueDatas = new ArrayList();
		m_isRefreshingLeagueData = false;
		m_isopenset = true;
		updateRankDataTime = 0;
	}

	void Update() {
		// Seconds left until the next ranking refresh; it starts at 0, so the first frame starts
		// one right away.
		updateRankDataTime -= Time.deltaTime;
		m_counter ++;
		if(m_counter %54000 == 0 && m_isopenset) {
			m_isopenset =false;
			StartCoroutine(RefreshLeagueData(Game.GetMachine()));

		}
		if(updateRankDataTime<0){
			StartCoroutine(RefreshLeagueRankData(Game.GetMachine()));
			// The constant is multiplied by 3600, so it is read as hours; for example 2 gives a
			// 7200-second wait.
			updateRankDataTime = GlobalData.UPDATE_LEAGUERANKINGDATA_TIME * 3600f;
		}
		// Resends stored failed uploads at multiples of 55000 frames, nine times per counter cycle
		// (55000 up to 495000) before the counter wraps past 524288.
		if (m_counter %55000 == 0) {
			Upload_UploadfaildLeagueData();
		}
		if(m_counter > 524288) {
			m_counter = 0;
		}
	}

	public void StartRefreshLeagueData() {
		StartCoroutine (RefreshLeagueData(Game.GetMachine()));
		// Restarting the counter pushes any pending frame-driven list refresh and retry upload
		// back to 54000 and 55000 frames from now.
		m_counter = 0;
	}

	/// <summary>
	/// Guard shared by all runs of RefreshLeagueData; while set, a new run logs and exits, and it
	/// stays set for 10 seconds after a run finishes.
	/// </summary>
	private bool m_isRefreshingLeagueData;
	IEnumerator RefreshLeagueData(string machinemac) {
		if (m_isRefreshingLeagueData) {
			Log.Show("[GetLeagueList]: IsRefreshing");
			yield break;
		}
		m_isRefreshingLeagueData = true;

		yield return new WaitForSeconds (1f);
		string res = null;
		int counter = 0;
		// With the formal API this makes up to 20 attempts 0.5 seconds apart; responses of three
		// characters or fewer count as no data.
		while (res == null && counter < 20) {
			if(DevelopMenu.formalLeagueData){
				//各個聯賽獲取 
				res = MileRia.Assets.Script.Init.Network.API.GetLeagueMatchList (machinemac);
				counter ++;
				yield return new WaitForSeconds (.5f);
			} else {
				//測試網址
				string url = "t1.leagueservice.example/MemberAPI/leagueMatchList.php?mac="+machinemac;

				var _www = new WWW(url);
				yield return _www;
				res = _www.text;
				Debug.LogError (_www .text);
			}
		}

		if (res != null && res.Length > 3) {

			var arrayjson = I2.Loc.SimpleJSON.JSON.Parse (res) as I2.Loc.SimpleJSON.JSONArray;
			// The list is cleared only when a non-empty array arrives, so a failed or empty
			// response keeps the previously loaded leagues.
			if (arrayjson != null && arrayjson.Count > 0) {
				m_leagueDatas.Clear();
				for (int i = 0; i < arrayjson.Count; i++) {
					if (arrayjson [i] != null) {
						var jsonobj = arrayjson [i];
						var ld = new LeagueDataform ((string)jsonobj ["id"], ((string)jsonobj ["seaon"]),((string)jsonobj ["name"]), ((string)jsonobj ["team_name1"]), ((string)jsonobj ["team_name2"]));

						m_leagueDatas.Add (ld);
					}
				}

				// Details are fetched one league at a time with the same retry rule; a league
				// whose detail never arrives keeps an empty detail and is left out of the name and
				// id arrays.
				for (int i = 0; i < m_leagueDatas.Count; i++) {
					counter = 0;
					res = null;
					while (res == null && counter < 20) {
						
						if(DevelopMenu.formalLeagueData){
							//各個聯賽獲取  
							res = MileRia.Assets.Script.Init.Network.API.GetLeagueMatch (machinemac, ((LeagueDataform)m_leagueDatas [i]).GetID());
							counter ++;
							yield return new WaitForSeconds (.5f);
						} else {
							//測試網址
							string url = "t1.leagueservice.example/MemberAPI/leagueMatch.php?mac="+machinemac+"&id="+((LeagueDataform)m_leagueDatas [i]).GetID();

							var _www = new WWW(url);
							yield return _www;
							res = _www.text;
							Debug.LogError (_www .text);
						}
					}
					if (res != null && res.Length > 3) {
						((LeagueDataform)m_leagueDatas [i]).SetDetailJsonStr (res);
					}
				}
			}
		} else {
			Log.Show("[GetLeagueList]: No Data");
		}

		yield return new WaitForSeconds (10f);
		m_isRefreshingLeagueData = false;
	}

	/// <summary>
	/// Counts qualifying leagues first so the array is sized exactly, then fills it in list order;
	/// a league qualifies when its detail is longer than 10 characters and m_isend is false. A
	/// missing or empty list gives null, but no qualifying league gives an empty array.
	/// </summary>
	public string[] GetLeagueNameArray() {
		if (m_leagueDatas != null && m_leagueDatas.Count > 0) {
			int counter = 0; 
			for (int i = 0; i < m_leagueDatas.Count; i++) {
				if (((LeagueDataform)m_leagueDatas [i]).GetDetailJsonStr ().Length > 10 && !((LeagueDataform)m_leagueDatas [i]).m_isend) {
					counter++;
				}
			}
			string[] tmpstrarray = new string[counter];
			int j = 0;
			for (int i = 0; i < m_leagueDatas.Count; i++) {
				if (((LeagueDataform)m_leagueDatas [i]).GetDetailJsonStr ().Length > 10 && !((LeagueDataform)m_leagueDatas [i]).m_isend && j < counter) {
					tmpstrarray [j] = ((LeagueDataform)m_leagueDatas [i]).GetName ();
					j++;
				}
			}
			return tmpstrarray;
		}
		return null;
	}

	/// <summary>
	/// Same filter and order as GetLeagueNameArray, so index i in both arrays names the same league
	/// as long as no refresh replaces the list between the two calls.
	/// </summary>
	public string[] GetLeagueIdArray() {
		if (m_leagueDatas != null && m_leagueDatas.Count > 0) {
			int counter = 0; 
			for (int i = 0; i < m_leagueDatas.Count; i++) {
				if (((LeagueDataform)m_leagueDatas [i]).GetDetailJsonStr ().Length > 10 && !((LeagueDataform)m_leagueDatas [i]).m_isend) {
					counter++;
				}
			}
			string[] tmpstrarray = new string[counter];
			int j = 0;
			for (int i = 0; i < m_leagueDatas.Count; i++) {
				if (((LeagueDataform)m_leagueDatas [i]).GetDetailJsonStr ().Length > 10 && !((LeagueDataform)m_leagueDatas [i]).m_isend && j < counter) {
					tmpstrarray [j] = ((LeagueDataform)m_leagueDatas [i]).GetID ();
					j++;
				}
			}
			return tmpstrarray;
		}
		return null;
	}

	/// <summary>
	/// Scans the whole list without stopping, so with duplicate ids the last match wins; an unknown
	/// id gives an empty string.
	/// </summary>
	public string GetLeagueDetail(string id) {
		string tmpstr = string.Empty;
		if (m_leagueDatas != null && m_leagueDatas.Count > 0) {
			for(int i = 0;i < m_leagueDatas.Count;i ++) {
				if (((LeagueDataform)m_leagueDatas [i]).GetID().CompareTo (id) == 0) {
					tmpstr = ((LeagueDataform)m_leagueDatas [i]).GetDetailJsonStr ();
				}
			}
		}
		return tmpstr;
	}

	/// <summary>
	/// 聯賽所有資訊的 JSON string
	/// </summary>
	/// <returns>The league detail by I.</returns>
	/// <param name="id">聯賽ID</param>
	public string GetLeagueDetailByID(string id) {
		string tmpstr = string.Empty;
		if (m_leagueDatas != null && m_leagueDatas.Count > 0) {
			for(int i = 0;i < m_leagueDatas.Count;i ++) {
				if (((LeagueDataform)m_leagueDatas [i]).GetID().CompareTo (id) == 0) {
					tmpstr = ((LeagueDataform)m_leagueDatas [i]).GetDetailJsonStr ();
				}
			}
		}
		return tmpstr;
	}

	/// <summary>
	/// 聯賽名稱
	/// </summary>
	/// <returns>The league name.</returns>
	/// <param name="id">聯賽ID</param>
	public string GetLeagueName(string id) {
		string tmpstr = string.Empty;
		if (m_leagueDatas != null && m_leagueDatas.Count > 0) {
			for(int i = 0;i < m_leagueDatas.Count;i ++) {
				if (((LeagueDataform)m_leagueDatas [i]).GetID().CompareTo (id) == 0) {
					tmpstr = ((LeagueDataform)m_leagueDatas [i]).GetName ();
				}
			}
		}
		return tmpstr;
	}	 

	public static string[] S_GetLeagueNameArray() {
		return s_instance.GetLeagueNameArray ();
	}

	public static string[] S_GetLeagueIDArray() {
		return s_instance.GetLeagueIdArray ();
	}

	public static string S_GetLeagueDetailJsonStr(string id) {
		return s_instance.GetLeagueDetail (id);
	}

	public static string S_GetLeagueDetailJsonStrByID(string name) {
		return s_instance.GetLeagueDetailByID (name);
	}

	public static void S_StartRefreshLeaguesData() {
		s_instance.StartRefreshLeagueData ();
	}

	public static string S_GetLeagueName(string id) {
		return s_instance.GetLeagueName (id);
	}

	#region Api
	public static void S_UploadRes(string id,string datas) {
		s_instance.UploadRes (id,datas);
	}

	public void UploadRes(string id,string datas) {
		StartCoroutine( IE_UploadRes (id,datas));
	}

	/// <summary>
	/// Waits 1 second, then makes up to 10 upload attempts 1 second apart.
	/// </summary>
	IEnumerator IE_UploadRes(string leagueid,string leaguedatas) {
		yield return new WaitForSeconds (1f);
		string res = null;
		int counter = 0;
		Debug.Log ("上傳的聯賽資料\nleagueid : " + leagueid + "\n" + leaguedatas);
		while (res == null && counter < 10) {
			res = MileRia.Assets.Script.Init.Network.API.UploadLeagueMatchResult (Game.GetMachine(),leagueid, leaguedatas);
			counter ++;
			yield return new WaitForSeconds (1f);
		}

		// Any response longer than three characters, whether or not it carries an error, removes
		// this league's saved data and its id from the pending list; only the log message differs.
		if (res != null && res.Length > 3) {
			Log.Show ("[UploadLeagueData]:\n" + res);
			var resjson = I2.Loc.SimpleJSON.JSON.Parse (res) as I2.Loc.SimpleJSON.JSONNode;

			PlayerPrefs.DeleteKey (leagueid);
			string notuploadid = PlayerPrefs.GetString ("NotUploadLeagueDataID");
			string[] idstr = System.Text.RegularExpressions.Regex.Split (notuploadid,",");
			string tmpstr = string.Empty;
			// Rebuilds the pending list without this id and without pieces of 5 characters or
			// fewer, which drops empty pieces from leading commas: ",abc123,xyz789" uploaded for
			// abc123 becomes "xyz789,".
			for (int i = 0; i < idstr.Length; i ++) {
				if (idstr [i].CompareTo (leagueid) != 0 && idstr[i].Length > 5) {
					tmpstr = tmpstr + idstr [i] + ",";
				}
			}
			PlayerPrefs.SetString ("NotUploadLeagueDataID", tmpstr);

			if (string.IsNullOrEmpty ((string)resjson ["error"])) {
				Debug.Log ("上傳成功 聯賽ID : " + leagueid);
			} else {
				Debug.Log ("上傳失敗 聯賽ID : " + leagueid);
			}
		} else {
			Log.Show("[UploadLeagueData]: faild");
		}
	}

	/// <summary>
	/// Appends the id after a comma and stores the data under the id itself as the key, the format
	/// that Upload_UploadfaildLeagueData and IE_UploadRes read back.
	/// </summary>
	void SaveUploadFaildLeagueData(string leagueid, string leaguedatas){
		string String = PlayerPrefs.GetString ("NotUploadLeagueDataID");
			String += "," + leagueid ;

		PlayerPrefs.SetString ("NotUploadLeagueDataID", String );
		PlayerPrefs.SetString (leagueid ,leaguedatas);
		Debug.Log ("未上傳聯賽成績ID : " + String);
	}

	/// <summary>
	/// Starts one upload coroutine per stored id longer than 5 characters, each with the data saved
	/// under that id; a missing entry is sent as an empty string.
	/// </summary>
	void Upload_UploadfaildLeagueData(){
		string notuploadid = PlayerPrefs.GetString ("NotUploadLeagueDataID");
		string[] idstr = System.Text.RegularExpressions.Regex.Split (notuploadid,",");
		Debug.Log("上傳未上完成功的聯賽資料 " + notuploadid);
		for (int i = 0; i < idstr.Length; i ++) {
			if(idstr[i].Length > 5) {
				string tmpstr = PlayerPrefs.GetString (idstr[i]);  
				S_UploadRes (idstr[i],tmpstr);
			}
		}
	}
	#endregion


    #region 得到聯賽排行資料
    /// <summary>
    /// Up to 20 attempts 0.5 seconds apart, reading the machine id afresh each time, so the
    /// passed-in value is overwritten before first use.
    /// </summary>
    private IEnumerator RefreshLeagueRankData(string machinemac){
		yield return new WaitForSeconds (1.5f);
		string res = null;
		int counter = 0;
		while (res == null && counter < 20) {
			machinemac = Game.GetMachine();
			res = MileRia.Assets.Script.Init.Network.API.GetLeagueRank(machinemac);
			counter ++;
			yield return new WaitForSeconds (.5f);
		}
		if (res != null && res.Length > 3) {
			// The parsed result goes to both the inspector field and the static RankData; a parse
			// failure makes both null.
			testRankData=FormLeagueRankDataForm(res);
			RankData=testRankData;

		} else {
			Log.Show("[GetLeagueRankData]: No Data");
		}
		yield return null;
	}

	/// <summary>
	/// Expects a root object whose list array holds seasons, each with a rankings array; any
	/// exception while parsing is logged and gives null.
	/// </summary>
	public static LeagueRankDataForm FormLeagueRankDataForm(string p_json) {
		LeagueRankDataForm result = null;
		try {
			I2.Loc.SimpleJSON.JSONNode jsonroot=(I2.Loc.SimpleJSON.JSON.Parse (p_json) as I2.Loc.SimpleJSON.JSONNode);
			I2.Loc.SimpleJSON.JSONArray ListsJArray=jsonroot["list"].AsArray;
			result=new LeagueRankDataForm (GetLeagueRankdList (ListsJArray));
		} catch (System.Exception e) {
			Log.Show (e.Message);
			result=null;
		}
		return result;
	}

	private static LeagueRankdList[] GetLeagueRankdList(I2.Loc.SimpleJSON.JSONArray p_listArray) {
		ArrayList listArrayList=new ArrayList ();
		for (var i = 0; i < p_listArray.Count; i++) {
			var tmp_season = (string)p_listArray[i] ["season"];
			I2.Loc.SimpleJSON.JSONArray tmp_rankings=p_listArray [i] ["rankings"].AsArray;
			LeagueRankRankings[] tmp_rankDatas=GetLeagueRankRankings (tmp_rankings);
			LeagueRankdList tmp_leagueRank = new LeagueRankdList((string)p_listArray[i] ["season"], tmp_rankDatas);
			listArrayList.Add (tmp_leagueRank);
		}
		return (LeagueRankdList[]) listArrayList.ToArray(typeof(LeagueRankdList));
	}
	private static LeagueRankRankings[] GetLeagueRankRankings(I2.Loc.SimpleJSON.JSONArray p_rankingsArray) {
		ArrayList rankingsArrayList= new ArrayList ();
		for (var i = 0; i < p_rankingsArray.Count; i++) {
			LeagueRankRankings tmp_rank = new LeagueRankRankings (p_rankingsArray [i] ["order"].AsInt, (string)p_rankingsArray [i]["team"], p_rankingsArray [i]["score"].AsInt, (string)p_rankingsArray [i]["nation"]);
			rankingsArrayList.Add (tmp_rank);
		}
		return (LeagueRankRankings[]) rankingsArrayList.ToArray(typeof(LeagueRankRankings));
	}
    #endregion
}
