/*
 * Opens the first webcam once access is granted and draws its image over the top-left quarter of
 * the screen. It keeps scanning the screen for a barcode and writes any decoded text to the linked
 * UI Text. OnGUI starts a scan whenever flag is true; scan clears flag before its first yield and
 * sets it again after decoding, so only one scan runs at a time. The camera stops when the
 * component is disabled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class scan_QRCode : MonoBehaviour
{
	// Use this for initialization
	void Start()
	{
		StartCoroutine(open_Camera());
	}

	void OnGUI()
	{
		if (myCam != null && myCam.isPlaying)
		{
            GUI.DrawTexture(new Rect(0, 0, Screen.width / 2, Screen.height / 2), myCam);
            if (flag)
            {
                StartCoroutine(scan());
            }
        }
	}

	WebCamTexture myCam;
	ZXing.BarcodeReader reader = new ZXing.BarcodeReader();
	ZXing.Result res;
	public Text text;
	private bool flag = true;

	IEnumerator open_Camera()
	{
		yield return Application.RequestUserAuthorization(UserAuthorization.WebCam);

		if (Application.HasUserAuthorization(UserAuthorization.WebCam))
		{
			// The device is asked for 720 by 450 at 45 frames per second, though it may choose
			// other values.
			myCam = new WebCamTexture(WebCamTexture.devices[0].name, 720, 450, 45);
			myCam.Play();
		}
	}


	IEnumerator scan()
	{

		{
			flag = false;
			Texture2D t2D = new Texture2D(Screen.width, Screen.height);
			yield return new WaitForEndOfFrame();
			t2D.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0, false);
			t2D.Apply();

			
			res = reader.Decode(t2D.GetPixels32(), t2D.width, t2D.height);
			// Each scan creates a new full-screen texture, so it is destroyed here once decoded to
			// avoid piling up textures.
			Destroy(t2D);
			if (res != null)
			{
				text.text = res.Text;
                Debug.Log(res.Text);
            }
		    flag = true;
		}
	}

	private void OnDisable()
	{
		if (myCam != null)
			myCam.Stop();
	}
}
