using UnityEngine;

/// <summary>
/// Device and card status that the device scripts write and the menus read: the dart board's
/// Bluetooth link, the coin box link, the server link and the card number just read.
/// </summary>
public static class PublicStuShow
{
    /// <summary>
    /// The card number the card reader read last. Reading it takes it, so each swipe is acted on
    /// once by the screen that polls it.
    /// </summary>
    public static string Card { get { string c = card; card = string.Empty; return c; } set { card = value; } }
    private static string card = string.Empty;

    private static int s_btstu = 0;
    private static int s_comstu = 0;
    private static int s_onlinestu = 0;

    /// <summary>
    /// 1 while the dart board is connected over Bluetooth, 0 otherwise.
    /// </summary>
    public static int s_getBTstu()
    {
        return s_btstu;
    }

    public static void s_setBTstu(int p_stu)
    {
        s_btstu = p_stu;
    }

    /// <summary>
    /// 1 while the coin box is connected, 0 otherwise.
    /// </summary>
    public static int s_getComStu()
    {
        return s_comstu;
    }

    public static void s_setComStu(int p_stu)
    {
        s_comstu = p_stu;
    }

    /// <summary>
    /// 1: the server answered, 2: it did not.
    /// </summary>
    public static void sOnlineShow(int p_stu)
    {
        if (s_onlinestu != p_stu)
        {
            Debug.Log("[PublicStuShow] " + (p_stu == 1 ? "online" : "offline"));
        }
        s_onlinestu = p_stu;
    }

    /// <summary>
    /// Minutes the machine may stay offline (the price table's entry 998); 0 or less keeps the
    /// current limit.
    /// </summary>
    public static void SetMaxOfflineTimeout(int p_minutes)
    {
        if (p_minutes > 0)
        {
            GlobalData.MAXOFFLINETIMEMINUTES = p_minutes;
        }
    }
}
