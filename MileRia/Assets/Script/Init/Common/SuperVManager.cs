/*
 * Keeps this machine's copy of its assigned match in step with a remote service and sends back leg
 * and match results. Update counts frame time, and each time m_refreshtimeout elapses RefreshMatch
 * fetches the match JSON. ReadMatchFile then parses it into a SuperVMatch with its players, rating
 * cap, open/close modes and any legs already played, which callers read through GetPreLeg,
 * GetPreExchange and GetPreLegsDetail to resume. As legs finish, WriteMatchRes adds ratings to
 * each player's history, stores the leg in m_LegDetails, builds the result JSON and hands it to
 * UploadRes, which retries and can switch to the short refresh period through SetRefreshTime.
 * StartSuperVMatch and EndSuperVMatch set the playing flag that ReadMatchFile checks when an
 * incoming match differs from the current one, and Start must run first because it registers the
 * instance and creates the rating helper that WriteMatchRes uses.
 */
using I2.Loc.SimpleJSON;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using MileRia.Assets.Script.Init.Network;

namespace MileRia.Assets.Script.Init.Common
{
    public class SuperVManager : MonoBehaviour
    {
        /// <summary>
        /// Set in Start, so GetInstance returns null until a SuperVManager has started, and a
        /// component that starts later replaces the earlier one.
        /// </summary>
        public static SuperVManager m_instance;

        /// <summary>
        /// True once ReadMatchFile has built m_match for this machine; a non-superv dealer, an
        /// empty or failing parse, or SetRefreshTime with a type other than 0 or 1 clears it.
        /// </summary>
        private bool m_hasmatch = false;
        /// <summary>
        /// When true, ReadMatchFile logs on each rebuild, and a payload with empty mac or dealer
        /// sends the game back to the menu; a changed match seen while not playing clears it.
        /// </summary>
        private bool m_iswaitlogin = false;
        /// <summary>
        /// Set by StartSuperVMatch and cleared by EndSuperVMatch; while it is true, a differing
        /// incoming match leaves m_iswaitlogin as it is.
        /// </summary>
        private bool m_isplaying = false;
        /// <summary>
        /// Dealer string from the last accepted payload, sent back as "dealer" in every result.
        /// </summary>
        private string m_dealer = string.Empty;
        private SuperVMatch m_match;
        GameParams m_lparams;
        /// <summary>
        /// Last fetched match JSON; RefreshMatch replaces it only on a non-null reply, and the 45 s
        /// end-of-match mode empties it so a ReadMatchFile call before the next successful fetch
        /// reports no match.
        /// </summary>
        private string supervJsonString = string.Empty;
        /// <summary>
        /// Result JSON from the most recent WriteMatchRes call, kept alongside the upload.
        /// </summary>
        private string supervJsonResultString = string.Empty;
        private int m_counter = 0;
        const float refreshtimeout_def = 30f;
        /// <summary>
        /// Seconds between fetches: 30 at start, then 10, 30 or 45 as set by SetRefreshTime.
        /// </summary>
        private float m_refreshtimeout = refreshtimeout_def;
        /// <summary>
        /// Turns the average of a player's rating history into the rating score written to results;
        /// created and initialized in Start.
        /// </summary>
        CalsatroRankData m_rankdata;
        /// <summary>
        /// Seconds since the last fetch started, advanced by Update.
        /// </summary>
        private float m_refreshcounter = 0;

        /// <summary>
        /// True when the restored detail says the sides had been exchanged.
        /// </summary>
        private bool m_preexchanged;
        /// <summary>
        /// Number of legs already played when resuming, 0 otherwise.
        /// </summary>
        private int m_preroud;
        /// <summary>
        /// One JSON string per leg in slot legnum-1, reallocated to Legs slots on each rebuild,
        /// filled from the restored detail and by SaveLegDetail, and sent back inside each result.
        /// </summary>
        private string[] m_LegDetails;

        #region 静态的方法
        public static SuperVManager GetInstance()
        {
            return m_instance;
        }
        #endregion

        /**
         * @description 初始化
         */
        private void Start()
        {
            // Registers this component as the shared instance and resets all flags; m_rankdata is
            // created here, so WriteMatchRes must not run before Start.
            m_instance = this;
            m_lparams = GameParams.GetInstance();
            m_counter = 0;
            m_hasmatch = false;
            m_isplaying = false;
            m_iswaitlogin = false;
            m_refreshcounter = 0;
            m_dealer = string.Empty;

            m_rankdata = new CalsatroRankData();
            m_rankdata.init();
            return;
        }

        /* 0 PutCard 10s, 1 other 30s, 2 end match 45s */
        public void SetRefreshTime(int type)
        {
            Debug.Log("[SetRefreshTime]" + type.ToString());
            // Type 0 applies only while the period is under 40 s, so it does not override the 45 s
            // end-of-match mode; the counter starts at 9.9 so the next fetch comes about 0.1 s
            // later and then every 10 s. Example: after a type 2 call, type 0 is ignored until a
            // type 1 call restores 30 s.
            if (type == 0)
            {
                if (m_refreshtimeout < 40f)
                {
                    m_refreshtimeout = 10f;
                    m_refreshcounter = 9.9f;
                }
            }
            else if (type == 1)
            {
                // Type 1 restores the 30 s default and restarts the count from zero.
                m_refreshtimeout = refreshtimeout_def;
                m_refreshcounter = 0f;
            }
            else
            {
                // Any other type waits 45 s and drops the match flag and cached JSON; m_match
                // itself is kept, so GetMatch still returns the last match.
                m_refreshtimeout = 45f;
                m_refreshcounter = 0f;
                m_hasmatch = false;
                supervJsonString = string.Empty;
            }
        }

        private void Update()
        {
            // The schedule refresh that SetRefreshTime times: every m_refreshtimeout seconds.
            m_refreshcounter += Time.deltaTime;
            if (m_refreshcounter < m_refreshtimeout) return;
            // The counter is reset before starting the coroutine so that only one fetch starts per
            // period; RefreshMatch runs over several frames and Update does not wait for it.
            m_refreshcounter = 0;
            StartCoroutine(RefreshMatch());
        }

        /// <summary>
        /// Calls API.GetSupervMatch up to 20 times and waits 0.5 s after each call, including the
        /// one that succeeds; a null reply means try again. If all 20 replies are null, the cached
        /// JSON and match stay as they were; otherwise the reply replaces supervJsonString and is
        /// parsed at once.
        /// </summary>
        private IEnumerator RefreshMatch()
        {
            string text = null;
            for (int i = 0; i < 20 && text == null; i++)
            {
                text = API.GetSupervMatch(Game.GetMachine());
                yield return new WaitForSeconds(0.5f);
            }
            if (text == null) yield break;
            supervJsonString = text;
            ReadMatchFile();
        }

        /// <summary>
        /// Parses supervJsonString and, when it targets this machine through a superv dealer,
        /// rebuilds m_match from scratch: match type and group pick the game type, rating cap and
        /// open/close modes, the player lists are built, and earlier legs found in "detail" are
        /// restored for resuming. An empty string or any exception leaves m_hasmatch false.
        /// </summary>
        public void ReadMatchFile()
        {
            string text = supervJsonString;
            if (text != null && text.Length > 0)
            {
                try
                {
                    JSONNode jsonobj = JSONNode.Parse(text);
                    if (jsonobj != null)
                    {
                        if (jsonobj["dealer"] != null && jsonobj["dealer"].Value != "superv") //不是从超V过来的，不要发超V
                        {
                            // A dealer other than superv also turns off IsSuperV in the game
                            // parameters and saves the settings, not just the current match.
                            m_hasmatch = false;
                            m_lparams.IsSuperV = false;
                            m_lparams.SaveSetting();
                            return;
                        }
                    }
                    // Acceptance is a substring test: the payload is taken when its mac text
                    // contains this machine's id anywhere.
                    if (jsonobj["mac"].Value.Contains(Game.GetMachine()))
                    {
                        if (jsonobj["dealer"].Value.Contains("superv"))
                        {
                            m_dealer = jsonobj["dealer"].Value;
                        }
                        else
                        {
                            m_hasmatch = false;
                            return;
                        }

                        //比较对战
                        if (m_hasmatch && m_match != null)
                        {
                            string str1;
                            string str2;
                            // Both strings join title, match type, group, mode and names. For
                            // teams the local side puts "&" between partners so it lines up with
                            // the JSON's own "A&B" names. Example: players A, B, C, D give
                            // "...A&BC&D" on both sides when name1 is "A&B" and name2 is "C&D".
                            if (m_match.IsTeam)
                            {
                                str1 = m_match.Title + m_match.m_MatchType + m_match.m_MatchGroup + m_match.m_MatchMode + m_match.m_players[0].GetNickName() + "&" + m_match.m_players[1].GetNickName() + m_match.m_players[2].GetNickName() + "&" + m_match.m_players[3].GetNickName();
                                str2 = jsonobj["title"].Value + jsonobj["match"].Value + jsonobj["match_group"].Value + jsonobj["team_or_ko"].Value + jsonobj["name1"].Value + jsonobj["name2"].Value;
                            }
                            else
                            {
                                str1 = m_match.Title + m_match.m_MatchType + m_match.m_MatchGroup + m_match.m_MatchMode + m_match.m_players[0].GetNickName() + m_match.m_players[1].GetNickName();
                                str2 = jsonobj["title"].Value + jsonobj["match"].Value + jsonobj["match_group"].Value + jsonobj["team_or_ko"].Value + jsonobj["name1"].Value + jsonobj["name2"].Value;
                            }
                            Debug.Log("[Compare]:\n" + str1 + "\n" + str2);
                            // While a match is being played a differing payload changes nothing
                            // here; otherwise any difference clears m_iswaitlogin.
                            if (m_isplaying)
                            {
                            }
                            else if (str1.CompareTo(str2) != 0)
                            {
                                m_iswaitlogin = false;
                            }
                        }
                        else
                        {
                            // With no current match to compare against, the wait flag is cleared.
                            if (m_match == null) Debug.Log("[SuperV]m_match == null");
                            if (!m_hasmatch) Debug.Log("[SuperV]m_hasmatch == false");
                            m_iswaitlogin = false;
                        }

                        //写入新的对战
                        if (m_iswaitlogin)
                        {
                            // The new match is built below whether or not this flag is set; the
                            // flag only affects this log line and the empty-payload branch further
                            // down.
                            Debug.Log("[SuperV] waiting login or in game");
                        }

                        // A fresh SuperVMatch replaces the old one, so ratings recorded through
                        // AddRatingRec on the previous object are dropped; they come back only
                        // from the detail legs restored below.
                        m_match = new SuperVMatch();
                        m_match.Title = jsonobj["title"].Value;
                        m_match.m_MatchType = jsonobj["match"].Value;
                        m_match.m_MatchGroup = jsonobj["match_group"].Value;
                        m_match.m_MatchTeam = jsonobj["team"].Value;
                        m_match.m_MatchMode = jsonobj["team_or_ko"].Value;
                        // The knockout level is kept only for mode "k" with a non-empty level;
                        // WriteMatchRes sends it back and GetTitleStr shows it.
                        if (jsonobj["team_or_ko"].Value.CompareTo("k") == 0 && jsonobj["level"] != null && !string.IsNullOrEmpty(jsonobj["level"].Value))
                        {
                            m_match.m_KnockoutLevel = jsonobj["level"].Value;
                        }
                        else
                        {
                            m_match.m_KnockoutLevel = string.Empty;
                        }
                        //N:open: O:closed,M:master,D:double,T:treble
                        m_match.m_openmode = "OIOO";
                        // Each known match type sets Legs to 3 and fixes IsTeam, and the group A,
                        // B or C picks the game type, open/close string and the rating cap used by
                        // JudgeScoreIsOverLimit. An unknown group leaves MatchType at its default
                        // value and m_maxrating at 0; an unknown match type also leaves Legs at 0
                        // and IsTeam false.
                        if (m_match.m_MatchType.CompareTo("Game01_Single") == 0)
                        {
                            if (m_match.m_MatchGroup.CompareTo("A") == 0)
                            {
                                m_match.MatchType = GameType.Game01_DOUBLE_6STARTER;
                                m_match.m_maxrating = 18.99f;
                            }
                            else if (m_match.m_MatchGroup.CompareTo("B") == 0)
                            {
                                m_match.MatchType = GameType.Game01_OPIN_OPIN;
                                m_match.m_maxrating = 13.99f;
                            }
                            else if (m_match.m_MatchGroup.CompareTo("C") == 0)
                            {
                                m_match.MatchType = GameType.Game01_OPIN_OPIN;
                                m_match.m_maxrating = 8.99f;
                            }
                            m_match.Legs = 3;
                            m_match.IsTeam = false;
                            m_match.m_openmode = "OIOO";
                        }
                        else if (m_match.m_MatchType.CompareTo("Medley_Single") == 0)
                        {
                            if (m_match.m_MatchGroup.CompareTo("A") == 0)
                            {
                                m_match.MatchType = GameType.Medley_DM;
                                m_match.m_openmode = "OIMO";
                                m_match.m_maxrating = 20.99f;
                            }
                            else if (m_match.m_MatchGroup.CompareTo("B") == 0)
                            {
                                m_match.MatchType = GameType.Medley_OO;
                                m_match.m_openmode = "OIOO";
                                m_match.m_maxrating = 15.99f;
                            }
                            else if (m_match.m_MatchGroup.CompareTo("C") == 0)
                            {
                                m_match.MatchType = GameType.Medley_AC;
                                m_match.m_openmode = "OIOO";
                                m_match.m_maxrating = 9.99f;
                            }
                            m_match.Legs = 3;
                            m_match.IsTeam = false;
                        }
                        else if (m_match.m_MatchType.CompareTo("Member_Single") == 0)
                        {
                            if (m_match.m_MatchGroup.CompareTo("A") == 0)
                            {
                                m_match.MatchType = GameType.Medley_DM;
                                m_match.m_openmode = "OIMO";
                                m_match.m_maxrating = 30.0f;
                            }
                            else if (m_match.m_MatchGroup.CompareTo("B") == 0)
                            {
                                m_match.MatchType = GameType.Medley_OO;
                                m_match.m_openmode = "OIOO";
                                m_match.m_maxrating = 15.99f;
                            }
                            else if (m_match.m_MatchGroup.CompareTo("C") == 0)
                            {
                                m_match.MatchType = GameType.Medley_OO;
                                m_match.m_openmode = "OIOO";
                                m_match.m_maxrating = 9.99f;
                            }
                            m_match.Legs = 3;
                            m_match.IsTeam = false;
                        }
                        else if (m_match.m_MatchType.CompareTo("Medley_Double") == 0)
                        {
                            // Medley_Double is the only type built as a team match with four
                            // players.
                            if (m_match.m_MatchGroup.CompareTo("A") == 0)
                            {
                                m_match.MatchType = GameType.Medley_DM;
                                m_match.m_openmode = "OIMO";
                                m_match.m_maxrating = 34.0f;
                            }
                            else if (m_match.m_MatchGroup.CompareTo("B") == 0)
                            {
                                m_match.MatchType = GameType.Medley_OO;
                                m_match.m_openmode = "OIOO";
                                m_match.m_maxrating = 25f;
                            }
                            else if (m_match.m_MatchGroup.CompareTo("C") == 0)
                            {
                                m_match.MatchType = GameType.Medley_OO;
                                m_match.m_openmode = "OIOO";
                                m_match.m_maxrating = 20f;
                            }
                            m_match.Legs = 3;
                            m_match.IsTeam = true;
                        }
                        // Character 0 of m_openmode sets the opening mode and character 2 the
                        // closing mode: D, M and T map to double, master and treble, and any other
                        // character maps to open. Example: "OIMO" gives m_OIopen = NOI_OPEN and
                        // m_OIclose = NOI_MASTER.
                        if (m_match.m_openmode.Length < 3)
                        {
                            m_match.m_OIopen = GameParams.NOI_OPEN;
                            m_match.m_OIclose = GameParams.NOI_OPEN;
                        }
                        else
                        {
                            char[] chArray = m_match.m_openmode.ToCharArray();
                            if (chArray[0] == 'D')
                            {
                                m_match.m_OIopen = GameParams.NOI_DOUBLE;
                            }
                            else if (chArray[0] == 'M')
                            {
                                m_match.m_OIopen = GameParams.NOI_MASTER;
                            }
                            else if (chArray[0] == 'T')
                            {
                                m_match.m_OIopen = GameParams.NOI_TRIBLE;
                            }
                            else
                            {
                                m_match.m_OIopen = GameParams.NOI_OPEN;
                            }

                            if (chArray[2] == 'D')
                            {
                                m_match.m_OIclose = GameParams.NOI_DOUBLE;
                            }
                            else if (chArray[2] == 'M')
                            {
                                m_match.m_OIclose = GameParams.NOI_MASTER;
                            }
                            else if (chArray[2] == 'T')
                            {
                                m_match.m_OIclose = GameParams.NOI_TRIBLE;
                            }
                            else
                            {
                                m_match.m_OIclose = GameParams.NOI_OPEN;
                            }
                        }
                        // Legs won by side 1 and side 2, filled in by WriteMatchRes.
                        m_match.m_playerwinlegs = new int[2];
                        if (m_match.IsTeam)
                        {
                            // card1 and card2 fall back to two empty cards when they are missing
                            // or have no "&". p1, name1, rating1, p2, name2 and rating2 must each
                            // split into at least two parts, or the indexing throws and the catch
                            // below leaves m_hasmatch false.
                            m_match.m_players = new SuperVPlayer[4];
                            string[] cards1;
                            if (jsonobj["card1"] != null && jsonobj["card1"].Value.Contains("&"))
                            {
                                cards1 = jsonobj["card1"].Value.Split('&');
                            }
                            else
                            {
                                cards1 = new string[] { string.Empty, string.Empty };
                            }
                            string[] cards2;
                            if (jsonobj["card2"] != null && jsonobj["card2"].Value.Contains("&"))
                            {
                                cards2 = jsonobj["card2"].Value.Split('&');
                            }
                            else
                            {
                                cards2 = new string[] { string.Empty, string.Empty };
                            }
                            string[] ids1 = jsonobj["p1"].Value.Split('&');
                            string[] names1 = jsonobj["name1"].Value.Split('&');
                            string[] rating1 = jsonobj["rating1"].Value.Split('&');
                            string[] ids2 = jsonobj["p2"].Value.Split('&');
                            string[] names2 = jsonobj["name2"].Value.Split('&');
                            string[] rating2 = jsonobj["rating2"].Value.Split('&');
                            m_match.m_players[0] = new SuperVPlayer(ids1[0], cards1[0], names1[0], rating1[0]);
                            m_match.m_players[1] = new SuperVPlayer(ids1[1], cards1[1], names1[1], rating1[1]);
                            m_match.m_players[2] = new SuperVPlayer(ids2[0], cards2[0], names2[0], rating2[0]);
                            m_match.m_players[3] = new SuperVPlayer(ids2[1], cards2[1], names2[1], rating2[1]);
                        }
                        else
                        {
                            m_match.IsTeam = false; //fix remote info mulfunction
                            m_match.m_players = new SuperVPlayer[2];
                            m_match.m_players[0] = new SuperVPlayer(jsonobj["p1"].Value, jsonobj["card1"].Value, jsonobj["name1"].Value, jsonobj["rating1"].Value);
                            m_match.m_players[1] = new SuperVPlayer(jsonobj["p2"].Value, jsonobj["card2"].Value, jsonobj["name2"].Value, jsonobj["rating2"].Value);
                        }

                        // All slots are null until filled below; m_hasmatch is set before the
                        // detail is read, but an exception while reading it still clears the flag
                        // in the catch.
                        m_LegDetails = new string[m_match.Legs];
                        m_hasmatch = true;

                        // Only a detail longer than 20 characters is treated as a saved match in
                        // progress; a currentleg that int.Parse rejects throws into the catch.
                        if (jsonobj["detail"] != null && !string.IsNullOrEmpty(jsonobj["detail"].Value) && jsonobj["detail"].Value.Length > 20)
                        {
                            JSONNode json = JSON.Parse(jsonobj["detail"].Value, null);
                            int currentleg = int.Parse((string)json["currentleg"]);
                            // Resume happens only when 0 < currentleg < Legs. For Legs = 3,
                            // currentleg must be 1 or 2. A finished or empty match does not
                            // resume, and play starts at leg 0 without exchange.
                            m_preexchanged = false;
                            m_preroud = 0;
                            if ((currentleg > 0) && (currentleg < m_match.Legs))
                            {
                                if (json["isexchange"].AsBool)
                                {
                                    m_preexchanged = true;
                                }
                                else
                                {
                                    m_preexchanged = false;
                                }

                                // Each saved leg goes to slot legnum-1, and legs numbered outside
                                // 1..currentleg are skipped. Example: currentleg 2 with legs
                                // numbered 1, 2 and 3 fills slots 0 and 1 only.
                                for (int i = 0; i < json["legs"].AsArray.Count; i++)
                                {
                                    if (json["legs"].AsArray[i]["legnum"].AsInt > 0 && json["legs"].AsArray[i]["legnum"].AsInt <= currentleg)
                                    {
                                        var temp = json["legs"].AsArray[i] as JSONClass;
                                        m_LegDetails[json["legs"].AsArray[i]["legnum"].AsInt - 1] = temp.ToString();
                                    }
                                }

                                m_preroud = currentleg;
                                // Ratings of the restored legs are replayed into each player's
                                // history in leg order, stopping at the first null slot or one
                                // shorter than 5 characters, so GetRatingArr matches the legs
                                // already played. Example: two restored legs give each player two
                                // entries.
                                for (int i = 0; i < m_preroud; i++)
                                {
                                    if (m_LegDetails[i] != null && m_LegDetails[i].Length >= 5)
                                    {
                                        var obj = JSON.Parse(m_LegDetails[i], null) as JSONClass;
                                        if (obj != null)
                                        {
                                            if (m_match.IsTeam)
                                            {
                                                m_match.m_players[0].AddRatingRec((string)obj["rating1"]);
                                                m_match.m_players[1].AddRatingRec((string)obj["rating2"]);
                                                m_match.m_players[2].AddRatingRec((string)obj["rating3"]);
                                                m_match.m_players[3].AddRatingRec((string)obj["rating4"]);
                                            }
                                            else
                                            {
                                                m_match.m_players[0].AddRatingRec((string)obj["rating1"]);
                                                m_match.m_players[1].AddRatingRec((string)obj["rating2"]);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        break;
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Without a usable detail every slot becomes an empty string instead
                            // of null.
                            for (int i = 0; i < m_LegDetails.Length; i++)
                            {
                                m_LegDetails[i] = string.Empty;
                            }
                            m_preexchanged = false;
                            m_preroud = 0;
                        }
                    }
                    else if (string.IsNullOrEmpty(jsonobj["mac"].Value) || string.IsNullOrEmpty(jsonobj["dealer"].Value))
                    {
                        // Reached when the payload does not name this machine and its mac or
                        // dealer is empty; a non-empty mac without this machine together with a
                        // non-empty dealer changes no state at all. While waiting for login, the
                        // game returns to the menu.
                        if (m_iswaitlogin)
                        {
                            m_iswaitlogin = false;
                            Game.LoadLevel(SceneMenu.Menu);
                        }
                        m_hasmatch = false;
                        return;
                    }
                }
                catch (Exception e)
                {
                    // something went wrong
                    m_hasmatch = false;
                    // Exceptions from int.Parse or from split arrays that are too short land here,
                    // and by then m_match may already hold the new, partly filled object.
                    Log.Show("[superv err]" + e);
                }
            }
            else
            {
                // A null or empty cache means there is no match.
                m_hasmatch = false;
            }
        }

        public void StartSuperVMatch()
        {
            // Marks a match in progress, so ReadMatchFile stops clearing m_iswaitlogin when a
            // fetched match differs.
            m_isplaying = true;
        }

        public void EndSuperVMatch()
        {
            // Clears the in-progress flag; the next differing fetch clears m_iswaitlogin again.
            m_isplaying = false;
        }

        /// <summary>
        /// Returns true as soon as any named player's average rating score reaches the match cap;
        /// the names come from the result JSON, so each player of a side is checked on their own,
        /// and each name must resolve through Game.GetPlayerByName.
        /// </summary>
        private bool CheckPlayerOverLimit(string[] names)
        {
            foreach (var item in names)
            {
                var player = Game.GetPlayerByName(item);
                float score = FinalTotalScoreView.GetAverageRatingScore(player.playerRoundScore);
                if (GetMatch().JudgeScoreIsOverLimit(score))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Builds and uploads a result: r1 and r2 are the legs won by each side, leg is the 1-based
        /// leg just played, ratings holds one rating string per player in player order, and isfinal
        /// marks the match result. winner is stored with the leg and becomes "win" on an abort, and
        /// r1 = r2 = 0 is treated as an abort.
        /// </summary>
        public void WriteMatchRes(int r1, int r2, int leg, int winner, bool isexchange, string[] ratings, bool isfinal)
        {
            // The leg wins are stored on the match before being copied into score1 and score2.
            m_match.m_playerwinlegs[0] = r1;
            m_match.m_playerwinlegs[1] = r2;

            JSONClass jsonobj = new JSONClass();
            jsonobj.Add("mac", Game.GetMachine());
            jsonobj.Add("dealer", m_dealer);
            jsonobj.Add("title", m_match.Title);
            jsonobj.Add("match", m_match.m_MatchType);
            jsonobj.Add("score1", m_match.m_playerwinlegs[0].ToString());
            jsonobj.Add("score2", m_match.m_playerwinlegs[1].ToString());
            jsonobj.Add("match_group", m_match.m_MatchGroup);
            jsonobj.Add("team", m_match.m_MatchTeam);
            // level is sent only for knockout matches that carried one.
            if (m_match.m_KnockoutLevel.Length > 0)
            {
                jsonobj.Add("level", m_match.m_KnockoutLevel);
            }
            jsonobj.Add("team_or_ko", m_match.m_MatchMode);

            if (m_match.IsTeam)
            {
                // This leg's ratings are added to each player's history first, so each rating
                // field averages every recorded leg including this one, and team values are joined
                // by "&" in the same order as the names. Example: a history of "12&14" is averaged
                // by GetAverageRating and then turned into a score by GetRatingScore.
                m_match.m_players[0].AddRatingRec(ratings[0]);
                m_match.m_players[1].AddRatingRec(ratings[1]);
                m_match.m_players[2].AddRatingRec(ratings[2]);
                m_match.m_players[3].AddRatingRec(ratings[3]);

                jsonobj.Add("isteam", "1");
                jsonobj.Add("p1", m_match.m_players[0].GetID() + "&" + m_match.m_players[1].GetID());
                jsonobj.Add("card1", m_match.m_players[0].GetCardNum() + "&" + m_match.m_players[1].GetCardNum());
                jsonobj.Add("name1", m_match.m_players[0].GetNickName() + "&" + m_match.m_players[1].GetNickName());
                jsonobj.Add("rating1", m_rankdata.GetRatingScore(m_rankdata.GetAverageRating(m_match.m_players[0].GetRatingArr())).ToString()
                    + "&" + m_rankdata.GetRatingScore(m_rankdata.GetAverageRating(m_match.m_players[1].GetRatingArr())).ToString());
                jsonobj.Add("p2", m_match.m_players[2].GetID() + "&" + m_match.m_players[3].GetID());
                jsonobj.Add("card2", m_match.m_players[2].GetCardNum() + "&" + m_match.m_players[3].GetCardNum());
                jsonobj.Add("name2", m_match.m_players[2].GetNickName() + "&" + m_match.m_players[3].GetNickName());
                jsonobj.Add("rating2", m_rankdata.GetRatingScore(m_rankdata.GetAverageRating(m_match.m_players[2].GetRatingArr())).ToString()
                   + "&" + m_rankdata.GetRatingScore(m_rankdata.GetAverageRating(m_match.m_players[3].GetRatingArr())).ToString());
            }
            else
            {
                m_match.m_players[0].AddRatingRec(ratings[0]);
                m_match.m_players[1].AddRatingRec(ratings[1]);

                jsonobj.Add("isteam", "0");
                jsonobj.Add("p1", m_match.m_players[0].GetID());
                jsonobj.Add("card1", m_match.m_players[0].GetCardNum());
                jsonobj.Add("name1", m_match.m_players[0].GetNickName());
                jsonobj.Add("p2", m_match.m_players[1].GetID());
                jsonobj.Add("card2", m_match.m_players[1].GetCardNum());
                jsonobj.Add("name2", m_match.m_players[1].GetNickName());
                jsonobj.Add("rating1", m_rankdata.GetRatingScore(m_rankdata.GetAverageRating(m_match.m_players[0].GetRatingArr())).ToString());
                jsonobj.Add("rating2", m_rankdata.GetRatingScore(m_rankdata.GetAverageRating(m_match.m_players[1].GetRatingArr())).ToString());
            }
            if (isfinal)
            {
                // An aborted final keeps the caller's winner as win and sets every rating to -1,
                // using the same one-part or two-part shape as the names.
                if (r1 == 0 && r2 == 0) // Abort!!!!!
                {
                    jsonobj.Add("win", winner.ToString());
                    if (m_match.IsTeam)
                    {
                        jsonobj["rating1"].Value = "-1&-1";
                        jsonobj["rating2"].Value = "-1&-1";
                    }
                    else
                    {
                        jsonobj["rating1"].Value = "-1";
                        jsonobj["rating2"].Value = "-1";
                    }
                }
                else
                {
                    // Otherwise the side with more legs wins, and a tie goes to side 2. Example:
                    // r1 = 2, r2 = 1 gives win 1.
                    if (r1 > r2)
                    {
                        jsonobj.Add("win", "1");
                    }
                    else
                    {
                        jsonobj.Add("win", "2");
                    }

                    // In knockout singles whose level is not 1 or 2, a side whose player reaches
                    // the rating cap loses: only side 1 over gives 2, only side 2 over gives 1,
                    // both over gives -2, and neither over keeps the leg-count result.
                    if (GetMatch().NeedJudgeOverLimit())
                    {
                        bool[] checkoverlimit = new bool[2];
                        string[] account1 = jsonobj["name1"].Value.Split('&');
                        string[] account2 = jsonobj["name2"].Value.Split('&');

                        checkoverlimit[0] = CheckPlayerOverLimit(account1);
                        checkoverlimit[1] = CheckPlayerOverLimit(account2);

                        if (checkoverlimit[0] && checkoverlimit[1])
                        {
                            jsonobj["win"] = "-2";
                        }
                        if (!checkoverlimit[0] && checkoverlimit[1])
                        {
                            jsonobj["win"] = "1";
                        }
                        if (checkoverlimit[0] && !checkoverlimit[1])
                        {
                            jsonobj["win"] = "2";
                        }
                    }
                }

            }
            else
            {
                // A result that is not final sends win 0.
                jsonobj.Add("win", "0");
            }

            // An abort skips the leg detail entirely, so no detail field is sent.
            if (r1 == 0 && r2 == 0)
            {
                //abort
            }
            else
            {
                // This leg is saved first so that the detail lists legs 1..leg, never more than
                // Legs. Example: leg = 2 sends slots 0 and 1 with currentleg 2 and the exchange
                // flag, and ReadMatchFile reads that back to resume at leg 2.
                SaveLegDetail(leg, winner, ratings);
                JSONClass detail = new JSONClass();
                detail.Add("currentleg", leg.ToString());
                detail.Add("isexchange", isexchange ? "true" : "false");
                JSONArray array = new JSONArray();
                for (int i = 0; i < leg; i++)
                {
                    if (i < m_match.Legs)
                    {
                        // Each slot is parsed back into a JSON node so the legs nest as objects
                        // rather than as quoted strings.
                        array.Add(string.Empty, JSON.Parse(m_LegDetails[i], null));
                    }
                }
                detail.Add("legs", array);
                jsonobj.Add("detail", detail.ToString());
            }
            Debug.Log("[SuperV Res JSON] " + jsonobj.ToString());

            // The result string is also kept in the field after the upload is started.
            supervJsonResultString = jsonobj.ToString(); //保存结果


            // An abort upload also asks for the 10 s refresh period once its upload ends.
            if ((r1 + r2) == 0)
            {
                StartCoroutine(UploadRes(jsonobj.ToString(), true));//强制上传一次
            }
            else
            {
                StartCoroutine(UploadRes(jsonobj.ToString()));
            }
        }
        /// <summary>
        /// Waits one frame, then calls API.UploadSupervMatchResult up to 20 times, one second
        /// apart, until it returns a reply. Any reply ends the loop, and a reply whose info is not
        /// "success" shows a popup. After the first reply or after 20 null replies, needrefresh
        /// switches to the short period through SetRefreshTime(0), which has no effect while the 45
        /// s end-of-match period is set.
        /// </summary>
        private IEnumerator UploadRes(string resstr, bool needrefresh = false)
        {

            yield return null;
            int counter = 0;
            string text;
            for (counter = 0; counter < 20; counter++)
            {
                text = API.UploadSupervMatchResult(Game.GetMachine(), resstr);
                if (text != null)
                {
                    Debug.Log("[upload superV res ]" + text);
                    JSONNode js = JSON.Parse(text, null);
                    if (js != null && js["info"].Value != null && js["info"].Value.CompareTo("success") == 0)
                    {
                        /* upload matchres success */
                    }
                    else
                    {
                        PopupSystem.DisplayHintMessage("SuperV result upload fail!", null);
                    }
                    if (needrefresh)
                    {
                        SetRefreshTime(0);
                    }
                    yield break;
                }
                yield return new WaitForSeconds(1.0f);
            }
            if (needrefresh)
            {
                SetRefreshTime(0);
            }
        }

        #region get&set
        public bool HasMatch()
        {
            return m_hasmatch;
        }


        /// <summary>
        /// Builds a label from match type, group and mode, or returns an empty string before any
        /// match exists. Example: Medley_Single, group B, mode t and team 3 give "Medley_Single
        /// Group B Team  3", with two spaces before the team; any mode other than t is labeled
        /// KnockOut and followed by the level.
        /// </summary>
        public string GetTitleStr()
        {
            string str = string.Empty;
            if (m_match != null)
            {
                str = str + m_match.m_MatchType;
                str = str + " Group ";
                str = str + m_match.m_MatchGroup;
                str = str + " ";
                if (m_match.m_MatchMode.CompareTo("t") == 0)
                {
                    str = str + "Team ";
                    str = str + " ";
                    str = str + m_match.m_MatchTeam;
                }
                else
                {
                    str = str + "KnockOut ";
                    str = str + " ";
                    str = str + m_match.m_KnockoutLevel;
                }
            }
            return str;
        }
        /// <summary>
        /// Null until the first accepted payload; the last match stays available after the
        /// end-of-match refresh mode clears m_hasmatch.
        /// </summary>
        public SuperVMatch GetMatch()
        {
            return m_match;
        }
        #endregion

        /// <summary>
        /// Writes one leg as a JSON object string into slot legnum-1, with rating1..ratingN in the
        /// order of ratings. legnum is 1-based: values above the slot count are ignored, and values
        /// below 1 fall outside the array. Example: legnum 2, winner 1 and ratings {"12", "9"}
        /// store {"legnum":"2","winner":"1","rating1":"12","rating2":"9"} in slot 1.
        /// </summary>
        public void SaveLegDetail(int legnum, int winner, string[] ratings)
        {
            if (legnum < m_LegDetails.Length + 1)
            {
                string json = "{\"legnum\":\"" + legnum.ToString() + "\",\"winner\":\"" + winner.ToString() + "\",";
                for (int i = 0; i < ratings.Length; i++)
                {
                    json += "\"rating" + (i + 1).ToString() + "\":\"" + ratings[i] + "\"";
                    if (i < ratings.Length - 1)
                        json += ",";
                }

                json += "}";
                m_LegDetails[legnum - 1] = json;
                Debug.Log("[SaveLegDetail] num:" + legnum.ToString() + " str: " + json);
            }
        }

        /// <summary>
        /// Number of legs already played according to the last parsed detail, 0 when not resuming.
        /// </summary>
        public int GetPreLeg()
        {
            return m_preroud;
        }

        /// <summary>
        /// Exchange state of the resumed match; false when not resuming.
        /// </summary>
        public bool GetPreExchange()
        {
            return m_preexchanged;
        }

        /// <summary>
        /// Returns the array itself, not a copy, so SaveLegDetail writes show through to a caller
        /// holding it until ReadMatchFile allocates a new one.
        /// </summary>
        public string[] GetPreLegsDetail()
        {
            return m_LegDetails;
        }
    }

}
