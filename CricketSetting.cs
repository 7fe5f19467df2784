/*
 * Drives a per-player handicap panel for the cricket game. KeyNext and KeyPrev move a cursor over
 * the players' handicap slots, and KeyModify or onButtonHandicap toggles that player's handicap
 * between cleared and an auto-computed value. SetHandicapManually adds zone marks for the player
 * under the cursor. Handicap data live in the cricketSystem player's additional slots: 0–5 hold
 * per-zone marks, 8 holds the total marks and 9 holds the score. Changes end in ReFresh, which
 * redraws highlights and counts and then calls ZoneScoreReFresh.
 */
using UnityEngine;
using UnityEngine.UI;

public class CricketSetting : MonoBehaviour
{
    private static int MAX_HANDICAPMARK = 14;	//ハンデ最大
    /// <summary>
    /// Settings per player; the cursor spans m_playernum * SETTINGNUM slots, so with 1 the cursor
    /// is simply the player index.
    /// </summary>
    private static int SETTINGNUM = 1;
    private static int SET_HANDICAP=0;

    /// <summary>
    /// Flat index equal to player * SETTINGNUM + setting.
    /// </summary>
    private int m_cursor;
    private int m_settingnum;
    /// <summary>
    /// Team mode always uses 4 so the cursor can reach all four rows.
    /// </summary>
    private int m_playernum;
    public Sprite m_Spritebtn_ON;
    public Sprite m_Spritebtn_OFF;
    public GameObject m_gameobj;
    public Transform[] m_playersTransform;
    void Start()
    {
        m_cursor = 0;
        if (Game.IsTeam)
        {
            m_playernum = 4;
        }
        else
        {
            m_playernum = Game.MaxPlayer;
        }
    }
    void OnEnable()
    {
        ReFresh();
    }
    // Update is called once per frame
    void Update()
    {

    }
    public void KeyNext()
    {
        m_cursor++;
        // Wraps past the last slot, e.g. with 4 players the cursor goes from 3 back to 0.
        if (m_cursor > m_playernum * SETTINGNUM-1)
        {
            m_cursor = 0;
        }
        ReFresh();
    }
    public void KeyPrev()
    {
        m_cursor--;
        if (m_cursor < 0)
        {
            m_cursor = m_playernum * SETTINGNUM-1;
        }
        ReFresh();
    }
    public void KeyModify()
    {
        // Splits the flat cursor into the player row and the setting within that row.
        int player_loc = m_cursor / SETTINGNUM;
        int num_loc = m_cursor % SETTINGNUM;
        if (num_loc== SET_HANDICAP)
        {
            onButtonHandicap(player_loc);
        }
    }
    private void ReFresh()
    {
        int player_loc= m_cursor / SETTINGNUM;
        int num_loc = m_cursor % SETTINGNUM;
        // Lights only the selected setting button; child j + 1 of a player row holds the Image for
        // setting j.
        for (int i = 0; i < Game.MaxPlayer; i++)
        {
            for (int j = 0; j < SETTINGNUM; j++)
            {
                if (player_loc == i && num_loc == j)
                {
                    m_playersTransform[i].GetChild(j + 1).GetComponent<Image>().sprite = m_Spritebtn_ON;
                }
                else
                {
                    m_playersTransform[i].GetChild(j + 1).GetComponent<Image>().sprite = m_Spritebtn_OFF;
                }
            }
        }
        // Four rows are assumed here; rows beyond MaxPlayer are hidden, and the visible ones show
        // the total marks from slot 8.
        for (int i = 0; i < 4; i++)
        {
            if (i < Game.MaxPlayer)
            {
                m_playersTransform[i].gameObject.SetActive(true);
                m_playersTransform[i].GetChild(1).GetChild(0).GetComponent<Text>().text = m_gameobj.GetComponent<cricketSystem>().player[i].getAdditional(8).ToString();
            }
            else
            {
                m_playersTransform[i].gameObject.SetActive(false);
            }
        }

        // In team mode rows 2 and 3 mirror players 0 and 1, so a partner row shows the same count.
        if (Game.IsTeam)
        {
            m_playersTransform[0].gameObject.SetActive(true);
            m_playersTransform[1].gameObject.SetActive(true);
            m_playersTransform[2].gameObject.SetActive(true);
            m_playersTransform[3].gameObject.SetActive(true);
            m_playersTransform[0].GetChild(1).GetChild(0).GetComponent<Text>().text = m_gameobj.GetComponent<cricketSystem>().player[0].getAdditional(8).ToString();
            m_playersTransform[1].GetChild(1).GetChild(0).GetComponent<Text>().text = m_gameobj.GetComponent<cricketSystem>().player[1].getAdditional(8).ToString();
            m_playersTransform[2].GetChild(1).GetChild(0).GetComponent<Text>().text = m_gameobj.GetComponent<cricketSystem>().player[0].getAdditional(8).ToString();
            m_playersTransform[3].GetChild(1).GetChild(0).GetComponent<Text>().text = m_gameobj.GetComponent<cricketSystem>().player[1].getAdditional(8).ToString();
        }
        m_gameobj.GetComponent<cricketSystem>().ZoneScoreReFresh();
    }
    public void onButtonHandicap(int loc)
    {
        onButtonHandicap(loc,false);
    }
    public void onButtonHandicap(int loc,bool isAuto)
    {
        if (Game.IsTeam)
        {
            // Folds team rows 2 and 3 onto players 0 and 1, whose data the partner rows display.
            loc = loc % 2;
        }
        m_cursor = SETTINGNUM * loc + SET_HANDICAP;
        int j = 0;
        // A total of zero means no handicap yet, so an auto handicap is applied only when its
        // score is positive; otherwise the existing handicap is cleared.
        if (m_gameobj.GetComponent<cricketSystem>().player[loc].getAdditional(8) == 0)
        {
            if (m_gameobj.GetComponent<cricketSystem>().GetAutoHandicapScore(loc) > 0)
            {
                NewAutoHand(loc, isAuto);
                // When GamePK.IsChanged is set, the flag goes to the opposing index: the partner
                // (0↔1, 2↔3) in team mode, otherwise loc + MaxPlayer / 2, e.g. with 4 players loc
                // 1 marks index 3.
                if (GamePK.IsChanged)
                {
                    if (isAuto == false)
                    {
                        if (Game.IsTeam == true)
                        {
                            int id = 0;

                            if (loc == 0)
                            {
                                id = 1;
                            }
                            else if (loc == 1)
                            {
                                id = 0;
                            }
                            else if (loc == 2)
                            {
                                id = 3;
                            }
                            else if (loc == 3)
                            {
                                id = 2;
                            }
                            Game.isAutoHandicapScore[id] = true;
                        }
                        else
                        {
                            Game.isAutoHandicapScore[(loc + Game.MaxPlayer / 2) % Game.MaxPlayer] = true;
                        }
                    }
                }
                else
                {
                    // Only manual presses record the flag; auto calls leave it unchanged.
                    if (isAuto == false)
                    {
                        Game.isAutoHandicapScore[loc] = true;
                    }
                }
            }
        }
        else
        {
            // Clears slots 0–9, which covers the zone marks, the total in 8 and the score in 9.
            for (j = 0; j < 10; j++)
            {
                m_gameobj.GetComponent<cricketSystem>().player[loc].setAdditional(j, 0);
            }
            if (GamePK.IsChanged)
            {
                // Uses the same opposing-index rule as above, with loc ^ 1 as the team partner.
                Game.isAutoHandicapScore[Game.IsTeam ? loc ^ 1 : (loc + Game.MaxPlayer / 2) % Game.MaxPlayer] = false;
            }
            else
            {
                Game.isAutoHandicapScore[loc] = false;
            }
        }
        ReFresh();
    }
    private void NewAutoHand(int loc, bool isAuto)
    {
        // Spreads jj marks: the first 8 go round-robin to zones 2–5 at 8 points each, and each
        // later mark adds 24. For jj = 10, zones 2–5 get 2 each and the score is 8*8 + 2*24 = 112.
        int jj = m_gameobj.GetComponent<cricketSystem>().GetAutoHandicapScore(loc);
        m_gameobj.GetComponent<cricketSystem>().player[loc].setAdditional(8, jj);
        int[] mark = new int[6]{ 0, 0, 0, 0, 0, 0 };
        int inscore = 0;
        int j = 2;
        for (int i = 0; i < jj;i++)
        {
            if (i > 7)
            {
                inscore = inscore + 24;
            }
            else
            {
                mark[j]++;
                j++;
                if (j > 5)
                {
                    j = 2;
                }
                inscore = inscore + 8;
            }
        }
        for(int i=0;i<6;i++)
        {
            m_gameobj.GetComponent<cricketSystem>().player[loc].setAdditional(i, mark[i]);
        }
        m_gameobj.GetComponent<cricketSystem>().player[loc].setAdditional(9, inscore);
    }
    public void SetHandicapManually(int zone,int times)
    {
        // Acts on the player under the cursor, folded to player 0 or 1 in team mode.
        int player_loc = m_cursor / SETTINGNUM;
        if (Game.IsTeam)
        {
            player_loc = player_loc % 2;
        }
        int num_loc = m_cursor % SETTINGNUM;
        if(num_loc!=SET_HANDICAP)
        {
            return;
        }
        int get_score, up;
        int mark,scores;
        // A negative zone slot means the zone has none, so nothing changes and no refresh happens.
        int loc = m_gameobj.GetComponent<cricketSystem>().GetZoneLoc(zone);
        if (loc > -1)
        {
            if (times == 4)
            {
                times = 1;//ブル+
            }
            get_score = 0;
            mark = m_gameobj.GetComponent<cricketSystem>().player[player_loc].getAdditional(8);
            scores = m_gameobj.GetComponent<cricketSystem>().player[player_loc].getAdditional(9);

            // Clamps to the mark cap, e.g. 12 marks plus 3 becomes a gain of 2.
            if (mark + times > MAX_HANDICAPMARK)
            {
                times = MAX_HANDICAPMARK - mark;
            }
            up = m_gameobj.GetComponent<cricketSystem>().player[player_loc].getAdditional(loc);

            up = up + times;
            mark = mark + times;
            // A zone slot holds at most 2 marks, and any excess becomes scoring hits worth 24
            // each.
            if (up > 2)
            {
                get_score = up - 2;
                up = 2;
            }
            m_gameobj.GetComponent<cricketSystem>().player[player_loc].setAdditional(loc, up);
            m_gameobj.GetComponent<cricketSystem>().player[player_loc].setAdditional(8, mark);
            if (times > 0)
            {

                if (get_score > 0)
                {
                    scores += (24 * get_score);
                }
                // Non-scoring marks are worth 8. For example, if the zone had 1 mark and 3 are
                // added, the slot stays at 2 and the score grows by 48 + 8 = 56.
                scores += (8 * (times - get_score));
                m_gameobj.GetComponent<cricketSystem>().player[player_loc].setAdditional(9, scores);
            }
            ReFresh();
        }
    }
}
