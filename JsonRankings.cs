/*
 * Downloads the ranking tables for eight game types into Rankings.RankingsList, one block of rows
 * per type, indexed by position in gameTypes. A polling coroutine runs every
 * GlobalData.RANKINGS_RESEND_TIME seconds. On each pass it re-requests every type whose
 * Rankings.isGetRankingsData flag is still false, until all eight are set, so a failed request is
 * retried on the next pass.
 */
using UnityEngine;
using System.Collections;
using I2.Loc.SimpleJSON;

/// <summary>
/// 腳本：JsonRankingsList
/// 功能：讀取優秀玩家榜
/// </summary>

public class JsonRankings : MonoBehaviour {

	private int[] gameTypes = new int[8];

	void Start () {

		DontDestroyOnLoad(gameObject);
		gameTypes [0] = (int)GameType.CRICKET;
		gameTypes [1] = (int)GameType.SHANGHAI;
		gameTypes [2] = (int)GameType.X01;
		gameTypes [3] = (int)GameType.X01P;
		gameTypes [4] = (int)GameType.COUNTUP;
		gameTypes [5] = (int)GameType.BULLOFF;
		gameTypes [6] = (int)GameType.LIMITCOUNTUP;
		gameTypes [7] = (int)GameType.LIMITBULLOFF;
	}

	void Update () {
		
	}



	public static void GetRankinsList() {
		JsonRankings rankingsManager = new GameObject("JsonRankings").AddComponent<JsonRankings> ();
		rankingsManager.SendGetRankingsList ();
	}

	public void SendGetRankingsList() {
		StartCoroutine (IESendGetRankingsList ());
	}

	IEnumerator IESendGetRankingsList() {
		// GetRankinsList starts this coroutine right after AddComponent, before Start has run, so
		// the array may still hold zeros and is filled here as well.
		if (gameTypes [0] < 1) {
			gameTypes [0] = (int)GameType.CRICKET;
			gameTypes [1] = (int)GameType.SHANGHAI;
			gameTypes [2] = (int)GameType.X01;
			gameTypes [3] = (int)GameType.X01P;
			gameTypes [4] = (int)GameType.COUNTUP;
			gameTypes [5] = (int)GameType.BULLOFF;
			gameTypes [6] = (int)GameType.LIMITCOUNTUP;
			gameTypes [7] = (int)GameType.LIMITBULLOFF;
		}
		while (!IsGetAllRankingsData ()) {
			
			for(int i=0;i<gameTypes.Length;i++)
			{
				if(!Rankings.isGetRankingsData[i])
				{
					StartCoroutine(WWWGetRankingsList(i));
				}
			}
			yield return new WaitForSeconds(GlobalData.RANKINGS_RESEND_TIME);
		}
		
	}
	bool IsGetAllRankingsData()
	{
		for(int i=0;i<gameTypes.Length;i++)
		{
			if(!Rankings.isGetRankingsData[i])
			{
				return false;
			}
		}
		return true;
	}

	IEnumerator WWWGetRankingsList(int p_number) {

		string _url = string.Empty; 
		
		while (Game.GetMachine() == string.Empty)
		{
			yield return new WaitForSeconds(1.0f);
		}
		// The game type value is sent, not the index, while results are stored under the index
		// p_number.
		_url = ServerIpControl.RANKINGS_LIST_IP + "?game=" + gameTypes[p_number];

		WWW _www = new WWW (_url);
		yield return _www;

		if (_www.error != null)
		{
			Debug.LogWarning(" GetRankingsList Error : " + _www.error);
		} 
		else
		{	
			JSONNode _rankingJson = JSON.Parse (_www.text);
			if(_rankingJson != null)
			{

				int _countLength = _rankingJson.Count;

				// Rows 0 to count-1 get server data and rows count to 99 are blanked, so entries
				// from an earlier, longer list don't linger; with 30 entries, rows 30 to 99 are
				// cleared.
				for (int i = 0; i < _countLength; i++)
				{
					Rankings.RankingsList[p_number,i] = new Rankings.RankingsData();
					Rankings.RankingsList [p_number,i].rank = _rankingJson [i] ["rank"];
					Rankings.RankingsList[p_number,i].nickname = _rankingJson[i] ["nickname"];
					Rankings.RankingsList [p_number,i].nation = _rankingJson [i] ["nation"];
					Rankings.RankingsList [p_number,i].score = _rankingJson [i] ["score"];
					Rankings.RankingsList [p_number,i].dealer = _rankingJson [i] ["dealer"];
				}

				for (int i = _countLength; i < 100; i++) {
					Rankings.RankingsList[p_number,i] = new Rankings.RankingsData();
					Rankings.RankingsList [p_number,i].rank = string.Empty;
					Rankings.RankingsList[p_number,i].nickname = string.Empty;
					Rankings.RankingsList [p_number,i].nation = string.Empty;
					Rankings.RankingsList [p_number,i].score = string.Empty;
				}
				// The flag is set only after a successful parse, which ends retries for this type;
				// the update time comes from the first entry.
				Rankings.isGetRankingsData[p_number] = true;
				Rankings.lastUpdateTime = _rankingJson [0] ["time"];
			}
		}
			yield return null;
	}
}
