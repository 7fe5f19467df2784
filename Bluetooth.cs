/*
 * Tracks a connection state, shows or hides an in-game cover text for it, and turns raw received
 * text into two-character codes. Process appends each received chunk to a static buffer and holds
 * back a lone character until more arrives. Once it has enough, it takes one two-character pair
 * and empties the buffer. Pairs other than AT, vd and VD are XORed in Decode with the key that the
 * last Encode call stored, so Encode must run first for decoded values to line up.
 */
using UnityEngine;

public static class Bluetooth {
	/// <summary>
	/// True only when BluetoothState is 3. The values 0 to 2 drive the searching and connecting
	/// texts in Process and give false here.
	/// </summary>
	public static bool State
	{
		get
		{
			if(BluetoothState == 3)
			{
				return true;
			}

			return false;
		}
	}

	public static int Error = 0;
	public static int BluetoothState = 0;
	public static string DeviceName = "CalsaTroH2";

    public static string Mac = "";
    private static byte key;
	private static string buffer = "";

	public static float FrameWait = 0f;

	public static int[] analog = new int[4];

	public static bool LastBull = false;
	public static bool LastDBull = false; 

	public static string Process(string recvString)
	{
		if(SceneMenu.InGame)
		{
			if(BluetoothState != 3)
			{
                if(GameObject.Find ("/bluetoothObject").transform.GetChild(1).gameObject.activeSelf == false)
                    GameObject.Find ("/bluetoothObject").transform.GetChild(1).gameObject.SetActive (true);
                
                switch(BluetoothState)
				{
				case 0:
				case 1:
					GameObject.Find ("/bluetoothObject/bluetoothCoverGame/mainText").GetComponent<TextMesh> ().text = "Searching CalsaTroH2 ...";
					break;

				case 2:
					GameObject.Find ("/bluetoothObject/bluetoothCoverGame/mainText").GetComponent<TextMesh> ().text = "CalsaTroH2 Connecting ...";
					break;

				case 3:
					GameObject.Find ("/bluetoothObject/bluetoothCoverGame/mainText").GetComponent<TextMesh> ().text = "CalsaTroH2 Connected.";
					break;
				}
			}
			else
			{
                if (GameObject.Find ("/bluetoothObject").transform.GetChild(1).gameObject.activeSelf == true)
					GameObject.Find ("/bluetoothObject/bluetoothCoverGame").SetActive (false);
			}
		}
		else
		{
            if(GameObject.Find ("/bluetoothObject").transform.GetChild(1).gameObject.activeSelf == true)
                GameObject.Find ("/bluetoothObject").transform.GetChild(1).gameObject.SetActive (false);
		}

		// A buffer of one character returns empty and is kept for the next call, so a pair split
		// over two chunks still joins up.
		buffer = buffer + recvString;

		if(buffer.Length <= 1)
		{
			return "";
		}

		string buff = "";
		string abc = buffer.Substring (0, 1);

		// While not connected, a single leading D, T or d is dropped before the pair is picked.
		if(BluetoothState != 3)
		{
			if(abc == "D" || abc == "T" || abc == "d")
			{
				buffer = buffer.Substring(1);
			}
		}

		// Example: buffer "ABCD" (even length) yields "CD"; buffer "ABC" (odd length) yields "AB"
		// and ignores the trailing character. Whatever is not picked is discarded.
		if (buffer.Length >= 2)
		{
			if(buffer.Length % 2 == 0)
			{
				buff = buffer.Substring(buffer.Length - 2, 2);
			}
			else
			{
				buff = buffer.Substring(buffer.Length - 3, 2);
			}

			buffer = "";
		}

		// Error counts pairs that don't fit the current state: AT outside state 1, and VD or any
		// decoded pair outside state 3.
		if(buff.Length == 2)
		{
			if(buff == "AT")
			{
				if(BluetoothState != 1)
				{
					Error++;
				}
			}
			else if(buff == "vd")
			{

			}
			else if(buff == "VD")
			{
				if(BluetoothState != 3)
				{
					Error++;
				}
			}
			else
			{
				if(BluetoothState != 3)
				{
					Error++;
				}

				buff = Decode(buff);
			}
		}

		return buff;
	}

	public static byte[] Encode()
	{
		byte[] buff = new byte[10];

		// Range with int arguments returns 0 to 124. A 0 is raised to 1 so that key never becomes
		// 255.
		int FKey = Mathf.RoundToInt(UnityEngine.Random.Range(0, 125));

		if(FKey == 0)
		{
			FKey = 1;
		}

		// Example: FKey 5 gives key 250; byte 0 is 250 and byte 1 is ~250 & 0xFF = 5, so byte 1
		// always equals FKey. Bytes 2 to 9 stay zero.
		key = (byte) ((~FKey) & 0xFF);
		buff[0] = (byte) ((0xFF) & key);
		buff[1] = (byte) ((0xFF) & (~key));

		return buff;
	}

    private static string Decode(string tmpString)
    {
		byte[] buff = new byte[128];
		char[] abc = new char[2];

		// ISO-8859-1 maps each char from 0 to 255 to one byte, so the two chars become two bytes
		// to XOR with key. XORing again with the same key restores the input.
		buff = System.Text.Encoding.GetEncoding("ISO-8859-1").GetBytes(tmpString);

		buff[0] = (byte) (buff[0] ^ key);
		buff[1] = (byte) (buff[1] ^ key);

		abc[0] = (char) buff[0];
		abc[1] = (char) buff[1];
		return "" + abc[0] + abc[1];
    }
}
