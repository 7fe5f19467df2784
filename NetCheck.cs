/*
 * Polls a web address on a background thread every 15 seconds and publishes whether it answered
 * with a 2xx status through two static flags. StartCheckNet starts the endless loop, and readers
 * should trust isOnline only once hasValue is true.
 */
using UnityEngine;
using System.Threading;
using System.Net;

public static class NetCheck
{
    public static bool hasValue;
    public static bool isOnline;

    /// <summary>
    /// The host comes from the DARTS_SERVER environment variable when it is set, otherwise from the
    /// fallback host; the scheme is always plain http.
    /// </summary>
    public static readonly string chinaUseUrl = "http://" + (System.Environment.GetEnvironmentVariable("DARTS_SERVER") ?? "www.baidu.com");
    public const string otherUseUrl = "https://www.google.com";

    private const int reCheckTime = 15000;

    public static void StartCheckNet()
    {
        Thread loomThread = new Thread(() =>
        {
            GetUrlStatus(chinaUseUrl);
        });
        loomThread.Start();
    }

    public static void GetUrlStatus(string resource)
    {
        for (; ; )
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(resource);
            try
            {
                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                {
                    // A 200 response counts as online; GetResponse throws on 4xx and 5xx answers,
                    // so those end up in the catch below.
                    isOnline = (int)response.StatusCode < 299 && (int)response.StatusCode >= 200;
                }
            }
            catch
            {
                isOnline = false;
            }
            // This is set after the first attempt whether it succeeded or failed, marking isOnline
            // as a real result rather than its default.
            hasValue = true;
            Thread.Sleep(reCheckTime);
        }
    }
}
