/*
 * Feedback page: the user picks a category, types an opinion and may attach a picture obtained
 * through the bluetoothAndroid object. Attaching polls that object for the upload status and
 * records the image path. Sending posts a form to ServerIpControl.SEND_FEEDBACK_IP and, on
 * success, shows a hint whose close turns the main-menu collider back on. Init resets the
 * attachment, the text and the labels.
 */
using I2.Loc;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class PageFeedBack : PageBase
{
	public static PageFeedBack instance;
	private Dropdown dropDown;
	private InputField inputField;
	public string dataFile;
	private byte[] tbytes;
	private static UnityAction sh;
	protected override void OnAwake()
	{
		PageFeedBack.instance = this;
		// Children named "Dropdown" and "InputField" must exist, or these lookups fail.
		this.dropDown = base.transform.Find("Dropdown").GetComponent<Dropdown>();
		this.inputField = base.transform.Find("InputField").GetComponent<InputField>();
	}
	protected override void OnStart()
	{
		this.ChangeDropDownOptionsText();
	}
	private void Update()
	{
	}
	public void BtnGoSetting()
	{
		UIManager.UI_MANAGER.ChangePage(UIManager.UI_MANAGER.MENU);
		UIManager.UI_MANAGER.pageChange.GetComponent<PageChange>().FadeOut();
	}
	public void BtnAddAttachments()
	{
		PopupSystem.LoadingEnable();
		GameObject.Find("/bluetoothObject").GetComponent<bluetoothAndroid>().SetUserPic();
		base.StartCoroutine(this.checkuploadpicstu());
	}
	private IEnumerator checkuploadpicstu()
	{
		int tstu;
		int tflag = 0;
		// Polls every 5 s for at most 20 tries, about 100 s: status 0 stops with no file, status 2
		// stores the image path, and any other value keeps waiting.
		do
		{
			yield return new WaitForSeconds(5f);
			tflag++;
			tstu = GameObject.Find("/bluetoothObject").GetComponent<bluetoothAndroid>().getUploadPicStu();
			if (tstu == 0)
			{
				break;
			}
			if (tstu == 2)
			{
				this.dataFile = Application.persistentDataPath + "/logo.jpg";
				this.dataFile = GameObject.Find("/bluetoothObject").GetComponent<bluetoothAndroid>().getUserFilePath() + "/logo.jpg";
				break;
			}
		} while(tflag < 20);
		// Reached on every exit from the loop, timeout included, so the loading popup is cleared
		// each time.
		PopupSystem.LoadingDisable();
		this.transform.Find("BtnAddAttachments/Text").GetComponent<Text>().text = ScriptLocalization.Get("FeedBack_UploadedImage");
	}
	public void BtnSendFeedBack()
	{
		base.StartCoroutine(this.IESendFeedback());
	}
	private IEnumerator IESendFeedback()
	{
		WWWForm formData = new WWWForm();
		formData.AddField("id", PlayerInfoPool.GetInfo(0, "member_id", null));
		formData.AddField("type", this.valueToString(this.dropDown.value));
		formData.AddField("opinion", this.inputField.text);
		if (!string.IsNullOrEmpty(this.dataFile))
		{
			byte[] tbytes = File.ReadAllBytes(this.dataFile);
			formData.AddBinaryData("photo", tbytes, "test.jpg", "image/png");
		}
		else
		{
			// With no attachment a one-byte array is sent under the same field, so the form always
			// carries a photo part.
			byte[] base64Feature = new byte[1];
			formData.AddBinaryData("photo", base64Feature, "test.jpg", "application/octet-stream");
		}

		WWW www = new WWW(ServerIpControl.SEND_FEEDBACK_IP, formData);
		yield return www;
		// On a request error only a log line is printed and no popup is shown.
		if (www.error != null)
		{
			MonoBehaviour.print("Error : " + www.error);
			yield break;
		}
		PopupSystem.DisplayHintMessage(ScriptLocalization.Get("Assistance_FeedbackComplete"), delegate
		{
			MainMenuEnter.ColliderOpen();
		});
		yield break;
	}
	private string valueToString(int p_value)
	{
		// Maps the dropdown index to the type code sent in the form, in the same order as the
		// labels set in ChangeDropDownOptionsText; values outside 0 to 4 fall back to a fixed
		// text.
		string result = string.Empty;
		switch (p_value)
		{
		case 0:
			result = "sug.bug";
			break;
		case 1:
			result = "sug.crh";
			break;
		case 2:
			result = "sug.blt";
			break;
		case 3:
			result = "sug.opi";
			break;
		case 4:
			result = "sug.oth";
			break;
		default:
			result = "無法判斷類別";
			break;
		}
		return result;
	}
	public void ChangeDropDownOptionsText()
	{
		// The dropdown needs at least five options.
		this.dropDown.options[0].text = ScriptLocalization.Get("FeedBack_GameBug");
		this.dropDown.options[1].text = ScriptLocalization.Get("FeedBack_GameFlash");
		this.dropDown.options[2].text = ScriptLocalization.Get("FeedBack_Bluetooth");
		this.dropDown.options[3].text = ScriptLocalization.Get("FeedBack_GameAdvance");
		this.dropDown.options[4].text = ScriptLocalization.Get("FeedBack_Other");
		this.dropDown.transform.Find("Label").GetComponent<Text>().text = this.dropDown.options[0].text;
	}
	public void Init()
	{
		this.dataFile = null;
		base.transform.Find("InputField").GetComponent<InputField>().text = string.Empty;
		base.transform.Find("BtnAddAttachments/Text").GetComponent<Text>().text = ScriptLocalization.Get("FeedBack_UploadIImage");
		this.ChangeDropDownOptionsText();
	}
}
