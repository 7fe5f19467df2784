/*
 * Shows, when DevelopMenu.TestBleLossCount is set, a once-per-second elapsed-time clock and how
 * many times the Bluetooth link went from connected to disconnected.
 */
using UnityEngine;
using UnityEngine.UI;

public class BleTest : MonoBehaviour
{

    private Text testt;
    private double startTime = 0f;
    private bluetoothAndroid _bluetoothAndroid;
    private int lossBleCount = 0;
    private bool connect;

    // Use this for initialization
    void Start()
    {
        if (!DevelopMenu.TestBleLossCount)
        {
            this.gameObject.SetActive(false);
        }
        _bluetoothAndroid = GameObject.Find("/bluetoothObject").GetComponent<bluetoothAndroid>();

        testt = GetComponent<Text>();
        InvokeRepeating("CountBleLoss",1f,1f);
    }

    // Update is called once per frame
    void Update()
    {

    }

    void CountBleLoss()
    {

        // A loss is counted only on a connected-to-disconnected change; connect starts false, so
        // being disconnected at start is not counted.
        if (!_bluetoothAndroid.GetState()&&connect)
        {
            lossBleCount++;
            connect = false;
        }
        if (_bluetoothAndroid.GetState() && !connect)
        {
            connect = true;
        }

        startTime++;

        // Example: 3725 seconds shows 1:2:5, with no zero padding.
        int doHour = (int)startTime / 3600;
        int dominute = ((int)startTime - doHour * 3600) / 60;
        int doSecond= (int)startTime - doHour * 3600 - dominute * 60;
        testt.text = "時間: " + doHour + ":" + dominute + ":" + doSecond +"  斷線次數:"+lossBleCount;
    }
}
