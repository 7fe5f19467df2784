/*
 * Runs a timed free-play session whose state lives in static fields and is kept in a DataSaver
 * record named "AllPlayData". On Start the component restores a saved session only if its
 * allowance has not yet run out. While AllYouCanPlay_Mod is set, each FixedUpdate calls starttime,
 * which either ends the session or recomputes the hours, minutes and seconds left. The record is
 * written on the first in-time tick of a session and again when the session ends or is cleared, so
 * a restart can resume from the stored start time.
 */
using UnityEngine;
using System;

public class AllYouCanPlayManger : MonoBehaviour {

    /// <summary>
    /// Start of the current session, from which remaining time is measured; reset to the current
    /// time whenever a session ends or is cleared.
    /// </summary>
    public static DateTime lastSendTime = DateTime.Now;
    public static int hourAllPlay = 3600;
    public static string cardName;
    public static string cardNumber;
    public static bool AllYouCanPlay_Mod = false;
    public static bool AllYouNameChange = false;
    public static int allSeconds = 0;
    public static int allMin = 0;
    public static int nowSecond = 0;
    public static int nowMin = 0;
    public static int nowhour = 0;
    public static int totalSecond = 0;
    public static int alltime = 0;
    /// <summary>
    /// Set after the first save of a running session so later ticks skip disk writes; cleared when
    /// a session ends so the next session saves again.
    /// </summary>
    private static bool isSaveAllYouCanPlayData = false;



    // Use this for initialization
    void Start () {
        // An expired or missing record leaves the static defaults in place.
        bool isHasAllYouCanPlayData = CheckHasAllYouCanPlay();
        if (isHasAllYouCanPlayData)
        {
            GetAllYouCanPlayData();
        }
    }
	
	// Update is called once per frame
	void Update () {
    }

    void FixedUpdate()
    {
        if (AllYouCanPlay_Mod)
        {
            AllYouNameChange = true;
            starttime();
        }
    }

    public static void starttime()
    {
        TimeSpan startTime = DateTime.Now - lastSendTime;
        // The allowance is one hour for free_1h, two for free_2h and three for free_3h; any other
        // game type keeps the previous alltime.
        switch (Game.Type)
        {
            case GameType.free_1h:
                alltime = hourAllPlay;
                break;
            case GameType.free_2h:
                alltime = hourAllPlay * 2;
                break;
            case GameType.free_3h:
                alltime = hourAllPlay * 3;
                break;
        }

        if (startTime.TotalSeconds > alltime)
        {
            lastSendTime = DateTime.Now;
            AllYouCanPlay_Mod = false;
            cardName = string.Empty;
            cardNumber = string.Empty;
            AllYouNameChange = false;
            
            // Persists the cleared state so a restart does not resume the finished session.
            SaveAllYouCanPlayData();
            isSaveAllYouCanPlayData = false;
        }
        else {
            switch (Game.Type)
            {
                case GameType.free_1h:
                    totalSecond = hourAllPlay;
                    break;
                case GameType.free_2h:
                    totalSecond = hourAllPlay * 2;
                    break;
                case GameType.free_3h:
                    totalSecond = hourAllPlay * 3;
                    break;
            }
            // Remaining seconds are split into clock parts; for example, free_2h with 1000 s
            // elapsed gives 7200 - 1000 = 6200 s, so nowSecond is 20, allMin 103, nowMin 43 and
            // nowhour 1.
            allSeconds = totalSecond - (int)startTime.TotalSeconds;
            nowSecond = allSeconds % 60;
            allMin = allSeconds / 60;
            nowMin = allMin % 60;
            nowhour = allMin / 60;
            if (!isSaveAllYouCanPlayData) {
                isSaveAllYouCanPlayData = true;
                SaveAllYouCanPlayData();
            }
        }
    }

    /// <summary>
    /// True only when a record exists and fewer seconds than its stored allowance have passed since
    /// its stored start; the local alltime hides the static field and holds the saved value.
    /// </summary>
    private static bool CheckHasAllYouCanPlay () {
        DataSaver allPlayDataSaver = new DataSaver("AllPlayData");
        AllPlayData allPlayData = (AllPlayData)allPlayDataSaver.Load();
        if (allPlayData != null)
        {
            DateTime lastTime = allPlayData.allYouCanPlayLastStartTime;
            int alltime = allPlayData.alltime;
            TimeSpan startTime = DateTime.Now - lastTime;
            if (startTime.TotalSeconds < alltime)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        else
        {
            return false;
        }        
    }

    /// <summary>
    /// Loads the existing record or makes a new one, then overwrites its seven session fields with
    /// the current statics before writing it back.
    /// </summary>
    public static void SaveAllYouCanPlayData () {
        DataSaver allPlayDataSaver = new DataSaver("AllPlayData");
        AllPlayData allPlayData = (AllPlayData)allPlayDataSaver.Load();
        if (allPlayData == null)
        {
            allPlayData = new AllPlayData();
        }
        allPlayData.allYouCanPlayLastStartTime = lastSendTime;
        allPlayData.cardName = cardName;
        allPlayData.cardNumber = cardNumber;
        allPlayData.AllYouCanPlay_Mod = AllYouCanPlay_Mod;
        allPlayData.AllYouNameChange = AllYouNameChange;
        allPlayData.alltime = alltime;
        allPlayData.totalSecond = totalSecond;
        allPlayDataSaver.Save(allPlayData);
    }

    /// <summary>
    /// Start calls this only after CheckHasAllYouCanPlay has confirmed a current record, so the
    /// FixedUpdate countdown resumes from the stored start time.
    /// </summary>
    public void GetAllYouCanPlayData () {
        DataSaver allPlayDataSaver = new DataSaver("AllPlayData");
        AllPlayData allPlayData = (AllPlayData)allPlayDataSaver.Load();
        if (allPlayData == null)
        {
            allPlayData = new AllPlayData();
        }
        lastSendTime = allPlayData.allYouCanPlayLastStartTime;
        cardName = allPlayData.cardName;
        cardNumber = allPlayData.cardNumber;
        AllYouCanPlay_Mod = allPlayData.AllYouCanPlay_Mod;
        AllYouNameChange = allPlayData.AllYouNameChange;
        alltime = allPlayData.alltime;
        totalSecond = allPlayData.totalSecond;
    }
    /// <summary>
    /// Ends a session from outside the countdown, with the same reset and save as the expiry branch
    /// of starttime.
    /// </summary>
    public static void ClearAllYouCanPlayData()
    {
        lastSendTime = DateTime.Now;
        AllYouCanPlay_Mod = false;
        cardName = string.Empty;
        cardNumber = string.Empty;
        AllYouNameChange = false;
        
        SaveAllYouCanPlayData();
        isSaveAllYouCanPlayData = false;
    }
}
