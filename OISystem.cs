/*
 * Runs one countdown darts game scene, in which players count a start score down to exactly zero
 * under optional in and out rules, for local, web, online and robot players. Awake reorders
 * players for team and freeze play. Start reads the round count, resets each player's additional
 * slots, draws the UI and applies in/out rules and handicaps. Each Update reads one input value
 * for the current player type, turns it into a zone and multiplier with DataMap.GetScore, handles
 * the navigation keys, then records the dart and checks opening, bust and finish, with updateWait
 * moving play to the next turn. The turn position (currentPlayer, currentRound, currentDart),
 * lockInvoke and the game-end flags are shared by every step, and a finished game runs
 * GameOver_wait, then GameOverProcess, then a scene change once the result upload clears its flag.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System;
using System.Collections;
using System.Threading;
using MileRia.Assets.Script.Init;
using System.Timers;
using I2.Loc;
using UnityRawImage = UnityEngine.UI.RawImage;
using System.Collections.Generic;
using UnityGameObject = UnityEngine.GameObject;
using UnityText = UnityEngine.UI.Text;

/// <summary>
/// Per-player additional slots as this class uses them: 0 is the in rule and 1 the out rule (both
/// index openCloseState), 2 is 1 once the player has opened, 3 and 4 hold the round and dart of the
/// opening dart, 5 is the bull mode passed to the score map, and 6 is the handicap subtracted from
/// MaxScore.
/// </summary>
public class OISystem : MonoBehaviour
{
    /// <summary>
    /// Both values index openCloseState (0 Open, 1 Double, 2 Triple, 3 Master). Start passes them
    /// to IOinit in league games and to IOOnlineinit in online games; other games keep the
    /// per-player defaults that Start writes.
    /// </summary>
    public static int OISetIn = 0; /*OI in設定*/
    public static int OISetOut = 0; /*OI out設定*/
    private RobotHitTip robotHitTip;
    /// <summary>
    /// Target picked in the robot's aim phase as [multiplier, number]. The throw phase passes it to
    /// Robot.GetData, so it must be set before isRobotAim becomes true.
    /// </summary>
    private int[] _robotAimTarget;
    /// <summary>
    /// False means the robot must aim next; true means it has aimed and will throw once
    /// tempRobotDeley has counted down to zero.
    /// </summary>
    private bool isRobotAim;

    public Texture2D[] iconImage;
    public GameObject OpenButton;
    public GameObject CloseButton;
    public GameObject Setting;
    /// <summary>
    /// One whirling dart icon and one score label per dart of the turn. Start fills both arrays,
    /// and updateFrame shows the icon while a dart's raw value is -1 and the label once the dart
    /// has been recorded.
    /// </summary>
    private GameObject[] dartImage = new GameObject[3];
    private GameObject[] dartScore = new GameObject[3];
    public Transform LastDartsObj;
    public GameObject[] scoreBar = new GameObject[8];
    public GameObject m_gametips;
    /// <summary>
    /// Start overwrites this with the ShowLedtips setting, so the inspector value only matters
    /// before Start runs.
    /// </summary>
    public bool ShowLEDTips = true;/*是否使用最後三鏢提示 通過該標誌控制，預設開啟,桌機自動開啟進入*/
    public MeshRenderer openIn;
    public MeshRenderer openInText;
    public MeshRenderer openOut;
    public MeshRenderer openOutText;
    /// <summary>
    /// Start assigns GamePK.Player in PK games and Game.Player otherwise; GameOverProcess writes
    /// this array back to Game.Player before ranking.
    /// </summary>
    public PlayerObject[] player;
    /// <summary>
    /// Black overlay of the player highlighted last. updateFrame restores it before it picks the
    /// overlay of the new current player.
    /// </summary>
    private GameObject playerBlack;
    public GameObject bustBanner;
    /// <summary>
    /// UI圖片
    /// </summary>
    public GameObject[] dartsScoreUGUI;
    /// <summary>
    /// currentPlayer indexes player, currentRound runs from 0 up to Game.MaxRound - 1, and
    /// currentDart is 0 to 2 while throwing and 3 once the turn is done or busted. updateWait moves
    /// these values forward and returnDart moves them back.
    /// </summary>
    public int currentPlayer;
    private int currentRound;
    private int currentDart;
    /// <summary>
    /// Labels indexed by additional slots 0 and 1. GetRobotHitTarget compares these exact strings,
    /// trailing space included, so the text and the spaces must stay as they are.
    /// </summary>
    private string[] openCloseState = new string[] { "Open ", "Double ", "Triple ", "Master " };
    /// <summary>
    /// Set to 1 once the turn has three darts or has busted; Update then skips scoring and only
    /// waits for the remove-dart step or the OK key. updateWait and returnDart set it back to 0.
    /// </summary>
    private int lockInvoke;
    /// <summary>
    /// Counts undos across the whole game; returnDart allows at most Game.returnMaxTimes ×
    /// Game.MaxPlayer of them.
    /// </summary>
    private int returnTimes;
    /// <summary>
    /// Time.time values: until blockMiss passes, miss signals (0) are dropped, and until blockHit
    /// passes, board hits 1 to 82 are dropped.
    /// </summary>
    private float blockMiss;
    private float blockHit;
    /// <summary>
    /// Miss-block length set after a turn change and after the OK key, so a dart that lands while
    /// players swap is not counted as a miss.
    /// </summary>
    private const float blockZoneHitDelay = 3.2f;
    public GameObject[] hit_animation = new GameObject[3];
    public GameObject photoObj;
    public DataPush _DataPush;
    public OnlineConversationsSystem onlineConversationsSystem;
    public SoundRecord soundRecord;
    /// <summary>
    /// Chooses the longer first-idle wait for online turns until the first idle timeout, after
    /// which the shorter wait applies.
    /// </summary>
    private bool isOnlineFirstIdle = true;
    private EndDartObject m_enddarttips;
    private bool m_hasendtips;
    /// <summary>
    /// LED open state last sent to ledctrl. refreshintips sends again only when the new state
    /// differs or when it is forced.
    /// </summary>
    private int m_openstate;
    private System.Timers.Timer m_scoretimer;
    /// <summary>
    /// True once this game has been charged. pay_money checks it so that a game is charged at most
    /// once.
    /// </summary>
    private bool Money = false;
    private bool leftKeyFlag;
    private bool leftKeyFlagweb;
    /// <summary>
    /// m_gameoverflag is set as soon as GameOver_wait starts and is cleared by returnDart;
    /// GameOver_wait checks it after each wait, so an undo within the delay cancels the game over.
    /// </summary>
    private bool m_gameoverflag;
    /// <summary>
    /// Marks a finish or last turn whose award effect must play before the game over starts; Update
    /// then starts GameOver_wait on the OK key or once effects finish.
    /// </summary>
    private bool m_gameendflag;
    /// <summary>
    /// While set, Update discards all input every frame, so play pauses until rePaid succeeds or
    /// the scene changes.
    /// </summary>
    private bool lessMoneyFlag; /*金額不足的flag*/
    /// <summary>
    /// Guards onlineMenuSystem.Init so that it runs on the first scored dart of the game only.
    /// </summary>
    private bool firstHittedFlag;
    /// <summary>
    /// Seconds between the remove-dart prompt and an automatic turn change. 0 means the turn
    /// changes only on the OK key, except on the last turn of the game.
    /// </summary>
    private int m_removedarttime;
    public Transform teamView;
    private CalsatroRankData calsatroRankData;
    /// <summary>
    /// On and off textures for one side's light in PK team play; Change2v2UITexture replaces both
    /// when the sides have swapped.
    /// </summary>
    [System.Serializable]
    public class TeamUI
    {
        public UnityRawImage lightOn;
        public UnityRawImage lightOff;
    }

    public GameObject WebCamLocal;
    public GameObject m_WinnerShow;
    public Texture[] winshowpic;

    #region 開局結束提示
    public Transform m_EndDartTipsTransform;
    #endregion

    public TeamUI[] PKTeamUI;

    /// <summary>
    /// Start of the input delay. Update drops input until GameParams.START_DELAY seconds have
    /// passed since this time, which is reset at Start and at each turn change.
    /// </summary>
    public float m_startdelaystarttime;

    public GameObject Show_Bust_Text_Effect;

    public GameEvent Hitsocre_Event;
    public GameEvent BustMovie_End_Event;
    public GameEvent BustEvent;

    public delegate void HitEvent(int p_playerIndexm, int p_hitZone, int p_hitTimes);//第一參數是玩家Index，第二參數是Hit的Zone，第三參數是 1次、2次、3次
    public HitEvent hitEvent;

    [UnityEngine.SerializeField]
    private GameEvent OnRightClickEvent;
    [UnityEngine.SerializeField]
    private GameEvent OnStepChangeEvent;
    [UnityEngine.SerializeField]
    private GameEvent OnEndTipChangeEvent;

    /// <summary>
    /// Seconds a local online player has been idle this turn; reset by any hit, by the OK key and
    /// by a timeout.
    /// </summary>
    private float onlineIdleTime = 0f;
    [UnityEngine.SerializeField]
    private UnityGameObject idleTimeLeftObj;
    [UnityEngine.SerializeField]
    private UnityText idleTimeLeftText;

    [UnityEngine.SerializeField]
    private UnityGameObject testLed;

    /// <summary>
    /// Digit textures as [color row, digit]: row 0 yellow, 1 red, 2 green, 3 blue, columns 0 to 9.
    /// ChangeMainScoreColor copies one row into the main score display.
    /// </summary>
    private Texture[,] number_Color;

    private Robot robot;
    private GameSettingDatas sdata;

    /// <summary>
    /// 自由鏢獲取分數
    /// </summary>
    [UnityEngine.SerializeField]
    private UnityText[] Freeze_Scores;

    [UnityEngine.SerializeField]
    private GameObject FreezeObj;
    [UnityEngine.SerializeField]
    private GameObject freezeTip;
    [UnityEngine.SerializeField]
    private GameObject freezeFrame;
    [UnityEngine.SerializeField]
    private Texture[] freezeTeamFrame;

    /// <summary>
    /// Allyou 時間
    /// </summary>
    [UnityEngine.SerializeField]
    private UnityGameObject allYouCamPlayTimeObj;
    [UnityEngine.SerializeField]
    private UnityText allYouCanPlayTimeText;

    [UnityEngine.SerializeField]
    private GameObject HandicapObj;

    /// <summary>
    /// One sprite per player, built in Start from the photo materials; updateFrame shows the entry
    /// for currentPlayer.
    /// </summary>
    private Sprite[] playerPhotoSprites;

    private bool isAllYouCanPlay;
    public GameObject robotEffect;

    /// <summary>
    /// Kept so that returnDart can stop a pending automatic turn change before it calls updateWait.
    /// </summary>
    private IEnumerator WaitToUpdateWaitCoroutine;

    [UnityEngine.SerializeField]
    private Transform freezingEffect_Behine;
    [UnityEngine.SerializeField]
    private Transform freezingEffect_front;

    /// <summary>
    /// Counts LED open-state changes; setOIMasterLinux compares it before and after its wait to
    /// tell whether another change happened meanwhile.
    /// </summary>
    private int m_openflag;
    /// <summary>
    /// Makes GameOverProcess run once, even when both the OK key and GameOver_wait reach it.
    /// </summary>
    private bool m_gameoverprocessed;
    private DateTime lessMoneyStart;
    /// <summary>
    /// True while delayedEffPlay waits to start an effect. Update holds back the remove-dart prompt
    /// while it is set.
    /// </summary>
    public bool m_waitEffPlayFlag;

    /// <summary>
    /// Writes each side's remaining total into the two Freeze_Scores texts. IsFreezed parses those
    /// texts back, so this must run after scores change and before IsFreezed is asked about them.
    /// </summary>
    public void ChangeFreeze_Scores()
    {
        // Each side's remaining score is the sum of both partners. Freeze sides are players 0+2
        // and 1+3.
        Freeze_Scores[0].text = ((Game.MaxScore - player[0].getAdditional(6) - player[0].getTotalScore(0, currentRound)) + (Game.MaxScore - player[2].getAdditional(6) - player[2].getTotalScore(0, currentRound))).ToString();
        // Same sum for the side of players 1 and 3, for example (501 - 0 - 200) + (501 - 0 - 150)
        // = 652.
        Freeze_Scores[1].text = ((Game.MaxScore - player[1].getAdditional(6) - player[1].getTotalScore(0, currentRound)) + (Game.MaxScore - player[3].getAdditional(6) - player[3].getTotalScore(0, currentRound))).ToString();
    }

    /// <summary>
    /// A player is frozen when their partner's own remaining score is higher than the opposing
    /// side's combined score.
    /// </summary>
    private bool IsFreezed(int p_nowPlayer)
    {
        bool value = false;
        // Freeze_Scores[0] holds the side of players 0 and 2, and [1] holds the side of players 1
        // and 3, so each case compares the partner against the other text. Example for player 0:
        // partner 2 has 250 left and the other side has 200 combined, so 250 > 200 and player 0 is
        // frozen.
        switch (p_nowPlayer)
        {
            case 0:
                if ((Game.MaxScore - player[2].getAdditional(6) - player[2].getTotalScore(0, currentRound)) > int.Parse(Freeze_Scores[1].text))
                {
                    value = true;
                }
                break;
            case 1:
                if ((Game.MaxScore - player[3].getAdditional(6) - player[3].getTotalScore(0, currentRound)) > int.Parse(Freeze_Scores[0].text))
                {
                    value = true;
                }
                break;
            case 2:
                if ((Game.MaxScore - player[0].getAdditional(6) - player[0].getTotalScore(0, currentRound)) > int.Parse(Freeze_Scores[1].text))
                {
                    value = true;
                }
                break;
            case 3:
                if ((Game.MaxScore - player[1].getAdditional(6) - player[1].getTotalScore(0, currentRound)) > int.Parse(Freeze_Scores[0].text))
                {
                    value = true;
                }
                break;
        }
        return (value);
    }

    /// <summary>
    /// Lists every FREEZE variant. Awake, Start, updateWait, Update and returnDart call this to
    /// switch the freeze display and freeze busting on or off.
    /// </summary>
    private bool IsFreezeGame()
    {
        if (Game.Type == GameType.FREEZE301 ||
       Game.Type == GameType.FREEZE401 ||
       Game.Type == GameType.FREEZE501 ||
       Game.Type == GameType.FREEZE601 ||
       Game.Type == GameType.FREEZE701 ||
       Game.Type == GameType.FREEZE1001 ||
       Game.Type == GameType.FREEZE2001)
            return (true);
        else
            return (false);
    }

    /// <summary>
    /// Runs before Start, so the player order, the team flag and the number textures are settled
    /// before Start reads them.
    /// </summary>
    private void Awake()
    {
        // Read once per scene; pay_money does not charge while it is set.
        isAllYouCanPlay = AllYouCanPlayManger.AllYouCanPlay_Mod;

        if (IsFreezeGame())
        {
            FreezeObj.SetActive(true);
            freezeFrame.SetActive(true);
            if (!Game.IsLeague)
            {
                // Freeze and 01 team games swap players 1 and 2 so that partners sit at indexes
                // 0/2 and 1/3.
                var temp = Game.Player[1];
                Game.Player[1] = Game.Player[2];
                Game.Player[2] = temp;
            }
            // Even indexes get the yellow name tint and odd indexes the blue one. Every score
            // starts at half alpha and reduced size, and updateFrame brings the current player's
            // entry back to full alpha.
            for (int i = 0; i < 4; ++i)
            {
                Color32 color = new Color32(0, 0, 0, 0);
                if (i == 0 || i == 2)
                {
                    color = new Color32(255, 243, 116, 128);
                }
                else
                {
                    color = new Color32(72, 199, 229, 128);
                }
                UnityGameObject.Find("/MainCamera/GameSence/PlayerList/" + i + "/Score").GetComponent<TextMesh>().color = new Color(1f, 1f, 1f, 0.5f);
                UnityGameObject.Find("/MainCamera/GameSence/PlayerList/" + i + "/Score").transform.localScale = new Vector3(0.8f, 0.8f, 1f);
                UnityGameObject.Find("/MainCamera/GameSence/PlayerList/" + i + "/Name").GetComponent<TextMesh>().color = color;
            }
        }

        // A 01 team game outside medley and league also swaps players 1 and 2, so that partners
        // sit at indexes 0/2 and 1/3 as the team formulas in this class expect.
        if (EffectObject.Is01Game() && !EffectObject.IsMedley() && Game.IsTeam && !Game.IsLeague)
        {
            var temp = Game.Player[1];
            Game.Player[1] = Game.Player[2];
            Game.Player[2] = temp;
        }

        // Stores this leg's max score in the per-leg list of seven names. The list is recreated
        // only on PK round 1, so later rounds add to the same array.
        if (Game.Type == GameType.VDARTSPK501 || Game.Type == GameType.VDARTSPK701)
        {
            if (GamePK.CynoNixPKGameNowRound == 1)
            {
                GameOverType.roundGameNames = new string[7];
            }
            GameOverType.roundGameNames[GamePK.CynoNixPKGameNowRound - 1] = Game.MaxScore.ToString();
        }

        Money = false;

        // Team play needs four players. With fewer, team mode is turned off for the whole game;
        // otherwise the team panel is shown.
        if (Game.IsTeam)
        {
            if (Game.MaxPlayer < 4)
            {
                Game.IsTeam = false;
            }
            else
            {
                teamViewShow();
            }
        }


        // Loaded here so that ChangeMainScoreColor, called from updateFrame in Start, already has
        // textures.
        GetNumberColorByPlayer();
    }

    /// <summary>
    /// Loads the ten digit textures for each of the four color folders from Resources. A missing
    /// file leaves that entry null.
    /// </summary>
    private void GetNumberColorByPlayer()
    {
        number_Color = new Texture[4, 10];
        for (int i = 0; i < 10; ++i)
        {
            number_Color[0, i] = Resources.Load("Texture/Number/Yellow/" + i) as Texture;
            number_Color[1, i] = Resources.Load("Texture/Number/Red/" + i) as Texture;
            number_Color[2, i] = Resources.Load("Texture/Number/Green/" + i) as Texture;
            number_Color[3, i] = Resources.Load("Texture/Number/Blue/" + i) as Texture;
        }
    }

    /// <summary>
    /// Formats the all-you-can-play time as two-digit hours, minutes and seconds, for example 1, 5
    /// and 9 give "01:05:09".
    /// </summary>
    private void ChangeAllYouCanPlayTime()
    {
        allYouCanPlayTimeText.text = string.Format("{0:D2}:{1:D2}:{2:D2}", AllYouCanPlayManger.nowhour, AllYouCanPlayManger.nowMin, AllYouCanPlayManger.nowSecond);
    }

    /// <summary>
    /// Invoked 0.1 s after Start. With two cameras the webcam frame is resized to the same size
    /// online games use.
    /// </summary>
    private void ChangeCameraFrame()
    {
        if (WebCamTest.instance.IsTwoCamera())
        {
            GameObject.Find("/UI/WebCamFrame").GetComponent<RectTransform>().sizeDelta = new Vector2(178, 294);
        }
    }

    /// <summary>
    /// Builds the sprites from each photo material's main texture. Any exception, for example a
    /// texture that is not a Texture2D, switches to the fallback image for that index only.
    /// </summary>
    private void SetPlayerPhotoSprites()
    {
        playerPhotoSprites = new Sprite[Game.MaxPlayer];

        for (int i = 0; i < Game.MaxPlayer; i++)
        {
            try
            {
                playerPhotoSprites[i] = Sprite.Create(Game.Player[i].photoMaterial.mainTexture as Texture2D, new Rect(0f, 0f, Game.Player[i].photoMaterial.mainTexture.width, Game.Player[i].photoMaterial.mainTexture.height), new Vector2(0.5f, 0.5f));
            }
            catch
            {
                // If a player photo fails, falls back to p4..p1 by index.
                Texture2D newmat = Resources.Load("p" + (4 - i)) as Texture2D;
                playerPhotoSprites[i] = Sprite.Create(newmat, new Rect(0f, 0f, newmat.width, newmat.height), new Vector2(0.5f, 0.5f));
            }
        }
    }

    /// <summary>
    /// Order matters: the player array and MaxRound are set first, then the additional slots, UI,
    /// in/out rules and handicaps, and updateFrame only after all of these, because it reads every
    /// one of them.
    /// </summary>
    private void Start()
    {
        SetPlayerPhotoSprites();

        sdata = GameSettingDatas.GetInstance();
        // With PPD and rating hidden, their text becomes fully transparent and the round label
        // moves into the freed space.
        if (!sdata.ShowPPDMPR)
        {
            GameObject.Find("UI/CPlayerRating").GetComponent<UnityText>().color = new Color(0f, 0f, 0f, 0f);
            GameObject.Find("UI/PPD").GetComponent<UnityText>().color = new Color(0f, 0f, 0f, 0f);
            GameObject.Find("UI/PPD/PPDtext").GetComponent<UnityText>().color = new Color(0f, 0f, 0f, 0f);
            GameObject.Find("UI/Round").GetComponent<RectTransform>().anchoredPosition = new Vector2(-396f, 126f);
            GameObject.Find("UI/Round/RoundText1").GetComponent<RectTransform>().anchoredPosition = new Vector2(61f, 3f);
            GameObject.Find("UI/Round/RoundText2").GetComponent<RectTransform>().anchoredPosition = new Vector2(104f, 0f);
        }

        if (DevelopMenu.TestLedInOIScene)
        {
            testLed.SetActive(true);
        }
        else
        {
            testLed.SetActive(false);
        }

        allYouCamPlayTimeObj.SetActive(false);

        calsatroRankData = new CalsatroRankData();
        calsatroRankData.init();
        // Online games remove the return button, show the local camera and resize the webcam frame
        // at once.
        if (Online.IsOnlineGame)
        {
            Destroy(GameObject.Find("/UI/settingBtn/ReturnBtn"));
            WebCamLocal.SetActive(true);
            GameObject.Find("/UI/WebCamFrame").GetComponent<RectTransform>().sizeDelta = new Vector2(178, 294);
        }

        Invoke("ChangeCameraFrame", 0.1f);
        GameObject.Find("roundPlane/roundNumber").GetComponent<MeshRenderer>().enabled = true;
        GameObject.Find("roundPlane/roundTxt").GetComponent<MeshRenderer>().enabled = true;
        GameObject.Find("roundPlane/FinalRoundNumber").GetComponent<MeshRenderer>().enabled = false;

        // Drops input that was queued before the scene started, so it cannot score the first dart.
        Message.ClearRecv();

        // The round count comes from the PK type in PK games, from the league leg when it names
        // one, and otherwise from the game type. Online demo types use the counts of their online
        // types.
        if (Game.Type == GameType.VDARTSPK501 || Game.Type == GameType.VDARTSPK701)
        {
            player = GamePK.Player;
            Game.MaxRound = GameParams.GetInstance().GetGameRound(GamePK.Type);
        }
        else if (Game.IsLeague)
        {
            player = Game.Player;
            int _gamecount = LeagueSystem.DATA.nowGameCount;
            int _game = LeagueSystem.DATA.nowGameLeg;
            int _rounds;
            // A leg round that is empty or contains "Default" falls back to the game type's count;
            // otherwise the stored string, once its quotes are removed, must be a plain integer.
            if (string.IsNullOrEmpty(LeagueSystem.DATA.match_detail[_gamecount].legs[_game].game_round))
            {
                _rounds = GameParams.GetInstance().GetGameRound(Game.Type);
            }
            else
            {
                if (LeagueSystem.DATA.match_detail[_gamecount].legs[_game].game_round.Contains("Default"))
                {
                    _rounds = GameParams.GetInstance().GetGameRound(Game.Type);
                }
                else
                {
                    string _roundstr = LeagueSystem.DATA.match_detail[_gamecount].legs[_game].game_round;
                    // Removes double quotes, so a stored "\"12\"" becomes "12" and parses as 12.
                    _roundstr = System.Text.RegularExpressions.Regex.Replace(_roundstr, "\"", string.Empty);
                    _rounds = int.Parse(_roundstr);
                }
            }
            Game.MaxRound = _rounds;
        }
        else
        {
            player = Game.Player;
            if (Online.IsOnlineGame && Game.Type == GameType.DEMO301)
            {
                Game.MaxRound = GameParams.GetInstance().GetGameRound(GameType.DEMO2A);
            }
            else if (Online.IsOnlineGame && Game.Type == GameType.DEMO501)
            {
                Game.MaxRound = GameParams.GetInstance().GetGameRound(GameType.DEMO5A);
            }
            else
            {
                Game.MaxRound = GameParams.GetInstance().GetGameRound(Game.Type);
            }
        }

        // Each present player starts with open-in (slot 0 = 0), open-out (slot 1 = 0), already
        // opened (slot 2 = 1), no opening round or dart, and no handicap. List entries beyond
        // MaxPlayer are hidden.
        for (int i = 0; i < 4; i++)
        {
            if (i < Game.MaxPlayer)
            {
                player[i].setAdditional(0, 0);
                player[i].setAdditional(1, 0);
                player[i].setAdditional(2, 1);
                player[i].setAdditional(3, 0);
                player[i].setAdditional(4, 0);
                player[i].setAdditional(6, 0);

                // Centers the players two units apart. For example, with 2 players x = -2 and 2.
                UnityGameObject.Find("/MainCamera/GameSence/PlayerList/" + i).transform.localPosition = new Vector3(2 * (2 * i + 1 - Game.MaxPlayer), 0, 0);
                UnityGameObject.Find("/MainCamera/GameSence/PlayerList/" + i + "/Name").GetComponent<TextMesh>().text = player[i].name;
                UnityGameObject.Find("/MainCamera/GameSence/PlayerList/" + i + "/Score").GetComponent<TextMesh>().text = Game.MaxScore.ToString();
                UnityGameObject.Find("/MainCamera/GameSence/PlayerList/" + i + "/PlayImage").GetComponent<Renderer>().material = Game.Player[i].photoMaterial;
            }
            else
            {
                UnityGameObject.Find("/MainCamera/GameSence/PlayerList/" + i).SetActive(false);
            }
        }

        // The entries of players 1 and 2 swap places on screen after positioning, so each side's
        // partners stand together, and the photos are hidden in team play.
        if (Game.IsTeam)
        {
            //設定過程中可能更動 頭像設定
            var temppoint = UnityGameObject.Find("/MainCamera/GameSence/PlayerList/1").transform.position;
            UnityGameObject.Find("/MainCamera/GameSence/PlayerList/1").transform.position = UnityGameObject.Find("/MainCamera/GameSence/PlayerList/2").transform.position;
            UnityGameObject.Find("/MainCamera/GameSence/PlayerList/2").transform.position = temppoint;
            UnityGameObject.Find("/MainCamera/GameSence/PlayerList/0/PlayImage").SetActive(false);
            UnityGameObject.Find("/MainCamera/GameSence/PlayerList/1/PlayImage").SetActive(false);
            UnityGameObject.Find("/MainCamera/GameSence/PlayerList/2/PlayImage").SetActive(false);
            UnityGameObject.Find("/MainCamera/GameSence/PlayerList/3/PlayImage").SetActive(false);
        }

        if (Game.Type == GameType.VDARTSPK701)
        {
            UnityGameObject.Find("/UI/GameTitle").GetComponent<UnityText>().text = GamePK.Type.ToString();
        }
        else
        {
            UnityGameObject.Find("/UI/GameTitle").GetComponent<UnityText>().text = Game.Type.ToString();
        }

        // The in/out buttons respond only offline; online, the rules come from IOOnlineinit.
        if (!Online.IsOnlineGame)
        {
            OpenButton.GetComponent<Button>().onClick.AddListener(() => { changeOpen(); });
            CloseButton.GetComponent<Button>().onClick.AddListener(() => { changeOpen(); });
        }

        // Pairs each dart slot with its UI label and its whirl icon and hides the label until a
        // dart is recorded.
        for (int i = 0; i < 3; i++)
        {
            dartScore[i] = dartsScoreUGUI[i];
            dartImage[i] = UnityGameObject.Find("/UI/dartsScore/DartWhirl" + i);
            dartScore[i].SetActive(false);
        }

        // The round total is shown as "/MaxRound"; in team play the current label counts team
        // rounds, so it can reach MaxRound while currentRound is only about half of it.
        UnityGameObject.Find("/UI/Round/RoundText2").GetComponent<UnityText>().text = "/" + Game.MaxRound;
        if (Game.IsTeam)
        {
            // Team round label: two team rounds per real round, with players 0/1 in the first. For
            // example, round 1 and player 2 give 4.
            UnityGameObject.Find("/UI/Round/RoundText1").GetComponent<UnityText>().text = (currentRound * 2 + currentPlayer / 2 + 1).ToString();
            teamViewControl();
        }
        else
        {
            UnityGameObject.Find("/UI/Round/RoundText1").GetComponent<UnityText>().text = (currentRound + 1).ToString();
        }

        UnityGameObject.Find("/UI/PPD/PPDtext").GetComponent<UnityText>().text = "0";
        UnityGameObject.Find("/UI/CPlayerRating").GetComponent<UnityText>().text = "0";

        // The tips object needs MaxRound before the first round banner plays; Update discards
        // input while that banner is playing.
        m_gametips.GetComponent<GameTips>().SetMaxRound(Game.MaxRound);
        m_gametips.GetComponent<GameTips>().ShowRoundPlayerTips(currentRound + 1, 0, player[0].name);
        // ledctrl numbers players from 1, hence currentPlayer + 1 elsewhere.
        ledctrl.setPlayer(1);
        ledctrl.StartGameEff();

        m_enddarttips = new EndDartObject();

        // Bull mode is 1 when the red bull counts 50, and is passed to the score map.
        int bllmode = 0;

        if (sdata.RedScore == 50)
        {
            bllmode = 1;
        }

        // Slot 5 holds the bull mode for every player. Offline local hits pass it to
        // DataMap.GetScore, and showendtips reads a 1 as a 50-point single bull.
        for (int i = 0; i < Game.MaxPlayer; i++)
        {
            player[i].setAdditional(5, bllmode);
        }

        m_hasendtips = false;
        // Default LED state, replaced by IOinit for league and PK 701 games and by IOOnlineinit
        // online.
        m_openstate = GameParams.NOI_OPEN;

        // PK 701 uses open-in (0) and master-out (3) for every player.
        if (Game.Type == GameType.VDARTSPK701)
        {
            IOinit(0, 3);
        }

        // League rules come from the static settings. With any in rule, every player starts closed
        // (slot 2 = 0) and must open with a qualifying dart.
        if (Game.IsLeague)
        {
            IOinit(OISetIn, OISetOut);
            if (OISetIn > 0)
            {
                for (int i = 0; i < Game.MaxPlayer; ++i)
                    player[i].setAdditional(2, 0);
            }
        }

        if (Online.IsOnlineGame)
        {
            IOOnlineinit(OISetIn, OISetOut);
        }

        // Remove-dart time: the online value online, the settings value offline when it is
        // positive, otherwise 0, which means the turn waits for the OK key.
        m_removedarttime = 0;

        CustomBGInit();

        updateFrame();

        m_startdelaystarttime = Time.time;

        if (Online.IsOnlineGame)
        {
            m_removedarttime = GlobalData.OnlineGameRemoveDartTime;
        }
        else if (sdata.DartTime > 0)
        {
            m_removedarttime = sdata.DartTime;
        }

        // Replaces the inspector value with the machine setting for LED checkout hints.
        ShowLEDTips = sdata.ShowLedtips;

        Game.PlayAudio(AudioName.GameStartS02);
        // Starts the idle timer that autoexitprocess checks for the automatic return to the menu.
        autoExitReset();

        // GamePK.ROUNDPLAYER_1_NAME records player 0 of the first PK round. If a later round
        // starts with another player 0, the sides have swapped and the 2v2 textures are swapped to
        // match.
        if (Game.IsTeam)
        {
            if (GamePK.CynoNixPKGameNowRound == 1)
            {
                GamePK.ROUNDPLAYER_1_NAME = player[0].name;
            }

            ChangePlayerUIPosition();

            if (player[0].name != GamePK.ROUNDPLAYER_1_NAME)
            {
                Change2v2UITexture();
            }
        }

        // The chat system keeps its own reference to the same player array.
        onlineConversationsSystem.player = player;

        // Handicap values must exist before the buttons below are marked.
        AutoHandicapScoreInit();

        // For each player flagged for auto handicap, marks the matching button. When
        // GamePK.IsChanged, button indexes swap in pairs: 0↔1 and 2↔3 in team play, and 0↔1
        // through (i + 1) % 2 otherwise.
        for (int i = 0; i < Game.MaxPlayer; ++i)
        {
            if (true == Game.isAutoHandicapScore[i])
            {
                if (GamePK.IsChanged)
                {
                    if (Game.IsTeam)
                    {
                        int _keyindex = 0;
                        if (i == 0)
                        {
                            _keyindex = 1;
                        }
                        else if (i == 1)
                        {
                            _keyindex = 0;
                        }
                        else if (i == 2)
                        {
                            _keyindex = 3;
                        }
                        else if (i == 3)
                        {
                            _keyindex = 2;
                        }
                        Setting.GetComponent<OISetSystem>().SetHandiCapScoreBtnText(_keyindex, true);
                    }
                    else
                    {
                        Setting.GetComponent<OISetSystem>().SetHandiCapScoreBtnText((i + 1) % 2, true);
                    }
                }
                else
                {
                    Setting.GetComponent<OISetSystem>().SetHandiCapScoreBtnText(i, true);
                }
            }
        }

        // League legs with is_let_rating_score mark the handicap buttons. After a player change
        // the same pairwise swap applies, and in team play only button indexes 0 and 1 are marked.
        if (Game.IsLeague)
        {
            for (int i = 0; i < Game.MaxPlayer; ++i)
            {
                if (LeagueSystem.DATA.match_detail[LeagueSystem.DATA.nowGameCount].is_let_rating_score)
                {
                    if (LeagueSystem.s_isplayerchange)
                    {
                        if (Game.IsTeam)
                        {
                            int _keyindex = 0;
                            if (i == 0)
                            {
                                _keyindex = 1;
                            }
                            else if (i == 1)
                            {
                                _keyindex = 0;
                            }
                            else if (i == 2)
                            {
                                _keyindex = 3;
                            }
                            else if (i == 3)
                            {
                                _keyindex = 2;
                            }
                            if (_keyindex < 2)
                            {
                                Setting.GetComponent<OISetSystem>().SetHandiCapScoreBtnText(_keyindex, true);
                            }
                        }
                        else
                        {
                            Setting.GetComponent<OISetSystem>().SetHandiCapScoreBtnText((i + 1) % 2, true);
                        }
                    }
                    else
                    {
                        if (Game.IsTeam)
                        {
                            if (i < 2)
                            {
                                Setting.GetComponent<OISetSystem>().SetHandiCapScoreBtnText(i, true);
                            }
                        }
                        else
                        {
                            Setting.GetComponent<OISetSystem>().SetHandiCapScoreBtnText(i, true);
                        }
                    }
                }
            }
        }

        // With AutoICAP on, every player's button is marked, and in team play only indexes 0 and
        // 1, one per side.
        if (sdata.AutoICAP)
        {
            for (int i = 0; i < Game.MaxPlayer; ++i)
            {
                if (Game.IsTeam)
                {
                    if (i < 2)
                    {
                        Setting.GetComponent<OISetSystem>().SetHandiCapScoreBtnText(i, true);
                    }
                }
                else
                {
                    Setting.GetComponent<OISetSystem>().SetHandiCapScoreBtnText(i, true);
                }
            }
        }
        UnityGameObject.Find("DartFlyEff").GetComponent<DartFly>().SetDartOffset(-130);

        // Makes sure the winner panel starts hidden and scaled to zero.
        ShowWinner(false);

        // Freeze games need the side totals before the first IsFreezed call, and they move the
        // player list to their own layout.
        if (IsFreezeGame())
        {
            ChangeFreeze_Scores();
            UnityGameObject.Find("/MainCamera/GameSence/PlayerList").transform.localPosition = new Vector3(0f, -10f, 10f - 11f);
        }
        freezeTip.SetActive(false);
        freezingEffect_Behine.gameObject.SetActive(false);
        freezingEffect_front.gameObject.SetActive(false);
    }

    /// <summary>
    /// Lets other scripts set or clear the pending-exit state that the left key (85) checks before
    /// it leaves the game.
    /// </summary>
    public void ResetExitFlag(bool left)
    {
        leftKeyFlag = left;
    }

    /// <summary>
    /// Moves the Black, Name and Score children of score bars 0 to 3 onto the positions of bars 4
    /// to 7 and hides the first bars' sprites, so scoreBar needs eight entries.
    /// </summary>
    private void ChangePlayerUIPosition()
    {
        for (int i = 0; i < 4; ++i)
        {
            ChangePosition(scoreBar[i], scoreBar[i + 4]);
        }
    }

    /// <summary>
    /// Only the three named children move; the bar's own sprite is hidden and stays where it is.
    /// </summary>
    private void ChangePosition(GameObject p_formObj, GameObject p_toObj)
    {
        p_formObj.GetComponent<SpriteRenderer>().enabled = false;
        p_formObj.transform.Find("Black").position = p_toObj.transform.Find("Black").position;
        p_formObj.transform.Find("Name").position = p_toObj.transform.Find("Name").position;
        p_formObj.transform.Find("Score").position = p_toObj.transform.Find("Score").position;
    }

    /// <summary>
    /// Loads the side textures swapped, with side 0 blue on the left and side 1 yellow on the
    /// right.
    /// </summary>
    private void Change2v2UITexture()
    {
        PKTeamUI[0].lightOn.texture = Resources.Load("Texture/UI/2V2/Team_Blue-Left_on") as Texture;
        PKTeamUI[0].lightOff.texture = Resources.Load("Texture/UI/2V2/Team_Blue-Left_off") as Texture;
        PKTeamUI[1].lightOn.texture = Resources.Load("Texture/UI/2V2/Team_Yellow-Right_on") as Texture;
        PKTeamUI[1].lightOff.texture = Resources.Load("Texture/UI/2V2/Team_Yellow-Right_off") as Texture;
    }

    /// <summary>
    /// Ends the current turn and starts the next one. It pads unthrown darts, advances the player
    /// and round, ends the game when the round count runs out, resets per-turn UI and input, plays
    /// the round sound, and recalculates checkout hints and LEDs. It is called directly on OK or
    /// idle timeout and through Invoke for timed turn changes.
    /// </summary>
    private void updateWait()
    {
        blockMiss = Time.time + blockZoneHitDelay;

        m_gametips.GetComponent<GameTips>().HideRemoveDartTips();

        // Darts not thrown are written as zeros so that a skipped or timed-out turn still has a
        // complete three-dart record.
        if (currentDart < 3)
        {
            for (int i = 2; i >= currentDart; i--)
            {
                player[currentPlayer].setData(currentRound, i, 0);
            }
        }

        // Stops any award or bust effect still playing from the ending turn.
        EffectObject.Stop();

        // Online round end is reported only by the machine whose player threw.
        if (Online.IsOnlineGame)
        {
            if (player[currentPlayer].type == PlayerType.LOCAL_PLAYER)
            {
                Online.RoundEnd();
            }
        }

        // OnStepChange fires after each index change, so listeners can re-check whether the
        // settings panel may open.
        currentPlayer++;
        currentDart = 0;
        OnStepChange();

        if (currentPlayer == Game.MaxPlayer)
        {
            currentRound++;
            currentPlayer = 0;
            OnStepChange();

            // Team games play two team rounds per real round. Example: with MaxRound 10, the game
            // ends after currentRound reaches 5.
            if (currentRound == Game.MaxRound || (Game.IsTeam && currentRound * 2 >= Game.MaxRound))
            {
                // The return skips the UI reset below, because GameOver_wait takes over from here.
                StartCoroutine(GameOver_wait());
                return;
            }
            else
            {
                if (Game.IsTeam)
                {
                    // currentPlayer is 0 here, so the team label is 2 × currentRound + 1, for
                    // example 7 at currentRound 3.
                    m_gametips.GetComponent<GameTips>().ShowRoundPlayerTips(currentRound * 2 + currentPlayer / 2 + 1, 0, player[0].name);
                    teamViewControl();
                }
                else
                {
                    m_gametips.GetComponent<GameTips>().ShowRoundPlayerTips(currentRound + 1, currentPlayer, player[currentPlayer].name);
                }
            }
        }
        else
        {
            // Team play: when player 2 would start a team round past MaxRound, the game ends
            // halfway through the round.
            if (Game.IsTeam && currentPlayer == 2 && (currentRound * 2 + 2 > Game.MaxRound))
            {
                StartCoroutine(GameOver_wait());
                return;
            }
            else
            {
                if (Game.IsTeam)
                {
                    // TeamPlayerLoc turns the player index into the position that the tips object
                    // expects for team play.
                    m_gametips.GetComponent<GameTips>().ShowRoundPlayerTips(currentRound * 2 + currentPlayer / 2 + 1, GameParams.TeamPlayerLoc(currentPlayer), player[currentPlayer].name);
                    teamViewControl();
                }
                else
                {
                    m_gametips.GetComponent<GameTips>().ShowRoundPlayerTips(currentRound + 1, currentPlayer, player[currentPlayer].name);
                }
            }
        }

        // Hides all dart labels and shows the three whirl icons for the new turn.
        for (int i = 0; i < 3; i++)
        {
            dartScore[i].SetActive(false);
            dartImage[i].SetActive(true);
        }

        // Opens scoring again for the new turn.
        lockInvoke = 0;
        // Drops signals that arrived during the turn change, so they cannot count for the next
        // player.
        Message.ClearRecv();

        // Chooses FinalRound using the same two round counts as the end checks above, plain rounds
        // or team rounds.
        if (currentRound == Game.MaxRound - 1 || (Game.IsTeam && currentRound * 2 >= Game.MaxRound - 1))
        {
            Game.PlayAudio("FinalRound");
        }
        else
        {
            Game.PlayAudio(AudioName.GameStartS02);
        }

        // Reported after the index advance, so it refers to the player now starting.
        if (Online.IsOnlineGame)
        {
            if (player[currentPlayer].type == PlayerType.LOCAL_PLAYER)
            {
                Online.RoundStart();
            }
        }

        // Remaining score = MaxScore - handicap (slot 6) - points so far. For example, 501 - 0 -
        // 321 = 180. Team play subtracts both partners' totals.
        int scoreNumber = Game.MaxScore - player[currentPlayer].getAdditional(6) - player[currentPlayer].getTotalScore(0, currentRound);

        if (Game.IsTeam)
        {
            if (currentPlayer % 2 == 0)
            {
                scoreNumber = Game.MaxScore - player[0].getAdditional(6) - player[0].getTotalScore(0, currentRound) - player[2].getTotalScore(0, currentRound);
            }
            else
            {
                scoreNumber = Game.MaxScore - player[1].getAdditional(6) - player[1].getTotalScore(0, currentRound) - player[3].getTotalScore(0, currentRound);
            }
        }

        // Light the new player's LED indicator before the in-rule and checkout LEDs are set.
        ledctrl.setPlayer(currentPlayer + 1);

        // A flag of 1 forces the in-rule LEDs to be sent even when the state looks unchanged.
        refreshintips(1);
        showendtips(scoreNumber, 3);
        updateFrame();
        if (IsFreezeGame())
        {
            freezeTip.SetActive(IsFreezed(currentPlayer));
        }
        // Restarts the input delay, so the new player's first dart is read only after START_DELAY.
        m_startdelaystarttime = Time.time;
    }

    public GameObject robotCameraTexture;

    private bool IslockGRANBoard()
    {
        // The board lock depends only on the device name and the date.
        if (Game.DeviceName == "?????")
        {
            DateTime now = DateTime.Now;
            string year = now.Year.ToString();
            string month = now.Date.Month.ToString();
            string day = now.Date.Day.ToString();

            // Builds a yyyymmdd integer from today's date and compares it with a fixed value;
            // while this returns true, Update stops before reading any input.
            int date = int.Parse(year) * 10000 + int.Parse(month) * 100 + int.Parse(day);
            if (date > 20170315)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Robot target as [multiplier, number]. A shown checkout hint is used first: its first token
    /// of "NxM" or BULL/DBULL sets the target.
    /// </summary>
    private int[] GetRobotHitTarget()
    {
        // Individual remaining score; the robot aim does not add a partner's points.
        int score = Game.MaxScore - player[currentPlayer].getAdditional(6) - player[currentPlayer].getTotalScore(0, currentRound);
        int[] target = new int[2];

        // n1 and n2 are the in and out rule labels, compared below as exact strings.
        string n1 = openCloseState[player[currentPlayer].getAdditional(0)];
        string n2 = openCloseState[player[currentPlayer].getAdditional(1)];

        if (m_EndDartTipsTransform.gameObject.activeSelf)
        {
            // Splits the shown hint on whitespace. The hint begins with two spaces, so the first
            // tokens are empty and skipped by the length test. Example: "  20x3  D20" gives
            // "20x3", so target becomes [3, 20].
            string[] str = System.Text.RegularExpressions.Regex.Split(m_EndDartTipsTransform.GetChild(0).GetComponent<UnityText>().text, @"\s");

            for (int i = 0; i < str.Length; i++)
            {
                if (str[i].Length > 1)
                {
                    if (str[i] == "BULL" || str[i] == "DBULL")
                    {
                        // BULL and DBULL both aim at [2, 25], the double bull.
                        target[0] = 2;
                        target[1] = 25;
                    }
                    else
                    {
                        string[] tempstr = System.Text.RegularExpressions.Regex.Split(str[i], "x");
                        target[0] = int.Parse(tempstr[1]);
                        target[1] = int.Parse(tempstr[0]);
                    }

                    break;
                }
            }

            return target;
        }

        // Before the player opens under double-in or triple-in, the robot aims at D20 or T20.
        if (n1 == "Double " && score == Game.MaxScore)
        {
            target[0] = 2;
            target[1] = 20;
            return target;
        }

        if (n1 == "Triple " && score == Game.MaxScore)
        {
            target[0] = 3;
            target[1] = 20;
            return target;
        }

        // Above 60 the robot aims at the double bull; at 20 or less under open-out it aims at the
        // single equal to the score.
        if (score > 60)
        {
            target[0] = 2;
            target[1] = 25;
        }
        else if (score <= 20 && n2 == "Open ")
        {
            // The loop leaves target[1] at the score itself because the score is 20 or less here,
            // for example 13 aims at S13.
            target[0] = 1;
            for (int i = 1; i < 21; ++i)
            {
                if (i <= score)
                {
                    target[1] = i;
                }
            }
        }
        else if (score % (3) == 0 && n2 != "Double ")
        {
            // The score here is 60 or less, so a score divisible by 3 maps to a triple of 20 or
            // less, for example 57 aims at T19.
            target[0] = 3;  //三重
            target[1] = (int)(score / 3);
        }
        else if (score % (2) == 0 && (score / 2) < 21 && n2 != "Triple ")
        {
            // Even scores whose half is 20 or less aim at that double, for example 40 aims at D20
            // and 44 fails this test because 22 is above 20.
            target[0] = 2;
            target[1] = (int)(score / 2);
        }
        else if (score >= 50 && (n2 == "Open " || n2 == "Master "))
        {
            // Scores from 50 to 60 that neither rule above caught aim at the bull under open-out
            // or master-out, for example 52.
            target[0] = 2;
            target[1] = 25;
        }
        else if (score <= 20 && n2 != "Open ")
        {
            target[0] = 1;
            target[1] = 1;
            int minusScore = 0;
            if (n2 == "Triple ")
            {
                minusScore = 3;
            }
            else if (n2 == "Double " || n2 == "Master ")
            {
                minusScore = 2;
            }
            else
            {
                // The loop runs only when no deduction was set, which means open-out reaches this
                // branch with target 1x1 unchanged.
                for (int i = 1; i < 21; ++i)
                {
                    if (i <= (int)(score - minusScore))
                    {
                        target[1] = i;
                    }
                }
            }
        }
        else
        {
            // Every other score aims at S20.
            target[0] = 1;
            target[1] = 20;
        }

        return target;
    }

    /// <summary>
    /// Fast-game input can set the time scale to 8; leaving the scene puts it back to 1.
    /// </summary>
    private void OnDisable()
    {
        if (DevelopMenu.FastGame)
        {
            Time.timeScale = 1;
        }
    }

    /// <summary>
    /// Shows the robot arrival effect and sound for 2.8 s; the robot camera image stays on
    /// afterwards.
    /// </summary>
    private IEnumerator IE_RobotShow()
    {
        robotEffect.SetActive(true);
        Game.PlayAudio(AudioName.RobotComeInEf);
        robotCameraTexture.SetActive(true);
        yield return new WaitForSeconds(2.8f);
        robotEffect.SetActive(false);
    }

    /// <summary>
    /// Seconds left before the robot may throw, reduced by Time.deltaTime each frame.
    /// </summary>
    private float tempRobotDeley = 3f;

    /// <summary>
    /// Digits typed in fast-game mode, appended across frames and compared once there are more than
    /// nine.
    /// </summary>
    string cardNumber;

    /// <summary>
    /// Per-frame game loop. Board values 0 to 82 are darts (0 a miss, 81 and 82 bulls) and 83 to 87
    /// are keys (up, down, left, right, OK). -1 means no input. scoreSet from DataMap.GetScore
    /// holds [zone, multiplier], where a multiplier of -1 means nothing to score and a zone of 87
    /// marks the OK key.
    /// </summary>
    private void Update()
    {

        if (DevelopMenu.FastGame)
        {
            string tempStr = Input.inputString;

            if (tempStr.Length > 0)
            {
                foreach (char _char in tempStr)
                {
                    if (_char >= '0' && _char <= '9')
                    {
                        cardNumber += _char.ToString();
                    }
                }

                try
                {
                    if (cardNumber.Length > 9)
                    {
                        
                        // Fast mode: these card numbers typed in order set time scale 8.
                        if ( cardNumber == "0871008918" ||
                             cardNumber == "0057344737" ||
                             cardNumber == "0277279685" ||
                             cardNumber == "1803341819")
                        {
                            Time.timeScale = 8;
                        }
                    }
                }
                catch
                {
                }
            }
        }

        // The robot countdown runs every frame, even while input is blocked below.
        if (tempRobotDeley > 0)
        {
            tempRobotDeley -= Time.deltaTime;
        }

        // While the board lock holds, nothing below runs, including input handling and auto exit.
        if (IslockGRANBoard())
        {
            return;
        }

        // The chat system always learns whose turn it is, before any early return below.
        onlineConversationsSystem.currentPlayer = currentPlayer;

        // While the round banner plays or a payment is pending, queued input is discarded rather
        // than kept for later.
        if (m_gametips.GetComponent<GameTips>().IsRoundPlayerTipsPlaying() || lessMoneyFlag)
        {
            Message.ClearRecv();
            return;
        }

        // Spins the icon of the dart about to be thrown; currentDart of 3 has no icon.
        if (currentDart < 3 && currentDart > -1 && !dartImage[currentDart].GetComponent<DartWhirl>().isWhirling())
        {
            dartImage[currentDart].GetComponent<DartWhirl>().StartWhirling();
        }

        // Input is read only once START_DELAY seconds have passed since Start or the last turn
        // change.
        if (Time.time - m_startdelaystarttime < GameParams.START_DELAY)
        {
            Message.ClearRecv();
            return;
        }

        // Updates the visibility of the in/out controls every frame, before any input is read.
        OpenInOpenOutShowOrHide();

        // value stays -1 when nothing arrives this frame; autoexitprocess counts those frames as
        // idle.
        int value = -1;
        int effcode = -1;
        int[] scoreSet = new int[2];

        switch (player[currentPlayer].type)
        {
            case PlayerType.LOCAL_PLAYER:
                // A local player's darts and keys both arrive through Message.Recv.
                value = Message.Recv;

                // Miss signals (0) are ignored during the block window and when MissThreshold is
                // 0.
                if ((value == 0 && Time.time < blockMiss) || (value == 0 && sdata.MissThreshold == 0))
                {
                    value = -1;
                }

                // Hits 1 to 82 are ignored for the BLOCK_HIT_DELAY_TIME after a hit, which stops a
                // single dart being counted twice.
                if (value > 0 && value <= 82 && Time.time < blockHit)
                {
                    value = -1;
                }

                // Online local play adds idle time only while this machine's player is throwing.
                if (Online.IsOnlineGame && player[currentPlayer].type == PlayerType.LOCAL_PLAYER)
                {
                    onlineIdleTime += Time.deltaTime;

                    // Any hit or the OK key (87) resets the online idle countdown.
                    if ((value > -1 && value < 83) || value == 87)
                    {
                        //大於零代表有Hit了
                        idleTimeLeftObj.SetActive(false);
                        isOnlineFirstIdle = true;
                        onlineIdleTime = 0;
                    }

                    // The first idle wait uses ONLINE_FISRT_IDLETIME; after one timeout, later
                    // waits use ONLINE_NOTFIRST_IDLETIME.
                    float waitTime = isOnlineFirstIdle ? GlobalData.ONLINE_FISRT_IDLETIME : GlobalData.ONLINE_NOTFIRST_IDLETIME;

                    // Seconds left before the idle timeout, for example a 30 s wait with 22 s idle
                    // leaves 8.
                    float tempRunTime = waitTime - onlineIdleTime;

                    // The countdown is shown only between 0.5 s and ONLINE_NOTFIRST_IDLETIME - 1 s
                    // before time runs out.
                    if (tempRunTime < GlobalData.ONLINE_NOTFIRST_IDLETIME - 1f && tempRunTime > 0.5f)
                    {
                        idleTimeLeftObj.SetActive(true);

                        // The localized text receives the seconds rounded with the "#" format, so
                        // 7.6 shows as 8.
                        string tempShowText = string.Format(ScriptLocalization.Get("OnlineGame_IdleTip"), tempRunTime.ToString("#"));

                        idleTimeLeftText.text = tempShowText;
                    }
                    else
                    {
                        idleTimeLeftObj.SetActive(false);
                    }

                    // Idle timeout: the turn is charged and forced to end, and later timeouts use
                    // the shorter not-first wait.
                    if (onlineIdleTime > waitTime)
                    {
                        idleTimeLeftObj.SetActive(false);
                        isOnlineFirstIdle = false;
                        onlineIdleTime = 0;
                        pay_money();
                        CancelInvoke();
                        updateWait();
                        onlineConversationsSystem.showConversations = true;
                    }

                    // Online hits use the score map without the bull mode argument; offline hits
                    // pass slot 5.
                    scoreSet = DataMap.GetScore(value);

                    // Only board hits are sent to the opponent. Codes 83 to 87 are keys and -1
                    // means no input.
                    if (value != -1 && value != 83 && value != 84 && value != 85 && value != 86 && value != 87)
                    {
                        // A hit is sent to the opponent only while the turn is open for scoring
                        // (lockInvoke 0).
                        if (lockInvoke == 0)
                        {

                            Online.Hit(value.ToString());
                        }
                    }
                }
                else
                {
                    // Offline local hits pass the player's bull mode from slot 5.
                    scoreSet = DataMap.GetScore(value, player[currentPlayer].getAdditional(5));
                }

                // A board hit or miss (0 to 82) starts both block windows, so a second signal from
                // the same dart is dropped.
                if (value >= 0 && value <= 82)
                {
                    blockMiss = Time.time + GlobalData.BLOCK_MISS_DELAY_TIME;
                    blockHit = Time.time + GlobalData.BLOCK_HIT_DELAY_TIME;
                }

                //跳過不該 Miss次數
                if (value == 87 || value == 86 || value == 83 || value == 84 || value == 85)
                {
                    blockMiss = Time.time + GlobalData.BLOCK_MISS_DELAY_TIME;
                }

                break;

            case PlayerType.WEB_PLAYER:
                // A web player's darts come from OnlineMessage.Recv, while the local keys below
                // still come from Message.Recv.
                value = OnlineMessage.Recv;

                //線上遊戲中會斷線 斷線換機器人
                if (Game.Online_Robot)
                {
                    // The disconnected player turns into an offline robot, so from the next frame
                    // the robot case handles this player.
                    player[currentPlayer].type = PlayerType.OFFLINE_ROBOT;

                    // The robot is created only once; later frames reuse it.
                    if (robot == null)
                    {
                        print("生成機器人");
                        // If a staked online opponent disconnects, the game ends and no robot
                        // takes over.
                        if (onlineOISetting.StakeVpoint_bet > 0)
                        {
                            player[currentPlayer].offLine = true;
                            PopupSystem.DisplayHintMessage(ScriptLocalization.Get("VCrown_OnlineDisconnection"));
                            StartCoroutine(GameOver_wait());
                        }
                        else
                        {
                            // The 3 s delay lets the arrival effect play before the robot's first
                            // aim.
                            tempRobotDeley = 3f;
                            StartCoroutine(IE_RobotShow());
                            robot = new GameObject().AddComponent<Robot>();
                        }
                    }

                }

                scoreSet = DataMap.GetScore(value);

                int webOperation = -1;

                // Local keys during a web player's turn: left twice leaves the game (the first
                // press shows the exit hint), any other key after the hint clears it, and the
                // other keys drive the chat or voice windows.
                webOperation = Message.Recv;

                if (webOperation == 85)
                {
                    if (leftKeyFlagweb == true)
                    {
                        CancelInvoke();
                        PopupSystem.ClearPopup();
                        Game.PlayAudio(AudioName.MenuClickS02);
                        GameObject.Find("/WebCamera").GetComponent<WebCamTest>().Stop();
                        WebCamLocal.GetComponent<LocalCamera>().Stop();

                        if (Online.IsOnlineGame)
                        {
                            Online.State = OnlineState.IN_LIST;
                            Online.GameOver();
                            Game.LoadLevel(SceneMenu.Online);
                        }
                        else
                        {
                            Game.LoadLevel(SceneMenu.Menu);
                        }
                    }
                    else
                    {
                        if (onlineConversationsSystem.isOpen)
                        {
                            onlineConversationsSystem.SendLeft();
                        }
                        else if (soundRecord.isOpen)
                        {
                            soundRecord.SendLeft();
                        }
                        else
                        {
                            leftKeyFlagweb = true;
                            Game.PlayAudio(AudioName.MenuClickS02);
                            PopupSystem.DisplayHintMessage(ScriptLocalization.Get("ExitGame_TxtTips", false));
                        }
                    }
                }
                else if (webOperation != -1 && leftKeyFlagweb == true)
                {
                    // Any key other than left while the exit hint is showing cancels the exit
                    // instead of doing its own action.
                    leftKeyFlagweb = false;
                    PopupSystem.ClearPopup();
                }
                else if (webOperation == 86)
                {
                    if (onlineConversationsSystem.isOpen)
                    {
                        onlineConversationsSystem.SendRight();
                    }
                    else if (soundRecord.isOpen)
                    {
                        soundRecord.SendRight();
                    }
                    else
                    {
                        OnRightClickEvent.Invoke(null);
                    }
                }
                else if (webOperation == 83)
                {
                    if (onlineConversationsSystem.isOpen)
                    {
                        onlineConversationsSystem.SendUp();
                    }
                    else if (soundRecord.isOpen)
                    {
                        soundRecord.SendUp();
                    }
                }
                else if (webOperation == 84)
                {
                    if (onlineConversationsSystem.isOpen)
                    {
                        onlineConversationsSystem.SendDown();
                    }
                    else if (soundRecord.isOpen)
                    {
                        soundRecord.SendDown();
                    }
                }
                else if (webOperation == 87)
                {
                    if (onlineConversationsSystem.isOpen)
                    {
                        onlineConversationsSystem.SendOk();
                    }
                    else if (soundRecord.isOpen)
                    {
                        soundRecord.SendOk();
                    }
                }

                break;

            case PlayerType.ONLINE_PLAYER:
            case PlayerType.OFFLINE_ROBOT:
                

                // The robot alternates between two phases: first it aims and shows its target,
                // then after RobotDeley it throws. isRobotAim toggles between them.
                if (tempRobotDeley <= 0 && isRobotAim)
                {
                    // Robot level: the online rank or the offline robotRank of the player.
                    int tempRobotIndex = 0;

                    if (Online.IsOnlineGame)
                    {
                        // Online rank 0 maps to robot level 12; other ranks are used as the level
                        // itself.
                        if (player[currentPlayer].rank == 0)
                        {
                            tempRobotIndex = 12;
                        }
                        else
                        {
                            tempRobotIndex = player[currentPlayer].rank;
                        }

                        // When the static offline flag is set, the current player takes the last
                        // rank and everyone else rank 0.
                        if (PlayerObject._offLine)
                        {
                            player[currentPlayer].rank = Game.MaxPlayer - 1;

                            for (int o = 0; o < Game.MaxPlayer; ++o)
                            {
                                if (o != currentPlayer)
                                {
                                    player[o].rank = 0;
                                }
                            }
                        }
                    }
                    else
                    {
                        tempRobotIndex = Game.Player[currentPlayer].robotRank;
                    }

                    if (robot == null)
                    {
                        robot = new GameObject().AddComponent<Robot>();
                    }

                    print("設定機器人等級 : " + tempRobotIndex);

                    // The level is applied again before every throw.
                    robot.SetRobot(tempRobotIndex);

                    // While the remove-dart prompt plays, the robot presses OK (87) to end its
                    // turn and hides its aim board.
                    if (m_gametips.GetComponent<GameTips>().IsRemoveDartPlaying())
                    {
                        print("【機器人】執行 OK");
                        value = 87;
                        isRobotAim = false;
                        robotHitTip.HideBoard(false);
                    }
                    else if (m_gameoverflag == true)
                    {
                        // After the game has ended, the robot also sends OK, which the game-over
                        // block below turns into GameOverProcess.
                        print("【機器人】執行回合結束");
                        value = 87;
                    }
                    else if (currentDart < 3)
                    {
                        // GetData turns the chosen target into a raw board value, which the aim
                        // board then marks.
                        value = robot.GetData(_robotAimTarget, false);
                        robotHitTip.HitTarget(value);
                        isRobotAim = false;

                        // 81 and 82 are the bulls, and value % 80 gives 1 or 2 for the printed
                        // multiplier.
                        if (value == 81 || value == 82)
                        {
                            print("【機器人】命中 : 25x" + value % 80);
                        }
                        else
                        {
                            // Example: 67 is in the double band and 67 % 20 = 7, so it prints 7x2.
                            int mutilX = 1;

                            // Robot value bands: 21 to 40 are triples, 61 to 80 doubles, 81/82
                            // bull; other values up to 60 are singles. Value mod 20 gives the
                            // number, with 0 read as 20.
                            if (value > 20 && value <= 40)
                            {
                                mutilX = 3;
                            }
                            else if (value > 60 && value <= 80)
                            {
                                mutilX = 2;
                            }

                            if (value == 0)
                            {
                                print("【機器人】命中 Miss");
                            }
                            else
                            {
                                if (value % 20 == 0)
                                {
                                    print("【機器人】命中 : 20x" + mutilX);
                                }
                                else
                                {
                                    print("【機器人】命中 : " + value % 20 + "x" + mutilX);
                                }
                            }
                        }
                    }
                }
                else if (!isRobotAim)
                {
                    if (!m_gameoverflag && currentDart < 3)
                    {
                        // The aim board prefab is loaded once and starts hidden.
                        if (robotHitTip == null)
                        {
                            robotHitTip = ((GameObject)(Instantiate(Resources.Load("Prefabs/Object/RobotHitTip")))).GetComponent<RobotHitTip>();
                            robotHitTip.Init();
                            robotHitTip.HideBoard(true);
                        }

                        // The board is cleared and shown at the start of each robot turn.
                        if (currentDart == 0)
                        {
                            robotHitTip.ClearBoard();
                            robotHitTip.ShowBoard();
                        }

                        // Starts the wait between aiming and throwing.
                        tempRobotDeley = GlobalData.RobotDeley;
                        _robotAimTarget = GetRobotHitTarget();
                        robotHitTip.ClearAimZone();
                        robotHitTip.AimTarget(_robotAimTarget[0], _robotAimTarget[1]);
                        print("【機器人】瞄準 : " + _robotAimTarget[1] + "x" + _robotAimTarget[0]);
                        isRobotAim = true;
                    }
                    else
                    {
                        // With no dart left to throw, the phase still toggles, so the next throw
                        // phase sends OK.
                        tempRobotDeley = GlobalData.RobotDeley;
                        isRobotAim = true;
                    }
                }

                // The robot's raw value goes through the score map without the bull mode.
                scoreSet = DataMap.GetScore(value);

                break;
        }

        // After a finish only OK, up (return dart) or the triple-20 re-send are handled; every
        // other input is dropped.
        if (m_gameoverflag || m_gameendflag)
        {
            // Online, the round is flagged as ended once the game has finished.
            if (Online.IsOnlineGame)
            {
                Online.isAroundEnd = true;
            }

            // 83 passes through so the key switch below can undo the finishing dart.
            if (value == 83)
            {

            }
            else if (value == 87)
            {
                // OK before the game over started begins it; OK during the game-over wait runs
                // GameOverProcess at once.
                if (!m_gameoverflag)
                {
                    EffectObject.Stop();
                    StartCoroutine(GameOver_wait());
                }
                else
                {
                    StopCoroutine("GameOver_wait");
                    GameOverProcess();
                }
                return;
            }
            else if (scoreSet[0] == 3 && scoreSet[1] == 2)
            {
                Message.Recv = 83;
            }
            else if (m_gameendflag == false)
            {
                // Returns unless the end flag is set; with the end flag, input continues below.
                return;
            }
        }

        // Every value goes to the idle counter: -1 counts as idle, anything else resets the timer.
        autoexitprocess(value);

        switch (value)
        {
            case 83://上
                // Each arrow key first closes the exit hint, then drives the settings panel, then
                // the chat or voice window, and only then does its own job.
                if (leftKeyFlag == true)
                {
                    leftKeyFlag = false;
                    PopupSystem.ClearPopup();
                }
                else if (Setting.activeSelf == true)
                {
                    Setting.GetComponent<OISetSystem>().prev();
                }
                else if (onlineConversationsSystem.isOpen)
                {
                    onlineConversationsSystem.SendUp();
                }
                else if (soundRecord.isOpen)
                {
                    soundRecord.SendUp();
                }
                else
                {
                    returnDart();
                }

                break;
            case 84://下
                if (leftKeyFlag == true)
                {
                    leftKeyFlag = false;
                    PopupSystem.ClearPopup();
                }
                else if (Setting.activeSelf == true)
                {
                    Setting.GetComponent<OISetSystem>().next();
                }
                else if (onlineConversationsSystem.isOpen)
                {
                    onlineConversationsSystem.SendDown();
                }
                else if (soundRecord.isOpen)
                {
                    soundRecord.SendDown();
                }
                else if (!Online.IsOnlineGame)
                {
                    // Offline, down tries to open the settings panel, which changeOpen allows only
                    // before the first dart.
                    changeOpen();
                    Setting.GetComponent<OISetSystem>().display();
                }
                else if (Online.IsOnlineGame)
                {
                    // Online, down does nothing further this frame.
                    return;
                }
                break;
            case 85://左

                // Left twice leaves the game: the first press shows the exit hint and sets
                // leftKeyFlag, the second stops the cameras and loads the menu or the online list.
                if (leftKeyFlag == true)
                {
                    CancelInvoke();
                    PopupSystem.ClearPopup();
                    Game.PlayAudio(AudioName.MenuClickS02);
                    GameObject.Find("/WebCamera").GetComponent<WebCamTest>().Stop();
                    WebCamLocal.GetComponent<LocalCamera>().Stop();

                    if (Online.IsOnlineGame)
                    {
                        Online.State = OnlineState.IN_LIST;
                        Online.GameOver();
                        Game.LoadLevel(SceneMenu.Online);
                    }
                    else
                    {
                        Game.LoadLevel(SceneMenu.Menu);
                    }
                }
                else if (Setting.activeSelf == true)
                {
                    Setting.GetComponent<OISetSystem>().modify();
                }
                else if (onlineConversationsSystem.isOpen)
                {
                    onlineConversationsSystem.SendLeft();
                }
                else if (soundRecord.isOpen)
                {
                    soundRecord.SendLeft();
                }
                else
                {
                    // First left press: remember it and show the exit hint.
                    leftKeyFlag = true;
                    Game.PlayAudio(AudioName.MenuClickS02);
                    PopupSystem.DisplayHintMessage(ScriptLocalization.Get("ExitGame_TxtTips", false));
                }
                break;

            case 86://右
                if (leftKeyFlag == true)
                {
                    leftKeyFlag = false;
                    PopupSystem.ClearPopup();
                }
                else if (Setting.activeSelf == true)
                {
                    Setting.GetComponent<OISetSystem>().modify();
                }
                else if (soundRecord.isOpen)
                {
                    soundRecord.SendOk();
                }
                else if (!onlineConversationsSystem.isTip)
                {
                    // Right drives the chat window when it is open and otherwise raises
                    // OnRightClickEvent, but not while the chat shows a tip.
                    if (onlineConversationsSystem.isOpen)
                    {
                        onlineConversationsSystem.SendRight();
                    }
                    else
                    {
                        OnRightClickEvent.Invoke(null);
                    }
                }
                break;
        }

        // OK key: the order of checks is popup, settings, chat, voice, then turn end. For a web
        // player an open chat or voice window also ends the turn.
        if (scoreSet[0] == 87 && !(m_gametips.GetComponent<GameTips>().IsRoundPlayerTipsPlaying()))
        {
            // The miss block starts on OK, so a miss signal right after the turn change is
            // ignored.
            blockMiss = Time.time + blockZoneHitDelay;
            if (leftKeyFlag == true)
            {
                leftKeyFlag = false;
                PopupSystem.ClearPopup();
            }
            else if (Setting.activeSelf == true)
            {
                Setting.SetActive(false);
            }
            else if (onlineConversationsSystem.isOpen)
            {
                // A web player's OK with chat open closes the chat and ends the turn; a local
                // player's OK goes to the chat.
                if (player[currentPlayer].type == PlayerType.WEB_PLAYER)
                {
                    onlineConversationsSystem.SendClose();
                    pay_money();
                    CancelInvoke();
                    updateWait();
                    onlineConversationsSystem.showConversations = true;
                }
                else
                {
                    onlineConversationsSystem.SendOk();
                }
            }
            else if (soundRecord.isOpen)
            {
                if (player[currentPlayer].type == PlayerType.WEB_PLAYER)
                {
                    soundRecord.M_UIClose();
                    pay_money();
                    CancelInvoke();
                    updateWait();
                }
                else
                {
                    soundRecord.SendOk();
                }
            }
            else
            {
                // Plain OK: charge if due, cancel any timed turn change, end the turn at once.
                pay_money();
                CancelInvoke();
                updateWait();
                onlineConversationsSystem.showConversations = true;
            }
        }
        else if (lockInvoke == 1)
        {
            // While locked, any key closes the exit hint and the settings panel.
            if (leftKeyFlag == true || Setting.activeSelf == true)
            {
                leftKeyFlag = false;
                Setting.SetActive(false);
                PopupSystem.ClearPopup();
            }

            // The remove-dart prompt waits until the award effect and the delayed effect have both
            // finished.
            if (m_gametips.GetComponent<GameTips>().IsRemoveDartPlaying() == false && !EffectObject.IsPlaying && !m_waitEffPlayFlag)
            {
                // A game end that waited for its effect now starts GameOver_wait; otherwise the
                // remove-dart prompt appears.
                if (m_gameoverflag == false && m_gameendflag == true)
                {
                    StartCoroutine(GameOver_wait());
                }
                else
                {
                    m_gametips.GetComponent<GameTips>().ShowRemoveDartTips(false, false);
                    onlineConversationsSystem.showConversations = true;
                }
            }
            // No scoring while locked, whatever the input was.
            return;
        }

        if (Setting.activeSelf == true)
        {
            // With the settings panel open, a hit sets the handicap score instead of scoring.
            // Multiplier 4 means the first field already holds the points.
            if (scoreSet[1] != -1)
            {
                int onlyScoer = 0;
                if (scoreSet[1] == 4)
                {
                    onlyScoer = scoreSet[0];
                }
                else
                {
                    onlyScoer = scoreSet[0] * scoreSet[1];
                }

                Setting.GetComponent<OISetSystem>().SetHandICAPScore(onlyScoer);
            }
        }
        else if (scoreSet[1] != -1)
        {
            // Multiplier 4 is stored as 1, so scoring uses zone times 1.
            if (scoreSet[1] == 4)
            {
                scoreSet[1] = 1;
            }

            // A dart after the game over has started is ignored.
            if (m_gameoverflag)
            {
                return;
            }

            // Subscribers get the player, zone and multiplier before the in rule may zero the
            // dart.
            if (hitEvent != null)
            {
                hitEvent(currentPlayer, scoreSet[0], scoreSet[1]);
            }

            //如果沒有開門的情況
            if ((!Game.IsTeam && (player[currentPlayer].getAdditional(2) == 0)) ||
                (Game.IsTeam && (player[Game.TeamPlayer[currentPlayer]].getAdditional(2) == 0 && player[currentPlayer].getAdditional(2) == 0)))
            {
                // In team play the side counts as closed only while both partners are closed, so
                // one partner's opening opens the side.
                int tempHitOK = 0;
                switch (player[currentPlayer].getAdditional(0))
                {
                    case 1:
                        // Double-in: any double or the 50-point bull opens; the opening round and
                        // dart go into slots 3 and 4 so that returnDart can close the player
                        // again.
                        if (scoreSet[1] == 2 || scoreSet[0] * scoreSet[1] == 50)
                        {
                            player[currentPlayer].setAdditional(2, 1);
                            player[currentPlayer].setAdditional(3, currentRound);
                            player[currentPlayer].setAdditional(4, currentDart);
                            tempHitOK = 1;
                        }
                        else
                        {
                            // A dart that fails the in rule is zeroed, so it scores nothing and
                            // shows as MISS.
                            scoreSet[0] = 0;
                            scoreSet[1] = 0;
                        }
                        break;
                    case 2:
                        // Triple-in: only a triple opens. Bull is excluded because its multiplier
                        // can also read 3 while its zone is 25.
                        if (scoreSet[1] == 3 && scoreSet[0] != 25)
                        {
                            player[currentPlayer].setAdditional(2, 1);
                            player[currentPlayer].setAdditional(3, currentRound);
                            player[currentPlayer].setAdditional(4, currentDart);
                            tempHitOK = 1;
                        }
                        else
                        {
                            scoreSet[0] = 0;
                            scoreSet[1] = 0;
                        }
                        break;
                    case 3:
                        // Master-in: a double, a triple or any bull opens.
                        if (scoreSet[1] == 3 || scoreSet[1] == 2 || scoreSet[0] == 25)
                        {
                            player[currentPlayer].setAdditional(2, 1);
                            player[currentPlayer].setAdditional(3, currentRound);
                            player[currentPlayer].setAdditional(4, currentDart);
                            tempHitOK = 1;
                        }
                        else
                        {
                            scoreSet[0] = 0;
                            scoreSet[1] = 0;
                        }
                        break;
                }
                // Once a player opens, the LEDs go back to the open state.
                if (tempHitOK == 1)
                {
                    ledctrl.setlightzone(GameParams.NOI_OPEN);
                    m_openstate = GameParams.NOI_OPEN;
                }
            }

            // Records the dart after the open-in check, so a dart that fails to open is stored as
            // zero points with its raw value kept.
            player[currentPlayer].setData(currentRound, currentDart, value, scoreSet[0], scoreSet[1]);
            // Listeners learn that a dart has been recorded, which ends the time when settings may
            // open.
            OnStepChange();

            // The bust checks below run after recording, so each total already includes this dart.
            bool isBusted = false;

            int busted_score = 0;

            // Team busts use the side's remaining score and the out rule and handicap of the
            // player throwing.
            if (Game.IsTeam)
            {
                switch (player[currentPlayer].getAdditional(1))
                {
                    case 0:
                        // Open-out bust: only going below zero busts. For example, 501 with 510
                        // scored leaves -9.
                        if (Game.MaxScore - player[currentPlayer].getAdditional(6) - player[currentPlayer].getTotalScore(0, currentRound) - player[Game.TeamPlayer[currentPlayer]].getTotalScore(0, currentRound) < 0)
                        {
                            isBusted = true;
                        }
                        break;
                    case 1:
                        // Double-out bust for teams: reaching exactly zero without a double or 50
                        // busts, and so does leaving 1, because 1 cannot be finished on a double.
                        if ((Game.MaxScore - player[currentPlayer].getAdditional(6) == player[currentPlayer].getTotalScore(0, currentRound) + player[Game.TeamPlayer[currentPlayer]].getTotalScore(0, currentRound) && (scoreSet[1] != 2 && scoreSet[1] * scoreSet[0] != 50))
                            || ((Game.MaxScore - player[currentPlayer].getAdditional(6) - player[currentPlayer].getTotalScore(0, currentRound) - player[Game.TeamPlayer[currentPlayer]].getTotalScore(0, currentRound) != 0) && Game.MaxScore - player[currentPlayer].getAdditional(6) - player[currentPlayer].getTotalScore(0, currentRound) - player[Game.TeamPlayer[currentPlayer]].getTotalScore(0, currentRound) < 2))
                        {
                            isBusted = true;
                        }
                        break;
                    case 2:
                        // Triple-out bust: reaching zero without a triple busts, and so does
                        // leaving 1 or 2, since the lowest triple is 3.
                        if ((Game.MaxScore - player[currentPlayer].getAdditional(6) == player[currentPlayer].getTotalScore(0, currentRound) + player[Game.TeamPlayer[currentPlayer]].getTotalScore(0, currentRound) && scoreSet[1] != 3)
                            || ((Game.MaxScore - player[currentPlayer].getAdditional(6) - player[currentPlayer].getTotalScore(0, currentRound) - player[Game.TeamPlayer[currentPlayer]].getTotalScore(0, currentRound) != 0) && Game.MaxScore - player[currentPlayer].getAdditional(6) - player[currentPlayer].getTotalScore(0, currentRound) - player[Game.TeamPlayer[currentPlayer]].getTotalScore(0, currentRound) < 3))
                        {
                            isBusted = true;
                        }
                        break;
                    case 3:
                        // Master-out bust: reaching zero needs a double, a triple or a bull;
                        // leaving 1 busts.
                        if ((Game.MaxScore - player[currentPlayer].getAdditional(6) == player[currentPlayer].getTotalScore(0, currentRound) + player[Game.TeamPlayer[currentPlayer]].getTotalScore(0, currentRound) && (scoreSet[1] != 2 && scoreSet[1] != 3 && scoreSet[0] != 25))
                            || ((Game.MaxScore - player[currentPlayer].getAdditional(6) - player[currentPlayer].getTotalScore(0, currentRound) - player[Game.TeamPlayer[currentPlayer]].getTotalScore(0, currentRound) != 0) && Game.MaxScore - player[currentPlayer].getAdditional(6) - player[currentPlayer].getTotalScore(0, currentRound) - player[Game.TeamPlayer[currentPlayer]].getTotalScore(0, currentRound) < 2))
                        {
                            isBusted = true;
                        }
                        break;
                }
            }
            else
            {
                // In a freeze game a frozen player who reaches exactly zero busts even under
                // open-out.
                if (EffectObject.IsFreezeGame() && IsFreezed(currentPlayer) && (Game.MaxScore - player[currentPlayer].getAdditional(6) - player[currentPlayer].getTotalScore(0, currentRound) == 0))
                {
                    // Checked before the out rule; the switch below can also set isBusted but
                    // never clears it.
                    isBusted = true;
                }

                switch (player[currentPlayer].getAdditional(1))
                {
                    case 0:
                        // Open-out: only going below zero busts, for example 20 left and T7 thrown
                        // gives -1.
                        if (Game.MaxScore - player[currentPlayer].getAdditional(6) - player[currentPlayer].getTotalScore(0, currentRound) < 0)
                        {
                            isBusted = true;
                        }
                        break;
                    case 1:
                        // Double-out: reaching zero busts unless the dart was a double or scored
                        // 50, and any remainder below 2 but not zero busts, which covers 1 left
                        // and every overshoot, for example 3 left and S3 is fine while 3 left and
                        // S2 leaves 1 and busts.
                        if ((Game.MaxScore - player[currentPlayer].getAdditional(6) == player[currentPlayer].getTotalScore(0, currentRound) && (scoreSet[1] != 2 && scoreSet[1] * scoreSet[0] != 50))
                            || ((Game.MaxScore - player[currentPlayer].getAdditional(6) - player[currentPlayer].getTotalScore(0, currentRound) != 0) && Game.MaxScore - player[currentPlayer].getAdditional(6) - player[currentPlayer].getTotalScore(0, currentRound) < 2))
                        {
                            isBusted = true;
                        }
                        break;
                    case 2:
                        // Triple-out: reaching zero busts unless the dart was a triple, and any
                        // remainder below 3 but not zero busts, for example 2 left.
                        if ((Game.MaxScore - player[currentPlayer].getAdditional(6) == player[currentPlayer].getTotalScore(0, currentRound) && scoreSet[1] != 3)
                            || ((Game.MaxScore - player[currentPlayer].getAdditional(6) - player[currentPlayer].getTotalScore(0, currentRound) != 0) && Game.MaxScore - player[currentPlayer].getAdditional(6) - player[currentPlayer].getTotalScore(0, currentRound) < 3))
                        {
                            isBusted = true;
                        }
                        break;
                    case 3:
                        // Master-out: reaching zero needs a double, a triple or a bull, and a
                        // remainder of 1 or any overshoot busts.
                        if ((Game.MaxScore - player[currentPlayer].getAdditional(6) == player[currentPlayer].getTotalScore(0, currentRound) && (scoreSet[1] != 2 && scoreSet[1] != 3 && scoreSet[0] != 25))
                            || ((Game.MaxScore - player[currentPlayer].getAdditional(6) - player[currentPlayer].getTotalScore(0, currentRound) != 0) && Game.MaxScore - player[currentPlayer].getAdditional(6) - player[currentPlayer].getTotalScore(0, currentRound) < 2))
                        {
                            isBusted = true;
                        }
                        break;
                }
            }

            if (!isBusted)
            {
                // Event payload order: multiplier, zone, player, raw value.
                object[] tempObj = { scoreSet[1], scoreSet[0], currentPlayer, value };
                Hitsocre_Event.Invoke(tempObj);
            }

            // Bust handling: void the round's points, play the bust effect, lock the turn and
            // arrange the next turn.
            if (isBusted)
            {
                #region 爆玉音效
                Debug.Log(player[currentPlayer].getAdditional(1));
                // Read before the round is voided, so the banner shows the overshoot, for example
                // -4.
                int temp = GetBustedNumber();

                // On a bust the three darts of the round keep their raw value and fields 3 and 4
                // but lose fields 1 and 2, so the round adds nothing to the total while the board
                // still shows what was hit.
                var temparr = player[currentPlayer].getData(currentRound);

                player[currentPlayer].setData(currentRound, 0, temparr[0][0], 0, 0, temparr[0][3], temparr[0][4]);
                player[currentPlayer].setData(currentRound, 1, temparr[1][0], 0, 0, temparr[1][3], temparr[1][4]);
                player[currentPlayer].setData(currentRound, 2, temparr[2][0], 0, 0, temparr[2][3], temparr[2][4]);

                // Redraws with the voided round, so the remaining score returns to its value
                // before the turn.
                updateFrame();

                EffectObject.Stop();

                PlayObject bustPlay = new PlayObject();

                // The webcam pauses for WEBCAMERA_PAUSE_TIME; the old Resume is cancelled first so
                // only one stays pending.
                WebCamTest.instance.Pause();
                WebCamTest.instance.CancelInvoke("Resume");
                WebCamTest.instance.Invoke("Resume", GlobalData.WEBCAMERA_PAUSE_TIME);

                // The bust animation uses hit_animation[2].
                bustPlay.SetPlayObject(PlayObjectType.Serialized, "bust_png", hit_animation[2]);

                Game.PlayAudio(AudioName.BustedS01);

                PlayObject bussEffect = new PlayObject();

                object bustNum = temp;

                // The bust number goes to the banner as an object.
                bustBanner.GetComponent<BustBannerEffect>().Display_Bust_Effect(bustNum);

                // The banner callback runs when the ice-bump animation plays.
                PlayObject.playfunction sss = new PlayObject.playfunction(bustBanner.GetComponent<BustBannerEffect>().ShowBustBanner);

                bussEffect.SetPlayObject(PlayObjectType.Animation, "ice-bump", bustBanner, 0, sss);

                // Both effects are queued and played in order.
                EffectObject.AddToList(bustPlay);
                EffectObject.AddToList(bussEffect);

                EffectObject.PlayInTheLsit();

                lockInvoke = 1;
                // Setting currentDart to 3 ends the turn; lockInvoke = 1 makes later Update calls
                // wait for the remove-dart step.
                currentDart = 3;

                if (player[currentPlayer].type != PlayerType.WEB_PLAYER)
                {

                    // With a remove-dart timer the turn advances on its own. Without one, only the
                    // last player of the last round gets a fixed 7 s advance; everyone else waits
                    // for the OK key.
                    if (m_removedarttime > 0)
                    {
                        WaitToUpdateWaitCoroutine = IE_WaitToUpdateWait(currentRound, currentPlayer);
                        StartCoroutine(WaitToUpdateWaitCoroutine);
                    }
                    else if (currentRound == Game.MaxRound - 1 && currentPlayer == Game.MaxPlayer - 1)
                    {
                        Invoke("updateWait", 7f);
                    }

                    // Non-web players see the remove-dart prompt at once after a bust.
                    m_gametips.GetComponent<GameTips>().ShowRemoveDartTips(false, true);
                    onlineConversationsSystem.showConversations = true;
                }

                if (IsFreezeGame())
                {
                    ChangeFreeze_Scores();
                }

                // Nothing below applies to a busted dart.
                return;
                #endregion
            }
            else
            {
                // A finish is a remaining score of exactly zero, by player or by side.
                if (player[currentPlayer].getTotalScore(0, currentRound) == Game.MaxScore - player[currentPlayer].getAdditional(6)
                    || Game.IsTeam && player[currentPlayer].getTotalScore(0, currentRound) + player[Game.TeamPlayer[currentPlayer]].getTotalScore(0, currentRound) == Game.MaxScore - player[currentPlayer].getAdditional(6))
                {
                    // A finish on dart 1 or 2 ends the game at once. A finish on dart 3 only sets
                    // the end flag so that the round's award effect can play first.
                    if (currentDart < 2)
                    {
                        StartCoroutine(GameOver_wait());
                    }
                    else
                    {
                        m_gameendflag = true;
                        lockInvoke = 1;
                    }
                }

                // Effect code from the round's darts so far; the count of that effect is stored
                // for this player, dart and round.
                effcode = SetEffectPlay(player[currentPlayer].getData(currentRound));
                player[currentPlayer].addEffCount(effcode, currentDart, currentRound);

                // Charges if due: pay_money only charges outside game over from round index 1 on,
                // for example on the first dart of the second round.
                pay_money();

                // onlineMenuSystem.Init runs on the first scored dart of the game.
                if (!firstHittedFlag)
                {
                    firstHittedFlag = true;
                    onlineMenuSystem.Init();
                }

                GameObject.Find("DartFlyEff").GetComponent<DartFly>().ShowEff();

                // currentDart moves on before updateFrame, so PPD and the dart slots include this
                // dart.
                currentDart++;
                updateFrame();

                // A scoring dart updates the checkout hint with the side's remaining score in team
                // play.
                if (scoreSet[0] != 0)
                {
                    int playerScoreNumber = Game.MaxScore - player[currentPlayer].getAdditional(6) - player[currentPlayer].getTotalScore(0, currentRound);

                    if (Game.IsTeam)
                    {
                        if (currentPlayer % 2 == 0)
                        {
                            playerScoreNumber = Game.MaxScore - player[0].getAdditional(6) - player[0].getTotalScore(0, currentRound) - player[2].getTotalScore(0, currentRound);
                        }
                        else
                        {
                            playerScoreNumber = Game.MaxScore - player[1].getAdditional(6) - player[1].getTotalScore(0, currentRound) - player[3].getTotalScore(0, currentRound);
                        }
                    }
                    showendtips(playerScoreNumber, 3 - currentDart);
                }

                if (scoreSet[0] == 0)
                {
                    // For a zero-point dart the hint uses the current player's own remaining
                    // score.
                    int playerScoreNumber = Game.MaxScore - player[currentPlayer].getAdditional(6) - player[currentPlayer].getTotalScore(0, currentRound);
                    showendtips(playerScoreNumber, 3 - currentDart);
                }

                // Third dart: lock scoring until the turn changes.
                if (currentDart == 3)
                {
                    lockInvoke = 1;

                    if (player[currentPlayer].type != PlayerType.WEB_PLAYER)
                    {
                        // Last turn of the game. In team play each side's round counts as its own
                        // round number, so player 1 ends at 2r+1 and player 3 at 2r+2.
                        if ((currentRound == Game.MaxRound - 1 && currentPlayer == Game.MaxPlayer - 1) || (Game.IsTeam && ((currentPlayer == 1 && currentRound * 2 + 1 == Game.MaxRound) || (currentPlayer == 3 && currentRound * 2 + 2 == Game.MaxRound))))
                        {
                            // A non-negative effcode means an award effect is still playing, so
                            // the game over waits for the end flag and the OK key.
                            if (effcode >= 0)
                            {
                                m_gameendflag = true;
                            }
                            else
                            {
                                StartCoroutine(GameOver_wait());
                            }

                            if (Online.IsOnlineGame)
                            {
                                Online.RoundEnd();
                            }
                        }
                        else if (m_removedarttime > 0 && m_gameendflag == false && m_gameoverflag == false)
                        {
                            // Other turns move on after the remove-dart time, once effects have
                            // finished.
                            WaitToUpdateWaitCoroutine = IE_WaitToUpdateWait(currentRound, currentPlayer);
                            StartCoroutine(WaitToUpdateWaitCoroutine);
                        }
                    }

                    // With an effect playing, the prompt is left to the lockInvoke branch of later
                    // frames, which waits for the effect to end.
                    if (effcode > -1)
                    {

                    }
                    else
                    {
                        if (m_gameendflag == true && m_gameoverflag == false)
                        {
                            StartCoroutine(GameOver_wait());
                        }
                        else
                        {
                            m_gametips.GetComponent<GameTips>().ShowRemoveDartTips(false, false);
                            onlineConversationsSystem.showConversations = true;
                        }
                    }
                }

                // Freeze side totals follow every recorded dart.
                if (IsFreezeGame())
                {
                    ChangeFreeze_Scores();
                }
            }
        }
    }

    private IEnumerator IE_WaitToUpdateWait(int p_currentRound, int p_currenPlayer)
    {
        // The 0.5 s wait gives a just-queued effect time to start; otherwise IsPlaying may still
        // read false.
        yield return new WaitForSeconds(0.5f);

        while (EffectObject.IsPlaying)
        {
            yield return null;
        }

        // Advances the turn only if the player has not changed while the effect played, for
        // example through returnDart, so that an old turn cannot skip a new one.
        if (p_currentRound == currentRound && p_currenPlayer == currentPlayer)
        {
            // Example: with 5 here, the turn changes 5 s after the last effect ended.
            Invoke("updateWait", m_removedarttime);
        }
    }

    /// <summary>
    /// Bust number for the banner, taken after the busting dart was recorded so that it includes
    /// that dart.
    /// </summary>
    private int GetBustedNumber()
    {
        int value = 0;
        if (Game.IsTeam)
        {
            // Bust number = what was left before the bust value; it goes negative when the dart
            // overshoots. For example, 501 - 0 - 505 = -4.
            int max_score = Game.MaxScore - player[currentPlayer].getAdditional(6);
            int total_score = player[currentPlayer].getTotalScore(0, currentRound) + player[Game.TeamPlayer[currentPlayer]].getTotalScore(0, currentRound);
            value = max_score - total_score;
            print("bust number" + value);
            return value;
        }
        else
        {
            // The individual remaining score, the same formula without the partner.
            int max_score = Game.MaxScore - player[currentPlayer].getAdditional(6);
            int total_score = player[currentPlayer].getTotalScore(0, currentRound);
            value = max_score - total_score;
            return value;
        }
    }

    /// <summary>
    /// Sends whether settings may open, which is true only at round 0, player 0, dart 0.
    /// </summary>
    private void OnStepChange()
    {
        OnStepChangeEvent.Invoke(new object[] { IsCanOpenSettingIn() });
    }

    /// <summary>
    /// Ranks by points scored plus handicap, using a selection sort over parallel arrays. An
    /// offline player 0 or 1 makes that index + 1 the winner id at once.
    /// </summary>
    private void setPlayerRank()
    {
        int max = 0;
        int[] val = new int[4];
        int[] id = { 0, 1, 2, 3 };

        // Points plus handicap, so the highest value ranks first, for example 480 scored and a
        // handicap of 20 give 500.
        for (int i = 0; i < Game.MaxPlayer; i++)
        {
            if (Game.IsTeam)
            {
                // Team points count both partners, so partners have equal values.
                val[i] = player[i].getTotalScore(0, Game.MaxRound - 1) + player[Game.TeamPlayer[i]].getTotalScore(0, Game.MaxRound - 1) + player[i].getAdditional(6);
            }
            else
            {
                val[i] = player[i].getTotalScore(0, Game.MaxRound - 1) + player[i].getAdditional(6);
            }
        }

        for (int i = 0; i < Game.MaxPlayer; i++)
        {
            // The offline check runs at each outer pass before that index is sorted, and it
            // returns before ranks are written.
            if (player[i].offLine == true)
            {
                if (i == 0)
                {
                    Game.PlayerWinnerId = i + 1;
                    return;

                }
                else if (i == 1)
                {
                    Game.PlayerWinnerId = 0;
                    player[0].rank = 0;
                    player[1].rank = 1;
                    return;
                }
            }

            // Example: values [300, 450, 400] for ids [0, 1, 2] become [450, 300, 400] / [1, 0, 2]
            // after pass 0 and [450, 400, 300] / [1, 2, 0] after pass 1, so player 1 wins. Equal
            // values keep the earlier index because the test is strict.
            max = val[i];
            int temp_id = id[i];

            for (int j = i + 1; j < Game.MaxPlayer; j++)
            {
                if (max < val[j])
                {
                    max = val[j];

                    val[j] = val[i];
                    val[i] = max;

                    temp_id = id[j];

                    id[j] = id[i];
                    id[i] = temp_id;
                }
            }
        }

        // rank 0 is the best; the winner id is the first sorted index.
        for (int i = 0; i < Game.MaxPlayer; i++)
        {
            player[id[i]].rank = i;
        }

        Game.PlayerWinnerId = id[0];

        // Flag1 and Flag2 record for each PK round whether side one or side two won; outside team
        // play side one is player 0.
        if (Game.Type == GameType.VDARTSPK501 || Game.Type == GameType.VDARTSPK701)
        {
            if (Game.IsTeam)
            {
                // In team play even indexes are side one and odd indexes side two.
                if (id[0] % 2 == 0)
                {
                    GamePK.CalsaTroWinnerFlag1[GamePK.CynoNixPKGameNowRound - 1] = 1;
                    GamePK.CalsaTroWinnerFlag2[GamePK.CynoNixPKGameNowRound - 1] = 0;
                }
                else if (id[0] % 2 == 1)
                {
                    GamePK.CalsaTroWinnerFlag1[GamePK.CynoNixPKGameNowRound - 1] = 0;
                    GamePK.CalsaTroWinnerFlag2[GamePK.CynoNixPKGameNowRound - 1] = 1;
                }
            }
            else
            {

                // With player 0 second, player 1 won the round.
                if (id[0] == 0)
                {
                    GamePK.CalsaTroWinnerFlag1[GamePK.CynoNixPKGameNowRound - 1] = 1;
                    GamePK.CalsaTroWinnerFlag2[GamePK.CynoNixPKGameNowRound - 1] = 0;
                }
                else if (id[1] == 0)
                {
                    GamePK.CalsaTroWinnerFlag1[GamePK.CynoNixPKGameNowRound - 1] = 0;
                    GamePK.CalsaTroWinnerFlag2[GamePK.CynoNixPKGameNowRound - 1] = 1;
                }
            }
        }
    }

    private void ChangeMainScoreColor()
    {
        int tempPlayerIndex = currentPlayer;

        // Team play swaps indexes 1 and 2, so player 1 uses the green row and player 2 the red
        // row.
        if (Game.IsTeam)
        {
            if (tempPlayerIndex == 1)
            {
                tempPlayerIndex = 2;
            }
            else if (tempPlayerIndex == 2)
            {
                tempPlayerIndex = 1;
            }
        }

        for (int i = 0; i < 10; i++)
        {
            // The texture swap and ReFlash run for each of the ten digits.
            GameObject.Find("UI/MainScore").GetComponent<TextToTextTextture>().numberTextures[i].texture = number_Color[tempPlayerIndex, i];
            GameObject.Find("UI/MainScore").GetComponent<TextToTextTextture>().ReFlash();
        }
    }

    /// <summary>
    /// Redraws everything tied to the turn: the main remaining score, the list scores, round label,
    /// photo, name, PPD and rating, five-round history, highlight, dart slots, in/out labels and
    /// background. Every change to the turn indexes or to player data is followed by a call to
    /// this.
    /// </summary>
    public void updateFrame()
    {
        if (Game.IsTeam)
        {
            ChangeMainScoreColor();
            // The 3D digit object is hidden; the score shows in the UI text.
            mainScore.SetActive(false);
            // Team play shows the side's remaining score on the main display and on both partners'
            // list entries.
            GameObject.Find("UI/MainScore").GetComponent<UnityText>().text = (Game.MaxScore - player[currentPlayer].getAdditional(6) - player[currentPlayer].getTotalScore(0, currentRound) - player[Game.TeamPlayer[currentPlayer]].getTotalScore(0, currentRound)).ToString();
            UnityGameObject.Find("/MainCamera/GameSence/PlayerList/" + currentPlayer + "/Score").GetComponent<TextMesh>().text = (Game.MaxScore - player[currentPlayer].getAdditional(6) - player[currentPlayer].getTotalScore(0, currentRound) - player[Game.TeamPlayer[currentPlayer]].getTotalScore(0, currentRound)).ToString();
            UnityGameObject.Find("/MainCamera/GameSence/PlayerList/" + Game.TeamPlayer[currentPlayer] + "/Score").GetComponent<TextMesh>().text = (Game.MaxScore - player[currentPlayer].getAdditional(6) - player[currentPlayer].getTotalScore(0, currentRound) - player[Game.TeamPlayer[currentPlayer]].getTotalScore(0, currentRound)).ToString();
        }
        else
        {
            ChangeMainScoreColor();
            mainScore.SetActive(false);
            GameObject.Find("UI/MainScore").GetComponent<UnityText>().text = (Game.MaxScore - player[currentPlayer].getAdditional(6) - player[currentPlayer].getTotalScore(0, currentRound)).ToString();
            UnityGameObject.Find("/MainCamera/GameSence/PlayerList/" + currentPlayer + "/Score").GetComponent<TextMesh>().text = (Game.MaxScore - player[currentPlayer].getAdditional(6) - player[currentPlayer].getTotalScore(0, currentRound)).ToString();

            if (EffectObject.IsFreezeGame() && IsFreezed(currentPlayer))
            {
                // The freeze overlay follows the digit count. For example, "57" lights front
                // digits 0 and 1 and back digit 1.
                int wordCount = GameObject.Find("UI/MainScore").GetComponent<UnityText>().text.Length;
                freezingEffect_Behine.gameObject.SetActive(true);
                freezingEffect_front.gameObject.SetActive(true);
                // The overlay has three child digits, enough for any remaining score up to 999.
                int length = 3;
                for (int i = 0; i < length; i++)
                {
                    if (i == wordCount - 1)
                    {
                        freezingEffect_Behine.GetChild(i).gameObject.SetActive(true);
                    }
                    else
                    {
                        freezingEffect_Behine.GetChild(i).gameObject.SetActive(false);
                    }

                    if (i < wordCount)
                    {
                        freezingEffect_front.GetChild(i).gameObject.SetActive(true);
                    }
                    else
                    {
                        freezingEffect_front.GetChild(i).gameObject.SetActive(false);
                    }
                }

            }
            else
            {
                freezingEffect_Behine.gameObject.SetActive(false);
                freezingEffect_front.gameObject.SetActive(false);
            }
        }

        // The round label caps at MaxRound once the count reaches it.
        if ((currentRound >= Game.MaxRound) ||
            (Game.IsTeam && currentRound * 2 + currentPlayer / 2 + 1 >= Game.MaxRound))
        {
            // The Current text is only set once the cap is reached; before that this method leaves
            // it alone.
            UnityGameObject.Find("/MainCamera/GameSence/MainFrame/Frame/Round/Current").GetComponent<TextMesh>().text = Game.MaxRound.ToString();
        }

        if (Game.IsTeam)
        {
            UnityGameObject.Find("/UI/Round/RoundText1").GetComponent<UnityText>().text = (currentRound * 2 + currentPlayer / 2 + 1).ToString();
        }
        else
        {
            UnityGameObject.Find("/UI/Round/RoundText1").GetComponent<UnityText>().text = (currentRound + 1).ToString();
        }

        // A failed photo is logged and leaves the previous sprite.
        try
        {
            photoObj.GetComponent<Image>().sprite = playerPhotoSprites[currentPlayer];
        }
        catch (Exception ex)
        {
            Log.Show(ex.Message);
        }


        UnityGameObject.Find("/UI/CPlayerName").GetComponent<UnityText>().text = Game.Player[currentPlayer].name;

        // Before the first dart, PPD and rating show 0 instead of a computed value.
        if (currentRound == 0 && currentDart == 0)
        {
            UnityGameObject.Find("/UI/PPD/PPDtext").GetComponent<UnityText>().text = "0";
            UnityGameObject.Find("/UI/CPlayerRating").GetComponent<UnityText>().text = "0";
        }
        else
        {
            UnityGameObject.Find("/UI/PPD/PPDtext").GetComponent<UnityText>().text = player[currentPlayer].getPPD(currentRound, currentDart).ToString();
            // The rating is looked up from the PPD through the rank table.
            UnityGameObject.Find("/UI/CPlayerRating").GetComponent<UnityText>().text = calsatroRankData._PPD_getRank(float.Parse(player[currentPlayer].getPPD(currentRound, currentDart).ToString()));
        }

        // The history shows 5 slots. From round 5 on it shows the last five rounds, with the
        // current one in slot 4.
        for (int i = 0; i < 5; i++)
        {
            if (currentRound >= 5)
            {
                if (Game.IsTeam)
                {
                    if (i * 2 + currentPlayer / 2 + 1 <= Game.MaxRound)
                    {
                        // Example: currentRound 6, player 2, slot 0 gives (6 - 4 + 0) × 2 + 1 + 1
                        // = R6.
                        UnityGameObject.Find("/UI/HistoryRound/Round" + i).GetComponent<UnityText>().text = "R" + ((currentRound - 4 + i) * 2 + currentPlayer / 2 + 1);
                        if (i < 4)
                        {
                            UnityGameObject.Find("/UI/HistoryRound/Score" + i).GetComponent<UnityText>().text = player[currentPlayer].getTotalScore(currentRound - 4 + i).ToString();
                            UnityGameObject.Find("/UI/HistoryRound/Round" + i).GetComponent<UnityText>().color = Color.gray;
                        }
                        else
                        {
                            UnityGameObject.Find("/UI/HistoryRound/Score" + i).GetComponent<UnityText>().text = player[currentPlayer].getTotalScore(currentRound - 4 + i).ToString();

                            if (i == 4)
                            {
                                UnityGameObject.Find("/UI/HistoryRound/Round" + i).GetComponent<UnityText>().color = Color.red;
                            }
                            else
                            {
                                UnityGameObject.Find("/UI/HistoryRound/Round" + i).GetComponent<UnityText>().color = Color.white;
                            }
                        }

                    }
                    else
                    {
                        UnityGameObject.Find("/UI/HistoryRound/Score" + i).GetComponent<UnityText>().text = string.Empty;
                        UnityGameObject.Find("/UI/HistoryRound/Round" + i).GetComponent<UnityText>().text = string.Empty;
                    }
                }
                else
                {
                    if (i + 1 <= Game.MaxRound)
                    {
                        // Example: currentRound 7 labels the slots R4 to R8, and slot 4 shows
                        // round index 7, the current one.
                        UnityGameObject.Find("/UI/HistoryRound/Round" + i).GetComponent<UnityText>().text = "R" + (currentRound - 3 + i);

                        if (i < 4)
                        {
                            UnityGameObject.Find("/UI/HistoryRound/Score" + i).GetComponent<UnityText>().text = player[currentPlayer].getTotalScore(currentRound - 4 + i).ToString();
                        }
                        else
                        {
                            UnityGameObject.Find("/UI/HistoryRound/Score" + i).GetComponent<UnityText>().text = player[currentPlayer].getTotalScore(currentRound - 4 + i).ToString();
                        }

                        if (i == 4)
                        {
                            UnityGameObject.Find("/UI/HistoryRound/Round" + i).GetComponent<UnityText>().color = Color.red;
                        }
                        else
                        {
                            UnityGameObject.Find("/UI/HistoryRound/Round" + i).GetComponent<UnityText>().color = Color.gray;
                        }
                    }
                    else
                    {
                        UnityGameObject.Find("/UI/HistoryRound/Score" + i).GetComponent<UnityText>().text = string.Empty;
                        UnityGameObject.Find("/UI/HistoryRound/Round" + i).GetComponent<UnityText>().text = string.Empty;
                    }
                }
            }
            else
            {
                if (Game.IsTeam)
                {
                    if (i * 2 + currentPlayer / 2 + 1 <= Game.MaxRound)
                    {
                        UnityGameObject.Find("/UI/HistoryRound/Round" + i).GetComponent<UnityText>().text = "R" + (i * 2 + currentPlayer / 2 + 1).ToString();

                        // Later rounds that have no score yet show an empty value with a white
                        // label.
                        if (player[currentPlayer].getTotalScore(i) == 0 && (i > currentRound))
                        {
                            UnityGameObject.Find("/UI/HistoryRound/Score" + i).GetComponent<UnityText>().text = string.Empty;
                            UnityGameObject.Find("/UI/HistoryRound/Round" + i).GetComponent<UnityText>().color = Color.white;
                        }
                        else
                        {
                            UnityGameObject.Find("/UI/HistoryRound/Score" + i).GetComponent<UnityText>().text = player[currentPlayer].getTotalScore(i).ToString();

                            if (i == currentRound)
                            {
                                UnityGameObject.Find("/UI/HistoryRound/Round" + i).GetComponent<UnityText>().color = Color.red;
                            }
                            else
                            {
                                UnityGameObject.Find("/UI/HistoryRound/Round" + i).GetComponent<UnityText>().color = Color.gray;
                            }
                        }
                    }
                    else
                    {
                        UnityGameObject.Find("/UI/HistoryRound/Score" + i).GetComponent<UnityText>().text = string.Empty;
                        UnityGameObject.Find("/UI/HistoryRound/Round" + i).GetComponent<UnityText>().text = string.Empty;
                    }
                }
                else
                {
                    if (i + 1 <= Game.MaxRound)
                    {
                        UnityGameObject.Find("/UI/HistoryRound/Round" + i).GetComponent<UnityText>().text = "R" + (i + 1);

                        if (player[currentPlayer].getTotalScore(i) == 0 && (currentRound < i))
                        {
                            UnityGameObject.Find("/UI/HistoryRound/Score" + i).GetComponent<UnityText>().text = string.Empty;
                            UnityGameObject.Find("/UI/HistoryRound/Round" + i).GetComponent<UnityText>().color = Color.white;
                        }
                        else
                        {
                            UnityGameObject.Find("/UI/HistoryRound/Score" + i).GetComponent<UnityText>().text = player[currentPlayer].getTotalScore(i).ToString();

                            if (i == currentRound)
                            {
                                UnityGameObject.Find("/UI/HistoryRound/Round" + i).GetComponent<UnityText>().color = Color.red;
                            }
                            else
                            {
                                UnityGameObject.Find("/UI/HistoryRound/Round" + i).GetComponent<UnityText>().color = Color.gray;
                            }
                        }
                    }
                    else
                    {
                        UnityGameObject.Find("/UI/HistoryRound/Score" + i).GetComponent<UnityText>().text = string.Empty;
                        UnityGameObject.Find("/UI/HistoryRound/Round" + i).GetComponent<UnityText>().text = string.Empty;
                    }
                }
            }
        }

        // The previous player's highlight is restored before the new one is applied. In freeze
        // games alpha is changed instead of the Black object being toggled.
        if ((bool)UnityGameObject.Find("/MainCamera/GameSence/PlayerList/" + currentPlayer + "/Black"))
        {
            if (playerBlack != null)
            {
                if (EffectObject.IsFreezeGame())
                {
                    Color32 oldcolor = playerBlack.transform.parent.Find("Name").GetComponent<TextMesh>().color;
                    oldcolor = new Color32(oldcolor.r, oldcolor.g, oldcolor.b, 128);
                    playerBlack.transform.parent.Find("Score").GetComponent<TextMesh>().color = new Color(1f, 1f, 1f, 0.5f);
                    playerBlack.transform.parent.Find("Name").GetComponent<TextMesh>().color = oldcolor;
                }
                else
                {
                    playerBlack.SetActive(true);
                }
            }

            playerBlack = UnityGameObject.Find("/MainCamera/GameSence/PlayerList/" + currentPlayer + "/Black");

            if (EffectObject.IsFreezeGame())
            {
                Color32 color = playerBlack.transform.parent.Find("Name").GetComponent<TextMesh>().color;
                color = new Color32(color.r, color.g, color.b, 255);
                playerBlack.transform.parent.Find("Score").GetComponent<TextMesh>().color = new Color(1f, 1f, 1f, 1f);
                playerBlack.transform.parent.Find("Name").GetComponent<TextMesh>().color = color;
                // Freeze frames use even indexes for one side and odd indexes for the other.
                int teamIndex = currentPlayer == 0 || currentPlayer == 2 ? 0 : 1;
                GameObject.Find("UI/FreezeFrame/Frame").GetComponent<RawImage>().texture = freezeTeamFrame[teamIndex];
            }
            else
            {
                playerBlack.SetActive(false);
            }
        }

        ChangePlayerNameColor();

        // Each dart entry holds the raw value at index 0 (-1 when not thrown) and the shown zone
        // and multiplier at indexes 3 and 4; indexes 1 and 2 both 0 show as MISS.
        var tempDatas = player[currentPlayer].getData(currentRound);

        for (int i = 0; i < 3; i++)
        {
            if (tempDatas[i][0] == -1)
            {
                dartScore[i].SetActive(false);
                dartImage[i].SetActive(true);
                dartImage[i].GetComponent<DartWhirl>().StopWhirling();
            }
            else
            {
                dartScore[i].SetActive(true);
                dartImage[i].SetActive(false);
                dartImage[i].GetComponent<DartWhirl>().StopWhirling();

                // Zone 0 and multiplier 0 show as MISS, which includes darts voided by the open-in
                // rule or a bust.
                if (tempDatas[i][1] == 0 && tempDatas[i][2] == 0)
                {
                    dartsScoreUGUI[i].GetComponent<Text>().text = "MISS";
                    dartsScoreUGUI[i].GetComponent<Text>().color = GlobalData.Game_MissColor;
                }
                else if (tempDatas[i][3] == 25 && tempDatas[i][0] == 81)
                {

                    // Bull labels depend on the raw value: 81 is Bull and 82 is DBull.
                    dartsScoreUGUI[i].GetComponent<Text>().text = "Bull";
                    dartsScoreUGUI[i].GetComponent<Text>().color = GlobalData.Game_BullColor;
                }
                else if (tempDatas[i][3] == 25 && tempDatas[i][0] == 82)
                {
                    dartsScoreUGUI[i].GetComponent<Text>().text = "DBull";
                    dartsScoreUGUI[i].GetComponent<Text>().color = GlobalData.Game_DBullColor;
                }
                else
                {
                    // Other darts show "zone x multiplier", for example "20x3", colored by the
                    // multiplier.
                    dartsScoreUGUI[i].GetComponent<Text>().text = tempDatas[i][3] + "x" + tempDatas[i][4];

                    if (tempDatas[i][4] == 1)
                    {
                        dartsScoreUGUI[i].GetComponent<Text>().color = GlobalData.Game_SingleColor;
                    }
                    else if (tempDatas[i][4] == 2)
                    {
                        dartsScoreUGUI[i].GetComponent<Text>().color = GlobalData.Game_DoubleColor;
                    }
                    else if (tempDatas[i][4] == 3)
                    {
                        dartsScoreUGUI[i].GetComponent<Text>().color = GlobalData.Game_TripleColor;
                    }
                }
            }
        }

        // Button labels follow the current player's rules, for example "Double In".
        if (!Online.IsOnlineGame)
        {
            OpenButton.transform.GetChild(0).GetComponent<Text>().text = openCloseState[player[currentPlayer].getAdditional(0)] + "In";
            CloseButton.transform.GetChild(0).GetComponent<Text>().text = openCloseState[player[currentPlayer].getAdditional(1)] + "Out";
        }

        // The background follows the current player.
        CustomBGSetPlayer(currentPlayer);
    }

    /// <summary>
    /// Only team play changes name alpha: the current player at full, the others at 100 of 255.
    /// </summary>
    private void ChangePlayerNameColor()
    {
        if (Game.IsTeam)
        {
            for (int i = 0; i < 4; i++)
            {
                if (currentPlayer == i)
                {
                    UnityGameObject.Find("/MainCamera/GameSence/PlayerList/" + i + "/Name").GetComponent<TextMesh>().color = new Color32(255, 255, 255, 255);
                }
                else
                {
                    UnityGameObject.Find("/MainCamera/GameSence/PlayerList/" + i + "/Name").GetComponent<TextMesh>().color = new Color32(255, 255, 255, 100);
                }
            }
        }
    }

    /// <summary>
    /// Undo one dart, up to returnMaxTimes × players per game; not allowed online. Crossing back to
    /// the previous player also steps back the round.
    /// </summary>
    public void returnDart()
    {
        int ret = 0;

        // Nothing to undo at the very first dart.
        if (currentDart > 0 || currentPlayer > 0 || currentRound > 0)
        {
            // The limit is per game; online games never undo.
            if (Game.returnMaxTimes * Game.MaxPlayer > returnTimes && !Online.IsOnlineGame)
            {
                // Cancels any pending updateWait and reopens scoring.
                CancelInvoke();
                lockInvoke = 0;

                if (WaitToUpdateWaitCoroutine != null)
                {
                    StopCoroutine(WaitToUpdateWaitCoroutine);
                }

                EffectObject.Stop();
                Game.PlayAudio(AudioName.MenuBackS02);

                // Undoing a finish clears both end flags, so the pending GameOver_wait stops at
                // its next check and the winner panel hides.
                if (m_gameoverflag == true || m_gameendflag == true)
                {
                    m_gameoverflag = false;
                    m_gameendflag = false;
                    ShowWinner(false);

                    if (m_gametips.GetComponent<GameTips>().IsRemoveDartPlaying())
                    {
                        m_gametips.GetComponent<GameTips>().HideRemoveDartTips();
                    }
                }
                else
                {
                    m_gametips.GetComponent<GameTips>().HideRemoveDartTips();
                }

                returnTimes++;
                // Dart 0 wraps to dart 2 of the previous player, and player 0 wraps to the last
                // player of the previous round.
                currentDart--;

                if (currentDart < 0)
                {
                    currentDart = 2;
                    currentPlayer--;
                    OnStepChange();
                    // ret = 1 makes refreshintips resend the LEDs after a player change.
                    ret = 1;

                    if (currentPlayer < 0)
                    {
                        currentPlayer = Game.MaxPlayer - 1;
                        currentRound--;
                        OnStepChange();
                    }

                    if (Game.IsTeam)
                    {
                        m_gametips.GetComponent<GameTips>().ShowRoundPlayerTips(currentRound * 2 + currentPlayer / 2 + 1, GameParams.TeamPlayerLoc(currentPlayer), player[currentPlayer].name);
                        teamViewControl();
                    }
                    else
                    {
                        m_gametips.GetComponent<GameTips>().ShowRoundPlayerTips(currentRound + 1, currentPlayer, player[currentPlayer].name);
                    }

                    Game.PlayAudio(AudioName.GameStartS02);
                }

                int[][] toData = player[currentPlayer].getData(currentRound);
                int toScore = player[currentPlayer].getTotalScore(0, currentRound);

                // Skips back over empty slots such as darts zero-filled by updateWait; the loop
                // stops at dart 0.
                while (toData[currentDart][0] == -1 && currentDart > 0)
                {
                    player[currentPlayer].setData(currentRound, currentDart, -1);
                    currentDart--;
                }

                for (int i = 0; i < currentDart; i++)
                {
                    toScore += toData[i][3] * toData[i][4];
                }

                // The undone dart's effect count is removed before the dart is cleared.
                player[currentPlayer].ReduceEffCount(currentRound, currentDart);

                // The undone dart becomes not thrown (-1).
                player[currentPlayer].setData(currentRound, currentDart, -1);

                // If the undone dart was the opening dart or came before it, the player is closed
                // again.
                if (currentRound < player[currentPlayer].getAdditional(3) || (currentRound == player[currentPlayer].getAdditional(3) && currentDart <= player[currentPlayer].getAdditional(4)))
                {
                    player[currentPlayer].setAdditional(2, 0);
                    player[currentPlayer].setAdditional(3, 0);
                    player[currentPlayer].setAdditional(4, 0);
                }

                // Redraws, relights the player, refreshes the in-rule LEDs and the checkout hint
                // for the darts left.
                updateFrame();
                ledctrl.setPlayer(currentPlayer + 1);
                refreshintips(ret);
                int playerScoreNumber = Game.MaxScore - player[currentPlayer].getAdditional(6) - player[currentPlayer].getTotalScore(0, currentRound);
                if (Game.IsTeam)
                {
                    if (currentPlayer % 2 == 0)
                    {
                        playerScoreNumber = Game.MaxScore - player[0].getAdditional(6) - player[0].getTotalScore(0, currentRound) - player[2].getTotalScore(0, currentRound);
                    }
                    else
                    {
                        playerScoreNumber = Game.MaxScore - player[1].getAdditional(6) - player[1].getTotalScore(0, currentRound) - player[3].getTotalScore(0, currentRound);
                    }
                }
                showendtips(playerScoreNumber, 3 - currentDart);
                OnStepChange();
                if (IsFreezeGame())
                {
                    freezeTip.SetActive(IsFreezed(currentPlayer));
                }
            }
        }
    }

    /// <summary>
    /// 選單切換
    /// </summary>
    public void changeOpen()
    {
        // Both in/out buttons use this; the panel opens only before the first dart.
        if (IsCanOpenSettingIn())
        {
            Setting.SetActive(true);
            Game.PlayAudio(AudioName.MenuClickS01);
        }
    }

    /// <summary>
    /// 選單切換
    /// </summary>
    public void changeClose()
    {
        // The same check as IsCanOpenSettingIn, written inline.
        if (currentRound == 0 && currentDart == 0 && currentPlayer == 0)
        {
            Setting.SetActive(true);
            Game.PlayAudio(AudioName.MenuClickS01);
        }
    }

    /// <summary>
    /// Settings open only before the first dart of the game.
    /// </summary>
    private bool IsCanOpenSettingIn()
    {
        if (currentRound == 0 && currentDart == 0 && currentPlayer == 0)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// 推送玩家資料到DB
    /// </summary>
    void pushLoginPlayerDate()
    {
        // Queues each player's result (PPD over all rounds, points plus handicap, dart data,
        // effect counts, handicap) with DataPush, then pushes the game with the winner if any
        // player was logged in.
        bool isLogin = false;

        int gametype = (int)Game.Type;

        // Online demo types are reported as their online types and PK games as the PK type.
        if (Online.IsOnlineGame)
        {
            if (Game.Type == GameType.DEMO301)
            {
                gametype = (int)GameType.DEMO2A;
            }
            else if (Game.Type == GameType.DEMO501)
            {
                gametype = (int)GameType.DEMO5A;
            }
        }
        else if (Game.Type == GameType.VDARTSPK501 || Game.Type == GameType.VDARTSPK701)
        {
            gametype = (int)GamePK.Type;
        }

        for (int i = 0; i < Game.MaxPlayer; i++)
        {
            if (!Game.Player[i].card.isSparringCard)
            {
                if (!string.IsNullOrEmpty(Game.Player[i].token) || !string.IsNullOrEmpty(Game.Player[i].id))
                {
                    // League and other games queue the same fields; the league id is passed later
                    // in pushDate.
                    if (Game.IsLeague)
                    {
                        _DataPush.setPlayerDate(i, Game.MaxPlayer, gametype, Game.Player[i].id, string.Empty, Game.Player[i].getPPD(Game.MaxRound - 1, 3), Game.Player[i].getTotalScore(0, Game.MaxRound - 1) + Game.Player[i].getAdditional(6), Game.Player[i].getData(), Game.Player[i].getEffCount(), Game.Player[i].getAdditional(6));
                    }
                    else
                    {
                        _DataPush.setPlayerDate(i, Game.MaxPlayer, gametype, Game.Player[i].id, string.Empty, Game.Player[i].getPPD(Game.MaxRound - 1, 3), Game.Player[i].getTotalScore(0, Game.MaxRound - 1) + Game.Player[i].getAdditional(6), Game.Player[i].getData(), Game.Player[i].getEffCount(), Game.Player[i].getAdditional(6));
                    }

                    isLogin = true;
                }
                else
                {
                    // A player without a login, or with a sparring card, is pushed with id "9".
                    _DataPush.setPlayerDate(i, Game.MaxPlayer, gametype, 9.ToString(), string.Empty, Game.Player[i].getPPD(Game.MaxRound - 1, 3), Game.Player[i].getTotalScore(0, Game.MaxRound - 1) + Game.Player[i].getAdditional(6), Game.Player[i].getData(), Game.Player[i].getEffCount(), Game.Player[i].getAdditional(6));
                }
            }
            else
            {
                _DataPush.setPlayerDate(i, Game.MaxPlayer, gametype, 9.ToString(), string.Empty, Game.Player[i].getPPD(Game.MaxRound - 1, 3), Game.Player[i].getTotalScore(0, Game.MaxRound - 1) + Game.Player[i].getAdditional(6), Game.Player[i].getData(), Game.Player[i].getEffCount(), Game.Player[i].getAdditional(6));
            }
        }

        if (isLogin && !Game.Online_Robot)
        {
            // The winner id is zero-based, so it is sent as +1. Freeze games merge 3 and 4 into
            // sides 1 and 2.
            int tempPlayerIndex = Game.PlayerWinnerId + 1;

            if (Game.IsLeague)
            {
                _DataPush.pushDate(LeagueSystem.DATA.id, LeagueSystem.DATA.nowGameCount, LeagueSystem.DATA.nowGameLeg, tempPlayerIndex);
            }
            else if (EffectObject.IsFreezeGame())
            {
                if (tempPlayerIndex > 2)
                {
                    tempPlayerIndex -= 2;
                }
                _DataPush.pushDate(string.Empty, 0, 0, tempPlayerIndex);
            }
            else
            {
                _DataPush.pushDate(string.Empty, 0, 0, tempPlayerIndex);
            }
        }
        else
        {
            // Without a logged-in player nothing is pushed, and clearing the flag lets
            // IEGameLoadLevel continue.
            DataPush.isSendPushData = false;
        }
    }

    /// <summary>
    /// 扣錢
    /// </summary>
    private void pay_money(bool p_isGameOver = false)
    {
        // Charging happens only in business mode and never during all-you-can-play.
        bool money = false;

        if (GameParams.GetInstance().IsBusiness)
        {
            money = true;
        }
        else
        {
            money = false;
        }

        if (!money)
        {
            return;
        }

        if (isAllYouCanPlay)
        {
            Debug.Log("now all you can play is running");
            return;
        }

        bool payflag = false;

        if (p_isGameOver)
        {
            // At game over a charge is made only if none has been made yet.
            payflag = Money ? false : true;
        }
        else
        {
            /***扣幣控制，只有存在投鏢記錄且退鏢時候沒有退到最前面才需要扣幣,退到第一鏢才能重新選擇遊戲*/
            payflag = !Money && currentRound > 0 ? true : false;
        }

        // Money is set before the call, so a shortfall does not lead to a second charge from later
        // darts.
        if (payflag)
        {
            if (Game.Type == GameType.VDARTSPK501 || Game.Type == GameType.VDARTSPK701)
            {
                if (Game.IsTeam)
                {
                    Money = true;
                    int code = CoinController.GamePayMoney((int)GamePK.Type, Game.MaxPlayer);

                    // A nonzero code is the amount still owed. Scoring pauses while lessMoneyFlag
                    // is set and rePaid retries until Money_WAIT runs out.
                    if (code != 0)
                    {
                        lessMoneyFlag = true;
                        lessMoneyStart = DateTime.Now;
                        PopupSystem.DisplayYesNoMessage(ScriptLocalization.Get("Coin_txtInsertCoin1", false) + code + ScriptLocalization.Get("Coin_txtInsertCoin2", false) + GameParams.Money_WAIT.ToString() + ScriptLocalization.Get("Coin_txtInsertCoin3"),
                        new UnityAction(BackToMainScene), new UnityAction(lessMoneyClick), ScriptLocalization.Get("PlayerInfo_BtnBackMenu"), ScriptLocalization.Get("OnlineMenu_TxtConfirm"));

                        // Left goes back to the menu; right retries and also clicks the popup
                        // button.
                        Message.Left += new Message.LeftFunction(this.BackToMainScene);
                        Message.Right += new Message.RightFunction(this.lessMoneyClick);
                        Message.Right += new Message.RightFunction(PopupSystem.BtnClickedForKeyBoard);
                        StartCoroutine(rePaid(GamePK.Type, Game.MaxPlayer));
                    }
                }
                else
                {
                    Money = true;
                    int code = CoinController.GamePayMoney((int)GamePK.Type, Game.MaxPlayer);

                    if (code != 0)
                    {
                        lessMoneyFlag = true;
                        lessMoneyStart = DateTime.Now;
                        PopupSystem.DisplayYesNoMessage(ScriptLocalization.Get("Coin_txtInsertCoin1", false) + code + ScriptLocalization.Get("Coin_txtInsertCoin2", false) + GameParams.Money_WAIT.ToString() + ScriptLocalization.Get("Coin_txtInsertCoin3"),
                        new UnityAction(BackToMainScene), new UnityAction(lessMoneyClick), ScriptLocalization.Get("PlayerInfo_BtnBackMenu"), ScriptLocalization.Get("OnlineMenu_TxtConfirm"));

                        Message.Left += new Message.LeftFunction(this.BackToMainScene);
                        Message.Right += new Message.RightFunction(this.lessMoneyClick);
                        Message.Right += new Message.RightFunction(PopupSystem.BtnClickedForKeyBoard);
                        StartCoroutine(rePaid(GamePK.Type, Game.MaxPlayer));
                    }
                }
            }
            else
            {
                Money = true;
                int code = CoinController.GamePayMoney((int)Game.Type, Game.MaxPlayer);

                if (code != 0)
                {
                    lessMoneyFlag = true;
                    lessMoneyStart = DateTime.Now;
                    PopupSystem.DisplayYesNoMessage(ScriptLocalization.Get("Coin_txtInsertCoin1", false) + code + ScriptLocalization.Get("Coin_txtInsertCoin2", false) + GameParams.Money_WAIT.ToString() + ScriptLocalization.Get("Coin_txtInsertCoin3"),
                   new UnityAction(BackToMainScene), new UnityAction(lessMoneyClick), ScriptLocalization.Get("PlayerInfo_BtnBackMenu"), ScriptLocalization.Get("OnlineMenu_TxtConfirm"));

                    Message.Left += new Message.LeftFunction(this.BackToMainScene);
                    Message.Right += new Message.RightFunction(this.lessMoneyClick);
                    Message.Right += new Message.RightFunction(PopupSystem.BtnClickedForKeyBoard);
                    StartCoroutine(rePaid(Game.Type, Game.MaxPlayer));
                }
            }
        }
    }

    /// <summary>
    /// Checkout hint for a remaining score under 181. It is shown only when the route needs no more
    /// darts than remain; a one-dart route also lights the LEDs when ShowLEDTips is set.
    /// </summary>
    public void showendtips(int playerscore, int remaindarts)
    {
        bool isLedTips = false;
        int maxCloseScore = 181;
        int tipCount = 0;

        // The hint is hidden first and shown again only when a route fits the darts left.
        m_EndDartTipsTransform.gameObject.SetActive(false);

        if (playerscore < maxCloseScore && remaindarts > 0)
        {
            isLedTips = false;
            int outState = player[currentPlayer].getAdditional(1);
            bool isFatBull = false;

            // Bull mode 1 tells the route finder that the single bull counts 50.
            if (player[currentPlayer].getAdditional(5) == 1)
            {
                isFatBull = true;
            }

            string closeDartStr = string.Empty;

            if (outState == 0)
            {
                // The route string uses "N*M" parts separated by '/', for example
                // "20*3/20*1/20*2".
                closeDartStr = m_enddarttips.getCloseDartStr(playerscore, GameParams.NOI_OPEN, isFatBull);
            }
            else if (outState == 1)
            {
                closeDartStr = m_enddarttips.getCloseDartStr(playerscore, GameParams.NOI_DOUBLE, isFatBull);
            }
            else if (outState == 2)
            {
                closeDartStr = m_enddarttips.getCloseDartStr(playerscore, GameParams.NOI_TRIBLE, isFatBull);
            }
            else if (outState == 3)
            {
                closeDartStr = m_enddarttips.getCloseDartStr(playerscore, GameParams.NOI_MASTER, isFatBull);
            }

            // Strings of two characters or fewer count as no route.
            if (closeDartStr.Length > 2)
            {
                string[] dartStrs = closeDartStr.Split('/');
                int zoneCount = 0;
                int needDarts = 0;
                int[] zones = new int[] { -1, -1, -1, -1, -1, -1, -1, -1, -1, -1 };
                tipCount = dartStrs.Length;
                // The hint starts with two spaces and joins the parts with two spaces.
                string tipText = "  ";

                for (int i = 0; i < dartStrs.Length; i++)
                {
                    if (dartStrs[i].Length > 1)
                    {
                        tipText += dartStrs[i];
                        tipText += "  ";
                    }
                }

                // "25*2" is replaced before "25*1" and "*". After that the tip text no longer
                // matches the zone parsing, which is why that parsing reads dartStrs.
                tipText = tipText.Replace("25*2", "DBULL");
                tipText = tipText.Replace("50*1", "BULL");
                tipText = tipText.Replace("25*1", "BULL");
                tipText = tipText.Replace("*", "x");

                // At most ten parts are read, the size of zones.
                for (int i = 0; i < dartStrs.Length && i < 10; i++)
                {
                    if (dartStrs[i].Length > 2)
                    {
                        string[] parts = dartStrs[i].Split('*');

                        if (parts.Length > 1)
                        {
                            // zoneconvert turns the board number into the LED zone number.
                            int zone = ledctrl.zoneconvert(int.Parse(parts[0]));
                            int times = int.Parse(parts[1]);
                            needDarts++;

                            // An LED zone of 80 is the bull.
                            if (zone == 80)
                            {
                                zones[zoneCount++] = zone;
                            }
                            else if (zone < 20 && zone > -1)
                            {
                                if (times == 1)
                                {
                                    // LED zone index: number×4+0 is double, +2 triple, +1 and +3
                                    // the two single areas, and 80 the bull.
                                    zones[zoneCount++] = zone * 4 + 1;
                                    zones[zoneCount++] = zone * 4 + 3;
                                }
                                else if (times == 2)
                                {
                                    zones[zoneCount++] = zone * 4;
                                }
                                else if (times == 3)
                                {
                                    zones[zoneCount++] = zone * 4 + 2;
                                }
                            }
                        }
                    }
                }

                // A one-dart route lights the finishing segments.
                if (dartStrs.Length == 1)
                {
                    ledctrl.StartGameEff();
                    string[] parts = dartStrs[0].Split('*');
                    // Finish score from "N*M", for example "20*2" gives 40. The LEDs light every
                    // segment that can finish it under the out rule.
                    int finishScore = int.Parse(parts[0]) * int.Parse(parts[1]);

                    if (outState == 0)
                    {
                        for (int zone = 1; zone < 21; zone++)
                        {
                            // Open-out lights the single equal to the finish, for example 7 lights
                            // S7.
                            if (zone == finishScore)
                            {
                                ledctrl.Turn_Led_By_Zone(zone, 1, true);
                            }
                        }
                    }

                    if (outState == 0 || outState == 1 || outState == 3)
                    {
                        for (int zone = 1; zone < 21; zone++)
                        {
                            // Doubles light where twice the number equals the finish, for example
                            // 40 lights D20.
                            if (zone * 2 == finishScore)
                            {
                                ledctrl.Turn_Led_By_Zone(zone, 2, true);
                            }
                        }
                    }

                    if (outState == 0 || outState == 2 || outState == 3)
                    {
                        for (int zone = 1; zone < 21; zone++)
                        {
                            // Triples light where three times the number equals the finish, for
                            // example 57 lights T19.
                            if (zone * 3 == finishScore)
                            {
                                ledctrl.Turn_Led_By_Zone(zone, 3, true);
                            }
                        }
                    }

                    if (outState == 0 || outState == 1 || outState == 3)
                    {
                        // A 50 finish also lights the bull under open-, double- or master-out.
                        if (finishScore == 50)
                        {
                            ledctrl.turne_bull();
                        }
                    }
                }

                // The hint shows only when the route needs no more darts than remain, for example
                // a two-dart route with one dart left is hidden.
                if (needDarts < remaindarts + 1)
                {
                    if (ShowLEDTips && needDarts == 1)
                    {
                        isLedTips = true;
                        m_hasendtips = true;
                    }

                    m_EndDartTipsTransform.GetChild(0).GetComponent<UnityText>().text = tipText;
                    m_EndDartTipsTransform.gameObject.SetActive(true);
                }
            }
        }

        // Turns off the LED hints from an earlier tip when this call did not set any.
        if (m_hasendtips && !isLedTips)
        {
            ledctrl.setlightzone(GameParams.NOI_OPEN);
            m_hasendtips = false;
        }

        // Listeners get the number of route parts, 0 when no route was found.
        OnEndTipChangeEvent.Invoke(new object[] { tipCount });
    }

    public void refreshintips(int flag = 0)
    {
        // Open is the default when the rule value is not 1 to 3.
        int openState = GameParams.NOI_OPEN;
        int totalScore = player[currentPlayer].getTotalScore(0, currentRound);

        if (Game.IsTeam)
        {
            // Teammate: players 0/1 pair with 2/3. For example, 3 gives 1 and 0 gives 2.
            int teamMate = currentPlayer > 1 ? currentPlayer % 2 : currentPlayer + 2;
            totalScore = player[currentPlayer].getTotalScore(0, currentRound) + player[teamMate].getTotalScore(0, currentRound);
        }

        // The in-rule lights stay on only while the side has scored nothing; once it scores, the
        // open lights return.
        if (totalScore > 0)
        {
            openState = GameParams.NOI_OPEN;
        }
        else
        {
            switch (player[currentPlayer].getAdditional(0))
            {
                case 1:
                    openState = GameParams.NOI_DOUBLE;
                    break;
                case 2:
                    openState = GameParams.NOI_TRIBLE;
                    break;
                case 3:
                    openState = GameParams.NOI_MASTER;
                    break;
            }
        }

        // flag 1 forces a resend even when the state has not changed. m_openflag counts changes
        // for setOIMasterLinux.
        if (openState != m_openstate || flag == 1)
        {
            m_openflag++;
            m_openstate = openState;
            ledctrl.setlightzone(m_openstate);
        }
    }

    public IEnumerator setInTips(int instate)
    {
        // Sends the in state one frame later.
        yield return null;
        ledctrl.setlightzone(instate);
    }

    /// <summary>
    /// Sends an LED sequence: the same first command OnClearLed sends, then the 20 zones at i × 4,
    /// and after 1 s the zones at i × 4 + 2 and zone 80.
    /// </summary>
    public IEnumerator setOIMasterLinux(int openflag)
    {
        int startOpenFlag = openflag;

        ledctrl.sendcmd(36, 22, 5, 121);

        for (int i = 0; i < 20; i++)
        {
            ledctrl.sendcmd(36, 21, 5, i * 4);
        }

        // The 1 s wait happens between the two stages.
        yield return new WaitForSeconds(1f);

        // The second LED stage runs only if no other state change happened during the 1 s wait.
        if (startOpenFlag == m_openflag)
        {
            for (int i = 0; i < 20; i++)
            {
                ledctrl.sendcmd(36, 21, 5, i * 4 + 2);
            }

            ledctrl.sendcmd(36, 21, 5, 80);
        }
    }

    /// <summary>
    /// 遊戲結束 判斷該取消流程
    /// </summary>
    /// <returns>The wait.</returns>
    public IEnumerator GameOver_wait()
    {
        // The flag is set before the wait so that returnDart within the delay can clear it and
        // stop the game over. It is checked again after each wait.
        m_gameoverflag = true;
        // Charges at game over when the game has not been charged yet.
        pay_money(true);
        yield return new WaitForSeconds(1f);

        if (m_gameoverflag == true)
        {
            ShowWinner();
            onlineConversationsSystem.showConversations = true;
            // The winner shows for GAMEOVER_WAIT seconds before results are processed.
            yield return new WaitForSeconds(GameParams.GAMEOVER_WAIT);

            if (m_gameoverflag == true)
            {
                GameOverProcess();
            }
        }
    }

    private void GameOverProcess()
    {
        // A second call returns at once.
        if (m_gameoverprocessed)
        {
            return;
        }
        m_gameoverprocessed = true;

        EffectObject.Stop();

        // Player data is written back before ranking and upload.
        Game.Player = player;
        setPlayerRank();

        // Set before the pushes. IEGameLoadLevel waits until it is false again, and
        // pushLoginPlayerDate clears it directly when it sends no result.
        DataPush.isSendPushData = true;
        PushVPoint();
        pushLoginPlayerDate();

        // The cameras stop before the scene changes.
        GameObject.Find("/WebCamera").GetComponent<WebCamTest>().Stop();
        WebCamLocal.GetComponent<LocalCamera>().Stop();
        StartCoroutine(IEGameLoadLevel());
    }

    /// <summary>
    /// V points are added once per player with a login token, under "online", "medley" or "basic".
    /// </summary>
    private void PushVPoint()
    {
        if (Game.MaxPlayer < 2)
        {
            //單人為關卡 不做vpoint新增
            return;
        }

        string p_gameType = string.Empty;

        if (Online.IsOnlineGame)
        {
            p_gameType = "online";
        }
        else if (Game.Type == GameType.VDARTSPK501 || Game.Type == GameType.VDARTSPK701)
        {
            p_gameType = "medley";
        }
        else
        {
            p_gameType = "basic";
        }

        for (int i = 0; i < Game.MaxPlayer; i++)
        {
            if (!string.IsNullOrEmpty(player[i].token))
            {
                MileRia.Assets.Script.Init.Network.API.VPointAdd(player[i].token, Game.Mac, p_gameType);
            }
        }
    }

    void ShowWinner(bool show = true)
    {
        // Called with false too, so the earth closes in both cases.
        Earth.instance.CloseEarth();
        if (show == false)
        {
            // The panel scales from zero; the show path tweens it up to full size in 0.5 s.
            m_WinnerShow.transform.localScale = new Vector3(0, 0, 0);
            m_WinnerShow.SetActive(false);
            return;
        }

        // The winner is the lowest remaining score; ties keep the earlier index. Teams compare
        // sides 0 and 1 only.
        int rankPlayer = 0;
        // A lower remaining score wins; a side that finished has 0 left.
        int minScore = Game.MaxScore;
        int score_1 = 0;

        if (Game.IsTeam)
        {
            for (int i = 0; i < 2; i++)
            {
                score_1 = Game.MaxScore - player[i].getAdditional(6) - (player[i].getTotalScore(0, Game.MaxRound - 1) + player[Game.TeamPlayer[i]].getTotalScore(0, Game.MaxRound - 1));

                if (score_1 < minScore)
                {
                    rankPlayer = i;
                    minScore = score_1;
                }
            }
        }
        else
        {
            for (int i = 0; i < Game.MaxPlayer; i++)
            {
                score_1 = Game.MaxScore - player[i].getAdditional(6) - player[i].getTotalScore(0, Game.MaxRound - 1);

                if (score_1 < minScore)
                {
                    rankPlayer = i;
                    minScore = score_1;
                }
            }
        }

        // If an opponent went offline during a staked game, the local player is shown as the
        // winner.
        if (onlineOISetting.StakeVpoint_bet > 0 && PlayerObject._offLine == true)
        {
            for (int i = 0; i < Game.MaxPlayer; i++)
            {
                if (Game.Player[i].name == PlayerInfoPool.GetInfo(0, "nickname"))
                {
                    rankPlayer = i;
                }
            }

            Debug.LogError(" winner :" + Game.Player[rankPlayer].name);
        }

        m_WinnerShow.SetActive(true);

        if (Online.IsOnlineGame)
        {
            // Online games hide the return button on the winner panel.
            m_WinnerShow.transform.FindChild("ReturnBtn").gameObject.SetActive(false);
        }

        try
        {
            m_WinnerShow.transform.Find("Image").gameObject.GetComponent<Image>().sprite = Sprite.Create(Game.Player[rankPlayer].photoMaterial.mainTexture as Texture2D, new Rect(0f, 0f, Game.Player[rankPlayer].photoMaterial.mainTexture.width, Game.Player[rankPlayer].photoMaterial.mainTexture.height), new Vector2(0.5f, 0.5f));
        }
        catch (Exception ex)
        {
            Log.Show(ex.Message);
        }

        // winshowpic needs an entry for each index that can win.
        m_WinnerShow.transform.Find("Frame").gameObject.GetComponent<RawImage>().texture = winshowpic[rankPlayer];
        m_WinnerShow.transform.Find("Name").gameObject.GetComponent<Text>().text = Game.Player[rankPlayer].name;

        iTween.ScaleTo(m_WinnerShow, iTween.Hash("x", 1, "y", 1, "z", 1, "time", 0.5f));
        Game.PlayAudio(AudioName.WinS02);
    }

    IEnumerator IEGameLoadLevel()
    {
        // Waits for the upload to clear the flag before changing scene.
        while (DataPush.isSendPushData)
        {
            yield return null;
        }

        Game.LoadLevel(SceneMenu.GameOver);
    }

    /// <summary>
    /// Sets the in and out rules for every player; the in rule also sets the starting LED state.
    /// </summary>
    void IOinit(int setIn, int setOut)
    {
        int i = 0;

        for (i = 0; i < Game.MaxPlayer; i++)
        {
            player[i].setAdditional(0, setIn);
            player[i].setAdditional(1, setOut);
        }

        // The LED state follows the in rule, with Open for any value outside 0 to 3; no LED
        // command is sent here.
        switch (setIn)
        {
            case 0:
                m_openstate = GameParams.NOI_OPEN;
                break;

            case 1:
                m_openstate = GameParams.NOI_DOUBLE;
                break;

            case 2:
                m_openstate = GameParams.NOI_TRIBLE;
                break;

            case 3:
                m_openstate = GameParams.NOI_MASTER;
                break;

            default:
                m_openstate = GameParams.NOI_OPEN;
                break;
        }
    }

    /// <summary>
    /// Online setup: labels the buttons from the rules, applies them to every player and sets who
    /// starts opened.
    /// </summary>
    public void IOOnlineinit(int setIn, int setOut)
    {
        OpenButton.transform.GetChild(0).GetComponent<Text>().text = openCloseState[setIn] + "In";
        CloseButton.transform.GetChild(0).GetComponent<Text>().text = openCloseState[setOut] + "Out";
        Debug.Log(player[currentPlayer].getAdditional(0));
        int i = 0;

        for (i = 0; i < Game.MaxPlayer; i++)
        {
            player[i].setAdditional(0, setIn);
            player[i].setAdditional(1, setOut);

            // Online: a player with an in rule starts closed, and open-in starts opened.
            if (player[i].getAdditional(0) != 0)
            {
                player[i].setAdditional(2, 0);
            }
            else
            {
                player[i].setAdditional(2, 1);
            }
        }

        // The forced flag is 0, so LEDs are sent only if the state changed.
        refreshintips(0);

        switch (setIn)
        {
            case 0:
                m_openstate = GameParams.NOI_OPEN;
                break;

            case 1:
                m_openstate = GameParams.NOI_DOUBLE;
                break;

            case 2:
                m_openstate = GameParams.NOI_TRIBLE;
                break;

            case 3:
                m_openstate = GameParams.NOI_MASTER;
                break;

            default:
                m_openstate = GameParams.NOI_OPEN;
                break;
        }
    }

    /// <summary>
    /// 重新扣幣
    /// </summary>
    /// <returns>The paid.</returns>
    IEnumerator rePaid(GameType type, int maxPlayer)
    {
        yield return new WaitForSeconds(0.2f);
        int lessMoney = CoinController.GamePayMoney((int)type, maxPlayer);


        // Retries every 0.2 s. When the wait ends it goes back to the menu, and on success it
        // removes the handlers that pay_money added.
        if (lessMoney != 0)
        {
            if ((DateTime.Now - lessMoneyStart).TotalSeconds < GameParams.Money_WAIT)
            {
                // The popup counts down whole seconds, for example a 30 s wait with 12.7 s gone
                // shows 17.
                PopupSystem.YESNOMESSAGETEXT.text = ScriptLocalization.Get("Coin_txtInsertCoin1", false) + lessMoney.ToString() + ScriptLocalization.Get("Coin_txtInsertCoin2", false) + ((int)(GameParams.Money_WAIT - (DateTime.Now - lessMoneyStart).TotalSeconds)).ToString() + ScriptLocalization.Get("Coin_txtInsertCoin3", false);
                // Each retry starts a new coroutine, so retries run every 0.2 s until payment or
                // time-out.
                StartCoroutine(rePaid(type, maxPlayer));
            }
            else
            {
                BackToMainScene();
            }
        }
        else
        {

            // On success, input is accepted again and the right-key handlers are removed.
            lessMoneyFlag = false;
            Message.Right -= new Message.RightFunction(this.lessMoneyClick);
            Message.Right -= new Message.RightFunction(PopupSystem.BtnClickedForKeyBoard);
            PopupSystem.ClearPopup();
        }
    }

    /// <summary>
    /// Removes every handler pay_money added, ends any online game and loads the menu.
    /// </summary>
    void BackToMainScene()
    {
        Message.ClearRecv();
        Message.Left -= new Message.LeftFunction(this.BackToMainScene);
        Message.Right -= new Message.RightFunction(this.lessMoneyClick);
        Message.Right -= new Message.RightFunction(PopupSystem.BtnClickedForKeyBoard);

        if (Online.IsOnlineGame)
        {
            Online.GameOver();
        }

        PopupSystem.ClearPopup();
        Game.LoadLevel(SceneMenu.Menu);
    }

    void lessMoneyClick()
    {
        StartCoroutine(lessMoneyClickCoroutine());
    }

    IEnumerator lessMoneyClickCoroutine()
    {
        yield return new WaitForSeconds(0.2f);
        // Right key: pays again after 0.2 s and redraws the popup with the amount still owed and
        // the full wait; lessMoneyFlag stays set until rePaid succeeds.
        int lessMoney = CoinController.GamePayMoney((int)Game.Type, Game.MaxPlayer);
        PopupSystem.DisplayYesNoMessage(ScriptLocalization.Get("Coin_txtInsertCoin1", false) + lessMoney + ScriptLocalization.Get("Coin_txtInsertCoin2", false) + GameParams.Money_WAIT.ToString() + ScriptLocalization.Get("Coin_txtInsertCoin3"),
         new UnityAction(BackToMainScene), new UnityAction(lessMoneyClick), ScriptLocalization.Get("PlayerInfo_BtnBackMenu"), ScriptLocalization.Get("OnlineMenu_TxtConfirm"));
    }

    public void teamViewShow()
    {
        teamView.gameObject.SetActive(true);
    }

    /// <summary>
    /// Lights the current side in the team panel: children 0 and 3 for players 0 and 2, children 1
    /// and 2 for players 1 and 3.
    /// </summary>
    public void teamViewControl()
    {
        teamView.GetChild(0).gameObject.SetActive(false);
        teamView.GetChild(1).gameObject.SetActive(false);
        teamView.GetChild(2).gameObject.SetActive(false);
        teamView.GetChild(3).gameObject.SetActive(false);
        if (currentPlayer == 0 || currentPlayer == 2)
        {
            teamView.GetChild(0).gameObject.SetActive(true);
            teamView.GetChild(3).gameObject.SetActive(true);
        }
        else
        {
            teamView.GetChild(1).gameObject.SetActive(true);
            teamView.GetChild(2).gameObject.SetActive(true);
        }
    }

    /**
     * 獲得效果編碼*/
    public int SetEffectPlay(int[][] data)
    {
        int effcode = 0;
        int darts = 0;
        bool toFinals = false;

        // darts = index of the last thrown dart, so toFinals is true on the third dart.
        for (int i = 0; i < data.Length; ++i)
        {
            // A dart counts as thrown when index 1 is not -1.
            if (data[i][1] != -1)
                darts = i;
        }

        if (darts == 2)
            toFinals = true;

        // -1 means no effect; 0 and 1 play the bull effect; other codes play after EFF_DELAY.
        effcode = (int)EffectObject.getEffectCode(data);

        if (effcode == -1)
        {
            // No effect: the hit sound and the LED hit for the last thrown dart.
            PlayHitAudio(data, darts);
            ledctrl.darthit(data[darts][3], data[darts][4]);
        }
        else if (effcode == 0 || effcode == 1)
        {

            // A bull on dart 1 or 2 plays at once; on dart 3 it is delayed like the other award
            // effects.
            if (!toFinals)
            {
                EffectObject.PlayEffect(currentPlayer, (EffectObject.effectCode)effcode, false, 0, 0, 0, PlayObjectType.Serialized, "doublebull and bull_png ", hit_animation[1]);
            }
            else
            {
                StartCoroutine(delayedEffPlay(effcode, PlayObjectType.Serialized, "doublebull and bull_png ", hit_animation[1]));
            }

            // The bull LED uses currentDart, which has not been incremented yet and so equals the
            // dart just thrown.
            ledctrl.darthit(data[currentDart][3], data[currentDart][4]);
        }
        else
        {
            // Other effects: the hit sound now and the effect after the delay.
            PlayHitAudio(data, darts);
            StartCoroutine(delayedEffPlay(effcode));
        }

        // Update treats any code of 0 or more as an effect still to play.
        return effcode;
    }

    /// <summary>
    /// 播放命中語音
    /// </summary>
    private void PlayHitAudio(int[][] data, int p_Dart)
    {
        // Only the first clip of each list is used.
        int tempIndex = 0;
        // Plays the player's own clip when it exists in Resources; otherwise the default clip.
        // Singles and doubles above 20 (bull) get no player clip.
        int tempZone = data[p_Dart][3];
        int tempMutil = data[p_Dart][4];
        string m_Audio = string.Empty;
        string tempAudioName = string.Empty;
        switch (tempMutil)
        {
            case 1:
                if (tempZone > 20)
                {
                    break;
                }

                if (!string.IsNullOrEmpty(player[currentPlayer].soundEffect.Single[tempIndex]))
                {
                    m_Audio = player[currentPlayer].soundEffect.Single[tempIndex];
                }

                tempAudioName = AudioName.SingleHitS01.ToString();
                break;
            case 2:
                if (tempZone > 20)
                {
                    break;
                }

                if (!string.IsNullOrEmpty(player[currentPlayer].soundEffect.Double[tempIndex]))
                {
                    m_Audio = player[currentPlayer].soundEffect.Double[tempIndex];
                }

                tempAudioName = AudioName.DoubleHitS01.ToString();
                break;
            case 3:
                if (!string.IsNullOrEmpty(player[currentPlayer].soundEffect.Triple[tempIndex]))
                {
                    m_Audio = player[currentPlayer].soundEffect.Triple[tempIndex];
                }
                tempAudioName = AudioName.TripleHitS01.ToString();
                break;
            default:
                if (!string.IsNullOrEmpty(player[currentPlayer].soundEffect.Miss[tempIndex]))
                {
                    m_Audio = player[currentPlayer].soundEffect.Miss[tempIndex];
                }

                tempAudioName = AudioName.DartHitS01.ToString();
                break;
        }

        // The player clip plays only if Resources has it under Audio/; otherwise the default clip
        // for the multiplier plays.
        AudioClip tempClip = (AudioClip)Resources.Load("Audio/" + m_Audio, typeof(AudioClip));

        if (tempClip != null)
        {
            Game.PlayAudio(m_Audio);
        }
        else
        {
            Game.PlayAudio(tempAudioName);
        }
    }

    public IEnumerator delayedEffPlay(int effcode, PlayObjectType playtype = PlayObjectType.Serialized, string playName = "", GameObject playobject = null)
    {
        // m_waitEffPlayFlag blocks the remove-dart prompt until the delayed effect has started.
        m_waitEffPlayFlag = true;

        // The effect starts EFF_DELAY plus 0.1 s after the dart.
        yield return new WaitForSeconds(GameParams.EFF_DELAY);
        yield return new WaitForSeconds(0.1f);

        EffectObject.PlayEffect(currentPlayer, (EffectObject.effectCode)effcode, true, 0, 0, 0, playtype, playName, playobject);

        m_waitEffPlayFlag = false;
    }

    public int m_autoexitcounter;
    public float m_lastactivetime;
    public bool m_autoOutFlag;

    /// <summary>
    /// Restarts the idle time and clears the auto-exit popup only if this class opened it.
    /// </summary>
    public void autoExitReset()
    {
        m_autoexitcounter = 0;
        m_autoexittime = -1;
        m_lastactivetime = Time.time;

        if (PopupSystem.IsHintMessageShowing() && m_autoOutFlag)
        {
            PopupSystem.ClearPopup();
            m_autoOutFlag = false;
        }
    }

    public int m_autoexittime = -1;

    public void autoexitprocess(int data)
    {
        if (data == -1)
        {
            m_autoexitcounter++;

            // Polled each frame with no input. After 500 idle calls it checks every 20th call,
            // counts down in the last 30 s and leaves after AUTO_EXIT seconds.
            if (m_autoexitcounter > 500)
            {
                if (m_autoexitcounter % 20 == 0)
                {
                    // Example: AUTO_EXIT 180 and 160 s idle show a countdown from 20.
                    int ltime = System.Convert.ToInt32(Time.time - m_lastactivetime);

                    if (ltime > GameParams.AUTO_EXIT)
                    {
                        CancelInvoke();
                        PopupSystem.ClearPopup();
                        GameObject.Find("/WebCamera").GetComponent<WebCamTest>().Stop();
                        //Local Camera
                        WebCamLocal.GetComponent<LocalCamera>().Stop();

                        Game.LoadLevel(SceneMenu.Menu);
                    }
                    else if ((GameParams.AUTO_EXIT - ltime) < 31)
                    {
                        // The countdown appears in the last 30 s before auto exit.
                        autoExitShow(GameParams.AUTO_EXIT - ltime);
                    }
                }
            }
        }
        else
        {
            autoExitReset();
        }
    }

    /// <summary>
    /// Updates the countdown only when the second changes: the first call opens the popup with
    /// autoExitReset as its button, later calls change its text.
    /// </summary>
    public void autoExitShow(int lasttime)
    {
        if (lasttime != m_autoexittime)
        {
            // m_autoOutFlag marks the popup as this class's own, so autoExitReset closes only that
            // popup.
            if (!PopupSystem.IsHintMessageShowing())
            {
                PopupSystem.DisplayHintMessage("Auto Exit in\n" + lasttime.ToString(), new UnityAction(this.autoExitReset), 80);
                m_autoOutFlag = true;
            }
            else
            {
                PopupSystem.ChangeHintMessage("Auto Exit in\n" + lasttime.ToString());
            }
            m_autoexittime = lasttime;
        }
    }

    /// <summary>
    /// Resets statics that would otherwise carry into the next scene.
    /// </summary>
    void OnDestroy()
    {
        bluetoothAndroid.echoSerialnumber();
        Online.isAroundEnd = false;
        Game.Online_Robot = false;
    }

    public void lastdartsbarOn()
    {
        LastDartsObj.gameObject.SetActive(true);
    }

    public void lastdartsbarOff()
    {
        LastDartsObj.gameObject.SetActive(false);
    }

    /// <summary>
    /// Shows the score text on the child of the last-darts bar for that dart index.
    /// </summary>
    public void scoretrlOnSet(string score, int darts)
    {
        LastDartsObj.GetChild(0).GetChild(darts).GetComponent<MeshRenderer>().enabled = true;
        LastDartsObj.GetChild(0).GetChild(darts).GetComponent<TextMesh>().text = score;
    }

    public void scoretrlOffSet(int darts)
    {
        LastDartsObj.GetChild(0).GetChild(darts).GetComponent<MeshRenderer>().enabled = false;
        LastDartsObj.GetChild(0).GetChild(darts).GetComponent<TextMesh>().text = string.Empty;
    }



    #region OpenOut 邏輯

    /// <summary>
    /// Latch that keeps the in/out controls shown once the finish came within reach;
    /// OpenOutOpenRound and OpenOutOpenDarts record where it was set.
    /// </summary>
    private bool isOpenOutAwaysOpen;
    private int OpenOutOpenRound;
    private int OpenOutOpenDarts;

    /// <summary>
    /// hide keeps the default false and show is true; both are passed as the visibility argument.
    /// </summary>
    private bool hide, show = true;

    private void OpenInOpenOutShowOrHide()
    {
        // The open-out latch resets once play has moved back before the dart where it was set, for
        // example after returnDart.
        if ((currentRound * 3 + currentDart) < (OpenOutOpenRound * 3 + OpenOutOpenDarts))
        {
            isOpenOutAwaysOpen = false;
        }

        if (isOpenOutAwaysOpen)
        {
            return;
        }

        // The largest points one dart can finish with under the current out rule.
        int _maxscoreonehit = GetOpenOutOneHitMaxScore();

        // Shows the in/out controls when the score could be finished with the remaining darts at
        // the most points per dart. For example, with 501, 2 darts left and double-out: 501 - 100
        // = 401, so a total of 401 or more opens them.
        if ((player[currentPlayer].getTotalScore(0, currentRound)) >= (Game.MaxScore - player[currentPlayer].getAdditional(6) - (_maxscoreonehit * (3 - currentDart))))
        {
            isOpenOutAwaysOpen = true;
            OpenOutOpenRound = currentRound;
            OpenOutOpenDarts = currentDart;
            OpenInOpenOut(show);
        }
        else if (player[currentPlayer].getPPD(currentRound, currentDart) > 0)
        {
            // Once the player has scored (PPD above 0), the controls hide; before any points they
            // stay shown.
            OpenInOpenOut(hide);
        }
        else
        {
            OpenInOpenOut(show);
        }
    }

    /// <summary>
    /// 60 (T20) for open-, triple- and master-out; 50 (bull) for double-out, for example two
    /// double-out darts reach at most 100.
    /// </summary>
    private int GetOpenOutOneHitMaxScore()
    {
        int tempMax = 0;
        switch (player[currentPlayer].getAdditional(1))
        {
            case 0:
                tempMax = 60;
                break;
            case 1:
                tempMax = 50;
                break;
            case 2:
                tempMax = 60;
                break;
            case 3:
                tempMax = 60;
                break;
        }

        return tempMax;
    }

    /// <summary>
    /// Toggles the in button, the out button and the handicap panel together.
    /// </summary>
    private void OpenInOpenOut(bool p_isShow)
    {
        ShowInOpen(p_isShow);
        ShowOutOpen(p_isShow);
        HandicapObj.SetActive(p_isShow);
    }

    private void ShowInOpen(bool show)
    {
        OpenButton.SetActive(show);
        openIn.enabled = show;
        openInText.enabled = show;
    }

    private void ShowOutOpen(bool show)
    {
        CloseButton.SetActive(show);
        openOut.enabled = show;
        openOutText.enabled = show;
    }

    #endregion

    #region 分數切割

    /// <summary>
    /// 3D模型分數
    /// </summary>
    public GameObject mainScore;
    public GameObject scorePref;

    /// <summary>
    /// Rebuilds the 3D digits, for example "180" gives three children with the red 1, 8 and 0
    /// textures.
    /// </summary>
    public void ChangeMainScore(string p_score)
    {
        ClearScore();

        char[] tempNumberChar = p_score.ToCharArray();

        for (int i = 0; i < tempNumberChar.Length; i++)
        {
            AddScore(tempNumberChar[i].ToString());
        }
    }

    public void ClearScore()
    {
        RectTransform[] rects = mainScore.GetComponentsInChildren<RectTransform>();

        // Index 0 is mainScore itself, so only its children are removed.
        for (int i = 1; i < rects.Length; i++)
        {
            Destroy(rects[i].gameObject);
        }
    }

    /// <summary>
    /// Each call adds one red digit under mainScore at local origin and unit scale.
    /// </summary>
    public void AddScore(string p_Number)
    {
        GameObject tempScoreObj = GameObject.Instantiate(scorePref);
        tempScoreObj.transform.SetParent(mainScore.transform);
        tempScoreObj.transform.localScale = new Vector3(1f, 1f, 1f);
        tempScoreObj.transform.localPosition = new Vector3(0f, 0f, 0f);
        tempScoreObj.GetComponent<RawImage>().texture = Resources.Load("Texture/Number/Red/" + p_Number) as Texture;
    }

    #endregion

    #region 自動讓分

    /// <summary>
    /// 自動 讓分數
    /// </summary>
    private int[] m_handicapscore;

    /// <summary>
    /// Handicap: darts each player needs = floor(MaxScore / PPD). Example: 501/25 gives 20, 501/20
    /// gives 25, step 20, so the second player gets 20×(25-20) = 100. Any player without a login or
    /// below level 3 cancels it.
    /// </summary>
    private void AutoHandicapScoreInit()
    {
        // Reset first, so GetAutoHandicapScore returns 0 for all players when a check below
        // returns early.
        m_handicapscore = new int[4] { 0, 0, 0, 0 };

        int i = 0;
        int[] scorelist = new int[4] { 0, 0, 0, 0 };
        float[] pointperdart = new float[4] { 0.0f, 0.0f, 0.0f, 0.0f };
        int step = 9999;

        for (i = 0; i < Game.MaxPlayer; i++)
        {

            // Every player needs a token and an id, otherwise no handicap is given.
            if (string.IsNullOrEmpty(Game.Player[i].token) || string.IsNullOrEmpty(Game.Player[i].id))
            {
                return;
            }

            int tlevel;

            if (Game.IsLeague)
            {
                tlevel = GameParams.GetInstance().RankingStrToInt(Game.Player[i].rankarg);
            }
            else
            {
                tlevel = GameParams.GetInstance().RankingStrToInt(Game.Player[i].ratingOI);

            }

            // A level below 3 for any player cancels the handicap for everyone.
            if (tlevel < 3)
            {
                return;
            }

            if (Game.IsTeam)
            {
                // In team play the partner's level must also be 3 or more.
                if (GameParams.GetInstance().RankingStrToInt(Game.IsLeague ? Game.Player[Game.TeamPlayer[i]].rankarg : Game.Player[Game.TeamPlayer[i]].ratingOI) < 3)
                {
                    return;
                }

                if (Game.IsLeague)
                {
                    // Team play uses the average of the partners' levels.
                    tlevel = (tlevel + GameParams.GetInstance().RankingStrToInt(Game.Player[Game.TeamPlayer[i]].rankarg)) / 2;
                }
                else
                {
                    tlevel = (tlevel + GameParams.GetInstance().RankingStrToInt(Game.Player[Game.TeamPlayer[i]].ratingOI)) / 2;
                }

            }

            // PPD expected at this level; 0 or less cancels the handicap.
            pointperdart[i] = calsatroRankData.RatingToPPD(tlevel);
            //兩場時間打(1)：PPD(1)=時間打(2)：PPD(2)
            //以下情況兩人皆無法時間打
            if (pointperdart[i] > 0)
            {
                // MaxScore is divided as a float, so 501 / 24.5 = 20.4 gives 20 darts.
                scorelist[i] = (int)Math.Floor(Game.MaxScore / pointperdart[i]);
                if (step > scorelist[i])
                {
                    step = scorelist[i];
                }
            }
            else
            {
                return;
            }
        }

        for (i = 0; i < Game.MaxPlayer; i++)
        {
            // Handicap = PPD × darts beyond the fewest, so the strongest player gets 0.
            m_handicapscore[i] = (int)Math.Floor((pointperdart[i] * (scorelist[i] - step)));
        }
    }

    public int GetAutoHandicapScore(int player)
    {
        int score = 0;

        // Outside 0 to 3 returns 0; m_handicapscore exists once Start has run
        // AutoHandicapScoreInit.
        if (player > -1 && player < m_handicapscore.Length)
        {
            score = m_handicapscore[player];
        }

        return score;
    }

    /// <summary>
    /// Collects each present player's color and background flag and passes all four to CustomBG;
    /// absent players keep empty values.
    /// </summary>
    private void CustomBGInit()
    {
        string[] tempColors = { string.Empty, string.Empty, string.Empty, string.Empty };
        bool[] tempBGs = new bool[4] { false, false, false, false };
        int i = 0;

        for (i = 0; i < Game.MaxPlayer; i++)
        {
            tempColors[i] = player[i].customBG.Game01;
            tempBGs[i] = player[i].customBG.dbg_01;
        }

        gameObject.GetComponent<CustomBG>().SetBGList(tempColors, tempBGs);
    }

    private void CustomBGSetPlayer(int player)
    {
        gameObject.GetComponent<CustomBG>().SetCurrentPlayer(player);
    }
    #endregion

    #region TestLed

    /// <summary>
    /// The test button echoes the serial number over Bluetooth.
    /// </summary>
    public void OnOneZoneLed()
    {
        bluetoothAndroid.echoSerialnumber();
    }

    /// <summary>
    /// Resets the repeat count to 1. ledctrl.delayTimeMax becomes count × 0.01666 s, for example 3
    /// gives about 0.05 s.
    /// </summary>
    public void OnClearLed()
    {
        ledctrl.sendcmd(36, 22, 5, 121);
        count = 1;
        countText.text = count.ToString();
        ledctrl.delayTimeMax = count * 0.01666f;
    }

    public void OnAddCount()
    {
        count += 1;
        countText.text = count.ToString();
        ledctrl.delayTimeMax = count * 0.01666f;
    }

    int count = 1;
    public UnityText countText;

    /// <summary>
    /// Sends count hits on triple 17 (zone 17, multiplier 3) to test LED throughput.
    /// </summary>
    public void OnHitLed()
    {
        for (int i = 0; i < count; i++)
        {
            ledctrl.darthit(17, 3);
        }
    }

    /// <summary>
    /// The bull and double bull buttons send their LED command count times.
    /// </summary>
    public void OnBullLed()
    {
        for (int i = 0; i < count; i++)
        {
            ledctrl.sendcmd(36, 34, 8, 0);
        }
    }

    public void OnDBullLed()
    {
        for (int i = 0; i < count; i++)
        {
            ledctrl.sendcmd(36, 34, 8, 100);
        }
    }

    /// <summary>
    /// Each effect button sends its board effect code count times.
    /// </summary>
    public void OnTon80Led()
    {
        for (int i = 0; i < count; i++)
        {
            ledctrl.setDartBoardEff(1028);
        }
    }

    public void OnHighTonLed()
    {
        for (int i = 0; i < count; i++)
        {
            ledctrl.setDartBoardEff(1024);
        }
    }

    public void OnLowTonLed()
    {
        for (int i = 0; i < count; i++)
        {
            ledctrl.setDartBoardEff(1025);
        }
    }

    public void OnWhiteHorseLed()
    {
        for (int i = 0; i < count; i++)
        {
            ledctrl.setDartBoardEff(1031);
        }
    }

    public void OnHatTrickLed()
    {
        for (int i = 0; i < count; i++)
        {
            ledctrl.setDartBoardEff(1029);
        }
    }

    public void OnThrInBedLed()
    {
        for (int i = 0; i < count; i++)
        {
            ledctrl.setDartBoardEff(1026);
        }
    }

    public void OnThrInBlackLed()
    {
        for (int i = 0; i < count; i++)
        {
            ledctrl.setDartBoardEff(1027);
        }
    }

    public void OnPlayerChangeLed()
    {
        ledctrl.darthit(17, 3);
    }

    private IEnumerator AutoLedCortinue;
    /// <summary>
    /// Toggles the automatic LED loop: a second press stops it.
    /// </summary>
    public void OnAutoLed()
    {
        if (AutoLedCortinue != null)
        {
            StopCoroutine(AutoLedCortinue);
            AutoLedCortinue = null;
        }
        else
        {
            AutoLedCortinue = IE_OnAutoLed();
            StartCoroutine(AutoLedCortinue);
        }
    }

    /// <summary>
    /// Every 2 s lights the current player and sends zones 15 to 20 with zero values, until
    /// OnAutoLed stops it.
    /// </summary>
    private IEnumerator IE_OnAutoLed()
    {
        while (true)
        {
            ledctrl.setPlayer(currentPlayer + 1);

            int[] _tzone = new int[6] { 15, 16, 17, 18, 19, 20 };
            int[] m_zonestulight = new int[6] { 0, 0, 0, 0, 0, 0 };

            ledctrl.setlightzone(_tzone, m_zonestulight);
            yield return new WaitForSeconds(2f);
        }
    }
    #endregion
}
