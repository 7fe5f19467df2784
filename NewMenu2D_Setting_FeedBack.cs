/*
 * Collects a feedback report and posts it to the server. Open shows the feedback panel, hides its
 * sibling items and localizes the dropdown. OnConfirmBtn starts a coroutine that sends the first
 * logged-in player's id, the chosen category code and the typed text. OnAddPicBtn asks the
 * bluetoothAndroid object to pick a picture and then polls it. A finished pick stores the file
 * path in dataFile, which the next send attaches.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// 設定的意見回饋部分
/// </summary>
public class NewMenu2D_Setting_FeedBack : NewMenu2D_Setting_Base
{

    private GameObject thisObj;

    [SerializeField]
    private Dropdown dropdown;

    [SerializeField]
    private InputField inputField;

    [SerializeField]
    private Text addPicText;

    private string dataFile;

    private void Awake()
    {
        // Looked up once here, so Open and Close need the child SettingItem/FeedBack to exist; if
        // it is missing, reading gameObject throws.
        thisObj = transform.Find("SettingItem/FeedBack").gameObject;
    }

    private void Start()
    {
    }

    public void Init(GameSettingDatas p_GameSettingDatas)
    {

    }

    public override void Open()
    {
        thisObj.SetActive(true);
        // Siblings under the same parent are hidden while feedback is shown; the game information
        // page's Open shows BtnSave again.
        thisObj.transform.parent.Find("MAC").gameObject.SetActive(false);
        thisObj.transform.parent.Find("Version").gameObject.SetActive(false);
        thisObj.transform.parent.Find("BlueToothStu").gameObject.SetActive(false);
        thisObj.transform.parent.Find("BtnSave").gameObject.SetActive(false);

        addPicText.text = I2.Loc.ScriptLocalization.Get("FeedBack_UploadIImage");

        ChangeDropDownOptionsText();
    }

    public override void Close()
    {
        if (!thisObj.activeSelf)
            return;

        thisObj.SetActive(false);
    }

    public void ChangeDropDownOptionsText()
    {
        // Options are relabelled by index, so the dropdown needs at least five options in this
        // order, matching the codes in valueToString.
        dropdown.options[0].text = I2.Loc.ScriptLocalization.Get("FeedBack_GameBug");
        dropdown.options[1].text = I2.Loc.ScriptLocalization.Get("FeedBack_GameFlash");
        dropdown.options[2].text = I2.Loc.ScriptLocalization.Get("FeedBack_Bluetooth");
        dropdown.options[3].text = I2.Loc.ScriptLocalization.Get("FeedBack_GameAdvance");
        dropdown.options[4].text = I2.Loc.ScriptLocalization.Get("FeedBack_Other");
        // Changing an option's text does not redraw the caption, so the caption is set to the
        // first option's text here.
        dropdown.transform.Find("Label").GetComponent<Text>().text = dropdown.options[0].text;
    }

    public void OnConfirmBtn()
    {
        print("<color=red><size=25>意見回饋-確認</size></color>");
        StartCoroutine(IESendFeedback());
    }

    private IEnumerator IESendFeedback()
    {
        WWWForm formData = new WWWForm();

        // With no logged-in player there is no member id, so a login hint is shown and nothing is
        // sent.
        if (PlayerInfoPool.playerInfos.Count < 1)
        {
            PopupSystem.DisplayHintMessage(I2.Loc.ScriptLocalization.Get("Popup_LoginHint"), MainMenuEnter.ColliderOpen);
            yield break;
        }

        formData.AddField("id", PlayerInfoPool.GetInfo(0, "member_id"));
        formData.AddField("type", valueToString(dropdown.value));
        formData.AddField("opinion", inputField.text + "【machine】: " + SystemInfo.deviceName);
        if (!string.IsNullOrEmpty(dataFile))
        {
            byte[] picbyte = System.IO.File.ReadAllBytes(dataFile);
            formData.AddBinaryData("photo", picbyte, "test.jpg", "image/png");
        }
        else
        {
            // Without a picture, the photo field is still sent and holds a single zero byte.
            byte[] picbyte = new byte[1];
            formData.AddBinaryData("photo", picbyte, "test.jpg", "application/octet-stream");
        }


        WWW www = new WWW(ServerIpControl.SEND_FEEDBACK_IP, formData);
        yield return www;

        // Only a non-null error counts as failure, and it is only logged, so the user sees no
        // popup.
        if (www.error != null)
        {
            print("Error : " + www.error);
        }
        else
        {
            PopupSystem.DisplayHintMessage(I2.Loc.ScriptLocalization.Get("Assistance_FeedbackComplete"), MainMenuEnter.ColliderOpen);
        }
    }

    /// <summary>
    /// Maps the dropdown index to the server's category code; for example, index 2 gives sug.blt.
    /// Any other index sends a fixed message instead of a code.
    /// </summary>
    private string valueToString(int p_value)
    {
        string txt = string.Empty;
        switch (p_value)
        {
            case 0:
                txt = "sug.bug";
                break;
            case 1:
                txt = "sug.crh";
                break;
            case 2:
                txt = "sug.blt";
                break;
            case 3:
                txt = "sug.opi";
                break;
            case 4:
                txt = "sug.oth";
                break;
            default:
                txt = "無法判斷類別";
                break;
        }

        return txt;
    }

    public void OnBackBtn()
    {
        print("<color=red><size=25>意見回饋-返回</size></color>");

        this.gameObject.SetActive(false);
    }


    public void OnAddPicBtn()
    {
        print("<color=red><size=25>意見回饋-附加圖片</size></color>");

        GameObject.Find("/bluetoothObject").GetComponent<bluetoothAndroid>().SetUserPic();
        StartCoroutine(checkuploadpicstu());
    }


    /// <summary>
    /// Checks the picker status every 5 seconds, up to 20 times (about 100 seconds). Status 0 stops
    /// polling, status 2 records logo.jpg under the user file path, and other values keep waiting.
    /// After polling ends, loading is dismissed and the label changes to the uploaded text.
    /// </summary>
    private IEnumerator checkuploadpicstu()
    {
        int tstu = 0;
        int tflag = 0;
        do
        {
            yield return new WaitForSeconds(5f);
            tflag++;
            tstu = GameObject.Find("/bluetoothObject").GetComponent<bluetoothAndroid>().getUploadPicStu();
            if (tstu == 0)
            {
                break;
            }
            else if (tstu == 2)
            {
                dataFile = GameObject.Find("/bluetoothObject").GetComponent<bluetoothAndroid>().getUserFilePath() + "/logo.jpg";
                break;
            }

        } while (tflag < 20);

        PopupSystem.LoadingDisable();
        addPicText.text = I2.Loc.ScriptLocalization.Get("FeedBack_UploadedImage");
    }
}
