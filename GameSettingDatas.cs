/*
 * Keeps the game's settings as one in-memory JSON object that is loaded from, and written back to,
 * a UTF-8 file under the app's persistent data folder. GetInstance hands out one shared object.
 * LoadData must run first, because it is the only place the JSON object is created. After that,
 * each property reads or writes one key, and getters fall back to a fixed default when the key is
 * missing. Setters store every value as a string and change memory only, until SaveSettingData
 * rewrites the whole file. When the file is absent or empty, LoadData fills the object from an
 * older saved SettingData record through SyncData.
 */
using UnityEngine;
using System;
using System.IO;
using System.Text;
using I2.Loc;
using I2.Loc.SimpleJSON;
public class GameSettingDatas
{
    /// <summary>
    /// Full path of the settings file, set once in the constructor.
    /// </summary>
    private string m_settingsavepath = "";
    /// <summary>
    /// Raw text of the file as last loaded, kept beside the parsed object; it is only assigned when
    /// the file held data.
    /// </summary>
    private string m_settingjsonstring;

    /// <summary>
    /// Parsed settings. This is null until LoadData runs; after that, LoadData's finally block
    /// guarantees an object, even if it is empty.
    /// </summary>
    private JSONClass m_settingjson;
    /// <summary>
    /// Single shared instance, created on demand by GetInstance.
    /// </summary>
    private static GameSettingDatas m_instance = null;
    /// <summary>
    /// Private, so instances only come from GetInstance.
    /// </summary>
    private GameSettingDatas()
    {

        // The path is fixed per device. The GameData folder itself is not created here, so writing
        // needs that folder to exist.
        m_settingsavepath = Application.persistentDataPath + "/GameData/GameSetting.json";


    }
    /// <summary>
    /// Creates the instance on the first call and returns that same object on every later call;
    /// loading is a separate step through LoadData.
    /// </summary>
    public static GameSettingDatas GetInstance()
    {
        if (m_instance == null)
        {
            m_instance = new GameSettingDatas();
        }
        return m_instance;
    }

    public void LoadData()
    {

        try
        {
            // ReadFileStr returns an empty string, not an exception, when the file is missing,
            // empty or unreadable, so all three cases take the migration branch below.
            string setthingstr = ReadFileStr(m_settingsavepath);
            if (setthingstr != null && setthingstr.Length > 0)
            {
                m_settingjsonstring = setthingstr;
                // If the parsed root is not a JSON object, the cast throws. The catch logs it, and
                // the finally block leaves an empty object, so every getter then returns its
                // default.
                m_settingjson = (JSONClass)JSON.Parse(setthingstr, null);
            }
            else
            {
                // Fresh object for a first start or an empty file. It is filled from the old save
                // below and reaches disk only through SaveSettingData.
                m_settingjson = new JSONClass();
                //读以前的档案

                DataSaver datas = new DataSaver("settingData");
                // If the old record cannot be loaded or is not a SettingData, the exception is
                // caught below and the empty object created above is kept.
                SettingData da = (SettingData)datas.Load();
                SyncData(da);
            }
        }
        catch (Exception pe)
        {
            // Failures are only logged; LoadData never rethrows.
            Debug.Log(pe.Message);
        }
        finally
        {

            // Runs whether or not an exception happened, so after LoadData every property can use
            // m_settingjson without a null check.
            if (m_settingjson == null)
            {
                m_settingjson = new JSONClass();
            }
        }

    }
    /// <summary>
    /// Serialises the whole current object, including every key set in memory since loading, and
    /// replaces the file's contents; write errors are logged inside WriteFileStr.
    /// </summary>
    public void SaveSettingData()
    {
        WriteFileStr(m_settingsavepath, m_settingjson.ToString());
    }
    public void SyncData1()
    {

    }

    /// <summary>
    /// Copies each field of the old SettingData record into the same keys the properties below
    /// read. Bools become lowercase "true"/"false" and numbers go through ToString. Keys it does
    /// not set, such as Brightness or CorrectionTime, keep returning their getter defaults. tdata
    /// must not be null.
    /// </summary>
    public void SyncData(SettingData tdata)
    {
        if (tdata.isFristOpenApp)
        {
            m_settingjson["isFristOpenApp"] = "true";
        }
        else
        {
            m_settingjson["isFristOpenApp"] = "false";
        }
        m_settingjson["languageID"] = tdata.languageID.ToString();
        m_settingjson["soundSwitch"] = tdata.soundSwitch.ToString();
        m_settingjson["redScore"] = tdata.redScore.ToString();
        m_settingjson["dartTime"] = tdata.dartTime.ToString();
        m_settingjson["lightSwitch"] = tdata.lightSwitch.ToString();
        m_settingjson["roundCount"] = tdata.roundCount.ToString();
        m_settingjson["zeroSensor"] = tdata.zeroSensor.ToString();
        m_settingjson["coinThreshold"] = tdata.coinThreshold.ToString();
        m_settingjson["missThreshold"] = tdata.missThreshold.ToString();
        if (tdata.is2Dmenu)
        {
            m_settingjson["is2Dmenu"] = "true";
        }
        else
        {
            m_settingjson["is2Dmenu"] = "false";
        }



        m_settingjson["GameRoundStr"] = tdata.GameRoundStr.ToString();
        m_settingjson["m_menutype"] = tdata.m_menutype.ToString();
        if (tdata.m_ledtips)
        {
            m_settingjson["m_ledtips"] = "true";
        }
        else
        {
            m_settingjson["m_ledtips"] = "false";
        }
        if (tdata.m_CloseQR)
        {
            m_settingjson["m_CloseQR"] = "true";
        }
        else
        {
            m_settingjson["m_CloseQR"] = "false";
        }

        m_settingjson["menu2D_Background"] = tdata.menu2D_Background.ToString();

    }
    /// <summary>
    /// A missing key counts as a first start (true). The setter writes bool.ToString, giving
    /// "True"/"False" with capitals, unlike SyncData's lowercase strings.
    /// </summary>
    public bool IsFirstOpenAPP
    {
        get
        {
            if (m_settingjson.HasKey("isFristOpenApp"))
            {

                return m_settingjson["isFristOpenApp"].AsBool;

            }

            return true;
        }
        set
        {
            m_settingjson["isFristOpenApp"] = value.ToString();
        }
    }

    /// <summary>
    /// Returns -1 when no language has been stored yet.
    /// </summary>
    public int LanguageID
    {
        get
        {
            if (m_settingjson.HasKey("languageID"))
            {
                return m_settingjson["languageID"].AsInt;
            }
            return -1;
        }
        set
        {
            m_settingjson["languageID"] = value.ToString();
        }
    }
    /// <summary>
    /// The int properties share one pattern. AsInt parses the stored string, and a missing key
    /// returns the getter's literal default (1 here) without writing it back.
    /// </summary>
    public int SoundSwitch
    {
        get
        {
            if (m_settingjson.HasKey("soundSwitch"))
            {
                return m_settingjson["soundSwitch"].AsInt;

            }
            return 1;
        }
        set
        {
            m_settingjson["soundSwitch"] = value.ToString();
        }
    }
    public int RedScore
    {
        get
        {
            if (m_settingjson.HasKey("redScore"))
            {
                return m_settingjson["redScore"].AsInt;

            }
            return 50;
        }
        set
        {
            m_settingjson["redScore"] = value.ToString();
        }
    }
    public int DartTime
    {
        get
        {
            if (m_settingjson.HasKey("dartTime"))
            {
                return m_settingjson["dartTime"].AsInt;

            }
            return 7;
        }
        set
        {
            m_settingjson["dartTime"] = value.ToString();
        }
    }
    public int LightSwitch
    {
        get
        {
            if (m_settingjson.HasKey("lightSwitch"))
            {
                return m_settingjson["lightSwitch"].AsInt;
            }
            return 1;
        }
        set
        {
            m_settingjson["lightSwitch"] = value.ToString();
        }
    }
    /// <summary>
    /// SyncData never sets this key, so on a migrated save it reads 50 until something assigns it.
    /// </summary>
    public int Brightness
    {
        get
        {
            if (m_settingjson.HasKey("Brightness"))
            {
                return m_settingjson["Brightness"].AsInt;
            }
            return 50;
        }
        set
        {
            m_settingjson["Brightness"] = value.ToString();
        }
    }
    public int RoundCount
    {
        get
        {
            if (m_settingjson.HasKey("roundCount"))
            {
                return m_settingjson["roundCount"].AsInt;
            }
            return 8;
        }
        set
        {
            m_settingjson["roundCount"] = value.ToString();
        }
    }
    public int ZeroSensor
    {
        get
        {
            if (m_settingjson.HasKey("zeroSensor"))
            {
                return m_settingjson["zeroSensor"].AsInt;
            }
            return 1;
        }
        set
        {
            m_settingjson["zeroSensor"] = value.ToString();
        }
    }
    public int CoinThreshold
    {
        get
        {
            if (m_settingjson.HasKey("coinThreshold"))
            {
                return m_settingjson["coinThreshold"].AsInt;
            }
            return 450;
        }
        set
        {
            m_settingjson["coinThreshold"] = value.ToString();
        }
    }
    public int MissThreshold
    {
        get
        {
            if (m_settingjson.HasKey("missThreshold"))
            {
                return m_settingjson["missThreshold"].AsInt;
            }
            return 60;
        }
        set
        {
            m_settingjson["missThreshold"] = value.ToString();
        }
    }

    public bool Is2Dmenu
    {
        get
        {
            if (m_settingjson.HasKey("is2Dmenu"))
            {
                return m_settingjson["is2Dmenu"].AsBool;
            }
            return false;
        }
        set
        {
            m_settingjson["is2Dmenu"] = value.ToString();
        }
    }

    /// <summary>
    /// Returns the stored text through Value, or an empty string when the key is absent.
    /// </summary>
    public string GameRoundStr
    {
        get
        {
            if (m_settingjson.HasKey("GameRoundStr"))
            {
                return m_settingjson["GameRoundStr"].Value;
            }
            return string.Empty;
        }
        set
        {
            m_settingjson["GameRoundStr"] = value.ToString();
        }
    }



    /// <summary>
    /// Stored with double.ToString and read back with AsDouble; 0 when absent.
    /// </summary>
    public double CorrectionTime
    {
        get
        {
            if (m_settingjson.HasKey("CorrectionTime"))
            {
                return m_settingjson["CorrectionTime"].AsDouble;
            }
            return 0;
        }
        set
        {
            m_settingjson["CorrectionTime"] = value.ToString();
        }
    }

    /// <summary>
    /// Uses key "m_menutype", the same key SyncData fills; 2 when absent.
    /// </summary>
    public int Menutype
    {
        get
        {
            if (m_settingjson.HasKey("m_menutype"))
            {
                return m_settingjson["m_menutype"].AsInt;
            }
            return 2;
        }
        set
        {
            m_settingjson["m_menutype"] = value.ToString();
        }
    }


    public bool ShowLedtips
    {
        get
        {
            if (m_settingjson.HasKey("m_ledtips"))
            {
                return m_settingjson["m_ledtips"].AsBool;
            }
            return true;
        }
        set
        {
            m_settingjson["m_ledtips"] = value.ToString();
        }
    }

    /// <summary>
    /// Apart from m_CloseQR and menu2D_Background, SyncData writes none of the keys from here on,
    /// so they start at their getter defaults.
    /// </summary>
    public bool ShowPPDMPR
    {
        get
        {
            if (m_settingjson.HasKey("m_ShowPPDMPR"))
            {
                return m_settingjson["m_ShowPPDMPR"].AsBool;
            }
            return true;
        }
        set
        {
            m_settingjson["m_ShowPPDMPR"] = value.ToString();
        }
    }
    public bool AutoICAP
    {
        get
        {
            if (m_settingjson.HasKey("m_AutoICAP"))
            {
                return m_settingjson["m_AutoICAP"].AsBool;
            }
            return false;
        }
        set
        {
            m_settingjson["m_AutoICAP"] = value.ToString();
        }
    }
    /// <summary>
    /// Reading this property can change the stored value. Example: stored 999 in business mode
    /// becomes "4" and returns 4. The same stored 999 outside business mode also becomes "4", but
    /// the getter still returns 999.
    /// </summary>
    public int ReturnDartsNumber
    {
        get
        {
            if (m_settingjson.HasKey("m_ReturnDartsNumber"))
            {
                if (m_settingjson["m_ReturnDartsNumber"].AsInt == 999)//當舊值是999時（舊值999指的是不限制飛鏢支數）更改為4（新的是限制4支飛鏢）
                {
                    // The rewrite changes only the in-memory object and reaches the file at the
                    // next SaveSettingData; it happens before the mode check, in both modes.
                    m_settingjson["m_ReturnDartsNumber"] = 4.ToString();
                }
                if (GlobalData.IsBusiness)//當時營業模式時 優先檢查是否讀取到值 新的值只會是 4支 到 20支區間 或是設為0則不限制
                {
                    return m_settingjson["m_ReturnDartsNumber"].AsInt;
                }
                else//不為營業模式時 不限制飛鏢支數
                {
                    return 999;
                }
            }
            else//沒有讀取到值時先檢查是否為營業模式
            {
                if (GlobalData.IsBusiness)//營業模式給予初始值 4 支
                {
                    return 4;
                }
                else//不為營業模式給予初始值 不限制
                {
                    return 999;
                }
            }
        }
        set
        {
            m_settingjson["m_ReturnDartsNumber"] = value.ToString();
        }
    }

    public int IdleTimeNumber
    {
        get
        {
            if (m_settingjson.HasKey("m_IdleTimeNumber"))
            {
                return m_settingjson["m_IdleTimeNumber"].AsInt;
            }
            return 7;
        }
        set
        {
            m_settingjson["m_IdleTimeNumber"] = value.ToString();
        }
    }

    public bool IsCloseQR
    {
        get
        {
            if (m_settingjson.HasKey("m_CloseQR"))
            {
                return m_settingjson["m_CloseQR"].AsBool;
            }
            return false;
        }
        set
        {
            m_settingjson["m_CloseQR"] = value.ToString();
        }
    }

    public int Menu2DBackground
    {
        get
        {
            if (m_settingjson.HasKey("menu2D_Background"))
            {
                return m_settingjson["menu2D_Background"].AsInt;
            }
            return 0;
        }
        set
        {
            m_settingjson["menu2D_Background"] = value.ToString();
        }
    }

    public bool AllYouCanPlayNeedCard
    {
        get {
            if (m_settingjson.HasKey("m_AllYouCanPlayNeedCard"))
            {
                return m_settingjson["m_AllYouCanPlayNeedCard"].AsBool;
            }
            return true;
        }
        set {
            m_settingjson["m_AllYouCanPlayNeedCard"] = value.ToString();
        }
    }



    /// <summary>
    /// Reads the whole file as bytes and decodes it as UTF-8. It returns an empty string when the
    /// file is missing, has no bytes, or reading throws (the message goes to Log.Show), so callers
    /// need only a length check.
    /// </summary>
    public  string ReadFileStr(string path)
    {

        string str = string.Empty;

        try
        {
            if (File.Exists(path))
            {
                byte[] data = File.ReadAllBytes(path);
                if (data != null && data.Length > 0)
                {
                    str = Encoding.UTF8.GetString(data);
                }
            }
        }
        catch (Exception e)
        {
            Log.Show(e.Message);
        }

        return str;
    }


    /// <summary>
    /// Encodes as UTF-8 and replaces the file in one call. File.WriteAllBytes creates the file but
    /// not its folder, so a missing GameData folder ends in a logged exception and nothing is
    /// written.
    /// </summary>
    public bool WriteFileStr(string path, string str)
    {
        bool result = false;

        try
        {
            byte[] data = Encoding.UTF8.GetBytes(str);
            File.WriteAllBytes(path, data);
        }
        catch (Exception e)
        {
            Log.Show(e.Message);

        }

        return result;
    }


    /// <summary>
    /// Coin totals are kept as ints in the same settings file; as with every setter, assigning only
    /// updates memory until SaveSettingData.
    /// </summary>
    public int cumulativeCoin
    {
        get
        {
            if (m_settingjson.HasKey("cumulativeCoin"))
            {
                return m_settingjson["cumulativeCoin"].AsInt;
            }
            return 0;
        }
        set
        {
            m_settingjson["cumulativeCoin"] = value.ToString();
        }
    }

    public int currentMonthCoin
    {
        get
        {
            if (m_settingjson.HasKey("currentMonthCoin"))
            {
                return m_settingjson["currentMonthCoin"].AsInt;
            }
            return 0;
        }
        set
        {
            m_settingjson["currentMonthCoin"] = value.ToString();
        }
    }

    /// <summary>
    /// Stored and returned as a raw string with no ToString or parsing. Its format is whatever the
    /// caller assigns, and a missing key gives an empty string.
    /// </summary>
    public string currentMonthCoinstartTime
    {
        get
        {
            if (m_settingjson.HasKey("currentMonthCoinstartTime"))
            {
                return m_settingjson["currentMonthCoinstartTime"];
            }
            return string.Empty;
        }
        set
        {
            m_settingjson["currentMonthCoinstartTime"] = value;
        }
    }


    public bool ProhibitGames
    {
        get
        {
            if (m_settingjson.HasKey("m_ProhibitGames"))
            {
                return m_settingjson["m_ProhibitGames"].AsBool;
            }
            return false;
        }
        set
        {
            m_settingjson["m_ProhibitGames"] = value.ToString();
        }
    }

    public string AnnouncementTime
    {
        get
        {
            if (m_settingjson.HasKey("AnnouncementTime"))
            {
                return m_settingjson["AnnouncementTime"];
            }
            return string.Empty;
        }
        set
        {
            m_settingjson["AnnouncementTime"] = value;
        }
    }
}
