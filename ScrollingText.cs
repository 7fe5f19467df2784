/*
 * Fetches the announcement list and scrolls the first title across the screen, with a background
 * and a blinking logo. Start runs the request. A usable title starts two Invoke loops: the text
 * moves every 0.1 s, and the logo toggles every 0.5 s. When the text passes its end point, the
 * position is restored, the background hides and another fetch is scheduled 300 s later. An empty
 * title also schedules a retry, but a failed request or an error field does not.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using I2.Loc;
using UnityEngine.UI;

public class ScrollingText : MonoBehaviour {

	private string _ScrollingText;
	public Text ScrollingTextDisplay;

	private Vector3 StartPosition;
	private float EndPosition;
	public GameObject ScrollingTextBackGround;

	private int AnnouncementTitleCount;
	public GameObject DartsLogo;
	private bool DartsLogoBool;

	private bool ScrollingTextBackGroundBool;

	IEnumerator IE_GetAnnouncement() {
		// 公告列表 參數
		string _token = string.Empty;
		string _source = string.Empty;
		string _ip = ServerIpControl.Announcement_IP;

		// The token comes from the first pooled player, converted with HexToASCII. The test flag
		// replaces it.
		if ((PlayerInfoPool.tokens.Count) > 0) {
			_token = StringExtensions.HexToASCII(PlayerInfoPool.tokens [0]);

			if (DevelopMenu.Announcement_Test) {
				_token = "ANNOUNCEMENT_TEST_TOKEN";
			}
		}
		// 公告列表 source
		_source = "12";

		// 組字串 for calling API
		_ip += "?lang=" + GetLanguage ();
		_ip += "&source=" + _source;
		if (!string.IsNullOrEmpty(_token))
			_ip += "&token=" + _token;

		// 公告列表 送出
		print ("跑馬燈_公告列表 送 " + (string.IsNullOrEmpty(_token) ? _ip : _ip.Replace(_token, "***")));

		WWW _www = new WWW (_ip);
		yield return _www;

		print ("跑馬燈_公告列表 回傳 " + _www.text);
		if (string.IsNullOrEmpty(_www.error) && !string.IsNullOrEmpty(_www.text)) {
			I2.Loc.SimpleJSON.JSONNode _json = new I2.Loc.SimpleJSON.JSONNode ();
			_json = I2.Loc.SimpleJSON.JSON.Parse(_www.text);
			string error =(string)_json["error"];
			if (!string.IsNullOrEmpty(error))
			{
				Debug.LogError("跑馬燈_錯誤");
				yield break;
			}
			// Only the title of the first data entry is shown.
			_ScrollingText = (string)_json["data"][0]["title"];
			if (string.IsNullOrEmpty(_ScrollingText)) {
				Invoke ("StartScrollingText", 300);
				yield break;
			}
			char[] _charArray = _ScrollingText.ToCharArray ();
			AnnouncementTitleCount = _charArray.Length+1;

			ScrollingTextBackGround.SetActive (true);
			ScrollingTextBackGroundBool = true;
			StartPosition = this.ScrollingTextDisplay.transform.position;

			ScrollingTextDisplay.text = _ScrollingText;
			// Scrolling stops once local x is at or below -300.
			EndPosition = -300f;
			RanScrollingText ();
			twinklingDartsLogo ();
		}
	}

	/// <summary>
	/// Gets the language.
	/// </summary>
	/// <returns>The language.</returns>
	/// 獲取語言參數
	string GetLanguage() {
		// Unlisted languages use en-us, and so do Russian, Thai and Vietnamese.
		string _lang = "en-us";

		// language = [zh-tw、zh-cn、en-us、fr-fr、es-es、ja-jp、ko-kr];
		switch (I2.Loc.LocalizationManager.CurrentLanguage) {
		case "ChineseTraditional":
			_lang = "zh-tw";
			break;
		case "ChineseSimplified":
			_lang = "zh-cn";
			break;
		case "English":
			_lang = "en-us";
			break;
		case "Français":
			_lang = "fr-fr";
			break;
		case "Español":
			_lang = "es-es";
			break;
		case "Japanese":
			_lang = "ja-jp";
			break;
		case "한국어":
			_lang = "ko-kr";
			break;
		case "Русский":
			_lang = "en-us";
			break;
		case "Thai":
			_lang = "en-us";
			break;
		case "Vietnamese":
			_lang = "en-us";
			break;
		default:
			break;
		}

		return _lang;
	}

	void StartScrollingText() {
		StartCoroutine (IE_GetAnnouncement());
	}

	void RanScrollingText() {
		// Moves 0.17 units left per 0.1 s call, about 1.7 units per second, until the end position
		// is reached.
		this.ScrollingTextDisplay.transform.Translate (Vector3.left * 0.17f);
		if (this.EndPosition < this.ScrollingTextDisplay.transform.localPosition.x) {
			Invoke ("RanScrollingText", 0.1f);
		} else {
			// Restores the world position captured before scrolling, so the next announcement
			// starts from the same place.
			this.ScrollingTextDisplay.transform.position = StartPosition;
			ScrollingTextBackGround.SetActive (false);
			ScrollingTextBackGroundBool = false;
			Invoke ("StartScrollingText", 300);
		}
	}

	/// <summary>
	/// Clearing the background flag in RanScrollingText stops this toggle loop at its next call.
	/// </summary>
	void twinklingDartsLogo() {
		if (ScrollingTextBackGroundBool) {
			if (DartsLogoBool) {
				this.DartsLogo.SetActive (false);
				DartsLogoBool = false;
			} else {
				this.DartsLogo.SetActive (true);
				DartsLogoBool = true;
			}
			Invoke ("twinklingDartsLogo", 0.5f);
		}
	}

	// Use this for initialization
	void Start () {
		ScrollingTextDisplay = this.ScrollingTextDisplay.GetComponent<Text> ();
		StartCoroutine (IE_GetAnnouncement());
	}
	
	// Update is called once per frame
	void Update () {
	}
}
