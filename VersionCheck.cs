/*
 * Compares this build's version with the one the server reports and offers a download when the
 * server's version is newer. Start polls NetCheck every 0.5 s until it has a value, then checks
 * once per run through the static isChecked. Offline, it shows a hint instead. Both versions pass
 * through VersionToInt before comparison, and confirming the popup opens the server's version page
 * and, if exitGame is set, quits.
 */
using UnityEngine;
using System.Collections;
using I2.Loc;

public class VersionCheck : MonoBehaviour {
	public const string LOCALVERSION = "01.61";
	public const string PATCHVERSION = ".11";
	public static bool isChecked = false;
	public static bool exitGame = false;

	string versionType = "now";
	string machineType = "1";

	public static string serverVersion = string.Empty;
	IEnumerator Start () {
		NetCheck.StartCheckNet ();
		while (!NetCheck.hasValue) {
			yield return new WaitForSeconds (0.5f);
		}
		if (!isChecked) {
			StartCheckVersion ();
		}
	}

	void StartCheckVersion () {
		if (NetCheck.isOnline) {
			
			StartCoroutine(CheackVersion());
		} else {
			PopupSystem.DisplayHintMessage (ScriptLocalization.Get("Popup_NetCheckFail"), null);
		}
	}

	IEnumerator CheackVersion () {
		// Set before the request, so a later Start does not send a second one.
		isChecked = true;
		WWW url = new WWW (ServerIpControl.BIG_BOARD_SERVER_IP + "/version?machine_type=" + machineType + "&version_type=" + versionType);
		yield return url;
		serverVersion = url.text;
		Log.Show ("@ServerVersion:" + serverVersion);
		int doubleServerVersion = VersionToInt(serverVersion);
		string localVersion = LOCALVERSION + PATCHVERSION;

		int doubleLocalVersion = VersionToInt(localVersion);

		// Example: the local "01.61.11" gives 16111; the server's "01.62" becomes "0162", is
		// padded to "016200" and gives 16200, which is greater, so the popup shows.
		if (doubleServerVersion > doubleLocalVersion) { // new version available
			string message = "V" + serverVersion + "\n" + ScriptLocalization.Get("Popup_CheckVersion");
			PopupSystem.DisplayHintMessage (message, () => {
				Application.OpenURL (ServerIpControl.BIG_BOARD_SERVER_IP + "/version/" + serverVersion);
				if (exitGame) {
					Application.Quit ();
				}
			});
		}
	}

	int VersionToInt(string p_version){
		int tmp_int = 0;
		string[] sArrays = System.Text.RegularExpressions.Regex.Split(p_version,@"\.");
		string tmp_string = string.Empty;
		for (int i = 0 ; i < sArrays.Length ; i++) {
			tmp_string += sArrays [i];
		}
		// Pads on the right to at least as many digits as the local version, so shorter server
		// strings compare digit by digit; int.Parse throws on any non-digit.
		tmp_string = tmp_string.PadRight (Mathf.Max (5, (LOCALVERSION + PATCHVERSION).Replace (".", "").Length), '0');
		tmp_int = int.Parse (tmp_string);
		return tmp_int;
	}
}
