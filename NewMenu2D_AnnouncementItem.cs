/*
 * Shows one announcement row with its title, its time and a gray or white title tint for read or
 * unread. When the row is clicked, it reports the announcement as read to the server and passes
 * its title, content, image URL and time to the callback stored by SetData. SetData must run
 * before M_OnClcik, because the click needs the stored callback and message ID. Each read request
 * only logs the JSON reply it gets back.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using I2.Loc.SimpleJSON;

public class NewMenu2D_AnnouncementItem : MonoBehaviour {


    [SerializeField]
    private Text titleText;
    [SerializeField]
    private Text timeText;
    [SerializeField]
    private GameObject selectObj;
    private string messageID;
    private string imageUrl;
    private string title;
    private string content;
    private string updateTime;
    private bool isRead;

    /// <summary>
    /// Set by SetData and called with title, content, imageUrl and updateTime in that order.
    /// </summary>
    private Action<string,string,string,string> OpenAnnouncementItemEvent;

    void Start() {

    }

    // Update is called once per frame
    void Update() {

    }

    public void SetData(string p_title, string p_content, string p_updateTime, string p_messageID, string p_imageUrl,string p_isRead, Action<string, string, string,string> p_callBack) {
        title = p_title;
        content = p_content;
        messageID = p_messageID;
        imageUrl = p_imageUrl;
        updateTime = p_updateTime;
        // Only the exact string "0" counts as unread; null, empty, "1" or any other value marks
        // the item read.
        isRead = p_isRead == "0" ? false : true;
        OpenAnnouncementItemEvent = p_callBack;

        titleText.text = title;
        timeText.text =  updateTime;

        
        if (isRead) {
            // Color.gray is (0.5, 0.5, 0.5, 1), so times 1.1 it becomes (0.55, 0.55, 0.55, 1.1).
            titleText.color = Color.gray*1.1f;
        } else {
            titleText.color = Color.white;
        }
    }

    public void M_OnClcik() {

        print("點擊 ");
        // Starts one read request per token, each hex-decoded first, so every token marks the
        // message read.
        for(int i=0;i< PlayerInfoPool.tokens.Count; i++) {
            StartCoroutine(IE_Read(StringExtensions.HexToASCII(PlayerInfoPool.tokens[i])));
        }
        // With no tokens, one request is still sent, and it carries no token parameter.
        if (PlayerInfoPool.tokens.Count == 0) {
            StartCoroutine(IE_Read(string.Empty));
        }
		// Runs at once, before any of the started requests has finished.
		OpenAnnouncementItemEvent(title,content,imageUrl,updateTime);
	}

    private IEnumerator IE_Read(string p_token) {
        string _token = "";
        string _source = "";
        string _device = "";


        _device = "android";
        _source = "12";

        // In test mode the fixed test token replaces p_token.
        if (DevelopMenu.Announcement_Test) {
            _token = "YOUR_TEST_TOKEN";
        } else {
            _token = p_token;
        }

        string _ip = ServerIpControl.AnnouncementRead_IP + "?message_id=" + messageID + "&source=" + _source + "&device=" + _device;

        print("閱讀送 " + _ip);

        // The token goes onto the query string only when it is non-empty.
        if (!string.IsNullOrEmpty(_token)) {
            _ip += "&token=" + _token;
        }


        WWW _www = new WWW(_ip);
        yield return _www;


        print("閱讀回傳 " + _www.text);

        //主要判斷function
        if (string.IsNullOrEmpty(_www.error) && (!string.IsNullOrEmpty(_www.text))) {
            // Reached only when the request had no error and returned a non-empty body.
            JSONNode _data = new JSONNode();
            _data = JSON.Parse(_www.text);

            // A non-empty "error" field logs an error; otherwise status "1" logs success. Neither
            // outcome changes the item's state.
            string _error = _data["error"];
            if (!string.IsNullOrEmpty(_error)) {
                Debug.LogError("錯誤");
            } else {
                string _status = _data["status"];
                if (_status == "1") {
                    print("成功 " + messageID);
                }
            }
        }
    }

	public void SelectImageActive(bool p_isActive)
	{
		selectObj.SetActive(false);
	}
}
