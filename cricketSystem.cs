/*
 * Runs one match of a Cricket-style darts game (standard, 200-limit, triple, random, Bob's 27,
 * cut-throat, medley) for one to four players, or for two teams made of indexes 0/2 and 1/3. Start
 * picks the seven target numbers, the round count, the layout and the handicaps. Update takes one
 * input code per frame from Message, OnlineMessage or a Robot, routes key codes to popups and
 * settings, and turns hit codes into marks and points on the current PlayerObject. updateWait
 * advances the turn, returnDart steps back one dart, and GameOver_wait, ShowWinner and
 * GameOverProcess rank players, upload results and leave the scene. All of them share
 * currentPlayer, currentRound, currentDart, lockInvoke and the game-over flags.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using I2.Loc;
using MileRia.Assets.Script.Init.Network;
using System.Text.RegularExpressions;

/// <summary>
/// Awake stores the running component in the static instance, so other objects can reach the
/// scene's state through cricketSystem.instance.
/// </summary>
public class cricketSystem : MonoBehaviour
{
	/// <summary>
	/// Assigned in Start from Game.Player, or from GamePK.Player in medley games. In team games,
	/// indexes 0 and 2 form one side and 1 and 3 the other, and every team check in this class
	/// relies on that pairing.
	/// </summary>
	public PlayerObject[] player;
	/// <summary>
	/// Index of the player throwing now. updateWait moves it forward and wraps it to 0 at the end
	/// of a round; returnDart moves it back.
	/// </summary>
	int currentPlayer;
	int currentRound;
	/// <summary>
	/// Dart within the turn, 0 to 2. Reaching 3 sets lockInvoke so further hits are ignored until
	/// updateWait starts the next turn.
	/// </summary>
	int currentDart;
	public static cricketSystem instance = null;
	private RobotHitTip robotHitTip;
	/// <summary>
	/// Robot aim chosen by GetRobotHitTarget: [0] is the multiplier (3, or 2 for bull) and [1] is
	/// the zone number. It is passed to robot.GetData when the throw happens.
	/// </summary>
	private int[] _robotAimTarget;

	//處理機器人瞄準節點
	private bool isRobotAim = false;

	public GameObject m_gametips;
	Cricket cricketView;
	/// <summary>
	/// The seven target numbers. An index here is the zone key used with getAdditional and
	/// setAdditional, and 25 is shown as "Bull". Start overwrites the array for each game type, and
	/// Bob's 27 may replace entries between rounds.
	/// </summary>
	int[] zone = new int[]{20,19,18,17,16,15,25};
	/// <summary>
	/// Per-round copies of zone for Bob's 27. Start resizes it to Game.MaxRound; returnDart and
	/// updateWait restore a round's numbers from here instead of drawing new ones.
	/// </summary>
	int[][] zoneBackup = new int[Game.MaxRound][];
	/// <summary>
	/// Index in zone of the number just hit, or -1 when the hit is not one of the seven targets. It
	/// is set to -1 again after each scored dart so the next lookup starts clean.
	/// </summary>
	int zoneKey = -1;
	/// <summary>
	/// Set to 1 when the throwing side has at least 3 marks on all seven zones and passes the lead
	/// check; -1 otherwise.
	/// </summary>
	int EndGame = -1;
	public GameObject[] scoreBar = new GameObject[8];
	public GameObject[] playerTag = new GameObject[4];
	int returnTimes = 0;
	/// <summary>
	/// Open (1) or dark (0) state of each zone as last sent to the LEDs. refreshzonelight compares
	/// against it and resends only on a change.
	/// </summary>
	int[] m_zonestu = new int[] {1,1,1,1,1,1,1};
	/// <summary>
	/// Per zone, 1 when the throwing side had 3 or more marks at the last LED refresh. Compared in
	/// the same way as m_zonestu.
	/// </summary>
	int[] m_zonestulight = new int[7];
	/// <summary>
	/// Raw zone number and multiplier per [player, round, dart]. updateFrame reads them to label
	/// darts that earned neither marks nor points. Start reallocates both arrays with Game.MaxRound
	/// rounds before any dart is stored.
	/// </summary>
	int[,,] hitZone = new int[4,40,3];
	int[,,] hitTime = new int[4,40,3];
	/// <summary>
	/// Time.time thresholds. Until blockMiss, a miss code (0) from an online player is dropped;
	/// until blockHit, hit codes 1 to 82 are dropped. This debounces repeated board signals.
	/// </summary>
	float blockMiss = 0.0f;
	float blockHit = 0.0f;
	/// <summary>
	/// Seconds of miss suppression applied after an OK press and after each turn change.
	/// </summary>
	const float blockZoneHitDelay = 3.2f;
	public OnlineConversationsSystem onlineConversationsSystem;
	public SoundRecord soundRecord;
	public GameObject photoObj;
	public GameObject playername;
	public DataPush _DataPush;
	/// <summary>
	/// Set once a charge has been attempted, so pay_money charges at most once per match.
	/// </summary>
	bool Money = false;
	/// <summary>
	/// First press of code 85 sets this and shows an exit prompt. A second 85 leaves the scene, and
	/// any other key clears it. leftKeyFlagweb does the same for keys read in the Offline_Player
	/// branch.
	/// </summary>
	bool leftKeyFlag = false;
	bool leftKeyFlagweb = false;
	/// <summary>
	/// m_gameoverflag is set by GameOver_wait and blocks scoring. m_gameendflag marks a win reached
	/// on the third dart that waits for the OK key before the game-over sequence starts.
	/// </summary>
	bool m_gameoverflag = false;
	bool m_gameendflag = false;
	/// <summary>
	/// True while a coin shortfall popup is open; Update returns early and discards input until
	/// rePaid clears it.
	/// </summary>
	bool lessMoneyFlag = false;
	bool firstHittedFlag = false;
	public Transform teamView;

	public float m_startdelaystarttime;
	private CalsatroRankData calsatroRankData;

	/// <summary>
	/// Teammate of each index: 0 pairs with 2, 1 with 3, and the reverse.
	/// </summary>
	int[] teamPlayer = new int[4]{2,3,0,1};
	/// <summary>
	/// Seconds after the third dart before the turn changes by itself; 0 turns this off. Online
	/// games take it from GlobalData, local games from the settings.
	/// </summary>
	int m_removedarttime;

	/// <summary>
	/// Online idle timing allows a different limit for the first idle period of a turn than for the
	/// later ones.
	/// </summary>
	bool isOnlineFirstIdle = true;
	/// <summary>
	/// Countdown in seconds before the robot may act. Update decreases it every frame, even on
	/// frames that return early.
	/// </summary>
	float tempRobotDeley = 3f;

	public GameObject WebCamLocal;
	
	public GameObject m_WinnerShow;
	public GameObject m_GameSetting;
	public GameObject m_GameSettingButton;
	public GameObject Bull_effect;
	public Texture[] winshowpic;

	public int m_autoexittime = -1;
	public bool m_ishandicap = true;

	public TeamUI[] PKTeamUI;
	
	[Serializable]
	public class TeamUI
	{
		public UnityEngine.UI.RawImage lightOn;
		public UnityEngine.UI.RawImage lightOff;
	}
	public GameEvent Hitsocre_Event;
	[SerializeField]
	private GameEvent OnRightClickEvent;
	/// <summary>
	/// Payload of the last hit for Hitsocre_Event: multiplier, zone number, player index and raw
	/// code.
	/// </summary>
	object hit_dart_info;

	float onlineIdleTime;
	[SerializeField]
	private GameObject idleTimeLeftObj;
	[SerializeField]
	private UnityEngine.UI.Text idleTimeLeftText;

	private Robot robot;
	public GameObject robotEffect;
	public GameObject robotCameraTexture;

	private GameSettingDatas sdata;

	/// <summary>
	/// Raised from updateFrame for the dart just thrown when it earned marks or points, with the
	/// player index, zone number and marks.
	/// </summary>
	public delegate void HitEvent(int p_playerIndexm, int p_hitZone, int p_hitTimes);

	public HitEvent hitEvent;
	/// <summary>
	/// Runs before Start. Team mode is switched off when fewer than four players are set.
	/// </summary>
	void Awake()
	{
		//取得 AllYouCanPlay 開關
		isAllYouCanPlay = AllYouCanPlayManger.AllYouCanPlay_Mod;
		
		instance = this;
		Money = false;

		if(Game.IsTeam) {
			if(Game.MaxPlayer < 4) {
				Game.IsTeam = false;
			}else {
				teamViewShow();
			}
		}
		if(Game.Type == GameType.Cricket || Game.Type==GameType.Cricket_200) {
			// After this swap, the players that were at indexes 0 and 1 sit at 0 and 2, which the
			// rest of this class treats as one team; turns then alternate between the teams.
			if(Game.IsTeam && !Game.IsLeague) {// 2v2 (非聯賽狀況) 交換玩家2與玩家3
				PlayerObject object_t = Game.Player[1];// 暫存一個玩家
				Game.Player[1] = Game.Player[2];//玩家2為玩家3
				Game.Player[2] = object_t;// 玩家3為玩家2
			}
		}

		Debug.Log("awake");
	}

	private bool isAllYouCanPlay;
	[SerializeField]
	private GameObject allYouCamPlayTimeObj;
	[SerializeField]
	private UnityEngine.UI.Text allYouCanPlayTimeText;
	/// <summary>
	/// Formats the remaining all-you-can-play time as hh:mm:ss with two digits each, so 1 h 5 min 9
	/// s shows as "01:05:09".
	/// </summary>
	void ChangeAllYouCanPlayTime()
	{
		allYouCanPlayTimeText.text = string.Format("{0:D2}:{1:D2}:{2:D2}", AllYouCanPlayManger.nowhour, AllYouCanPlayManger.nowMin, AllYouCanPlayManger.nowSecond);
	}

	/// <summary>
	/// Called through Invoke 0.1 s after Start, so the camera frame is resized only once WebCamTest
	/// reports two cameras.
	/// </summary>
	void ChangeCameraFrame()
	{
		if (WebCamTest.instance.IsTwoCamera())
		{
			GameObject.Find("/UI/WebCamFrame").GetComponent<RectTransform>().sizeDelta = new Vector2(330, 530);
		}
	}

	/// <summary>
	/// Start runs in a set order: photos, settings, round count, target numbers, number display,
	/// clearing marks, layout, handicaps, first frame draw, then the timing settings. Later steps
	/// read values set by earlier ones, such as Game.MaxRound and the zone array.
	/// </summary>
	void Start()
	{
		//設定所有玩家的照片物件
		SetPlayerPhotoSprites();
	
		// PPD, MPR 顯示開關
		sdata = GameSettingDatas.GetInstance();
		// When ratings are hidden, the texts are made fully transparent rather than disabled, and
		// the round labels move into the freed space.
		if(!sdata.ShowPPDMPR){
			GameObject.Find("UI/CPlayerRating").GetComponent<Text>().color = new Color(0, 0, 0, 0); 	//Rating文字 
			GameObject.Find("UI/CPlayerMPR").GetComponent<Text>().color = new Color(0, 0, 0, 0); 		//MPR數字
			GameObject.Find("UI/CPlayerMPRTitle").GetComponent<Text>().color = new Color(0, 0, 0, 0); 	//MPR文字
			GameObject.Find("UI/CRoundTitle").GetComponent<RectTransform>().anchoredPosition = new Vector2( -774f, 232f);	//前回成績文字 往右移動 	
			GameObject.Find("UI/CRound").GetComponent<RectTransform>().anchoredPosition = new Vector2( -612f, 232f);		//前回成績數字 往右移動
			GameObject.Find("UI/TotalRound").GetComponent<RectTransform>().anchoredPosition = new Vector2( -538f, 232f); 	//第幾回合 往右移動
		}

		allYouCamPlayTimeObj.SetActive(false);

		calsatroRankData = new CalsatroRankData();
		calsatroRankData.init();

		if(Game.Type == GameType.MedleyBob || Game.Type == GameType.MedleyCricket)
		{
			// In the first medley round the per-game name list is recreated; each round then
			// writes its own slot, round n going to index n−1.
			if(GamePK.CynoNixPKGameNowRound == 1)
				GameOverType.roundGameNames = new string[7];
			GameOverType.roundGameNames[GamePK.CynoNixPKGameNowRound - 1] = "Cricket";
		}

		Debug.Log("start");
		cricketView = GameObject.Find("/view").GetComponent<Cricket>();
		if(Online.IsOnlineGame) {
			Destroy(GameObject.Find("/UI/settingBtn/ReturnBtn"));
			WebCamLocal.SetActive(true);
			GameObject.Find("/UI/WebCamFrame").GetComponent<RectTransform>().sizeDelta = new Vector2(330, 530);
		}
		Invoke("ChangeCameraFrame",0.1f);

		// Drops any input queued before the scene was ready.
		Message.ClearRecv();

		if (Game.Type == GameType.MedleyCricket || Game.Type== GameType.MedleyBob){
			player = GamePK.Player;
			Game.MaxRound = GameParams.GetInstance().GetGameRound(GamePK.Type);
		}else if (Game.IsLeague) {
			player = Game.Player;
			int _GameCountIdx = LeagueSystem.DATA.nowGameCount;
			int _GameLegIdx = LeagueSystem.DATA.nowGameLeg;
			int _MaxRound;
			// League legs may set their own round count. An empty value or one containing
			// "Default" falls back to the game default; otherwise the quotes are removed and the
			// rest is parsed, so "\"15\"" gives 15. Int32.Parse throws if anything other than
			// digits remains.
			if (String.IsNullOrEmpty(LeagueSystem.DATA.match_detail[_GameCountIdx].legs[_GameLegIdx].game_round)) {
				_MaxRound= GameParams.GetInstance().GetGameRound(Game.Type);
			}else if (LeagueSystem.DATA.match_detail[_GameCountIdx].legs[_GameLegIdx].game_round.Contains("Default")) {
				_MaxRound= GameParams.GetInstance().GetGameRound(Game.Type);
			}else {
				string _t=LeagueSystem.DATA.match_detail[_GameCountIdx].legs[_GameLegIdx].game_round;
				_t = Regex.Replace(_t, "\"", string.Empty); //去除引號
				_MaxRound=Int32.Parse(_t) ;
			}
			Game.MaxRound = _MaxRound; //聯賽回合數
		}else{
			player = Game.Player;
			Game.MaxRound = GameParams.GetInstance().GetGameRound(Game.Type);
			if (Online.IsOnlineGame) {
				Game.MaxRound = GameParams.GetInstance().GetGameRound(GameType.CricketOnline);
			}
		}
		// Per-round storage is sized only here, after Game.MaxRound is final, so it must come
		// after the branch above.
		hitZone = new int[4,Game.MaxRound,3];
		hitTime = new int[4,Game.MaxRound,3];
		zoneBackup = new int[Game.MaxRound][];

		switch(Game.Type) {
		case GameType.Cricket:
		case GameType.Cricket_200:
			zone[0] = 20; zone[1] = 19; zone[2] = 18; zone[3] = 17; zone[4] = 16; zone[5] = 15; zone[6] = 25;
			break;
		case GameType.TripleCricket:
			zone[0] = 6; zone[1] = 5; zone[2] = 4; zone[3] = 3; zone[4] = 2; zone[5] = 1; zone[6] = 25;
			break;
		// Random games draw seven distinct numbers from 1 to 21, turning 21 into 25 (bull).
		// Because the array was filled with -1 first, IndexOf rejects only numbers already drawn,
		// and the do-while repeats until a new one comes up.
		case GameType.Random:
			zone[0] = -1; zone[1] = -1; zone[2] = -1; zone[3] = -1; zone[4] = -1; zone[5] = -1; zone[6] = -1;
			for (int j = 0; j <= 6; j++) {
				int getrandom = -1;
				do {
					getrandom = UnityEngine.Random.Range(1,22);
					if(getrandom > 20)
					{
						getrandom = 25;
					}
				} while (Array.IndexOf(zone, getrandom) != -1);
				zone[j] = getrandom;
			}
			break;
		//Bob's 27
		case GameType.Bob_s27:
			//每一回合的亂數記錄
			for (int j = 0; j < zoneBackup.Length; j++) {
				zoneBackup[j] = new int[7];
				for(int k = 0; k <= 6; k++) {
					zoneBackup[j][k] = -1;
				}
			}
			//先取出亂數
			zone[0] = -1; zone[1] = -1; zone[2] = -1; zone[3] = -1; zone[4] = -1; zone[5] = -1; zone[6] = -1;
			// Bob's 27 draws the first round the same way as Random and stores it as round 0 in
			// zoneBackup.
			for (int k = 0; k <= 6; k++) {
				int getrandom = -1;
				do {
					getrandom = UnityEngine.Random.Range(1,22);
					if(getrandom > 20)
					{
						getrandom = 25;
					}
				} while (Array.IndexOf(zone, getrandom) != -1);
				zone[k] = getrandom;
				zoneBackup[0][k] = getrandom; //第一輪儲存
			}
			break;
		case GameType.Cricket_cutthroat:
			zone[0] = 20; zone[1] = 19; zone[2] = 18; zone[3] = 17; zone[4] = 16; zone[5] = 15; zone[6] = 25;
			break;
		}


		// 是否可設定差分
		if (((Game.Type == GameType.Cricket || Game.Type == GameType.Cricket_200) && Game.MaxPlayer > 1 && !Online.IsOnlineGame) || 
			((Game.Type == GameType.MedleyCricket || Game.Type== GameType.MedleyBob) && GamePK.Type == GameType.Cricket)) {
			// The handicap setting is offered only for local Cricket or Cricket_200 with more than
			// one player, or for a medley whose sub-game is Cricket.
			m_ishandicap = true;
		} else {
			m_ishandicap = false;
		}


		// For the Random type, a number stays "?" until some player has marks on it; every other
		// type shows its numbers at once. This reads marks before the loop below sets them to
		// zero.
		for (int j = 0; j <= 6; j++)
		{
			bool tFlag = false;
			for (int i = 0; i < Game.MaxPlayer; i++)
			{
				if (player[i].getAdditional(j) > 0)
				{
					tFlag = true;
					break;
				}
			}

			if (tFlag || Game.Type != GameType.Random) //未知數規則：有玩家命中後才呈現數字
			{
				if(zone[j] == 25)
				{
					cricketView.numberShow(j, "Bull");
				}
				else
				{
					cricketView.numberShow(j, zone[j].ToString());
				}
			}
			else
			{
				cricketView.numberShow(j, "?");
			}
		}
		// Sets additional slots 0 to 9 of every player to zero, so each match starts with no marks
		// and no extra points in slot 9.
		for (int i = 0; i < Game.MaxPlayer; i++) {
			for(int j = 0; j < 10; j++) {
				player[i].setAdditional(j, 0);
			}
		}
		//1v1 佈局
		if (Game.MaxPlayer == 1) {
			scoreBar[0].transform.position = scoreBar[1].transform.position;
			playerTag[0].transform.position = playerTag[1].transform.position;
		} else if (Game.MaxPlayer == 2) {
			scoreBar[0].transform.position = scoreBar[1].transform.position;
			playerTag[0].transform.position = playerTag[1].transform.position;
			scoreBar[1].transform.position = scoreBar[2].transform.position;
			playerTag[1].transform.position = playerTag[2].transform.position;
		}
		// Shows the name, empty lights and photo for each active player and hides the bars of
		// unused slots. A photo that cannot be made into a sprite is logged and skipped.
		for (int i = 0; i < 4; i++) {
			if(i < Game.MaxPlayer) {
				cricketView.playerShow(i, player[i].name, 0);
				for (int j = 0; j <= 6; j++) {
					cricketView.lightShow(i,j,-1);
				}

				try{
					GameObject.Find("/UI/Players/Player" + (i+1) + "/Image").GetComponent<Image>().sprite = Sprite.Create(Game.Player[i].photoMaterial.mainTexture as Texture2D, new Rect(0,0,Game.Player[i].photoMaterial.mainTexture.width,Game.Player[i].photoMaterial.mainTexture.height),new Vector2(0.5f,0.5f));
				}catch(Exception ex) {
					Log.Show(ex.Message);
				}
			}else {
				scoreBar[i].SetActive(false);
				playerTag[i].SetActive(false);
			}
		}
		// In team mode, score bars 1 and 2 trade places so that each team's bars sit together, and
		// the individual photos are hidden.
		if(Game.IsTeam) {
			cricketView.setLightBarShow(true,true,false,false);
			Vector3 temp = scoreBar[1].transform.position;
			scoreBar[1].transform.position = scoreBar[2].transform.position;
			scoreBar[2].transform.position = temp;
			playerTag[0].transform.position = playerTag[1].transform.position;
			playerTag[1].transform.position = playerTag[2].transform.position;
			GameObject.Find("/UI/Players/Player1/Image").SetActive(false);
			GameObject.Find("/UI/Players/Player2/Image").SetActive(false);
			GameObject.Find("/UI/Players/Player3/Image").SetActive(false);
			GameObject.Find("/UI/Players/Player4/Image").SetActive(false);
		}
		for (int i = 0; i < 3; i++) {
			cricketView.dartsOpen(i);
		}
		cricketView.setPlayerNum(Game.MaxPlayer);
		cricketView.MaxShow(Game.MaxRound);
		if(Game.Type == GameType.MedleyBob) {
			cricketView.gameTitle(GamePK.Type.ToString());
		}else {
			cricketView.gameTitle(Game.Type.ToString());
		}
		//安排背景
		CustomBGInit();
		//安排PPD差分
		AutoHandicapScoreInit();
		for (int i = 0; i < Game.MaxPlayer; i++) {
			if(Game.isAutoHandicapScore[i]) {
				GetAutoHandicapScore(i);
			}
		}
		if(Game.IsLeague) {
			for (int i = 0; i < Game.MaxPlayer; i++) {
				if(LeagueSystem.DATA.match_detail[LeagueSystem.DATA.nowGameCount].is_let_rating_score) {
					GetAutoHandicapScore(i);
				}
			}
		}

		// The first draw must follow the zone, handicap and layout setup so it shows the correct
		// numbers and totals.
		updateFrame();
		m_gametips.GetComponent<GameTips>().SetMaxRound(Game.MaxRound);
		m_gametips.GetComponent<GameTips>().ShowRoundPlayerTips(1, 0, player[0].name);
		ledctrl.setPlayer(1,true);
		refreshzonelight(1);
		m_startdelaystarttime = Time.time;
		Game.PlayAudio(AudioName.GTWait);

		autoExitReset();
		//連線對戰時使用連線設定，否則讀取設定值
		if(Online.IsOnlineGame) {
			m_removedarttime = GlobalData.OnlineGameRemoveDartTime;
		}else{
			if(sdata.DartTime>0)
			{
				m_removedarttime = sdata.DartTime;
			}
			else
			{
				m_removedarttime = 0;
			}
		}

		//2v2 要特別處理 UI 位置
		if(Game.IsTeam) {
			// The first medley round remembers who played first. If a later round starts with
			// someone else, the team light textures are swapped.
			if (GamePK.CynoNixPKGameNowRound == 1) {	//第一局記錄起來
				GamePK.ROUNDPLAYER_1_NAME = player[0].name;
			}
			ChangePlayerUIPosition();
			if(player[0].name != GamePK.ROUNDPLAYER_1_NAME) { //與第一局不是同一人時改變UI
				Change2v2UITexture();
			}
			teamViewControl();
		}
		onlineConversationsSystem.player = player;
		
		//自動差分
		for (int i = 0; i < Game.MaxPlayer; i++)
		{
			if (Game.isAutoHandicapScore[i])
			{
				if (GamePK.IsChanged) //UI位置有替換的狀態
				{
					if (Game.IsTeam)
					{
						int tP = 0;
						if (i == 0) { tP = 1; } else if (i == 1) { tP = 0; }
						else if (i == 2) { tP = 3; } else if (i == 3) { tP = 2; }
						m_GameSetting.GetComponent<CricketSetting>().onButtonHandicap(tP, true);
					}
					else
					{
						m_GameSetting.GetComponent<CricketSetting>().onButtonHandicap((i + 1) % 2, true);
					}
				}
				else //無替換UI的就一般處理
				{
					m_GameSetting.GetComponent<CricketSetting>().onButtonHandicap(i, true);
				}
			}
		}
		
		//聯賽自動差分
		if (Game.IsLeague) {
			for (int i = 0; i < Game.MaxPlayer; i++) {
				if(LeagueSystem.DATA.match_detail[LeagueSystem.DATA.nowGameCount].is_let_rating_score) {
					if (LeagueSystem.s_isplayerchange)//依玩家選擇的位置差分
					{
						if (Game.IsTeam)
						{
							int tP = 0;
							if (i == 0) { tP = 1; } else if (i == 1) { tP = 0; }
							else if (i == 2) { tP = 3; } else if (i == 3) { tP = 2; }
							if (tP < 2)
							{
								m_GameSetting.GetComponent<CricketSetting>().onButtonHandicap(tP, true);
							}
						}
						else
						{
							m_GameSetting.GetComponent<CricketSetting>().onButtonHandicap((i + 1) % 2, true);
						}
					}
					else
					{
						if (Game.IsTeam)
						{
							if ( i < 2)
							{
								m_GameSetting.GetComponent<CricketSetting>().onButtonHandicap(i, true);
							}
						}
						else
						{
							m_GameSetting.GetComponent<CricketSetting>().onButtonHandicap(i, true);
						}
					}
				}
			}
		}
		
		// The back-office automatic handicap setting applies handicaps to every player, or to the
		// first two indexes in team games.
		if (sdata.AutoICAP) //後台設定自動差分
		{
			for(int i = 0; i < Game.MaxPlayer; i++)
			{

				if (Game.IsTeam)
				{
					if (i < 2)
					{
						m_GameSetting.GetComponent<CricketSetting>().onButtonHandicap(i, true);
					}
				}
				else
				{
					m_GameSetting.GetComponent<CricketSetting>().onButtonHandicap(i, true);
				}
			}
		}

		
		UnlockAllLock();
		
		// Moves the dart-fly effect by a fixed offset for this scene's layout.
		GameObject.Find("DartFlyEff").GetComponent<DartFly>().SetDartOffset(-220);
	}
	private Sprite[] playerPhotoSprites;
	
	/// <summary>
	/// 設定所有玩家的照片 Sprite
	/// </summary>
	private void  SetPlayerPhotoSprites()
	{
		playerPhotoSprites = new Sprite[Game.MaxPlayer];
		for(int i = 0; i < Game.MaxPlayer; i++)
		{
			try{
				playerPhotoSprites[i] = Sprite.Create(Game.Player[i].photoMaterial.mainTexture as Texture2D, new Rect(0, 0, Game.Player[i].photoMaterial.mainTexture.width, Game.Player[i].photoMaterial.mainTexture.height), new Vector2(0.5f, 0.5f));
				
			}catch
			{
				Texture2D tempTex = Resources.Load("p" + (4-i)) as Texture2D;
				playerPhotoSprites[i] = Sprite.Create(tempTex, new Rect(0, 0, tempTex.width, tempTex.height), new Vector2(0.5f, 0.5f));
			}
		}
	}
	
	// 解鎖所有區域
	void UnlockAllLock()
	{
		for(int j = 0; j < zone.Length; j++)
		{
			cricketView.ZoneTextUnLock(j);
		}
	}

	// 調整積分版畫面位置
	void ChangePlayerUIPosition() {
		
		for (int i = 0; i < 4; i++) {
			ChangePosition(scoreBar[i], scoreBar[i + 4]);
		}
	}

	void ChangePosition(GameObject p_formObj, GameObject p_toObj) {
		//關閉形態照
		p_formObj.transform.Find("Image").gameObject.SetActive(false);
		//關閉頭像相框
		p_formObj.transform.Find("Frame").gameObject.SetActive(false);
		
		//搬移玩家名稱物件到目標位置
		p_formObj.transform.Find("Name").position = p_toObj.transform.Find("Name").position;
		//分數物件隨之移動
		p_formObj.transform.Find("Score").position = p_toObj.transform.Find("Score").position;
	}

	/// <summary>
	/// Loads the alternate team light textures for when the first player differs from the one
	/// recorded in the first medley round.
	/// </summary>
	void Change2v2UITexture() {
		PKTeamUI[0].lightOn.texture = Resources.Load("Texture/UI/2V2/Team_Blue-Left_on") as Texture;
		PKTeamUI[0].lightOff.texture = Resources.Load("Texture/UI/2V2/Team_Blue-Left_off") as Texture;
		PKTeamUI[1].lightOn.texture = Resources.Load("Texture/UI/2V2/Team_Yellow-Right_on") as Texture;
		PKTeamUI[1].lightOff.texture = Resources.Load("Texture/UI/2V2/Team_Yellow-Right_off") as Texture;
	}

	/// <summary>
	/// When the device name equals a fixed string and today's date, built as year then zero-padded
	/// month and day so later days give larger integers, is past a fixed value, this returns true
	/// and Update does nothing for the rest of the scene.
	/// </summary>
	bool IslockGRANBoard(){
		if (Game.DeviceName == "鉄の棒") { //GRAN板
			DateTime value = DateTime.Now;
			string year = value.Year.ToString();//年
			string month  = value.Date.Month.ToString();//月
			string day = value.Date.Day.ToString();//日
			int year_month_day = Int32.Parse(year + ((Int32.Parse(month)).ToString()).PadLeft(2, '0') + ((Int32.Parse(day)).ToString()).PadLeft(2, '0'));
			if(year_month_day > 20170315){ //程式鎖日期
				return true;
			}
		}
		return false;
	}
	/// <summary>
	/// robot on bord animation
	/// </summary>
	IEnumerator IE_RobotShow()
	{
		//機器人登場音效
		robotEffect.SetActive(true);
		Game.PlayAudio(AudioName.RobotStart);
		robotCameraTexture.SetActive(true);
		yield return new WaitForSeconds(2.8f);
		robotEffect.SetActive(false);
	}

	/// <summary>
	/// Handles at most one input per frame. It returns early, discarding queued input, while the
	/// round tips play, while a coin shortfall is open and during START_DELAY after each turn
	/// change.
	/// </summary>
	void Update() {
		
		if(tempRobotDeley > 0) {
			tempRobotDeley -= Time.deltaTime;
		}
		if (IslockGRANBoard()) {
			return;
		}
		onlineConversationsSystem.currentPlayer = currentPlayer;

		if(m_gametips.GetComponent<GameTips>().IsRoundPlayerTipsPlaying() || lessMoneyFlag) {
			Message.ClearRecv();
			return;
		}
		if (currentDart < 3 && currentDart > -1) {
			cricketView.dartsWhirl(currentDart, true);
		}
		if (Time.time - m_startdelaystarttime < GameParams.START_DELAY) {
			Message.ClearRecv();
			return;
		}

		// Data −1 means no input this frame. GetScore gives [zone number, multiplier]; [1] is −1
		// when the code is not a hit, and [0] is 87 for the OK key.
		int Data = -1;
		int[] zonetarget = new int[2];

		switch(player[currentPlayer].type) {
		case PlayerType.Online_Player:
			Data = Message.Recv;
			// Online players' misses are dropped inside the blockMiss window, and always when
			// MissThreshold is 0; hits are dropped inside the blockHit window.
			if (Data == 0 && Time.time < blockMiss || (Data == 0 && sdata.MissThreshold == 0)) {
                Data = -1;
            }
			if (Data > 0 && Data <= 82 && Time.time < blockHit) {
				Data = -1;
			}
			
			//閒置等待時間
			if(Online.IsOnlineGame && player[currentPlayer].type==PlayerType.Online_Player){
				// Idle time grows every frame and is reset by a hit code (0 to 82) or by OK (87).
				onlineIdleTime += Time.deltaTime;
				//收到新的飛鏢 or OK 時歸零計時
				if(Data > -1 && Data < 83 || Data == 87) {
					idleTimeLeftObj.SetActive(false);
					isOnlineFirstIdle = true;
					onlineIdleTime = 0;
				}

				//第一次與後續的閒置時間不同
				float idleTimeTarget = 	isOnlineFirstIdle ? GlobalData.ONLINE_FISRT_IDLETIME : GlobalData.ONLINE_NOTFIRST_IDLETIME;

				//距離回合結束剩下的秒數
				float idleTimeLeft = idleTimeTarget - onlineIdleTime;

				#region 回合結束倒數通知
				// The countdown is shown once fewer than ONLINE_NOTFIRST_IDLETIME − 1 seconds
				// remain, and hidden below 0.5 s so it does not show "0".
				if(idleTimeLeft < GlobalData.ONLINE_NOTFIRST_IDLETIME - 1 && idleTimeLeft > 0.5f )
				{
					idleTimeLeftObj.SetActive(true);
					string tipsText = string.Format(I2.Loc.ScriptLocalization.Get("OnlineGame_IdleTip"), idleTimeLeft.ToString("#"));
					idleTimeLeftText.text = tipsText;
				}
				else
				{
					idleTimeLeftObj.SetActive(false);
				}
				#endregion
				
				// On timeout the turn ends as if OK were pressed: charge, cancel pending invokes,
				// advance the turn. Later idle periods then use the second limit.
				if(onlineIdleTime > idleTimeTarget) {
					
					//隱藏倒數鐘
					idleTimeLeftObj.SetActive(false);
					
					isOnlineFirstIdle = false;
					onlineIdleTime = 0;
					pay_money();
					CancelInvoke();
					updateWait();
					onlineConversationsSystem.showConversations = true;
				}
				// Dart codes are sent to the remote side only while lockInvoke is 0, so hits after
				// the third dart are not forwarded. Key codes 83 to 87 stay local.
				if(Data != -1 && Data != 83 && Data != 84 && Data != 85 && Data != 86 && Data != 87 && lockInvoke == 0) {
					Online.Hit(Data.ToString());
				}
			}
			// Any dart starts both debounce windows; a key code starts only the miss window.
			if (Data >= 0 && Data <= 82) {
				blockMiss = Time.time + GlobalData.BLOCK_MISS_DELAY_TIME;
				blockHit = Time.time + GlobalData.BLOCK_HIT_DELAY_TIME;
			}
			if (Data == 87 || Data == 86 || Data == 83 || Data == 84 || Data == 85) {
				blockMiss = Time.time + GlobalData.BLOCK_MISS_DELAY_TIME;
            }
			zonetarget = DataMap.GetScore(Data);
			break;
		case PlayerType.Offline_Player:
			// For this type, dart data comes from OnlineMessage and local keys from Message.Recv
			// as Data_3, which the branch below handles itself. The key switch further down sees
			// only Data.
			Data = OnlineMessage.Recv;
			// When the remote side becomes a robot, this player is turned into Online_Robot. A
			// staked match ends instead, with this player marked offline; otherwise the robot is
			// created once, with its entrance delay.
			if(Game.Online_Robot) {
				player[currentPlayer].type = PlayerType.Online_Robot;
				if(robot == null) {
					print("生成機器人");
					if(onlineOISetting.StakeVpoint_bet > 0) {
						player[currentPlayer].offLine = true;
						PopupSystem.DisplayHintMessage(ScriptLocalization.Get("VCrown_OnlineDisconnection"));
						StartCoroutine(GameOver_wait());
					}else {
						tempRobotDeley = 3f;
                        StartCoroutine(IE_RobotShow());
						robot = new GameObject().AddComponent<Robot>();
                    }
				}
			}
			zonetarget = DataMap.GetScore(Data);
			int Data_3= -1;
			Data_3 = Message.Recv;
			// Code 85 from the local keys needs two presses to leave, unless a chat or sound panel
			// is open and takes it. Any other key after the first press cancels the prompt.
			if(Data_3 == 85){
                if(leftKeyFlagweb) {
                    CancelInvoke();
                    PopupSystem.ClearPopup();
                    Game.PlayAudio(AudioName.Return);
                    GameObject.Find("/WebCamera").GetComponent<WebCamTest>().Stop();
                    WebCamLocal.GetComponent<LocalCamera>().Stop();
                    if(Online.IsOnlineGame)
					{
						Online.State = OnlineState.Online;
						Online.GameOver();
                        Game.LoadLevel(SceneMenu.Online);
					}
					else
					{
						Game.LoadLevel(SceneMenu.Menu);
					}
                }else if(onlineConversationsSystem.isOpen) {
                    onlineConversationsSystem.SendLeft();
                }else if(soundRecord.isOpen) {
                    soundRecord.SendLeft();
                }else {
                    leftKeyFlagweb = true;
                    Game.PlayAudio(AudioName.Return);
                    PopupSystem.DisplayHintMessage(ScriptLocalization.Get("ExitGame_TxtTips"));
                }
            }else if(Data_3 != -1 && leftKeyFlagweb) {
                leftKeyFlagweb = false;
                PopupSystem.ClearPopup();
            }else if(Data_3 == 86){ 
				if(soundRecord.isOpen) {
					soundRecord.SendRight();
				}else if(!onlineConversationsSystem.isTip) {
                    if(onlineConversationsSystem.isOpen) {
                        onlineConversationsSystem.SendRight();
                    }else {
                        OnRightClickEvent.Invoke(null);
                    }
                }
            }else if(Data_3 == 83) {
                if(onlineConversationsSystem.isOpen) {
                    onlineConversationsSystem.SendUp();
                }else if(soundRecord.isOpen) {
                    soundRecord.SendUp();
                }
            }else if(Data_3 == 84) {
                if(onlineConversationsSystem.isOpen) {
                    onlineConversationsSystem.SendDown();
                }else if(soundRecord.isOpen) {
                    soundRecord.SendDown();
                }
            }else if(Data_3 == 87) {
                if(onlineConversationsSystem.isOpen) {
                    onlineConversationsSystem.SendOk();
                }else if(soundRecord.isOpen) {
                    soundRecord.SendOk();
                }
            }
            break;
        case PlayerType.Robot:
		case PlayerType.Online_Robot:
			// Throw phase. It runs only after tempRobotDeley reaches 0 and a target was chosen.
			// Online the robot level is the player's rank, with 0 read as 12; offline it comes
			// from robotRank.
			if(tempRobotDeley <= 0 && isRobotAim) {
				int _RobotRank = 0;
				if(Online.IsOnlineGame) {
					if(player[currentPlayer].rank == 0)
					{
						_RobotRank = 12; //機器人最高等級
					}
					else
					{
						_RobotRank = player[currentPlayer].rank;
					}

					//如果斷線，就將其設為最後名次，其他玩家設為第一名
					if(PlayerObject._offLine)
					{
						player[currentPlayer].rank = Game.MaxPlayer - 1;
						for(int I = 0 ; I < Game.MaxPlayer ; I++)
						{
							if(I == currentPlayer)
								continue;
							player[I].rank = 0;
						}
					}
				} else {
					_RobotRank = Game.Player[currentPlayer].robotRank;
				}

				if(robot == null) {
					print("生成機器人");
					robot = new GameObject().AddComponent<Robot>();
				}
				print("設定機器人等級 : " + _RobotRank);
				robot.SetRobot(_RobotRank);
				// While the remove-dart tips play, or after the game is over, the robot produces
				// 87 (OK) so the turn or the game moves on without a person.
				if(m_gametips.GetComponent<GameTips>().IsRemoveDartPlaying()) {
					print("【機器人】執行 OK");
					Data = 87;
					isRobotAim = false;
					robotHitTip.HideBoard();
				}else if(m_gameoverflag) {
					print("【機器人】執行回合結束");
					Data = 87;
				}else if(currentDart < 3) {
					Data = robot.GetData(_robotAimTarget);

					#region 處理命中結果
					robotHitTip.HitTarget(Data);
					isRobotAim = false;	

					// This logging reads codes as the code itself does: 81 and 82 are bull with
					// multiplier Data % 80, 21–40 triple, 61–80 double, the rest single, and Data
					// % 20 gives the number with 0 meaning 20. For example, 63 prints "3x2".
					if (Data == 81 || Data == 82) {
						print("【機器人】命中 : 25x" + (Data % 80));
					} else {
						int RobotMulti = 1;
						if (Data > 20 && Data <= 40) {
							RobotMulti = 3;
						} else if (Data > 60 && Data <= 80) {
							RobotMulti = 2;
						}
						if(Data == 0) {
							print("【機器人】命中 Miss");
						}else {
							if (Data % 20 == 0) {
								print("【機器人】命中 : 20x" + RobotMulti);
							} else {
								print("【機器人】命中 : " + Data % 20 + "x" + RobotMulti);
							}
						}
					}
					#endregion
				}
			}else if(!isRobotAim) {
				// Aim phase. It creates the hit-tip board once, clears it on the first dart, picks
				// a target and sets the delay before the throw. When the turn is done or the game
				// is over, only the delay is set, so the next throw phase sends OK.
				if(!m_gameoverflag && currentDart < 3) {
					if(robotHitTip == null) {
						robotHitTip = (GameObject.Instantiate(Resources.Load ("Prefabs/Object/RobotHitTip")) as GameObject).GetComponent<RobotHitTip>();
						robotHitTip.Init();
						robotHitTip.HideBoard(true);
					}
					if(currentDart == 0) {
						robotHitTip.ClearBoard();
						robotHitTip.ShowBoard();
					}
					tempRobotDeley = GlobalData.RobotDeley;
					_robotAimTarget = GetRobotHitTarget();
                    robotHitTip.ClearAimZone();
                    robotHitTip.AimTarget(_robotAimTarget[0], _robotAimTarget[1]);
					print("【機器人】瞄準 : " + _robotAimTarget[1] + "x" + _robotAimTarget[0]);
					isRobotAim = true;
				}else {
					tempRobotDeley = GlobalData.RobotDeley;
					isRobotAim = true;
				}
			}
			zonetarget = DataMap.GetScore(Data);
			break;
		}

		// Once the game is over or ending, only OK moves on: it starts GameOverProcess at once
		// when over, or GameOver_wait when only ending. A hit read as zone 3 with multiplier 2 is
		// put back as code 83 for the next frame; other input is dropped unless only m_gameendflag
		// is set.
		if(m_gameoverflag || m_gameendflag) {
			if(Data == 87) {
				if(m_gameoverflag) {
					StopAllCoroutines();
					GameOverProcess();
				}else {
					EffectObject.Stop();
					cricketView.cricketBigStop();
					StartCoroutine(GameOver_wait());
				}
				return;
			} else if(Data != 83) {
				if(zonetarget[0] == 3 && zonetarget[1] == 2) {
					Message.Recv = 83;
				}else if(!m_gameendflag) {
					return;
				}
			}
		}
		// Any real input resets the auto-exit timer; −1 counts toward it.
		autoexitprocess(Data);
		switch(Data) {
		// Code 83 closes the exit prompt, or goes to an open chat or sound panel, or to the
		// settings panel as "previous", and otherwise undoes the last dart.
		case 83:
			if(leftKeyFlag) {
				
				leftKeyFlag = false;
				PopupSystem.ClearPopup();
				
			}else if(onlineConversationsSystem.isOpen) {
				
				onlineConversationsSystem.SendUp();
				
			}else if(soundRecord.isOpen) {
				
				soundRecord.SendUp();
				
			}else if(m_GameSetting.activeSelf) {

				m_GameSetting.GetComponent<CricketSetting>().KeyPrev();
				
			}else {
				returnDart();
			}
			break;
		// Code 84 does the same with "next", and opens the settings panel when nothing else takes
		// it; onBtnSetting allows that only before the first dart.
		case 84:
			if(leftKeyFlag) {
				
				leftKeyFlag = false;
				PopupSystem.ClearPopup();
				
			}else if(onlineConversationsSystem.isOpen) {
				
				onlineConversationsSystem.SendDown();
				
			}else if(soundRecord.isOpen) {
				
				soundRecord.SendDown();

			}else if(m_GameSetting.activeSelf) {

				m_GameSetting.GetComponent<CricketSetting>().KeyNext();

			}else if(!m_GameSetting.activeSelf) {

				onBtnSetting();

			}
			break;
		// Code 85 leaves the scene when the exit prompt is already up, stopping both cameras and
		// ending the online session first. Otherwise it goes to an open panel or arms the prompt.
		case 85:
			if(leftKeyFlag) {
				base.CancelInvoke();
				PopupSystem.ClearPopup();
				Game.PlayAudio(AudioName.Return);
				GameObject.Find("/WebCamera").GetComponent<WebCamTest>().Stop();
				WebCamLocal.GetComponent<LocalCamera>().Stop();
				if(Online.IsOnlineGame)
				{
					Online.State = OnlineState.Online;
					Online.GameOver();
					Game.LoadLevel(SceneMenu.Online);
				}
				else
				{
					Game.LoadLevel(SceneMenu.Menu);
				}
			}else if(onlineConversationsSystem.isOpen) {
				onlineConversationsSystem.SendLeft();
			}else if(soundRecord.isOpen) {
				soundRecord.SendLeft();
			}else if(m_GameSetting.activeSelf) {
				m_GameSetting.GetComponent<CricketSetting>().KeyModify();
			}else {
				leftKeyFlag = true;
				Game.PlayAudio(AudioName.Return);
				PopupSystem.DisplayHintMessage(ScriptLocalization.Get("ExitGame_TxtTips"));
			}
			break;
		case 86:
			if(leftKeyFlag) {
				leftKeyFlag = false;
				PopupSystem.ClearPopup();
			}else if(m_GameSetting.activeSelf) {
				m_GameSetting.GetComponent<CricketSetting>().KeyModify();
			}else if(soundRecord.isOpen) {
				soundRecord.SendRight();
			}else if(!onlineConversationsSystem.isTip) {
				if(onlineConversationsSystem.isOpen) {
					onlineConversationsSystem.SendRight();
				}else {
					OnRightClickEvent.Invoke(null);
				}
			}
			break;
		}
		//OK 鍵
		if(zonetarget[0] == 87 && !m_gametips.GetComponent<GameTips>().IsRoundPlayerTipsPlaying()) {
			blockMiss = Time.time + blockZoneHitDelay;
			if(leftKeyFlag) {
				leftKeyFlag = false;
				PopupSystem.ClearPopup();
			}else if(onlineConversationsSystem.isOpen) {
				if(player[currentPlayer].type == PlayerType.Offline_Player) {
					onlineConversationsSystem.SendClose();
					pay_money();
					CancelInvoke();
					updateWait();
					onlineConversationsSystem.showConversations = true;
				}else {
					onlineConversationsSystem.SendOk();
				}
			}else if(soundRecord.isOpen) {
				if(player[currentPlayer].type == PlayerType.Offline_Player) {
					soundRecord.M_UIClose();
					pay_money();
					CancelInvoke();
					updateWait();
					onlineConversationsSystem.showConversations = true;
				}else {
					soundRecord.SendOk();
				}
			}else if(m_GameSetting.activeSelf) {

				onBtnSettingSave();

			}else {
				pay_money();
				CancelInvoke();
				updateWait();
				onlineConversationsSystem.showConversations = true;
			}
		}else if(lockInvoke == 1) {
			if(leftKeyFlag) {

				leftKeyFlag = false;
				PopupSystem.ClearPopup();

				onBtnSettingSave();

			}
			if(!m_gametips.GetComponent<GameTips>().IsRemoveDartPlaying() && !EffectObject.IsPlaying && !m_waitEffPlayFlag) {
				if(m_gameendflag && !m_gameoverflag) {
					StartCoroutine(GameOver_wait());
				}else {
					m_gametips.GetComponent<GameTips>().ShowRemoveDartTips(false, false);
					onlineConversationsSystem.showConversations = true;
				}
			}
			return;
		}
		if(zonetarget[1] != -1) {
			if(m_gameoverflag) {
				print("gameover");
				return;
			}
			
			// Multiplier 4 and code 81 count as single hits.
			if(zonetarget[1] == 4){
				zonetarget[1] = 1; //修改成單倍計算
			}
			if(Data == 81) {
				zonetarget[1] = 1;
			}
			//設定畫面開啟時，命中用來手動設定差分
			if(m_GameSetting.activeSelf) {
				m_GameSetting.GetComponent<CricketSetting>().SetHandicapManually(zonetarget[0], zonetarget[1]);
				return;
			}

			hitZone[currentPlayer, currentRound, currentDart] = zonetarget[0];
			hitTime[currentPlayer, currentRound, currentDart] = zonetarget[1];
			for (int i = 0; i < zone.Length; i++) {
				if (zone[i] == zonetarget[0]) {
					zoneKey = i;
					break;
				}
			}

			bool isBullBlock = false;
			
			// A number outside the seven targets is stored as a dart with no zone and no marks.
			if(zoneKey == -1) {
				player[currentPlayer].setData(currentRound, currentDart, Data, 0, 0, 0, 0);
			}else {
				int teamadditional;
				//battleadditional appear the same as additional
				int battleadditional;

				// Marks already on this zone for the thrower's side: the player's own in solo
				// play, the sum of both teammates in team play.
				teamadditional = player[currentPlayer].getAdditional(zoneKey);
				if(Game.IsTeam) {
					if(currentPlayer == 0 || currentPlayer == 2) {
						teamadditional = player[0].getAdditional(zoneKey) + player[2].getAdditional(zoneKey);
					}else {
						teamadditional = player[1].getAdditional(zoneKey) + player[3].getAdditional(zoneKey);
					}
				}
				
				int addHitTime = -1;
				int battleHitZone = 0;
				int isLight = 1;
				bool isXhaveAdditional = false;
				bool isChasing = false;
				isBullBlock = false;
				
				// isXhaveAdditional is true for every non-Random game, and in Random once someone
				// has marks on this zone. isChasing turns on when the thrower leads an opponent by
				// more than the type's limit: 200 in teams, in two-player Cricket and in
				// Cricket_200, 25 in TripleCricket.
				for(int i = 0 ; i < Game.MaxPlayer ; i++) {
					if(Game.Type != GameType.Random  || player[i].getAdditional(zoneKey) > 0)
					{
						isXhaveAdditional = true;
					}
					
					if(Game.IsTeam) {
						if(currentPlayer!=i && Game.TeamPlayer[currentPlayer]!=i && GetPlayerTotalScore(currentPlayer, 0, currentRound) - GetPlayerTotalScore(i, 0, currentRound) > 200) {
							isChasing = true;
						}
					}else {
						if((Game.Type == GameType.Cricket || ((Game.Type==GameType.MedleyCricket || Game.Type==GameType.MedleyBob)&& GamePK.Type == GameType.Cricket)) &&
						   (GetPlayerTotalScore(currentPlayer, 0, currentRound) - GetPlayerTotalScore(i, 0, currentRound) > 200 && Game.MaxPlayer == 2) ||
						   (GetPlayerTotalScore(currentPlayer, 0, currentRound) - GetPlayerTotalScore(i, 0, currentRound) > 25 && Game.Type == GameType.TripleCricket) ||
						   ((Game.Type == GameType.Cricket_200 || ((Game.Type==GameType.MedleyCricket || Game.Type==GameType.MedleyBob) && GamePK.Type == GameType.Cricket_200)) &&
						    GetPlayerTotalScore(currentPlayer, 0, currentRound) - GetPlayerTotalScore(i, 0, currentRound) > 200)) {
							isChasing = true;
						}
					}
				}
				// isLight becomes 1 only when every opponent has closed this zone, which means no
				// points can be scored on it.
				if(!isZoneClosed(currentPlayer, zoneKey)) {
					isLight = -1;
				}
				int scoreLimitDiff = 0;
				// Splits the hit into marks and points. Up to 3 total marks only adds marks. On a
				// zone the opponents closed, marks stop at 3 and a zone already at 3 is stored as
				// 0. Otherwise the marks past 3 score: with 1 mark, a triple 20 gives addHitTime 3
				// and battleadditional 3 + (1 − 3) = 1, so 20 points.
				if (teamadditional == -1) {
					teamadditional = 0;
					addHitTime = zonetarget[1];
					player[currentPlayer].setAdditional(zoneKey, zonetarget[1]);
					battleHitZone = 0;
					battleadditional = 0;
				} else if (teamadditional + zonetarget[1] <= 3) {
					addHitTime = zonetarget[1];
					battleHitZone = 0;
					battleadditional = 0;
				} else if (isLight == 1 && Game.MaxPlayer > 1) {
					if(teamadditional >= 3) {
						addHitTime = 0;
						zonetarget[0] = 0;
					}else {
						addHitTime = 3 - teamadditional;
					}
					battleHitZone = 0;
					battleadditional = 0;
				} else {
					addHitTime = zonetarget[1];
					battleHitZone = zonetarget[0];
					if(teamadditional >= 3) {
						battleadditional = zonetarget[1];
					}else {
						battleadditional = zonetarget[1] + (teamadditional - 3);
					}
					if (Game.MaxPlayer > 1 && battleadditional > 0) {
						int minScore = -1;
						for(int i = 0 ; i < Game.MaxPlayer ; i++) {
							if(minScore < 0) {
								minScore = GetPlayerTotalScore(i, 0, currentRound);
							}else if(minScore > GetPlayerTotalScore(i, 0, currentRound)) {
								minScore = GetPlayerTotalScore(i, 0, currentRound);
							}
						}
						if(GetPlayerTotalScore(currentPlayer, 0, currentRound) + battleadditional*battleHitZone - minScore > 200) {
							if(GetPlayerTotalScore(currentPlayer, 0, currentRound) - minScore <= 199) {
								scoreLimitDiff = minScore + 200 - (GetPlayerTotalScore(currentPlayer, 0, currentRound) + battleadditional*battleHitZone);
							}
						}
					}
					// A side that already leads by more than the limit scores no points: marks are
					// capped at 3, and when points would have been scored, the OVER KILL message
					// and lights are raised.
					if(isChasing) {
						if(battleadditional > 0)
						{
							isBullBlock = true;
						}
						if(teamadditional < 3) {
							battleadditional = 0;
							battleHitZone = 0;
							addHitTime = 3 - teamadditional;
						}else {
							battleadditional = 0;
							battleHitZone = 0;
							zonetarget[0] = 0;
							addHitTime = 0;
						}
					}
				}
				// Shows the localized OVER KILL text for 3 s, or the built-in text when the
				// localization is empty.
				if(isBullBlock){
					ShowPopTips(ScriptLocalization.Get("CRICKET_OVERKiLL").Length>0 ? 
					            ScriptLocalization.Get("CRICKET_OVERKiLL") : "            OVER  KILL!            ", 3);
	                StartCoroutine(OverKillLedShow());
				}
				
				
				// In teams, only the thrower's own count grows, because the side total is the sum
				// of both players. Solo play sets the count to the previous total plus the new
				// marks.
				if (Game.IsTeam) {
					player[currentPlayer].setAdditional(zoneKey, player[currentPlayer].getAdditional(zoneKey) + addHitTime);
				} else {
					player[currentPlayer].setAdditional(zoneKey, teamadditional + addHitTime);
				}
				// In Random, a zone nobody has hit yet is stored with an extra argument of 20.
				if(!isXhaveAdditional)
				{
					player[currentPlayer].setData(currentRound, currentDart, Data, battleHitZone, battleadditional, zonetarget[0], addHitTime, 20);
				}
				else
				{
					//cut throat true logic
					if(Game.Type == GameType.Cricket_cutthroat) {
						for(int p = 0 ; p < Game.MaxPlayer ; p++) {
							int pTeamTimes = player[p].getAdditional(zoneKey);
							if(p != currentPlayer && pTeamTimes < 3) {
								player[p].SetCTCricketScore(currentPlayer, currentRound, currentDart, battleHitZone* battleadditional);
							}
						}
					}
					if (Game.Type == GameType.Cricket_200 && scoreLimitDiff != 0) {
						player[currentPlayer].setData(currentRound, currentDart, Data, battleHitZone, battleadditional, zonetarget[0], addHitTime);
					} else {
						player[currentPlayer].setData(currentRound, currentDart, Data, battleHitZone, battleadditional, zonetarget[0], addHitTime);
					}
				}
				zoneKey = -1;
			}
			// The win check needs the thrower's side to have 3 or more marks on all seven zones.
			EndGame = 1;
			for(int i = 0 ; i < zone.Length ; i++) {
				if (Game.IsTeam) {
					if ((currentPlayer % 2) == 0 && player[0].getAdditional(i) + player[2].getAdditional(i) < 3) {
						EndGame = -1;
						break;
					} else if ((currentPlayer % 2) == 1 && player[1].getAdditional(i) + player[3].getAdditional(i) < 3) {
						EndGame = -1;
						break;
					}
				}else {
					if(player[currentPlayer].getAdditional(i) < 3) {
						EndGame = -1;
						break;
					}
				}
			}
			if (EndGame == 1) {
				int isFull = 1;
				for(int i = 0; i < zone.Length; i++) {
					if(!isZoneLocked(i)) {
						isFull = 0;
						break;
					}
				}
				// If some zone is still open to scoring, the thrower must also lead: in teams not
				// behind the other team, in cut-throat no other player lower, and otherwise no
				// other player higher. When every zone is locked, the game ends whatever the
				// score.
				if(isFull == 0) {
					if(Game.IsTeam) {
						int score1 = GetPlayerTotalScore(0, 0, currentRound);
						int score2 = GetPlayerTotalScore(1, 0, currentRound);
						if( (score1<score2 && currentPlayer%2 == 0) || (score1>score2 && currentPlayer%2 == 1)) {
							EndGame = -1;
						}
					}else if (Game.Type == GameType.Cricket_cutthroat) { //cutthroat
						int tScore = player[currentPlayer].GetCTCricketTotalScore(0, currentRound);
						for(int i = 0 ; i < Game.MaxPlayer ; i++) {
							if(tScore > player[i].GetCTCricketTotalScore(0, currentRound) && i != currentPlayer) {
								EndGame = -1;
								break;
							}
						}
					}else {
						int tScore = GetPlayerTotalScore(currentPlayer, 0, currentRound); 
						for(int i = 0 ; i < Game.MaxPlayer ; i++) {
							if(tScore < GetPlayerTotalScore(i, 0, currentRound) && i != currentPlayer) {
								EndGame = -1;
								break;
							}
						}
					}
				}
				// A win on the first or second dart ends the game now. On the third dart it waits
				// through lockInvoke for the effects and OK.
				if(EndGame == 1) {
					if(currentDart < 2){
						StartCoroutine(GameOver_wait());
					}else {
						m_gameendflag = true;
						lockInvoke = 1;
					}
				}
			}
			//特效顯示
			int reValue = SetEffectPlay(player[currentPlayer].getData(currentRound));
			player[currentPlayer].addEffCount(reValue, currentDart, currentRound);

			//音效事件統計
			hit_dart_info = new object[]{ zonetarget[1], zonetarget[0],currentPlayer, Data };
			// The score event is raised only when the dart earned marks or points.
			if(player[currentPlayer].getData(currentRound)[currentDart][4] != 0){
				Hitsocre_Event.Invoke(hit_dart_info);
			}
			
			if (isBullBlock)
			{
				Game.PlayAudio(AudioName.CricketOverKill);
			}
			
			//UI
			updateFrame();
			// Charges the credit; pay_money does this once per match and only from the second
			// round on.
			pay_money();
			if(!firstHittedFlag) {
				firstHittedFlag = true;
				onlineMenuSystem.Init();
			}
			GameObject.Find("DartFlyEff").GetComponent<DartFly>().ShowEff();
			// After the third dart, input is locked. A non-Offline player's final turn ends the
			// game now or waits for effects. Team games end after player 1 when 2r + 1 equals
			// MaxRound and after player 3 when 2r + 2 does, so with MaxRound 10 the last turn is
			// player 3 in round index 4.
			currentDart++;
			if (currentDart == 3) {
				lockInvoke = 1;
				if(player[currentPlayer].type != PlayerType.Offline_Player) {
					if(currentRound == Game.MaxRound - 1 && currentPlayer == Game.MaxPlayer - 1 || Game.IsTeam && 
					   (currentPlayer == 1  && currentRound*2 + 1== Game.MaxRound || currentPlayer == 3  && currentRound*2 + 2 == Game.MaxRound)) {
						if(reValue < 0) {
							StartCoroutine(GameOver_wait());
						}else {
							m_gameendflag = true;
						}
						//結束回合 (最後一回合)
						if(Online.IsOnlineGame) {
							Online.RoundEnd();
						}
					}else if(m_removedarttime > 0 && !m_gameendflag) { // 時間內沒拔鏢自動換人
						WaitToUpdateWaitCoroutine = IE_WaitToUpdateWait(currentRound, currentPlayer);
						StartCoroutine(WaitToUpdateWaitCoroutine);
					}
				}
				//回合結束
				if(reValue < 0){
					if(EndGame == 1 && !m_gameoverflag) {
						StartCoroutine(GameOver_wait());
					}
					if(!m_gameoverflag) {
						m_gametips.GetComponent<GameTips>().ShowRemoveDartTips(false, false);
						onlineConversationsSystem.showConversations = true;
					}
				}
			}
			refreshzonelight(0);
		}
	}
	/// <summary>
	/// Cut-throat aims differently because its points hurt opponents rather than help the thrower.
	/// </summary>
	int[] GetRobotHitTarget()
	{
		int[] target = new int[2];
		//機器人飛鏢目標
		if(Game.Type == GameType.Cricket_cutthroat)
		{
			target = GetCTCricketRobotHitTarget();
		}else {
			target = GetNormalCricketRobotHitTarget();
		}
		return target;
	}

	// Cut throat 機器人處理
	int[] GetCTCricketRobotHitTarget () 
	{
		int[] target = new int[2];
		int _myScore = player[currentPlayer].GetCTCricketTotalScore(0, currentRound);

		int minScore = 999;
		int _minScorePlayerIdx = 0;
		for(int i = 0 ; i < Game.MaxPlayer ; i++) {
			if(i != currentPlayer) {
				int tScore = player[i].GetCTCricketTotalScore(0, currentRound);
				if(tScore < minScore) {
					minScore = tScore;
					_minScorePlayerIdx = i;
				}
			}
		}
		Debug.LogWarning("自己分數 : "+_myScore + "   , 目標玩家 : "+_minScorePlayerIdx + "  分數 : "+ minScore);
		if(_myScore < minScore - 50) {
			Debug.LogWarning("比最低分玩家低50分");
			for(int i = 0 ; i < zone.Length ; i++) {
				if(player[currentPlayer].getAdditional(i) < 3) {
					target[1] = zone[i];
					target[0] = zone[i] != 25 ? 3 : 2;
					break;
				}
			}
		} else {
			Debug.LogWarning("沒有比最低分玩家低50分");
			for(int i = 0 ; i < zone.Length ; i++) {
				if(player[_minScorePlayerIdx].getAdditional(i) < 3) {
					//就打最低分者的門
					target[1] = zone[i];
					target[0] = zone[i] != 25 ? 3 : 2;
					break;
				}
			}
		}
		return target;
	}

	// 機器人處理
	int[] GetNormalCricketRobotHitTarget () 
	{
		int[] target = new int[2];
		//取得對手
		//1v1
		int otherPlayer = 0;
		int otherPlayTeamNo = 0;
		int disableMaxTimes = 2;
		//2v2
		if(Game.IsTeam) {
			if(currentPlayer == 0 || currentPlayer == 2) {
				otherPlayer = 1;
				disableMaxTimes = 3;
			}
			otherPlayTeamNo = teamPlayer[currentPlayer];
		}else if(currentPlayer == 0) {
			otherPlayer = 1;
		}

		int _myScore = GetPlayerTotalScore(currentPlayer, 0, currentRound);
		int _otherPlayerScore = GetPlayerTotalScore(otherPlayer, 0, currentRound);
		Debug.LogWarning("目標對手  "+otherPlayer +"   _myScore "+_myScore+"  _otherPlayerScore "+_otherPlayerScore);

		bool isFindTarget = false;
		// Leading by more than 50: first a zone the other side closed and the robot's side has
		// not. Then any zone the robot's side still has open.
		if(_myScore - _otherPlayerScore > 50) {
			Debug.Log("關對手的門");
			for(int i = 0 ; i < zone.Length ; i++) {
				//2v2
				if(Game.IsTeam) {
					if(player[otherPlayer].getAdditional(i) + player[disableMaxTimes].getAdditional(i) >= 3 && 
					   player[currentPlayer].getAdditional(i) + player[otherPlayTeamNo].getAdditional(i) < 3) {
						//找到對手已關閉的區域，並且優先打該區
						target[1] = zone[i];
                        if (zone[i] != 25){
							target[0] = 3; //3倍
						}else {
							target[0] = 2; //2倍
						}
						isFindTarget = true;
						break;
					}
				}else {
					if(player[otherPlayer].getAdditional(i) >= 3 && player[currentPlayer].getAdditional(i) < 3) {
						//找到對手已關閉的區域，並且優先打該區
						target[1] = zone[i];
                        if (zone[i] != 25){
							target[0] = 3; //3倍
						}else{
							target[0] = 2; //2倍
						}
						
						isFindTarget = true;
						break;
					}
				}
			}
		}

		if(_myScore - _otherPlayerScore > 50 && !isFindTarget) {
			Debug.Log("關其他的門");
			for(int i = 0 ; i < zone.Length ; i++) {
				//2v2
				if(Game.IsTeam) {
					if(player[currentPlayer].getAdditional(i) + player[otherPlayTeamNo].getAdditional(i) < 3) {
						//找到自己未關閉的區域，並且優先打該區
						target[1] = zone[i];
                        if (zone[i] != 25){
							target[0] = 3;
						}else{
							target[0] = 2;
						}
						
						isFindTarget = true;
						break;
					}
				}else {
					if(player[currentPlayer].getAdditional(i) < 3) {
						//找到自己未關閉的區域，並且優先打該區
						target[1] = zone[i];
                        if (zone[i] != 25){
							target[0] = 3;
						}else{
							target[0] = 2;
						}
						isFindTarget = true;
						break;
					}
				}
			}
		}

		// Not leading by more than 50: the first zone the other side has open, where the robot can
		// still score points.
		if(_myScore - _otherPlayerScore <= 50 && !isFindTarget) {
			Debug.Log("打可以取分的最高分");
			for(int i = 0 ; i < zone.Length ; i++) {
				//2v2
				if(Game.IsTeam) {
					if( player[otherPlayer].getAdditional(i) + player[disableMaxTimes].getAdditional(i) < 3) {
						//找到可以取分的最高分
						target[1] = zone[i];
                        if (zone[i] != 25){
							target[0] = 3;
						}else{
							target[0] = 2;
						}
						
						isFindTarget = true;
						break;
					}
				}else {
					if( player[otherPlayer].getAdditional(i) < 3) {
						//找到可以取分的最高分
						target[1] = zone[i];
                        if (zone[i] != 25){
							target[0] = 3;
						}else{
							target[0] = 2;
						}		
						isFindTarget = true;
						break;
					}
				}
			}
		}
		// Fallback: the first zone not locked for everyone. When every zone is locked the target
		// stays {0,0}.
		if(!isFindTarget) {
			Debug.Log("打最高分");
			for(int i = 0 ; i < zone.Length ; i++) {
				if(!isZoneLocked(i)) {
					target[1] = zone[i];
                    if (zone[i] != 25){
						target[0] = 3;
					}else{
						target[0] = 2;
					}	
					break;
				}
			}
		}

		return target;
	}

	/// <summary>
	/// Kept so that returnDart can stop a pending automatic turn change.
	/// </summary>
	IEnumerator WaitToUpdateWaitCoroutine;
	/// <summary>
	/// Waits 0.5 s, then for the effects to end, then plans updateWait after m_removedarttime. It
	/// checks the round and player first, so a turn already ended or undone is not advanced a
	/// second time.
	/// </summary>
	IEnumerator IE_WaitToUpdateWait(int p_currentRound, int p_currenPlayer) {
		yield return new WaitForSeconds(0.5f);
		while (EffectObject.IsPlaying) {
			yield return null;
		}
		while (m_waitEffPlayFlag) {
			yield return null;
		}
		if(p_currentRound == currentRound && p_currenPlayer == currentPlayer) {
			Invoke("updateWait", (float)m_removedarttime);
		}
	}

	/// <summary>
	/// 1 blocks hit processing after the third dart or a waiting win; updateWait and returnDart set
	/// it back to 0.
	/// </summary>
	int lockInvoke;
	/// <summary>
	/// Ends the current turn. Darts not thrown are stored as 0, the same as a miss, before the
	/// player moves on. Past the last player the round grows, and a team game ends when
	/// currentRound × 2 reaches MaxRound, so MaxRound 10 ends after round index 4.
	/// </summary>
	void updateWait() {
		blockMiss = Time.time + blockZoneHitDelay;
		m_gametips.GetComponent<GameTips>().HideRemoveDartTips();
		//將剩餘飛鏢資料清空
		if(currentDart < 3) {
			for (int i = 2; i >= currentDart; i--) {
				player[currentPlayer].setData(currentRound, i, 0);
				hitZone[currentPlayer, currentRound, i] = 0;
				hitTime[currentPlayer, currentRound, i] = 0;
			}
		}
		EffectObject.Stop();
		if(Online.IsOnlineGame && player[currentPlayer].type == PlayerType.Online_Player) {
			Online.RoundEnd();
		}


		currentPlayer++;
		currentDart = 0;
		if (currentPlayer == Game.MaxPlayer) {
			currentRound ++;
			currentPlayer = 0;
			if(currentRound == Game.MaxRound || Game.IsTeam && currentRound*2 >= Game.MaxRound) {
				StartCoroutine(GameOver_wait());
				return;
			}
			if(Game.IsTeam) {
				m_gametips.GetComponent<GameTips>().ShowRoundPlayerTips(currentRound*2+1, 0, player[0].name);
				teamViewControl();
				blockMiss = Time.time + blockZoneHitDelay;
			}else{
				m_gametips.GetComponent<GameTips>().ShowRoundPlayerTips(currentRound+1, 0, player[0].name);
				blockMiss = Time.time + blockZoneHitDelay;
			}
			ledctrl.setPlayer((currentPlayer + 1),true);
			//Bob's 27 每一輪更新數字
			if (Game.Type == GameType.Bob_s27) {
				
				// For Bob's 27, a round drawn before, such as one reached again after an undo,
				// gets its numbers back. Otherwise only zones nobody has marked are drawn again;
				// IndexOf checks the current seven numbers, so the new one differs from all of
				// them, including the one it replaces.
				if(zoneBackup[currentRound][0] != -1) {
					//已有該輪記錄時直接回復
					zone = (int[])zoneBackup[currentRound].Clone();
				}else {
					
					for(int j = 0; j <= 6; j++) {
						bool tFlag = false;
						for (int i = 0; i < Game.MaxPlayer; i++)
						{
							if (player[i].getAdditional(j) > 0)
							{
								tFlag = true;
								break;
							}
						}
						
						//沒有成績的數字才會重新取亂數並記錄
						if(!tFlag)
						{
							int getrandom = -1;
							do {
								getrandom = UnityEngine.Random.Range(1,22);
								if(getrandom > 20)
								{
									getrandom = 25;
								}
							} while (Array.IndexOf(zone, getrandom) != -1);
							zone[j] = getrandom;
							zoneBackup[currentRound][j] = zone[j];
						}else{
							//有成績的數字，要保留跟上輪相同數字
							zone[j] = zoneBackup[currentRound - 1][j]; 
							zoneBackup[currentRound][j] = zoneBackup[currentRound - 1][j]; 
						}
					}
				}
			}
		}else {
			// In teams, the second pair is skipped when it would pass MaxRound; with MaxRound 9
			// and round index 4, 2 × 4 + 2 = 10 > 9 ends the game.
			if(Game.IsTeam && currentPlayer == 2 && currentRound*2+2 > Game.MaxRound) {
				StartCoroutine(GameOver_wait());
				return;
			}
			if(Game.IsTeam) {
				// Team round labels count half-rounds: players 0 and 1 show 2r + 1 and players 2
				// and 3 show 2r + 2.
				m_gametips.GetComponent<GameTips>().ShowRoundPlayerTips(currentRound*2+currentPlayer/2 + 1, GameParams.TeamPlayerLoc(currentPlayer), player[currentPlayer].name);
				teamViewControl();
			}
			else
			{
				m_gametips.GetComponent<GameTips>().ShowRoundPlayerTips(currentRound+1, currentPlayer, player[currentPlayer].name);
			}
			ledctrl.setPlayer((currentPlayer + 1),true);
		}
		refreshzonelight(1);
		for (int i = 0; i < 3; i++) {
			cricketView.dartsOpen(i);
		}
		// Unlocks hit input and drops queued codes so nothing thrown during the change is scored
		// for the new player.
		lockInvoke = 0;
		Message.ClearRecv();

		//語音判斷
		if(currentRound == Game.MaxRound - 1 || Game.IsTeam && currentRound*2 >= Game.MaxRound - 1) {
			Game.PlayAudio("FinalRound");
		}else {
			Game.PlayAudio(AudioName.GTWait);
		}

		//開始回合
		if(Online.IsOnlineGame && player[currentPlayer].type == PlayerType.Online_Player) {
			Online.RoundStart();
		}

		updateFrame();
		// Restarts the start delay so Update ignores input for START_DELAY after the change.
		m_startdelaystarttime = Time.time;
	}

	public int GetCurrentPlayer()
	{
		return currentPlayer;
	}

	// 排序名次
	void setPlayerRank() {
		int[] PlayerRankScore = new int[4];
		int[] ranknum = new int[4]{0, 1, 2, 3};
		int[] checkZone = new int[4]{1,1,1,1};

		for(int i = 0 ; i < Game.MaxPlayer ; i++) {
			//CT 用獨立分數系統
			if(Game.Type == GameType.Cricket_cutthroat) {
				PlayerRankScore[i] = player[i].GetCTCricketTotalScore(0, Game.MaxRound - 1);
			}else {
				PlayerRankScore[i] = GetPlayerTotalScore(i, 0, Game.MaxRound-1);
			}
			for(int j = 0 ; j < zone.Length ; j++) {
				if(player[i].getAdditional(j) < 3) {
					checkZone[i] = -1;
					break;
				}
			}
		}
		if(Game.IsTeam) {
			int opponentPlayer;
			int opponentLose = 0;
			// Equal team totals put team 1/3 first only when it has closed all seven zones; count
			// > 6 means the loop ran through every zone. A lower 0/2 total also puts 1/3 first.
			// opponentLose 1 places 1 and 3 at ranks 0 and 1.
			if(PlayerRankScore[0] + PlayerRankScore[2] == PlayerRankScore[1] + PlayerRankScore[3]) {
				int count = 0;
				for(opponentPlayer = 0 ; opponentPlayer < zone.Length ; opponentPlayer++) {
					if(player[1].getAdditional(opponentPlayer) + player[3].getAdditional(opponentPlayer) < 3) {
						opponentLose = 0;
						break;
					}
					count++;
				}
				if(count>6) {
					opponentLose = 1;
				}
			}else if(PlayerRankScore[0] + PlayerRankScore[2] < PlayerRankScore[1] + PlayerRankScore[3]) {
				opponentLose = 1;
			}else {
				opponentLose = 0;
			}

			if(opponentLose == 0) {
				if(PlayerRankScore[0] < PlayerRankScore[2]) {
					ranknum[0] = 2;
					ranknum[1] = 0;
				}else {
					ranknum[0] = 0;
					ranknum[1] = 2;
				}
				if(PlayerRankScore[1] < PlayerRankScore[3]) {
					ranknum[2] = 3;
					ranknum[3] = 1;
				}else {
					ranknum[2] = 1;
					ranknum[3] = 3;
				}
			}else {
				if(PlayerRankScore[0] < PlayerRankScore[2]) {
					ranknum[0] = 3;
					ranknum[1] = 1;
				}else {
					ranknum[0] = 1;
					ranknum[1] = 3;
				}
				if(PlayerRankScore[1] < PlayerRankScore[3]) {
					ranknum[2] = 0;
					ranknum[3] = 2;
				}else {
					ranknum[2] = 0;
					ranknum[3] = 2;
				}
			}
		}else {
			int i, j;
			//CT 分數低者勝
			if(Game.Type == GameType.Cricket_cutthroat) {
				for(i = 0 ; i < Game.MaxPlayer ; i++) {
					int tempScore = PlayerRankScore[i];
					int tempRankNum = ranknum[i];
					for(j = i + 1 ; j < Game.MaxPlayer ; j++) {
						if(tempScore > PlayerRankScore[j]
						   || (tempScore == PlayerRankScore[j] && checkZone[j]== 1 && checkZone[i] == -1)) {
							tempScore = PlayerRankScore[j];
							PlayerRankScore[j] = PlayerRankScore[i];
							PlayerRankScore[i] = tempScore;
							tempRankNum = ranknum[j];
							ranknum[j] = ranknum[i];
							ranknum[i] = tempRankNum;
						}
					}
				}
			}else {
				for(i = 0 ; i < Game.MaxPlayer ; i++) {
					// When player 0 or player 1 is offline, the winner is set directly and the
					// method returns before the general rank loop below.
					if(player[i].offLine) {
						if(i==0) {
							Game.PlayerWinnerId = i+1;
							return;
						}else if(i==1) {
							Game.PlayerWinnerId = 0;
							player[0].rank = 0;
							player[1].rank = 1;
							return;
						}
					}
					int tempScore = PlayerRankScore[i];
					int tempRankNum = ranknum[i];
					for(j = i + 1 ; j < Game.MaxPlayer ; j++) {
						if(tempScore < PlayerRankScore[j]
						   || (tempScore == PlayerRankScore[j] && checkZone[j]== 1 && checkZone[i] == -1)) {
							tempScore = PlayerRankScore[j];
							PlayerRankScore[j] = PlayerRankScore[i];
							PlayerRankScore[i] = tempScore;
							tempRankNum = ranknum[j];
							ranknum[j] = ranknum[i];
							ranknum[i] = tempRankNum;
						}
					}
				}
			}

		}
		// Writes each player's place, and the first place becomes the winner; in medley games a
		// per-round win flag is also set for side 1 or side 2.
		for (int i = 0; i < Game.MaxPlayer; i++) {
			player[ranknum[i]].rank = i;
		}


		//贏家方
		Game.PlayerWinnerId = ranknum[0];
		if(Game.Type == GameType.MedleyBob || Game.Type == GameType.MedleyCricket) {
			//贏家旗標
			if(Game.IsTeam) {
				if((ranknum[0] % 2) == 0) { //A組
					GamePK.CalsaTroWinnerFlag1[GamePK.CynoNixPKGameNowRound - 1] = 1;
					GamePK.CalsaTroWinnerFlag2[GamePK.CynoNixPKGameNowRound - 1] = 0;
				}else { //B組
					GamePK.CalsaTroWinnerFlag1[GamePK.CynoNixPKGameNowRound - 1] = 0;
					GamePK.CalsaTroWinnerFlag2[GamePK.CynoNixPKGameNowRound - 1] = 1;
				}
			}else { //1v1
				if(ranknum[0] == 0) { //P1
					GamePK.CalsaTroWinnerFlag1[GamePK.CynoNixPKGameNowRound - 1] = 1;
					GamePK.CalsaTroWinnerFlag2[GamePK.CynoNixPKGameNowRound - 1] = 0;
				}else if(ranknum[1] == 0){ //P2
					GamePK.CalsaTroWinnerFlag1[GamePK.CynoNixPKGameNowRound - 1] = 0;
					GamePK.CalsaTroWinnerFlag2[GamePK.CynoNixPKGameNowRound - 1] = 1;
				}
			}
		}
	}

	/// <summary>
	/// Redraws the board for the current player. backflag, passed by returnDart, redraws every
	/// player's lights, because an undo may change lights of someone other than the player now
	/// shown.
	/// </summary>
	public void updateFrame(bool backflag = false) {
		int tplaynum = 0;
		int tplaynum2 = 0;
		int enableflag = 0;
		//未知數規則的 動態結果更新
		if(Game.Type == GameType.Random) {
			for(int j = 0; j <= 6; j++) {
				bool tFlag = false;
				for (int i = 0; i < Game.MaxPlayer; i++)
				{
					if (player[i].getAdditional(j) > 0)
					{
						tFlag = true;
						break;
					}
				}
				if(tFlag)
				{
					if(zone[j] == 25) {
						cricketView.numberShow(j, "Bull");
					}else {
						cricketView.numberShow(j, zone[j].ToString());
					}
				}
				else
				{
					cricketView.numberShow(j, "?");
				}
			}
		}else if(Game.Type == GameType.Bob_s27) {
			// Bob's 27 numbers are redrawn on every call because zone may change between rounds.
			for(int j = 0; j <= 6; j++) {
				if(zone[j] == 25) {
					cricketView.numberShow(j, "Bull");
				}else {
					cricketView.numberShow(j, zone[j].ToString());
				}
			}
		}

		// Light level is marks − 1: 1 mark gives 0, 2 give 1, 3 or more give 2 (closed), and 3
		// means locked for everyone. tmpzone collects locked zones, whose numbers are then shaded.
		List<int> tmpzone = new List<int>();
		for (int i = 0; i < zone.Length; i++) {
			if (Game.IsTeam) {
				if((currentPlayer % 2) == 0) {
					enableflag = 0;
					tplaynum = 0;
					tplaynum2 = 2;
				}else {
					enableflag = 1;
					tplaynum = 1;
					tplaynum2 = 3;
				}
				if(player[tplaynum].getAdditional(i) + player[tplaynum2].getAdditional(i) >= 3) {
					if(isZoneLocked(i)) {
						cricketView.lightShow(0,i,3);
						cricketView.lightShow(1,i,3);
						tmpzone.Add(i);
					}else {
						cricketView.lightShow(enableflag,i,2);
					}
				}else {
					if(backflag) {
						cricketView.lightShow
							(0,i,Math.Min(player[0].getAdditional(i) + player[2].getAdditional(i) - 1,2));
						cricketView.lightShow
							(1,i,Math.Min(player[1].getAdditional(i) + player[3].getAdditional(i) - 1,2));
					}else {
						cricketView.lightShow(enableflag,i,player[tplaynum].getAdditional(i) + player[tplaynum2].getAdditional(i) - 1);
					}
				}
			}else {
				if(player[currentPlayer].getAdditional(i) >= 3) {
					cricketView.lightShow(currentPlayer,i,2);
					int getplayerstu = 1;
					for (int j = 0; j < Game.MaxPlayer; j++) {
						if (player[j].getAdditional(i) < 3) {
							getplayerstu = -1;
							break;
						}
					}
					if(getplayerstu == 1 && Game.MaxPlayer > 1) {
						for (int j = 0; j < Game.MaxPlayer; j++) {
							cricketView.lightShow(j,i,3);
							if(tmpzone.IndexOf(i) == -1)
							{
								tmpzone.Add(i);
							}
						}
					}
				}else {
					if(backflag) {
						for (int j = 0; j < Game.MaxPlayer; j++) {
							
							cricketView.lightShow(j,i,Math.Min(player[j].getAdditional(i) - 1,2));
						}
					}else {
						cricketView.lightShow(currentPlayer,i,player[currentPlayer].getAdditional(i) - 1);
					}
				}
			}
		}
		for (int j = 0; j < zone.Length; j++) {
			if(tmpzone.IndexOf(j) != -1) {
				cricketView.ZoneTextLock(j);
			}else {
				cricketView.ZoneTextUnLock(j);
			}
		}
		// In teams, both teammates show the team total. In Cricket_200 a gap of 200 or more
		// between the teams starts game over.
		if(Game.IsTeam) {
			if(currentPlayer == tplaynum) {
				cricketView.CurrentShow(currentRound*2 + 1);
			}else {
				cricketView.CurrentShow(currentRound*2 + 2);
			}
			cricketView.playerShow(tplaynum, player[tplaynum].name, GetPlayerTotalScore(tplaynum ,0, currentRound));
			cricketView.playerShow(tplaynum2, player[tplaynum2].name, GetPlayerTotalScore(tplaynum, 0, currentRound));
			if(Game.Type == GameType.Cricket_200) {
				if(GetPlayerTotalScore(0, 0, currentRound) - GetPlayerTotalScore(1, 0, currentRound) <= -200 || 
				   GetPlayerTotalScore(0, 0, currentRound) - GetPlayerTotalScore(1, 0, currentRound) >= 200) {
					StartCoroutine(GameOver_wait());
				}
			}
		}else {
			//回合數更新
			if(currentRound >= Game.MaxRound){
				cricketView.CurrentShow(currentRound);
			}else{
				cricketView.CurrentShow(currentRound + 1);
			}
			//Cut throat
			if(Game.Type == GameType.Cricket_cutthroat) {
				for (int i = 0; i < Game.MaxPlayer; i++) {
					cricketView.playerShow(i, player[i].name, player[i].GetCTCricketTotalScore(0, currentRound));
				}
			}else if(Game.Type == GameType.Cricket_200) {
				cricketView.playerShow(currentPlayer, player[currentPlayer].name, GetPlayerTotalScore(currentPlayer, 0, currentRound));
				int maxscore = GetPlayerTotalScore(0, 0, currentRound);
				int minscore = GetPlayerTotalScore(0, 0, currentRound);
				for (int i = 0; i < Game.MaxPlayer; i++) {
					maxscore = maxscore > GetPlayerTotalScore(i, 0, currentRound) ? GetPlayerTotalScore(i, 0, currentRound) : maxscore;
					minscore = minscore < GetPlayerTotalScore(i, 0, currentRound) ? GetPlayerTotalScore(i, 0, currentRound) : minscore;
				}
				if(minscore - maxscore >= 200) {
					StartCoroutine(GameOver_wait());
				}
			}else {
				cricketView.playerShow(currentPlayer, player[currentPlayer].name, GetPlayerTotalScore(currentPlayer, 0, currentRound));
			}
		}
		//玩家照片刷新
		try {
			photoObj.GetComponent<UnityEngine.UI.Image>().sprite = playerPhotoSprites[currentPlayer];
		}catch(Exception ex) {
			Log.Show(ex.Message);
		}
		//玩家名稱更新
		playername.GetComponent<UnityEngine.UI.Text>().text = player[currentPlayer].name;
		
		//MPR & rating Show
		if(currentRound == 0 && currentDart == 0)
		{
			cricketView.MPRShow(0);
			cricketView.ratingShow(0);
		}
		else
		{
			cricketView.MPRShow(0);
			cricketView.ratingShow(0);
		}
		// Shows the last five rounds. From round index 5 on the window slides, so round index 7
		// shows rounds 3 to 7, labelled 4 to 8.
		for(int i = 0 ; i < 5 ; i++) {
			if (currentRound >= 5) {
				int[][] dataT = player[currentPlayer].getData(currentRound - 4 + i);
				if(Game.IsTeam) {
					if (currentPlayer == tplaynum) {
						cricketView.roundShow(i, (currentRound - 3 + i - 1) * 2 + 1, currentRound+1);
					} else {
						cricketView.roundShow(i, (currentRound - 3 + i - 1) * 2 + 2, currentRound+1);
					}
				}else {
					cricketView.roundShow(i, currentRound - 3 + i, currentRound+1);
				}
				cricketView.scoreMark(i, 0, dataT[0][4]);
				cricketView.scoreMark(i, 1, dataT[1][4]);
				cricketView.scoreMark(i, 2, dataT[2][4]);
			}else {
				int[][] dataT = player[currentPlayer].getData(i);
				if(Game.IsTeam) {
					if (currentPlayer == tplaynum) {
						cricketView.roundShow(i, i*2 + 1, currentRound+1);
					} else {
						cricketView.roundShow(i, i*2 + 2, currentRound+1);
					}
				}else {
					cricketView.roundShow(i, i + 1, currentRound+1);
				}
				cricketView.scoreMark(i, 0, dataT[0][4]);
				cricketView.scoreMark(i, 1, dataT[1][4]);
				cricketView.scoreMark(i, 2, dataT[2][4]);
			}
		}
		for (int i = 0; i < Game.MaxPlayer; i++) {
			if(i == currentPlayer) {
				cricketView.overlapClose(currentPlayer);
			}else {
				cricketView.overlapShow(i);
			}
		}
		// Per dart, [1] = −1 means not thrown, [3] is the zone and [4] the marks. Darts with
		// neither fall back to the raw hit record or "MISS".
		int[][] data = player[currentPlayer].getData(currentRound);
		for (int i = 0; i < 3; i++) {
			if (data[i][1] == -1) {
				cricketView.dartsOpen(i);
			} else {
				if(data[i][3] == 0 && data[i][4] == 0) {
					if(hitZone[currentPlayer, currentRound, i] != 0) {
						if(hitZone[currentPlayer, currentRound, i] == 25) {
							if(hitTime[currentPlayer, currentRound, i] == 1) {
								cricketView.dartsShow(i,"Bull", false);
							}else if(hitTime[currentPlayer, currentRound, i] == 2) {
								cricketView.dartsShow(i,"DBull", false);
							}
						}else {
							cricketView.dartsShow(i,hitZone[currentPlayer, currentRound, i].ToString() + "x" + hitTime[currentPlayer, currentRound, i].ToString(), false);
						}
					}else {
						cricketView.dartsShow(i, "MISS", false);
					}
				}else {
					if(hitEvent != null && i == currentDart) {
						hitEvent(currentPlayer, data[i][3], data[i][4]);
					}
					if(data[i][3] == 25) {
						if(data[i][4] == 1) {
							cricketView.dartsShow(i,"Bull", true);
						}else if(data[i][4] == 2) {
							cricketView.dartsShow(i,"DBull", true);
						}
					}else {
						cricketView.dartsShow(i,data[i][3].ToString() + "x" + data[i][4].ToString(), true);
					}
				}
			}
		}
		cricketView.MPRShow(player[currentPlayer].getMPR(currentRound, currentDart));
		// The rating shown is derived from the same MPR value through the rank table.
		cricketView.ratingShow(calsatroRankData._MPR_getRank(float.Parse(player[currentPlayer].getMPR(currentRound, currentDart).ToString())));
		
		//自訂背景
		CustomBGSetPlayer(currentPlayer);
		
		//刷新設定按紐狀態
		if(currentDart == 0 && currentPlayer == 0 && currentRound == 0 &&
		   (Game.Type == GameType.Cricket || Game.Type == GameType.Cricket_200 || ((Game.Type == GameType.MedleyBob|| Game.Type== GameType.MedleyCricket) && GamePK.Type == GameType.Cricket))) {
			if (m_GameSettingButton.activeSelf == false && m_ishandicap)
			{
				m_GameSettingButton.SetActive(true);
			}
		}else {
			if(m_GameSettingButton.activeSelf) {
				m_GameSettingButton.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Undoes one dart. It works only away from the start of the match, never online, and at most
	/// returnMaxTimes × MaxPlayer times per match. It cancels pending turn changes, unlocks input,
	/// and clears a game-over state, hiding the winner window.
	/// </summary>
	public void returnDart() {
		int leftflag = 0;
		if(currentDart > 0 || currentPlayer > 0 || currentRound > 0) {
			//非連線對戰時
			if(Game.returnMaxTimes * Game.MaxPlayer > returnTimes && !Online.IsOnlineGame) {
				
				CancelInvoke();
				if(WaitToUpdateWaitCoroutine!=null) StopCoroutine(WaitToUpdateWaitCoroutine);
				lockInvoke = 0;
				EffectObject.Stop();
				Game.PlayAudio(AudioName.Back_External);
				if (m_gameoverflag || m_gameendflag) {
					m_gameoverflag = false;
					m_gameendflag = false;
					EndGame = -1;
					ShowWinner(false);
					if(m_gametips.GetComponent<GameTips>().IsRemoveDartPlaying()) {
						m_gametips.GetComponent<GameTips>().HideRemoveDartTips();
					}
				}else {
					m_gametips.GetComponent<GameTips>().HideRemoveDartTips();
				}
				returnTimes++;
				// Stepping back past dart 0 moves to the previous player's third dart, and past
				// player 0 to the previous round. For Bob's 27 the numbers are restored first, so
				// the lookup below finds the undone dart's zone.
				currentDart--;
				if (currentDart < 0) {
					leftflag = 1;
					currentDart = 2;
					currentPlayer--;
					if (currentPlayer < 0) {
						currentPlayer = Game.MaxPlayer - 1;
						currentRound--;
						//Bob's 27 回復上一輪的數字
						if(Game.Type == GameType.Bob_s27) {
							zone = (int[])zoneBackup[currentRound].Clone();
							for(int i = 0; i <= 6; i++) {
								if(zone[i] == 25) {
									cricketView.numberShow(i, "Bull");
								}else {
									cricketView.numberShow(i, zone[i].ToString());
								}
							}
						}
					}
					if(Game.IsTeam) {
						m_gametips.GetComponent<GameTips>().ShowRoundPlayerTips(currentRound*2+currentPlayer/2 + 1, GameParams.TeamPlayerLoc(currentPlayer), player[currentPlayer].name);
						teamViewControl();
					}else {
						m_gametips.GetComponent<GameTips>().ShowRoundPlayerTips(currentRound+1, currentPlayer, player[currentPlayer].name);
					}
					Game.PlayAudio(AudioName.GTWait);
				}
				// Takes off the marks stored in slot 4 of the undone dart, and in cut-throat the
				// points it gave each player, then marks the dart as not thrown (−1).
				int[][] data = player[currentPlayer].getData(currentRound);
				if (data[currentDart][4] > 0) {
					for (int i = 0; i < zone.Length; i++) {
						if (zone[i] == data[currentDart][3]) {
							player[currentPlayer].setAdditional(
								i, 
								player[currentPlayer].getAdditional(i) - data[currentDart][4]
							);
							break;
						}
					}
				}

				if(Game.Type == GameType.Cricket_cutthroat) {
					for(int i = 0 ; i < Game.MaxPlayer ; i++) {
						player[i].SetCTCricketScore(currentPlayer, currentRound, currentDart, 0);
					}
				}
				player[currentPlayer].ReduceEffCount(currentRound, currentDart);
				player[currentPlayer].setData(currentRound, currentDart, -1);
				updateFrame(true);
				ledctrl.setPlayer((currentPlayer + 1),true);
				refreshzonelight(leftflag);
			}
		}
	}

	/// <summary>
	/// Uploads each player's results. Online and medley games report their underlying type.
	/// Cut-throat uses its own score. Players without a real card, token or id are sent with the id
	/// "9".
	/// </summary>
	void pushLoginPlayerDate() {
		bool _isPlayer = false;
		int gameType = (int)Game.Type;
		if(Online.IsOnlineGame)
		{
			gameType = (int)GameType.CricketOnline;
		}
		else if(Game.Type==GameType.MedleyCricket|| Game.Type==GameType.MedleyBob)
		{
			gameType = (int)GamePK.Type;
		}

		for (int i = 0; i < Game.MaxPlayer; i++) {
			int getScore = 0;
			if(Game.Type == GameType.Cricket_cutthroat) {
				getScore = Game.Player[i].GetCTCricketTotalScore(0, Game.MaxRound - 1);
			}else {
				getScore = GetPlayerTotalScore(i, 0, Game.MaxRound - 1);
			}
			if (!Game.Player[i].card.isSparringCard &&
			    (!String.IsNullOrEmpty(Game.Player[i].token) || !String.IsNullOrEmpty(Game.Player[i].id))) { 
				if(Game.IsLeague) { 
					_DataPush.setPlayerDate(i,Game.MaxPlayer, gameType, Game.Player[i].id, String.Empty, Game.Player[i].getMPR(Game.MaxRound - 1, 3),
					                       getScore, Game.Player[i].getData(), Game.Player[i].getEffCount(), Game.Player[i].getAdditional(8));
				} else {
					_DataPush.setPlayerDate(i,Game.MaxPlayer, gameType, Game.Player[i].id, String.Empty, Game.Player[i].getMPR(Game.MaxRound - 1, 3),
					                       getScore, Game.Player[i].getData(), Game.Player[i].getEffCount(), Game.Player[i].getAdditional(6));
				}
				_isPlayer = true;
			} else { //訓練卡也需上傳資料
				_DataPush.setPlayerDate(i,Game.MaxPlayer, gameType, 9.ToString(), String.Empty, Game.Player[i].getMPR(Game.MaxRound - 1, 3), 
				                       getScore, Game.Player[i].getData(), Game.Player[i].getEffCount(), Game.Player[i].getAdditional(6));
			}
		}
		// The match result is sent only when at least one real player took part and no robot
		// played. Otherwise the push flag is cleared so IEGameLoadLevel does not wait for it.
		if (_isPlayer && Game.Online_Robot == false) //與電腦對戰不用
		{ 
			int winsIndex = Game.PlayerWinnerId + 1;
			if(Game.IsLeague)
			{ //聯賽決勝方
				_DataPush.pushDate(LeagueSystem.DATA.id, LeagueSystem.DATA.nowGameCount, LeagueSystem.DATA.nowGameLeg, winsIndex);
			}else
			{
				_DataPush.pushDate(String.Empty, 0, 0, winsIndex);
			}
		} else {
			DataPush.isSendPushData = false;
		}
	}

	// 扣除金額
	void pay_money() {
		bool isBusiness = false;
		if (GameParams.GetInstance().IsBusiness) {
			isBusiness = true;
		} else {
			isBusiness = false;
		}
		if(!isBusiness) {
			return;
		}
		//吃到飽模式不扣款
		if(isAllYouCanPlay) 
		{
			return;
		}

		if(Money == false && currentRound > 0) {

			if(Game.Type == GameType.MedleyBob || Game.Type == GameType.MedleyCricket) { 
				if(Game.IsTeam) {
					Money = true;
					int lessMoney = CoinController.GamePayMoney((int)GamePK.Type, Game.MaxPlayer);
					if(lessMoney != 0) {
						lessMoneyFlag = true;
						lessMoneyStart = System.DateTime.Now;
						PopupSystem.DisplayYesNoMessage(ScriptLocalization.Get("Coin_txtInsertCoin1") + lessMoney 
						                                + ScriptLocalization.Get("Coin_txtInsertCoin2") + GameParams.Money_WAIT + ScriptLocalization.Get("Coin_txtInsertCoin3"), BackToMainScene, 
						                                lessMoneyClick, ScriptLocalization.Get("PlayerInfo_BtnBackMenu"),ScriptLocalization.Get("OnlineMenu_TxtConfirm"));
						Message.Left += BackToMainScene;
						Message.Right += lessMoneyClick;
						//右鍵也需要清除計數
						Message.Right += PopupSystem.BtnClickedForKeyBoard;
						StartCoroutine(rePaid(GamePK.Type, Game.MaxPlayer));
					}
				} else {
					Money = true;
					int lessMoney = CoinController.GamePayMoney((int)GamePK.Type, Game.MaxPlayer);
					if (lessMoney != 0) {
						lessMoneyFlag = true;
						lessMoneyStart = System.DateTime.Now;
						PopupSystem.DisplayYesNoMessage(ScriptLocalization.Get("Coin_txtInsertCoin1") + lessMoney 
						                                + ScriptLocalization.Get("Coin_txtInsertCoin2") + GameParams.Money_WAIT + ScriptLocalization.Get("Coin_txtInsertCoin3"), BackToMainScene, 
						                                lessMoneyClick, ScriptLocalization.Get("PlayerInfo_BtnBackMenu"), ScriptLocalization.Get("OnlineMenu_TxtConfirm"));
						Message.Left += BackToMainScene;
						Message.Right += lessMoneyClick;
						Message.Right += PopupSystem.BtnClickedForKeyBoard;
						StartCoroutine(rePaid(GamePK.Type, Game.MaxPlayer));
					}
				}
			} else {
				Money = true;
				int lessMoney = CoinController.GamePayMoney((int)Game.Type, Game.MaxPlayer);
				if (lessMoney != 0) {
					lessMoneyFlag = true;
					lessMoneyStart = System.DateTime.Now;
					PopupSystem.DisplayYesNoMessage(ScriptLocalization.Get("Coin_txtInsertCoin1") + lessMoney 
					                                + ScriptLocalization.Get("Coin_txtInsertCoin2") + GameParams.Money_WAIT + ScriptLocalization.Get("Coin_txtInsertCoin3"), BackToMainScene, 
					                                lessMoneyClick, ScriptLocalization.Get("PlayerInfo_BtnBackMenu"), ScriptLocalization.Get("OnlineMenu_TxtConfirm"));
					Message.Left += BackToMainScene;
					Message.Right += lessMoneyClick;
					Message.Right += PopupSystem.BtnClickedForKeyBoard;
					StartCoroutine(rePaid(Game.Type, Game.MaxPlayer));
				}
			}
		}
	}

	/// <summary>
	/// 決定哪些區域該被亮燈背光
	/// </summary>
	/// <param name="flag"></param>
	void refreshzonelight(int flag) {
		int i, j, k;
		int g_number1 = 0, g_number2 = 0, g_number3 = 0, g_number4 = 0;
		for (i = 0; i < zone.Length; i++) {
			k = 0;
			g_number2 = 0;
			if(isZoneLocked(i)) {
				k = 0;
			}else {
				k = 1;
			}
			if(Game.IsTeam) {

				if(player[currentPlayer].getAdditional(i) + player[Game.TeamPlayer[currentPlayer]].getAdditional(i) > 2) {
					g_number4 = 1;
				}else {
					g_number4 = 0;
				}

			}else {
				if(player[currentPlayer].getAdditional(i) > 2) {
					g_number4 = 1;
				}else {
					g_number4 = 0;
				}
			}
			for(j = 0 ; j < Game.MaxPlayer ; j++)
			{
				if(Game.Type == GameType.Random && player[j].getAdditional(i) > 0)  //未知數規則：已有玩家命中的區域
				{
					g_number2 = 1;
					break;
				}
			}
			if (Game.Type == GameType.Random && g_number2 == 0) {
				k = 0;
			}

			if (k != m_zonestu[i]) {
				m_zonestu[i] = k;
				g_number1 = 1;
			}
			if(m_zonestulight[i] != g_number4) {
				m_zonestulight[i] = g_number4;
				g_number3 = 1;
			}
		}
		int[] g_zonenum = new int[zone.Length];
		for (i = 0; i < g_zonenum.Length; i++) {
			g_zonenum[i] = zone[i] * m_zonestu[i];
		}
		if (g_number1 == 1 || flag == 1) {
			ledctrl.setlightzone(g_zonenum,m_zonestulight,true);
		} else if (g_number3 == 1) {
			ledctrl.setlightzone(g_zonenum,m_zonestulight,true);
		}
	}

	/// <summary>
	/// 遊戲結束：顯示贏家後進入結束程序
	/// </summary>
	public IEnumerator GameOver_wait() {
		m_gameoverflag = true;
		yield return new WaitForSeconds(1f);
		if (m_gameoverflag)	{
			ShowWinner();
			onlineConversationsSystem.showConversations = true;
			yield return new WaitForSeconds(GameParams.GAMEOVER_WAIT);
			if (m_gameoverflag)	{
				EffectObject.Stop();
				GameOverProcess();
			}
		}
	}

	/// <summary>
	/// Sends one point call for each player who has a token, with the kind of match as its
	/// category; single-player games send none.
	/// </summary>
	void PushVPoint(){
		if(Game.MaxPlayer < 2){
			return;
		}
		string gameType = string.Empty;
		if(Online.IsOnlineGame) 
		{
			gameType = "online";
		}
		else if  (Game.Type == GameType.MedleyBob || Game.Type==GameType.MedleyCricket)
		{
            gameType = "medley";
		}else
		{
			gameType = "basic";
		}
		
		for(int determineplayerIndex = 0; determineplayerIndex < Game.MaxPlayer; determineplayerIndex++)
		{
			if(!String.IsNullOrEmpty(player[determineplayerIndex].token))
			{
				API.VPointAdd(player[determineplayerIndex].token, Game.Mac, gameType);				
			}
		}

	}

	/// <summary>
	/// 結束遊戲程序
	/// </summary>
	private void GameOverProcess() {
		Game.Player = player;
		setPlayerRank();
		DataPush.isSendPushData = true;
		PushVPoint();
		pushLoginPlayerDate();
		GameObject.Find("/WebCamera").GetComponent<WebCamTest>().Stop();
		WebCamLocal.GetComponent<LocalCamera>().Stop();
		StartCoroutine(IEGameLoadLevel());
	}
	
	IEnumerator IEGameLoadLevel() {
		while(DataPush.isSendPushData) {
			yield return null;
		}
		Game.LoadLevel(SceneMenu.GameOver);
	}
	// 獎杯視窗
	void ShowWinner(bool show = true) {
		Earth.instance.CloseEarth();
		if(!show){
			m_WinnerShow.transform.localScale = new Vector3(0, 0, 0);
			m_WinnerShow.SetActive(false);
			return;
		}
		int winner = 0;
		int mosthitscore = 0;
		int leastsocre = 999;
		int TempTotalScore = 0;
		int checkzone = 0;
		int zoneValue2; 

		if(Game.IsTeam) {
			int player1totalscore = GetPlayerTotalScore(0, 0, Game.MaxRound - 1);
			int player2totalscore = GetPlayerTotalScore(1, 0, Game.MaxRound - 1);
			if(player1totalscore == player2totalscore) {
				int opponentWinCount = 0; 
				for(zoneValue2 = 0 ; zoneValue2 < zone.Length ; zoneValue2++) {
					if(player[1].getAdditional(zoneValue2) + player[3].getAdditional(zoneValue2) < 3) {
						winner = 0;
						break;
					}
					opponentWinCount++;
				}
				if(opponentWinCount > 6) {
					winner = 1;
				}
			}else if(player1totalscore > player2totalscore) {
				winner = 0;
			}else {
				winner = 1;
			}
		}else {
			if(Game.MaxPlayer == 1) {
				winner = 0;
			}else if(Game.Type == GameType.Cricket_cutthroat) { 
				// Solo: best score (lowest for cut-throat, highest otherwise), preferring a top
				// scorer who closed every zone. The inner loop leaves checkzone at 7 when all
				// seven are closed and −1 when not. If none qualifies, the first top scorer wins.
				for (zoneValue2 = 0; zoneValue2 < Game.MaxPlayer; zoneValue2++) {
					TempTotalScore = player[zoneValue2].GetCTCricketTotalScore(0, Game.MaxRound - 1);
					if (leastsocre > TempTotalScore) {
						leastsocre = TempTotalScore;
					}
				}
				winner = -1;
				for (zoneValue2 = 0; zoneValue2 < Game.MaxPlayer; zoneValue2++) {
					if (player[zoneValue2].GetCTCricketTotalScore(0, Game.MaxRound - 1) == leastsocre) {
						for (checkzone = 0; checkzone < zone.Length; checkzone++) {
							if (player[zoneValue2].getAdditional(checkzone) < 3) {
								checkzone = -1;
								break;
							}
						}
						if (checkzone > 0) {
							winner = zoneValue2;
							break;
						}
					}
				}
				if (winner < 0) {
					for (zoneValue2 = 0; zoneValue2 < Game.MaxPlayer; zoneValue2++) {
						if (player[zoneValue2].GetCTCricketTotalScore(0, Game.MaxRound - 1) == leastsocre) {
							winner = zoneValue2;
							break;
						}
					}
				}
			}else {
				for (zoneValue2 = 0; zoneValue2 < Game.MaxPlayer; zoneValue2++) {
					TempTotalScore = GetPlayerTotalScore(zoneValue2, 0, Game.MaxRound - 1);
					if (mosthitscore < TempTotalScore) {
						mosthitscore = TempTotalScore;
					}
				}
				winner = -1;
				for (zoneValue2 = 0; zoneValue2 < Game.MaxPlayer; zoneValue2++) {
					if (GetPlayerTotalScore(zoneValue2, 0, Game.MaxRound - 1) == mosthitscore) {
						for (checkzone = 0; checkzone < zone.Length; checkzone++) {
							if (player[zoneValue2].getAdditional(checkzone) < 3) {
								checkzone = -1;
								break;
							}
						}
						if (checkzone > 0) {
							winner = zoneValue2;
							break;
						}
					}
				}
				if (winner < 0) {
					for (zoneValue2 = 0; zoneValue2 < Game.MaxPlayer; zoneValue2++) {
						if (GetPlayerTotalScore(zoneValue2, 0, Game.MaxRound - 1) == mosthitscore) {
							winner = zoneValue2;
							break;
						}
					}
				}
			}
		}

		// In a staked match where the opponent went offline, the local player, matched by
		// nickname, is shown as the winner.
		if(onlineOISetting.StakeVpoint_bet > 0 && PlayerObject._offLine){
			for(int dataindex = 0; dataindex < Game.MaxPlayer; dataindex++)
			{
				if(Game.Player[dataindex].name == PlayerInfoPool.GetInfo(0, "nickname"))
				{
					winner = dataindex;
				}
			}
			Debug.LogError(" winner :" + Game.Player[winner].name);
		}
		m_WinnerShow.SetActive(true);
		if(Online.IsOnlineGame) {
			m_WinnerShow.transform.FindChild("ReturnBtn").gameObject.SetActive(false);
		}
		try {
			m_WinnerShow.transform.Find("Image").gameObject.GetComponent<Image>().sprite = Sprite.Create(Game.Player[winner].photoMaterial.mainTexture as Texture2D, new Rect(0,0,Game.Player[winner].photoMaterial.mainTexture.width,Game.Player[winner].photoMaterial.mainTexture.height),new Vector2(0.5f,0.5f));
		}catch(Exception ex) {
			Log.Show(ex.Message);
		}
		m_WinnerShow.transform.Find("Frame").gameObject.GetComponent<RawImage>().texture = winshowpic[winner];
		m_WinnerShow.transform.Find("Name").gameObject.GetComponent<Text>().text = Game.Player[winner].name;
		iTween.ScaleTo(m_WinnerShow, iTween.Hash("x",1, "y", 1, "z",1, "time", .5f));
		Game.PlayAudio(AudioName.PlayerWin);
	}

	// to sure zone is closure or not.
	public bool isZoneClosed(int tplayer, int tzoneloc) {
		bool returnflag = true;
		//團隊判斷
        if(Game.IsTeam) {
        	if(tplayer % 2 == 0) {
        		if(player[1].getAdditional(tzoneloc) + player[3].getAdditional(tzoneloc) < 3) {
        			returnflag = false;
        		}
        	}else {
        		if(player[0].getAdditional(tzoneloc) + player[2].getAdditional(tzoneloc) < 3) {
        			returnflag = false;
        		}
        	}
        }else {
			
			if(Game.MaxPlayer == 1) { //1人遊玩不成立關門條件
				return false;
			}
			int i = 0;
			for(i = 0 ; i < Game.MaxPlayer ; i++) {
				if(tplayer != i && player[i].getAdditional(tzoneloc) < 3) {
					returnflag = false;
					break;
				}
			}
        }
		return returnflag;
	}

	/// <summary>
	/// True when every side has 3 or more marks on the zone, so nobody can score on it; always
	/// false with one player.
	/// </summary>
	public bool isZoneLocked(int tzoneloc) {
		bool returnflag = true;
		//團隊判斷
		if(Game.IsTeam) {
			if(player[0].getAdditional(tzoneloc) + player[2].getAdditional(tzoneloc) < 3
				|| player[1].getAdditional(tzoneloc) + player[3].getAdditional(tzoneloc) < 3) {
				returnflag = false;
			}
		}else {
			if(Game.MaxPlayer == 1) {
				return false;
			}
			int i = 0;
			for(i = 0 ; i < Game.MaxPlayer ; i++) {
				if(player[i].getAdditional(tzoneloc) < 3) {
					returnflag = false;
					break;
				}
			}
		}
		return returnflag;
	}

	DateTime lessMoneyStart;

	/// <summary>
	/// Checks the payment every 0.2 s and updates the countdown. If the wait were 30 s and 12.4 s
	/// had passed, it shows 17. On timeout it leaves to the menu; once paid it unblocks input and
	/// removes the key hooks.
	/// </summary>
	IEnumerator rePaid(GameType type, int maxPlayer) {
		yield return new WaitForSeconds(0.2f);
		int lessMoney = CoinController.GamePayMoney((int)type, maxPlayer);
		if(lessMoney!=0) {
			if((System.DateTime.Now - lessMoneyStart).TotalSeconds < GameParams.Money_WAIT) {
				PopupSystem.YESNOMESSAGETEXT.text = ScriptLocalization.Get("Coin_txtInsertCoin1") + lessMoney 
					+ ScriptLocalization.Get("Coin_txtInsertCoin2") + ((int)(GameParams.Money_WAIT - (System.DateTime.Now - lessMoneyStart).TotalSeconds)).ToString()
					+ ScriptLocalization.Get("Coin_txtInsertCoin3");
				StartCoroutine(rePaid(type, maxPlayer));
			}else {
				BackToMainScene();
			}
		}else {
			lessMoneyFlag = false;
			Message.Right -= lessMoneyClick;
			Message.Right -= PopupSystem.BtnClickedForKeyBoard;
			PopupSystem.ClearPopup();
		}
	}

	/// <summary>
	/// Removes every key hook that pay_money added before leaving, so no handler stays attached to
	/// the next scene.
	/// </summary>
	void BackToMainScene() {
		Message.ClearRecv();
		Message.Left -= BackToMainScene;
		Message.Right -= lessMoneyClick;
		Message.Right -= PopupSystem.BtnClickedForKeyBoard;
		if (Online.IsOnlineGame){
			Online.GameOver();
		}

		PopupSystem.ClearPopup();
		Game.LoadLevel(SceneMenu.Menu);
	}

	/// <summary>
	/// Shows the shortfall popup again after 0.2 s, using Game.Type for the amount.
	/// </summary>
	void lessMoneyClick() {
		StartCoroutine(lessMoneyClickCoroutine());
	}

	IEnumerator lessMoneyClickCoroutine() {
		yield return new WaitForSeconds(0.2f);
		int lessMoney = CoinController.GamePayMoney((int)Game.Type, Game.MaxPlayer);
		PopupSystem.DisplayYesNoMessage(ScriptLocalization.Get("Coin_txtInsertCoin1") + lessMoney 
			+ ScriptLocalization.Get("Coin_txtInsertCoin2") + GameParams.Money_WAIT + ScriptLocalization.Get("Coin_txtInsertCoin3"), BackToMainScene, 
			lessMoneyClick, ScriptLocalization.Get("PlayerInfo_BtnBackMenu"), ScriptLocalization.Get("OnlineMenu_TxtConfirm"));
	}

	public void teamViewShow() {
		teamView.gameObject.SetActive(true);
	}

	void OnDestroy() {
        bluetoothAndroid.echoSerialnumber();
        Online.isAroundEnd = false;
        Game.Online_Robot = false;
	}

	/// <summary>
	/// Lights the team panels for the side whose turn it is: children 0 and 3 for players 0/2,
	/// children 1 and 2 for players 1/3.
	/// </summary>
	public void teamViewControl() {
		print(currentPlayer);
		teamView.GetChild(0).gameObject.SetActive(false);
		teamView.GetChild(1).gameObject.SetActive(false);
		teamView.GetChild(2).gameObject.SetActive(false);
		teamView.GetChild(3).gameObject.SetActive(false);
		if(currentPlayer == 0 || currentPlayer == 2) {
			teamView.GetChild(0).gameObject.SetActive(true);
			teamView.GetChild(3).gameObject.SetActive(true);
		}else {
			teamView.GetChild(1).gameObject.SetActive(true);
			teamView.GetChild(2).gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Every tip takes a new counter value, so only the timer of the latest tip clears the popup
	/// and an older timer cannot remove a newer message.
	/// </summary>
	int m_tipscounter = 0;
	public void ShowPopTips(string str, int lastsec) {
		PopupSystem.DisplayHintMessage(str,null,80);
		m_tipscounter++;
		StartCoroutine(hidetips(m_tipscounter, lastsec));
	}

	IEnumerator hidetips(int counter, int lastsec) {
		yield return new WaitForSeconds(lastsec);
		if(counter == m_tipscounter) {
			PopupSystem.ClearPopup();
		}
	}

	public bool m_waitEffPlayFlag = false;
	/// <summary>
	/// p_Dart is the last thrown dart. Effect code −1 plays the hit sound and LEDs; codes 0 and 1
	/// play the bull effect, through a coroutine that holds m_waitEffPlayFlag on the third dart;
	/// other codes play the sound and a delayed effect with the marks of all three darts.
	/// </summary>
	public int SetEffectPlay(int[][] data) {
		int reValue = 0;
		int p_Dart = 0;
		bool m_islongeff = false;
		for (int i = 0; i < data.Length; i++) {
			if(data[i][1] != -1) {
				p_Dart = i;
			}
		}
		if(p_Dart == 2) {
			m_islongeff = true;
		}
 		reValue = (int)EffectObject.getEffectCode(data);
		if(reValue == -1) {
			PlayHitAudio(data, p_Dart);
			ledctrl.darthit(data[p_Dart][3],data[p_Dart][4]);
		}else if(reValue == 0 || reValue == 1) {
			if(!m_islongeff) {
				EffectObject.PlayEffect(currentPlayer, (EffectObject.effectCode)reValue,false,0,0,0, PlayObjectType.Serialized, "bullanddbull",Bull_effect);
			}else {
				StartCoroutine(IE_PlayBullEffect(reValue));
			}
			ledctrl.darthit(data[currentDart][3],data[currentDart][4]);
		}else{
			PlayHitAudio(data, p_Dart);
			StartCoroutine(delayedEffPlay(reValue,data[0][4],data[1][4],data[2][4]));
		}
		return reValue;
	}

	// 命中音效
	void PlayHitAudio(int[][] data, int p_Dart) {
		int reValue = 1;
		int valueNum = data[p_Dart][3];
		int timesPerZone = data[p_Dart][4];
		string filename = string.Empty;
		string filename2 = string.Empty;
		switch(timesPerZone) 
		{
		case 1: //1倍
			if (valueNum <= 20) {
				if(!String.IsNullOrEmpty(player[currentPlayer].soundEffect.Single[reValue])) {
					filename = player[currentPlayer].soundEffect.Single[reValue];
				}
				AudioName defaultEffect = AudioName.Hit_X1;
				filename2 = defaultEffect.ToString();
				break;
			}else {
				break;
			}
		case 2: //2倍
			if (valueNum <= 20) {
				if(!String.IsNullOrEmpty(player[currentPlayer].soundEffect.Double[reValue])) {
					filename = player[currentPlayer].soundEffect.Double[reValue];
				}
				AudioName defaultEffect = AudioName.Hit_X2;
				filename2 = defaultEffect.ToString();
				break;
			}else {
				break;
			}
		case 3: //3倍
			if(!String.IsNullOrEmpty(player[currentPlayer].soundEffect.Triple[reValue])) {
				filename = player[currentPlayer].soundEffect.Triple[reValue];
			}
			AudioName defaultEffect2 = AudioName.Hit_X3;
			filename2 = defaultEffect2.ToString();
			break;
		default:
			if(!String.IsNullOrEmpty(player[currentPlayer].soundEffect.Miss[reValue])) {
				filename = player[currentPlayer].soundEffect.Miss[reValue];	
			}
			filename2 = AudioName.Miss.ToString();
			break;
		}
		AudioClip audioClip = Resources.Load("Audio/" + filename, typeof(AudioClip)) as AudioClip;
		if (audioClip != null) {
			Game.PlayAudio(filename); 
		} else {
			Game.PlayAudio(filename2);
		}
	}

	/// <summary>
	/// Holds m_waitEffPlayFlag for the bull effect's length, so the turn does not end and the
	/// remove-dart tips do not show while it plays.
	/// </summary>
	IEnumerator IE_PlayBullEffect(int p_reValue) {
		m_waitEffPlayFlag = true;
		EffectObject.PlayEffect(currentPlayer, (EffectObject.effectCode)p_reValue,false,0,0,0, PlayObjectType.Serialized, "bullanddbull",Bull_effect);
		yield return new WaitForSeconds(GlobalData.GameBull_DBull_Time);
		m_waitEffPlayFlag = false;
	}

	/// <summary>
	/// Waits EFF_DELAY, plays the effect with the three darts' marks, and keeps m_waitEffPlayFlag
	/// set for 3.5 s more.
	/// </summary>
	public IEnumerator delayedEffPlay(int effcode,int mark1 = 0, int mark2 = 0, int mark3 = 0) {
		m_waitEffPlayFlag = true;
		yield return new WaitForSeconds(GameParams.EFF_DELAY);
		EffectObject.PlayEffect(currentPlayer, (EffectObject.effectCode)effcode,true,mark1,mark2,mark3, PlayObjectType.Serialized,string.Empty,null);
		yield return new WaitForSeconds(3.5f);
		m_waitEffPlayFlag = false;
	}

	/// <summary>
	/// Sends two LED commands, then after 1 s restores the current player's light and the zone
	/// lights.
	/// </summary>
	public IEnumerator OverKillLedShow() {
		//OVER KILL 燈效
		ledctrl.sendcmd(37,69,0,2);
		ledctrl.sendcmd(36,21,10,120);
		yield return new WaitForSeconds(1.0f);
		ledctrl.setPlayer((currentPlayer + 1),true);
		refreshzonelight(1);
	}

	public int m_autoexitcounter;
	public float m_lastactivetime;
	public void autoExitReset() {
		m_autoexitcounter = 0;
		m_autoexittime = -1;
		m_lastactivetime = Time.time;
		if(PopupSystem.IsHintMessageShowing() && m_autoOutFlag) {
			PopupSystem.ClearPopup();
			m_autoOutFlag = false;
		}
	}

	/// <summary>
	/// Counts frames without input. After 500 such frames, every 20th one compares the seconds
	/// since the last input with AUTO_EXIT: past it the scene goes to the menu, and under 31 s left
	/// a countdown shows. With AUTO_EXIT 300 and 280 s idle it shows 20.
	/// </summary>
	public void autoexitprocess(int data) {
		if(data == -1) {
			m_autoexitcounter++;
			if(m_autoexitcounter > 500 && m_autoexitcounter % 20 == 0) {
				int getsecond = Convert.ToInt32(Time.time - m_lastactivetime);
				if(getsecond > GameParams.AUTO_EXIT) {
					CancelInvoke();
					PopupSystem.ClearPopup();
					GameObject.Find("/WebCamera").GetComponent<WebCamTest>().Stop();
					WebCamLocal.GetComponent<LocalCamera>().Stop();
					Game.LoadLevel(SceneMenu.Menu);
				}else if(GameParams.AUTO_EXIT - getsecond < 31) {
					autoExitShow(GameParams.AUTO_EXIT - getsecond);
				}
			}
		}else {
			autoExitReset();
		}
	}

	public bool m_autoOutFlag = false;
	/// <summary>
	/// Updates the popup only when the shown second changes; the popup's callback resets the timer.
	/// </summary>
	public void autoExitShow(int lasttime) {
		if(lasttime != m_autoexittime) {
			if(!PopupSystem.IsHintMessageShowing()) {
				PopupSystem.DisplayHintMessage("Auto Exit in\n" + lasttime,autoExitReset,80);
				m_autoOutFlag = true;
			}else {
				PopupSystem.ChangeHintMessage("Auto Exit in\n" + lasttime);
			}
			m_autoexittime = lasttime;
		}
	}
	/// <summary>
	/// Opens the handicap panel only before the first dart and only for Cricket, Cricket_200 or a
	/// medley playing Cricket.
	/// </summary>
	public void onBtnSetting() {
		if (m_ishandicap)
		{
			if (currentRound == 0 && currentDart == 0 && currentPlayer == 0)
			{
				if ((Game.Type == GameType.Cricket || Game.Type == GameType.Cricket_200 || ((Game.Type == GameType.MedleyBob || Game.Type == GameType.MedleyCricket) && GamePK.Type == GameType.Cricket)))
				{
					m_GameSetting.SetActive(true);
					Game.PlayAudio(AudioName.OpenSetting);
				}
			}
		}
	}
	public void onBtnSettingSave() {
		Game.PlayAudio(AudioName.ClickOK);
		m_GameSetting.SetActive(false);
	}

	//---SET AUTO HANDICAP SCORE START
	int[] m_handicapscore;
	/// <summary>
	/// Every handicap stays 0 when any player lacks a token or id, has a rating below 3 (or a
	/// teammate below 3), or maps to an MPR of 0 or less. In teams the rating is the integer
	/// average with the teammate. Each handicap is the converted highest rating minus the player's
	/// own, so the strongest player gets 0.
	/// </summary>
	void AutoHandicapScoreInit() {
		m_handicapscore = new int[4];
		int i = 0;
		int[] MPRList = new int[4];
		float[] tempMPR = new float[4];
		int tmin = 9999;
		int highestMRPRating = 0;//最高rating
		int[] mrp_Rating = new int[4];
		for (i = 0; i < Game.MaxPlayer; i++) {
			if(String.IsNullOrEmpty(Game.Player[i].token) || String.IsNullOrEmpty(Game.Player[i].id)) {
				return;
			}
			int getRating;
			if(Game.IsLeague) {
				getRating = GameParams.GetInstance().RankingStrToInt(Game.Player[i].rankarg);
				mrp_Rating[i] = getRating;
			}else {
				getRating = GameParams.GetInstance().RankingStrToInt(Game.Player[i].ratingCR);
				mrp_Rating[i] = getRating;
			}
			if(getRating < 3) {
				return;
			}
			if(Game.IsTeam) {
				if(GameParams.GetInstance().RankingStrToInt(Game.IsLeague ? Game.Player[Game.TeamPlayer[i]].rankarg : Game.Player[Game.TeamPlayer[i]].ratingCR) < 3) {
					return;
				}
				if(Game.IsLeague) {
					getRating = (getRating + GameParams.GetInstance().RankingStrToInt(Game.Player[Game.TeamPlayer[i]].rankarg))/2;
					mrp_Rating[i] = getRating;
				}else {
					getRating = (getRating + GameParams.GetInstance().RankingStrToInt(Game.Player[Game.TeamPlayer[i]].ratingCR))/2;
					mrp_Rating[i] = getRating;
				}
			}
			if (highestMRPRating < getRating)
			{
				highestMRPRating = getRating;
			}

			tempMPR[i] = calsatroRankData.RatingToMPR(getRating)/3;
			if(tempMPR[i] > 0) {
				MPRList[i] = (int)Math.Ceiling((21 / tempMPR[i]));
				if(tmin > MPRList[i]) {
					tmin = MPRList[i];
				}
			}else {
				return;
			}
		}
		//依最高 rating 計算差分
		for (i = 0; i < Game.MaxPlayer; i++)
		{
			CalsatroRankData _CalsatroRankdata = new CalsatroRankData();
			_CalsatroRankdata.init();
			m_handicapscore[i] = _CalsatroRankdata.CalsaTroToLorreNiaRating(highestMRPRating) -  _CalsatroRankdata.CalsaTroToLorreNiaRating(mrp_Rating[i]);
		}
	}

	/// <summary>
	/// Returns 0 for an index outside the table instead of throwing.
	/// </summary>
	public int GetAutoHandicapScore(int player) {
		int re = 0;
		if(player > -1 && player < m_handicapscore.Length) {
			re = m_handicapscore[player];
		}
		return re;
	}

	//---SET AUTO HANDICAP SCORE END

	// 找到目前對應位置
	public int GetZoneLoc(int hitzone) {
		int re = -1;
		for(int i = 0 ; i < zone.Length ; i++) {
			if(hitzone == zone[i]) {
				re = i;
				break;
			}
		}
		return re;
	}

	/// <summary>
	/// 取得玩家（團隊）總分
	/// </summary>
	private int GetPlayerTotalScore(int p, int roundstart, int roundend) {
		int getScore;
		if(Game.IsTeam) {
			if(p == 0 || p == 2) {
				getScore = player[0].getTotalScore(0, currentRound) + player[2].getTotalScore(0, currentRound) + player[0].getAdditional(9);
			}else {
				getScore = player[1].getTotalScore(0, currentRound) + player[3].getTotalScore(0, currentRound) + player[1].getAdditional(9);
			}
		}else {
			getScore = player[p].getTotalScore(roundstart, roundend) + player[p].getAdditional(9);
		}
		return getScore;
	}

	/// <summary>
	/// 區域與分數重新刷新
	/// </summary>
	public void ZoneScoreReFresh() {
		for(int j = 0; j < zone.Length; j++) {
			cricketView.ZoneTextUnLock(j);
			int g_zonereferhtemp;
			if(Game.IsTeam) {
				if(isZoneLocked(j)) {
					cricketView.lightShow(0,j,3);
					cricketView.lightShow(1,j,3);
					cricketView.ZoneTextLock(j);
				}else {
					g_zonereferhtemp = player[0].getAdditional(j) + player[2].getAdditional(j);
					if(g_zonereferhtemp > 3) {
						g_zonereferhtemp = 3;
					}
					cricketView.lightShow(0, j, g_zonereferhtemp - 1);
					g_zonereferhtemp = player[1].getAdditional(j) + player[3].getAdditional(j);
					if(g_zonereferhtemp > 3) {
						g_zonereferhtemp = 3;
					}
					cricketView.lightShow(1, j, g_zonereferhtemp - 1);
				}
			}else {
				int tempjj;
				for(tempjj = 0; tempjj < Game.MaxPlayer; tempjj++) {
					if(isZoneLocked(j)) {
						cricketView.lightShow(tempjj,j,3);
						cricketView.ZoneTextLock(j);
					}else {
						g_zonereferhtemp = player[tempjj].getAdditional(j);
						if(g_zonereferhtemp > 3) {
							g_zonereferhtemp = 3;
						}
						cricketView.lightShow(tempjj,j,g_zonereferhtemp - 1);
					}
				}
			}
		}
		for (int i = 0; i < Game.MaxPlayer; i++) {
			cricketView.playerShow(i, player[i].name, GetPlayerTotalScore(i ,0, currentRound));
		}
	}

	/// <summary>
	/// 自訂背景初始化
	/// </summary>
	void CustomBGInit() {
		string [] tempstring = {String.Empty,String.Empty,String.Empty,String.Empty};
		bool[] tempbool = new bool[4];
		for (int i = 0; i < Game.MaxPlayer; i++) {
			tempstring[i] = player[i].customBG.Cricket;
			tempbool[i] = player[i].customBG.dbg_Cricket;
		}

		gameObject.GetComponent<CustomBG>().SetBGList(tempstring, tempbool);
	}
	/// <summary>
	/// 自訂背景設定玩家 切換背景
	/// </summary>
	/// <param name="player"> player</param>
	void CustomBGSetPlayer(int player) {
		gameObject.GetComponent<CustomBG>().SetCurrentPlayer(player);
	}
}
