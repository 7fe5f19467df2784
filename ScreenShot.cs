/*
 * Makes sure a ScreenShot folder exists under the persistent data path at start. Then, on request,
 * it captures the full screen as JPG bytes. OnScreenShot shows a marker and starts the coroutine.
 * The coroutine waits for the end of the frame, reads the screen into a texture, encodes it and
 * hands the bytes to the bluetooth object's share call before hiding the marker.
 */
using UnityEngine;
using System.Collections;
using System.IO;

public class ScreenShot : MonoBehaviour {

	public GameObject m_screenshotbtn;
	public GameObject m_screenshotmark;
	public Rect m_screenRect;
	public string m_screenshotpath;
	// Use this for initialization
	void Start () {
		ScreenShotInit ();
	}

	// Update is called once per frame
	void Update () {
	}

	private void ScreenShotInit()
	{
		m_screenshotpath = Application.persistentDataPath + "/ScreenShot";;
		if (!Directory.Exists(m_screenshotpath))
		{
			Directory.CreateDirectory(m_screenshotpath);
		}
	}

	public void OnScreenShot()
	{
		if (m_screenshotmark != null) {
			m_screenshotmark.SetActive (true);
		}
		StartCoroutine(doScreenShot ());
	}



	IEnumerator doScreenShot()
	{
		// m_screenRect change to share screen button not depend
		if (m_screenRect.width != Screen.width || m_screenRect.height != Screen.height)
		{
            m_screenRect = new Rect(0, 0, Screen.width, Screen.height);
            Debug.Log("screen size:"+ Screen.width.ToString() + Screen.height.ToString());
		}
		

		// ReadPixels is called only after the frame has finished rendering, so the capture holds
		// the complete frame.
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

		if (m_screenshotmark != null) {
			m_screenshotmark.SetActive (false);
		}
	}

}
