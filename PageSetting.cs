/*
 * Drives the settings page: it shows stored settings, lets each button step one value through a
 * fixed list, and shows the sensor threshold and Bluetooth status. Each button handler runs only
 * while `unlock` is true, writes `data` through `saver`, then calls ReplaceSetting. ReplaceSetting
 * reloads `data` from storage and redraws every label, so a change that was not saved first would
 * be lost. Update also collects typed digits into a ten-digit code and passes it to GameKey.Check;
 * its two callbacks set `unlock` to true or false. Start must run before ShowSetting, because
 * ReplaceSetting is what creates `saver`.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

public class PageSetting : PageBase
{
	/// <summary>
	/// Upper bound used by MenuHighLight; `m_Buttons` needs at least this many entries.
	/// </summary>
	public static int MENULEN = 10;

	public Text btnSoundSwitch;

	public Text btnRedScore;

	public Text btnDartTime;

	public Text btnLightSwitch;

	public Text btnRoundCount;

	public Text txtVersion;

	public Text btnZeroSwitch;

	public Text btnCoinThreshold;

	public Text btnMenuSetting;

	public GameObject aboutUS;

	public GameObject toRating;

	public GameObject feedback;

	public GameObject assistance;

	public GameObject aboutUSPage;

	public Sprite moblieUIBackImage_frame;

	public Sprite moblieUIBackImage;

	public GameObject TxtInfoHint0;

	public GameObject btnLedTips;

	public GameObject TxtInfoLedTips;

	public GameObject TxtBTstu;

	public GameObject[] m_Buttons;

	public GameObject m_btnSuperV;

	private List<string> languages;

	private DataSaver saver;

	private SettingData data = new SettingData();

	[HideInInspector]
	public int nowLanguage;

	/// <summary>
	/// Stored sound values in press order; 0 means off, and any other value v plays at (11 - v) *
	/// 10 percent, so 10 is 10% and 1 is 100%.
	/// </summary>
	private List<int> soundSwitch = new List<int>
	{
		0, 10, 9, 8, 7, 6, 5, 4, 3, 2,
		1
	};

	private List<int> dartTimes = new List<int> { 0, 5, 7, 11, 15 };

	private List<int> roundCounts = new List<int> { 8, 15, 20 };

	private List<int> coinThreshold = new List<int> { 200, 300, 400, 500, 600, 700, 800 };

	private List<string> menusetting = new List<string> { "2D", "3D", "2D new" };

	/// <summary>
	/// Gates every setting change; only the second GameKey.Check callback sets it to false.
	/// </summary>
	private bool unlock = true;

	/// <summary>
	/// Digits collected from keyboard input until ten are available for GameKey.Check.
	/// </summary>
	private string cardNumber = string.Empty;

	private Coroutine gameKeyCoroutine;

	/// <summary>
	/// Time the current GameKey.Check started; Update stops the check five seconds after this.
	/// </summary>
	private DateTime coroutineTime;

	/// <summary>
	/// False while a check runs, so digits typed meanwhile are dropped.
	/// </summary>
	private bool canRead = true;

	private int curMaxMiss;

	/// <summary>
	/// Last odd second that refreshed the status labels, so the refresh runs once per odd second
	/// rather than every frame.
	/// </summary>
	private int secondCount;

	/// <summary>
	/// Highest threshold BtnZeroPointSwitch reaches before it turns the sensor off.
	/// </summary>
	private int MissSensitivityMaximum = 250;

	private int MissSensitivityAddCount = 10;

	public bool isOpen;

	public RectTransform settingPage;

	private GameParams m_lparams;

	/// <summary>
	/// Hides the zero-sensor and coin-threshold labels, the machine text, the hint and the SuperV
	/// button, and shows the Bluetooth status text.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();
		unlock = true;
		btnZeroSwitch.gameObject.SetActive(false);
		btnCoinThreshold.gameObject.SetActive(false);
		UIManager.UI_MANAGER.GetComponent<PlayerInfo>().gameMac.transform.gameObject.SetActive(false);
		TxtBTstu.SetActive(true);
		TxtInfoHint0.SetActive(false);
		m_btnSuperV.SetActive(false);
	}

	protected override void Start()
	{
		base.Start();
		// Must be set before ReplaceSetting, which reads IsSuperV from it.
		m_lparams = GameParams.GetInstance();
		FeedbackMenu(p_isOpen: true);
		ReplaceSetting();
		LocalizationManager.UpdateSources();
		languages = LocalizationManager.GetAllLanguages();
		// Runs only on the first launch: it picks the system language when the localization
		// sources contain it, otherwise English, and stores a flag so later launches keep the
		// current choice.
		if (!PlayerPrefs.HasKey("isFristOpenApp"))
		{
			LocalizationManager.CurrentLanguage = (languages.Contains(Application.systemLanguage.ToString()) ? Application.systemLanguage.ToString() : "English");
			PlayerPrefs.SetInt("isFristOpenApp", 1);
		}
	}

	/// <summary>
	/// Waits half a second, opens the settings page, then stores `Game.isopensetting` as the menu
	/// type and resets it to 0. The save comes before ReplaceSetting so the reload keeps the new
	/// menu type.
	/// </summary>
	public IEnumerator ShowSetting()
	{
		yield return new WaitForSeconds(0.5f);
		UIManager.UI_MANAGER.MENU.BtnGoSetting();
		unlock = true;
		Log.Show("[isopensetting]" + Game.isopensetting);
		data.m_menutype = Game.isopensetting;
		saver.Save(data);
		UIManager.UI_MANAGER.GetComponent<PlayerInfo>().gameMac.text = ServerIpControl.MACHINE_MAC;
		Game.isopensetting = 0;
		ReplaceSetting();
		Message.Recv = 83;
	}

	private void FeedbackMenu(bool p_isOpen)
	{
		aboutUS.SetActive(p_isOpen);
		toRating.SetActive(p_isOpen);
		feedback.SetActive(p_isOpen);
		assistance.SetActive(p_isOpen);
	}

	private void Update()
	{
		if (UIManager.NOWPAGE != this)
		{
			return;
		}
		// The time check is ignored while no check is running. Once five seconds pass, the check
		// is stopped, the loading popup is closed and reading resumes.
		if ((DateTime.Now - coroutineTime).TotalSeconds > 5.0 && gameKeyCoroutine != null)
		{
			StopCoroutine(gameKeyCoroutine);
			gameKeyCoroutine = null;
			PopupSystem.LoadingDisable();
			canRead = true;
		}
		// When the second changes to an odd value, reads the current value from
		// linux.setMissThreshold(0) and shows it as "current / threshold", or "Off" when the zero
		// sensor is disabled.
		if (DateTime.Now.Second != secondCount && DateTime.Now.Second % 2 == 1)
		{
			secondCount = DateTime.Now.Second;
			curMaxMiss = linux.setMissThreshold(0);
			if (data.zeroSensor == 0)
			{
				btnZeroSwitch.text = "Off";
			}
			else
			{
				int step = 30;
				step = MissSensitivityAddCount;
				// A threshold below 10 is shown as 20. This change lives only in memory until some
				// later save.
				if (data.missThreshold < step)
				{
					data.missThreshold = step * 2;
				}
				btnZeroSwitch.text = curMaxMiss.ToString() + " / " + data.missThreshold.ToString();
			}
			TxtBTstu.GetComponent<Text>().text = Game.DeviceName + "  " + Game.BlueToothState;
		}
		string inputString = Input.inputString;
		// Keeps only the characters '0' to '9'; input is ignored while a check is in progress.
		if (inputString != string.Empty && canRead)
		{
			char[] chars = inputString.ToCharArray();
			foreach (char c in chars)
			{
				if (c >= '0' && c <= '9')
				{
					cardNumber += c;
				}
			}
		}
		if (cardNumber.Length >= 10)
		{
			PopupSystem.LoadingEnable();
			Game.PlayAudio("Login");
			// Extra digits that arrived in the same frame are cut off. For example, twelve digits
			// keep only the first ten.
			cardNumber = cardNumber.Substring(0, 10);
			coroutineTime = DateTime.Now;
			// Blocks further reading until a callback runs or Update times the check out.
			canRead = false;
			gameKeyCoroutine = StartCoroutine(GameKey.Check(cardNumber, delegate
			{
				unlock = true;
				UIManager.UI_MANAGER.GetComponent<PlayerInfo>().txtLinux0.transform.gameObject.SetActive(false);
				UIManager.UI_MANAGER.GetComponent<PlayerInfo>().gameMac.text = ServerIpControl.MACHINE_MAC;
				PopupSystem.LoadingDisable();
				gameKeyCoroutine = null;
				canRead = true;
			}, delegate
			{
				unlock = false;
				PopupSystem.LoadingDisable();
				gameKeyCoroutine = null;
				canRead = true;
				UIManager.UI_MANAGER.GetComponent<PlayerInfo>().txtLinux0.transform.gameObject.SetActive(true);
				UIManager.UI_MANAGER.GetComponent<PlayerInfo>().insertMoneyCountText.transform.gameObject.SetActive(false);
			}));
			// Cleared right away, so digits typed after this start a new code.
			cardNumber = string.Empty;
		}
	}

	private void ReplaceSetting()
	{
		// Creates the saver here; every other method that saves relies on this having run once.
		saver = new DataSaver("settingData");
		txtVersion.text = "01.61.11";
		// Keeps the current `data` when nothing is stored yet.
		data = ((saver.Load() != null) ? ((SettingData)saver.Load()) : data);
		btnSoundSwitch.text = ((data.soundSwitch == 0) ? "Off" : ((11 - data.soundSwitch) * 10 + "%"));
		if (data.soundSwitch == 0)
		{
			AudioListener.volume = 0f;
		}
		else
		{
			// Example: a stored value of 8 gives (11 - 8) / 10 = 0.3 volume and the label "30%".
			AudioListener.volume = (float)(11 - data.soundSwitch) / 10f;
		}
		// 450 is not in the list, so the next BtnCoinThreshold press finds index -1 and moves to
		// 200.
		if (coinThreshold.IndexOf(data.coinThreshold) < 0)
		{
			data.coinThreshold = 450;
		}
		btnRedScore.text = data.redScore.ToString();
		btnDartTime.text = ((data.dartTime == 0) ? "Off" : data.dartTime.ToString());
		btnLightSwitch.text = ((data.lightSwitch == 0) ? "Off" : "On");
		btnRoundCount.text = data.roundCount.ToString();
		if (data.m_ledtips)
		{
			btnLedTips.GetComponent<Text>().text = "On";
		}
		else
		{
			btnLedTips.GetComponent<Text>().text = "Off";
		}
		// A negative menu type is taken from the older `is2Dmenu` flag: true gives 1 and false
		// gives 0.
		if (data.m_menutype < 0)
		{
			if (data.is2Dmenu)
			{
				data.m_menutype = 1;
			}
			else
			{
				data.m_menutype = 0;
			}
		}
		// Maps 0 to "3D", 1 to "2D" and 2 to "2D new"; any other value leaves the label as it was.
		switch (data.m_menutype)
		{
		case 0:
			btnMenuSetting.text = menusetting[1];
			break;
		case 1:
			btnMenuSetting.text = menusetting[0];
			break;
		case 2:
			btnMenuSetting.text = menusetting[2];
			break;
		}
		if (m_lparams.IsSuperV)
		{
			m_btnSuperV.GetComponent<Text>().text = "SuperV_ON";
		}
		else
		{
			m_btnSuperV.GetComponent<Text>().text = "SuperV_OFF";
		}
	}

	public void BtnSoundSwitch(Button whitchButton)
	{
		if (unlock)
		{
			int index = soundSwitch.IndexOf(data.soundSwitch);
			// A value missing from the list gives index -1, so it moves to the first entry (Off).
			// The last entry wraps back to 0.
			index = ((index < soundSwitch.Count - 1) ? (index + 1) : 0);
			data.soundSwitch = soundSwitch[index];
			saver.Save(data);
			ReplaceSetting();
		}
	}

	public void BtnLanguageSet()
	{
		if (unlock)
		{
			Debug.Log(languages);
			// Cycles through all loaded languages and wraps at the end. An unknown current
			// language gives -1, which moves to index 0.
			nowLanguage = languages.IndexOf(LocalizationManager.CurrentLanguage);
			nowLanguage = ((nowLanguage < languages.Count - 1) ? (nowLanguage + 1) : 0);
			LocalizationManager.CurrentLanguage = languages[nowLanguage];
			data.languageID = nowLanguage;
			saver.Save(data);
			// Chooses the server control mode from the new language. ReplaceSetting is not called,
			// so only the language changes on screen.
			if (LocalizationManager.CurrentLanguage == "ChineseSimplified")
			{
				ServerIpControl.ChangeControl(1);
			}
			else
			{
				ServerIpControl.ChangeControl(0);
			}
		}
	}

	public void BtnRedScore(Button whitchButton)
	{
		if (unlock)
		{
			// Toggles between 25 and 50; any other stored value becomes 25.
			data.redScore = ((data.redScore == 25) ? 50 : 25);
			saver.Save(data);
			ReplaceSetting();
		}
	}

	public void BtnDartTime(Button whitchButton)
	{
		if (unlock)
		{
			int index = dartTimes.IndexOf(data.dartTime);
			index = ((index < dartTimes.Count - 1) ? (index + 1) : 0);
			data.dartTime = dartTimes[index];
			saver.Save(data);
			ReplaceSetting();
		}
	}

	public void BtnLightSwitch(Button whitchButton)
	{
		if (unlock)
		{
			// Any positive value turns the light off, and 0 turns it on. The new value is sent to
			// ledctrl after saving.
			data.lightSwitch = ((data.lightSwitch > 0) ? 0 : 1);
			saver.Save(data);
			ledctrl.SetLEDSwitch(data.lightSwitch);
			ReplaceSetting();
		}
	}

	private void BtnRoundCount(Button whitchButton)
	{
		if (unlock)
		{
			int index = roundCounts.IndexOf(data.roundCount);
			index = ((index < roundCounts.Count - 1) ? (index + 1) : 0);
			data.roundCount = roundCounts[index];
			saver.Save(data);
			ReplaceSetting();
		}
	}

	public void BtnReturn()
	{
		// Menu types 1 and 2 also load the menu scene. Every type then switches to the menu page
		// and fades.
		Game.menutype = data.m_menutype;
		if (data.m_menutype == 1 || data.m_menutype == 2)
		{
			Game.LoadLevel(SceneMenu.Menu);
		}
		UIManager.UI_MANAGER.ChangePage(UIManager.UI_MANAGER.MENU);
		UIManager.UI_MANAGER.pageChange.GetComponent<PageChange>().FadeOut();
	}

	public void BtnZeroPointSwitch()
	{
		if (unlock)
		{
			// Cycle: off, then 30, then 30 + 10 per press up to 250. The next press at 250 or
			// above turns the sensor off. For example, 240 becomes 250, and the press after that
			// gives 0.
			if (data.missThreshold >= MissSensitivityMaximum)
			{
				data.zeroSensor = 0;
				data.missThreshold = 0;
			}
			else if (data.missThreshold == 0)
			{
				data.zeroSensor = 1;
				data.missThreshold = 30;
			}
			else
			{
				data.zeroSensor = 1;
				data.missThreshold += MissSensitivityAddCount;
			}
			saver.Save(data);
			ReplaceSetting();
		}
	}

	public void BtnMenuSetting()
	{
	}

	public void BtnLedTips()
	{
		if (unlock)
		{
			data.m_ledtips = !data.m_ledtips;
			saver.Save(data);
			ReplaceSetting();
		}
	}

	public void BtnCoinThreshold(Button whitchButton)
	{
		if (unlock)
		{
			int index = coinThreshold.IndexOf(data.coinThreshold);
			index = ((index < coinThreshold.Count - 1) ? (index + 1) : 0);
			data.coinThreshold = coinThreshold[index];
			saver.Save(data);
			ReplaceSetting();
		}
	}

	public void ButtonSuperV()
	{
		if (unlock)
		{
			// Changes the shared game parameter rather than `data`, so nothing is saved through
			// `saver`; ReplaceSetting redraws the label from it.
			m_lparams.IsSuperV = !m_lparams.IsSuperV;
			ReplaceSetting();
		}
	}

	/// <summary>
	/// Rearranges the page for the mobile layout. It moves the page down 150, raises and enlarges
	/// the return button, swaps its sprites, and hides the background images of four pages.
	/// Positions are offsets, so each call shifts the elements again.
	/// </summary>
	public void ChangeToMoblieUI()
	{
		print("-- Change To Moblie UI --");
		settingPage.localPosition = new Vector3(settingPage.localPosition.x, settingPage.localPosition.y - 150f, 0f);
		RectTransform returnButton = settingPage.transform.Find("BtnReturn").GetComponent<RectTransform>();
		returnButton.localPosition = new Vector3(returnButton.localPosition.x, returnButton.localPosition.y + 111f, 0f);
		returnButton.sizeDelta = new Vector2(420f, 205f);
		returnButton.GetComponent<Image>().sprite = moblieUIBackImage_frame;
		returnButton.GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
		returnButton.transform.Find("ReturnIcon").GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
		returnButton.transform.Find("ReturnIcon").GetComponent<Image>().sprite = moblieUIBackImage;
		RectTransform returnIcon = returnButton.transform.Find("ReturnIcon").GetComponent<RectTransform>();
		returnIcon.sizeDelta = new Vector2(161f, 165f);
		returnIcon.localPosition = new Vector3(returnIcon.localPosition.x + 32f, returnIcon.localPosition.y + 35.5f, 0f);
		returnButton.transform.Find("Text").GetComponent<Text>().color = new Color32(0, byte.MaxValue, byte.MaxValue, byte.MaxValue);
		UIManager.UI_MANAGER.SETTING.transform.Find("Setting").GetComponent<Image>().enabled = false;
		UIManager.UI_MANAGER.Assistance.transform.Find("BG").GetComponent<Image>().enabled = false;
		UIManager.UI_MANAGER.ABOUTUS.transform.Find("BG").GetComponent<Image>().enabled = false;
		UIManager.UI_MANAGER.FeedBack.transform.Find("BG").GetComponent<Image>().enabled = false;
	}

	public void MenuHighLight(int loc)
	{
		// Ignores indices outside 0 to MENULEN - 1. Otherwise it colors the first child image
		// white for the chosen button and gray for all the others.
		if (loc <= -1 || loc >= MENULEN)
		{
			return;
		}
		for (int i = 0; i < MENULEN; i++)
		{
			if (loc == i)
			{
				m_Buttons[i].transform.GetChild(0).GetComponent<Image>().color = Color.white;
			}
			else
			{
				m_Buttons[i].transform.GetChild(0).GetComponent<Image>().color = Color.gray;
			}
		}
	}
}
