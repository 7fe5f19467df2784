/*
 * Lets static code check a player token through this component's coroutine runner. Awake stores
 * the GameObject in a static field, so CheckTokenVaild works only after this object has awoken.
 * checkToken requests the member endpoint with the token as a header. If the reply lacks a member
 * id, it removes the pooled player holding that token and shows an expiry hint.
 */
using UnityEngine;
using System.Collections;

public class PlayerInfoCtrl : MonoBehaviour {
	public static GameObject m_GameObject;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

	void Awake()
	{
		m_GameObject = gameObject;
	}


	public static void CheckTokenVaild(string token)
	{
		m_GameObject.GetComponent<PlayerInfoCtrl> ().TokenCheck (token);
	}
	public void TokenCheck(string token)
	{
		StartCoroutine(checkToken(token));
	}
	IEnumerator checkToken(string token)
	{
		WWW dataUrl = new WWW (ServerIpControl.BIG_BOARD_SERVER_IP + "/member", null, Online.BuildTokenHeader (token));
		yield return dataUrl;

		// An error that still comes with response headers counts as a server answer. An error
		// without headers leaves the pool untouched.
		if (dataUrl.text != null && (string.IsNullOrEmpty (dataUrl.error) || dataUrl.responseHeaders.Count > 0)) {
			// A non-empty member id means the token is still accepted, so nothing changes.
			if (Online.GetJsonField (dataUrl.text, "member_id") != string.Empty) {
				yield break;
			}
			for (int i = 0; i < PlayerInfoPool.playerAmount; i++) {
				if (PlayerInfoPool.tokens [i].CompareTo (token) == 0) {
					PlayerInfoPool.RemoveInfo (i);
					// Falls back to fixed English text when the localized string is empty or one
					// character long.
					if (I2.Loc.ScriptLocalization.Get ("PlayerInfo_expired").Length > 1) {
						PopupSystem.DisplayHintMessage (I2.Loc.ScriptLocalization.Get ("PlayerInfo_expired"), null);
					} else {
						PopupSystem.DisplayHintMessage ("User token expired. Please Login again.", null);
					}
					break;
				}
			}
		}
	}
}
