/*
 * Turns a string into a QR code texture with ZXing. One static writer, set for 256 × 256 UTF-8 QR
 * output, is built on first use and reused after that. Each call encodes to Color32 pixels and
 * copies them into a new texture, which belongs to the caller.
 */
using UnityEngine;
using ZXing;
using ZXing.Common;

public class QRcodeGererator : MonoBehaviour {

    private static int QRSIZE = 256;
    // Use this for initialization


    static private EncodingOptions m_option;
    static private BarcodeWriter m_writer;

    void Start () {
	
	}

	//=======================
	//	initqrcodewriter
	//=======================
	static private void initqrcodewriter()
	{
        EncodingOptions option_t = new ZXing.QrCode.QrCodeEncodingOptions
        {
			DisableECI = true,
			Width = QRSIZE,
			Height = QRSIZE,
			CharacterSet = "UTF-8"
		};
      
        m_option = option_t;
		m_writer = new BarcodeWriter();
		m_writer.Format = BarcodeFormat.QR_CODE;
		m_writer.Options = m_option;
	}


	//=======================
	//	GenerateQRCode
	//=======================
	public static Texture2D GenerateQRCodeTexture(string datastr)
	{
		Color32[] pixels;
		if (m_writer == null) {
			initqrcodewriter ();
		}
		pixels = m_writer.Write(datastr);

		// The texture size must equal the writer's output size, so that the 256 × 256 = 65536
		// pixels match what SetPixels32 expects.
		Texture2D texture = new Texture2D(QRSIZE, QRSIZE, TextureFormat.BGRA32, false);
		texture.SetPixels32(pixels);
		texture.Apply();
		return texture;
	}

	// Update is called once per frame
	void Update () {
	
	}
}
