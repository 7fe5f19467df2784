/*
 * Keeps top-score lists per game type in a JSON file under GameData/DailyRankings in persistent
 * storage, with one file per day, week or month depending on saveType. The constructor loads the
 * file for a given time, or starts with empty lists when there is none. AddData reloads the file
 * for the current time, inserts the score in rank order, trims the list and writes the data back.
 * All seven lists live in one DailyRankingsAllData object, so every save rewrites every list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

public class DailyRankingsData{

    /// <summary>
    /// 保存タイプ
    /// </summary>
    enum SaveType
    {
        Day,    //日
        Week,   //週
        Month,  //月
    }

    /// <summary>
    /// Chooses the file name: Day gives yyyy-MM-dd, while Week and Month give a start_to_end range
    /// in the same format.
    /// </summary>
    SaveType saveType = SaveType.Day;    //保存タイプ

    /// <summary>
    /// The maximum number of entries kept per list; AddData drops any entry ranked past this.
    /// </summary>
    int dailyRankingsSaveCount = 50;    //保存するデータの件数

    string path = "/GameData/DailyRankings";    //デイリーランキング情報が入ったフォルダへのパス

    public DailyRankingsAllData dailyRankingsAllData;   //デイリーランキングのデータ保存用

    #region クラス
    /// <summary>
    /// デイリーランキング情報
    /// </summary>
    [System.Serializable]
    public class DailyRankingsData_one
    {
        public string userName;     //ユーザーネーム
        public int score;   //スコア
        public string Country;   //国

        /// <summary>
        /// Parameter order is name, country, then score, which differs from the field order.
        /// </summary>
        public DailyRankingsData_one(string p_userName, string p_Country, int p_count)
        {
            userName = p_userName;
            Country = p_Country;
            score = p_count;
        }
    }

    /// <summary>
    /// デイリーランキングのリスト
    /// </summary>
    [System.Serializable]
    public class DailyRankingsAllData
    {
        public List<DailyRankingsData_one> hatTrick_Rankings;   //ヘアトリック
        public List<DailyRankingsData_one> Three_InThe_Black_Rankings;  //トリプルブラック
        public List<DailyRankingsData_one> Three_InThe_Bed_kRankings;   //トリプルレッド
        public List<DailyRankingsData_one> WhitHorse_Rankings;  //ホワイトホース
        public List<DailyRankingsData_one> Ton80_Rankings;  //トン80
        public List<DailyRankingsData_one> CountUp_Rankings;  //カウントアップ
        public List<DailyRankingsData_one> Sniper_Rankings; //スナイパー

    }
    #endregion

    /// <summary>
    /// The list AddData is editing. It is a reference into dailyRankingsAllData, so inserts change
    /// the data that is then saved.
    /// </summary>
    private List<DailyRankingsData_one> _targetList;

    /// <summary>
    /// Leaves dailyRankingsAllData null; AddData loads it before use.
    /// </summary>
    public DailyRankingsData()
    {
    }

    /// <summary>
    /// 現在のDailyRankings情報を取得する
    /// </summary>
    /// <param name="p_time">現在の時間</param>
    public DailyRankingsData(string p_time)
    {

        string fileName = string.Empty;

        if (saveType == SaveType.Day)
        {
            // Convert.ToDateTime parses with the current culture and throws on text it cannot
            // read.
            DateTime format = Convert.ToDateTime(p_time);
            fileName = string.Format("{0:D4}-{1:D2}-{2:D2}", format.Year, format.Month, format.Day);
        }
        else if (saveType == SaveType.Week)
        {
            DateTime format = Convert.ToDateTime(p_time);

            // DayOfWeek formatted with "d" gives its number, from Monday 1 to Saturday 6. For
            // example, a Wednesday (3) moves back two days to Monday, and the range ends six days
            // later.
            DateTime fixstartDate = format.AddDays(1 - Convert.ToInt32(format.DayOfWeek.ToString("d")));
            DateTime endDate = fixstartDate.AddDays(6);

            string startDate = string.Format("{0:D4}-{1:D2}-{2:D2}", fixstartDate.Year, fixstartDate.Month, fixstartDate.Day);
            string end = string.Format("{0:D4}-{1:D2}-{2:D2}", endDate.Year, endDate.Month, endDate.Day);


            fileName = startDate + "_to_" + end;
        }
        else if (saveType == SaveType.Month)
        {
            DateTime format = Convert.ToDateTime(p_time);

            // Moving back Day-1 days reaches the 1st; for example, day 17 goes back 16 days.
            // Adding a month and taking away one day then gives the month's last day.
            DateTime startDate = format.AddDays(1 - format.Day);
            DateTime endDate = startDate.AddMonths(1).AddDays(-1);

            string start = string.Format("{0:D4}-{1:D2}-{2:D2}", startDate.Year, startDate.Month, startDate.Day);
            string end = string.Format("{0:D4}-{1:D2}-{2:D2}", endDate.Year, endDate.Month, endDate.Day);

            fileName = start + "_to_" + end;
        }

        string directry = Application.persistentDataPath + path + "/" + fileName + ".json";

        // A missing file gives fresh empty lists rather than null ones.
        if (File.Exists(directry))
        {
            dailyRankingsAllData = JsonUtility.FromJson<DailyRankingsAllData>(GetDailyRankings(fileName));
        }
        else
        {
            CreateDailyRankgingsData();
        }
    }

    /// <summary>
    /// リストを保存したjsonファイルを取得
    /// </summary>
    /// <param name="p_time">現在の日付</param>
    /// <returns></returns>
    public string GetDailyRankings(string p_time)
    {
        // p_time is the file name without its extension, as the callers build it. An unreadable or
        // empty file gives an empty string, and any error is only logged.
        string directoryPath = Application.persistentDataPath + path + "/" + p_time + ".json";

        string tmpString = string.Empty;

        try
        {
            if (File.Exists(directoryPath))
            {
                byte[] b = File.ReadAllBytes(directoryPath);

                if (b != null && b.Length > 0)
                {
                    tmpString = Encoding.UTF8.GetString(b);
                }
            }
        }
        catch (Exception e)
        {
            Debug.LogWarning(e.Message);
        }

        return tmpString;
    }


    /// <summary>
    /// デイリーランキングにデータを格納する
    /// </summary>
    /// <param name="p_type">P types.</param>
    /// <param name="p_userName">格納する人</param>
    /// <param name="p_usercountry">国</param>
    /// <param name="p_score">格納する記録</param>
    public void AddData(DailyRankingsType p_type, string p_userName, string p_usercountry, int p_score)
    {
        string fileName = string.Empty;

        if (saveType == SaveType.Day)
        {
            // Uses the local clock rather than a passed time, so a score is filed under the
            // current period.
            DateTime format = DateTime.Now;
            fileName = string.Format("{0:D4}-{1:D2}-{2:D2}", format.Year, format.Month, format.Day);
        }
        else if (saveType == SaveType.Week)
        {
            DateTime format = DateTime.Now;

            DateTime startDate = format.AddDays(1 - Convert.ToInt32(format.DayOfWeek.ToString("d")));
            DateTime endDate = startDate.AddDays(6);

            string start = string.Format("{0:D4}-{1:D2}-{2:D2}", startDate.Year, startDate.Month, startDate.Day);
            string end = string.Format("{0:D4}-{1:D2}-{2:D2}", endDate.Year, endDate.Month, endDate.Day);

            fileName = start + "_to_" + end;
        }
        else if (saveType == SaveType.Month)
        {
            DateTime format = DateTime.Now;

            DateTime startDate = format.AddDays(1 - format.Day);
            DateTime endDate = startDate.AddMonths(1).AddDays(-1);

            string start = string.Format("{0:D4}-{1:D2}-{2:D2}", startDate.Year, startDate.Month, startDate.Day);
            string end = string.Format("{0:D4}-{1:D2}-{2:D2}", endDate.Year, endDate.Month, endDate.Day);

            fileName = start + "_to_" + end;

        }

        string directry = Application.persistentDataPath + path + "/" + fileName + ".json";

        // The file is read again on each call, so the insert works on what is stored now rather
        // than on lists loaded earlier.
        if (File.Exists(directry))
        {
            dailyRankingsAllData = JsonUtility.FromJson<DailyRankingsAllData>(GetDailyRankings(fileName));
        }
        else
        {
            CreateDailyRankgingsData();
        }


        _targetList = GetTargetList(p_type);

        int count = _targetList.Count;

        //記録を入れるリストの始点から終点にかけて
        for (int i = 0; i < _targetList.Count; i++)
        {
            //記録が達している場合
            if (p_score >= _targetList[i].score)
            {
                //達した順位が出る
                count = i;
                break;
            }
        }

        if (count < 0)
        {
            count = 0;
        }

        //記録(ユーザーネーム国）を達した順位に入れる
        _targetList.Insert(count, new DailyRankingsData_one(p_userName, p_usercountry, p_score));

        // With 50 entries already stored, an insert makes 51 and the lowest is dropped, which may
        // be the new entry itself.
        while (_targetList.Count > dailyRankingsSaveCount)
        {
            //リストの最後尾を消して上書き
            _targetList.RemoveAt(_targetList.Count - 1);
        }

        //全て保存
        SaveDailyRankings(fileName);
    }

    /// <summary>
    /// デイリーリストの作成
    /// </summary>
    void CreateDailyRankgingsData()
    {
        // Every list starts empty, so AddData can insert into a new period's file straight away.
        dailyRankingsAllData = new DailyRankingsAllData();

        dailyRankingsAllData.hatTrick_Rankings = new List<DailyRankingsData_one>();
        dailyRankingsAllData.Three_InThe_Black_Rankings = new List<DailyRankingsData_one>();
        dailyRankingsAllData.Three_InThe_Bed_kRankings = new List<DailyRankingsData_one>();
        dailyRankingsAllData.WhitHorse_Rankings = new List<DailyRankingsData_one>();
        dailyRankingsAllData.Ton80_Rankings = new List<DailyRankingsData_one>();
        dailyRankingsAllData.CountUp_Rankings = new List<DailyRankingsData_one>();
        dailyRankingsAllData.Sniper_Rankings = new List<DailyRankingsData_one>();
    }

    /// <summary>
    /// 編集するリストを取得
    /// </summary>
    /// <param name="p_type">List取得したい対象</param>
    /// <returns></returns>
    List<DailyRankingsData_one> GetTargetList(DailyRankingsType p_type)
    {
        switch (p_type)
        {
            case DailyRankingsType.hatTrick:
                return dailyRankingsAllData.hatTrick_Rankings;

            case DailyRankingsType.Three_InThe_Black:
                return dailyRankingsAllData.Three_InThe_Black_Rankings;
            case DailyRankingsType.Three_InThe_Bed:
                return dailyRankingsAllData.Three_InThe_Bed_kRankings;
            case DailyRankingsType.WhitHorse:
                return dailyRankingsAllData.WhitHorse_Rankings;
            case DailyRankingsType.Ton80:
                return dailyRankingsAllData.Ton80_Rankings;
            case DailyRankingsType.CountUp:
                return dailyRankingsAllData.CountUp_Rankings;
            case DailyRankingsType.Sniper:
                return dailyRankingsAllData.Sniper_Rankings;
            default:
                // Any other type falls back to the hat-trick list.
                return dailyRankingsAllData.hatTrick_Rankings;
        }
    }

    /// <summary>
    /// デイリーランキングを保存
    /// </summary>
    void SaveDailyRankings(string p_time)
    {
        string savePath = Application.persistentDataPath + path + "/" + p_time + ".json";

        try
        {
            // The data is serialized before the folder is created. Exceptions are logged as
            // warnings and are not passed to the caller.
            byte[] b = Encoding.UTF8.GetBytes(JsonUtility.ToJson(dailyRankingsAllData));
            if (!File.Exists(Application.persistentDataPath + path))
            {
                // CreateDirectory does nothing when the folder already exists.
                Directory.CreateDirectory(Application.persistentDataPath + path);
            }
            File.WriteAllBytes(savePath, b);
        }
        catch (Exception e)
        {
            Debug.LogWarning(e.Message);
        }
    }

}
