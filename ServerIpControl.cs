/*
 * Builds every server address from one host choice. The static constructor runs ChangeControl(0)
 * before any field is read, and each later call rewrites all the addresses together. The Java API
 * uses port 8080 and the PHP API port 8000 on the chosen host. DARTS_SERVER replaces both with its
 * single host:port and gives its host part to the lobby and webcam relay. The MAC address is read
 * once, when the class is first used.
 */
using System;
using System.Linq;
using System.Net.NetworkInformation;

/// <summary>
/// Addresses of the game's servers. ChangeControl(0) picks the global server set, ChangeControl(1)
/// the ChineseSimplified one. When the environment variable DARTS_SERVER (host:port) is set, every
/// address points at that one server instead, with the same paths.
/// </summary>
public static class ServerIpControl
{
    public static bool IS_TEST = false;

    /// <summary>
    /// This machine's MAC address, "AA:BB:CC:DD:EE:FF".
    /// </summary>
    public static string MACHINE_MAC = ReadMac();

    // Java member API: /member, /member/login, /coin, /consume, /bundle, /version, /is_gamekey.
    public static string BIG_BOARD_SERVER_IP;
    public static string PICUPLOAD_IP;

    // PHP member API.
    public static string FxPersonal_IP;
    public static string FxBuyBackground_IP;
    public static string FxDelBackground_IP;
    public static string FxUseBackground_IP;
    public static string FxSetCustomText_IP;
    public static string FxDeleteCustomText_IP;
    public static string FxEffectPreview_IP;
    public static string FxBackgroundPreview_IP;
    public static string CustomText_IP;
    public static string Announcement_IP;
    public static string AnnouncementRead_IP;
    public static string ADVERTISING_IP;
    public static string RANKINGS_LIST_IP;
    public static string SEND_FEEDBACK_IP;
    public static string BUSINESSLOGIN_IP;
    public static string BUSSINESSREGISTERED_IP;
    public static string VersionVPoint_IP;
    public static string StoredValue_IP;
    public static string ONLINE_PlAYER_PORTRAIT;

    // Host names: the online lobby (TCP), the web camera relay (TCP) and the voice server (HTTP).
    public static string ONLINE_IP;
    public static string WEBCAM_SERVER;
    public static string AUDIO_SERVER;

    static ServerIpControl()
    {
        // Because this runs before first access, the address fields are never null when read;
        // ChangeControl(1) later overwrites every one of them.
        ChangeControl(0);
    }

    /// <summary>
    /// 0: the global servers, 1: the ChineseSimplified servers.
    /// </summary>
    public static void ChangeControl(int p_server)
    {
        // The variable is read on each call, so a value set after start takes effect at the next
        // ChangeControl.
        string server = Environment.GetEnvironmentVariable("DARTS_SERVER");
        string host = p_server == 1 ? "api.backuphost.example" : "api.mainhost.example";
        string java = "http://" + host + ":8080";
        string php = "http://" + host + ":8000";
        string other = "game-server.invalid";
        if (!string.IsNullOrEmpty(server))
        {
            java = php = "http://" + server;
            other = server.Split(':')[0];
        }

        BIG_BOARD_SERVER_IP = java + "/CalsaTroAPIs";
        PICUPLOAD_IP = BIG_BOARD_SERVER_IP + "/member/photo";

        string member = php + "/MemberAPI";
        FxPersonal_IP = member + "/fxPersonal.php";
        FxBuyBackground_IP = member + "/fxBuyBackground.php";
        FxDelBackground_IP = member + "/fxDelBackground.php";
        FxUseBackground_IP = member + "/fxUseBackground.php";
        FxSetCustomText_IP = member + "/fxSetCustomText.php";
        FxDeleteCustomText_IP = member + "/fxDeleteCustomText.php";
        // The preview and download paths end in "/" so that a file name can be appended.
        FxEffectPreview_IP = member + "/download/fx/preview/";
        FxBackgroundPreview_IP = member + "/download/fx/bak/";
        CustomText_IP = member + "/customText.php";
        Announcement_IP = member + "/announcement.php";
        AnnouncementRead_IP = member + "/announcementRead.php";
        ADVERTISING_IP = member + "/advertising.php";
        RANKINGS_LIST_IP = member + "/rankingsList.php";
        SEND_FEEDBACK_IP = member + "/feedback.php";
        BUSINESSLOGIN_IP = member + "/businessLogin.php";
        BUSSINESSREGISTERED_IP = member + "/businessRegistered.php";
        VersionVPoint_IP = member + "/versionVPoint.php";
        StoredValue_IP = member + "/storedValue.php";
        ONLINE_PlAYER_PORTRAIT = member + "/download/portrait/";

        // The lobby and webcam relay get a bare host, while the voice server keeps the port from
        // DARTS_SERVER when it is set.
        ONLINE_IP = other;
        WEBCAM_SERVER = other;
        AUDIO_SERVER = string.IsNullOrEmpty(server) ? other : server;
    }

    private static string ReadMac()
    {
        try
        {
            // Takes the first non-loopback interface with a six-byte address, in the order the
            // system lists them, so a machine with several adapters reports whichever comes first.
            NetworkInterface nic = NetworkInterface.GetAllNetworkInterfaces().FirstOrDefault(n =>
                n.NetworkInterfaceType != NetworkInterfaceType.Loopback && n.GetPhysicalAddress().GetAddressBytes().Length == 6);
            if (nic != null)
            {
                // Each byte becomes two upper-case hex digits, joined by colons.
                return string.Join(":", nic.GetPhysicalAddress().GetAddressBytes().Select(b => b.ToString("X2")));
            }
        }
        catch (Exception)
        {
        }
        // Reached when no interface qualifies or when listing the interfaces throws.
        return "00:00:00:00:00:00";
    }
}
