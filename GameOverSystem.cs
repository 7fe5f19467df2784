/*
 * Runs the end-of-match screen for a darts game. Awake decides whether a rematch will be offered
 * and fills the stake text. The Start coroutine then does its work in order: it records a league
 * leg, starts the prize lookup, fills one result row per player and captures the screen. Only
 * after that does it accept Enter, and it finally exits through KeyOK once the timeout passes and
 * the audio has stopped. KeyOK closes the prize QR panel if it is open; otherwise it loads the
 * next scene, first settling a finished league match from rating averages and bust checks. Prize
 * data moves from IE_GetLottery into bounsJson and bounsItemTexture, and isGetLotteryJson releases
 * IE_CheckHaveBouns to start IE_ShowBouns.
 */
using UnityEngine;
using System.Collections;
using System.Text.RegularExpressions;
using MileRia.Assets.Script.Init.Network;

public class GameOverSystem : MonoBehaviour
{
    /// <summary>
    /// Both are taken from the scene object at "/motion" in Awake, and Start and KeyOK call into
    /// them directly, so that object must carry both components before this script starts.
    /// </summary>
    private GameOverType gameOverType;
    private GameOver gameOver;

    /// <summary>
    /// Holds the rematch button. Awake hides it for modes without rematch, and Start hides it for
    /// one frame while the score screen is captured.
    /// </summary>
    public Transform RMBtn;
    public GameObject m_btnOK;
    public GameObject m_btnRematch;
    public GameObject m_btnShare;
    public GameObject m_textTime;
    public GameObject m_textGameName;

    /// <summary>
    /// Gates KeyOK. It stays false until Start has taken its screenshot, so an early Enter or OK
    /// press does nothing.
    /// </summary>
    private bool canPressOK = false;
    /// <summary>
    /// Static, so it is shared by every instance and keeps its value after this object is
    /// destroyed. Awake always clears it, and Start sets it only when hasrematch is true.
    /// </summary>
    public static bool canPressRematch = false;

    // ## 目前是否有可以回傳的對戰紀錄 ## //
    private bool hasrematch = false;

    /// <summary>
    /// Sized to match the 14 labels in effectPostString. effectStringView replaces it with the
    /// current player's own array, and SaveDailyRankings reads counts from it, so it must belong to
    /// the player being processed.
    /// </summary>
    private int[] effectCount = new int[14];
    private string effectString = string.Empty;
    /// <summary>
    /// Labels indexed by effect id. SaveDailyRankings depends on indices 2, 5, 6, 7 and 8 being
    /// HatTrick, 3InABed, 3InBlack, Ton80 and WhiteHorse, so reordering this array changes which
    /// rankings are recorded.
    /// </summary>
    public string[] effectPostString = { "Bull", "D-Bull", "HatTrick", "LowTon", "HighTon", "3InABed", "3InBlack", "Ton80", "WhiteHorse", "Mark5", "Mark6", "Mark7", "Mark8", "Mark9" };

    [SerializeField]
    private GameObject memberAppShopQRBtn = null;

    /// <summary>
    /// True while the prize QR panel is shown. KeyOK uses it to spend a press on closing the panel
    /// instead of leaving the screen.
    /// </summary>
    private bool isOpenQR = false;
    /// <summary>
    /// Raw lottery reply. It is stored only when the reply has no "error" field, so null or empty
    /// here means there are no prizes to show.
    /// </summary>
    private string bounsJson = null;
    /// <summary>
    /// Set once a lottery request has finished, even when every attempt failed. It stays false when
    /// no player token qualifies, and then the prize display never starts.
    /// </summary>
    private bool isGetLotteryJson = false;
    [SerializeField]
    private MoviePlayer bounsMovie = null;
    [SerializeField]
    private string[] bounsItemName = null;
    [SerializeField]
    private Texture[] bounsItemTexture = null;

    /// <summary>
    /// Runs before Start, so the rematch decision is in place before Start reads hasrematch. It
    /// also writes the stake and service-fee line into PointText only when StakeVpoint_bet is
    /// positive, and blanks it otherwise.
    /// </summary>
    void Awake()
    {
        // Both lookups go through the same "/motion" object; the first reaches it through its
        // transform, with the same result.
        gameOverType = GameObject.Find("/motion").transform.GetComponent<GameOverType>();
        gameOver = GameObject.Find("/motion").GetComponent<GameOver>();

        // ## 3分鐘比賽 ## //
        if (Game.Type == GameType.Blitz ||
            Online.IsOnlineGame ||
        // ## Game Play 3 Rounds ## //
            Game.Type == GameType.Round3 ||
            Game.Type == GameType.Round4 ||
            Game.Type == GameType.Round5 ||
        // ## CalsaTro Play PK Mode,it's Challenge Room and Group Room ## //
            Game.Type == GameType.PKGame ||
            Game.Type == GameType.PracticePK ||
        // ## It's League Play ## //
            Game.IsLeague
            )
        {
            // Timed, online, fixed-round, PK and league games offer no rematch, so the button is
            // hidden here and never turned back on in this script.
            RMBtn.gameObject.SetActive(false);
            canPressRematch = false;
            hasrematch = false;
        }
        else
        {
            // Rematch is allowed but not yet pressable. Start turns the button and flag on only
            // after the screenshot.
            hasrematch = true;
            canPressRematch = false;
        }

        // # 比賽金額 # //
        if (onlineOISetting.StakeVpoint_bet > 0)
            GameObject.Find("/GameOver2D/PointText").GetComponent<UnityEngine.UI.Text>().text = I2.Loc.ScriptLocalization.Get("Gambling_TheGame") + onlineMenuSystem.instance.OnlineGambling_fee + I2.Loc.ScriptLocalization.Get("Gambling_ServiceFee");
        else
            GameObject.Find("/GameOver2D/PointText").GetComponent<UnityEngine.UI.Text>().text = string.Empty;
    }

    /// <summary>
    /// Serves both as the Enter handler and as the auto-exit path at the end of Start. The branch
    /// is chosen in this order: online game first, then league, then PK modes, then the main menu
    /// for everything else.
    /// </summary>
    public void KeyOK()
    {
        // Presses that arrive before Start finishes its capture are ignored here.
        if (!canPressOK)
            return;

        // With the QR panel open, a press only closes it and stays on this screen. A second press
        // is then needed to leave.
        if (isOpenQR)
        {
            MemberAppShopQRActive(false);
            return;
        }

        // Detaches from Enter before loading a scene so a further Enter cannot run this again.
        // Removing a newly built delegate works because delegates compare by target and method.
        Message.Enter -= new Message.EnterFunction(this.KeyOK);

        // Online games return the shared state to waiting, report the game over, clear the four
        // auto-handicap flags and go back to the online menu.
        if (Online.IsOnlineGame)
        {
            Online.State = OnlineState.Waiting;
            Online.GameOver();
            for (int i = 0; i < 4; i++)
                Game.isAutoHandicapScore[i] = false;
            Game.LoadLevel(SceneMenu.Online);
        }
        else if (Game.IsLeague)
        {
            // The league flag is cleared before the league scene loads; the leg's own result was
            // already written by SetLeagueWinData in Start.
            Game.IsLeague = false;
            // When the match's legs are complete, the match winner is settled here. Otherwise the
            // else branch below moves to the next leg.
            if (LeagueSystem.IsLeagueGameCountIsEnd())
            {
                // Result code for the match: 1 means team 1 won, 2 means team 2 won, and -1 means
                // both teams broke their rating limits, which counts for neither side.
                int win = 0;
                // The side with more legs is checked for a rating bust first. If it busted and the
                // other side did not, the win goes to the other side. Equal leg scores take the
                // else branch, which treats team 2 as the leader.
                if (LeagueSystem.DATA.match_detail[LeagueSystem.DATA.nowGameCount].score1 > LeagueSystem.DATA.match_detail[LeagueSystem.DATA.nowGameCount].score2)
                {
                    // In team play, players 0 and 2 form team 1 and players 1 and 3 form team 2.
                    // In singles, only player 0 or player 1 is averaged.
                    string[] t1rating;
                    if (Game.IsTeam)
                    {
                        t1rating = new string[2];
                        t1rating[0] = GetAvergeRating(LeagueSystem.DATA.nowGameCount, 0);
                        t1rating[1] = GetAvergeRating(LeagueSystem.DATA.nowGameCount, 2);
                    }
                    else
                    {
                        t1rating = new string[1];
                        t1rating[0] = GetAvergeRating(LeagueSystem.DATA.nowGameCount, 0);
                    }
                    string[] t2rating;
                    if (Game.IsTeam)
                    {
                        t2rating = new string[2];
                        t2rating[0] = GetAvergeRating(LeagueSystem.DATA.nowGameCount, 1);
                        t2rating[1] = GetAvergeRating(LeagueSystem.DATA.nowGameCount, 3);
                    }
                    else
                    {
                        t2rating = new string[1];
                        t2rating[0] = GetAvergeRating(LeagueSystem.DATA.nowGameCount, 1);
                    }

                    // Example: score1 3, score2 1, team 1 average outside its limits and team 2
                    // inside. Then bust becomes 1 and win becomes 2, so score2 is incremented
                    // instead of score1.
                    if (IsBustRating(t1rating, 0))
                    {
                        if (IsBustRating(t2rating, 1))
                        {
                            // The bust field records who broke the limits: 1 for team 1, 2 for
                            // team 2, -1 for both, and 0 for neither.
                            LeagueSystem.DATA.match_detail[LeagueSystem.DATA.nowGameCount].bust = -1;
                            win = -1;
                        }
                        else
                        {
                            LeagueSystem.DATA.match_detail[LeagueSystem.DATA.nowGameCount].bust = 1;
                            win = 2;
                        }
                    }
                    else
                    {
                        // The leader stayed inside its limits, so it keeps the win and the other
                        // side is never checked.
                        LeagueSystem.DATA.match_detail[LeagueSystem.DATA.nowGameCount].bust = 0;
                        win = 1;
                    }
                }
                else
                {
                    string[] t1rating;
                    if (Game.IsTeam)
                    {
                        t1rating = new string[2];
                        t1rating[0] = GetAvergeRating(LeagueSystem.DATA.nowGameCount, 1);
                        t1rating[1] = GetAvergeRating(LeagueSystem.DATA.nowGameCount, 3);
                    }
                    else
                    {
                        t1rating = new string[1];
                        t1rating[0] = GetAvergeRating(LeagueSystem.DATA.nowGameCount, 1);
                    }
                    string[] t2rating;
                    if (Game.IsTeam)
                    {
                        t2rating = new string[2];
                        t2rating[0] = GetAvergeRating(LeagueSystem.DATA.nowGameCount, 0);
                        t2rating[1] = GetAvergeRating(LeagueSystem.DATA.nowGameCount, 2);
                    }
                    else
                    {
                        t2rating = new string[1];
                        t2rating[0] = GetAvergeRating(LeagueSystem.DATA.nowGameCount, 0);
                    }
                    // This mirrors the branch above with team 2 as the leader: a busted team 2
                    // hands the win to team 1 unless team 1 busted as well.
                    if (IsBustRating(t1rating, 1))
                    {
                        if (IsBustRating(t2rating, 0))
                        {
                            LeagueSystem.DATA.match_detail[LeagueSystem.DATA.nowGameCount].bust = -1;
                            win = -1;
                        }
                        else
                        {
                            LeagueSystem.DATA.match_detail[LeagueSystem.DATA.nowGameCount].bust = 2;
                            win = 1;
                        }
                    }
                    else
                    {
                        LeagueSystem.DATA.match_detail[LeagueSystem.DATA.nowGameCount].bust = 0;
                        win = 2;
                    }
                }
                // The code is stored on the match detail, and the league tally below moves only
                // for 1 or 2, so a double bust adds to neither score.
                LeagueSystem.DATA.match_detail[LeagueSystem.DATA.nowGameCount].win = win;
                if (win == 1)
                    LeagueSystem.DATA.score1++;
                else if (win == 2)
                    LeagueSystem.DATA.score2++;

                // The league winner is set only after the last match. In both cases the league
                // scene opens on its game-end screen.
                if (LeagueSystem.IsLeagueIsEnd())
                    LeagueSystem.SetLeagueWinTeam();
                LeagueSystem.START_LEAGUE_SCREEN_TYPE = LeagueScreenType.GameEnd;
            }
            else
            {
                // The match goes on: the leg index advances and the league scene opens at the coin
                // toss for the next leg.
                LeagueSystem.DATA.nowGameLeg++;
                LeagueSystem.START_LEAGUE_SCREEN_TYPE = LeagueScreenType.TossCoin;
            }

            // Handicap flags are per player slot and are cleared for all four before leaving, as
            // in the online path.
            for (int i = 0; i < 4; i++)
                Game.isAutoHandicapScore[i] = false;
            Game.LoadLevel(SceneMenu.CalsaTroLeague);
        }
        else if (Game.Type == GameType.PracticePK || Game.Type == GameType.PKGame)
        {
            // Unless this screen was reopened from the score view, the PK scene is told to exit
            // back to its main screen.
            if (!BackToScoreUI.isBackToGameOver)
                GamePK.CalsaTroCode = GamePK.CalsaTroPKenum.GameOverExitToCalsaTroMain;

            Game.LoadLevel(SceneMenu.CalsaTroPK);
        }
        else
        {
            Game.LoadLevel(SceneMenu.Menu);
        }

    }

    /// <summary>
    /// Averages one player's stored per-leg ratings across every leg of match p_gameCount, skipping
    /// empty entries. Even p_player values read rating_1 and odd ones read rating_2, and p_player /
    /// 2 picks slot 0 or 1. Example: p_player 3 reads rating_2[1], and legs holding "5", "7" and ""
    /// give (5 + 7) / 2 = 6, returned as "6". The string is parsed again by IsBustRating.
    /// </summary>
    private string GetAvergeRating(int p_gameCount, int p_player)
    {
        float avarage = 0;
        int counter = 0;
        int player = 0;
        if (p_player == 0 || p_player == 2)
            player = 0;
        else
            player = 1;

        int allLeg = LeagueSystem.DATA.match_detail[p_gameCount].legs.Length;
        for (int i = 0; i < allLeg; i++)
        {
            if (player == 0)
            {
                if (LeagueSystem.DATA.match_detail[p_gameCount].legs[i].rating_1[p_player / 2] != string.Empty)
                {
                    avarage += float.Parse(LeagueSystem.DATA.match_detail[p_gameCount].legs[i].rating_1[p_player / 2]);
                    counter++;
                }
            }
            else
            {
                if (LeagueSystem.DATA.match_detail[p_gameCount].legs[i].rating_2[p_player / 2] != string.Empty)
                {
                    avarage += float.Parse(LeagueSystem.DATA.match_detail[p_gameCount].legs[i].rating_2[p_player / 2]);
                    counter++;
                }
            }
        }

        // counter counts only the non-empty legs, so legs from games that SetRating leaves unrated
        // do not pull the average down.
        avarage = avarage / counter;

        return avarage.ToString();
    }

    /// <summary>
    /// Returns true when any player in p_rating has a match average above their registered rating
    /// plus rating_limit_offset_up, or below it minus rating_limit_offset_down. p_team 0 reads
    /// team1's registered ratings and 1 reads team2's, matched to p_rating by position.
    /// </summary>
    private bool IsBustRating(string[] p_rating, int p_team)
    {
        int pNumber = LeagueSystem.DATA.nowGameCount;
        int allLeg = LeagueSystem.DATA.match_detail[pNumber].legs.Length;
        float nowRating = 0;
        float offsetNumber = float.Parse(LeagueSystem.DATA.match_detail[LeagueSystem.DATA.nowGameCount].rating_limit_offset);
        float offsetNumber_up = float.Parse(LeagueSystem.DATA.match_detail[LeagueSystem.DATA.nowGameCount].rating_limit_offset_up);
        float offsetNumber_down = float.Parse(LeagueSystem.DATA.match_detail[LeagueSystem.DATA.nowGameCount].rating_limit_offset_down);

        // Busts apply only when every leg of the match is a base game. One leg of any other type
        // makes the whole check false.
        for (int i = 0; i < allLeg; i++)
        {
            if (!IsBaseGame(i))
                return false;
        }

        for (int i = 0; i < p_rating.Length; i++)
        {
            // For a p_team other than 0 or 1, the node stays empty.
            I2.Loc.SimpleJSON.JSONNode json = new I2.Loc.SimpleJSON.JSONNode();
            if (p_team == 0)
                json = I2.Loc.SimpleJSON.JSON.Parse(LeagueSystem.DATA.match_detail[LeagueSystem.DATA.nowGameCount].team1[i].rating);
            else if (p_team == 1)
                json = I2.Loc.SimpleJSON.JSON.Parse(LeagueSystem.DATA.match_detail[LeagueSystem.DATA.nowGameCount].team2[i].rating);

            // The league average is preferred; the plain average is the fallback when it is
            // missing or empty.
            string rateT = json["league"]["average"];
            if (string.IsNullOrEmpty(rateT))
                rateT = json["average"];
            // Letters and underscores are stripped so only the numeric part of the rank text
            // reaches float.Parse.
            rateT = Regex.Replace(rateT, "[_a-zA-Z]", string.Empty);
            nowRating = float.Parse(rateT);
            print("隊伍 : " + p_team + " 玩家 : " + i + " 等級 : " + nowRating);

            // Example: registered 8, offset up 1.5 and down 1 give the limits 9.5 and 7. An
            // average of 9.8 is a bust. The comparison is strict, so an average of exactly 9.5 is
            // not.
            string ratingglassceiling_up = (nowRating + offsetNumber_up).ToString();
            string ratingglassceiling_down = (nowRating - offsetNumber_down).ToString();
            Debug.LogError("目前等級 : " + p_rating[i] + " 爆級上限 : " + ratingglassceiling_up +
                " 爆級下限 : " + ratingglassceiling_down);
            if (float.Parse(p_rating[i]) > float.Parse(ratingglassceiling_up) ||
                float.Parse(p_rating[i]) < float.Parse(ratingglassceiling_down))
                return true;
        }

        return false;
    }

    /// <summary>
    /// Accepts the listed 01 games, the CT count-up variants, Cricket, CricketEasy and CountUp by
    /// comparing the leg's stored game id with the enum values. Anything else makes IsBustRating
    /// skip the match.
    /// </summary>
    private bool IsBaseGame(int p_leg)
    {
        int pNumber = LeagueSystem.DATA.nowGameCount;
        int lNumber = p_leg;
        bool isBaseGame = false;
        if (LeagueSystem.DATA.match_detail[pNumber].legs[lNumber].game == (int)GameType._501 ||
            LeagueSystem.DATA.match_detail[pNumber].legs[lNumber].game == (int)GameType._301 ||
            LeagueSystem.DATA.match_detail[pNumber].legs[lNumber].game == (int)GameType._701 ||
            LeagueSystem.DATA.match_detail[pNumber].legs[lNumber].game == (int)GameType._901 ||
            LeagueSystem.DATA.match_detail[pNumber].legs[lNumber].game == (int)GameType._1101 ||
            LeagueSystem.DATA.match_detail[pNumber].legs[lNumber].game == (int)GameType._1501 ||
            LeagueSystem.DATA.match_detail[pNumber].legs[lNumber].game == (int)GameType._2201 ||

            LeagueSystem.DATA.match_detail[pNumber].legs[lNumber].game == (int)GameType.CTCountUp301 ||
            LeagueSystem.DATA.match_detail[pNumber].legs[lNumber].game == (int)GameType.CTCountUp501 ||
            LeagueSystem.DATA.match_detail[pNumber].legs[lNumber].game == (int)GameType.CTCountUp701 ||
            LeagueSystem.DATA.match_detail[pNumber].legs[lNumber].game == (int)GameType.CTCountUp901 ||
            LeagueSystem.DATA.match_detail[pNumber].legs[lNumber].game == (int)GameType.CTCountUp1101 ||
            LeagueSystem.DATA.match_detail[pNumber].legs[lNumber].game == (int)GameType.CTCountUp1501 ||
            LeagueSystem.DATA.match_detail[pNumber].legs[lNumber].game == (int)GameType.CTCountUp2201 ||

            LeagueSystem.DATA.match_detail[pNumber].legs[lNumber].game == (int)GameType.CricketEasy ||
            LeagueSystem.DATA.match_detail[pNumber].legs[lNumber].game == (int)GameType.Cricket ||

            LeagueSystem.DATA.match_detail[pNumber].legs[lNumber].game == (int)GameType.CountUp)
            isBaseGame = true;

        return isBaseGame;
    }

    /// <summary>
    /// Lets other scripts detach KeyOK from Enter without leaving the screen. The later removals in
    /// KeyOK and Start still work, because removing a handler that is not attached does nothing.
    /// </summary>
    public void noKeyOk()
    {
        Message.Enter -= new Message.EnterFunction(this.KeyOK);
    }

    /// <summary>
    /// Records the finished leg. It is called from Start only when this is a league game and the
    /// screen was not reopened, so one leg is never counted twice.
    /// </summary>
    private void SetLeagueWinData()
    {
        int pNumber = LeagueSystem.DATA.nowGameCount;
        int lNumber = LeagueSystem.DATA.nowGameLeg;
        // The winner's slot is reduced to a side with % 2; when s_isplayerchange is set the sides
        // are swapped. Example: winner 2 without a swap gives side 0, so the leg win is 1 and
        // score1 is incremented. With the swap, (2 + 1) % 2 = 1, so the leg win is 2 and score2 is
        // incremented.
        int winPlayer = Game.PlayerWinnerId;
        if (LeagueSystem.s_isplayerchange)
            winPlayer = (winPlayer + 1) % 2;
        else
            winPlayer = winPlayer % 2;

        LeagueSystem.DATA.match_detail[pNumber].legs[lNumber].win = winPlayer + 1;
        if (winPlayer == 0)
            LeagueSystem.DATA.match_detail[pNumber].score1++;
        else
            LeagueSystem.DATA.match_detail[pNumber].score2++;

        // The ratings must be saved on the same leg, because GetAvergeRating later averages them
        // per match.
        SetRating();
    }

    /// <summary>
    /// Turns each player's final PPD (01, count-up and freeze games) or MPR (cricket) into a rank,
    /// strips capital letters and stores the rest as that leg's rating. Other game types store an
    /// empty string, which GetAvergeRating skips.
    /// </summary>
    private void SetRating()
    {
        int pNumber = LeagueSystem.DATA.nowGameCount;
        int lNumber = LeagueSystem.DATA.nowGameLeg;
        CalsatroRankData rank = new CalsatroRankData();
        rank.init();
        // The array has one slot per player. The team and freeze branches read index 3, so they
        // need at least four players.
        string[] totalRaging = new string[Game.MaxPlayer];

        for (int i = 0; i < Game.MaxPlayer; i++)
        {
            if (EffectObject.Is01Game() || EffectObject.IsCountUpGame() || EffectObject.IsFreezeGame())
            {
                totalRaging[i] = Regex.Replace(rank._PPD_getRank(float.Parse(Game.Player[i].getPPD(Game.MaxRound - 1, 3).ToString())), "[A-Z]", string.Empty);
            }
            else if (EffectObject.IsCricketGame())
            {
                totalRaging[i] = Regex.Replace(rank._MPR_getRank(float.Parse(Game.Player[i].getMPR(Game.MaxRound - 1, 3).ToString())), "[A-Z]", string.Empty);
            }
            else
            {
                totalRaging[i] = string.Empty;
            }
        }

        // Team and freeze games fill two slots per side from players 0 and 2 and from players 1
        // and 3. When s_isplayerchange is set, the odd players go to rating_1 so the ratings
        // follow the swapped sides.
        if (Game.IsTeam)
        {
            if (LeagueSystem.s_isplayerchange)
            {
                LeagueSystem.DATA.match_detail[pNumber].legs[lNumber].rating_1[0] = totalRaging[1];
                LeagueSystem.DATA.match_detail[pNumber].legs[lNumber].rating_1[1] = totalRaging[3];
                LeagueSystem.DATA.match_detail[pNumber].legs[lNumber].rating_2[0] = totalRaging[0];
                LeagueSystem.DATA.match_detail[pNumber].legs[lNumber].rating_2[1] = totalRaging[2];
            }
            else
            {
                LeagueSystem.DATA.match_detail[pNumber].legs[lNumber].rating_1[0] = totalRaging[0];
                LeagueSystem.DATA.match_detail[pNumber].legs[lNumber].rating_1[1] = totalRaging[2];
                LeagueSystem.DATA.match_detail[pNumber].legs[lNumber].rating_2[0] = totalRaging[1];
                LeagueSystem.DATA.match_detail[pNumber].legs[lNumber].rating_2[1] = totalRaging[3];
            }
        }
        else if (EffectObject.IsFreezeGame())
        {
            if (LeagueSystem.s_isplayerchange)
            {
                LeagueSystem.DATA.match_detail[pNumber].legs[lNumber].rating_1[0] = totalRaging[1];
                LeagueSystem.DATA.match_detail[pNumber].legs[lNumber].rating_1[1] = totalRaging[3];
                LeagueSystem.DATA.match_detail[pNumber].legs[lNumber].rating_2[0] = totalRaging[0];
                LeagueSystem.DATA.match_detail[pNumber].legs[lNumber].rating_2[1] = totalRaging[2];
            }
            else
            {
                LeagueSystem.DATA.match_detail[pNumber].legs[lNumber].rating_1[0] = totalRaging[0];
                LeagueSystem.DATA.match_detail[pNumber].legs[lNumber].rating_1[1] = totalRaging[2];
                LeagueSystem.DATA.match_detail[pNumber].legs[lNumber].rating_2[0] = totalRaging[1];
                LeagueSystem.DATA.match_detail[pNumber].legs[lNumber].rating_2[1] = totalRaging[3];
            }
        }
        else
        {
            // In singles, one slot per side is filled, again swapping players 0 and 1 when the
            // sides were changed.
            if (LeagueSystem.s_isplayerchange)
            {
                LeagueSystem.DATA.match_detail[pNumber].legs[lNumber].rating_1[0] = totalRaging[1];
                LeagueSystem.DATA.match_detail[pNumber].legs[lNumber].rating_2[0] = totalRaging[0];
            }
            else
            {
                LeagueSystem.DATA.match_detail[pNumber].legs[lNumber].rating_1[0] = totalRaging[0];
                LeagueSystem.DATA.match_detail[pNumber].legs[lNumber].rating_2[0] = totalRaging[1];
            }
        }
    }

    //撈取是否有可以領取的獎品
    IEnumerator IE_GetLottery()
    {
        // Builds a JSON array of hex-decoded tokens, one for each player eligible for the lottery.
        // Online, only USER players count; offline, any player with a token counts; sparring cards
        // are skipped in both cases. Example: two eligible players give ["a","b"]. It then fetches
        // the reply, keeps it in bounsJson and starts the prize image downloads.
        string res = null;
        int counter = 0;

        int _count = 0;
        string _playerTokenStr = "[";
        if (Online.IsOnlineGame)
        {
            for (int i = 0; i < Game.MaxPlayer; i++)
            {
                if (Game.Player[i].type != PlayerType.USER)
                    continue;

                if (Game.Player[i].card.isSparringCard)
                    continue;

                // A comma is written only before the second and later tokens, so the array stays
                // valid JSON.
                if (_count > 0)
                {
                    _playerTokenStr += ",";
                }
                _playerTokenStr += ("\"" + Game.Player[i].token.HexToASCII() + "\"");
                ++_count;
            }
        }
        else
        {
            for (int i = 0; i < Game.MaxPlayer; i++)
            {
                if (string.IsNullOrEmpty(Game.Player[i].token))
                    continue;

                if (Game.Player[i].card.isSparringCard)
                    continue;

                if (_count > 0)
                {
                    _playerTokenStr += ",";
                }
                _playerTokenStr += ("\"" + Game.Player[i].token.HexToASCII() + "\"");
                ++_count;
            }
        }
        _playerTokenStr += "]";

        // With no eligible token, it ends without a request and without setting isGetLotteryJson.
        if (_count < 1)
            yield break;
        // Polls the API up to 20 times, waiting half a second after each call, so it gives up
        // after about ten seconds. A null reply means try again.
        if (DevelopMenu.formalLotty)
        {
            while (res == null && counter < 20)
            {
                res = API.GetLottery(Game.GetMachine(), _playerTokenStr);
                counter++;
                yield return new WaitForSeconds(0.5f);
            }

            // Marked done even when every attempt returned null, so IE_CheckHaveBouns can stop
            // waiting; an empty reply then leaves bounsJson unset.
            isGetLotteryJson = true;

            if (!string.IsNullOrEmpty(res))
            {
                I2.Loc.SimpleJSON.JSONNode _Json = new I2.Loc.SimpleJSON.JSONNode();
                _Json = I2.Loc.SimpleJSON.JSON.Parse(res);
                // Without an error field, the reply is kept and one download is started for each
                // list entry that has a prize. The image URL path is image_path followed by the
                // entry's image, with quotes removed.
                if (string.IsNullOrEmpty(_Json["error"]))
                {
                    bounsJson = res;
                    bounsItemTexture = new Texture[_Json["list"].Count];
                    for (int i = 0; i < _Json["list"].Count; i++)
                    {
                        // An item_name that serializes to the JSON string "null", or to nothing,
                        // means that entry won no prize.
                        if (_Json["list"][i]["item_name"].ToString() == "\"null\"" || string.IsNullOrEmpty(_Json["list"][i]["item_name"].ToString()))
                            continue;

                        StartCoroutine(IE_DownBounsTexture(i, Regex.Replace(_Json["image_path"], "\"", string.Empty) + Regex.Replace(_Json["list"][i]["image"], "\"", string.Empty)));
                    }
                }
                else
                {
                    Debug.LogError(_Json["error"]);
                }
            }
        }
        else
        {
            // The other branch posts a fixed form instead of the players' tokens and handles the
            // reply in the same way.
            Debug.LogError("Lotty");
            WWWForm _form = new WWWForm();
            _form.AddField("mac", "00-00-00-00-00-00");
            _form.AddField("token", "[\"<PLAYER_TOKEN>\"]");
            WWW _www = new WWW("t1.lottery-host.example/MemberAPI/lottery.php", _form);
            yield return _www;

            Debug.LogError("回傳：" + _www.text);

            isGetLotteryJson = true;

            if (!string.IsNullOrEmpty(_www.text))
            {
                I2.Loc.SimpleJSON.JSONNode _Json = new I2.Loc.SimpleJSON.JSONNode();
                _Json = I2.Loc.SimpleJSON.JSON.Parse(_www.text);
                if (string.IsNullOrEmpty(_Json["error"]))
                {
                    bounsJson = _www.text;
                    bounsItemTexture = new Texture[_Json["list"].Count];
                    for (int i = 0; i < _Json["list"].Count; i++)
                    {
                        if (_Json["list"][i]["item_name"].ToString() == "\"null\"" || string.IsNullOrEmpty(_Json["list"][i]["item_name"].ToString()))
                            continue;

                        StartCoroutine(IE_DownBounsTexture(i, Regex.Replace(_Json["image_path"], "\"", string.Empty) + Regex.Replace(_Json["list"][i]["image"], "\"", string.Empty)));
                    }
                }
                else
                {
                    Debug.LogError(_Json["error"]);
                }
            }
        }
    }

    /// <summary>
    /// Downloads one prize image into slot p_index. The base address comes from the DARTS_SERVER
    /// environment variable over http when it is set, and from the fixed https host otherwise. A
    /// failed download is only logged and leaves the slot null.
    /// </summary>
    IEnumerator IE_DownBounsTexture(int p_index, string p_TexturePath)
    {
        WWW _www = new WWW((System.Environment.GetEnvironmentVariable("DARTS_SERVER") is string server ? "http://" + server + "/" : "https://api.lottery-host.example:8043/") + p_TexturePath);
        yield return _www;
        if (string.IsNullOrEmpty(_www.error))
        {
            bounsItemTexture[p_index] = _www.texture;
        }
        else
        {
            Debug.LogError("圖片下載錯誤 : " + _www.error);
        }

    }

    IEnumerator Start()
    {
        // The QR button stays hidden until a prize has been shown.
        memberAppShopQRBtn.SetActive(false);

        // When the screen is reopened from the score view, the leg is not recorded again.
        if (Game.IsLeague && !BackToScoreUI.isBackToGameOver)
            SetLeagueWinData();

        // The lottery lookup runs alongside the rest of Start. IE_CheckHaveBouns waits for its
        // result later.
        StartCoroutine(IE_GetLottery());

        gameOverType.winname(Game.Player[Game.PlayerWinnerId].name);

        //#### 讓二個Button先隱藏，再用動畫呼叫出來
		if(m_btnOK.activeSelf)
		{
        	m_btnOK.SetActive(false);
		}
        if (m_btnRematch.activeSelf)
        {
            m_btnRematch.SetActive(false);
        }

        // The rank helper is used only to store a PK round rating for each player.
        CalsatroRankData rank = new CalsatroRankData();
        rank.init();
        for (int k = 0; k < Game.MaxPlayer; k++)
        {
            // Each flag lookup is guarded on its own, so a failure for one player is logged and
            // the other rows are still filled.
            try
            {
                gameOver.ChangeNational(k, Game.Player[k].name);
            }
            catch (System.Exception ex)
            {
                Debug.Log(ex.Message);
            }
            // PK modes read GamePK players, except for CountUp, which reads Game.Player. The rank
            // shown is rank + 1, so it starts at 1.
            if (Game.Type == GameType.PracticePK || Game.Type == GameType.PKGame)
            {
                try
                {
                    gameOver.setPics(k, GamePK.Player[k].photoMaterial);
                }
                catch (System.Exception ex)
                {
                    Debug.Log(ex.StackTrace);
                }

                // effectString is a shared field, so it has to be rebuilt for player k right
                // before that player's row is written.
                effectStringView(k);
                // In team cricket, each row shows the combined score of the player and their
                // partner (0 with 2, 1 with 3) beside the player's own MPR.
                if (GamePK.Type == GameType.Cricket)
                {
                    if (Game.IsTeam)
                    {
                        if (k == 0 || k == 2)
                            gameOverType.winname((k + 1).ToString(), GamePK.Player[k].photoMaterial, GamePK.Player[k].name, (GamePK.Player[0].getTotalScore(0, Game.MaxRound - 1) + GamePK.Player[2].getTotalScore(0, Game.MaxRound - 1)).ToString(), GamePK.Player[k].getMPR(Game.MaxRound - 1, 3).ToString(), effectString, (GamePK.Player[k].rank + 1).ToString());
                        else
                            gameOverType.winname((k + 1).ToString(), GamePK.Player[k].photoMaterial, GamePK.Player[k].name, (GamePK.Player[1].getTotalScore(0, Game.MaxRound - 1) + GamePK.Player[3].getTotalScore(0, Game.MaxRound - 1)).ToString(), GamePK.Player[k].getMPR(Game.MaxRound - 1, 3).ToString(), effectString, (GamePK.Player[k].rank + 1).ToString());
                    }
                    else
                    {
                        gameOverType.winname((k + 1).ToString(), GamePK.Player[k].photoMaterial, GamePK.Player[k].name, GamePK.Player[k].getTotalScore(0, Game.MaxRound - 1).ToString(), GamePK.Player[k].getMPR(Game.MaxRound - 1, 3).ToString(), effectString, (GamePK.Player[k].rank + 1).ToString());
                    }
                }
                else if (GamePK.Type == GameType.CountUp)
                {
                    if (Game.IsTeam)
                    {
                        if (k == 0 || k == 2)
                            gameOverType.winname((k + 1).ToString(), Game.Player[k].photoMaterial, Game.Player[k].name, (Game.Player[0].getTotalScore(0, Game.MaxRound - 1) + Game.Player[2].getTotalScore(0, Game.MaxRound - 1)).ToString(), Game.Player[k].getPPD(Game.MaxRound - 1, 3).ToString(), effectString, (Game.Player[k].rank + 1).ToString());
                        else
                            gameOverType.winname((k + 1).ToString(), Game.Player[k].photoMaterial, Game.Player[k].name, (Game.Player[1].getTotalScore(0, Game.MaxRound - 1) + Game.Player[3].getTotalScore(0, Game.MaxRound - 1)).ToString(), Game.Player[k].getPPD(Game.MaxRound - 1, 3).ToString(), effectString, (Game.Player[k].rank + 1).ToString());
                    }
                    else
                    {
                        gameOverType.winname((k + 1).ToString(), Game.Player[k].photoMaterial, Game.Player[k].name, Game.Player[k].getTotalScore(0, Game.MaxRound - 1).ToString(), Game.Player[k].getPPD(Game.MaxRound - 1, 3).ToString(), effectString, (Game.Player[k].rank + 1).ToString());
                    }
                }
                else
                {
                    // Every other PK type first gets a generic row. The 01 types below then
                    // overwrite it with the points left, so _1501 and the others keep the generic
                    // total.
                    gameOverType.winname((k + 1).ToString(), GamePK.Player[k].photoMaterial, GamePK.Player[k].name, GamePK.Player[k].getTotalScore(0, Game.MaxRound - 1).ToString(), GamePK.Player[k].getPPD(Game.MaxRound - 1, 3).ToString(), effectString, (GamePK.Player[k].rank + 1).ToString());
                    switch (GamePK.Type)
                    {
                        case GameType._501:
                        case GameType._301:
                        case GameType._701:
                        case GameType._901:
                        case GameType._1101:
                        case GameType._2201:
                            {
                                // Points left = MaxScore minus getAdditional(6) minus the scores
                                // thrown. Example: 501 - 0 - 450 = 51. In team play, both
                                // partners' scores are subtracted.
                                if (Game.IsTeam)
                                {
                                    if (k == 0 || k == 2)
                                        gameOverType.winname((k + 1).ToString(), GamePK.Player[k].photoMaterial, GamePK.Player[k].name, (Game.MaxScore - GamePK.Player[k].getAdditional(6) - GamePK.Player[0].getTotalScore(0, Game.MaxRound - 1) - GamePK.Player[2].getTotalScore(0, Game.MaxRound - 1)).ToString(), GamePK.Player[k].getPPD(Game.MaxRound - 1, 3).ToString(), effectString, (GamePK.Player[k].rank + 1).ToString());
                                    else
                                        gameOverType.winname((k + 1).ToString(), GamePK.Player[k].photoMaterial, GamePK.Player[k].name, (Game.MaxScore - GamePK.Player[k].getAdditional(6) - GamePK.Player[1].getTotalScore(0, Game.MaxRound - 1) - GamePK.Player[3].getTotalScore(0, Game.MaxRound - 1)).ToString(), GamePK.Player[k].getPPD(Game.MaxRound - 1, 3).ToString(), effectString, (GamePK.Player[k].rank + 1).ToString());
                                }
                                else
                                {
                                    gameOverType.winname((k + 1).ToString(), GamePK.Player[k].photoMaterial, GamePK.Player[k].name, (Game.MaxScore - GamePK.Player[k].getAdditional(6) - GamePK.Player[k].getTotalScore(0, Game.MaxRound - 1)).ToString(), GamePK.Player[k].getPPD(Game.MaxRound - 1, 3).ToString(), effectString, (GamePK.Player[k].rank + 1).ToString());
                                }
                            }
                            break;
                    }
                }
                // The leg's rating, kept as SetRating keeps a league leg's, is what the final score
                // averages. The match's own game over (leg count reset to 0) ends no leg.
                if (GamePK.CynoNixPKGameNowRound > 0)
                    GamePK.Player[k].playerRoundScore[GamePK.CynoNixPKGameNowRound - 1] = Regex.Replace(GamePK.Type == GameType.CalsaTroJungleCricket1 ? rank._MPR_getRank(float.Parse(GamePK.Player[k].getMPR(Game.MaxRound - 1, 3).ToString())) : rank._PPD_getRank(float.Parse(GamePK.Player[k].getPPD(Game.MaxRound - 1, 3).ToString())), "[A-Z]", string.Empty);
            }
            else
            {
                // The rows for games that are not PK are chosen by Game.Type and always read
                // Game.Player.
                try
                {
                    gameOver.setPics(k, Game.Player[k].photoMaterial);
                }
                catch (System.Exception ex)
                {
                    Debug.Log(ex.StackTrace);
                }

                effectStringView(k);
                switch (Game.Type)
                {
                    case GameType.CountUp:
                        if (Game.IsTeam)
                        {
                            if (k == 0 || k == 2)
                                gameOverType.winname((k + 1).ToString(), Game.Player[k].photoMaterial, Game.Player[k].name, (Game.Player[0].getTotalScore(0, Game.MaxRound - 1) + Game.Player[2].getTotalScore(0, Game.MaxRound - 1)).ToString(), Game.Player[k].getPPD(Game.MaxRound - 1, 3).ToString(), effectString, (Game.Player[k].rank + 1).ToString());
                            else
                                gameOverType.winname((k + 1).ToString(), Game.Player[k].photoMaterial, Game.Player[k].name, (Game.Player[1].getTotalScore(0, Game.MaxRound - 1) + Game.Player[3].getTotalScore(0, Game.MaxRound - 1)).ToString(), Game.Player[k].getPPD(Game.MaxRound - 1, 3).ToString(), effectString, (Game.Player[k].rank + 1).ToString());
                        }
                        else
                        {
                            gameOverType.winname((k + 1).ToString(), Game.Player[k].photoMaterial, Game.Player[k].name, Game.Player[k].getTotalScore(0, Game.MaxRound - 1).ToString(), Game.Player[k].getPPD(Game.MaxRound - 1, 3).ToString(), effectString, (Game.Player[k].rank + 1).ToString());
                        }
                        break;
                    // These 01 rows show the points left, in the same way as the PK case,
                    // including the combined team deduction.
                    case GameType._501:
                    case GameType._301:
                    case GameType._701:
                    case GameType._901:
                    case GameType._1101:
                    case GameType._2201:
                        if (Game.IsTeam)
                        {
                            if (k == 0 || k == 2)
                                gameOverType.winname((k + 1).ToString(), Game.Player[k].photoMaterial, Game.Player[k].name, (Game.MaxScore - Game.Player[k].getAdditional(6) - Game.Player[0].getTotalScore(0, Game.MaxRound - 1) - Game.Player[2].getTotalScore(0, Game.MaxRound - 1)).ToString(), Game.Player[k].getPPD(Game.MaxRound - 1, 3).ToString(), effectString, (Game.Player[k].rank + 1).ToString());
                            else
                                gameOverType.winname((k + 1).ToString(), Game.Player[k].photoMaterial, Game.Player[k].name, (Game.MaxScore - Game.Player[k].getAdditional(6) - Game.Player[1].getTotalScore(0, Game.MaxRound - 1) - Game.Player[3].getTotalScore(0, Game.MaxRound - 1)).ToString(), Game.Player[k].getPPD(Game.MaxRound - 1, 3).ToString(), effectString, (Game.Player[k].rank + 1).ToString());
                        }
                        else
                        {
                            gameOverType.winname((k + 1).ToString(), Game.Player[k].photoMaterial, Game.Player[k].name, (Game.MaxScore - Game.Player[k].getAdditional(6) - Game.Player[k].getTotalScore(0, Game.MaxRound - 1)).ToString(), Game.Player[k].getPPD(Game.MaxRound - 1, 3).ToString(), effectString, (Game.Player[k].rank + 1).ToString());
                        }
                        break;
                    // The CT count-up rows use the same points-left formula but always per player,
                    // even in team play.
                    case GameType.CTCountUp301:
                    case GameType.CTCountUp501:
                    case GameType.CTCountUp701:
                    case GameType.CTCountUp901:
                    case GameType.CTCountUp1101:
                    case GameType.CTCountUp1501:
                    case GameType.CTCountUp2201:
                        gameOverType.winname((k + 1).ToString(), Game.Player[k].photoMaterial, Game.Player[k].name, (Game.MaxScore - Game.Player[k].getAdditional(6) - Game.Player[k].getTotalScore(0, Game.MaxRound - 1)).ToString(), Game.Player[k].getPPD(Game.MaxRound - 1, 3).ToString(), effectString, (Game.Player[k].rank + 1).ToString());
                        break;
                    // The cricket variants show the total score with MPR, summed by partner pair
                    // in team play.
                    case GameType.Cricket:
                    case GameType.CricketPK:
                    case GameType.CricketDUB:
                    case GameType.PressureCricket:
                    case GameType.CricketEasy:
                        if (Game.IsTeam)
                        {
                            if (k == 0 || k == 2)
                                gameOverType.winname((k + 1).ToString(), Game.Player[k].photoMaterial, Game.Player[k].name, (Game.Player[0].getTotalScore(0, Game.MaxRound - 1) + Game.Player[2].getTotalScore(0, Game.MaxRound - 1)).ToString(), Game.Player[k].getMPR(Game.MaxRound - 1, 3).ToString(), effectString, (Game.Player[k].rank + 1).ToString());
                            else
                                gameOverType.winname((k + 1).ToString(), Game.Player[k].photoMaterial, Game.Player[k].name, (Game.Player[1].getTotalScore(0, Game.MaxRound - 1) + Game.Player[3].getTotalScore(0, Game.MaxRound - 1)).ToString(), Game.Player[k].getMPR(Game.MaxRound - 1, 3).ToString(), effectString, (Game.Player[k].rank + 1).ToString());
                        }
                        else
                        {
                            double cricketMpr = Game.Player[k].getMPR(Game.MaxRound - 1, 3);
                            gameOverType.winname((k + 1).ToString(), Game.Player[k].photoMaterial, Game.Player[k].name, Game.Player[k].getTotalScore(0, Game.MaxRound - 1).ToString(), cricketMpr.ToString(), effectString, (Game.Player[k].rank + 1).ToString());
                        }
                        break;
                    // CTCricket takes its total from its own scoring method instead of
                    // getTotalScore.
                    case GameType.CTCricket:
                        double ctCricketMpr = Game.Player[k].getMPR(Game.MaxRound - 1, 3);
                        gameOverType.winname((k + 1).ToString(), Game.Player[k].photoMaterial, Game.Player[k].name, Game.Player[k].GetCTCricketTotalScore(0, Game.MaxRound - 1).ToString(), ctCricketMpr.ToString(), effectString, (Game.Player[k].rank + 1).ToString());
                        break;
                    // Any other game type shows the three strings in the player's gameOverString
                    // as the score, the stat and the effect text.
                    default:
                        gameOverType.winname((k + 1).ToString(), Game.Player[k].photoMaterial, Game.Player[k].name, Game.Player[k].gameOverString[0], Game.Player[k].gameOverString[1], Game.Player[k].gameOverString[2], (Game.Player[k].rank + 1).ToString());
                        break;

                }
            }
        }
        // The winner is passed as a 1-based number together with the player count.
        gameOver.playerWin((Game.PlayerWinnerId + 1).ToString(), Game.MaxPlayer);

        // On a first showing, it waits two seconds for the result animation and then captures the
        // score screen. The rematch button is hidden for one rendered frame so it does not appear
        // in the picture.
        if (!BackToScoreUI.isBackToGameOver)
        {
            yield return new WaitForSeconds(2.0f);
            if (RMBtn.gameObject.activeSelf)
            {
                RMBtn.gameObject.SetActive(false);
                yield return new WaitForEndOfFrame();
                ScreenshotSystem.lastScroeUI = ScreenshotSystem.ToSprite();
                yield return new WaitForSeconds(0.2f);
                RMBtn.gameObject.SetActive(true);
            }
            else
            {
                ScreenshotSystem.lastScroeUI = ScreenshotSystem.ToSprite();
            }
        }
        else
        {
            // When reopened, the earlier capture is kept and only a short pause is made.
            yield return new WaitForSeconds(0.1f);
        }

        ledctrl.MenuEff();

        // Captures the screen into lastPrintScreenTexture without writing a file. That coroutine
        // hides and restores the buttons on its own timing, at the same time as the steps below.
        StartCoroutine(SaveResPic(false));

        yield return new WaitForSeconds(0.5f);
        // Input is accepted only from this point, after both captures have been started.
        Message.Enter += new Message.EnterFunction(this.KeyOK);
        canPressOK = true;
		if(!m_btnOK.activeSelf)
		{
        	m_btnOK.SetActive(true);
		}
        // The rematch button appears only for modes that Awake allowed.
        if (hasrematch)
        {
            canPressRematch = true;
            m_btnRematch.SetActive(true);
        }

        StartCoroutine(IE_CheckHaveBouns());

        // Waits at least one GameOverAutoExitTime, then keeps waiting in those steps while the
        // result audio is still playing.
        do
        {
            yield return new WaitForSeconds(GlobalData.GameOverAutoExitTime);
        } while (gameOver.GetComponent<AudioSource>().isPlaying);

        // Detaches Enter before leaving. KeyOK detaches again, which does nothing.
        Message.Enter -= new Message.EnterFunction(this.KeyOK);

        // Closes the QR panel first, so the KeyOK call below leaves the screen instead of only
        // closing the panel.
        if (isOpenQR)
        {
            MemberAppShopQRActive(false);
        }

        KeyOK();
    }

    IEnumerator IE_CheckHaveBouns()
    {
        // Polls every 0.1 seconds until IE_GetLottery has a reply or has given up.
        while (!isGetLotteryJson)
        {
            yield return new WaitForSeconds(0.1f);
        }

        if (IsAnyPlayersHaveBouns())
        {
            StartCoroutine(IE_ShowBouns());
        }
    }

    /// <summary>
    /// True when at least one list entry has a real item_name. It returns false early when there is
    /// no stored reply, and re-parses bounsJson on each call.
    /// </summary>
    private bool IsAnyPlayersHaveBouns()
    {
        bool _result = false;

        if (string.IsNullOrEmpty(bounsJson))
            return false;

        I2.Loc.SimpleJSON.JSONNode _Json = new I2.Loc.SimpleJSON.JSONNode();
        _Json = I2.Loc.SimpleJSON.JSON.Parse(bounsJson);

        for (int k = 0; k < _Json["list"].Count; k++)
        {
            if (_Json["list"][k]["item_name"].ToString() == "\"null\"")
                continue;
            if (string.IsNullOrEmpty(_Json["list"][k]["item_name"].ToString()))
                continue;

            _result = true;
        }

        return _result;
    }

    /// <summary>
    /// Finds the first list entry whose token matches the player's decoded token (online, the
    /// player must also be a USER), and reports whether that entry holds a prize. Later entries
    /// with the same token are never looked at.
    /// </summary>
    private bool HaveBouns(int p_player)
    {
        if (string.IsNullOrEmpty(bounsJson))
            return false;

        I2.Loc.SimpleJSON.JSONNode _Json = new I2.Loc.SimpleJSON.JSONNode();
        _Json = I2.Loc.SimpleJSON.JSON.Parse(bounsJson);
        for (int k = 0; k < _Json["list"].Count; k++)
        {
            if (Online.IsOnlineGame)
            {
                if (Game.Player[p_player].token.HexToASCII() == Regex.Replace(_Json["list"][k]["token"], "\"", string.Empty) && Game.Player[p_player].type == PlayerType.USER)
                {
                    if (_Json["list"][k]["item_name"].ToString() == "\"null\"" || string.IsNullOrEmpty(_Json["list"][k]["item_name"].ToString()))
                        return false;

                    return true;
                }
            }
            else
            {
                if (Game.Player[p_player].token.HexToASCII() == Regex.Replace(_Json["list"][k]["token"], "\"", string.Empty))
                {
                    if (_Json["list"][k]["item_name"].ToString() == "\"null\"" || string.IsNullOrEmpty(_Json["list"][k]["item_name"].ToString()))
                        return false;

                    return true;
                }
            }
        }

        return false;
    }

    //顯示抽到的獎
    IEnumerator IE_ShowBouns()
    {
        // Plays the draw sound and the movie, waits for the movie to end and reveals the QR
        // button. Each prize is then shown for three seconds, going through the players in order
        // and the list entries within each player.
        Game.PlayEffectAudio(AudioName.LuckyDrawStart);

        bounsMovie.Play();
        while (bounsMovie.IsPlaying())
        {
            yield return null;
        }

        memberAppShopQRBtn.SetActive(true);

        yield return new WaitForSeconds(0.1f);
        I2.Loc.SimpleJSON.JSONNode _Json = new I2.Loc.SimpleJSON.JSONNode();
        _Json = I2.Loc.SimpleJSON.JSON.Parse(bounsJson);
        for (int p = 0; p < Game.MaxPlayer; p++)
        {
            for (int k = 0; k < _Json["list"].Count; k++)
            {
                if (_Json["list"][k]["item_name"].ToString() == "\"null\"" || string.IsNullOrEmpty(_Json["list"][k]["item_name"].ToString()))
                    continue;

                // With formalLotty, an entry is shown only under the player whose token matches
                // it. Otherwise every prize entry is shown once for every player slot. Example:
                // one prize and four players give four displays, about twelve seconds.
                if (DevelopMenu.formalLotty)
                {
                    if (Regex.Replace(_Json["list"][k]["token"], "\"", string.Empty) != Game.Player[p].token.HexToASCII())
                        continue;
                    Game.PlayEffectAudio(AudioName.LuckyDrawChange);

                    string _itemName = Regex.Replace(_Json["list"][k]["item_name"].ToString(), "\"", string.Empty);
                    string _playerName = Game.Player[p].name;
                    int _itemType = _Json["list"][k]["type"].AsInt;
                    int _prizeLevel = int.Parse(Regex.Replace(_Json["list"][k]["prize_level_id"].ToString(), "\"", string.Empty));
                    // The player icon is made from the player's photo texture covering its full
                    // size, so that texture must be a Texture2D.
                    Sprite _playerIcon = Sprite.Create(Game.Player[p].photoMaterial.mainTexture as Texture2D, new Rect(0f, 0f, Game.Player[p].photoMaterial.mainTexture.width, Game.Player[p].photoMaterial.mainTexture.height), new Vector2(0.5f, 0.5f));
                    // bounsItemTexture[k] lines up with list entry k. It may still be null if the
                    // image download failed or is still running.
                    gameOver.ShowBounsItem(bounsItemTexture[k], _playerIcon, _itemName, _playerName, _itemType, _prizeLevel);                    
                    yield return new WaitForSeconds(3.0f);
                }
                else
                {
                    Game.PlayEffectAudio(AudioName.LuckyDrawChange);
                    string _itemName = Regex.Replace(_Json["list"][k]["item_name"].ToString(), "\"", string.Empty);
                    string _playerName = Game.Player[p].name;
                    int _itemType = _Json["list"][k]["type"].AsInt;
                    int _prizeLevel = int.Parse(Regex.Replace(_Json["list"][k]["prize_level_id"].ToString(), "\"", string.Empty));

                    Sprite _playerIcon = Sprite.Create(Game.Player[p].photoMaterial.mainTexture as Texture2D, new Rect(0f, 0f, Game.Player[p].photoMaterial.mainTexture.width, Game.Player[p].photoMaterial.mainTexture.height), new Vector2(0.5f, 0.5f));
                    gameOver.ShowBounsItem(bounsItemTexture[k], _playerIcon, _itemName, _playerName, _itemType, _prizeLevel);
                    yield return new WaitForSeconds(3.0f);
                }
            }
        }
        
        // The prize display is closed only after every entry has been shown.
        gameOver.CloseBounsItem();
    }

    /// <summary>
    /// Maps type 1 and type 2 to fixed six-character codes; any other type gives an empty string.
    /// </summary>
    private string GetBounsTextColorCode(int p_type)
    {
        string _result = string.Empty;

        switch (p_type)
        {
            case 1:
                _result = "45ECFF";
                break;
            case 2:
                _result = "31FF84";
                break;
        }

        return _result;
    }

    /// <summary>
    /// Rebuilds effectString for player k as one "Label x count" line per effect with a nonzero
    /// count, and records each such effect in the daily rankings. Example: counts 2 at index 0 and
    /// 1 at index 7 give "Bull x 2\nTon80 x 1\n", and only Ton80 is recorded.
    /// </summary>
    private void effectStringView(int k)
    {
        effectString = string.Empty;
        // The player's array replaces the field. Both effectPostString and SaveDailyRankings are
        // indexed by the same position.
        effectCount = Game.Player[k].getEffCount();
        for (int i = 0; i < effectCount.Length; i++)
        {
            if (effectCount[i] > 0)
            {
                SaveDailyRankings(k, i);
                effectString += effectPostString[i].ToString() + " x " + effectCount[i].ToString() + "\n";
            }
        }
    }

    /// <summary>
    /// Toggles the QR panel only when some prize exists; otherwise the press does nothing.
    /// </summary>
    public void OnUpBtn()
    {        
        if (!IsAnyPlayersHaveBouns())
            return;

        MemberAppShopQRActive(!isOpenQR);
    }

    /// <summary>
    /// Keeps the panel and isOpenQR in step, so KeyOK and Start see the real panel state.
    /// </summary>
    public void MemberAppShopQRActive(bool p_active)
    {
        gameOver.MemberAppShopQRActive(p_active);
        isOpenQR = p_active;
    }

    public bool IsOpenQR()
    {
        return isOpenQR;
    }

    /// <summary>
    /// Maps an effect index to a daily ranking: 2 HatTrick, 5 3-in-the-Bed, 6 3-in-the-Black, 7
    /// Ton80 and 8 White Horse. CountUp stands for "no ranking", so any other index records
    /// nothing. Only players with a token are recorded, and the count is taken from effectCount.
    /// </summary>
    private void SaveDailyRankings(int p_player, int p_effect)
    {
        DailyRankingsType _rankingType = DailyRankingsType.CountUp;
        switch (p_effect)
        {
            case 2:
                {
                    // ## HatTrick ## //
                    _rankingType = DailyRankingsType.hatTrick;
                }
                break;
            case 6:
                {
                    // ## 3-in-the-Black ## //
                    _rankingType = DailyRankingsType.Three_InThe_Black;
                }
                break;
            case 5:
                {
                    // ## 3-in-the-Bed ## //
                    _rankingType = DailyRankingsType.Three_InThe_Bed;
                }
                break;
            case 8:
                {
                    // ## White Horse ## //
                    _rankingType = DailyRankingsType.WhitHorse;
                }
                break;
            case 7:
                // ## Ton 80 ## //
                {

                    _rankingType = DailyRankingsType.Ton80;
                }
                break;
            default:
                {
                    //Not Need, Donot Change It
                    _rankingType = DailyRankingsType.CountUp;
                }
                break;
        }

        if (_rankingType != DailyRankingsType.CountUp)
        {
            DailyRankingsData DDT = new DailyRankingsData();
            if (!string.IsNullOrEmpty(Game.Player[p_player].token))
                DDT.AddData(_rankingType, Game.Player[p_player].name, Game.Player[p_player].nation, effectCount[p_effect]);
        }
    }

    /// <summary>
    /// Static, so the latest capture stays available after this screen is gone. Each call to
    /// SaveResPic replaces it with a new texture.
    /// </summary>
    public static Texture2D lastPrintScreenTexture = null;

    /// <summary>
    /// Hides the OK, rematch and share buttons and shows the game name and time. It then captures
    /// the whole screen and, when needSaveToLocalDevice is true, saves it as a quality-100 JPEG.
    /// After half a second it restores the view. Rematch and share come back only if they were
    /// visible at the start, while OK is always turned back on.
    /// </summary>
    IEnumerator SaveResPic(bool needSaveToLocalDevice = true)
    {
        bool rematchshow = m_btnRematch.activeSelf;
        bool shareshow = m_btnShare.activeSelf;
        m_btnOK.SetActive(false);
        if (rematchshow)
            m_btnRematch.SetActive(false);
        if (shareshow)
            m_btnShare.SetActive(false);
        m_textGameName.SetActive(true);
        m_textTime.SetActive(true);

        // PK and FreePK captures add the current round out of the maximum and the PK game type to
        // the title.
        if (Game.Type == GameType.PKGame || Game.Type == GameType.FreePK)
            m_textGameName.GetComponent<UnityEngine.UI.Text>().text = Game.Type.ToString() + " " + GamePK.CynoNixPKGameNowRound + "/" + GamePK.CynoNixPKGameMaxRound + " " + GamePK.Type.ToString();
        else
            m_textGameName.GetComponent<UnityEngine.UI.Text>().text = Game.Type.ToString();

        System.DateTime nowtime = System.DateTime.Now;
        // Written as a four-digit year and two-digit month, day, hour and minute, separated as in
        // the format string.
        m_textTime.GetComponent<UnityEngine.UI.Text>().text = string.Format("{0:D4}-{1:D2}-{2:D2} {3:D2}:{4:D2}", nowtime.Year, nowtime.Month, nowtime.Day, nowtime.Hour, nowtime.Minute);

        Rect tRect = new Rect(0, 0, Screen.width, Screen.height);
        // ReadPixels has to run after the frame has finished rendering, so the capture waits here
        // first, which also lets the hidden buttons disappear from the frame.
        yield return new WaitForEndOfFrame();
        // The texture is as large as the screen, in RGB24 without alpha and with mipmaps, and is
        // filled from the lower-left corner.
        Texture2D ttx = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, true);
        ttx.ReadPixels(tRect, 0, 0);
        ttx.Apply();
        lastPrintScreenTexture = ttx;

        if (needSaveToLocalDevice)
        {
            GameResPicManager.SaveResPic(ttx.EncodeToJPG(100));
        }

        yield return new WaitForSeconds(0.5f);
        m_btnOK.SetActive(true);
        if (rematchshow)
            m_btnRematch.SetActive(true);
        if (shareshow)
            m_btnShare.SetActive(true);
        m_textGameName.SetActive(false);
        m_textTime.SetActive(false);
    }
}
