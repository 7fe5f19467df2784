/*
 * Captures the end-of-game screen with share overlays and hands the JPG bytes to the bluetooth
 * object for sharing. Start hides the share button and text in business mode and sets the
 * localized share text. onShare hides the close button, shows the overlays and starts the capture
 * coroutine, which restores the original state afterwards.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class ShareScreen : MonoBehaviour {

	public GameObject m_ShareBtn;
	public GameObject m_ShareText;
	public GameObject m_ShareMask;
	public GameObject m_ShareLogo;
	public GameObject m_ShareLogo2;
	public GameObject m_ShareBanner;
	public GameObject m_CloseReBtn;
	public Rect m_screenRect;
	public string m_screenshotpath;
	// Use this for initialization
	void Start () {
		ScreenShotInit ();
		m_ShareText.GetComponent<Text> ().text = I2.Loc.ScriptLocalization.Get ("Game_Over_Share");

	}

	// Update is called once per frame
	void Update () {
	}

	private void ScreenShotInit()
	{
		if (GameParams.GetInstance ().IsBusiness == true) {
			m_ShareBtn.SetActive (false);
			m_ShareText.SetActive (false);
		} else {
			m_ShareBtn.SetActive (true);
			m_ShareText.SetActive (true);
		}
	}

	public void onShare()
	{
		// Overlays are toggled only when all four are assigned. The close button itself is not
		// checked.
		if (m_ShareMask != null && m_ShareLogo != null && m_ShareLogo2 != null && m_ShareBanner != null) {
			m_CloseReBtn.gameObject.SetActive(false);
			m_ShareMask.SetActive (true);
			m_ShareLogo.SetActive (true);
			m_ShareLogo2.SetActive (true);
			m_ShareBanner.SetActive (true);
		}
		StartCoroutine(doShareScreen ());
	}

	IEnumerator doShareScreen()
	{
		// m_screenRect change to share screen button not depend
		if (m_screenRect.width != Screen.width || m_screenRect.height != Screen.height)
		{
			m_screenRect = new Rect(0, 0, Screen.width, Screen.height);
		}


		// Waiting for the end of this frame lets the overlays switched on in onShare be rendered
		// into the captured image.
		yield return new WaitForEndOfFrame();   

		Texture2D ttx;
		//設定好截圖範圍大小為Rect矩形大籨
		ttx = new Texture2D((int)Screen.width,(int)Screen.height,TextureFormat.RGB24,true);
		//截圖
		ttx.ReadPixels(m_screenRect,0,0);
		//存取所有螢幕截圖的圖色資料存至Texture2D
		ttx.Apply();
		//存取檔案為.jpg
		byte[] savedatajpg = ttx.EncodeToJPG();

		GameObject.Find ("/bluetoothObject").GetComponent<bluetoothAndroid> ().ShareScreenShot (savedatajpg);

		if (m_ShareMask != null && m_ShareLogo != null && m_ShareLogo2 != null && m_ShareBanner != null) {

			// In random tournament and online games the close button stays hidden after sharing.
			if(Game.Type == GameType.GAME_TOURNAMENT_RANDOM || Online.IsOnlineGame)
			{
				
			}
			else
			{
				m_CloseReBtn.gameObject.SetActive(true);
			}

			m_ShareMask.SetActive (false);
			m_ShareLogo.SetActive (false);
			m_ShareLogo2.SetActive (false);
			m_ShareBanner.SetActive (false);
		}
	}
}
