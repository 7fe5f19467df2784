/*
 * Holds one player's per-game state: a 40-round grid of dart records, effect counters, coin and
 * login fields, and the player's chosen background, sound, hit, frame and special-effect settings.
 * The constructor fills every dart record with -1 placeholders. When a PlayerInfoPool nickname
 * matches the player name, the constructor also loads customization through SetPlayerCustom.
 * setData writes records that getScore, getTotalScore, getPPD and getMPR later read back; a record
 * whose code and zone are both -1 counts as not thrown. addEffCount logs each counted effect with
 * its round and dart so ReduceEffCount can undo it, and EffCountClear resets both the counters and
 * the log.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 玩家資料
/// </summary>

public class PlayerObject
{
    #region 個人化設定

    /// <summary>
    /// 自訂文字
    /// </summary>
    public class CustomText
    {
        public string bull;
        public string Dbull;
        public string lowTon;
        public string highTon;
        public string whiteHorse;
        public string hatTrick;
        public string ton80;
        public string threeInTheBlack;
        public string threeInABed;
    }

    /// <summary>
    /// 自訂背景
    /// </summary>
    public class CustomBG
    {
        /// <summary>
        /// Empty strings, not null, are the no-background state, matching what SetPlayerCustom
        /// writes when no key is found; the dbg flags start false and are only ever set true in
        /// SetPlayerCustom.
        /// </summary>
        public CustomBG()
        {
            CountUp = string.Empty;
            Cricket = string.Empty;
            Game01 = string.Empty;
            dbg_01 = false;
            dbg_Cricket = false;
            dbg_CountUp = false;
        }
        public string CountUp;
        public string Cricket;
        public string Game01;
        public bool dbg_01;
        public bool dbg_Cricket;
        public bool dbg_CountUp;
    }

    public CustomText customText = new CustomText();

    public CustomBG customBG = new CustomBG();
    /// <summary>
    /// 自訂特效
    /// </summary>
    public class CustomSpecialEffects
    {
        public CustomSpecialEffects()
        {
            // Nine effect rows, each with three slots; the slot is the game chosen in
            // SetSpecialEffects (0 for gam.01g, 1 for gam.crk, 2 for gam.cup) and the row comes
            // from its effect-type switch.
            effectName = new string[9][];
            for (int i = 0; i < effectName.Length; i++)
            {
                effectName[i] = new string[3];
            }

            // Same 9 by 3 shape as effectName, so one row and slot address both an effect name and
            // its extra string.
            effectAdditional = new string[9][];
            for (int i = 0; i < effectAdditional.Length; i++)
            {
                effectAdditional[i] = new string[3];
            }
        }
        public string[][] effectName;
        public string[][] effectAdditional;
    }
    public CustomSpecialEffects specialEffects = new CustomSpecialEffects();

    /// <summary>
    /// 自訂音效
    /// </summary>
    public class CustomSoundEffect
    {
        public CustomSoundEffect()
        {
            // Each array has one slot per game in the same 0, 1, 2 order SetSoundEffect uses; each
            // Additional array pairs with its sound array by index.
            Single = new string[3];
            SingleAdditional = new string[3];
            Double = new string[3];
            DoubleAdditional = new string[3];
            Triple = new string[3];
            TripleAdditional = new string[3];
            Miss = new string[3];
            MissAdditional = new string[3];
        }
        public string[] Single;
        public string[] SingleAdditional;
        public string[] Double;
        public string[] DoubleAdditional;
        public string[] Triple;
        public string[] TripleAdditional;
        public string[] Miss;
        public string[] MissAdditional;
    }
    public CustomSoundEffect soundEffect = new CustomSoundEffect();
    /// <summary>
    /// 擊中效果
    /// </summary>
    public class CustomHitEffect
    {
        public CustomHitEffect()
        {
            // Slot per game as in SetHitEffect; hitAdditional pairs with hit by index.
            hit = new string[3];
            hitAdditional = new string[3];
        }
        public string[] hit;
        public string[] hitAdditional;
    }
    public CustomHitEffect hitEffect = new CustomHitEffect();
    /// <summary>
    /// 個人化相框
    /// </summary>
    public class CustomPlayerFrame
    {
        public CustomPlayerFrame()
        {
            // Slot per game as in SetPlayerFrame; playerFrameAdditional pairs with PlayerFrame by
            // index.
            PlayerFrame = new string[3];
            playerFrameAdditional = new string[3];
        }
        public string[] PlayerFrame;
        public string[] playerFrameAdditional;
    }
    public CustomPlayerFrame playerFrame = new CustomPlayerFrame();

    /// <summary>
    /// 玩家回合分數
    /// </summary>
    public string[] playerRoundScore = new string[7];
    /// <summary>
    /// 玩家回合輸贏
    /// </summary>
    public bool[] winRound = new bool[7];
    #endregion
    /// <summary>
    /// Starts with one slot holding 0; setAdditional grows it on demand and getAdditional answers
    /// ADDITIONAL_NULL for keys past its end.
    /// </summary>
    private int[] additional = new int[1];

    /// <summary>
    /// Darts per round; sizes the second dimension of data and the arrays that getData(round) and
    /// getScore return.
    /// </summary>
    private int maxDart = 3;

    /// <summary>
    /// 效果次數紀錄
    /// </summary>
    private List<string> saveEffCountRoundAndDarts = new List<string>();

    public List<string> gameOverString = new List<string>();

    public PlayerObject(int maxRound, PlayerType playerType, string playerName)
    {
        // offLine writes the static _offLine, so constructing any player sets the flag false for
        // every PlayerObject.
        offLine = false;
        card = new Card(string.Empty, false, 0, 0);

        this.name = playerName;
        this.type = playerType;
        // Jagged grid indexed [round, dart], each cell an int[6]: code, zone, times, effect zone,
        // effect times, score add.
        this.data = new int[40, maxDart][];
        // One counter per effect code; addEffCount uses the EffectType value directly as the
        // index, so codes must stay within 0..13.
        this.effCount = new int[14];
        this.photoMaterial = new Material(Shader.Find("UnlitAlpha"));
        for (int i = 0; i < 40; i++)
        {
            for (int j = 0; j < maxDart; j++)
            {
                // -1 in code and zone marks an unthrown dart for getScore and getTotalScore, -1 in
                // effect times keeps the dart out of getMPR, and the score add starts at 0.
                this.data[i, j] = new int[6] { -1, -1, -1, -1, -1, 0 };
            }
        }

        // Every pool entry whose nickname equals the name is checked, so duplicate nicknames run
        // SetPlayerCustom more than once, each later match rewriting the backgrounds; the Count
        // check covers playerCustomstr being shorter than the pool.
        for (int i = 0; i < PlayerInfoPool.playerAmount; i++)
        {
            if (PlayerInfoPool.GetInfo(i, "nickname").CompareTo(playerName) == 0)
            {
                if (PlayerInfoPool.playerCustomstr.Count > i && !string.IsNullOrEmpty(PlayerInfoPool.playerCustomstr[i]))
                {
                    SetPlayerCustom(PlayerInfoPool.playerCustomstr[i]);
                }
            }
        }
    }

    #region 內部資料

    public int order;
    /// <summary>
    /// Returned by getAdditional for keys past the end of the additional array.
    /// </summary>
    public const int ADDITIONAL_NULL = -1;

    public int rank;
    public PlayerType type;
    public Card card;

    public string nation;

    private int[,][] data;
    private int[] effCount;
    public Material photoMaterial;

    public string useNumberStyle;
    public string useFrameStyle;
    public string useEffectStyle;
    public string useEffectTextStyle;
    public string useBackgroundStyle;

    /// <summary>
    /// 玩家連線ID
    /// </summary>
    private string _id = string.Empty;
    public string id
    {
        get
        {
            return _id;
        }
        set
        {
            _id = value;
        }
    }

    /// <summary>
    /// 玩家名稱
    /// </summary>
    private string _name = string.Empty;
    public string name
    {
        get
        {
            return _name;
        }
        set
        {
            _name = value;
        }
    }

    private string _token = string.Empty;
    public string token
    {
        get
        {
            return _token;
        }
        set
        {
            _token = value;
        }
    }


    private string _tokenphp = string.Empty;
    public string tokenPhp
    {
        get
        {
            return _tokenphp;
        }
        set
        {
            _tokenphp = value;
        }
    }

    /// <summary>
    /// 免費遊戲幣
    /// </summary>
    private int _gft = 0;
    /// <summary>
    /// Compared with the card requirement in Check_Way_Of_Login, as is vch.
    /// </summary>
    public int gft
    {
        get
        {
            return _gft;
        }
        set
        {
            _gft = value;
        }
    }

    /// <summary>
    /// 付費遊戲幣
    /// </summary>
    private int _vch = 0;
    public int vch
    {
        get
        {
            return _vch;
        }
        set
        {
            _vch = value;
        }
    }


    private string _rankarg = string.Empty;
    public string rankarg
    {
        get
        {
            return _rankarg;
        }
        set
        {
            _rankarg = value;
        }
    }

    /// <summary>
    /// 玩家資料
    /// </summary>
    /// <param name="tmpRound"></param>
    /// <param name="tmpDart"></param>
    /// <param name="tmpCode"></param>
    public void setData(int tmpRound, int tmpDart, int tmpCode)
    {
        // GetScore gives [zone, times] for the code; a times value of 4 is stored as 1 before the
        // record is written.
        int[] tmpD = DataMap.GetScore(tmpCode);

        if (tmpD[1] == 4)
            tmpD[1] = 1;

        this.setData(tmpRound, tmpDart, tmpCode, tmpD[0], tmpD[1]);
    }

    /// <summary>
    /// Effect zone and effect times copy the scoring zone and times when the caller has no separate
    /// effect values.
    /// </summary>
    public void setData(int tmpRound, int tmpDart, int tmpCode, int tmpZone, int tmpTimes)
    {
        setData(tmpRound, tmpDart, tmpCode, tmpZone, tmpTimes, tmpZone, tmpTimes);
    }

    /// <summary>
    /// Replaces the whole record with a new array and resets score add to 0; arrays returned
    /// earlier by getData(round) keep the old values.
    /// </summary>
    public void setData(int tmpRound, int tmpDart, int tmpCode, int tmpZone, int tmpTimes, int tmpEffZone, int tmpEffTimes)
    {
        this.data[tmpRound, tmpDart] = new int[6] { tmpCode, tmpZone, tmpTimes, tmpEffZone, tmpEffTimes, 0 };
    }

    /// <summary>
    /// Like the seven-argument form but stores tmpScoreAdd, which getScore and getTotalScore add on
    /// top of zone times times.
    /// </summary>
    public void setData(int tmpRound, int tmpDart, int tmpCode, int tmpZone, int tmpTimes, int tmpEffZone, int tmpEffTimes, int tmpScoreAdd)
    {
        this.data[tmpRound, tmpDart] = new int[6] { tmpCode, tmpZone, tmpTimes, tmpEffZone, tmpEffTimes, tmpScoreAdd };
    }

    /// <summary>
    /// Returns the stored cell arrays themselves, not copies, so writing into a returned dart array
    /// changes the record in data.
    /// </summary>
    public int[][] getData(int tmpRound)
    {
        int[][] tmpD = new int[this.maxDart][];
        for (int i = 0; i < this.maxDart; i++)
        {
            tmpD[i] = this.data[tmpRound, i];
        }

        return (tmpD);
    }

    /// <summary>
    /// Builds a Game.MaxRound by 3 table holding only the code (index 0) of each dart, with -1 for
    /// unthrown darts; Game.MaxRound must not exceed the 40 rows of data.
    /// </summary>
    public int[][] getData()
    {
        int[][] tmpData = new int[Game.MaxRound][];
        for (int i = 0; i < Game.MaxRound; i++)
            tmpData[i] = new int[3];

        for (int i = 0; i < Game.MaxRound; i++)
        {
            for (int j = 0; j < 3; j++)
            {
                tmpData[i][j] = this.data[i, j][0];
            }//end of round
        }
        return tmpData;
    }

    /// <summary>
    /// 更新效果次數
    /// </summary>
    public void addEffCount(int _effCode, int _currentDarts, int _currentRound = -1)
    {
        // The log entry is the text code,round,dart; with the default round it is stored as round
        // -1, which ReduceEffCount matches only when asked for round -1.
        if (_effCode != EffectType.Null)
        {
            this.effCount[_effCode]++;
            saveEffCountRoundAndDarts.Add(_effCode + "," + _currentRound + "," + _currentDarts);
        }

        // For the five round-level effects, the round's third dart (index 2) is checked again so a
        // closing bull also counts: code 81 adds a Bull, otherwise effect zone times effect times
        // equal to 50 adds a DBull, e.g. zone 25 with times 2. Both extra counts are logged under
        // the same round and dart, so ReduceEffCount removes them together with the main effect.
        if (_currentRound != -1)
        {
            if (_effCode == EffectType.HatTrick || _effCode == EffectType.HighTon || _effCode == EffectType.LowTon || _effCode == EffectType.ThreeInABed || _effCode == EffectType.ThreeInTheBlack)
            {
                int tmpcode = this.data[_currentRound, 2][0];
                int tmpzone = this.data[_currentRound, 2][3];
                int tmptim = this.data[_currentRound, 2][4];
                if (tmpcode == 81)
                {
                    this.effCount[EffectType.Bull]++;
                    saveEffCountRoundAndDarts.Add(EffectType.Bull + "," + _currentRound + "," + _currentDarts);
                }
                else if (tmpzone * tmptim == 50)
                {
                    this.effCount[EffectType.DBull]++;
                    saveEffCountRoundAndDarts.Add(EffectType.DBull + "," + _currentRound + "," + _currentDarts);
                }
            }
        }
    }

    /// <summary>
    /// 減少效果次數
    /// </summary>
    /// <param name="p_currentRound"></param>
    /// <param name="p_currentDarts"></param>
    public void ReduceEffCount(int p_currentRound, int p_currentDarts)
    {
        int tmpCodeIndex = 0;
        int tmpRoundIndex = 1;
        int tmpDartsIndex = 2;

        // Each log entry is split back into code, round and dart; matching entries decrement their
        // counter and are removed, and i-- keeps the loop from skipping the entry that slides into
        // the freed position.
        for (int i = 0; i < saveEffCountRoundAndDarts.Count; i++)
        {
            string[] tmpArray = System.Text.RegularExpressions.Regex.Split(saveEffCountRoundAndDarts[i], ",");

            if (int.Parse(tmpArray[tmpRoundIndex]) == p_currentRound && 
                int.Parse(tmpArray[tmpDartsIndex]) == p_currentDarts && 
                int.Parse(tmpArray[tmpCodeIndex]) != EffectType.Null)
            {
                effCount[int.Parse(tmpArray[tmpCodeIndex])]--;
                saveEffCountRoundAndDarts.RemoveAt(i);
                i--;
            }
        }
    }

    /// <summary>
    /// 取得效果次數
    /// </summary>
    public int[] getEffCount()
    {
        // The live array is returned, so callers see later updates and any write into it changes
        // the counters.
        return this.effCount;
    }
    /// <summary>
    /// 效果次數歸零
    /// </summary>
    public void EffCountClear()
    {
        // The counts are zeroed and the log that ReduceEffCount reads is emptied.
        for (int i = 0; i < effCount.Length; i++)
        {
            effCount[i] = 0;
        }
        saveEffCountRoundAndDarts.Clear();
    }

    /// <summary>
    /// 取的分數狀況
    /// </summary>
    public int[] getScore(int tmpRound)
    {
        // Per dart: -1 when unthrown, else zone times times, e.g. zone 20 with times 3 gives 60. A
        // nonzero score add is added as is in Hunter301 and BermudaTriangle, where it may be
        // negative; other game types add it only when positive and log a negative one without
        // adding it.
        int[] tmpResult = new int[this.maxDart];
        int[][] tmpData = this.getData(tmpRound);
        for (int i = 0; i < this.maxDart; i++)
        {
            if (tmpData[i][0] == -1 && tmpData[i][1] == -1)
            {
                tmpResult[i] = -1;
            }
            else
            {
                tmpResult[i] = tmpData[i][1] * tmpData[i][2];
                if (tmpData[i][5] != 0)
                {
                    if (Game.Type == GameType.Hunter301 || Game.Type == GameType.BermudaTriangle)
                    {
                        tmpResult[i] += tmpData[i][5];
                    }
                    else if (tmpData[i][5] > 0)
                    {
                        tmpResult[i] += tmpData[i][5];
                    }
                    else
                    {
                        Log.Show("Score Error : GameType : " + Game.Type);
                    }
                }
            }
        }
        return tmpResult;
    }

    /// <summary>
    /// 取的總分
    /// </summary>
    public int getTotalScore(int tmpRound)
    {
        // A single round is the range from that round to itself.
        return this.getTotalScore(tmpRound, tmpRound);
    }

    public int getTotalScore(int tmpStartRound, int tmpStopRound)
    {
        int tmpResult = 0;
        // Both ends are inclusive; unthrown darts are skipped, and every other dart adds zone
        // times times plus its score add whenever that add is nonzero.
        for (int i = tmpStartRound; i <= tmpStopRound; i++)
        {
            int[][] tmpData = this.getData(i);

            for (int j = 0; j < this.maxDart; j++)
            {
                if (tmpData[j][0] == -1 && tmpData[j][1] == -1)
                    continue;

                tmpResult += tmpData[j][1] * tmpData[j][2];

                if (tmpData[j][5] != 0)
                {
                    if (Game.Type == GameType.Hunter301 || Game.Type == GameType.BermudaTriangle)
                    {
                        tmpResult += tmpData[j][5];
                    }
                    else if (tmpData[j][5] != 0)
                    {
                        tmpResult += tmpData[j][5];
                    }
                }
            }
        }
        return tmpResult;
    }
    /// <summary>
    /// ct cricket game總分紀錄
    /// </summary>
    public int[] CTScore = new int[500];
    public void SetCTCricketScore(int p_currentPlayer, int p_currentRound, int p_currentDarts, int p_socre)
    {
        // Slot is player*3 + round*12 + dart, e.g. player 1, round 2, dart 0 writes index 3 + 24 +
        // 0 = 27; the 500-entry array must hold the largest index reached.
        CTScore[p_currentPlayer * 3 + (p_currentRound * 12) + p_currentDarts] = p_socre;
    }

    /// <summary>
    /// 取得ct cricket game總分
    /// </summary>
    /// <param name="tmpStartRound"></param>
    /// <param name="tmpStopRound"></param>
    /// <returns></returns>
    public int GetCTCricketTotalScore(int tmpStartRound, int tmpStopRound)
    {
        // The result is the sum of every CTScore entry.
        int tmpResult = 0;

        for (int i = 0; i < CTScore.Length; i++)
        {
            tmpResult += CTScore[i];
        }
        return tmpResult;
    }

    /// <summary>
    /// 取的ppd
    /// </summary>
    public double getPPD(int tmpRound, int tmpDart)
    {
        // The numerator is the total of rounds 0 through tmpRound, while the divisor counts every
        // thrown dart (any getScore value other than -1) across all 40 rows; the quotient is
        // rounded to two places, e.g. 150 over 9 darts gives 16.67. With no thrown darts 0.0 is
        // returned instead of dividing by zero.
        int sum = this.getTotalScore(0, (tmpRound));
        int count = 0;
        double result;
        for (int i = 0; i < this.data.GetLength(0); i++)
        {
            int[] score = this.getScore(i);
            for (int j = 0; j < 3; j++)
            {
                if (score[j] != -1)
                {
                    count++;
                }
            }
        }
        if (count < 1)
        {
            return 0.0;
        }
        result = System.Math.Round(((double)sum / (double)count), 2);
        return result;
    }

    /// <summary>
    /// 取的mpr
    /// </summary>
    public double getMPR(int tmpRound, int tmpDart)
    {
        // Averages effect times (index 4) over the darts in rounds 0 through tmpRound whose value
        // is not -1, then scales to a three-dart round: effect times 3, 1 and 0 give 4 / 3 * 3 =
        // 4.0. The result is rounded to two places, and is 0 when no dart qualifies.
        int tmpSum = 0;
        int tmpCount = 0;
        for (int i = 0; i <= tmpRound; i++)
        {
            int[][] tmpData = this.getData(i);
            for (int j = 0; j < this.maxDart; j++)
            {
                if (tmpData[j][4] != -1)
                {
                    tmpSum += tmpData[j][4];
                    tmpCount++;
                }
            }
        }

        double tmpR = 0;
        if (tmpCount > 0)
        {
            tmpR = (double)tmpSum / (double)tmpCount * 3;
        }

        return System.Math.Round(tmpR, 2);
    }

    /// <summary>
    /// Keys past the end return ADDITIONAL_NULL instead of throwing; a stored -1 looks the same to
    /// the caller.
    /// </summary>
    public int getAdditional(int key)
    {
        if (this.additional.Length > key)
        {
            return this.additional[key];
        }
        else
        {
            return PlayerObject.ADDITIONAL_NULL;
        }
    }

    /// <summary>
    /// When key is past the end, a key + 1 array is made and the old values are copied to its
    /// start, leaving the slots in between at 0; e.g. length 1 and key 3 gives {old, 0, 0, value}.
    /// </summary>
    public void setAdditional(int key, int value)
    {
        if (this.additional.Length <= key)
        {
            int[] tmpAdditional = new int[key + 1];
            this.additional.CopyTo(tmpAdditional, 0);
            this.additional = tmpAdditional;
        }
        this.additional[key] = value;
    }
    #endregion

    #region 遊戲資訊內容
    /// <summary>
    /// Static, so the offLine property on any instance reads and writes this one shared value.
    /// </summary>
    public static bool _offLine = false;

    public int robotRank
    {
        get
        {
            return _robotRank;
        }
        set
        {
            _robotRank = value;
        }
    }

    /// <summary>
    /// OI Rating
    /// </summary>
    public string ratingOI
    {
        get
        {
            return _ratingOI;
        }
        set
        {
            _ratingOI = value;
        }
    }
    /// <summary>
    /// CR = CricketRating
    /// </summary>
    public string ratingCR
    {
        get
        {
            return _ratingCR;
        }
        set
        {
            _ratingCR = value;
        }
    }

    private int _robotRank;
    private string _ratingOI = string.Empty;
    private string _ratingCR = string.Empty;

    public bool offLine
    {
        get
        {
            return _offLine;
        }
        set
        {
            _offLine = value;
        }
    }

    public void SetPlayerCustom(string jsonstr)
    {


        Debug.LogError("PlayerObject 設定背景");
        // JSON.Parse turns the customization string into a node tree; a null result means nothing
        // is applied and the backgrounds keep their values.
        I2.Loc.SimpleJSON.JSONNode json = I2.Loc.SimpleJSON.JSON.Parse(jsonstr);
        if (json != null)
        {
            try
            {
                // For each game key the first source found wins: bak, then dbg (which also sets
                // the matching dbg flag), then mbg; with none of them, that background becomes an
                // empty string.
                if (json.Find("bak", "gam.crk", "url") != null)//遊戲資源函式庫
                {
                    customBG.Cricket = (string)json.Find("bak", "gam.crk", "url");
                }
                else if (json.Find("dbg", "gam.crk", "url") != null)//原始遊戲資源被關閉，對應遊戲的預設資源
                {
                    customBG.Cricket = (string)json.Find("dbg", "gam.crk", "url");
                    customBG.dbg_Cricket = true;
                }
                else if (json.Find("mbg", "gam.crk", "url") != null)//商城遊戲資源
                {
                    customBG.Cricket = (string)json.Find("mbg", "gam.crk", "url");
                }
                else
                {
                    customBG.Cricket = string.Empty;
                }



                // Same precedence for gam.01g, setting dbg_01 on the dbg branch.
                if (json.Find("bak", "gam.01g", "url") != null)//遊戲資源函式庫
                {
                    customBG.Game01 = (string)json.Find("bak", "gam.01g", "url");
                }
                else if (json.Find("dbg", "gam.01g", "url") != null)//原始遊戲資源被關閉，對應遊戲的預設資源
                {
                    customBG.Game01 = (string)json.Find("dbg", "gam.01g", "url");
                    customBG.dbg_01 = true;
                }
                else if (json.Find("mbg", "gam.01g", "url") != null)//商城遊戲資源
                {
                    customBG.Game01 = (string)json.Find("mbg", "gam.01g", "url");
                }
                else
                {
                    customBG.Game01 = string.Empty;
                }

                // Same precedence for gam.cup, setting dbg_CountUp on the dbg branch.
                if (json.Find("bak", "gam.cup", "url") != null)//遊戲資源函式庫
                {
                    customBG.CountUp = (string)json.Find("bak", "gam.cup", "url");
                }
                else if (json.Find("dbg", "gam.cup", "url") != null)//原始遊戲資源被關閉，對應遊戲的預設資源
                {
                    customBG.CountUp = (string)json.Find("dbg", "gam.cup", "url");
                    customBG.dbg_CountUp = true;
                }
                else if (json.Find("mbg", "gam.cup", "url") != null)//商城遊戲資源
                {
                    customBG.CountUp = (string)json.Find("mbg", "gam.cup", "url");
                }
                else
                {
                    customBG.CountUp = string.Empty;
                }
            }
            catch (System.Exception e)
            {
                // An exception stops the games not yet read and is only logged; backgrounds
                // already set keep their new values.
                Log.Show(e.Message);
            }
        }
    }
    #endregion
    
    /// <summary>
    /// Each requirement string is parsed as follows: N/A gives -1, a range like 10~20 uses the part
    /// after the tilde (20), and anything else is parsed whole; a failed parse leaves 0.
    /// </summary>
    public void Check_Way_Of_Login(string needCoinStr, string needCardStr, System.Action coin_login, System.Action sparing = null, System.Action card_login = null)
    {
        int needCoin = 0;
        int needCard = 0;
        if (needCoinStr == "N/A")
        {
            needCoin = -1;
        }
        else if (needCoinStr.IndexOf('~') != -1)
        {
            int.TryParse(needCoinStr.Split('~')[1], out needCoin);
        }
        else
        {
            int.TryParse(needCoinStr, out needCoin);
        }

        if (needCardStr == "N/A")
        {
            needCard = -1;
        }
        else if (needCardStr.IndexOf('~') != -1)
        {
            int.TryParse(needCardStr.Split('~')[1], out needCard);
        }
        else
        {
            int.TryParse(needCardStr, out needCard);
        }

        // A sparring card with sparring times left runs only the sparing callback; neither login
        // callback runs.
        if (card.isSparringCard && card.sparringTimes > 0)
        {
            if (sparing != null)
                sparing();
        }
        else
        {
            bool needCardLogin = false;
            // Card login requires a token longer than nine characters, gft or vch at least
            // needCard, and a requirement other than N/A; e.g. needCard 5 with gft 3 and vch 7
            // passes. coin_login runs only when card login was not chosen.
            if (this.token.Length > 9)
            {
                if (this.gft >= needCard || this.vch >= needCard)
                {
                    if (needCard != -1)
                    {
                        needCardLogin = true;
                        if (card_login != null)
                            card_login();
                    }
                }
            }

            if (!needCardLogin)
            {
                if (coin_login != null)
                    coin_login();
            }
        }
    }

    /// <summary>
    /// 設定音效
    /// </summary>
    /// <param name="p_targetGame"></param>
    /// <param name="p_effectType"></param>
    /// <param name="p_effectName"></param>
    /// <param name="p_addition"></param>
    public void SetSoundEffect(string p_targetGame, string p_effectType, string p_effectName, string p_addition)
    {
        // The target game picks the slot range: gam.01g writes slot 0, gam.crk slot 1, gam.cup
        // slot 2, and an empty or unrecognized target writes all three. SetHitEffect,
        // SetPlayerFrame and SetSpecialEffects use the same mapping.
        int tmpAmount = 0;
        int tmpMax = 3;
        if (!string.IsNullOrEmpty(p_targetGame))
        {
            if (p_targetGame == "gam.01g")
            {
                tmpAmount = 0;
                tmpMax = 1;
            }
            else if (p_targetGame == "gam.crk")
            {
                tmpAmount = 1;
                tmpMax = 2;
            }
            else if (p_targetGame == "gam.cup")
            {
                tmpAmount = 2;
                tmpMax = 3;
            }
        }

        for (int i = tmpAmount; i < tmpMax; i++)
        {
            switch (p_effectType)
            {
                // Effect types other than these four are ignored without any log.
                case "fx_.wav.sle":
                    this.soundEffect.Single[i] = p_effectName;
                    // An empty addition leaves the stored extra string as it was instead of
                    // clearing it.
                    if (!string.IsNullOrEmpty(p_addition))
                        this.soundEffect.SingleAdditional[i] = p_addition;
                    break;
                case "fx_.wav.dle":
                    this.soundEffect.Double[i] = p_effectName;
                    if (!string.IsNullOrEmpty(p_addition))
                        this.soundEffect.DoubleAdditional[i] = p_addition;
                    break;
                case "fx_.wav.tle":
                    this.soundEffect.Triple[i] = p_effectName;
                    if (!string.IsNullOrEmpty(p_addition))
                        this.soundEffect.TripleAdditional[i] = p_addition;
                    break;
                case "fx_.wav.mis":
                    this.soundEffect.Miss[i] = p_effectName;
                    if (!string.IsNullOrEmpty(p_addition))
                        this.soundEffect.MissAdditional[i] = p_addition;
                    break;
            }
        }
    }
    /// <summary>
    /// 設定擊中效果
    /// </summary>
    /// <param name="p_targetGame"></param>
    /// <param name="p_effectType"></param>
    /// <param name="p_effectName"></param>
    /// <param name="p_addition"></param>
    public void SetHitEffect(string p_targetGame, string p_effectType, string p_effectName, string p_addition)
    {
        // Same slot mapping as SetSoundEffect; only fx_.hit is stored, other types are ignored.
        int tmpAmount = 0;
        int tmpMax = 3;
        if (!string.IsNullOrEmpty(p_targetGame))
        {
            if (p_targetGame == "gam.01g")
            {
                tmpAmount = 0;
                tmpMax = 1;
            }
            else if (p_targetGame == "gam.crk")
            {
                tmpAmount = 1;
                tmpMax = 2;
            }
            else if (p_targetGame == "gam.cup")
            {
                tmpAmount = 2;
                tmpMax = 3;
            }
        }

        for (int i = tmpAmount; i < tmpMax; i++)
        {
            switch (p_effectType)
            {
                case "fx_.hit":
                    this.hitEffect.hit[i] = p_effectName;
                    if (!string.IsNullOrEmpty(p_addition))
                        this.hitEffect.hitAdditional[i] = p_addition;
                    break;
            }
        }
    }
    /// <summary>
    /// 設定個人化相框
    /// </summary>
    /// <param name="p_targetGame"></param>
    /// <param name="p_effectType"></param>
    /// <param name="p_effectName"></param>
    /// <param name="p_addition"></param>
    public void SetPlayerFrame(string p_targetGame, string p_effectType, string p_effectName, string p_addition)
    {
        // Same slot mapping as SetSoundEffect; only fx_.plb is stored, other types are ignored.
        int tmpAmount = 0;
        int tmpMax = 3;
        if (!string.IsNullOrEmpty(p_targetGame))
        {
            if (p_targetGame == "gam.01g")
            {
                tmpAmount = 0;
                tmpMax = 1;
            }
            else if (p_targetGame == "gam.crk")
            {
                tmpAmount = 1;
                tmpMax = 2;
            }
            else if (p_targetGame == "gam.cup")
            {
                tmpAmount = 2;
                tmpMax = 3;
            }
        }

        for (int i = tmpAmount; i < tmpMax; i++)
        {
            switch (p_effectType)
            {
                case "fx_.plb":
                    this.playerFrame.PlayerFrame[i] = p_effectName;
                    if (!string.IsNullOrEmpty(p_addition))
                        this.playerFrame.playerFrameAdditional[i] = p_addition;
                    break;
            }
        }
    }
    /// <summary>
    /// 設定個人化特效
    /// </summary>
    /// <param name="p_targetGame"></param>
    /// <param name="p_effectType"></param>
    /// <param name="p_effectName"></param>
    /// <param name="p_addition"></param>
    public void SetSpecialEffects(string p_targetGame, string p_effectType, string p_effectName, string p_addition)
    {
        int tmpAmount = 0;
        int tmpMax = 3;
        if (!string.IsNullOrEmpty(p_targetGame))
        {
            if (p_targetGame == "gam.01g")
            {
                tmpAmount = 0;
                tmpMax = 1;
            }
            else if (p_targetGame == "gam.crk")
            {
                tmpAmount = 1;
                tmpMax = 2;
            }
            else if (p_targetGame == "gam.cup")
            {
                tmpAmount = 2;
                tmpMax = 3;
            }
        }

        for (int i = tmpAmount; i < tmpMax; i++)
        {
            // Each recognized type selects one of the nine effectName rows; -1 remains for any
            // other type.
            int tmpIndex = -1;
            switch (p_effectType)
            {
                case "fx_.vid.bul":
                    tmpIndex = 0;
                    break;
                case "fx_.vid.dbl":
                    tmpIndex = 1;
                    break;
                case "fx_.vid.ltn":
                    tmpIndex = 3;
                    break;
                case "fx_.vid.htk":
                    tmpIndex = 2;
                    break;
                case "fx_.vid.htn":
                    tmpIndex = 4;
                    break;
                case "fx_.vid.ton":
                    tmpIndex = 7;
                    break;
                case "fx_.vid.whs":
                    tmpIndex = 8;
                    break;
                case "fx_.vid.bak":
                    tmpIndex = 6;
                    break;
                case "fx_.vid.bed":
                    tmpIndex = 5;
                    break;
            }

            // An unrecognized type logs an error once per slot in the range, so an empty target
            // logs it three times.
            if (tmpIndex != -1)
            {
                this.specialEffects.effectName[tmpIndex][i] = p_effectName;
                if (!string.IsNullOrEmpty(p_addition))
                    this.specialEffects.effectAdditional[tmpIndex][i] = p_addition;
            }
            else
            {
                Debug.LogError("設定特效錯誤 p_effectType " + p_effectType);
            }
        }
    }
}
