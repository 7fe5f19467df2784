/*
 * Handles clicks on the main menu's buttons and turns the chosen mode into shared match setup
 * before a scene load. OnMouseDown tells buttons apart by GameObject name; for mode buttons it
 * reads the label from the TextMesh at /MainCamera/gamename1 and takes the player count from the
 * clicked object's child count. Most mode branches write the static Game fields (and GamePK for PK
 * matches), build one PlayerObject per seat from PlayerInfoPool or as a numbered guest, then call
 * Game.LoadLevel. startSuperVgames and startOpenMatch prepare multi-leg PK state, and
 * SetPlayerCustomText copies a member's texts and ratings onto a seat that already exists.
 */
using UnityEngine;

public class menuEvent : MonoBehaviour {
	/// <summary>
	/// Re-enables this object's own BoxCollider, asks the ViewMenu on the root View object to show
	/// its menu buttons, and switches on both the collider and the renderer of the back button, so
	/// it becomes visible and clickable in the same step. Paths that begin with a slash are looked
	/// up from the hierarchy root.
	/// </summary>
	private void opencollider(){
		GetComponent<BoxCollider> ().enabled = true;
		GameObject.Find("/View").GetComponent<ViewMenu>().openMenuBtn();
		GameObject.Find("/MainCamera/backbtn").GetComponent<BoxCollider> ().enabled = true;
		GameObject.Find("/MainCamera/backbtn").GetComponent<MeshRenderer> ().enabled = true;
	}
	/// <summary>
	/// Unity calls this when the pointer is pressed over this object's collider. Presses made while
	/// a scene is still loading are ignored, so no new setup starts in the middle of a load.
	/// </summary>
	public void OnMouseDown()
	{
		if (Application.isLoadingLevel) {
			return;
		}
		// The button's role comes from its GameObject name, so renaming the object in the scene
		// changes which branch runs; every name other than these two is treated as a mode button.
		if (this.gameObject.name == "LeftButton") {
			Game.PlayAudio (AudioName.exitGame);
			// Application.Quit has no effect when running inside the Unity editor.
			Application.Quit();
		} else if (this.gameObject.name == "RightButton") {
			Game.PlayAudio (AudioName.selectGame);
			// Hides the first child of the root MessageObject, not the MessageObject itself, so
			// the parent stays active.
			GameObject.Find ("/MessageObject").transform.GetChild (0).gameObject.SetActive(false);
		} else {
			Game.PlayAudio (AudioName.exitGame);
			// The mode is identified by the exact text in this TextMesh, and each branch below
			// compares against it, so the label and the string literals must match character for
			// character, including the spaces inside some labels.
			string gameName = GameObject.Find ("/MainCamera/gamename1").GetComponent<TextMesh> ().text;
			// Seat count is the number of direct children of the clicked button; for example a
			// button with four child objects starts a four-player game. Several branches below
			// reinterpret or overwrite this value.
			Game.MaxPlayer = this.gameObject.transform.childCount;
			// The mode checks are separate if statements, not else-if, but the labels differ, so
			// for one label at most one named branch matches. Each branch sets type, rounds and a
			// fresh player array before filling it.
			if (gameName == "俄羅斯 輪盤") {
				Game.Type = GameType.DT_Roulette;
				Game.IsTeam = false;
				// The round count is the integer value of this Roulette enum member, and each
				// PlayerObject below is constructed with it.
				Game.MaxRound = (int)Roulette.Round10;
				Game.Player = new PlayerObject[Game.MaxPlayer];
				for (int i=0; i<Game.MaxPlayer; ++i) {
					// The pool count is checked first so GetInfo is not called on an empty pool; a
					// seat is a member only when the pool has a non-empty member_id at the same
					// index, so pool order equals seat order.
					if (PlayerInfoPool.playerAmount != 0 && PlayerInfoPool.GetInfo (i, "member_id") != string.Empty) {
						Game.Player [i] = new PlayerObject (Game.MaxRound, PlayerType.Player, PlayerInfoPool.GetInfo (i, "nickname"));
						Game.Player [i].id = PlayerInfoPool.GetInfo (i, "member_id");
						// Only member seats get a photo from the pool's logo value and custom
						// texts; SetPlayerCustomText must run after the PlayerObject is stored
						// because it writes into Game.Player[i].
						PhotoObject.Init (PlayerInfoPool.GetInfo (i, "logo"), Game.Player [i].photoMaterial);
						SetPlayerCustomText (i);
					} else {
						// Guest seats get a one-based label and a texture loaded by a resource
						// name counting down from p5: seat 0 loads p5, seat 1 loads p4, seat 2
						// loads p3.
						Game.Player [i] = new PlayerObject (Game.MaxRound, PlayerType.Player, "Player " + (i + 1));
						Game.Player[i].photoMaterial.mainTexture = (Texture)Resources.Load ("p" + (5 - i));
					}
				}
				// Requested only after every seat is filled, so all shared state is set before the
				// scene change.
				Game.LoadLevel (SceneMenu.GameManager);
			}
			if (gameName == "暢打模式") {
				Game.IsTeam = false;
				// The button's child count, 1 to 3, selects the game type; any other count leaves
				// Game.Type as it was. This switch must run before MaxPlayer is overwritten with
				// 1, as it is the only read of that count in this branch.
				switch (Game.MaxPlayer) {
				case 1:
					Game.Type = GameType.DT_OO1Player;
					break;
				case 2:
					Game.Type = GameType.DT_OO2Player;
					break;
				case 3:
					Game.Type = GameType.DT_OO3Player;
					break;
				}
				Game.MaxPlayer = 1;
				// A single-slot array is allocated and its entry is left null in this branch.
				Game.Player = new PlayerObject[Game.MaxPlayer];
				Debug.Log (Game.Type);
			}
			if (gameName == "怪獸大戰") {
				Game.Type = GameType.DT_Conkers;
				Game.IsTeam = false;
				Game.MaxRound = (int)Conkers.Round10;
				Game.Player = new PlayerObject[Game.MaxPlayer];
				for (int i=0; i<Game.MaxPlayer; ++i) {
					if (PlayerInfoPool.playerAmount != 0 && PlayerInfoPool.GetInfo (i, "member_id") != string.Empty) {
						Game.Player [i] = new PlayerObject (Game.MaxRound, PlayerType.Player, PlayerInfoPool.GetInfo (i, "nickname"));
						Game.Player [i].id = PlayerInfoPool.GetInfo (i, "member_id");
						PhotoObject.Init (PlayerInfoPool.GetInfo (i, "logo"), Game.Player [i].photoMaterial);
						SetPlayerCustomText (i);
					} else {
						Game.Player [i] = new PlayerObject (Game.MaxRound, PlayerType.Player, "Player " + (i + 1));
						Game.Player[i].photoMaterial.mainTexture = (Texture)Resources.Load ("p" + (5 - i));
					}
				}
				Game.LoadLevel (SceneMenu.GameManager);
			}
			if (gameName == "追殺301") {
				Game.Type = GameType.DT_Chase;
				Game.IsTeam = false;
				Game.MaxRound = (int)Chase.Round10;
				Game.Player = new PlayerObject[Game.MaxPlayer];
				for (int i=0; i<Game.MaxPlayer; ++i) {
					if (PlayerInfoPool.playerAmount != 0 && PlayerInfoPool.GetInfo (i, "member_id") != string.Empty) {
						Game.Player [i] = new PlayerObject (Game.MaxRound, PlayerType.Player, PlayerInfoPool.GetInfo (i, "nickname"));
						Game.Player [i].id = PlayerInfoPool.GetInfo (i, "member_id");
						PhotoObject.Init (PlayerInfoPool.GetInfo (i, "logo"), Game.Player [i].photoMaterial);
						SetPlayerCustomText (i);
					} else {
						Game.Player [i] = new PlayerObject (Game.MaxRound, PlayerType.Player, "Player " + (i + 1));
						Game.Player[i].photoMaterial.mainTexture = (Texture)Resources.Load ("p" + (5 - i));
					}
				}
				Game.LoadLevel (SceneMenu.GameManager);
			}
			if (gameName == "百慕達") {
				Game.Type = GameType.DT_Bermuda;
				Game.IsTeam = false;
				// Bermuda takes its round count from its own enum member, Round13, and otherwise
				// follows the same seat setup as the roulette branch.
				Game.MaxRound = (int)Bermuda.Round13;
				Game.Player = new PlayerObject[Game.MaxPlayer];
				for (int i=0; i<Game.MaxPlayer; ++i) {
					if (PlayerInfoPool.playerAmount != 0 && PlayerInfoPool.GetInfo (i, "member_id") != string.Empty) {
						Game.Player [i] = new PlayerObject (Game.MaxRound, PlayerType.Player, PlayerInfoPool.GetInfo (i, "nickname"));
						Game.Player [i].id = PlayerInfoPool.GetInfo (i, "member_id");
						PhotoObject.Init (PlayerInfoPool.GetInfo (i, "logo"), Game.Player [i].photoMaterial);
						SetPlayerCustomText (i);
					} else {
						Game.Player [i] = new PlayerObject (Game.MaxRound, PlayerType.Player, "Player " + (i + 1));
						Game.Player[i].photoMaterial.mainTexture = (Texture)Resources.Load ("p" + (5 - i));
					}
				}
				Game.LoadLevel (SceneMenu.GameManager);
			}
			if (gameName == "狙擊聖手") {
				Game.Type = GameType.DT_Snipers;
				Game.IsTeam = false;
				Game.MaxRound = (int)Snipers.Round8;
				Game.Player = new PlayerObject[Game.MaxPlayer];
				for (int i=0; i<Game.MaxPlayer; ++i) {
					if (PlayerInfoPool.playerAmount != 0 && PlayerInfoPool.GetInfo (i, "member_id") != string.Empty) {
						Game.Player [i] = new PlayerObject (Game.MaxRound, PlayerType.Player, PlayerInfoPool.GetInfo (i, "nickname"));
						Game.Player [i].id = PlayerInfoPool.GetInfo (i, "member_id");
						PhotoObject.Init (PlayerInfoPool.GetInfo (i, "logo"), Game.Player [i].photoMaterial);
						SetPlayerCustomText (i);
					} else {
						Game.Player [i] = new PlayerObject (Game.MaxRound, PlayerType.Player, "Player " + (i + 1));
						Game.Player[i].photoMaterial.mainTexture = (Texture)Resources.Load ("p" + (5 - i));
					}
				}
				Game.LoadLevel (SceneMenu.GameManager);
			}
			if (gameName == "射箭 遊戲") {
				Game.Type = GameType.DT_Arrow;
				Game.IsTeam = false;
				Game.MaxRound = (int)Arrow.Round8;
				Game.Player = new PlayerObject[Game.MaxPlayer];
				for (int i=0; i<Game.MaxPlayer; ++i) {
					if (PlayerInfoPool.playerAmount != 0 && PlayerInfoPool.GetInfo (i, "member_id") != string.Empty) {
						Game.Player [i] = new PlayerObject (Game.MaxRound, PlayerType.Player, PlayerInfoPool.GetInfo (i, "nickname"));
						Game.Player [i].id = PlayerInfoPool.GetInfo (i, "member_id");
						PhotoObject.Init (PlayerInfoPool.GetInfo (i, "logo"), Game.Player [i].photoMaterial);
						SetPlayerCustomText (i);
					} else {
						Game.Player [i] = new PlayerObject (Game.MaxRound, PlayerType.Player, "Player " + (i + 1));
						Game.Player[i].photoMaterial.mainTexture = (Texture)Resources.Load ("p" + (5 - i));
					}
				}
				Game.LoadLevel (SceneMenu.GameManager);
			}
			if (gameName == "賽馬") {
				Game.Type = GameType.DT_Race;
				Game.IsTeam = false;
				Game.MaxRound = (int)Race.Round15;
				Game.Player = new PlayerObject[Game.MaxPlayer];
				for (int i=0; i<Game.MaxPlayer; ++i) {
					if (PlayerInfoPool.playerAmount != 0 && PlayerInfoPool.GetInfo (i, "member_id") != string.Empty) {
						Game.Player [i] = new PlayerObject (Game.MaxRound, PlayerType.Player, PlayerInfoPool.GetInfo (i, "nickname"));
						Game.Player [i].id = PlayerInfoPool.GetInfo (i, "member_id");
						PhotoObject.Init (PlayerInfoPool.GetInfo (i, "logo"), Game.Player [i].photoMaterial);
						SetPlayerCustomText (i);
					} else {
						Game.Player [i] = new PlayerObject (Game.MaxRound, PlayerType.Player, "Player " + (i + 1));
						Game.Player[i].photoMaterial.mainTexture = (Texture)Resources.Load ("p" + (5 - i));
					}
				}
				Game.LoadLevel (SceneMenu.GameManager);
			}
			if (gameName == "高分賽") {
				Game.Type = GameType.DT_High;
				Game.IsTeam = false;
				Game.MaxRound = (int)High.Round8;
				Game.Player = new PlayerObject[Game.MaxPlayer];
				for (int i=0; i<Game.MaxPlayer; ++i) {
					if (PlayerInfoPool.playerAmount != 0 && PlayerInfoPool.GetInfo (i, "member_id") != string.Empty) {
						Game.Player [i] = new PlayerObject (Game.MaxRound, PlayerType.Player, PlayerInfoPool.GetInfo (i, "nickname"));
						Game.Player [i].id = PlayerInfoPool.GetInfo (i, "member_id");
						PhotoObject.Init (PlayerInfoPool.GetInfo (i, "logo"), Game.Player [i].photoMaterial);
						SetPlayerCustomText (i);
					} else {
						Game.Player [i] = new PlayerObject (Game.MaxRound, PlayerType.Player, "Player " + (i + 1));
						Game.Player[i].photoMaterial.mainTexture = (Texture)Resources.Load ("p" + (5 - i));
					}
				}
				// High score mode loads the CountUp scene instead of the GameManager scene used by
				// the modes above.
				Game.LoadLevel (SceneMenu.CountUp);
			}

			//MM level
			if (gameName == "米老鼠200") {
				// The five Cricket-family labels share Cricket.Round15 as round count and the
				// Cricket scene; only Game.Type tells them apart after the load.
				Game.Type = GameType.DT_Cricket;
				Game.IsTeam = false;
				Game.MaxRound = (int)Cricket.Round15;
				Game.Player = new PlayerObject[Game.MaxPlayer];
				for (int i=0; i<Game.MaxPlayer; ++i) {
					if (PlayerInfoPool.playerAmount != 0 && PlayerInfoPool.GetInfo (i, "member_id") != string.Empty) {
						Game.Player [i] = new PlayerObject (Game.MaxRound, PlayerType.Player, PlayerInfoPool.GetInfo (i, "nickname"));
						Game.Player [i].id = PlayerInfoPool.GetInfo (i, "member_id");
						PhotoObject.Init (PlayerInfoPool.GetInfo (i, "logo"), Game.Player [i].photoMaterial);
						SetPlayerCustomText (i);
					} else {
						Game.Player [i] = new PlayerObject (Game.MaxRound, PlayerType.Player, "Player " + (i + 1));
						Game.Player[i].photoMaterial.mainTexture = (Texture)Resources.Load ("p" + (5 - i));
					}
				}
				Game.LoadLevel (SceneMenu.Cricket);
			}
			if (gameName == "捉迷藏米老鼠") {
				Game.Type = GameType.DT_OneEleven;
				Game.IsTeam = false;
				Game.MaxRound = (int)Cricket.Round15;
				Game.Player = new PlayerObject[Game.MaxPlayer];
				for (int i=0; i<Game.MaxPlayer; ++i) {
					if (PlayerInfoPool.playerAmount != 0 && PlayerInfoPool.GetInfo (i, "member_id") != string.Empty) {
						Game.Player [i] = new PlayerObject (Game.MaxRound, PlayerType.Player, PlayerInfoPool.GetInfo (i, "nickname"));
						Game.Player [i].id = PlayerInfoPool.GetInfo (i, "member_id");
						PhotoObject.Init (PlayerInfoPool.GetInfo (i, "logo"), Game.Player [i].photoMaterial);
						SetPlayerCustomText (i);
					} else {
						Game.Player [i] = new PlayerObject (Game.MaxRound, PlayerType.Player, "Player " + (i + 1));
						Game.Player[i].photoMaterial.mainTexture = (Texture)Resources.Load ("p" + (5 - i));
					}
				}
				Game.LoadLevel (SceneMenu.Cricket);
			}
			if (gameName == "低分米老鼠") {
				Game.Type = GameType.DT_LowScoreCricket;
				Game.IsTeam = false;
				Game.MaxRound = (int)Cricket.Round15;
				Game.Player = new PlayerObject[Game.MaxPlayer];
				for (int i=0; i<Game.MaxPlayer; ++i) {
					if (PlayerInfoPool.playerAmount != 0 && PlayerInfoPool.GetInfo (i, "member_id") != string.Empty) {
						Game.Player [i] = new PlayerObject (Game.MaxRound, PlayerType.Player, PlayerInfoPool.GetInfo (i, "nickname"));
						Game.Player [i].id = PlayerInfoPool.GetInfo (i, "member_id");
						PhotoObject.Init (PlayerInfoPool.GetInfo (i, "logo"), Game.Player [i].photoMaterial);
						SetPlayerCustomText (i);
					} else {
						Game.Player [i] = new PlayerObject (Game.MaxRound, PlayerType.Player, "Player " + (i + 1));
						Game.Player[i].photoMaterial.mainTexture = (Texture)Resources.Load ("p" + (5 - i));
					}
				}
				Game.LoadLevel (SceneMenu.Cricket);
			}
			if (gameName == "變化米老鼠") {
				Game.Type = GameType.DT_BlindEight;
				Game.IsTeam = false;
				Game.MaxRound = (int)Cricket.Round15;
				Game.Player = new PlayerObject[Game.MaxPlayer];
				for (int i=0; i<Game.MaxPlayer; ++i) {
					if (PlayerInfoPool.playerAmount != 0 && PlayerInfoPool.GetInfo (i, "member_id") != string.Empty) {
						Game.Player [i] = new PlayerObject (Game.MaxRound, PlayerType.Player, PlayerInfoPool.GetInfo (i, "nickname"));
						Game.Player [i].id = PlayerInfoPool.GetInfo (i, "member_id");
						PhotoObject.Init (PlayerInfoPool.GetInfo (i, "logo"), Game.Player [i].photoMaterial);
						SetPlayerCustomText (i);
					} else {
						Game.Player [i] = new PlayerObject (Game.MaxRound, PlayerType.Player, "Player " + (i + 1));
						Game.Player[i].photoMaterial.mainTexture = (Texture)Resources.Load ("p" + (5 - i));
					}
				}
				Game.LoadLevel (SceneMenu.Cricket);
			}
			if (gameName == "CT米老鼠") {
				Game.Type = GameType.DT_CaptainCricket;
				Game.IsTeam = false;
				Game.MaxRound = (int)Cricket.Round15;
				Game.Player = new PlayerObject[Game.MaxPlayer];
				for (int i=0; i<Game.MaxPlayer; ++i) {
					if (PlayerInfoPool.playerAmount != 0 && PlayerInfoPool.GetInfo (i, "member_id") != string.Empty) {
						Game.Player [i] = new PlayerObject (Game.MaxRound, PlayerType.Player, PlayerInfoPool.GetInfo (i, "nickname"));
						Game.Player [i].id = PlayerInfoPool.GetInfo (i, "member_id");
						PhotoObject.Init (PlayerInfoPool.GetInfo (i, "logo"), Game.Player [i].photoMaterial);
						SetPlayerCustomText (i);
					} else {
						Game.Player [i] = new PlayerObject (Game.MaxRound, PlayerType.Player, "Player " + (i + 1));
						Game.Player[i].photoMaterial.mainTexture = (Texture)Resources.Load ("p" + (5 - i));
					}
				}
				Game.LoadLevel (SceneMenu.Cricket);
			}

			// Any label other than the chase mode ending in "01" is treated as a 01 countdown game,
			// so this check must stay after the named modes. Labels shorter than two characters
			// would make Substring throw.
			if (gameName != "追殺301" && gameName.Substring (gameName.Length - 2) == "01") {
				// TryParse reads the whole label as an integer, so 501 gives MaxScore 501,
				// MaxRound 15 and DT_OO501. A label that fails to parse sets MaxScore to 0, and a
				// parsed value outside the six cases, such as 601, matches none; in both cases
				// Game.Type and Game.MaxRound keep their earlier values.
				int.TryParse (gameName, out Game.MaxScore);
				switch (Game.MaxScore) {
				case 301:
					Game.MaxRound = 10;
					Game.Type = GameType.DT_OO301;
					break;
				case 501:
					Game.MaxRound = 15;
					Game.Type = GameType.DT_OO501;
					break;
				case 701:
					Game.MaxRound = 15;
					Game.Type = GameType.DT_OO701;
					break;
				// Larger targets get more rounds: 301 has 10, 501 and 701 have 15, and 901, 1101
				// and 1501 have 20.
				case 901:
					Game.MaxRound = 20;
					Game.Type = GameType.DT_OO901;
					break;
				case 1101:
					Game.MaxRound = 20;
					Game.Type = GameType.DT_OO1101;
					break;
				case 1501:
					Game.MaxRound = 20;
					Game.Type = GameType.DT_OO1501;
					break;
				}
				Game.IsTeam = false;
				// The countdown seat array uses the unchanged child count of the button, unlike
				// the PK branch below.
				Game.Player = new PlayerObject[Game.MaxPlayer];
				for (int i=0; i<Game.MaxPlayer; ++i) {
					if (PlayerInfoPool.playerAmount != 0 && PlayerInfoPool.GetInfo (i, "member_id") != string.Empty) {
						Game.Player [i] = new PlayerObject (Game.MaxRound, PlayerType.Player, PlayerInfoPool.GetInfo (i, "nickname"));
						Game.Player [i].id = PlayerInfoPool.GetInfo (i, "member_id");
						PhotoObject.Init (PlayerInfoPool.GetInfo (i, "logo"), Game.Player [i].photoMaterial);
						SetPlayerCustomText (i);
					} else {
						Game.Player [i] = new PlayerObject (Game.MaxRound, PlayerType.Player, "Player " + (i + 1));
						Game.Player[i].photoMaterial.mainTexture = (Texture)Resources.Load ("p" + (5 - i));
					}
				}
				// Countdown games load the OI scene, with each PlayerObject constructed with the
				// round count chosen in the switch.
				Game.LoadLevel (SceneMenu.OI);
			}
			// PK MM LEVEL
			if (gameName == "301+米老鼠" || gameName == "501+米老鼠" || gameName == "701+米老鼠") {
				Game.Type = GameType.CalsaTroPK;
				Game.IsTeam = false;
				// The current leg counter is reset so a new PK match starts from leg 0 even if an
				// earlier match left it non-zero.
				if (GamePK.CynoNixPKGameNowRound != 0) {
					GamePK.CynoNixPKGameNowRound = 0;
				}
                // The button's child count is reused as the number of legs: 3, 5 or 7, with winMax
                // set to the majority (2, 3 or 4) and both winner-flag arrays sized to the leg
                // count. Any other count leaves the previous GamePK values in place.
                switch (Game.MaxPlayer){
                case 3:
                    GamePK.CynoNixPKGameMaxRound = 3;
                    GamePK.winMax = 2;
                    GamePK.CalsaTroWinnerFlag1 = new int[3];
                    GamePK.CalsaTroWinnerFlag2 = new int[3];
                    break;
                case 5:
                    GamePK.CynoNixPKGameMaxRound = 5;
                    GamePK.winMax = 3;
                    GamePK.CalsaTroWinnerFlag1 = new int[5];
                    GamePK.CalsaTroWinnerFlag2 = new int[5];
                    break;
                case 7:
                    GamePK.CynoNixPKGameMaxRound = 7;
                    GamePK.winMax = 4;
                    GamePK.CalsaTroWinnerFlag1 = new int[7];
                    GamePK.CalsaTroWinnerFlag2 = new int[7];
                    break;
                }
				// Each label fixes the 01 target and the per-leg GamePK type, while Game.Type
				// stays CalsaTroPK for the match as a whole.
				switch (gameName) {
				case "301+米老鼠":
					Game.MaxRound = 10;
					Game.MaxScore = 301;
					GamePK.Type = GameType.DT_OO301;
					GamePK.Game01MaxScore = GamePK.Game01MaxScoreEnum.OO301;
					break;
				case "501+米老鼠":
					Game.MaxRound = 15;
					Game.MaxScore = 501;
					GamePK.Type = GameType.DT_OO501;
					GamePK.Game01MaxScore = GamePK.Game01MaxScoreEnum.OO501;
					break;
				case "701+米老鼠":
					Game.MaxRound = 15;
					Game.MaxScore = 701;
					GamePK.Type = GameType.DT_OO701;
					GamePK.Game01MaxScore = GamePK.Game01MaxScoreEnum.OO701;
					break;
				}
				// Once the leg count has been read from MaxPlayer it is overwritten, so a PK match
				// always seats two players, and MaxRound becomes 15 for all three labels after the
				// switch.
				Game.MaxPlayer = 2;
				Game.MaxRound = 15;
				Game.Player = new PlayerObject[Game.MaxPlayer];
				GamePK.CalsaTroCode = GamePK.CalsaTroPKenum.VDartz;
				for (int i = 0; i < Game.MaxPlayer; ++i) {
					if (PlayerInfoPool.playerAmount != 0 && PlayerInfoPool.GetInfo (i, "member_id") != string.Empty) {
						Game.Player [i] = new PlayerObject (Game.MaxRound, PlayerType.Player, PlayerInfoPool.GetInfo (i, "nickname"));
						Game.Player [i].id = PlayerInfoPool.GetInfo (i, "member_id");

						// Each member gets two separate PlayerObjects with the same name and id,
						// one in Game.Player and one in GamePK.Player; the photo and custom texts
						// go only to the Game.Player copy.
						GamePK.Player [i] = new PlayerObject (Game.MaxRound, PlayerType.Player, PlayerInfoPool.GetInfo (i, "nickname"));
						GamePK.Player [i].id = PlayerInfoPool.GetInfo (i, "member_id");

						PhotoObject.Init (PlayerInfoPool.GetInfo (i, "logo"), Game.Player [i].photoMaterial);
						SetPlayerCustomText (i);
					} else {
						Game.Player [i] = new PlayerObject (Game.MaxRound, PlayerType.Player, "Player " + (i + 1));
						// Guest seats receive the same counting-down texture in both copies.
						GamePK.Player [i] = new PlayerObject (Game.MaxRound, PlayerType.Player, "Player " + (i + 1));
						Game.Player[i].photoMaterial.mainTexture = (Texture)Resources.Load ("p" + (5 - i));
						GamePK.Player[i].photoMaterial.mainTexture = (Texture)Resources.Load ("p" + (5 - i));
					}
				}
				//遊戲獲勝陣列賦予初值
                for (int a = 0; a < GamePK.CynoNixPKGameMaxRound; a++)
                {
                    // The inner loop writes the same slot twice, so each slot a in both flag
                    // arrays ends up at -1. The loop bound CynoNixPKGameMaxRound must not exceed the
                    // length of the flag arrays.
                    for (int b = 0; b < 2; b++)
                    {
                        GamePK.CalsaTroWinnerFlag1[a] = -1;
                        GamePK.CalsaTroWinnerFlag2[a] = -1;
                    }
                }
				// Requested after the winner flags are reset, so no leg slot keeps a value from an
				// earlier match.
				Game.LoadLevel (SceneMenu.CalsaTroPK);
			} else if (gameName == "Super V"){
                // startSuperVgames must run before this loop, since it sets MaxPlayer to 2 and
                // allocates Game.Player; calling it afterwards would replace the filled array with
                // an empty one.
                startSuperVgames();
                for (int i = 0; i < Game.MaxPlayer; ++i)
                {
                    if (PlayerInfoPool.playerAmount != 0 && PlayerInfoPool.GetInfo(i, "member_id") != string.Empty)
                    {
                        Game.Player[i] = new PlayerObject(Game.MaxRound, PlayerType.Player, PlayerInfoPool.GetInfo(i, "nickname"));
                        Game.Player[i].id = PlayerInfoPool.GetInfo(i, "member_id");

                        GamePK.Player[i] = new PlayerObject(Game.MaxRound, PlayerType.Player, PlayerInfoPool.GetInfo(i, "nickname"));
                        GamePK.Player[i].id = PlayerInfoPool.GetInfo(i, "member_id");

                        PhotoObject.Init(PlayerInfoPool.GetInfo(i, "logo"), Game.Player[i].photoMaterial);
                        SetPlayerCustomText(i);
                    }
                    else
                    {
                        Game.Player[i] = new PlayerObject(Game.MaxRound, PlayerType.Player, "Player " + (i + 1));
                        GamePK.Player[i] = new PlayerObject(Game.MaxRound, PlayerType.Player, "Player " + (i + 1));
                        Game.Player[i].photoMaterial.mainTexture = (Texture)Resources.Load("p" + (5 - i));
                        GamePK.Player[i].photoMaterial.mainTexture = (Texture)Resources.Load("p" + (5 - i));
                    }
                }
                //遊戲獲勝陣列賦予初值
                for (int a = 0; a < GamePK.CynoNixPKGameMaxRound; a++)
                {
                    // The five flag slots match the five legs set by startSuperVgames, so this
                    // loop stays within both arrays.
                    for (int b = 0; b < 2; b++)
                    {
                        GamePK.CalsaTroWinnerFlag1[a] = -1;
                        GamePK.CalsaTroWinnerFlag2[a] = -1;
                    }
                }
                Game.LoadLevel(SceneMenu.CalsaTroPK);
            }
		}
	}
    

    /// <summary>
    /// Fixes the Super V match shape: five legs won by the first to three, each leg a 701 game of
    /// 15 rounds between two players, with the match type in GamePK.MatchType and the per-leg type
    /// in GamePK.Type. The new Game.Player array holds two null slots for the caller to fill.
    /// </summary>
    public void startSuperVgames() {
        Game.Type = GameType.CalsaTro;
        GamePK.MatchType = GameType.SuperV701;
        if (GamePK.CynoNixPKGameNowRound != 0)
        {
            GamePK.CynoNixPKGameNowRound = 0;
        }
		GamePK.CynoNixPKGameMaxRound = 5;
		GamePK.winMax = 3;
		GamePK.CalsaTroWinnerFlag1 = new int[5];
		GamePK.CalsaTroWinnerFlag2 = new int[5];
		Game.MaxRound = 15;
		Game.MaxScore = 701;
		GamePK.Type = GameType.DT_OO701;
		GamePK.Game01MaxScore = GamePK.Game01MaxScoreEnum.OO701;
        Game.MaxPlayer = 2;
        Game.MaxRound = 15;
        Game.Player = new PlayerObject[Game.MaxPlayer];
        GamePK.CalsaTroCode = GamePK.CalsaTroPKenum.VDartz;
    }

    /// <summary>
    /// Prepares an open-match PK from its parameters: round is the number of legs, game is a
    /// numeric code cast straight to GameType, and isteam selects four or two seats. The flag
    /// arrays are sized from round and left at their default of 0 here.
    /// </summary>
    public void startOpenMatch(bool isteam,int round,int game) {
        Game.Type = GameType.CalsaTro;
        if (GamePK.CynoNixPKGameNowRound != 0) {
            GamePK.CynoNixPKGameNowRound = 0;
        }
        GamePK.CynoNixPKGameMaxRound = round;
        // winMax is the majority of legs: round 5 gives ceil(2.5) = 3 and round 4 gives ceil(2.0)
        // = 2. Dividing by 2f keeps the half before rounding, where integer division would give 2
        // for round 5.
        GamePK.winMax = Mathf.CeilToInt(round / 2f);
        Debug.Log("[winmax:]" + GamePK.winMax);
        GamePK.CalsaTroWinnerFlag1 = new int[round];
        GamePK.CalsaTroWinnerFlag2 = new int[round];

		// Codes are paired by target: 702 and 704 select 301, 703 and 705 select 501, 706 and 707
		// select 701. Any other code leaves MaxScore, Game01MaxScore and MaxRound unchanged while
		// still being cast into MatchType.
		if (game == 702 || game == 704) {
			Game.MaxRound = 8;
			Game.MaxScore = 301;
			GamePK.Game01MaxScore = GamePK.Game01MaxScoreEnum.OO301;
		}
		else if (game == 703 || game == 705) {
			Game.MaxRound = 15;
			Game.MaxScore = 501;
			GamePK.Game01MaxScore = GamePK.Game01MaxScoreEnum.OO501;
		}
		else if (game == 706 || game == 707) {
			Game.MaxRound = 15;
			Game.MaxScore = 701;
			GamePK.Game01MaxScore = GamePK.Game01MaxScoreEnum.OO701;
		}
        GamePK.MatchType = (GameType)game;
        // Both branches set MaxRound to 15, which replaces the 8 chosen for the 301 codes, so
        // every open match ends with 15 rounds.
        if (isteam)
        {
			Game.MaxRound = 15;
            Game.MaxPlayer = 4;
        }
        else {
			Game.MaxRound = 15;
            Game.MaxPlayer = 2;
        }
        
        // Allocated with empty slots; nothing in this method fills them.
        Game.Player = new PlayerObject[Game.MaxPlayer];
        GamePK.CalsaTroCode = GamePK.CalsaTroPKenum.VDartz;
    }

	/// <summary>
	/// Copies a member's per-event custom texts from the pool's text section and two ratings from
	/// its rank section (keys 2 and 3 go to ratingOI and ratingCR) onto an existing seat. p_Player
	/// indexes both the pool and Game.Player, so that slot must already hold a PlayerObject.
	/// </summary>
	private void SetPlayerCustomText(int p_Player)
	{
			Game.Player[p_Player].customText.bull = PlayerInfoPool.GetInfo(p_Player, "text", "bull");
			Game.Player[p_Player].customText.Dbull = PlayerInfoPool.GetInfo(p_Player, "text", "double_bull");
			Game.Player[p_Player].customText.lowTon = PlayerInfoPool.GetInfo(p_Player, "text", "low_ton");
			Game.Player[p_Player].customText.highTon = PlayerInfoPool.GetInfo(p_Player, "text", "high_ton");
			Game.Player[p_Player].customText.whiteHorse = PlayerInfoPool.GetInfo(p_Player, "text", "white_horse");
			Game.Player[p_Player].customText.hatTrick = PlayerInfoPool.GetInfo(p_Player, "text", "hat_trick");
			Game.Player[p_Player].customText.ton80 = PlayerInfoPool.GetInfo(p_Player, "text", "ton80");
			Game.Player[p_Player].customText.threeInTheBlack = PlayerInfoPool.GetInfo(p_Player, "text", "three_in_the_black");
			Game.Player[p_Player].customText.threeInABed = PlayerInfoPool.GetInfo(p_Player, "text", "three_in_a_bed");
			Game.Player[p_Player].ratingOI = PlayerInfoPool.GetInfo(p_Player, "rank", "2");
			Game.Player[p_Player].ratingCR = PlayerInfoPool.GetInfo(p_Player, "rank", "3");
	}
}//class
