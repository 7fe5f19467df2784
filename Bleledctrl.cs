using UnityEngine;

/// <summary>
/// LED control of the Bluetooth LE boards (Game.LedCtrlType 1): ledctrl's four-value commands are
/// written to the board as four bytes.
/// </summary>
public class Bleledctrl
{
    private static Bleledctrl s_instance;

    public static Bleledctrl Getinstance()
    {
        if (s_instance == null)
        {
            s_instance = new Bleledctrl();
        }
        return s_instance;
    }

    public void blecmdconvert(int val1, int val2, int val3, int val4)
    {
        GameObject bluetoothObject = GameObject.Find("/bluetoothObject");
        if (bluetoothObject == null)
        {
            return;
        }
        bluetoothObject.GetComponent<bluetoothAndroid>().sendData(new byte[] { (byte)val1, (byte)val2, (byte)val3, (byte)val4 });
    }
}
