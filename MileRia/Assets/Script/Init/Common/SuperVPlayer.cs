/*
 * Holds one player's id, card number, nickname and rating string, plus an "&"-joined history of
 * per-leg ratings that SuperVManager adds to and averages when it writes results.
 */
using System;

namespace MileRia.Assets.Script.Init.Common
{
    public class SuperVPlayer
    {

        private string m_CardNum;
        private string m_id;
        private string m_NickName;
        private string m_ratingstr;
        /// <summary>
        /// Per-leg ratings joined by "&amp;", oldest first; every constructor starts it empty.
        /// </summary>
        private string m_ratingrec;

        /// <summary>
        /// The constructors without a rating string start it at "N0", and only the four-argument
        /// form sets the id.
        /// </summary>
        public SuperVPlayer()
        {
            m_CardNum = string.Empty;
            m_NickName = string.Empty;
            m_id = string.Empty;
            m_ratingstr = "N0";
            m_ratingrec = string.Empty;
        }
        
        public SuperVPlayer(string cardnum, string nickname)
        {
            m_CardNum = cardnum;
            m_NickName = nickname;
            m_ratingstr = "N0";
            m_id = string.Empty;
            m_ratingrec = string.Empty;
        }

        public SuperVPlayer(string cardnum, string nickname, string ratingstr)
        {
            m_CardNum = cardnum;
            m_NickName = nickname;
            m_ratingstr = ratingstr;
            m_id = string.Empty;
            m_ratingrec = string.Empty;
        }

        /// <summary>
        /// The argument order is id, card, nickname, rating, which is the order ReadMatchFile uses
        /// when it passes the p, card, name and rating values.
        /// </summary>
        public SuperVPlayer(string id, string cardnum, string nickname, string ratingstr)
        {
            m_CardNum = cardnum;
            m_NickName = nickname;
            m_ratingstr = ratingstr;
            m_id = id;
            m_ratingrec = string.Empty;
        }

        public string GetCardNum()
        {
            return m_CardNum;
        }

        public void SetCardNum(string cardnum)
        {
            m_CardNum = cardnum;
        }

        public string GetNickName()
        {
            return m_NickName;
        }

        public void SetNickName(string nickname)
        {
            m_NickName = nickname;
        }

        public string GetRatingStr()
        {
            return m_ratingstr;
        }

        public void SetRatingStr(string val)
        {
            m_ratingstr = val;
        }

        public string GetID()
        {
            return m_id;
        }
        
        public void SetID(string val)
        {
            m_id = val;
        }

        /// <summary>
        /// The "&amp;" is added only when the history is not empty, so every entry, including a
        /// single-character first entry such as "5", is kept apart from the next one.
        /// </summary>
        public void AddRatingRec(string ratingstr)
        {
            if (m_ratingrec.Length > 0) m_ratingrec += "&";
            m_ratingrec += ratingstr;
        }

        /// <summary>
        /// Returns null rather than an empty array when nothing has been recorded, so callers must
        /// handle null. Example: "12&amp;14" gives {"12", "14"} and "12" gives {"12"}.
        /// </summary>
        public string[] GetRatingArr()
        {
            if (m_ratingrec.Length < 1)
            {
                return null;
            }
            else
            {
                if (m_ratingrec.Contains("&"))
                {
                    return m_ratingrec.Split('&');
                }
                else
                {
                    return new string[] { m_ratingrec };
                }
            }
        }
    }
}
