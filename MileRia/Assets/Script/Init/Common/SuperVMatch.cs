/*
 * Holds one match's settings, players and leg wins as filled from the fetched JSON, and decides
 * whether a player's average rating breaks the match cap in knockout play.
 */
namespace MileRia.Assets.Script.Init.Common
{
    public class SuperVMatch
    {
        public bool IsTeam;
        public string Title;
        public GameType MatchType;
        public int Legs;
        public SuperVPlayer[] m_players;
        public int[] m_playerwinlegs;
        public string m_MatchType;
        public string m_MatchGroup;
        public string m_MatchTeam;
        public string m_KnockoutLevel;
        public string m_MatchMode;
        public string m_openmode;
        public float m_maxrating;
        public int m_OIopen;
        public int m_OIclose;

        /// <summary>
        /// Teams get 3 points of room above m_maxrating and singles get 4. Example: a 13.99 cap
        /// flags a single player at 17.99 or more.
        /// </summary>
        public bool JudgeScoreIsOverLimit(float score)
        {
            if (IsTeam)
            {
                return score >= m_maxrating + 3; //coutesy 1 lose
            }
            
            return score >= m_maxrating + 4;
        }

        public bool NeedJudgeOverLimit()
        {
            if (m_MatchMode != "k") return false;//只在Knockout模式下考虑选手超出比级限制

            if (IsTeam) return false;

            if (m_KnockoutLevel == "2" || m_KnockoutLevel == "1") return false;//半决赛和决赛允许超出级别

            return true;
        }
    }
}
