/*
 * Reads the screen once after start and logs any barcode ZXing finds in it. The coroutine waits
 * for the end of the frame so that ReadPixels copies a fully rendered image.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class QRCode : MonoBehaviour
{
	// Use this for initialization
	void Start()
	{
		StartCoroutine(scan());
	}

	IEnumerator scan()
	{
		{
			Texture2D t2D = new Texture2D(Screen.width, Screen.height);
			yield return new WaitForEndOfFrame();
			
			ZXing.BarcodeReader reader = new ZXing.BarcodeReader();
			t2D.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0, false);
			t2D.Apply();
			ZXing.Result res = reader.Decode(t2D.GetPixels32(), t2D.width, t2D.height);
			if (res != null)
			{
				Debug.Log(res.Text);
			}
		}
	}
}
