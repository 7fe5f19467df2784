/*
 * Runs a business-account gate panel with main, login, registration and contract sub-pages, and
 * posts the entered credentials to a server. Start shows the main page only when
 * GlobalData.IsBusiness is set and the "BusinessLogin" preference is not "Logined". The confirm
 * handlers check the input fields and Game.GetMachine, then start a coroutine that posts a WWW
 * form. A response error of 0 hides the panel and saves the flag that later starts read.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;

public class BusinessPage : MonoBehaviour
{
	/// <summary>
	/// Values index the page array, so its serialized entries must follow this order; Length equals
	/// the page count.
	/// </summary>
	public enum PageType
	{
		Main = 0,
		Login = 1,
		Registered = 2,
		Contratct = 3,
		Length = 4
	}

	/// <summary>
	/// One GameObject per PageType; CloseAllPage needs at least four entries.
	/// </summary>
	[SerializeField]
	private GameObject[] page;

	[SerializeField]
	private InputField loginAccInputField;

	[SerializeField]
	private InputField loginPassInputField;

	[SerializeField]
	private InputField registeredAccInputField;

	[SerializeField]
	private InputField registeredPassInputField;

	[SerializeField]
	private InputField registeredAgainPassInputField;

	[SerializeField]
	private InputField registeredEmailInputField;

	[SerializeField]
	private Toggle contractToggle;

	private void Start()
	{
		base.gameObject.SetActive(false);
		GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 0f);
		if (GlobalData.IsBusiness)
		{
			if (PlayerPrefs.GetString("BusinessLogin") != "Logined")
			{
				ToMainPage();
			}
			else
			{
				base.gameObject.SetActive(false);
			}
		}
		else
		{
			base.gameObject.SetActive(false);
		}
	}

	private void Update()
	{
	}

	/// <summary>
	/// Only activates the requested page; callers run CloseAllPage first so that one page shows at
	/// a time.
	/// </summary>
	public void ToPage(PageType p_page)
	{
		page[(int)p_page].SetActive(true);
	}

	private void CloseAllPage()
	{
		// The fixed bound of four matches PageType.Length; a shorter page array throws
		// IndexOutOfRangeException.
		for (int i = 0; i < 4; i++)
		{
			page[i].SetActive(false);
		}
	}

	public void ToMainPage()
	{
		print("回首頁");
		CloseAllPage();
		ToPage(PageType.Main);
	}

	public void ToLogin()
	{
		print("登入");
		CloseAllPage();
		ToPage(PageType.Login);
	}

	public void ToRegistered()
	{
		print("註冊");
		// Registration opens only while the contract toggle is on; otherwise a localized hint
		// shows and the pages stay as they are.
		if (!contractToggle.isOn)
		{
			PopupSystem.DisplayHintMessage(ScriptLocalization.Get("Business_AgreeContract"));
			return;
		}
		CloseAllPage();
		ToPage(PageType.Registered);
	}

	public void ToContract()
	{
		print("使用者條約");
		// Opening the contract counts as agreeing, so a later ToRegistered call passes the toggle
		// check.
		contractToggle.isOn = true;
		CloseAllPage();
		ToPage(PageType.Contratct);
	}

	public void LoginConfirm()
	{
		print("登入確認 帳號 : " + loginAccInputField.text + "錢箱Mac : " + Game.GetMachine());
		// Checks run in order and stop at the first failure: empty account, empty password, then
		// an empty machine id.
		if (IsAccountNull(loginAccInputField.text))
		{
			PopupSystem.DisplayHintMessage(ScriptLocalization.Get("Business_AccountNull"));
		}
		else if (IsPassWordNull(loginPassInputField.text))
		{
			PopupSystem.DisplayHintMessage(ScriptLocalization.Get("Business_PassWordNull"));
		}
		else if (IsBoxNotConnected())
		{
			PopupSystem.DisplayHintMessage(ScriptLocalization.Get("Business_CheckBoxConnect"));
		}
		else
		{
			StartCoroutine(IE_Login());
		}
	}

	private IEnumerator IE_Login()
	{
		WWWForm _wwwForm = new WWWForm();
		_wwwForm.AddField("acc", loginAccInputField.text);
		_wwwForm.AddField("pass", loginPassInputField.text);
		_wwwForm.AddField("box_mac", Game.GetMachine());
		WWW _www = new WWW(ServerIpControl.BUSINESSLOGIN_IP, _wwwForm);
		yield return _www;
		if (_www.error == null)
		{
			I2.Loc.SimpleJSON.JSONNode _jsonNode = I2.Loc.SimpleJSON.JSON.Parse(_www.text);
			// On success the panel hides, and the flag Start reads is stored along with the
			// account and password entered.
			if (_jsonNode["error"] == (object)0)
			{
				base.gameObject.SetActive(false);
				PlayerPrefs.SetString("BusinessLogin", "Logined");
				PlayerPrefs.SetString("BusinessLoginAcc", loginAccInputField.text);
				PlayerPrefs.SetString("BusinessLoginPass", loginPassInputField.text);
			}
			else if (_jsonNode["error"] == "1")
			{
				PopupSystem.DisplayHintMessage(ScriptLocalization.Get("Login_LoginFail"));
			}
			else if (_jsonNode["error"] == "2")
			{
				PopupSystem.DisplayHintMessage(ScriptLocalization.Get("Business_BoxExist"));
			}
		}
		else
		{
			PopupSystem.DisplayHintMessage(ScriptLocalization.Get("Login_LoginFail"));
		}
	}

	public void RegisteredConfirm()
	{
		print("註冊確認 帳號 : " + loginAccInputField.text + "錢箱Mac : " + Game.GetMachine());
		// The first failing check picks the hint: account, both passwords non-empty, email
		// pattern, passwords equal, then machine id.
		if (IsAccountNull(registeredAccInputField.text))
		{
			PopupSystem.DisplayHintMessage(ScriptLocalization.Get("Business_AccountNull"));
		}
		else if (IsPassWordNull(registeredPassInputField.text, registeredAgainPassInputField.text))
		{
			PopupSystem.DisplayHintMessage(ScriptLocalization.Get("Business_PassWordNull"));
		}
		else if (IsEmailNotMatch())
		{
			PopupSystem.DisplayHintMessage(ScriptLocalization.Get("Business_EmailNotMatch"));
		}
		else if (IsPasswardNotSame())
		{
			PopupSystem.DisplayHintMessage(ScriptLocalization.Get("Business_PassNotSame"));
		}
		else if (IsBoxNotConnected())
		{
			PopupSystem.DisplayHintMessage(ScriptLocalization.Get("Business_CheckBoxConnect"));
		}
		else
		{
			StartCoroutine(IE_Registered());
		}
	}

	private IEnumerator IE_Registered()
	{
		WWWForm _wwwForm = new WWWForm();
		_wwwForm.AddField("acc", registeredAccInputField.text);
		_wwwForm.AddField("pass", registeredPassInputField.text);
		_wwwForm.AddField("box_mac", Game.GetMachine());
		_wwwForm.AddField("email", registeredEmailInputField.text);
		WWW _www = new WWW(ServerIpControl.BUSSINESSREGISTERED_IP, _wwwForm);
		yield return _www;
		if (_www.error == null)
		{
			I2.Loc.SimpleJSON.JSONNode _jsonNode = I2.Loc.SimpleJSON.JSON.Parse(_www.text);
			// Same success handling as login, so the newly registered account becomes the stored
			// login.
			if (_jsonNode["error"] == (object)0)
			{
				base.gameObject.SetActive(false);
				PlayerPrefs.SetString("BusinessLogin", "Logined");
				PlayerPrefs.SetString("BusinessLoginAcc", registeredAccInputField.text);
				PlayerPrefs.SetString("BusinessLoginPass", registeredPassInputField.text);
			}
			else if (_jsonNode["error"] == "1")
			{
				PopupSystem.DisplayHintMessage(ScriptLocalization.Get("Business_AccExist"));
			}
			else if (_jsonNode["error"] == "2")
			{
				PopupSystem.DisplayHintMessage(ScriptLocalization.Get("Business_EmailExist"));
			}
			else if (_jsonNode["error"] == "3")
			{
				PopupSystem.DisplayHintMessage(ScriptLocalization.Get("Business_BoxExist"));
			}
		}
		else
		{
			PopupSystem.DisplayHintMessage(ScriptLocalization.Get("Login_LoginFail"));
		}
	}

	private bool IsAccountNull(string p_acc)
	{
		if (string.IsNullOrEmpty(p_acc))
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// With a second argument, both strings must be non-empty; without it only the first is
	/// checked. For example, ("abc", "") returns true and ("abc") returns false.
	/// </summary>
	private bool IsPassWordNull(string p_pass, string p_agianPass = null)
	{
		if (p_agianPass != null)
		{
			if (string.IsNullOrEmpty(p_pass) || string.IsNullOrEmpty(p_agianPass))
			{
				return true;
			}
		}
		else if (string.IsNullOrEmpty(p_pass))
		{
			return true;
		}
		return false;
	}

	private bool IsPasswardNotSame()
	{
		if (registeredPassInputField.text != registeredAgainPassInputField.text)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Accepts word characters, hyphens and dots before the @, then dotted labels or a bracketed
	/// three-number prefix, ending in 2–4 letters or 1–3 digits and an optional closing bracket.
	/// </summary>
	private bool IsEmailNotMatch()
	{
		return !System.Text.RegularExpressions.Regex.IsMatch(registeredEmailInputField.text, "^([\\w-\\.]+)@((\\[[0-9]{1,3}\\.[0-9]{1,3}\\.[0-9]{1,3}\\.)|(([\\w-]+\\.)+))([a-zA-Z]{2,4}|[0-9]{1,3})(\\]?)$");
	}

	private bool IsBoxNotConnected()
	{
		// A null or empty machine id counts as the box not being connected.
		if (string.IsNullOrEmpty(Game.GetMachine()))
		{
			return true;
		}
		return false;
	}
}
