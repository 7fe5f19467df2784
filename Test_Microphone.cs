/*
 * Microphone step: Down toggles recording on the first device, and stopping multiplies the samples
 * by five and plays them back. OnEnable resets the toggle and hides the button when no device
 * exists. Start picks the device name.
 */
using UnityEngine;
using UnityEngine.UI;
public class Test_Microphone : MonoBehaviour
{
    #region 布林值
    /// <summary>
    /// True while recording; Down flips it.
    /// </summary>
    bool microphoneStart = false;

    #endregion

    #region 字串
    string deviceName;
    #endregion

    #region 文字
    [SerializeField]
    Text downButtonText;
    [SerializeField]
    Text text;
    #endregion

    #region 遊戲物件
    [SerializeField]
    GameObject downButtonObj;
    #endregion

    #region 音效
    [SerializeField]
    AudioSource tragetAudioSource;
    #endregion


    #region 介面實作
    void OnEnable()
    {
        microphoneStart = false;
        downButtonText.text = I2.Loc.ScriptLocalization.Get("BoardInspectionTest_StartRecording");
        // With no device a message is shown and the button hidden, and Down returns early.
        if (Microphone.devices.Length < 1)
        {
            text.text = I2.Loc.ScriptLocalization.Get("BoardInspectionTest_DetectedMicrophone");
            downButtonObj.SetActive(false);
        }
    }
    // Use this for initialization
    void Start()
    {
        if (Microphone.devices.Length > 0)
        {
            // Only the first device is used; deviceName stays null when there is none.
            deviceName = Microphone.devices[0];
        }


    }

    // Update is called once per frame
    void Update()
    {
        switch (Message.Recv)
         {
         case Message.KeyUp:
             this.Up();
             break;
         case Message.KeyDown:
             this.Down();
             break;
         case Message.KeyLeft:
             this.Left();
             break;
         case Message.KeyRight:
             this.Right();
             break;
         case Message.OK:
             this.Ok();
             break;
         }
     }
    #endregion
    public void Up()
    {
        BoardInspection.instance.PreTest();
    }

    public void Down()
    {
        if (Microphone.devices.Length < 1)
            return;

        microphoneStart = !microphoneStart;

        if (microphoneStart)
        {
            print("錄音");
            downButtonText.text = I2.Loc.ScriptLocalization.Get("BoardInspectionTest_StopRecording");
            // Looping 10-second buffer at 8000 Hz, so 80000 samples per channel; recording past 10
            // s overwrites the start.
            tragetAudioSource.clip = Microphone.Start(deviceName, true, 10, 8000);
        }
        else
        {
            print("結束");
            downButtonText.text = I2.Loc.ScriptLocalization.Get("BoardInspectionTest_StartRecording");
            Microphone.End(deviceName);
            // Copies the whole clip buffer, including the unrecorded part when stopped before 10
            // s.
            float[] data = new float[tragetAudioSource.clip.samples * tragetAudioSource.clip.channels];
            tragetAudioSource.clip.GetData(data, 0);
            for (int i = 0; i < data.Length; i++)
            {
                // Gain of five, so 0.1 becomes 0.5; results beyond ±1 are not clamped here.
                data[i] = data[i] * 5;
            }
            tragetAudioSource.clip.SetData(data, 0);
            tragetAudioSource.Play();
        }
    }

    public void Left()
    {
        Game.LoadLevel(SceneMenu.Menu);
    }

    public void Right()
    {
        BoardInspection.instance.NextTest();
    }

    public void Ok()
    {
        BoardInspection.instance.NextTest();
    }
}
