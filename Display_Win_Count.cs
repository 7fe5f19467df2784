/*
 * On start, reveals two win-count labels and fills them for team play or league matches; other
 * game types leave them unchanged.
 */
using UnityEngine;

using UnityEngine.UI;
public class Display_Win_Count : MonoBehaviour {

	public GameObject playerscore1;
	public GameObject playerscore2;
	public GameObject display_count_score;

	int playerOneScore;

	void Start () {

        if (Game.Type == GameType.Team_Play) {
            display_count_score.SetActive(true);
            playerscore1.SetActive(true);
            playerscore2.SetActive(true);
            // Team count 2 goes to playerscore1 and team count 1 to playerscore2.
            playerscore2.GetComponent<Text>().text = GamePK.getTeamWinCount1().ToString();
            playerscore1.GetComponent<Text>().text = GamePK.getTeamWinCount2().ToString();

        } else if (Game.IsLeague)
		{
			display_count_score.SetActive (true);
			playerscore1.SetActive (true);
			playerscore2.SetActive (true);		

			// Placement follows s_isplayerchange: when set, score1 goes to playerscore1; otherwise
			// the two scores are crossed. The match is read at nowGameCount, which must be a valid
			// index.
			if (LeagueSystem.s_isplayerchange) {
				playerscore2.GetComponent<Text> ().text = LeagueSystem.DATA.match_detail [LeagueSystem.DATA.nowGameCount].score2.ToString();
				playerscore1.GetComponent<Text> ().text = LeagueSystem.DATA.match_detail [LeagueSystem.DATA.nowGameCount].score1.ToString();
			} else {
				playerscore2.GetComponent<Text> ().text = LeagueSystem.DATA.match_detail [LeagueSystem.DATA.nowGameCount].score1.ToString();
				playerscore1.GetComponent<Text> ().text = LeagueSystem.DATA.match_detail [LeagueSystem.DATA.nowGameCount].score2.ToString();
			}
		}
	}

	void Update () {
	
	}
}
