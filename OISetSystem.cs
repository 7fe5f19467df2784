/*
 * A Unity component that runs a per-player options panel. Every value lives in the OISystem
 * component on Obj, read and written through numbered getAdditional/setAdditional slots: 0 is in,
 * 1 is out, 2 is a flag tied to in, 5 is bull and 6 is the handicap. A cursor encodes
 * player*SETTINGNUM+setting; prev and next move it, display highlights it, and modify sends it to
 * the matching setter. Each setter plays a sound, changes the slot, rewrites the button label and,
 * for in, out and bull, calls updateFrame. Handicap changes also set Game.isAutoHandicapScore and
 * rewrite scoreboard text found by scene path.
 */
using UnityEngine;
using I2.Loc;
using UnityEngine.UI;

public class OISetSystem : MonoBehaviour {
	
	/// <summary>
	/// Settings per player row. Cursor value c means row c/5, setting c%5, and settings 0..4 match
	/// child buttons 0..4 of a row.
	/// </summary>
	public static int SETTINGNUM = 5;
	/// <summary>
	/// Labels for the in and out buttons, indexed by the player's slot 0 or slot 1.
	/// </summary>
	public string[] option;
	/// <summary>
	/// Labels for the bull button, indexed by slot 5, which cycles 0..1.
	/// </summary>
	public string[] bulloption = { 
		"25",
		"50"
	};

	/// <summary>
	/// One row per player. Children are 0 in, 1 out, 2 handicap, 3 bull and 4 LED, each with a Text
	/// as its first child. Start and OnEnable index four rows, so the array needs at least four
	/// entries.
	/// </summary>
	public Transform[] playerBtn;

	public Transform gamesetting;
	public Transform playername;

	public Transform inset;
	public Transform outset;

	public GameObject Obj;
	public string[] scoreoption;

	[SerializeField]
	private Sprite button_on;
	[SerializeField]
	private Sprite button_off;

	/// <summary>
	/// Current selection as player*SETTINGNUM+setting. SetHandiCapScoreBtnText also moves it, and
	/// SetHandICAPScore reads it.
	/// </summary>
	[SerializeField]
	int cursor = 0;

	/// <summary>
	/// In team mode this hides the handicap buttons of rows 1 and 3. The matching cursor slots 7
	/// and 17 are skipped in prev and next.
	/// </summary>
	void Start(){
		if (Game.IsTeam) {
			Transform[] scoreBtn = new Transform[4];
			for (int i = 0; i < 4; ++i) {
				scoreBtn [i] = playerBtn [i].Find ("ScoreButton");
			}
			scoreBtn [1].gameObject.SetActive (false);
			scoreBtn [3].gameObject.SetActive (false);
		}

	}

	/// <summary>
	/// Rebuilds every label from OISystem state each time the panel is shown. Rows at or beyond
	/// Game.MaxPlayer are hidden instead.
	/// </summary>
	void OnEnable(){
		for (int i = 0; i < 4; ++i) {
            if (i < Game.MaxPlayer) {
                playerBtn [i].GetChild (0).GetChild (0).GetComponent<Text> ().text = option [(Obj.GetComponent<OISystem> ().player [i].getAdditional (0))];
                playerBtn [i].GetChild (1).GetChild (0).GetComponent<Text> ().text = option [(Obj.GetComponent<OISystem> ().player [i].getAdditional (1))];
                playerBtn [i].GetChild (3).GetChild (0).GetComponent<Text> ().text = bulloption [(Obj.GetComponent<OISystem> ().player [i].getAdditional (5))];
            } else {
                playerBtn [i].gameObject.SetActive (false);
            }


            // Only player 0 shows the bull button; the others hide it.
            if (i > 0)
				playerBtn [i].GetChild (3).gameObject.SetActive (false);
		}

		// The LED label is only drawn on row 0, since rows above 0 have no visible bull or LED
		// controls.
		if (Obj.GetComponent<OISystem> ().ShowLEDTips) {
			playerBtn [0].GetChild (4).GetChild (0).GetComponent<Text> ().text = ScriptLocalization.Get ("OISetting_On");
		} else {
			playerBtn [0].GetChild (4).GetChild (0).GetComponent<Text> ().text = ScriptLocalization.Get ("OISetting_Off");
		}
	}

	/// <summary>
	/// Advances one player's in-option, then also advances the team partner, and refreshes OISystem
	/// once both have changed.
	/// </summary>
	public void SetINBtnText(int pk) {

		Game.PlayAudio(AudioName.OptionChange);
		// Cycles the in-option through 0..3, so option needs four entries. Additional slot 2 is
		// set to 1 only when the in-option is 0.
		Obj.GetComponent<OISystem> ().player [pk].setAdditional (0, (Obj.GetComponent<OISystem> ().player [pk].getAdditional (0) + 1) % 4);
		playerBtn [pk].GetChild (0).GetChild (0).GetComponent<Text> ().text = option [Obj.GetComponent<OISystem> ().player [pk].getAdditional (0)];
		if (Obj.GetComponent<OISystem> ().player [pk].getAdditional (0) != 0) {
			Obj.GetComponent<OISystem> ().player [pk].setAdditional (2, 0);
		} else {
			Obj.GetComponent<OISystem> ().player [pk].setAdditional (2, 1);
		}

        if (Game.IsTeam) {

			// In team mode, the partner is advanced by its own value, so partners stay in step
			// only if they started equal.
			Obj.GetComponent<OISystem> ().player [Game.TeamPlayer [pk]].setAdditional (0, (Obj.GetComponent<OISystem> ().player [Game.TeamPlayer [pk]].getAdditional (0) + 1) % 4);
			playerBtn [Game.TeamPlayer [pk]].GetChild (0).GetChild (0).GetComponent<Text> ().text = option [Obj.GetComponent<OISystem> ().player [Game.TeamPlayer [pk]].getAdditional (0)];
			if (Obj.GetComponent<OISystem> ().player [Game.TeamPlayer [pk]].getAdditional (0) != 0) {
				Obj.GetComponent<OISystem> ().player [Game.TeamPlayer [pk]].setAdditional (2, 0);
			} else {
				Obj.GetComponent<OISystem> ().player [Game.TeamPlayer [pk]].setAdditional (2, 1);
			}
		}

		// This is called after both partners are updated, so the refresh sees the final values of
		// both.
		Obj.GetComponent<OISystem> ().updateFrame ();

	}


	/// <summary>
	/// Same cycle as SetINBtnText but on slot 1. It leaves slot 2 unchanged.
	/// </summary>
	public void SetOUTBtnText(int pk) {
		Game.PlayAudio(AudioName.OptionChange);
		Obj.GetComponent<OISystem> ().player [pk].setAdditional (1, (Obj.GetComponent<OISystem> ().player [pk].getAdditional (1) + 1) % 4);
		playerBtn [pk].GetChild (1).GetChild (0).GetComponent<Text> ().text = option [Obj.GetComponent<OISystem> ().player [pk].getAdditional (1)];

		if (Game.IsTeam) {
			Obj.GetComponent<OISystem> ().player [Game.TeamPlayer [pk]].setAdditional (1, (Obj.GetComponent<OISystem> ().player [Game.TeamPlayer [pk]].getAdditional (1) + 1) % 4);
			playerBtn [Game.TeamPlayer [pk]].GetChild (1).GetChild (0).GetComponent<Text> ().text = option [Obj.GetComponent<OISystem> ().player [Game.TeamPlayer [pk]].getAdditional (1)];
		}
		Obj.GetComponent<OISystem> ().updateFrame ();
	}

	/// <summary>
	/// Every player's bull slot is flipped together. For example, 25 becomes 50 on all rows at
	/// once.
	/// </summary>
	public void SetBULLBtnText(int pk) {
		Game.PlayAudio(AudioName.OptionChange);

		int i = 0;
		for (i = 0; i < Game.MaxPlayer; ++i) {
			// The bull value applies to every player at once and cycles 0..1 to match the two
			// bulloption entries.
			Obj.GetComponent<OISystem> ().player [i].setAdditional (5, (Obj.GetComponent<OISystem> ().player [i].getAdditional (5) + 1) % 2);
			playerBtn [i].GetChild (3).GetChild (0).GetComponent<Text> ().text = bulloption [Obj.GetComponent<OISystem> ().player [i].getAdditional (5)];
		}

		Obj.GetComponent<OISystem> ().updateFrame ();
	}

	/// <summary>
	/// Flips ShowLEDTips and relabels row 0. Unlike the other setters, it makes no updateFrame
	/// call.
	/// </summary>
	public void SetLEDBtnText(){
		Game.PlayAudio(AudioName.OptionChange);

		Obj.GetComponent<OISystem> ().ShowLEDTips = !Obj.GetComponent<OISystem> ().ShowLEDTips;

		if (Obj.GetComponent<OISystem> ().ShowLEDTips) {
			playerBtn [0].GetChild (4).GetChild (0).GetComponent<Text> ().text = ScriptLocalization.Get ("OISetting_On");
		} else {
			playerBtn [0].GetChild (4).GetChild (0).GetComponent<Text> ().text = ScriptLocalization.Get ("OISetting_Off");
		}
	}

	/// <summary>
	/// Manual press. It passes isAuto false, so the sound plays and the auto-handicap flags may be
	/// set.
	/// </summary>
	public void SetHandiCapScoreBtnText(int HandiCapPlay){
		SetHandiCapScoreBtnText (HandiCapPlay, false);
	}

	/// <summary>
	/// HandiCapPlay is the row on screen, while thisPlayer is the data index. Labels use the row
	/// and stored values use the data index.
	/// </summary>
	public void SetHandiCapScoreBtnText(int HandiCapPlay, bool isAuto){
		int thisPlayer = HandiCapPlay;
		if (!isAuto) {
			Game.PlayAudio(AudioName.OptionChange);
		}
		// In team mode, player 2 is stored on index 1 and mirrored to index thisPlayer+2.
		if (Game.IsTeam && thisPlayer == 2) {
			thisPlayer = 1;
		}
		// Points the cursor at this player's handicap slot. For example, player 1 gives 5*1+2 = 7,
		// so SetHandICAPScore later adds to the same player.
		cursor = SETTINGNUM * HandiCapPlay + 2;
		int setScore = 0;
        // Toggles the handicap: a zero value takes the auto score if one is positive, and a
        // nonzero value resets it to 0.
        if (Obj.GetComponent<OISystem>().player[thisPlayer].getAdditional(6) == 0)
        {
			if (Obj.GetComponent<OISystem> ().GetAutoHandicapScore (thisPlayer) > 0) {
				setScore =  Obj.GetComponent<OISystem> ().GetAutoHandicapScore (thisPlayer);
				 
				if (GamePK.IsChanged) {
					if (!isAuto) {
						if (Game.IsTeam) {
							// This maps 0↔1 and 2↔3, which is the same as thisPlayer ^ 1 used when
							// clearing below.
							int index = 0;

							if (thisPlayer == 0) {
								index = 1;
							} else if (thisPlayer == 1) {
								index = 0;
							} else if (thisPlayer == 2) {
								index = 3;
							} else if (thisPlayer == 3) {
								index = 2;
							}
							Game.isAutoHandicapScore [index] = true;
						} else {
							// In non-team mode, the flag goes to the opposing player half the
							// table away. For example, player 0 of 4 gives index 2.
							Game.isAutoHandicapScore [(thisPlayer + (Game.MaxPlayer / 2)) % Game.MaxPlayer] = true;
						}
					}
				} else {
					// Without GamePK.IsChanged, the flag goes on the player's own index.
					if (!isAuto) {
						Game.isAutoHandicapScore [thisPlayer] = true;
					}
				}
			}

        } else
        {
			// Clearing uses the same index choice as setting, so a toggle off undoes the flag the
			// toggle on set.
			setScore = 0;
			if (GamePK.IsChanged) {
				Game.isAutoHandicapScore [Game.IsTeam ? thisPlayer ^ 1 : (thisPlayer + (Game.MaxPlayer / 2)) % Game.MaxPlayer] = false;
			} else {
				Game.isAutoHandicapScore [thisPlayer] = false;
			}
        }
        Obj.GetComponent<OISystem>().player[thisPlayer].setAdditional(6, setScore);
        playerBtn[HandiCapPlay].GetChild(2).GetChild(0).GetComponent<Text>().text = Obj.GetComponent<OISystem>().player[thisPlayer].getAdditional(6).ToString();
        // Scoreboards show MaxScore minus the handicap. For example, MaxScore 501 and handicap 100
        // show 401. In team mode, data index 0 is drawn on PlayerList/2.
        if (Game.IsTeam) {
			if (thisPlayer == 0) {
				GameObject.Find ("/MainCamera/GameSence/PlayerList/" + 2.ToString () + "/Score").GetComponent<TextMesh> ().text = (Game.MaxScore - Obj.GetComponent<OISystem> ().player [thisPlayer].getAdditional (6)).ToString ();
			} else {
				GameObject.Find ("/MainCamera/GameSence/PlayerList/" + thisPlayer.ToString () + "/Score").GetComponent<TextMesh> ().text = (Game.MaxScore - Obj.GetComponent<OISystem> ().player [thisPlayer].getAdditional (6)).ToString ();
			}
            // This mirrors the handicap to the partner at thisPlayer+2, so team mode needs at
            // least four player entries.
            Obj.GetComponent<OISystem>().player[thisPlayer + 2].setAdditional(6, setScore);
        } else {
            GameObject.Find("/MainCamera/GameSence/PlayerList/" + thisPlayer.ToString() + "/Score").GetComponent<TextMesh>().text = (Game.MaxScore - Obj.GetComponent<OISystem>().player[thisPlayer].getAdditional(6)).ToString();
        }

        // The main score always reflects player 0's handicap, whichever player changed.
        GameObject.Find("UI/MainScore").GetComponent<Text>().text = (Game.MaxScore - Obj.GetComponent<OISystem>().player[0].getAdditional(6)).ToString();
    }

	/// <summary>
	/// Adds p_Score to the handicap of the player under the cursor. It relies on the cursor being
	/// set by navigation or by SetHandiCapScoreBtnText.
	/// </summary>
	public void SetHandICAPScore(int p_Score)
	{
		int player = cursor/SETTINGNUM;
		int num = cursor%SETTINGNUM;
		// Only applies when the cursor sits on a handicap slot. Other slots ignore score input.
		if (num != 2) {
			return;
		}

		//先把 index 調整
		int thisPlayer = player;
		int setScore = 0;
		if (Game.IsTeam && thisPlayer == 2) {
			thisPlayer = 1;
		}

		// Only an upper bound is applied to the sum.
		setScore = Obj.GetComponent<OISystem> ().player [thisPlayer].getAdditional (6) + p_Score;
		// Clamps the result to the game type's cap. Unknown types give a cap of 0, so every
		// addition becomes 0.
		if (setScore > GetMaxICapScore()) {
			setScore = GetMaxICapScore();
		}

		Obj.GetComponent<OISystem> ().player [thisPlayer].setAdditional (6, setScore);
		playerBtn [player].GetChild (2).GetChild (0).GetComponent<Text> ().text = Obj.GetComponent<OISystem> ().player [thisPlayer].getAdditional (6).ToString ();
		if (Game.IsTeam) {
			if (thisPlayer == 0) {
				GameObject.Find ("/MainCamera/GameSence/PlayerList/" + 2.ToString () + "/Score").GetComponent<TextMesh> ().text = (Game.MaxScore - Obj.GetComponent<OISystem> ().player [thisPlayer].getAdditional (6)).ToString ();
			} else {
				GameObject.Find ("/MainCamera/GameSence/PlayerList/" + thisPlayer.ToString () + "/Score").GetComponent<TextMesh> ().text = (Game.MaxScore - Obj.GetComponent<OISystem> ().player [thisPlayer].getAdditional (6)).ToString ();
			}
			Obj.GetComponent<OISystem> ().player [thisPlayer + 2].setAdditional (6, setScore);
		} else {
			GameObject.Find ("/MainCamera/GameSence/PlayerList/" + thisPlayer.ToString () + "/Score").GetComponent<TextMesh> ().text = (Game.MaxScore - Obj.GetComponent<OISystem> ().player [thisPlayer].getAdditional (6)).ToString ();
		}

		GameObject.Find ("UI/MainScore").GetComponent<Text> ().text = (Game.MaxScore - Obj.GetComponent<OISystem> ().player [0].getAdditional (6)).ToString ();

		// While the game is frozen, OISystem is asked to recompute its frozen scores so they
		// include the new handicap.
		if (EffectObject.IsFreezeGame ()) {
			Obj.GetComponent<OISystem> ().ChangeFreeze_Scores ();
		}
	}

	/// <summary>
	/// Returns the handicap cap for the current game type. Open single uses GamePK.Type, and other
	/// modes use Game.Type, including team variants. For example, AE or AETeam gives 376, and BT
	/// and BD both give 1126.
	/// </summary>
	private int GetMaxICapScore()
	{
		int iCapMaxScore = 0;

		if (Game.Type == GameType.Game_OpenSingle) {
			switch (GamePK.Type) {
			case GameType.Game_AQ : iCapMaxScore = 226; break;
			case GameType.Game_AE : iCapMaxScore = 376; break;
			case GameType.Game_FT : iCapMaxScore = 526; break;
			case GameType.Game_HO : iCapMaxScore = 676; break;
			case GameType.Game_BA : iCapMaxScore = 826; break;
			case GameType.Game_BT : iCapMaxScore = 1126; break;
			case GameType.Game_BD : iCapMaxScore = 1126; break;
			}
		}
		else {

			switch (Game.Type) {
			case GameType.Game_AQ : iCapMaxScore = 226; break;
			case GameType.Game_AE : iCapMaxScore = 376; break;
			case GameType.Game_FT : iCapMaxScore = 526; break;
			case GameType.Game_HO : iCapMaxScore = 676; break;
			case GameType.Game_BA : iCapMaxScore = 826; break;
			case GameType.Game_BT : iCapMaxScore = 1126; break;
			case GameType.Game_BD : iCapMaxScore = 1126; break;
			case GameType.Game_AQTeam : iCapMaxScore = 226; break;
			case GameType.Game_AETeam : iCapMaxScore = 376; break;
			case GameType.Game_FTTeam : iCapMaxScore = 526; break;
			case GameType.Game_HOTeam : iCapMaxScore = 676; break;
			case GameType.Game_BATeam : iCapMaxScore = 826; break;
			case GameType.Game_BTTeam : iCapMaxScore = 1126; break;
			case GameType.Game_BDTeam : iCapMaxScore = 1126; break;
			}
		}

		return iCapMaxScore;
	}

	/// <summary>
	/// Moves the selection back one slot, skipping the hidden team handicap slots, then redraws.
	/// </summary>
	public void prev(){
		Game.PlayAudio(AudioName.CursorMove);
		cursor--;
        if (Game.IsTeam)
        {
            // In team mode, cursor slots 7 and 17 are skipped. Both are handicap slots (num 2) for
            // players 1 and 3.
            if (cursor == 7 || cursor == 17)
            {
                cursor--;
            }
        }
		// Wraps to the last slot, MaxPlayer*5-1. For example, 4 players give 19.
		if (cursor < 0) {
			cursor = Game.MaxPlayer * SETTINGNUM - 1;
		}
		display ();
	}

	/// <summary>
	/// Moves the selection forward. For example, with 4 players, 19 becomes 20 and wraps to 0. In
	/// team mode, 6 jumps to 8 and 16 to 18.
	/// </summary>
	public void next(){
		Game.PlayAudio(AudioName.CursorNext);
		cursor++;
        if (Game.IsTeam)
        {
            if (cursor == 7 || cursor == 17)
            {
                cursor++;
            }
        }
		if (cursor == Game.MaxPlayer * SETTINGNUM) {
			cursor = 0;
		}
		display ();
	}

	/// <summary>
	/// Sends the cursor to its setter. For example, cursor 13 gives row 2, setting 3, which is
	/// bull. Setting 4 ignores the row.
	/// </summary>
	public void modify(){
		int player = cursor / SETTINGNUM;
		int num = cursor % SETTINGNUM;

		switch(num) {
		case 0: SetINBtnText(player); break;
		case 1: SetOUTBtnText(player); break;
		case 2: SetHandiCapScoreBtnText(player); break;
		case 3: SetBULLBtnText(player); break;
		case 4: SetLEDBtnText(); break;
		}
	}

	/// <summary>
	/// Resets all highlights, then lights the selected button. Bull and LED are always lit on row
	/// 0, whatever row the cursor is on.
	/// </summary>
	public void display(){
		int player = cursor / SETTINGNUM;
		int num = cursor % SETTINGNUM;

		for (int i = 0; i < Game.MaxPlayer; i++) {
			playerBtn [i].GetChild (0).GetComponent<Image> ().sprite = button_off;
			playerBtn [i].GetChild (1).GetComponent<Image> ().sprite = button_off;
			playerBtn [i].GetChild (2).GetComponent<Image> ().sprite = button_off;
			// Index 0 alone holds the bull and LED buttons, so those highlights are always drawn
			// on the first player row.
			playerBtn [0].GetChild (3).GetComponent<Image> ().sprite = button_off;
			playerBtn [0].GetChild (4).GetComponent<Image> ().sprite = button_off;
		}

		// Setting 3 always lights row 0's bull button, since only row 0 shows it. Settings 0..2
		// light the cursor's own row.
		if (num < 4) {
			playerBtn [0].GetChild (3).GetComponent<Image> ().sprite = button_off;
			if (num == 3) {
				playerBtn [0].GetChild (num).GetComponent<Image> ().sprite = button_on;
			} else {
				playerBtn [player].GetChild (num).GetComponent<Image> ().sprite = button_on;
			}
		} else {
			playerBtn [0].GetChild (num).GetComponent<Image> ().sprite = button_on;
		}
	}

	/// <summary>
	/// Plays the back sound and asks OISystem to refresh its tips with argument 0 whenever the
	/// panel is hidden.
	/// </summary>
	void OnDisable() {
		// LED 沒有按返回鍵有關
		// 超過一定時間會有感應
		Game.PlayAudio (AudioName.Menu_Back);
		Obj.GetComponent<OISystem> ().refreshintips (0);
	}

}
