/*
 * Runs the online lobby and one-to-one invitation flow on a persistent object that Init creates
 * and keeps across scene loads. Start connects and starts background polls for the V-point
 * balance, stake options and fee. Update then reads Online.Recv every frame and dispatches on its
 * "type" field: login results, lobby roster changes, invites, game start, hits and chat. Accepting
 * an invite either answers the server at once or sends a deposit request first; the deposit reply
 * in OnlineGambling then answers and builds the game. CreateOnlineGame fills the static Game
 * players, and WaitToLoadLevel picks the scene. Online.State decides which branch of the invite
 * and decline handlers runs.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using MileRia.Assets.Script.Init.Network;
using I2.Loc.SimpleJSON;
using I2.Loc;

public class onlineMenuSystem : MonoBehaviour {

    /// <summary>
    /// Index of the seven-row page shown in the lobby list. It is reset to 0 by a "list" message
    /// and whenever the roster is empty.
    /// </summary>
    public int page;
    /// <summary>
    /// Raw game_type string of the latest invite. A five-character value carries a three-digit game
    /// type followed by one in-digit and one out-digit.
    /// </summary>
    public string saveObj;
    /// <summary>
    /// Label chosen from the fourth character of a five-character game_type. A digit outside 0–3
    /// leaves the label from the previous invite in place.
    /// </summary>
    public string OIInText;
    public string OIOutText;
    /// <summary>
    /// Raised by inviteNo while one of four game scenes is active. While it is positive, invites
    /// that arrive outside the "OnlineMenu" scene are declined automatically. Nothing in this class
    /// lowers it again.
    /// </summary>
    private int InviteCancelCount;

    public bool backOnlineMenu = true;
    /// <summary>
    /// Delay between V-point polling attempts. With at most 100 attempts, the waits add up to about
    /// 5 seconds plus the time of the calls themselves.
    /// </summary>
    private float WWWWaitTime = .05f;
    /// <summary>
    /// Set in Start. Update measures the 30-second loading timeout from this moment.
    /// </summary>
    private DateTime loadingTime;
    /// <summary>
    /// True only when Start ran in the online menu scene. It is cleared by login_success, by list,
    /// or by the timeout.
    /// </summary>
    private bool isLoading;
    private Scene scene;

    /// <summary>
    /// Assigned by Init when the component is added, and again by Start.
    /// </summary>
    public static onlineMenuSystem instance;
    /// <summary>
    /// Last balance parsed by IE_ReflashVPoint. inviteYes compares it with the stake of an incoming
    /// invite.
    /// </summary>
    public static int PlayerVpoint = 0;
    /// <summary>
    /// Stake of the most recent incoming invite, or 0 when the invite carried no stake.
    /// </summary>
    private int OnlinePlayerStakeVpoint_bet;

    /// <summary>
    /// Stake choices with a leading 0 slot, handed on to onlineOISetting.
    /// </summary>
    private int[] StakeVpoint_betArray;

    [HideInInspector]
    public int OnlineGambling_id;

    [HideInInspector]
    public string OnlineGambling_fee;

    /// <summary>
    /// match_id parsed from the latest invite. It only reaches OnlineGambling_id when that staked
    /// invite is accepted.
    /// </summary>
    private int OnlineGambling_idValue;

    [HideInInspector]
    public bool isGambling = false;

    /// <summary>
    /// Only tested for emptiness, so that a masked marker can be printed.
    /// </summary>
    public static string PlayerToken;
    /// <summary>
    /// WaitToLoadLevel holds back the scene load while this is true. IE_GetOnlinePlayerCustomText
    /// sets it for the length of its request.
    /// </summary>
    private bool isGettingOnlinePlayerData = false;

    /// <summary>
    /// Once set by the timeout, Update stops reading messages. Start clears it again.
    /// </summary>
    public static bool isTimeout = false;

    /// <summary>
    /// Does nothing when no token is stored, or when a game with more than one player is running.
    /// Online.OnlineObject makes repeat calls no-ops. The new object survives scene loads, and
    /// Unity runs its Start before its first Update. Player info is only pushed to the UI when a
    /// root "uiControler" object exists.
    /// </summary>
    public static void Init() {
        if (PlayerInfoPool.tokens.Count == 0 || (SceneMenu.IsInGame() && Game.MaxPlayer > 1)) {
            return;
        }

        // 已 Init
        if (Online.OnlineObject != null) {
            return;
        }

        GameObject onlineMenu = new GameObject("OnlineMenu");

        DontDestroyOnLoad(onlineMenu);

        Online.OnlineObject = onlineMenu;
        instance = onlineMenu.AddComponent<onlineMenuSystem>();

        if (GameObject.Find("/uiControler")) {
            Online.OnlineObject.GetComponent<onlineMenuSystem>().setPlayerInfo();
        }

        instance.isGambling = false;
    }

    public void ReflashVPoint()
    {
        StartCoroutine(IE_ReflashVPoint());

    }

    /// <summary>
    /// Polls API.VPointGet with the hex-decoded first token, treating null as "not ready yet", for
    /// up to 100 attempts. On a non-empty reply it stores the parsed balance and writes the raw
    /// string to the local player's label. An empty reply, or 100 null replies, shows the
    /// network-check popup instead.
    /// </summary>
    IEnumerator IE_ReflashVPoint()
    {

        string _res = null;
        int counter = 0;

        while (_res == null && counter < 100) {

            _res = API.VPointGet(PlayerInfoPool.tokens[0].HexToASCII());

            counter++;

            yield return new WaitForSeconds(WWWWaitTime);
        }


        if (!string.IsNullOrEmpty(_res))
        {
            JSONNode jsonData = JSON.Parse(_res);

            // A missing or non-numeric "vpoint" makes int.Parse throw, which ends the coroutine
            // before the label is updated.
            PlayerVpoint = int.Parse(jsonData["vpoint"]);

            string _vpoint = jsonData["vpoint"];

            GameObject.Find("/playerset/localPlayer/vpoint_bet").GetComponent<TextMesh>().text = _vpoint;

        }
        else
        {
            
            PopupSystem.DisplayHintMessage(ScriptLocalization.Get("Popup_NetCheckFail"), null);

            yield break;
        }

    }

    /// <summary>
    /// In the online menu scene, auto mode is off and the loading overlay starts the 30-second
    /// timeout that Update checks. In any other scene, auto mode is on and no overlay is shown.
    /// </summary>
    void Start () {
		isTimeout = false;

		OnlinePlayer.Clear();

		scene = SceneManager.GetActiveScene();
		if (scene.name == SceneMenu.sceneName[SceneMenu.Online]) {
			Online.auto = false;
			PopupSystem.LoadingEnable();
			isLoading = true;
		} else {
			Online.auto = true;
		}
        
        Online.version = "01.61";
		// The connection is opened before the three background requests start. None of the three
		// waits for it.
		Online.Connect();

		loadingTime = DateTime.Now;

        ReflashVPoint();

        StartCoroutine(VCrownStakeVpoint_bet("bet"));

        StartCoroutine(VCrownStakeVpoint_bet("fee"));

        instance = this;

    }

    /// <summary>
    /// Polls API.StakeVpoint_bet every 0.2 seconds with no attempt limit until it returns non-null.
    /// The argument selects both the request and how the reply is stored.
    /// </summary>
    private IEnumerator VCrownStakeVpoint_bet(string JsonData) {

        string jsonTxt = null;

        while (jsonTxt == null) {


            jsonTxt = API.StakeVpoint_bet(JsonData);

            yield return new WaitForSeconds(0.2f);
        }

        JSONNode jsonData = JSON.Parse(jsonTxt);

        if (JsonData == "bet") {

            // One extra slot is reserved so that index 0 is always 0. For example, data [10, 50,
            // 100] becomes [0, 10, 50, 100], with the loop starting at -1 to fill slot 0.
            StakeVpoint_betArray = new int[jsonData["data"].Count + 1];

            for (int i = -1; i < jsonData["data"].Count; i++) {

                StakeVpoint_betArray[i + 1] = (i == -1) ? (0) : int.Parse(jsonData["data"][i]);
            }

            onlineOISetting.StakeVpoint_betArray = StakeVpoint_betArray;

        }

        if (JsonData == "fee") {
            // Kept as the raw string from data.fee.
            OnlineGambling_fee = jsonData["data"]["fee"];
        }

    }

    /// <summary>
    /// Passes the local player's profile from pool slot 0 to the lobby UI, with a fixed 0 as the
    /// fourth argument.
    /// </summary>
    public void setPlayerInfo() {
        GameObject.Find("/uiControler").GetComponent<uiControl>().setLocalNickName(
            PlayerInfoPool.GetInfo(0, "nickname"),
            PlayerInfoPool.GetInfo(0, "rank", "average"),
            PlayerInfoPool.GetInfo(0, "nation"),
            0,
            PlayerInfoPool.GetInfo(0, "logo"),
            PlayerInfoPool.GetInfo(0, "consume_rank"));
    }
	
	void Update () {
		// Runs before message handling. If more than 30 seconds have passed since Start and the
		// lobby is still loading, the popup's callback disconnects, shows the online status and
		// returns to the main menu.
		if ((DateTime.Now - loadingTime).TotalSeconds > 30 && isLoading) {
			isLoading = false;
			isTimeout = true;
			PopupSystem.LoadingDisable();
			PopupSystem.DisplayHintMessage(ScriptLocalization.Get("Popup_NetCheckFail"), delegate {
                Online.Disconnect();
                PublicStuShow.sOnlineShow(2);
                Game.LoadLevel(SceneMenu.Menu);
			});
		}
		if (isTimeout) {
			return;
		}

        // Read once per frame. A null or empty value means there is nothing to handle this frame.
        string status = Online.Recv;
		bool auto = false;
		if (status != string.Empty && status != null) {
            Debug.LogError(" 看東西 ：" + status);
            Player player;
			JSONNode data = JSON.Parse(status);
			switch (data["type"].Value) {
			// Both login failures close the overlay and re-check the stored token if the pool
			// holds a player. The popup's confirm action then disconnects and returns to the menu.
			case "login_without_token":
			case "login_fail":
				if (PopupSystem.isLoading()) {
					PopupSystem.LoadingDisable();
				}
				if (PlayerInfoPool.playerAmount > 0) {
					Log.Show("Token fail...");
					PlayerInfoCtrl.CheckTokenVaild(PlayerInfoPool.tokens[0]);
				}

				PopupSystem.DisplayHintMessage(ScriptLocalization.Get("OnlineMenu_UpdateVersion"), delegate {
					Online.Disconnect();
					Game.LoadLevel(SceneMenu.Menu);
				});
				break;
			case "login_success":
				if (isLoading) {
					isLoading = false;
					PopupSystem.LoadingDisable();
				}
				break;
			// A full roster snapshot: the player and message buffers are cleared and the page
			// reset before every player is re-added.
			case "list":
				if (isLoading) {
					isLoading = false;
					PopupSystem.LoadingDisable();
				}

				OnlinePlayer.Clear();
				OnlineMessage.ClearRecv();
				page = 0;
				if (data.Count > 0 && data["players"].Count > 0) {
					for (int i = 0; i < data["players"].Count; i++) {
						// TryParse leaves auto false when the field is missing or not a boolean.
						bool.TryParse(data["players"][i]["auto"].Value, out auto);
						player = OnlinePlayer.Add(
							data["players"][i]["id"].Value,
							data["players"][i]["nickname"].Value,
							data["players"][i]["member_id"].Value,
							data["players"][i]["logo"].Value,
							data["players"][i]["nation"].Value,
							auto,
							data["players"][i]["version"].Value,
							data["players"][i]["data"]["isHomeDarts"].Value,
							data["players"][i]["data"]["isSteelBoard"].Value
						);
						// Rank is read with Find using a key path. playerList is handed to the
						// rank coroutine along with the player.
						player.rank = (string)data["players"][i].Find("rank", "average");
						StartCoroutine(OnlinePlayer.Rank(player, playerList));
						// A behaviour value of "fgt" marks the player as already in a game.
						if (data["players"][i]["bhv"].Value == "fgt") {
                            player.inGame = true;
						}
					}
				}

				break;
			case "add":
				bool.TryParse(data["player"]["auto"].Value, out auto);
				// Any existing entry with the same id is removed first, so a re-announced player
				// replaces the old entry instead of appearing twice.
				if (OnlinePlayer.GetPlayer(data["player"]["id"].Value) != null) {
					OnlinePlayer.Remove(data["player"]["id"].Value);
				}
				player = OnlinePlayer.Add(
					data["player"]["id"].Value,
					data["player"]["nickname"].Value,
					data["player"]["member_id"].Value,
					data["player"]["logo"].Value,
					data["player"]["nation"].Value,
					auto,
					data["player"]["version"].Value,
					data["player"]["data"]["isHomeDarts"].Value,
					data["player"]["data"]["isSteelBoard"].Value
				);
				player.rank = (string)data["player"].Find("rank", "average");
				StartCoroutine(OnlinePlayer.Rank(player, playerList));
				break;
			// Marks both listed participants as in-game and refreshes the visible page.
			case "game_init":
                OnlinePlayer.GetPlayer((string)data["players"][0]["id"]).inGame = true;
				OnlinePlayer.GetPlayer((string)data["players"][1]["id"]).inGame = true;
				playerList();
				break;
			case "remove":
				OnlinePlayer.Remove(data["id"].Value);
				playerList();
				break;
			case "invite":
				// Invites are handled only in the Welcome state. In any other state they are
				// refused straight away through Online.Response.
				if (Online.State == OnlineState.Welcome) {
					scene = SceneManager.GetActiveScene();
					// An auto-decline applies after an earlier cancel in a game scene when the
					// current scene is not "OnlineMenu", and in league mode.
					if (InviteCancelCount > 0 && scene.name != "OnlineMenu") {
						inviteNo();
					}else if (Game.IsLeague) {
						inviteNo();
					}else {
						Online.State = OnlineState.Inviting;
                        // The whole game_type string is parsed first. A five-character code is
                        // re-decoded below and overwrites this value.
                        OnlinePlayer.GameType = (GameType)int.Parse(data["game_type"].Value);

                        Debug.Log(data["game_type"].Value.Length);

                        saveObj = data["game_type"].Value;

                        OnlinePlayer.OpponentPlayer = OnlinePlayer.GetPlayer(data["id"].Value);
                        print("<size=25><color=blue>" + OnlinePlayer.OpponentPlayer.memberId + "</color></size>");
						string typeText = ScriptLocalization.Get("OnlineMenu_TxtInvite",false) + " ";
						if (OnlinePlayer.GameType == GameType.COUNT_UP) {
							typeText = typeText + "Count Up";
						} else if ((saveObj.Length == 5)||(OnlinePlayer.GameType == GameType.OI_501)) {
							// For a five-character code, characters 3 and 4 choose the in and out
							// rules and go into OISystem. For example, digits "1" and "3" give
							// "Double In" and "Master Out". The first three characters decide
							// between 501 and 701.
							if (saveObj.Length == 5)
                            {
                                switch (saveObj.Substring(3, 1))
                                {
                                    case "0":
                                        OIInText = "Open In";
                                        break;
                                    case "1":
                                        OIInText = "Double In";
                                        break;
                                    case "2":
                                        OIInText = "Triple In";
                                        break;
                                    case "3":
                                        OIInText = "Master In";
                                        break;
                                }
                                switch (saveObj.Substring(4, 1))
                                {
                                    case "0":
                                        OIOutText = "Open Out";
                                        break;
                                    case "1":
                                        OIOutText = "Double Out";
                                        break;
                                    case "2":
                                        OIOutText = "Triple Out";
                                        break;
                                    case "3":
                                        OIOutText = "Master Out";
                                        break;
                                }

                                int openGameType = int.Parse(saveObj.Substring(0, 3));

                                int.TryParse(saveObj.Substring(3, 1), out OISystem.OISetIn);
                                int.TryParse(saveObj.Substring(4, 1), out OISystem.OISetOut);

                                // Any three-digit type other than OI_501 is treated as OI_701.
                                if (openGameType == (int)GameType.OI_501){
                                    OnlinePlayer.GameType = GameType.OI_501;
                                    typeText = typeText + OIInText + " " + OIOutText + " 501";
                                } else {
                                    OnlinePlayer.GameType = GameType.OI_701;
                                    typeText = typeText + OIInText + " " + OIOutText + " 701";
                                }
                            } else {
                                // A plain OI_501 code has no rule digits, so both rule settings
                                // reset to 0.
                                typeText = typeText + "501";
                                OISystem.OISetIn = 0;
								OISystem.OISetOut = 0;
                            }
                        } else if (OnlinePlayer.GameType == GameType.CRICKET_A) {
							typeText = typeText + "Cricket";
						} else if (OnlinePlayer.GameType == GameType.SNIPER_A) {
							typeText = typeText + "Sniper";
						}else if (OnlinePlayer.GameType == GameType.TIC_TAC_TOE_A) {
							typeText = typeText + "TicTacToe";
						}
						// Enter and Right decline, Left accepts, and Up and Down do nothing.
						// inviteYes, inviteNo and cancel_invite each unhook the same five
						// handlers.
						Message.Enter += inviteNo;
						Message.Left += inviteYes;
						Message.Right += inviteNo;
						Message.Up += inviteKeyNull;
						Message.Down += inviteKeyNull;
						YesNoMessageOnline.AddEvent(inviteYes, inviteNo);
                        
						// An empty stake string means no stake. The flag and match_id fields go
						// through int.Parse, which throws if they are missing.
						string player_vpoint_bet = data["vpoint_bet"].Value;
						int isSteelBoard = int.Parse(data["isSteelBoard"].Value);
						int isHomeDart = int.Parse(data["isHomeDarts"].Value);
                        OnlineGambling_idValue = int.Parse(data["match_id"].Value);

                        OnlinePlayerStakeVpoint_bet = (player_vpoint_bet != string.Empty ) ?
                            (int.Parse(player_vpoint_bet)) : 0;

						Debug.LogError(" vpoint_bet :" + data["vpoint_bet"].Value);
                        Debug.LogError("OnlinePlayerStakeVpoint_bet :" + OnlinePlayerStakeVpoint_bet);

                        // Maps the flags to the dialog's labels: 1 gives "H" and anything else
                        // "C"; 0 gives "J01" and anything else "J02".
                        YesNoMessageOnline.isHomeDart((isHomeDart == 1) ?("H") : ("C"));
						YesNoMessageOnline.SteelBoard((isSteelBoard == 0)?("J01"):("J02"));

						// Invites without a stake show only the game and the rating. Staked
						// invites add a highlighted line with the amount.
						if (player_vpoint_bet == string.Empty || player_vpoint_bet == "0") {

							YesNoMessageOnline.SetText(
								OnlinePlayer.OpponentPlayer.name,
								typeText + "\n" + ScriptLocalization.Get("VS_TxtRating") + OnlinePlayer.OpponentPlayer.rank,
								ScriptLocalization.Get("OnlineMenu_TxtConfirm",false),
								ScriptLocalization.Get("OnlineMenu_TxtCancel",false)
							);
						} else {

							YesNoMessageOnline.SetText(
								OnlinePlayer.OpponentPlayer.name,
								typeText + "\n" + ScriptLocalization.Get("VS_TxtRating") + OnlinePlayer.OpponentPlayer.rank + "\n<b><color=#F7FF6DFF>" + ScriptLocalization.Get("Gambling_gamble") + player_vpoint_bet + ScriptLocalization.Get("Gambling_VPoint") + "</color></b>",
								ScriptLocalization.Get("OnlineMenu_TxtConfirm", false),
								ScriptLocalization.Get("OnlineMenu_TxtCancel", false)
							);
						}

                        
                        YesNoMessageOnline.Enable();
                        // Declines automatically after the configured delay. inviteNo,
                        // cancel_invite and game_start cancel this pending call.
                        Invoke("inviteNo", GlobalData.ONLINEGAME_CANCEL_INVITE_TIME);
						Game.PlayAudio(AudioName.Common_01);
					}
				}else{
					Online.Response(data["id"].Value, data["game_type"].Value, "false");
				}
				break;
			// The dialog and the pending timeout are always cleared. State and key hooks are reset
			// only when this client is inviting and the id matches the current opponent.
			case "cancel_invite":
                
                YesNoMessageOnline.Disable();
				if (IsInvoking("inviteNo")) {
					CancelInvoke("inviteNo");
				}
				if (Online.State == OnlineState.Inviting && OnlinePlayer.OpponentPlayer.id == data["id"].Value) {
					Online.State = OnlineState.Welcome;
					Game.PlayAudio(AudioName.Common_01);
					OnlinePlayer.OpponentPlayer = null;
					Message.Enter -= inviteNo;
					Message.Left -= inviteYes;
					Message.Right -= inviteNo;
					Message.Up -= inviteKeyNull;
					Message.Down -= inviteKeyNull;
				}
				break;
			case "refuse":
				// Only the inviting side (Starting) reacts. It shows the second child of
				// MessageObject with a "declined" text, hides that panel's fourth child and
				// relabels the right button.
				if (Online.State == OnlineState.Starting) {
					Online.State = OnlineState.Welcome;
					GameObject.Find("/MessageObject/").transform.GetChild(1).gameObject.SetActive(true);
					GameObject.Find("/MessageObject/MessageGame/Main/Text").GetComponent<TextMesh>().text = OnlinePlayer.SelectedPlayer.name + ScriptLocalization.Get("OnlineMenu_TxtDeclined",false);
					GameObject.Find("/MessageObject/").transform.GetChild(1).GetChild(3).gameObject.SetActive(false);
					GameObject.Find("/MessageObject/MessageGame/RightButton/Text").GetComponent<TextMesh>().text = ScriptLocalization.Get("OnlineMenu_TxtConfirm",false);
					Game.PlayAudio(AudioName.Common_01);
				}
				break;
			case "game_start":
				CancelInvoke("inviteNo");

                // The stake chosen in onlineOISetting marks the match as a gambling match.
                if (onlineOISetting.StakeVpoint_bet > 0){
					isGambling = true;
                }

                // Only the inviter builds the game here, with isIAmInvited false. The invitee
                // builds it in inviteYes or in OnlineGambling.
                if (Online.State == OnlineState.Starting) {
					GameObject.Find("/MessageObject/").transform.GetChild(1).gameObject.SetActive(false);

					Online.State = OnlineState.Game;
					CreateOnlineGame(OnlinePlayer.GameType, false);
				}
				break;
			case "round_start":
                break;
			case "round_end":
				// Writes a fixed code into the same slot that "hit" fills with an area number.
				OnlineMessage.Recv = 0x57;
				break;
			case "hit":
				OnlineMessage.Recv = int.Parse(data["area"].Value);
				break;
			case "game_over":
				// The early return simply ends this frame's handling.
				if ( Online.isAroundEnd ){
					return;
				}

                if (Online.State == OnlineState.Game && SceneMenu.IsInGame()) {
					// Cancels every pending Invoke on this component and lets the robot take over
					// the opponent's turns.
					CancelInvoke();
					print ("<color=red><size=25>對方玩家離開</size></color>");
					print ("開啟機器人");
					Game.Online_Robot = true;
				}
				break;
			case "talk":
				OnlineConversationsSystem.instance.ReceiveOnlineConversations(int.Parse(data["number"].Value));
					break;
			default:
				Log.Show("# Unknown Online msg type " );
                break;
			}
		}
	}
	
	/// <summary>
	/// Only works when /playerset/list exists. Its first seven children are hidden, then the
	/// current page of up to seven players is filled in.
	/// </summary>
	public void playerList () {
		if (GameObject.Find("/playerset/list")) {
			GameObject.Find("/playerset/list").transform.GetChild(0).gameObject.SetActive(false);
			GameObject.Find("/playerset/list").transform.GetChild(1).gameObject.SetActive(false);
			GameObject.Find("/playerset/list").transform.GetChild(2).gameObject.SetActive(false);
			GameObject.Find("/playerset/list").transform.GetChild(3).gameObject.SetActive(false);
			GameObject.Find("/playerset/list").transform.GetChild(4).gameObject.SetActive(false);
			GameObject.Find("/playerset/list").transform.GetChild(5).gameObject.SetActive(false);
			GameObject.Find("/playerset/list").transform.GetChild(6).gameObject.SetActive(false);

			List<Player> players = OnlinePlayer.List();
			if (players.Count > 0) {
				// A page past the end is recomputed from onlineMenuKey's selected index. For
				// example, 7 players with page 1 gives 7 <= 7, so an index of 3 leads to page 0.
				if (players.Count <= (page * 7)) {
					page = Mathf.FloorToInt(onlineMenuKey.instance.GetplayersKey() / 7);
				}
				// Shows the rest of the list, capped at seven. For example, 10 players on page 1
				// show 10 - 7 = 3 entries, indices 7 to 9.
				int amount = (players.Count - (page * 7) >= 7) ? 7 : players.Count - (page * 7);
				players = players.GetRange(page * 7, amount);
				for (int i = 0; i < amount; i++) {
					GameObject.Find("/uiControler").GetComponent<uiControl>().setShowPlayer(i, players[i]);
				}

				onlineMenuKey.instance.SeleceFirstOnlinePlayer();
			} else {
				page = 0;
			}
		}
	}

	/// <summary>
	/// Sets up a two-player Game from the current OnlinePlayer.GameType. COUNT_UP and SNIPER_A play
	/// 8 rounds, the OI types and CRICKET_A 15, and TIC_TAC_TOE_A 12. When invited, the local user
	/// takes slot 0 and OpponentPlayer takes slot 1. Otherwise SelectedPlayer takes slot 0 and the
	/// local user slot 1.
	/// </summary>
	private void CreateOnlineGame (GameType type, bool isIAmInvited) {
		Game.Type = OnlinePlayer.GameType;
		Game.MaxPlayer = 2;
		Game.Player = new PlayerObject[2];

		if (OnlinePlayer.GameType == GameType.COUNT_UP) {
			Game.MaxRound = 8;
		}else if (OnlinePlayer.GameType == GameType.OI_501) {
			Game.MaxScore = 501;
			Game.MaxRound = 15;
		}else if (OnlinePlayer.GameType == GameType.OI_701) {
			Game.MaxScore = 701;
			Game.MaxRound = 15;
		}else if (OnlinePlayer.GameType == GameType.CRICKET_A) {
			Game.MaxRound = 15;
		}else if (OnlinePlayer.GameType == GameType.SNIPER_A) {
			Game.MaxRound = 8;
		}else if (OnlinePlayer.GameType == GameType.TIC_TAC_TOE_A) {
			Game.MaxRound = 12;
		}

		if (isIAmInvited) {
			Game.Player[0] = new PlayerObject(Game.MaxRound, PlayerType.User, PlayerInfoPool.GetInfo(0, "nickname"));
			Game.Player[1] = new PlayerObject(Game.MaxRound, PlayerType.Online, OnlinePlayer.OpponentPlayer.name);
			Game.Player[0].nation = PlayerInfoPool.GetInfo(0, "nation");
			Game.Player[1].nation = OnlinePlayer.OpponentPlayer.zone;
            // Letters and underscores are stripped before parsing, then the value is truncated.
            // For example, "A12.7" becomes "12.7" and then 12. A string with no digits left makes
            // float.Parse throw.
            Game.Player[0].rank = (int)float.Parse(System.Text.RegularExpressions.Regex.Replace(PlayerInfoPool.GetInfo(0, "rank", "average"), "[_a-zA-Z]", string.Empty));
			Game.Player[1].rank = (int)float.Parse(System.Text.RegularExpressions.Regex.Replace(OnlinePlayer.OpponentPlayer.rank, "[_a-zA-Z]", string.Empty));



			// The opponent's effects are fetched asynchronously, while the local player's are
			// parsed from pool JSON at once.
			SetOpponentFx(1, OnlinePlayer.OpponentPlayer.memberId);
			SetCustomFx(0, 0);

			Game.Player[0].SetPlayerCustom(PlayerInfoPool.playerCustomstr[0]);
			Game.Player[1].SetPlayerCustom(OnlinePlayer.OpponentPlayer.CustomBG);

			SetLocalPlayerCustomText(0);
			GetOnlinePlayerCustomText(OnlinePlayer.OpponentPlayer.memberId, 1);

			int value = 0;
			// Wrapped so that a missing balance path is logged instead of stopping game creation.
			// The value then stays 0.
			try {
				int.TryParse(PlayerInfoPool.playerInfos[0]["balance"]["pay.vch"].Value, out value);
			}
			catch (Exception e) {
				Debug.LogError(e.ToString());
			}

			Game.Player[0].token = PlayerInfoPool.tokens[0];
			Game.Player[0].vch = value;
			Game.Player[0].id = PlayerInfoPool.GetInfo(0, "member_id");

			Game.Player[0].token = PlayerInfoPool.tokens[0];
			Game.Player[1].id = OnlinePlayer.OpponentPlayer.memberId;
			Game.Player[1].token = PlayerInfoPool.tokens[0];

			// An empty logo falls back to a texture loaded from Resources.
			if (PlayerInfoPool.GetInfo(0, "logo") != string.Empty) {
				PhotoObject.Init(PlayerInfoPool.GetInfo(0, "logo"), Game.Player[0].photoMaterial);
			}else{
				Game.Player[0].photoMaterial.mainTexture = (Texture)Resources.Load("p5");
			}
			// The opponent's cached photo material is reused when present.
			if ((OnlinePlayer.OpponentPlayer.photoMaterial != null)) {
				Game.Player[1].photoMaterial = OnlinePlayer.OpponentPlayer.photoMaterial;
			}else{
				Game.Player[1].photoMaterial.mainTexture = (Texture)Resources.Load("p5");
			}
		}else{
			Game.Player[0] = new PlayerObject(Game.MaxRound, PlayerType.Online, OnlinePlayer.SelectedPlayer.name);
			Game.Player[1] = new PlayerObject(Game.MaxRound, PlayerType.User, PlayerInfoPool.GetInfo(0, "nickname"));
			Game.Player[0].rank = (int)float.Parse(System.Text.RegularExpressions.Regex.Replace(OnlinePlayer.SelectedPlayer.rank, "[_a-zA-Z]", string.Empty));
			Game.Player[1].rank = (int)float.Parse(System.Text.RegularExpressions.Regex.Replace(PlayerInfoPool.GetInfo(0, "rank", "average"), "[_a-zA-Z]", string.Empty));


			SetOpponentFx(0, OnlinePlayer.SelectedPlayer.memberId);
			SetCustomFx(1, 0);

			Game.Player[0].nation = OnlinePlayer.SelectedPlayer.zone;
			Game.Player[0].SetPlayerCustom(OnlinePlayer.SelectedPlayer.CustomBG);
			Game.Player[1].nation = PlayerInfoPool.GetInfo(0, "nation");
			Game.Player[1].SetPlayerCustom(PlayerInfoPool.playerCustomstr[0]);

			SetLocalPlayerCustomText(1);
			GetOnlinePlayerCustomText(OnlinePlayer.SelectedPlayer.memberId, 0);

			int value = 0;
			try{
				int.TryParse(PlayerInfoPool.playerInfos[0]["balance"]["pay.vch"].Value, out value);
			} catch (Exception e) {
				Debug.LogError(e.ToString());
			}
			Game.Player[1].token = PlayerInfoPool.tokens[0];
			Game.Player[1].vch = value;

			if (PlayerInfoPool.GetInfo(0, "logo") != string.Empty) {
				PhotoObject.Init(PlayerInfoPool.GetInfo(0, "logo"), Game.Player[1].photoMaterial);
			}else{
				Game.Player[1].photoMaterial.mainTexture = (Texture)Resources.Load("p5");
			}
			Game.Player[0].photoMaterial = OnlinePlayer.SelectedPlayer.photoMaterial;
		}

		// The scene load is deferred so that pending custom-text data can finish first.
		StartCoroutine(WaitToLoadLevel());
		
	}
	/// <summary>
	/// Parses the stored effect JSON for one pool entry. The prefix of each "used" item's type
	/// picks which PlayerObject setter receives it, and items matching no prefix are ignored.
	/// Nothing happens when parsing yields null.
	/// </summary>
	void SetCustomFx(int p_playernum, int p_playerInfoOrder)
	{
		JSONNode fxList = JSON.Parse(PlayerInfoPool.customEffectJson[p_playerInfoOrder]);
		if (fxList != null)
		{
			for (int i = 0; i < fxList["used"].Count; i++)
			{
				string myType = (string)fxList["used"][i]["type"];
				if (myType.StartsWith("fx_.vid"))
					Game.Player[p_playernum].SetSpecialEffects(fxList["used"][i]["target"], fxList["used"][i]["type"], fxList["used"][i]["fx"], fxList["used"][i]["addtion"]);
				else if (myType.StartsWith("fx_.wav"))
					Game.Player[p_playernum].SetSoundEffect(fxList["used"][i]["target"], fxList["used"][i]["type"], fxList["used"][i]["fx"], fxList["used"][i]["addtion"]);
				else if (myType.StartsWith("fx_.hit"))
					Game.Player[p_playernum].SetHitEffect(fxList["used"][i]["target"], fxList["used"][i]["type"], fxList["used"][i]["fx"], fxList["used"][i]["addtion"]);
				else if (myType.StartsWith("fx_.plb"))
					Game.Player[p_playernum].SetPlayerFrame(fxList["used"][i]["target"], fxList["used"][i]["type"], fxList["used"][i]["fx"],fxList["used"][i]["addtion"]);
			}
		}
	}
	void SetOpponentFx(int p_playernum, string member)
	{
		StartCoroutine(GetOpponentPlayerFx(p_playernum, member));
	}

	/// <summary>
	/// Polls API.GetOpponentFx every 0.2 seconds, with no attempt limit, until the reply is
	/// non-empty. It then applies the same prefix dispatch to the given slot. WaitToLoadLevel does
	/// not wait for this coroutine.
	/// </summary>
	private IEnumerator GetOpponentPlayerFx(int p_playernum, string member) {

		print("玩家Token : " + (string.IsNullOrEmpty(PlayerToken) ? string.Empty : "***"));

		string _res = null;

		while (string.IsNullOrEmpty(_res)){

			_res = API.GetOpponentFx(PlayerInfoPool.tokens[0], member);
			yield return new WaitForSeconds(0.2f);

		}

		print("<color=red><size=25>_res" + _res + " </size></color>");

		if (_res != null){

			JSONNode fxList = JSON.Parse(_res);

			for (int i = 0; i < fxList["used"].Count; i++)
			{

				print("!! " + (string)fxList["used"][i]["type"] + " , " + (string)fxList["used"][i]["target"]);

				string myType = (string)fxList["used"][i]["type"];
				if (myType.StartsWith("fx_.vid"))
					Game.Player[p_playernum].SetSpecialEffects(fxList["used"][i]["target"], fxList["used"][i]["type"], fxList["used"][i]["fx"], fxList["used"][i]["addtion"]);
				else if (myType.StartsWith("fx_.wav"))
					Game.Player[p_playernum].SetSoundEffect(fxList["used"][i]["target"], fxList["used"][i]["type"], fxList["used"][i]["fx"], fxList["used"][i]["addtion"]);
				else if (myType.StartsWith("fx_.hit"))
					Game.Player[p_playernum].SetHitEffect(fxList["used"][i]["target"], fxList["used"][i]["type"], fxList["used"][i]["fx"], fxList["used"][i]["addtion"]);
				else if (myType.StartsWith("fx_.plb"))
					Game.Player[p_playernum].SetPlayerFrame(fxList["used"][i]["target"], fxList["used"][i]["type"], fxList["used"][i]["fx"], fxList["used"][i]["addtion"]);
			}

		}else{
			print("<color=red><size=25>_res 沒有抓到資料 </size></color>");
		}

		yield return null;
	}

	private void inviteKeyNull () {
	}
	/// <summary>
	/// Coins come first: any shortfall from CheckMoney shows a hint and declines. A staked invite
	/// needs PlayerVpoint of at least the stake; for example, a stake of 50 against a balance of 30
	/// declines. Otherwise the invite's match id is stored and a deposit request sent, and
	/// OnlineGambling's reply finishes the acceptance. An unstaked invite answers "true" and builds
	/// the game directly.
	/// </summary>
	private void inviteYes () {
		Game.PlayAudio(AudioName.Common_01);

		int needMoney = CheckMoney(OnlinePlayer.GameType);

		if (needMoney>0) {
			PopupSystem.DisplayHintMessage("Please insert " + needMoney +"coin(s) to continue",null);
			inviteNo();
			return;
		}

		YesNoMessageOnline.Disable();

        if (OnlinePlayerStakeVpoint_bet > 0) {
            if (PlayerVpoint < OnlinePlayerStakeVpoint_bet) {
                PopupSystem.DisplayHintMessage(ScriptLocalization.Get("Gambling_PlayerNotEnoughVcoin"), null);
                Debug.LogError(" you id :" + OnlinePlayer.OpponentPlayer.memberId);
                Debug.LogError(" id :" + Game.Player[0].id);

                inviteNo();
                return;
            }

            OnlineGambling_id = OnlineGambling_idValue;
            DepositOnlineGambling();
        } else {
            if (OnlinePlayer.OpponentPlayer != null) {
                Online.State = OnlineState.Game;
                Online.Response(OnlinePlayer.OpponentPlayer.id, ((int)OnlinePlayer.GameType).ToString(), "true");

                CreateOnlineGame(OnlinePlayer.GameType, true);
            }
        }

		// Reached after both the staked and the unstaked paths, so the dialog keys stop reacting
		// once the invite is answered.
		Message.Enter -= inviteNo;
		Message.Left -= inviteYes;
		Message.Right -= inviteNo;
		Message.Up -= inviteKeyNull;
		Message.Down -= inviteKeyNull;
    }

    public void InviteOnlineGambling() {
        // The request body is built by concatenating the stake and the hex-decoded token. The
        // reply is handled in OnlineGambling's match_id branch.
        string _res = "{\"type\":\"invite\",\"vpoint_bet\":" + onlineOISetting.StakeVpoint_bet + ",\"token\":\"" + PlayerInfoPool.tokens[0].HexToASCII() + "\"}";
        StartCoroutine(OnlineGambling(_res));

    }

    public void DepositOnlineGambling() {
        // Set before the request, so OnlineGambling's reply is read as an active gambling match.
        isGambling = true;
        string _res = "{\"type\":\"deposit\",\"match_id\":" + OnlineGambling_id + ",\"token\":\"" + PlayerInfoPool.tokens[0].HexToASCII() + "\" }";
        StartCoroutine(OnlineGambling(_res));
    }


    public void SettlementOnlineGambling() {
        // Cleared first, so a later reply falls into OnlineGambling's "already settled" branch.
        // The local member id is placed unquoted in the winner field.
        isGambling = false;
        string _res = "{\"type\":\"settlement\",\"match_id\":" + OnlineGambling_id + ",\"token\":\"" + PlayerInfoPool.tokens[0].HexToASCII() + "\",\"winner\":" + PlayerInfoPool.GetInfo(0, "member_id") + " }";

        StartCoroutine(OnlineGambling(_res));
    }

    /// <summary>
    /// Polls every 0.2 seconds, with no limit, until the reply is non-null. The branches are tried
    /// in order: an error hides onlineOISetting's mask; a match_id with a configured stake stores
    /// the id and continues the outgoing invitation; a configured stake without an active gamble
    /// only logs; anything else accepts the pending invite as invitee.
    /// </summary>
    private IEnumerator OnlineGambling(string JsonData) {
        string jsonTxt = null;

        while (jsonTxt == null) {


            jsonTxt = API.OnlineGambling(JsonData);

            yield return new WaitForSeconds(0.2f);
        }

        JSONNode jsonData = JSON.Parse(jsonTxt);

        if (!string.IsNullOrEmpty((string)jsonData["error"])) {
            Debug.Log(" 1V1對賭訊息 :" + (string)jsonData["error"]);
            onlineOISetting.instance.blackMask.gameObject.SetActive(false);
        } else if (!string.IsNullOrEmpty((string)jsonData["data"]["match_id"]) && onlineOISetting.StakeVpoint_bet > 0) {

            if (!(string.IsNullOrEmpty(jsonData["data"]["match_id"].ToString()))) {
                // int.Parse throws on a non-numeric match_id, ending the coroutine before the
                // invitation step.
                OnlineGambling_id = int.Parse(jsonData["data"]["match_id"]);
                onlineOISetting.instance.OnlineInvitation();
            }

        } else if (onlineOISetting.StakeVpoint_bet > 0 && !isGambling) {
            Debug.LogError(" 已經是結算了喔 !!");
        } else {
            if (OnlinePlayer.OpponentPlayer != null) {

                // Copies the incoming invite's stake into the shared setting before the game is
                // built.
                onlineOISetting.StakeVpoint_bet = OnlinePlayerStakeVpoint_bet;

                Online.State = OnlineState.Game;
                Online.Response(OnlinePlayer.OpponentPlayer.id, ((int)OnlinePlayer.GameType).ToString(), "true");

                CreateOnlineGame(OnlinePlayer.GameType, true);
            }
        }


    }

	/// <summary>
	/// Can be called by a key, by the timed Invoke, or from inviteYes. The state picks the cleanup:
	/// Starting withdraws the sent invite, Inviting refuses the received one and clears the
	/// opponent, and Quickstart clears the selection. Every path ends in Welcome with the dialog
	/// hidden.
	/// </summary>
	private void inviteNo () {
        if (IsInvoking("inviteNo")) {
			CancelInvoke("inviteNo");
		}
		
		scene = SceneManager.GetActiveScene();

		Game.PlayAudio(AudioName.Common_02);
		if (Online.State == OnlineState.Starting) {
			if (OnlinePlayer.SelectedPlayer != null) {
				Online.CancleInvite(OnlinePlayer.SelectedPlayer.id);
			}
		}else if (Online.State == OnlineState.Inviting) {
			Online.Response(OnlinePlayer.OpponentPlayer.id, ((int)OnlinePlayer.GameType).ToString(), "false");
			OnlinePlayer.OpponentPlayer = null;
		}else if (Online.State == OnlineState.Quickstart) {
			OnlinePlayer.SelectedPlayer = null;
		}
		Online.State = OnlineState.Welcome;

        YesNoMessageOnline.Disable();

        // Removing a handler that is not subscribed has no effect, so this is safe to repeat on
        // every path.
        Message.Enter -= inviteNo;
		Message.Left -= inviteYes;
		Message.Right -= inviteNo;
		Message.Up -= inviteKeyNull;
		Message.Down -= inviteKeyNull;
		
		// Only these four scene names count toward the auto-decline counter.
		if (scene.name == "OI" || scene.name == "Cricket" || scene.name == "CountUp" || scene.name == "GameManager_resource") {
			InviteCancelCount++;
		}
	}
	/// <summary>
	/// Copies the nine custom call-out texts from pool slot 0's "text" entries into the given
	/// player slot.
	/// </summary>
	void SetLocalPlayerCustomText(int p_Player)
	{
		Game.Player[p_Player].customText.bull = PlayerInfoPool.GetInfo(0,"text","bull");
		Game.Player[p_Player].customText.Dbull = PlayerInfoPool.GetInfo(0,"text","double_bull");
		Game.Player[p_Player].customText.lowTon = PlayerInfoPool.GetInfo(0,"text","low_ton");
		Game.Player[p_Player].customText.highTon = PlayerInfoPool.GetInfo(0,"text","high_ton");
		Game.Player[p_Player].customText.whiteHorse = PlayerInfoPool.GetInfo(0, "text", "white_horse");
		Game.Player[p_Player].customText.hatTrick = PlayerInfoPool.GetInfo(0, "text", "hat_trick");
		Game.Player[p_Player].customText.ton80 = PlayerInfoPool.GetInfo(0, "text", "ton80");
		Game.Player[p_Player].customText.threeInTheBlack = PlayerInfoPool.GetInfo(0, "text", "three_in_the_black");
		Game.Player[p_Player].customText.threeInABed = PlayerInfoPool.GetInfo(0, "text", "three_in_a_bed");
	}
	/// <summary>
	/// Fills the same nine call-out texts from the "text" object of a JSON reply.
	/// </summary>
	void SetOnlinePlayerCustomText(int p_Player, string p_WWWText)
	{
		JSONNode js = JSON.Parse(p_WWWText);
		Game.Player[p_Player].customText.bull = js["text"]["bull"].Value.ToString();
		Game.Player[p_Player].customText.Dbull = js["text"]["double_bull"].Value.ToString();
		Game.Player[p_Player].customText.lowTon = js["text"]["low_ton"].Value.ToString();
		Game.Player[p_Player].customText.highTon = js["text"]["high_ton"].Value.ToString();
		Game.Player[p_Player].customText.whiteHorse = js["text"]["white_horse"].Value.ToString();
		Game.Player[p_Player].customText.hatTrick = js["text"]["hat_trick"].Value.ToString();
		Game.Player[p_Player].customText.ton80 = js["text"]["ton80"].Value.ToString();
		Game.Player[p_Player].customText.threeInTheBlack = js["text"]["three_in_the_black"].Value.ToString();
		Game.Player[p_Player].customText.threeInABed = js["text"]["three_in_a_bed"].Value.ToString();		
	}
	void GetOnlinePlayerCustomText(string p_memberid, int p_playerNumber)
	{
	}
	/// <summary>
	/// Holds isGettingOnlinePlayerData true while the request runs, so WaitToLoadLevel waits. The
	/// texts are applied only when the request reports no error.
	/// </summary>
	IEnumerator IE_GetOnlinePlayerCustomText(string p_memberid, int p_playerNumber) {
		
		isGettingOnlinePlayerData = true;

		WWW loginWWW = new WWW(ServerIpControl.CustomText_IP + "?memberid=" + p_memberid);
		yield return loginWWW;

		if (loginWWW.error == null) {
			SetOnlinePlayerCustomText(p_playerNumber, loginWWW.text);
		}

		isGettingOnlinePlayerData = false;
	}

	/// <summary>
	/// Waits 0.3 seconds and then for any pending custom-text request before loading. COUNT_UP,
	/// SNIPER_A and TIC_TAC_TOE_A load GameManager. The OI types load GameManager when
	/// DevelopMenu.NewOIGame is set and OI otherwise. CRICKET_A loads Cricket, and any other type
	/// loads nothing.
	/// </summary>
	private IEnumerator WaitToLoadLevel () {
		
		yield return new WaitForSeconds(.3f);

		while (isGettingOnlinePlayerData) {
			yield return new WaitForSeconds(.1f);
		}

		if (OnlinePlayer.GameType == GameType.COUNT_UP) {
			Game.LoadLevel(SceneMenu.GameManager);

		}else if (OnlinePlayer.GameType == GameType.OI_501) {
			if (DevelopMenu.NewOIGame) {
				Game.LoadLevel(SceneMenu.GameManager);
			} else {
				Game.LoadLevel(SceneMenu.OI);
			}
        }
        else if (OnlinePlayer.GameType == GameType.OI_701) {
            if (DevelopMenu.NewOIGame) {
                Game.LoadLevel(SceneMenu.GameManager);
            } else {
                Game.LoadLevel(SceneMenu.OI);
            }
        }else if (OnlinePlayer.GameType == GameType.CRICKET_A) {
			Game.LoadLevel(SceneMenu.Cricket);
		}else if (OnlinePlayer.GameType == GameType.SNIPER_A) {
			Game.LoadLevel(SceneMenu.GameManager);
		}else if (OnlinePlayer.GameType == GameType.TIC_TAC_TOE_A) {
			Game.LoadLevel(SceneMenu.GameManager);
		}
	}

    /// <summary>
    /// Returns 0 outside business mode or in all-you-can-play mode. Otherwise, columns 1 and 2 of
    /// the price row give the token and V-point requirements. A shortfall is returned only when the
    /// token requirement exceeds both balances and the V-point requirement exceeds Money.Get(). For
    /// example, needs of 2 tokens and 10 V-points against balances 1, 0 and 4 return 6.
    /// </summary>
    public static int CheckMoney(GameType gametype) {

        //要用營業模式
        if (!Game.isBusiness) {
            return 0;
        }

        if (AllYouCanPlayManger.AllYouCanPlay_Mod) {
            return 0;
        }

        int needMoney = 0;
        //進遊戲前判斷是否有金錢要投入
        int vPoint = Money.Get();
        int needToken = 0;
        int needVPoint = 0;
        int tokenMoney = 0;
        int throwMoney = 0;

        if (gametype != GameType.NONE) {
            needToken = (int)(PriceForm.getMonry_int((int)gametype)[1]);
            needVPoint = (int)(PriceForm.getMonry_int((int)gametype)[2]);

            // Balances that fail to parse count as 0.
            int.TryParse(PlayerInfoPool.GetInfo(0, "balance", "pay.vch"), out tokenMoney);
            int.TryParse(PlayerInfoPool.GetInfo(0, "balance", "pay.gft"), out throwMoney);

            if (needToken > tokenMoney && needToken > throwMoney && needVPoint > vPoint) {
                needMoney = needVPoint - vPoint;
            }
        }
        return needMoney;
    }
}
