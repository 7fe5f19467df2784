/*
 * Holds process-wide game parameters behind a singleton that is created on first use. These
 * include a per-game round table, fixed and default round counts, a JSON settings file in the
 * persistent data folder, and helpers that parse ranking, rating and I/O codes. The constructor
 * sizes the round table and then loads settings, so the settings node exists before any property
 * is read. GetGameRound tries fixed counts first, then the table filled by the setGameRound
 * overloads, then built-in defaults. Every settings property reads and writes one shared JSON node
 * in memory. SaveSetting writes that node to disk and reloads it, and the reload is also when
 * IsBusiness is recomputed from BusinessFlag.
 */
using UnityEngine;
using System.IO;
using System.Text;
using I2.Loc.SimpleJSON;

public class GameParams
{
    /// <summary>
    /// The four NOI codes pair one-to-one with the values 0 to 3 in IOsetConvert, which converts in
    /// both directions between the two ranges.
    /// </summary>
    public static int NOI_OPEN = 1024;
    public static int NOI_DOUBLE = 1025;
    public static int NOI_TRIBLE = 1026;
    public static int NOI_MASTER = 1027;

    public static float GAMEOVER_WAIT = 7f;

    public static float START_DELAY = 2f;

    public static float EFF_DELAY = 0.01f;

    public static int Money_WAIT = 90;

    public static int ROUND_MIN = 8;
    public static int ROUND_MAX = 25;

    public static int AUTO_EXIT = 10086;
    private bool m_isbusiness; //是否為店用版

    /// <summary>
    /// The two arrays are parallel: slot i holds the round count in m_GameRoundNum for the game
    /// code at the same index of m_GameRoundCode. A code below 1 marks a slot that
    /// setGameRound(int,int) may claim.
    /// </summary>
    private int[] m_GameRoundNum; //遊戲局數
    private int[] m_GameRoundCode; //遊戲局數

    string m_settingpath;
    /// <summary>
    /// This node backs every settings property below. Changes to it reach setting.txt only through
    /// SaveSetting.
    /// </summary>
    JSONNode m_settingJson;

    static GameParams m_instance;
    /// <summary>
    /// Both tables start with 127 zeroed slots, so lookups and both setGameRound overloads work
    /// before any round data arrives. LoadSetting runs last because it reads from the path set just
    /// before it.
    /// </summary>
    private GameParams()
    {
        m_GameRoundNum = new int[127];
        m_GameRoundCode = new int[127];

        for (int i=0;i<127;i++)
        {
            m_GameRoundNum[i] = 0;
            m_GameRoundCode[i] = 0;
        }

        m_settingpath = Application.persistentDataPath + "/setting.txt";

        LoadSetting();
    }
    /// <summary>
    /// LoadSetting sets this from BusinessFlag. A value assigned directly lives only in memory and
    /// is overwritten on the next load.
    /// </summary>
    public bool IsBusiness
    {
        get { return m_isbusiness; }
        set { m_isbusiness = value; }
    }
    /// <summary>
    /// The instance is built on the first call. Because the constructor loads settings, that first
    /// call is also what reads setting.txt.
    /// </summary>
    public static GameParams GetInstance()
    {
        if(m_instance==null)
        {
            m_instance = new GameParams();
        }

        return m_instance;
    }
    //解析局數資料
    public void setGameRound(string roundstr)
    {
        // Input is semicolon-separated entries of the form code,rounds. For example,
        // "201,10;202,12;..." stores code 201 with 10 rounds and code 202 with 12. Strings shorter
        // than 30 characters, or with 10 or fewer entries, are ignored and leave the table
        // unchanged.
        if(roundstr==null || roundstr.Length<30)
        {
            return;
        }

        string[] strgame = roundstr.Split(';');
        if(strgame!=null && strgame.Length>10)
        {
            // The arrays are reallocated only when they are too small. When the old arrays are
            // longer, the slots past the new entry count keep their previous codes and rounds.
            if (m_GameRoundNum == null || m_GameRoundNum.Length < strgame.Length)
            {
                m_GameRoundNum = new int[strgame.Length];
                m_GameRoundCode = new int[strgame.Length];
            }

            for (int i= 0;i< strgame.Length; i++)
            {
                m_GameRoundNum[i] = 0;
                m_GameRoundCode[i] = 0;

                // An entry of two characters or fewer, or one without a comma, leaves its slot
                // zeroed and therefore free. int.Parse throws on a non-numeric field, and the
                // exception leaves the table partly rewritten.
                if(strgame[i].Length>2)
                {
                    string[] str301 = strgame[i].Split(',');
                    if (str301 != null && str301.Length > 1)
                    {
                        m_GameRoundNum[i] = int.Parse(str301[1]);
                        m_GameRoundCode[i] = int.Parse(str301[0]);
                    }
                }

            }

        }

    }

    public void setGameRound(int gamecode, int round)
    {
        bool dfind = false;
        // Slots are scanned in order. A slot that already holds the code gets its round count
        // updated, and otherwise the first free slot (code below 1) is claimed for the code. If
        // every slot holds some other code, nothing is stored.
        for (int i = 0; i < m_GameRoundCode.Length; i++)
        {
            if(m_GameRoundCode[i]==gamecode)
            {
                m_GameRoundNum[i] = round;
                dfind = true;
                Log.Show("[setGameRound] gamecode: " + gamecode.ToString() + " round: " + round.ToString());
                break;
            }

            if (m_GameRoundCode[i]<1)
            {
                m_GameRoundCode[i] = gamecode;
                m_GameRoundNum[i] = round;
                Log.Show("[setGameRound] gamecode: " + gamecode.ToString() + " round: " + round.ToString());
                break;
            }

        }
    }

    public int GetGameRound(GameType game)
    {
        // Games 211 to 217 are looked up as 201 to 207, so each pair shares the same fixed count,
        // table entry and default.
        if (game == GameType.Game211) game = GameType.Game201;
        if (game == GameType.Game212) game = GameType.Game202;
        if (game == GameType.Game213) game = GameType.Game203;
        if (game == GameType.Game214) game = GameType.Game204;
        if (game == GameType.Game215) game = GameType.Game205;
        if (game == GameType.Game216) game = GameType.Game206;
        if (game == GameType.Game217) game = GameType.Game207;

        int iround = 0;
        // Fixed counts take precedence, so these games never consult the table.
        switch (game)
        {
            case GameType.Game511: iround = 8; break;
            case GameType.Game101: iround = 8; break;
            case GameType.Game310: iround = 8; break;
            case GameType.Game402: iround = 13; break;
            case GameType.Game505: iround = 1; break;
            case GameType.Game603: iround = 8; break;
            case GameType.Game510: iround = 15; break;
            case GameType.Game602: iround = 8; break;
            case GameType.Game306: iround = 8; break;
            case GameType.Game208: iround = 15; break;
            case GameType.Game102: iround = 8; break;
            case GameType.Game209: iround = 15;break;
            case GameType.Game308: iround = 15; break;
            case GameType.Game604: iround = 8;break;
            case GameType.Game405: iround = 12;break;
            default: break;
        }

        // The table is searched only when it has more than 10 slots, matching on the enum's
        // integer value. A found entry of 0 or less still falls through to the defaults.
        if (iround < 1 && m_GameRoundCode!=null && m_GameRoundCode.Length>10)
        {
            for (int i = 0; i < m_GameRoundCode.Length; i++)
            {
                if (m_GameRoundCode[i] == (int)game)
                {
                    iround = m_GameRoundNum[i];
                    break;
                }
            }
        }

        // Worked example: Game212 becomes Game202, has no fixed count, and with no table entry
        // ends here at 15. A game that appears in none of the lists returns 0.
        if (iround <1)
        {
            switch (game)
            {
                case GameType.Game201: iround = 10; break;
                case GameType.Game202: iround = 15; break;
                case GameType.Game203: iround = 15; break;
                case GameType.Game204: iround = 15; break;
                case GameType.Game205: iround = 20; break;
                case GameType.Game206: iround = 20; break;
                case GameType.Game207: iround = 20; break;
                case GameType.Game211: iround = 10; break;
                case GameType.Game212: iround = 15; break;
                case GameType.Game213: iround = 15; break;
                case GameType.Game214: iround = 15; break;
                case GameType.Game215: iround = 20; break;
                case GameType.Game216: iround = 20; break;
                case GameType.Game217: iround = 20; break;

                case GameType.Game301: iround = 15; break;
                case GameType.Game309: iround = 15; break;
                case GameType.Game302: iround = 15; break;
                case GameType.Game303: iround = 15; break;
                case GameType.Game304: iround = 15; break;
                case GameType.Game305: iround = 15; break;
                case GameType.Game306: iround = 8; break;
                case GameType.Game307: iround = 15; break;
                case GameType.Game401: iround = 10; break;
                case GameType.Game406: iround = 15; break;
                case GameType.Game403: iround = 12; break;
                case GameType.Game404: iround = 12; break;
                case GameType.Game501: iround = 8; break;
                case GameType.Game502: iround = 8; break;
                case GameType.Game503: iround = 10; break;
                case GameType.Game504: iround = 8; break;
                case GameType.Game512: iround = 8; break;
                case GameType.Game505: iround = 1; break;
                case GameType.Game509: iround = 10; break;
                case GameType.Game601: iround = 15; break;

                case GameType.Game801: iround = 25; break;
                case GameType.Game802: iround = 8; break;
                case GameType.Game803: iround = 25; break;
                default: break;
            }

        }

        Log.Show("[GetGameRound] Game:" + game.ToString() + " Rounds:" + iround.ToString());
        return iround;
    }

    /// <summary>
    /// Reads the first run of ASCII digits and ignores everything else. Tracing "No.12 of 30": 'N',
    /// 'o' and '.' are skipped, '1' gives 1, '2' gives 12, and the space stops the loop, so the
    /// result is 12. A null, empty or digit-free string returns 0.
    /// </summary>
    public int RankingStrToInt(string rankingstr)
    {
        int irank = 0;

        if (!string.IsNullOrEmpty(rankingstr))
        {
            char[] cnum = rankingstr.ToCharArray();

            bool dfind = false;
            for (int i = 0; i < cnum.Length; i++)
            {
                if (cnum[i] > '/' && cnum[i] < ':')
                {
                    irank = irank * 10 + cnum[i] - '0';
                    dfind = true;
                }
                else
                {
                    if (dfind) break;
                }
            }
        }
        //其他字母去掉
        return irank;
    }

    public static string GetLocalString(string key)
    {
        string str = string.Empty;

        // The empty starting value is simply replaced by whatever the I2 localization lookup
        // returns for the key.
        str = I2.Loc.ScriptLocalization.Get(key);

        return str;

    }

    /// <summary>
    /// Textures load from Resources under Country/ followed by the code. Under Simplified Chinese,
    /// "TW" loads the "TW_1" asset instead.
    /// </summary>
    public static Texture GetLocationTexture(string location)
    {
        if (location.CompareTo("TW")==0 && I2.Loc.LocalizationManager.CurrentLanguage== "ChineseSimplified")
        {
            location = location + "_1";
        }
        return Resources.Load("Country/" + location) as Texture;
    }

    /// <summary>
    /// Swaps 1 and 2 and returns any other value unchanged: 2 gives 1, 1 gives 2, and 3 gives 3.
    /// </summary>
    public static int TeamPlayerLoc(int val)
    {
        int topval = val;
        if (val == 2)
        {
            topval = 1;
        }
        else if (val == 1)
        {
            topval = 2;
        }

        return topval;
    }
    /// <summary>
    /// Returns an empty string for a missing file, an empty file, or any logged exception, so
    /// callers cannot tell these cases apart.
    /// </summary>
    public string ReadFileStr(string path)
    {
        string str = string.Empty;
        try
        {
            if (File.Exists(path))
            {
                byte[] b = File.ReadAllBytes(path);
                if (b != null && b.Length > 0)
                {
                    str = Encoding.UTF8.GetString(b);
                }
            }
        }
        catch (System.Exception e)
        {
            Log.Show(e.Message);
        }

        return str;

    }

    /// <summary>
    /// Encodes the text as UTF-8 and replaces the whole file. Exceptions are logged instead of
    /// thrown.
    /// </summary>
    public bool WriteFileStr(string path, string str)
    {
        bool dok = false;
        try
        {
            byte[] data = System.Text.Encoding.UTF8.GetBytes(str);
            File.WriteAllBytes(path, data);
        }
        catch (System.Exception e)
        {
            Log.Show(e.Message);
        }

        return dok;


    }
    /// <summary>
    /// Returns true when the file is gone afterwards, including when it never existed. It returns
    /// false only when an exception was caught.
    /// </summary>
    public bool DeleteFile(string path)
    {
        bool dok = false;
        try
        {
            if (File.Exists(path))
            {
                File.Delete(path);
            }

            dok = true;
        }
        catch (System.Exception e)
        {
            dok = false;
            Log.Show(e.Message);
        }

        return dok;
    }

    public void LoadSetting()
    {
        // Content of 3 characters or fewer is replaced by a default node with IsSuperV set to "N".
        // This covers a missing or unreadable file, since ReadFileStr then returns an empty
        // string.
        string str = ReadFileStr(m_settingpath);
        if (str.Length>3)
        {
            m_settingJson = JSON.Parse(str);
        }
        else
        {
            m_settingJson = JSON.Parse("{ \"IsSuperV\": \"N\"}");
        }

        // BusinessFlag is turned into IsBusiness only here, so changing BusinessFlag has no effect
        // on IsBusiness until LoadSetting runs again. Only text that compares equal to "true" sets
        // it.
        if(BusinessFlag.CompareTo("true")==0)
        {
            IsBusiness = true;
        }
        else
        {
            IsBusiness = false;
        }
    }

    public void SaveSetting()
    {
        // The save path is echoed to the Android Bluetooth bridge log only when that bridge
        // instance exists.
        if (bluetoothAndroid.s_instance != null)
        {
            bluetoothAndroid.s_instance.ShowLog("savesetting\n" + m_settingpath);
        }

        // The in-memory node overwrites setting.txt, and the reload that follows keeps derived
        // state such as IsBusiness in line with what was saved.
        WriteFileStr(m_settingpath, m_settingJson.ToString());
        LoadSetting();
    }

    public bool IsSuperV
    {
        get
        {
            return false;
        }

        set
        {
            // Setting true also sets GlobalData.MAXIDLETIME_NOTMENU to 99. Setting false only
            // writes "N" and leaves that value as it was.
            if (value == true)
            {
                GlobalData.MAXIDLETIME_NOTMENU = 99;
                m_settingJson["IsSuperV"] = "Y";
            }
            else
            {
                m_settingJson["IsSuperV"] = "N";
            }
        }
    }

    public string PerferedDev
    {
        get
        {
            // When the key is absent, the getter returns an empty string. The setter stores the
            // text in the shared node, and it lasts across runs only after SaveSetting.
            if (m_settingJson["PerferedDev"] != null)
            {
                return m_settingJson["PerferedDev"].Value;
            }
            return string.Empty;
        }

        set
        {
            m_settingJson["PerferedDev"] = value;
        }
    }

    public string PerferedCom
    {
        get
        {
            if (m_settingJson["PerferedCom"] != null)
            {
                return m_settingJson["PerferedCom"].Value;
            }
            return string.Empty;
        }

        set
        {
            m_settingJson["PerferedCom"] = value;
        }
    }

    public string BusinessFlag
    {
        // The getter returns an empty string when the key is absent, which LoadSetting treats the
        // same as any non-"true" value: IsBusiness becomes false.
        get
        {
            if (m_settingJson["BusinessFlag"] != null)
            {
                return m_settingJson["BusinessFlag"].Value;
            }
            return string.Empty;
        }

        set
        {
            m_settingJson["BusinessFlag"] = value;
        }
    }

    public string BusinessAccount
    {
        // Like the other settings, an absent key reads as an empty string, and a new value reaches
        // the file only when SaveSetting runs.
        get
        {
            if (m_settingJson["BusinessAccount"] != null)
            {
                return m_settingJson["BusinessAccount"].Value;
            }
            return string.Empty;
        }

        set
        {
            m_settingJson["BusinessAccount"] = value;
        }
    }

    public string BusinessPassword
    {
        get
        {
            if (m_settingJson["BusinessPassword"] != null)
            {
                return m_settingJson["BusinessPassword"].Value;
            }
            return string.Empty;
        }

        set
        {
            m_settingJson["BusinessPassword"] = value;
        }
    }

    public string BusinessIdentfyCode
    {
        get
        {
            if (m_settingJson["BusinessIdentfyCode"] != null)
            {
                return m_settingJson["BusinessIdentfyCode"].Value;
            }
            return string.Empty;
        }

        set
        {
            m_settingJson["BusinessIdentfyCode"] = value;
        }
    }

    /// <summary>
    /// Maps 0 to 3 onto NOI_OPEN to NOI_MASTER and those four codes back onto 0 to 3, so for these
    /// eight values two calls return the input. For example, 2 gives 1026 and 1026 gives 2. Any
    /// other input returns 0, the same result NOI_OPEN produces.
    /// </summary>
    public static int IOsetConvert(int val)
    {
        int newval = 0;
        if (val == 0)
        {
            newval = NOI_OPEN;
        }
        else if (val == 1)
        {
            newval = NOI_DOUBLE;
        }
        else if (val == 2)
        {
            newval = NOI_TRIBLE;
        }
        else if (val == 3)
        {
            newval = NOI_MASTER;
        }
        else if (val == NOI_OPEN)
        {
            newval = 0;
        }
        else if (val == NOI_DOUBLE)
        {
            newval = 1;
        }
        else if (val == NOI_TRIBLE)
        {
            newval = 2;
        }
        else if (val == NOI_MASTER)
        {
            newval = 3;
        }

        return newval;
    }

    /// <summary>
    /// Builds a decimal number from digits and ignores every other character. Digits before any '.'
    /// extend the whole part. After a '.', each digit adds its value times a weight that starts at
    /// 0.1 and shrinks tenfold. Tracing "B3.25": B is skipped, 3 gives 3, '.' sets the weight to
    /// 0.1, 2 adds 0.2, and 5 adds 0.05, giving about 3.25 as a float. A null or empty string
    /// returns 0.
    /// </summary>
    public static float RatingStrToNum(string ratingstr)
    {
        float frate = 0;
        int i = 0;
        if (string.IsNullOrEmpty(ratingstr)) return frate;
        char[] cnum = ratingstr.ToCharArray();
        float num2 = 1;

        for (i = 0; i < cnum.Length; i++)
        {//不要用到A~Z，避免影響到下面的判斷式
            // Capital letters take this empty branch and skip the digit test. Like every other
            // non-digit, they add nothing.
            if (cnum[i] > '@' && cnum[i] < '[')
            {
            }
            else if (cnum[i] > '/' && cnum[i] < ':')
            {
                if(num2>=1)
                {
                    frate = frate * 10 + cnum[i] - '0';
                }
                else
                {
                    frate += (cnum[i] - '0') * num2;
                    num2 = num2 * 0.1f;
                }
            }
            // This check runs on every character after the digit branch, so the new weight applies
            // from the next character on. Each '.' resets the weight to 0.1, so "1.2.3" gives 1 +
            // 0.2 + 0.3 = 1.5.
            if (cnum[i] == '.')
            {
                num2 = 0.1f;
            }
        }

        Log.Show("[RatingStrToNum]" + ratingstr + " "+ frate.ToString());
        //其他字母去掉
        return frate;
    }
    public static void ShowLog(string str)
    {
        // The message goes to the Android Bluetooth bridge log only when its instance exists;
        // otherwise it is dropped.
        if (bluetoothAndroid.s_instance != null)
        {
            bluetoothAndroid.s_instance.ShowLog(str);
        }
    }

    /// <summary>
    /// The integer is cast straight to GameType, so any value is accepted; one that matches no case
    /// below yields "Unknown".
    /// </summary>
    public static string GetGameName(int gamecode)
    {
        return GetGameName((GameType)gamecode);
    }
    public static string GetGameName(GameType gamecode)
    {
        string str = "Unknown";
        switch (gamecode)
        {
            case GameType.Game211: str = I2.Loc.ScriptLocalization.Get("Menu2D_Freeze301"); break;
            case GameType.Game212: str = I2.Loc.ScriptLocalization.Get("Menu2D_Freeze501"); break;
            case GameType.Game213: str = I2.Loc.ScriptLocalization.Get("Menu2D_Freeze701"); break;
            case GameType.Game214: str = I2.Loc.ScriptLocalization.Get("Menu2D_Freeze901"); break;
            case GameType.Game215: str = I2.Loc.ScriptLocalization.Get("Menu2D_Freeze1101"); break;
            case GameType.Game216: str = I2.Loc.ScriptLocalization.Get("Menu2D_Freeze1301"); break;
            case GameType.Game217: str = I2.Loc.ScriptLocalization.Get("Menu2D_Freeze1501"); break;
            case GameType.Game101: str = I2.Loc.ScriptLocalization.Get("Menu2D_CountUp"); break;
            case GameType.Game201: str = I2.Loc.ScriptLocalization.Get("Menu2D_Game301"); break;
            case GameType.Game202: str = I2.Loc.ScriptLocalization.Get("Menu2D_Game501"); break;
            case GameType.Game203: str = I2.Loc.ScriptLocalization.Get("Menu2D_Game701"); break;
            case GameType.Game204: str = I2.Loc.ScriptLocalization.Get("Menu2D_Game901"); break;
            case GameType.Game205: str = I2.Loc.ScriptLocalization.Get("Menu2D_Gam1101"); break;
            case GameType.Game206: str = I2.Loc.ScriptLocalization.Get("Menu2D_Game1301"); break;
            case GameType.Game207: str = I2.Loc.ScriptLocalization.Get("Menu2D_Game1501"); break;
            case GameType.Game301: str = I2.Loc.ScriptLocalization.Get("Menu2D_CRStandard"); break;
            case GameType.Game309: str = I2.Loc.ScriptLocalization.Get("Menu2D_CR200"); break;
            case GameType.Game302: str = I2.Loc.ScriptLocalization.Get("Menu2D_CRLow"); break;
            case GameType.Game303: str = I2.Loc.ScriptLocalization.Get("Menu2D_CRHidden"); break;
            case GameType.Game304: str = I2.Loc.ScriptLocalization.Get("Menu2D_CRCT"); break;
            case GameType.Game305: str = I2.Loc.ScriptLocalization.Get("Menu2D_CRWild"); break;
            case GameType.Game310: str = I2.Loc.ScriptLocalization.Get("Menu2D_CricketCountUp"); break;
            case GameType.Game306: str = I2.Loc.ScriptLocalization.Get("Menu2D_CRHammer"); break;
            case GameType.Game307: str = I2.Loc.ScriptLocalization.Get("Menu2D_CRTeam"); break;
            case GameType.Game401: str = I2.Loc.ScriptLocalization.Get("Menu2D_Hunter"); break;
            case GameType.Game406: str = I2.Loc.ScriptLocalization.Get("Menu2D_Hunter701"); break;
            case GameType.Game402: str = I2.Loc.ScriptLocalization.Get("Menu2D_Bermuda"); break;
            case GameType.Game403: str = I2.Loc.ScriptLocalization.Get("Menu2D_TicTacToe"); break;
            case GameType.Game404: str = I2.Loc.ScriptLocalization.Get("Menu2D_Expedition"); break;
            case GameType.Game501: str = I2.Loc.ScriptLocalization.Get("Menu2D_HOD"); break;
            case GameType.Game502: str = I2.Loc.ScriptLocalization.Get("Menu2D_BigBull"); break;
            case GameType.Game503: str = I2.Loc.ScriptLocalization.Get("Menu2D_Roulette"); break;
            case GameType.Game504: str = I2.Loc.ScriptLocalization.Get("Menu2D_FSeven"); break;
            case GameType.Game505: str = I2.Loc.ScriptLocalization.Get("Menu2D_BeerHunter"); break;
            case GameType.Game512: str = I2.Loc.ScriptLocalization.Get("Menu2D_SuperBartender"); break;
            case GameType.Game511: str = I2.Loc.ScriptLocalization.Get("Menu2D_ShootOut"); break;
            case GameType.Game506: str = I2.Loc.ScriptLocalization.Get("Menu_TxtAllYouCanPlay1"); break;
            case GameType.Game507: str = I2.Loc.ScriptLocalization.Get("Menu_TxtAllYouCanPlay2"); break;
            case GameType.Game508: str = I2.Loc.ScriptLocalization.Get("Menu_TxtAllYouCanPlay3"); break;
            case GameType.Game601: str = I2.Loc.ScriptLocalization.Get("Menu2D_Horse"); break;
            case GameType.Game602: str = I2.Loc.ScriptLocalization.Get("Menu2D_Archery"); break;
            case GameType.Game603: str = I2.Loc.ScriptLocalization.Get("Menu2D_Sniper"); break;
            case GameType.Game701: str = I2.Loc.ScriptLocalization.Get("Menu2D_SuperV"); break;

            // These three cases return fixed numeric text rather than a localized string.
            case GameType.Game702: str = "301"; break;
            case GameType.Game703: str = "501"; break;
            case GameType.Game708: str = "701"; break;
            case GameType.Game704: str = I2.Loc.ScriptLocalization.Get("Menu2D_301CR"); break;
            case GameType.Game705: str = I2.Loc.ScriptLocalization.Get("Menu2D_501CR"); break;
            case GameType.Game706: str = I2.Loc.ScriptLocalization.Get("Menu2D_701CR"); break;
            case GameType.Game707: str = I2.Loc.ScriptLocalization.Get("Menu2D_Cricket"); break;
            // These count-up variants share the Menu2D_CountUp key with Game101, so they display
            // the same name.
            case GameType.Game208: str = I2.Loc.ScriptLocalization.Get("Menu2D_CountUp"); break;
            case GameType.Game308: str = I2.Loc.ScriptLocalization.Get("Menu2D_CountUp"); break;
            case GameType.Game102: str = I2.Loc.ScriptLocalization.Get("Menu2D_CountUp"); break;
            case GameType.Game604: str = I2.Loc.ScriptLocalization.Get("Menu2D_CountUp"); break;
            case GameType.Game405: str = I2.Loc.ScriptLocalization.Get("Menu2D_CountUp"); break;

            // The practice modes below are the only 8xx codes named here; any other code keeps
            // "Unknown".
            case GameType.Game509: str = I2.Loc.ScriptLocalization.Get("Menu2D_Boxing"); break;
            
            case GameType.Game801: str = I2.Loc.ScriptLocalization.Get("Menu2D_Double_Practice"); break;
            case GameType.Game803: str = I2.Loc.ScriptLocalization.Get("Menu2D_Triple_Practice"); break;
            case GameType.Game802: str = I2.Loc.ScriptLocalization.Get("Menu2D_Bull_Practice"); break;
        }

        return str;
    }

}
