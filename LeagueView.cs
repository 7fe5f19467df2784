/*
 * Fills the league match header UI from LeagueSystem.DATA and from values passed in by callers:
 * the title, the game name, the set score, the two team panels and the players taking part in the
 * current game. A team panel gets a name, an optional shop label, a member list with ratings read
 * from each member's JSON rating, and an icon. The icon is applied later by a coroutine, once
 * LeagueSystem reports the team textures as downloaded. The fight-member Text components also act
 * as storage: SetContestants writes a name and team color into them, and GetFingthPlayerName and
 * GetFingthPlayerColor read those back. Index 0 is team 1 and index 1 is team 2 throughout.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using I2.Loc;
using I2.Loc.SimpleJSON;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 聯賽視圖
/// </summary>
public class LeagueView : MonoBehaviour
{
    /// <summary>
    /// 聯賽名稱
    /// </summary>
    [SerializeField]
    Text titleText;

    /// <summary>
    /// 遊戲名稱
    /// </summary>
    [SerializeField]
    Text gameNameText;

    /// <summary>
    /// 兩隊比賽成員
    /// </summary>
    [Serializable]
    class LeagueView_TeamFightMember
    {
        /// <summary>
        /// 成員
        /// </summary>
        public Text[] players;

        /// <summary>
        /// 名稱
        /// </summary>
        [HideInInspector]
        public string name = string.Empty;
    }


    /// <summary>
    /// 兩隊資訊
    /// </summary>
    [Serializable]
    class LeagueView_TeamInformation
    {
        /// <summary>
        /// 隊伍名稱
        /// </summary>
        [HideInInspector]
        public string name;

        /// <summary>
        /// 隊伍酒吧
        /// </summary>
        public Text shop;

        /// <summary>
        /// 隊伍名稱
        /// </summary>
        public Text teamName;

        /// <summary>
        /// 隊伍圖示
        /// </summary>
        public RawImage teamIcon;

        /// <summary>
        /// 隊伍成員
        /// </summary>
        public Text[] teamMemberName;
    }

    /// <summary>
    /// 兩隊選手
    /// </summary>
    [SerializeField]
    LeagueView_TeamFightMember[] teamFightmember;

    /// <summary>
    /// 兩隊資訊
    /// </summary>
    [SerializeField]
    LeagueView_TeamInformation[] teamInformation;

    /// <summary>
    /// 比分
    /// </summary>
    [SerializeField]
    Text[] TeamScore;

    [SerializeField]
    private void Start()
    {
    }

    private void Update()
    {
    }

    /// <summary>
    /// 設定聯賽名稱
    /// </summary>
    /// <param name="p_leagueTitle">聯賽名稱</param>
    public void SetLeagueTitle(string p_leagueTitle)
    {
        print("設定聯賽名稱");
        titleText.text = p_leagueTitle;
    }

    /// <summary>
    /// 設定遊戲名稱
    /// </summary>
    /// <param name="p_GameName">遊戲名稱</param>
    public void SetGameName(string p_GameName)
    {
        print("設定遊戲名稱");
        gameNameText.text = p_GameName;
    }
    
    /// <summary>
    /// 清空參賽玩家
    /// </summary>
    public void ClearJoindPlayer()
    {
        print("清空參賽玩家");
        // Clears exactly two slots in each of the two teams, so each teamFightmember entry must
        // hold at least two player Texts.
        for(int j = 0; j<2; ++j)
        {
            for (int i = 0; i < 2; ++i)
            {
                teamFightmember[j].players[i].gameObject.SetActive(false);
                teamFightmember[j].players[i].text = string.Empty;
            }
        }
    }

    /// <summary>
    /// 參賽玩家初始化
    /// </summary>
    public void JoinPlayerInit()
    {
        print("清空參賽玩家");
        for (int j = 0; j < 2; ++j)
        {
            // The bound comes from team1 of the current match (match_detail indexed by
            // nowGameCount) and is used for both teams, so each side needs that many player Texts
            // and team2 needs that many members. Slots are shown in a neutral grey, distinct from
            // the team colors that SetContestants applies.
            for (int i = 0, iMax = LeagueSystem.DATA.match_detail[LeagueSystem.DATA.nowGameCount].team1.Length; i < iMax; ++i)
            {
                string joinPlayerTxt = GetJoinPlayerText(j, i);
                teamFightmember[j].players[i].gameObject.SetActive(true);
                teamFightmember[j].players[i].text = joinPlayerTxt;
                teamFightmember[j].players[i].color = new Color32(208, 208, 208, 255);
            }
        }
    }

    /// <summary>
    /// 取得參賽玩家文字
    /// </summary>
    /// <param name="p_team">隊伍</param>
    /// <param name="p_number">成員</param>
    /// <returns></returns>
    private string GetJoinPlayerText(int p_team, int p_number)
    {
        string result = string.Empty;
        if (p_team == 0)
        {
            // A member with a null or empty name shows the localized League_LoginCard text;
            // otherwise the member's name is used. The team2 branch below works the same way.
            if (string.IsNullOrEmpty(LeagueSystem.DATA.match_detail[LeagueSystem.DATA.nowGameCount].team1[p_number].name))
            {
                result = ScriptLocalization.Get("League_LoginCard");
            }
            else
            {
                result = LeagueSystem.DATA.match_detail[LeagueSystem.DATA.nowGameCount].team1[p_number].name;
            }
        }
        else
        {
            if (string.IsNullOrEmpty(LeagueSystem.DATA.match_detail[LeagueSystem.DATA.nowGameCount].team2[p_number].name))
            {
                result = ScriptLocalization.Get("League_LoginCard");
            }
            else
            {
                result = LeagueSystem.DATA.match_detail[LeagueSystem.DATA.nowGameCount].team2[p_number].name;
            }
        }
        return result;
    }

    /// <summary>
    /// 清空隊伍分數
    /// </summary>
    public void ClearTeamScore()
    {
        print("清空隊伍分數");
        // Both labels go back to the text "0" until SetTotalSetScore writes real values.
        TeamScore[0].text = "0";
        TeamScore[1].text = "0";
    }

    /// <summary>
    /// 設定比賽人員
    /// </summary>
    /// <param name="p_team">隊伍</param>
    /// <param name="p_playerNumber">玩家編號(隊伍編號)</param>
    /// <param name="p_playerName">玩家姓名</param>
    public void SetContestants(int p_team, int p_playerNumber, string p_playerName)
    {
        print("玩家 : " + p_playerName + "  加入隊伍 : " + p_team);
        teamFightmember[p_team].players[p_playerNumber].gameObject.SetActive(true);
        Color playerColor = new Color();
        // Team 0 gets a pale yellow tint and any other team value gets a pink one.
        // GetFingthPlayerColor later returns this color, so callers can tell which side a slot was
        // filled for.
        if (p_team == 0)
        {
            playerColor = new Color32(232, 234, 155, 255);
        }
        else
        {
            playerColor = new Color32(253, 145, 170, 255);
        }
        teamFightmember[p_team].players[p_playerNumber].color = playerColor;
        teamFightmember[p_team].players[p_playerNumber].text = p_playerName;
    }

    /// <summary>
    /// 設定比數
    /// </summary>
    /// <param name="p_team1Score">隊伍1比數</param>
    /// <param name="p_team2Score">隊伍2比數</param>
    public void SetTotalSetScore(int p_team1Score, int p_team2Score)
    {
        print("設定比分");
        TeamScore[0].text = p_team1Score.ToString();
        TeamScore[1].text = p_team2Score.ToString();
    }

    /// <summary>
    /// 設定隊伍資訊
    /// </summary>
    /// <param name="p_teamNumber">隊伍編號</param>
    /// <param name="p_teamData">隊伍資料</param>
    /// <param name="p_joinContestants">參賽成員</param>
    public void SetTeamInformation(int p_teamNumber, LeagueSystem.LeagueTeamData p_teamData, LeagueSystem.LeagueMember[] p_joinContestants = null)
    {
        print("設定 隊伍" + (p_teamNumber + 1) + " 資訊");
        SetTeamName(p_teamNumber, p_teamData.name);
        SetTeamShop(p_teamNumber,p_teamData.shop);
        // When the caller passes the members actually playing, as the end screen does with the
        // current match's team lists, those are listed instead of the team's full roster.
        if (p_joinContestants == null)
        {
            SetTeamMembersName(p_teamNumber, p_teamData.member);
        }
        else
        {
            SetTeamMembersName(p_teamNumber, p_joinContestants);
        }
        // Each call starts its own coroutine, and every one of them sets both team icons, not just
        // the icon for p_teamNumber. Calling this for both teams therefore applies the icons
        // twice.
        StartCoroutine(IE_WaitToChangeTeamTexture());
    }

    IEnumerator IE_WaitToChangeTeamTexture()
    {
        print("等待 變更隊伍圖片");
        // Polls once per frame until LeagueSystem flags the team textures as downloaded, then
        // waits one more frame before reading the team1 and team2 textures.
        while(LeagueSystem.isDownLoadTeamTexture == false)
        {
            yield return null;
        }
        yield return null;
        SetTeamIcon(0, LeagueSystem.DATA.team1.teamTexture);
        SetTeamIcon(1, LeagueSystem.DATA.team2.teamTexture);
    }

    private void SetTeamName(int p_teamNumber, string p_teamName)
    {
        teamInformation[p_teamNumber].teamName.text = p_teamName;
    }

    private void SetTeamShop(int p_teamNumber ,string p_Shop)
    {
        // A shop given as the literal string "null" is treated like a missing one, and the whole
        // parent object of the shop label is hidden rather than just blanking its text.
        if (string.IsNullOrEmpty(p_Shop) || p_Shop == "null")
        {
            teamInformation[p_teamNumber].shop.transform.parent.gameObject.SetActive(false);
        }
        else
        {
            teamInformation[p_teamNumber].shop.transform.parent.gameObject.SetActive(true);
            teamInformation[p_teamNumber].shop.text = p_Shop;
        }
    }

    private void SetTeamIcon(int p_teamNumber, Texture p_texture)
    {
        teamInformation[p_teamNumber].teamIcon.texture = p_texture;
        // Resets the tint to white so the texture is drawn in its own colors.
        teamInformation[p_teamNumber].teamIcon.color = Color.white;
    }

    private void SetTeamMembersName(int p_teamNumber, LeagueSystem.LeagueMember[] p_teamMember)
    {
        // The slot count is read from team 0's panel for either team, so both panels are expected
        // to have the same number of member Texts. Slots beyond the length of the member list are
        // hidden.
        for (int i = 0, max = teamInformation[0].teamMemberName.Length; i < max; i++)
        {
            if (i < p_teamMember.Length)
            {
                teamInformation[p_teamNumber].teamMemberName[i].gameObject.SetActive(true);
                JSONNode jsonNode = JSON.Parse(p_teamMember[i].rating);
                try
                {
                    // The league average is tried first, and if that comes back empty the
                    // top-level average is used.
                    string averageTxt = (string)jsonNode["league"]["average"];
                    if (string.IsNullOrEmpty(averageTxt))
                    {
                        averageTxt = (string)jsonNode["average"];
                    }
                    // Underscores and ASCII letters are stripped before parsing. For example, an
                    // average of "12.5" is parsed to 12.5 and shown as "Name(B12.5)".
                    averageTxt = Regex.Replace(averageTxt, "[_a-zA-Z]", string.Empty);
                    averageTxt = GetRating(float.Parse(averageTxt));
                    teamInformation[p_teamNumber].teamMemberName[i].text = p_teamMember[i].name + "(" + averageTxt + ")";
                }
                catch
                {
                    // Any exception during lookup, stripping, parsing or formatting falls back to
                    // showing the name with "(N1)". One example is finding no average at all,
                    // because Regex.Replace throws on null input.
                    teamInformation[p_teamNumber].teamMemberName[i].text = p_teamMember[i].name + "(N1)";
                }
            }
            else
            {
                teamInformation[p_teamNumber].teamMemberName[i].gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// 取得對戰玩家姓名
    /// </summary>
    /// <param name="p_team">隊伍</param>
    /// <param name="p_playerNumber">玩家</param>
    /// <returns>姓名</returns>
    public string GetFingthPlayerName(int p_team, int p_playerNumber)
    {
        // Returns whatever the slot's Text holds: a name from SetContestants, a JoinPlayerInit
        // label, or an empty string after ClearJoindPlayer.
        return teamFightmember[p_team].players[p_playerNumber].text.ToString();
    }

    /// <summary>
    /// 取得對戰玩家顏色
    /// </summary>
    /// <param name="p_team">隊伍</param>
    /// <param name="p_playerNumber">玩家</param>
    /// <returns>顏色</returns>
    public Color GetFingthPlayerColor(int p_team, int p_playerNumber)
    {
        return teamFightmember[p_team].players[p_playerNumber].color;
    }

    /// <summary>
    /// Maps an average to a letter prefix followed by the number itself, checked from the highest
    /// threshold down: 25 and up is S, 16 is A, 10 is B, 4 is C, 3 is W, 2 is E and 1 is N. For
    /// example, 17.5 gives "A17.5" and 3.9 gives "W3.9". Values below 1, including 0 and negatives,
    /// return an empty string, so SetTeamMembersName shows "Name()".
    /// </summary>
    private string GetRating(float p_ratingNumber)
    {
        string result = string.Empty;
        if (p_ratingNumber >= 25)
        {
            result = "S" + p_ratingNumber;
        }
        else if (p_ratingNumber >= 16)
        {
            result = "A" + p_ratingNumber;
        }
        else if (p_ratingNumber >= 10)
        {
            result = "B" + p_ratingNumber;
        }
        else if (p_ratingNumber >= 4)
        {
            result = "C" + p_ratingNumber;
        }
        else if (p_ratingNumber >= 3)
        {
            result = "W" + p_ratingNumber;
        }
        else if (p_ratingNumber >= 2)
        {
            result = "E" + p_ratingNumber;
        }
        else if (p_ratingNumber >= 1)
        {
            result = "N" + p_ratingNumber;
        }

        return result;
    }
}
