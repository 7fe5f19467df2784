/*
 * Checks the result of a server request and fetches a group id from the server. GetServerStatus
 * hands a WWW request to a coroutine that waits a bounded number of frames and then clears
 * DataPush.isSendPushData. If the STATUS response header contains 401, the coroutine asks
 * PlayerInfoCtrl to check each of the first PlayerInfoPool.playerAmount tokens. GetGroupId starts
 * a coroutine that sends the first pooled token as a header to /bundle and passes the parsed
 * integer to a callback.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System;
using UnityEngine.SceneManagement;

public class PlayerInfoUploader : MonoBehaviour {

	/// <summary>
	/// A null request is ignored, and no coroutine starts.
	/// </summary>
	public void GetServerStatus(WWW status) {
		if (status != null) {
			StartCoroutine(GetServerStatusStart(status));
		}
	}

	IEnumerator GetServerStatusStart(WWW status) {
		float starttime = Time.time;
        int _count = 0;
        // The 60-frame bound means that, at 60 frames per second, the wait lasts about one second;
        // after that the code goes on even if the request is unfinished.
        while (!status.isDone && _count < 60) { 
            _count += 1; // Because this method has not response when there is no network action
            yield return null; // So I change it to a countdown timer
		}
		float costtime = Time.time - starttime;
		if (status.isDone) {
			Log.Show("[GetServerStatusStart] OK");
		} else {
			Log.Show("[GetServerStatusStart] stoped");
		}
		// Cleared whether the request finished or the wait ran out, and before the header check,
		// so an exception below cannot leave it set.
		DataPush.isSendPushData = false;
		try {
			if (status.responseHeaders.ContainsKey("STATUS")) {
				Log.Show("[GetServerStatusStart] use time:" + costtime.ToString() + "statu code:" + status.responseHeaders["STATUS"]);
				var code = status.responseHeaders["STATUS"] as string;
				// Matched by substring, so any STATUS value that contains "401" triggers the token
				// checks.
				if (code.Contains("401")) {
					Log.Show("[GetServerStatusStart] token expired");
					Log.Show("[GetServerStatusStart] check tokens");
					for (int i = 0; i < PlayerInfoPool.playerAmount; i++) {
						PlayerInfoCtrl.CheckTokenVaild(PlayerInfoPool.tokens[i]);
					}
				}
			}
		} catch {
				
		}
	}
	
	public int GetGroupId() {
		int id = 0;
		// A 0 from the server leaves id unchanged.
		StartCoroutine(StartGetGroupId((returnValue) => {
			if (returnValue != 0) {
				id = returnValue;
			}
		}));
		return id;
	}

	IEnumerator StartGetGroupId(System.Action<int> result) {
		var header = new Dictionary<string, string>(){
			{PlayerInfoPool.headerString,PlayerInfoPool.tokens[0]}
		};
		// Null post data with a header dictionary makes this a GET request that carries the token
		// under PlayerInfoPool.headerString.
		WWW dataUrl = new WWW(ServerIpControl.BIG_BOARD_SERVER_IP + "/bundle", null, header);

		yield return dataUrl;
		// int.Parse throws on a body that is not a plain integer, and in that case result is never
		// called.
		result(int.Parse(dataUrl.text));
	}
}
