/*
 * Feedback form. Start fills the dropdown with five localized categories and selects the first
 * one. OnBtnCommit requires at least 3 characters of text. commit then posts the member id, a
 * category code, the text and a photo field to the feedback endpoint. A message is shown only when
 * the request fails.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System.Collections.Generic;
using I2.Loc;
using UnityEngine.UI;


public class NewMenu2D_Feedback_1 : MonoBehaviour
{
	public Dropdown m_feedbackTypeList;
	public Text m_feedbackTypeLabel;
	public InputField m_feedbackInput;

	public string m_uploadFile;

	void Start(){
		if (m_feedbackTypeList.options.Count > 0) {
			
		}
		m_feedbackTypeList.options.Add(new Dropdown.OptionData(GameParams.GetLocalString("FeedBack_GameBug")));
		m_feedbackTypeList.options.Add(new Dropdown.OptionData(GameParams.GetLocalString("FeedBack_GameFlash")));
		m_feedbackTypeList.options.Add(new Dropdown.OptionData(GameParams.GetLocalString("FeedBack_Bluetooth")));
		m_feedbackTypeList.options.Add(new Dropdown.OptionData(GameParams.GetLocalString("FeedBack_GameAdvance")));
		m_feedbackTypeList.options.Add(new Dropdown.OptionData(GameParams.GetLocalString("FeedBack_Other")));

		m_feedbackTypeList.value = 0;
		m_feedbackTypeList.Hide();
		// The visible label is copied from option 0 so the caption matches the options just added.
		m_feedbackTypeList.transform.Find("Label").GetComponent<Text>().text = m_feedbackTypeList.options[0].text;
	}

	void Update(){

	}

	public void OnBtnCommit(){
		if (m_feedbackInput.text.Length < 3) {
			PopupSystem.DisplayHintMessage ("Feedback text too short!");
		} else {
			StartCoroutine (commit (m_feedbackTypeList.value, m_feedbackInput.text));
		}
	}

	IEnumerator commit(int type,string content){
		string typestr = string.Empty;
		// Each dropdown index maps to a code, in the order the options are added in Start. Any
		// other index sends "unknown".
		switch (type) {
		case 0:
			typestr = "sug.bug";
			break;
		case 1:
			typestr = "sug.crh";
			break;
		case 2:
			typestr = "sug.blt";
			break;
		case 3:
			typestr = "sug.opi";
			break;
		case 4:
			typestr = "sug.oth";
			break;
		default:
			typestr = "unknown";
			break;
		}
		WWWForm formData = new WWWForm();
		formData.AddField("id",PlayerInfoPool.GetInfo(0,"member_id"));
		formData.AddField("type",typestr);
		formData.AddField("opinion",content);
		// The photo field is always sent. It holds the bytes of m_uploadFile when a path is set,
		// and a one-byte body otherwise.
		if (!string.IsNullOrEmpty (m_uploadFile)) {
			byte[] jpgdata = File.ReadAllBytes(m_uploadFile);
			formData.AddBinaryData("photo",jpgdata,"test.jpg","image/png");
		} else {
			byte[] jpgdata = new byte[1];
			formData.AddBinaryData("photo",jpgdata,"test.jpg","application/octet-stream");
		}


		WWW www = new WWW(ServerIpControl.SEND_FEEDBACK_IP, formData);
		yield return www;
		// Only the error is checked; the response body is never read.
		if (www.error != null) {
			print ("Error : " + www.error);
			PopupSystem.DisplayHintMessage ("Send Feedback Failed.");
		}
	}
}
