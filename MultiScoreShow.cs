/*
 * Shows two team scores when the scene starts, and hides itself by scaling to zero for games that
 * are neither PK nor league. PK games read the team win counts. League games read the current
 * match detail and swap the two scores when the player-change flag is set. The texts are set only
 * in Start and are not refreshed later.
 */
using UnityEngine;
using UnityEngine.UI;

public class MultiScoreShow : MonoBehaviour {


	public GameObject c_textScore1;
	public GameObject c_textScore2;
	// Use this for initialization
	void Start () {
		if (Game.Type == GameType.GAME_PK)
		{
			gameObject.transform.localScale = new Vector3 (1,1,1);
			c_textScore1.GetComponent<Text> ().text = GamePK.getTeamWinCount1 ().ToString ();
			c_textScore2.GetComponent<Text> ().text = GamePK.getTeamWinCount2 ().ToString ();
		}
		else if (Game.IsLeague == true)
		{
			gameObject.transform.localScale = new Vector3 (1,1,1);
			if (LeagueSystem.s_isplayerchange == true) {
				c_textScore1.GetComponent<Text> ().text = LeagueSystem.DATA.match_detail [LeagueSystem.DATA.nowGameCount].score2.ToString ();
				c_textScore2.GetComponent<Text> ().text = LeagueSystem.DATA.match_detail [LeagueSystem.DATA.nowGameCount].score1.ToString ();
			} else {
				c_textScore1.GetComponent<Text> ().text = LeagueSystem.DATA.match_detail [LeagueSystem.DATA.nowGameCount].score1.ToString ();
				c_textScore2.GetComponent<Text> ().text = LeagueSystem.DATA.match_detail [LeagueSystem.DATA.nowGameCount].score2.ToString ();
			}
		}
		else
		{
			gameObject.transform.localScale = new Vector3 (0,0,0);
		}
	}
	
	// Update is called once per frame
	void Update () {
	}
}
