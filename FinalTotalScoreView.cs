/*
 * Fills the final score board of a two-team match: a title row with the team score and seven game
 * names, then one slot per player with name, photo, colour, seven round scores and an average
 * rating. Start first hides all four slots and then fills them in an order in which scoring must
 * come before the over-limit icons. It also captures a screenshot while a timestamp is shown.
 * Input in Update and the rematch button lead back to the menu or into a new game, and rematch is
 * blocked in SuperV mode.
 */
using UnityEngine;
using I2.Loc;
using MileRia.Assets.Script.Init.Common;
using UnityEngine.UI;
using System.Collections;
using System;
using System.Text.RegularExpressions;

public class FinalTotalScoreView : MonoBehaviour {
	public Transform BG;
	public Transform FTSPlayer;
	public Transform Title;

	public Sprite BGPic19201200;

	int leftSide = 0;
	int rightSide = 1;

	public GameObject m_timestamp;

	public GameObject m_rematch;
	public GameObject[] over_limits;

	/// <summary>
	/// Indexed by the floor of the average rating minus one across 28 entries, so an average below
	/// 1 or of 29 and above gets no prefix.
	/// </summary>
	private string[] rankCode = {"N","E","W","C","C","CC","CC","CCC","CCC","B","B","BB","BB","BBB","BBB","A","A","A","AA","AA","AA","AAA","AAA","AAA","S","S","SS","SSS"};

	// Use this for initialization
	void Awake () {
	}
	void Start () {
		CloseAllPlayer ();
		BGChange ();
		string p_Score =  GamePK.getTeamWinCount1() +" : " + GamePK.getTeamWinCount2();
		SetTitle (p_Score, GameOverType.roundGameNames);
		SetAllPlayerName();
		// Must run before SetShowOverIcon, because scoring each player fills over_limit_player
		// through GetAverageRating.
		SetAllPlayerScore ();
		SetShowOverIcon ();
		SetWhickPlayerWinner ();
		SetPlayerHead ();
		SetPlayerColor ();
        StartCoroutine(ScreenShot());

		//超v隱藏按鈕
		if (GameParams.GetInstance ().IsSuperV) {
			m_rematch.SetActive (false);
		}
	}

    IEnumerator ScreenShot()
    {
        m_timestamp.SetActive(true);
        // Waiting for the end of the frame lets the timestamp render before the capture; it is
        // hidden again right after.
        yield return new WaitForEndOfFrame();
        ScreenshotSystem.lastScroeUI = ScreenshotSystem.ToSprite();
        m_timestamp.SetActive(false);
    }

    // Update is called once per frame
    void Update () {
		// Message.Recv is polled every frame; of the two codes tested, one goes to the menu and
		// the other to the rematch check.
		int keys = -1;
		keys = Message.Recv;
		if (keys == 87) {
			GoMenuBtn();
		}
		if (keys == 84) {
			KeyDown ();
		}
    }


	void CloseAllPlayer(){
		for (int i = 0; i < 4; i++) {
			FTSPlayer.GetChild (i).gameObject.SetActive (false);		
		}
	}

	public void BGChange(){
	}

	void SetAllPlayerScore () {
			for (int i = 0; i < Game.Player.Length; i++) {
				int offset = GetPlayerOffset (i);
				SetPlayerGameScore (i + offset, Game.Player [i].playerRoundScore);
			}
    }

    void SetShowOverIcon() {
        if (SuperVManager.GetInstance() != null && SuperVManager.GetInstance().GetMatch() != null) {
            if (SuperVManager.GetInstance().GetMatch().NeedJudgeOverLimit()) {
                over_limits[0].SetActive(over_limit_player[0] == 1);
                over_limits[1].SetActive(over_limit_player[1] == 1);
                over_limits[2].SetActive(over_limit_player[2] == 1);
                over_limits[3].SetActive(over_limit_player[3] == 1);
            }
        }
    }

    /// <summary>
    /// 設定玩家得分
    /// </summary>
    /// <param name="Player">採用的玩家位置 從上方順時針 0~3</param>
    /// <param name="p_Score">玩家分數，依序為Title的遊戲，array個數需與Title一致</param>
    public void SetPlayerGameScore(int Player, string[] p_Score){
		// Only slots filled here become visible again after CloseAllPlayer. Children 1 to 7 take
		// the round scores, so p_Score needs at least seven entries, and child 8 takes the rating.
		FTSPlayer.GetChild (Player).gameObject.SetActive (true);
		for (int i = 1; i < 8; i++) {
			FTSPlayer.GetChild (Player).GetChild(i).GetComponent<Text> ().text = p_Score [i-1];
		}
		FTSPlayer.GetChild (Player).GetChild (8).GetComponent<Text> ().text = GetAverageRating (Player, p_Score);
	}
    /// <summary>
    /// Indexed by screen slot, not player index; JudgeAndSaveOverRankingPlayer sets entries to 1,
    /// and SetShowOverIcon reads them.
    /// </summary>
    private int[] over_limit_player = { 0, 0, 0, 0 };
	/// <summary>
	/// Averages the non-empty scores after stripping every ASCII letter, then adds a rank prefix;
	/// for example, an average of 5.37 floors to 5, giving index 4 and the text "C5.37". A
	/// remainder that is not a number makes Single.Parse throw.
	/// </summary>
	string GetAverageRating (int player, string[] p_Score) {
		float p_total = 0;
		float p_Number = 0;
		for (int i = 0; i < p_Score.Length; i++) {
			if (!String.IsNullOrEmpty (p_Score [i])) {
				p_Number = p_Number + 1;
				string rg1 = @"[sW]";
				string rg2 = @"[a-zA-Z]";

				Regex r1 = new Regex(rg1);
				Regex r2 = new Regex(rg2);
				rg2 = r2.Replace (r1.Replace (p_Score [i], string.Empty), string.Empty);
				print (" rg2 : " + rg2);
				p_total = p_total + Single.Parse (rg2);
				print (" Total : " + p_total);
			}
		}

		float p_AverageRating = (p_total / p_Number);

		JudgeAndSaveOverRankingPlayer (player, p_AverageRating);

		// The rank comes from the value rounded to two places, so an average of 4.996 becomes 5.00
		// and takes the prefix at index 4 rather than 3.
		string p_AverageRating2 = p_AverageRating.ToString("0.00");
		float p_AverageRating3 = Single.Parse (p_AverageRating2);
		int rankIndex = Convert.ToInt32 (((int)Math.Floor (p_AverageRating3)) - 1);
		string new_score_text = (rankIndex >= 0 && rankIndex < rankCode.Length ? rankCode [rankIndex] : string.Empty) + (p_AverageRating).ToString ("0.00");
		return new_score_text;
	}
	/// <summary>
	/// Uses the same parsing and averaging as GetAverageRating, but returns the raw average with no
	/// rank prefix and no over-limit check.
	/// </summary>
	public static float GetAverageRatingScore (string[] p_Score){
		float p_total = 0;
		float p_Number = 0;
		for (int i = 0; i < p_Score.Length; i++) {
			if (!String.IsNullOrEmpty (p_Score [i])) {
				p_Number = p_Number + 1;
				string rg1 = @"[sW]";
				string rg2 = @"[a-zA-Z]";

				Regex r1 = new Regex(rg1);
				Regex r2 = new Regex(rg2);
				rg2 = r2.Replace (r1.Replace (p_Score [i], string.Empty), string.Empty);
				print (" rg2 : " + rg2);
				p_total = p_total + Single.Parse (rg2);
				print (" Total : " + p_total);
			}
		}
	
		float p_AverageRating = (p_total / p_Number);
			
		return p_AverageRating;
	}

    private void JudgeAndSaveOverRankingPlayer(int player, float score) {
        if (SuperVManager.GetInstance() != null && SuperVManager.GetInstance().GetMatch() != null) {
            if (SuperVManager.GetInstance().GetMatch().NeedJudgeOverLimit()) {
                // Checked only when the SuperV match asks for it; once raised, the flag stays set.
                if (SuperVManager.GetInstance().GetMatch().JudgeScoreIsOverLimit(score)) {
                    over_limit_player[player] = 1;
                }
            }
        }
    }

    void SetAllPlayerName() {
		for (int i = 0; i < Game.Player.Length; i++) {
			int offset = GetPlayerOffset (i);
			FTSPlayer.GetChild (i + offset).GetChild(0).GetComponent<Text> ().text = Game.Player [i].name;
		}
	}

	/// <summary>
	/// Maps a player index to a screen slot. With four players, indices 1 and 2 swap, so 0, 1, 2, 3
	/// land in slots 0, 2, 1, 3. With any other count every index gains 1, so two players use slots
	/// 1 and 2.
	/// </summary>
	int GetPlayerOffset (int p_i) {
		int offset = 0;
		if (Game.Player.Length != 4) {
			offset = 1;
		} else {
			if (p_i == 1) {
				offset = 1;
			}
			if (p_i == 2) {
				offset = -1;
			}
		}
		return offset;
	}

	/// <summary>
	/// 設定最上方的Title
	/// </summary>
	/// <param name="p_Score">Score.</param>
	/// <param name="p_GameName">GameName array個數需等於７</param>
	public void SetTitle (string p_Score, string[] p_GameName) {
		Title.transform.Find("Score").GetComponent<Text> ().text = p_Score;
		Title.transform.Find("Name").GetComponent<Text> ().text = ScriptLocalization.Get("GameOver_Player");
		for (int i = 0; i < 7; i++) {
			Title.transform.Find("Game" + i).GetComponent<Text> ().text = p_GameName[i];
		}
		Title.transform.Find ("AverageRating").GetComponent<Text> ().text = ScriptLocalization.Get("GameOver_Rating");

	}

	// 1 P 獨贏設定
	void SetWhickPlayerWinner () {
			// Only players 0 and 1 are marked, on the left and right image of each game cell; each
			// winRound needs at least seven entries.
			SetChanpionImage(Game.Player[0].winRound, leftSide);
			SetChanpionImage(Game.Player[1].winRound, rightSide);
	}

	// 2 player 獨贏設定
	public void SetChanpionImage (bool[] p_WinRound, int p_WhickSide) {
		for (int i = 0; i < 7; i++) {
			Title.transform.Find("Game" + i).GetChild(p_WhickSide).GetComponent<Image> ().enabled = p_WinRound [i];
		}
	}

	public void SetPlayerColor () {
		for (int i = 0; i < Game.Player.Length; i++) {
			int offset = GetPlayerOffset (i);
			FTSPlayer.GetChild (i + offset).Find ("Name").GetComponent<Text> ().color = GlobalData.Playercolor[Game.Player[i].order];
			FTSPlayer.GetChild (i + offset).Find ("AverageRating").GetComponent<Text> ().color = GlobalData.Playercolor [Game.Player [i].order];
		}
	}

	public void SetPlayerHead () {
		for (int i = 0; i < Game.Player.Length; i++) {
			int offset = GetPlayerOffset (i);
			// Builds a sprite over the whole photo texture with a centred pivot.
			FTSPlayer.GetChild ( i + offset).GetComponent<Image> ().sprite = Sprite.Create (Game.Player [i].photoMaterial.mainTexture as Texture2D, new Rect (0, 0, Game.Player [i].photoMaterial.mainTexture.width, Game.Player [i].photoMaterial.mainTexture.height), new Vector2 (0.5f, 0.5f));
		}
	}
		

	// 退出到主畫面
	public void GoMenuBtn(){
        Game.LoadLevel(SceneMenu.Menu);
    }

	// 從頭開始
	public void OnRematch(){
        //超v.
        if (GameParams.GetInstance().IsSuperV) {
            return;
        }

			GoWhichGame.GoEnterGame();
    }

	public void KeyDown () {
		// Rematch is allowed once the round counter has passed the last round, or once either team
		// has reached winMax wins.
		if (GamePK.CynoNixPKGameNowRound == GamePK.CynoNixPKGameMaxRound + 1)
		{
			OnRematch();
		}
		else
		{
			if(GamePK.getTeamWinCount1() == GamePK.winMax || GamePK.getTeamWinCount2() == GamePK.winMax)
			{
				OnRematch();
			}
		}
	}
}
