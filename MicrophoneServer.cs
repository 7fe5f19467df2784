/*
 * Builds requests to the audio server. SendLine posts bytes as a multipart file field, and
 * ReadLine fetches data for player 0's member_id; both return the unfinished WWW for the caller to
 * poll.
 */
using UnityEngine;

using System.Net.Sockets;

public static class MicrophoneServer
{
    public static string onlineMemberId = string.Empty;
	public static WWW SendLine(byte[] cmd)
	{
        WWWForm form = new WWWForm();
        form.AddBinaryData("data", cmd, "sound.dat");

        WWW www = new WWW("http://" + ServerIpControl.AUDIO_SERVER + "/?id=" + onlineMemberId, form);
		return www;
	}
	public static WWW ReadLine()
	{
        WWW www = new WWW("http://" + ServerIpControl.AUDIO_SERVER + "/?id=" + PlayerInfoPool.GetInfo(0, "member_id", null));
		return www;
	}
}
