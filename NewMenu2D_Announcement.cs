/*
 * Fetches the announcement list for the player's first token from the announcement server, builds
 * one list item per entry, and shows a key-navigated panel with a description pane for the opened
 * entry. Update polls for a token every half second, at most 20 times, and starts the first fetch
 * once one exists. Later fetches run when the panel opens while resetData is set, or when an entry
 * is opened. The raw response is kept in AnnouncementData, which StartOpenDescription,
 * SetAnnouncementItem and NewMenu2D_AnnouncementDescription each parse again. An automatic open at
 * start runs a countdown that closes the panel once it reaches zero.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using I2.Loc;
using System;

public class NewMenu2D_Announcement : MonoBehaviour {

	/// <summary>
	/// Raw JSON text of the last successful list response; the description pane reads it through
	/// this public field to find an entry's media.
	/// </summary>
	public string AnnouncementData;
	[SerializeField] private GameObject AnnouncementIcon; //公告觸發按鈕
	[SerializeField] private GameObject AnnouncementObj; //公告物件
	[SerializeField] private GameObject descriptionObj; //公告內容物件
	[SerializeField] private GameObject AnnouncementItemPref; //公告Item
	[SerializeField] private Transform itemParent; //公告Item的父物件
	[SerializeField] private NewMenu2D_AnnouncementDescription description; //公告內容最外層腳本
	private List<NewMenu2D_AnnouncementItem> itemList = new List<NewMenu2D_AnnouncementItem>();
	[SerializeField] private Texture[] AnnouncementIconTextures; //公告觸發按鈕的兩個圖

	private float tempTime;
	private bool resetData = true; //是否要重新取得資料
	private int checkCount; //確認是否有收到tokens資料(僅限首次開啟時), 最大檢查20次(每次間隔0.5秒);
	private int selectItemIndex; //列表中所選的Item序列

	private bool AnnouncementOpenBool; //開啟公告的Bool
	private int CountdownAllTime; //關閉公告的時間變數
	private bool OpenCountdownTime; //開啟關閉公告倒數的時間Bool
	[SerializeField] private GameObject CountdownAllTimeObject; //關閉公告倒數的時間文字顯示物件

	void Start()
	{
		// Only a default branch exists, so every platform follows it.
		switch (Application.platform)
		{
		default:
			if(DevelopMenu.Announcement)
			{
				AnnouncementIcon.SetActive(true);
				AnnouncementIcon.transform.GetChild(0).GetComponent<RawImage>().texture = AnnouncementIconTextures[0];//設置還沒讀取過
			}
			else
			{
				AnnouncementIcon.SetActive(false);
			}
			break;
		}

		AnnouncementObj.SetActive(false);
		descriptionObj.SetActive(false);

		// The automatic open happens only with a non-empty local IP address and the
		// StartOpenAnnouncement flag set.
		if(Network.player.ipAddress!= null)
		{
			if(Network.player.ipAddress !=string.Empty && PopupSystem.StartOpenAnnouncement)
			{
				StartOpenAnnouncementDescription();
			}
		}
	}

	void Update()
	{
		if (checkCount < 20)
		{
			tempTime += Time.deltaTime;
			if (tempTime > .5f)
			{
				checkCount++;
				tempTime = 0;
				// Setting checkCount to 20 stops further polling, so Update starts at most one
				// fetch. If no token is present with resetData set within 20 ticks (about 10
				// seconds), Update starts none.
				if (PlayerInfoPool.tokens.Count > 0 && resetData)
				{
					checkCount = 20;
					StartCoroutine(IE_GetAnnouncement());
				}
			}
		}
	}

	#region 鍵盤事件
	public void OnKeyUp()
	{
		print("上");
		if (descriptionObj.gameObject.activeSelf)
		{
			// With the description open, Up and Down scroll it by 30 units instead of moving the
			// selection.
			description.SetScrollViewPosition(-30);
		}
		else
		{
			// Selection wraps: Up at 0 goes to the last item.
			selectItemIndex -= 1;
			if (selectItemIndex < 0)
			{
				selectItemIndex = itemList.Count - 1;
			}
			ShowSelectItemFrame();
			SetItemParentPosition("Up");
		}
	}

	public void OnKeyDown()
	{
		print("下");
		if (descriptionObj.gameObject.activeSelf)
		{
			description.SetScrollViewPosition(30);
		}
		else
		{
			selectItemIndex += 1;
			if (selectItemIndex >= itemList.Count)
			{
				selectItemIndex = 0;
			}
			ShowSelectItemFrame();
			SetItemParentPosition("Down");
		}
	}

	public void OnKeyLeft()
	{
		print("左");
		if (descriptionObj.gameObject.activeSelf)
		{
			// Left closes only the description and re-highlights the selected item; with no
			// description open, it closes the whole panel.
			description.OnClose();
			ShowSelectItemFrame();
		}
		else
		{
			OnCloseAnnouncement();
		}
	}

	public void OnKeyRight()
	{
		print("右");
		if (descriptionObj.gameObject.activeSelf)
		{
			// Right with the description open closes the whole panel; otherwise it opens the
			// selected item as a click would.
			OnCloseAnnouncement();
		}
		else
		{
			itemList[selectItemIndex].M_OnClcik();
		}
	}

	public void OnKeyOk()
	{
		print("OK");
		if (descriptionObj.gameObject.activeSelf)
		{
			// OK plays the movie whose URL the description stored while loading media.
			description.DisplayMovie();
		}
		else
		{
			itemList[selectItemIndex].M_OnClcik();
		}
	}
	#endregion

	#region 其他
	void ShowSelectItemFrame()
	{
		// Clears every frame, then marks only the selected item.
		for (int i = 0; i < itemList.Count; i++)
		{
			itemList[i].SelectImageActive(false);
		}
		itemList[selectItemIndex].SelectImageActive(true);
	}

	void SetItemParentPosition(string p_value)
	{
		if (p_value == "Up")
		{
			// Shifts the list by 70 per row so the selection keeps a fixed row. Moving up, index 3
			// gives y 140 and indices 0 and 1 give 0; moving down, index 4 gives 140 and indices
			// up to 2 give 0.
			itemParent.localPosition = new Vector3(itemParent.localPosition.x, selectItemIndex > 1 ? 70 * (selectItemIndex - 1) : 0, itemParent.localPosition.z);
		}
		else if (p_value == "Down")
		{
			itemParent.localPosition = new Vector3(itemParent.localPosition.x, selectItemIndex > 2 ? 70 * (selectItemIndex - 2) : 0, itemParent.localPosition.z);
		}
	}

	IEnumerator IE_GetAnnouncement()
	{
		string _token = string.Empty;
		string _source = string.Empty;

		string _ip = ServerIpControl.Announcement_IP;

		if (PlayerInfoPool.tokens.Count > 0)
		{
			// The first token is stored hex-encoded and is decoded before being sent; the test
			// flag swaps in a fixed token.
			_token = StringExtensions.HexToASCII(PlayerInfoPool.tokens[0]);
			if (DevelopMenu.Announcement_Test)
			{
				_token = "YOUR_TEST_TOKEN";
			}
		}

		switch (Application.platform)
		{
		default:
			_source = "12";
			break;
		}
		
		// Query order is lang, source, then token; the token is appended only when one was found.
		_ip = _ip + "?lang=" + GetLanguage(); //语系
		_ip = _ip + "&source=" + _source; //系统来源
		if (!string.IsNullOrEmpty(_token))
		{
			_ip = _ip + "&token=" + _token;
		}

		// The log replaces the token with asterisks.
		print("公告列表 送 " + (string.IsNullOrEmpty(_token) ? _ip : _ip.Replace(_token, "***")));

		WWW _www = new WWW(_ip);
		yield return _www;
		print("公告列表 回傳 " + _www.text);
		
		if (string.IsNullOrEmpty(_www.error) && !string.IsNullOrEmpty(_www.text))
		{
			I2.Loc.SimpleJSON.JSONNode dataJSON = new I2.Loc.SimpleJSON.JSONNode();
			dataJSON = I2.Loc.SimpleJSON.JSON.Parse(_www.text);

			// A response carrying an error field is only logged; resetData stays set, so the next
			// open fetches again.
			string _error = dataJSON["error"];
			if (!string.IsNullOrEmpty(_error))
			{
				Debug.LogError("錯誤");
			}
			else
			{
				// AnnouncementData must be stored first, because StartOpenDescription and
				// SetAnnouncementItem both parse it rather than dataJSON.
				AnnouncementData = _www.text;
				// The first entry opens automatically only when the start flag or the open request
				// from StartOpenAnnouncementDescription is set; StartOpenDescription clears both.
				if (PopupSystem.StartOpenAnnouncement || AnnouncementOpenBool)
				{
				StartOpenDescription();
				}
				SetAnnouncementItem();
				AnnouncementIcon.SetActive(true);
				// Later panel opens reuse this list until something sets resetData again.
				resetData = false;
				bool UnReadData = false;
				// One entry with is_read "0" is enough to show the second icon texture; otherwise
				// the first texture is shown.
				for(int i = 0 ; i < dataJSON["data"].Count ; i += 1)
				{
					string _is_read = dataJSON["data"][i]["is_read"];
					if(_is_read == "0")
					{
						UnReadData = true;
						break ;
					}
				}
				if(UnReadData)
					AnnouncementIcon.transform.GetChild (0).GetComponent<RawImage>().texture = AnnouncementIconTextures [1];
				else
					AnnouncementIcon.transform.GetChild (0).GetComponent<RawImage>().texture = AnnouncementIconTextures [0];
				ShowSelectItemFrame();
			}
		}
	}
	/// <summary>
	/// 公告通知语系
	/// </summary>
	string GetLanguage()
	{
		// Languages not in the switch, as well as Russian, Thai and Vietnamese, fall back to
		// en-us.
		string lang = "en-us";
		switch (LocalizationManager.CurrentLanguage)
		{
		case "ChineseTraditional":
			lang = "zh-tw";
			break;

		case "ChineseSimplified":
			lang = "zh-cn";
			break;

		case "English":
			lang = "en-us";
			break;

		case "Français":
			lang = "fr-fr";
			break;

		case "Español":
			lang = "es-es";
			break;

		case "Japanese":
			lang = "ja-jp";
			break;

		case "한국어":
			lang = "ko-kr";
			break;

		case "Русский":
			lang = "en-us";
			break;

		case "Thai":
			lang = "en-us";
			break;

		case "Vietnamese":
			lang = "en-us";
			break;
		}
		return lang;
	}

	#region 開關公告
	/// <summary>
	/// 啟動時自動開啟公告的內容(for取得IP後)
	/// </summary>
	public void StartOpenAnnouncementDescription()
	{
		AnnouncementOpenBool = true;
		AnnouncementObj.SetActive(true);
		selectItemIndex = 0;
		// resetData is forced on just before its check, so this path always refetches.
		resetData = true;

		// CountdownTime below runs at once and shows 10.
		CountdownAllTime = 11; //要設定比實際多1
		OpenCountdownTime = true;

		if (resetData)
		{
			StartCoroutine(IE_GetAnnouncement());
		}

		// StartCoroutine returns at the web request, so this close runs before the response
		// arrives; the description is shown again when StartOpenDescription handles the reply.
		description.OnClose();
		CountdownTime();
	}
	/// <summary>
	/// 啟動時直接開啟公告內容(for取得公告後)
	/// </summary>
	void StartOpenDescription()
	{
		I2.Loc.SimpleJSON.JSONNode dataJSON = new I2.Loc.SimpleJSON.JSONNode();
		dataJSON = I2.Loc.SimpleJSON.JSON.Parse(AnnouncementData);

		description.gameObject.SetActive(true);
		// Opens entry 0 and passes "0" as the image argument, which the description parses back as
		// the index of the entry whose media to load.
		description.SetData(dataJSON["data"][0]["title"], dataJSON["data"][0]["content"], "0", dataJSON["data"][0]["update_time"]);
		PopupSystem.StartOpenAnnouncement = false;
		AnnouncementOpenBool = false;
	}

	/// <summary>
	/// 設置公告文章Item
	/// </summary>
	void SetAnnouncementItem()
	{
		I2.Loc.SimpleJSON.JSONNode dataJSON = new I2.Loc.SimpleJSON.JSONNode();
		dataJSON = I2.Loc.SimpleJSON.JSON.Parse(AnnouncementData);

		for (int i = 0; i < dataJSON["data"].Count; i += 1)
		{
			// Item objects are created only when the response has more entries than the list.
			// Existing ones are reused and refilled, and ones past the new count are left as they
			// are.
			if (i > itemList.Count - 1)
			{
				GameObject _obj = Instantiate(AnnouncementItemPref);
				itemList.Add(_obj.GetComponent<NewMenu2D_AnnouncementItem>());
				_obj.transform.SetParent(itemParent, false);
			}
			// i.ToString() goes in the image slot, so opening the item hands the description its
			// entry index.
			itemList[i].SetData(dataJSON["data"][i]["title"], dataJSON["data"][i]["content"], dataJSON["data"][i]["update_time"], dataJSON["data"][i]["message_id"], i.ToString(),dataJSON["data"][i]["is_read"],OnOpenAnnouncementItemEvent);
		}
	}

	/// <summary>
	/// 開啟公告
	/// </summary>
	public void OnOpenAnnouncement()
	{
		print("開啟 公告頁面");
		
		AnnouncementObj.SetActive(true);
		selectItemIndex = 0;
		// A manual open clears the countdown text, but does not reset OpenCountdownTime.
		CountdownAllTimeObject.transform.GetChild (0).GetComponent<Text> ().text = string.Empty ;
		
		if (resetData)
		{
			StartCoroutine(IE_GetAnnouncement());
		}

		description.OnClose();
	}

	/// <summary>
	/// 關閉公告
	/// </summary>
	public void OnCloseAnnouncement()
	{
		print("關閉 公告頁面");
		AnnouncementObj.SetActive(false);
		// Clearing the flag makes the next scheduled CountdownTime call do nothing, which ends the
		// Invoke chain.
		OpenCountdownTime = false;
	}

	/// <summary>
	/// 開啟公告內容
	/// </summary>
	void OnOpenAnnouncementItemEvent(string p_title, string p_content, string p_imagURL, string p_time)
	{
		print("開啟公告內容");
		// Opening an entry forces a refetch, so the list and the unread icon are rebuilt from the
		// server's reply.
		resetData = true ;
		StartCoroutine(IE_GetAnnouncement());

		description.gameObject.SetActive(true);
		description.SetData(p_title, p_content, p_imagURL, p_time);
	}

	/// <summary>
	/// 檢查公告是否開啟
	/// </summary>
	public bool IsOpen()
	{
		return AnnouncementObj.activeSelf;
	}
	#endregion

	#region 關閉公告倒數計時
	/// <summary>
	/// 開啟公告的時間
	/// </summary>
	void CountdownTime()
	{
		// Invoke reschedules this every second while the flag holds. Starting from 11, it shows 10
		// at once and 0 after ten seconds, then closes the panel on the following call.
		if(OpenCountdownTime)
		{
			if(CountdownAllTime > 0)
			{
				CountdownAllTime -= 1 ;
				CountdownAllTimeObject.SetActive (true) ;
				CountdownAllTimeObject.transform.GetChild (0).GetComponent<Text> ().text = CountdownAllTime.ToString ();
				Invoke("CountdownTime", 1);
			}
			else
			{
				CountdownAllTimeObject.transform.GetChild (0).GetComponent<Text> ().text = string.Empty ;
				OnCloseAnnouncement();
			}
		}
	}
	/// <summary>
	/// 開啟公告的時間歸零不開啟公告
	/// </summary>
	public void ClosedCountdownTime()
	{
		OpenCountdownTime = false ;
		// -1 leaves the count below zero, so a further call would not count down.
		CountdownAllTime = -1;
		CountdownAllTimeObject.transform.GetChild (0).GetComponent<Text> ().text = string.Empty ;
		CountdownAllTimeObject.SetActive (false) ;
	}
	#endregion
	#endregion
}
