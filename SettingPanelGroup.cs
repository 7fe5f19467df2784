/*
 * Builds and drives an in-game settings menu. A list of item names, chosen from the online state,
 * the game type and whether a microphone exists, is stored in BtnsStatus. That list decides which
 * buttons show, their vertical order, their localized titles and which sub panel opens. Focus
 * moves through the list by index from directional input events or touch calls, and activating an
 * item raises a GameEvent or calls another system. Choosing exit swaps the navigation handlers for
 * a yes/no set. Awake must fill BtnsStatus before Start lays out buttons from it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SettingPanelGroup : MonoBehaviour
{
	[SerializeField]
	private GameEvent OnUpClickEvent;
	[SerializeField]
	private GameEvent OnDownClickEvent;
	[SerializeField]
	private GameEvent OnLeftClickEvent;
	[SerializeField]
	private GameEvent OnPrevClickEvent;
	[SerializeField]
	private GameEvent OnSkipClickEvent;
	[SerializeField]
	private GameEvent OnFaceClickEvent;
	[SerializeField]
	private GameEvent OnTalkClickEvent;
	[SerializeField]
	private GameEvent OnSettingClickEvent;
	[SerializeField]
	private GameEvent OnExitClickEvent;
	[SerializeField]
	private GameEvent OnLeaveClickEvent;
	[SerializeField]
	private GameEvent OnYesNoRightClick;
	/// <summary>
	/// Btns and SubPanels are found by a substring of their GameObject names ("Btn_" or "Sub_" plus
	/// an item name), so array order matters only when several names match.
	/// </summary>
	public GameObject[] Btns;
	public GameObject[] SubPanels;
	public GameObject SubPanelTutorial;
	public GameObject Focus;
	public GameObject HeaderContainer;
	public GameObject HeaderBG;

	private List<GameObject> Icons = new List<GameObject>();
	/// <summary>
	/// Local positions for the 3D earth, indexed by the number of header icons; an index above 2
	/// would fall outside this array.
	/// </summary>
	private Vector3[] for_3d_earth_place = new Vector3[]
	{
		new Vector3(12.26f, 0, 0),
		new Vector3(11.26f, 0, 0),
		new Vector3(10.26f, 0, 0)
	};

	/// <summary>
	/// Index into BtnsStatus of the focused item; -1 means nothing is focused and the tutorial
	/// panel is shown instead.
	/// </summary>
	private int currentItem = -1;
	/// <summary>
	/// One row per menu item: column 0 is the item name and column 1 a bool set to true for every
	/// row. Row order is both the focus order and the top-to-bottom button order.
	/// </summary>
	private object[,] BtnsStatus;
	private Scene scene;
	public GameObject SettingPanel;

	private void Awake()
	{
		SetBtnsStatus();
	}

	/// <summary>
	/// Offline, with a game type that has settings, the rows are prev, skip, setting, exit, leave;
	/// online with a microphone they are skip, face, talk, exit, leave. Leave is always added last,
	/// which SortingBtns relies on to place it apart.
	/// </summary>
	private void SetBtnsStatus()
	{
		List<object[]> btns = new List<object[]>();
		if (!Online.IsOnlineGame )
		{
			btns.Add(new object[] { "prev",true });
		}
	
		btns.Add(new object[] { "skip", true });
		if (Online.IsOnlineGame)
		{
			btns.Add(new object[] { "face", true });
		}
		if (Online.IsOnlineGame && Microphone.devices.Length > 0)
		{
			btns.Add(new object[] { "talk", true });
		}
		if (HasGameSettingGame())
		{
			btns.Add(new object[] { "setting", true });
		}
		btns.Add(new object[] { "exit", true });	
		btns.Add(new object[] { "leave", true });
		BtnsStatus = new object[btns.Count, 2];
		for (int i = 0; i < btns.Count; i++)
		{
			BtnsStatus[i, 0] = btns[i][0];
			BtnsStatus[i, 1] = btns[i][1];
		}
	}
	
	/// <summary>
	/// True only for offline games whose type is one of the listed modes; online games never get
	/// the setting item.
	/// </summary>
	private bool HasGameSettingGame()
	{
		bool boolean = false;
		if (!Online.IsOnlineGame )
		{
			if (EffectObject.Is01Game() || Game.Type == GameType.FiveHundread || EffectObject.IsFreezeGame() || Game.Type == GameType.Hellgate || Game.Type == GameType.ArmsRace || Game.Type == GameType.DoubleIn)
			{
				boolean = true;
			}
		}
		return boolean;
	}

	/// <summary>
	/// Order matters here: SetBGSize reads the panel size that SetSettingPanelSize has just
	/// written.
	/// </summary>
	void Start()
	{
		SortingHeaderIcons();
		SortingBtns();
		SetTitleAndDescribeOnSubPanel();
		SetSettingPanelGroupPosition();
		SetSettingPanelSize();
		SetBGSize();
		SetTitleText();
		CheckPreBtn();
	}
	
	/// <summary>
	/// Expects a child at Header/Btn_prev; online games hide it, matching the absence of the prev
	/// row in BtnsStatus.
	/// </summary>
	void CheckPreBtn()
	{
		if (Online.IsOnlineGame)
		{
			transform.Find("Header/Btn_prev").gameObject.SetActive(false);
		}
		else
		{
			transform.Find("Header/Btn_prev").gameObject.SetActive(true);
		}
	}

	void OnDestroy()
	{
		ReplaceEarthToWhereItStart();
		CloseSubExitPanel();
		RemoveAllListener();
	}

	/// <summary>
	/// Only the three named scenes are handled, and any other scene keeps the existing header
	/// position; the same scene check repeats in the size and title methods below.
	/// </summary>
	void SetSettingPanelGroupPosition()
	{
		scene = SceneManager.GetActiveScene();
		if (scene.name == "GameManager_resource")
		{
			transform.Find("Header").GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
		}
		else if (scene.name == "OI")
		{
			if (DevelopMenu.NewOIGame)
			{
				transform.Find("Header").GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
			}
			else
			{
				transform.Find("Header").GetComponent<RectTransform>().anchoredPosition = new Vector2(-10, 0);
			}
		}
		else if (scene.name == "Cricket")
		{
			transform.Find("Header").GetComponent<RectTransform>().anchoredPosition = new Vector2(-20, 0);
		}
	}

	void SetSettingPanelSize()
	{
		scene = SceneManager.GetActiveScene();
		if (scene.name == "GameManager_resource")
		{
			SettingPanel.GetComponent<RectTransform>().sizeDelta = new Vector2(2100, 1200);
		}
		else if (scene.name == "OI")
		{
			if (DevelopMenu.NewOIGame)
			{
				SettingPanel.GetComponent<RectTransform>().sizeDelta = new Vector2(2100, 1200);
			}
			else
			{
				SettingPanel.GetComponent<RectTransform>().sizeDelta = new Vector2(1050, 600);
			}
		}
		else if (scene.name == "Cricket")
		{
			SettingPanel.GetComponent<RectTransform>().sizeDelta = new Vector2(1920, 1080);
		}
	}

	void SetBGSize()
	{
		// The background is a fixed fraction of the panel size, so a 2100 x 1200 panel gives about
		// 1779.96 x 1069.92.
		Vector2 sizeBG = new Vector2(SettingPanel.GetComponent<RectTransform>().sizeDelta.x * 0.8476f, SettingPanel.GetComponent<RectTransform>().sizeDelta.y * 0.8916f);
		SettingPanel.transform.Find("BG").GetComponent<RectTransform>().sizeDelta = sizeBG;
	}

	void SetTitleText()
	{
		scene = SceneManager.GetActiveScene();
		if (scene.name == "GameManager_resource")
		{
			SettingPanel.transform.Find("Title").GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 445);
			SettingPanel.transform.Find("Title").GetComponent<Text>().fontSize = 100;
		}
		else if (scene.name == "OI")
		{
			if (DevelopMenu.NewOIGame)
			{
				SettingPanel.transform.Find("Title").GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 445);
				SettingPanel.transform.Find("Title").GetComponent<Text>().fontSize = 100;
			}
			else
			{
				SettingPanel.transform.Find("Title").GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 220);
				SettingPanel.transform.Find("Title").GetComponent<Text>().fontSize = 55;
			}
		}
		else if (scene.name == "Cricket")
		{
			SettingPanel.transform.Find("Title").GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 404);
			SettingPanel.transform.Find("Title").GetComponent<Text>().fontSize = 100;
		}
	}



	/// <summary>
	/// Each item's localized title goes onto both its sub panel and its button label; a button
	/// without a Text child keeps its current label.
	/// </summary>
	void SetTitleAndDescribeOnSubPanel()
	{
		for (int i = 0; i < BtnsStatus.GetLength(0); i++)
		{
			string panelName = (string)BtnsStatus[i, 0];
			string[] titleAndDescribe = GetTitleAndDescribe(panelName);
			GameObject subPanel = GetSubPanelByName(panelName);
			subPanel.GetComponent<SettingPanelSubPanel>().SetTitleAndDescribe(titleAndDescribe[0], titleAndDescribe[1]); // set Title and Describe on SubPanel;
			// set title(text) on Btns
			GameObject btn = GetBtnByName(panelName);
			Text btnText = btn.GetComponentInChildren<Text>();
			if (btnText != null)
			{
				btnText.text = titleAndDescribe[0];
			}
		}
		// The tutorial description is a single comma-separated string that SetIConTexts splits
		// across the icon labels.
		SubPanelTutorial.GetComponent<SettingPanelSubPanelTutorial>().SetTitleAndDescribe(GetTitleFromLang("Tutorial"),string.Empty);
		SubPanelTutorial.GetComponent<SettingPanelSubPanelTutorial>().SetIConTexts(GetDescribeFromLang("Tutorial"));
	}

	void ReplaceEarthToWhereItStart()
	{
		Earth.instance.ReturnToInitContainer();
	}

	void AddListener()
	{
		Message.Up += OnUpClick;
		Message.Down += OnDownClick;
		Message.Right += OnRightClick;
		Message.Left += OnLeftClick;
		Message.Enter += OnEnterClick;
	}

	/// <summary>
	/// Removes both handler sets; removing a handler that was never added leaves the event
	/// unchanged, so this can run in any panel state.
	/// </summary>
	void RemoveAllListener()
	{
		RemoveSettingListener();
		RemoveSubExitListener();
	}

	void RemoveSettingListener()
	{
		Message.Up -= OnUpClick;
		Message.Down -= OnDownClick;
		Message.Right -= OnRightClick;
		Message.Left -= OnLeftClick;
		Message.Enter -= OnEnterClick;
	}

	public void PrevItem()
	{
		// Wraps to the last row; from the reset value -1 the decrement gives -2, so the first Prev
		// lands on the last item.
		if (--currentItem < 0)
		{
			currentItem = BtnsStatus.GetLength(0) - 1;
		}
		TweenToTargetPlace();
	}

	public void NextItem()
	{
		// Wraps past the last row back to 0; from -1 the first Next focuses row 0.
		if (++currentItem > BtnsStatus.GetLength(0) - 1)
		{
			currentItem = 0;
		}
		TweenToTargetPlace();
	}

	/// <summary>
	/// A first tap on an item only moves focus to it, and a second tap on the item already focused
	/// activates it. An unknown name resolves to row 0.
	/// </summary>
	public void SetCurrentItem(string itemName)
	{
		int itemId = GetItemIdByItemName(itemName);
		Game.PlayAudio(AudioName.SH_shortClick);
		if (currentItem == itemId)
		{
			NotifyByItemName(itemName);
		}
		else
		{
			currentItem = itemId;
			TweenToTargetPlace();
		}
	}

	public void OnTouchSetCurrentItem(string itemName)
	{
		NotifyByItemName(itemName);
	}

	/// <summary>
	/// CloseSettingPanel removes the navigation handlers before the yes/no set is added, so
	/// directional input then drives only the exit confirmation.
	/// </summary>
	public void DoExitProcess()
	{
		CloseSettingPanel();
		AddSubExitListener();//switch panel
	}

	/// <summary>
	/// Unsubscribing first stops a repeated open from adding each handler twice, and it also drops
	/// any leftover exit-confirmation handlers.
	/// </summary>
	public void OpenSettingPanel()
	{
		SettingPanel.SetActive(true);
		Game.PlayAudio(AudioName.SH_Message2);
		RemoveAllListener();
		AddListener();
		ResetFocus();
	}

	public void CloseSettingPanel()
	{
		SettingPanel.SetActive(false);
		RemoveAllListener();
	}

	/// <summary>
	/// OnDestroy also calls this, so destroying the group cancels any pending quit prompt and
	/// clears popups.
	/// </summary>
	public void CloseSubExitPanel()
	{
		MessageQuitGameSystem.No();
		Game.PlayAudio(AudioName.Cancel);
		PopupSystem.ClearPopup();
	}

	void AddSubExitListener()
	{
		Message.Right += OnYesNoClickHandler;
		Message.Up += OnYesNoClickHandler;
		Message.Down += OnYesNoClickHandler;
		Message.Left += OnExitGame;
	}

	void RemoveSubExitListener()
	{
		Message.Right -= OnYesNoClickHandler;
		Message.Up -= OnYesNoClickHandler;
		Message.Down -= OnYesNoClickHandler;
		Message.Left -= OnExitGame;
	}

	/// <summary>
	/// Right, Up and Down all cancel the exit confirmation and return to the settings panel with
	/// its focus reset.
	/// </summary>
	void OnYesNoClickHandler()
	{
		OnYesNoRightClick.Invoke(null);
		CloseSubExitPanel();
		OpenSettingPanel();
	}


	/// <summary>
	/// Left confirms the exit: an online game is ended and the online scene loads, otherwise the
	/// menu scene loads.
	/// </summary>
	void OnExitGame()
	{
		Game.PlayAudio(AudioName.Message3);
		if (Online.IsOnlineGame)
		{
			Online.State = OnlineState.Receptionist;
			Online.GameOver();
			Game.LoadLevel(SceneMenu.Online);
		}
		else
		{
			Game.LoadLevel(SceneMenu.Menu);
		}
	}

	/// <summary>
	/// Returns row 0 when no name matches, so an unknown name selects the first item instead of
	/// failing.
	/// </summary>
	int GetItemIdByItemName(string name)
	{
		for (int i = 0; i < BtnsStatus.GetLength(0); i++)
		{
			if ((string)BtnsStatus[i, 0] == name) return i;
		}
		return 0;
	}

	/// <summary>
	/// Moves the focus marker at once to the selected button's y while keeping its x, hides the
	/// tutorial and opens the matching sub panel.
	/// </summary>
	void TweenToTargetPlace()
	{
		ShowFocus(true);
		CloseTutorial();
		Vector2 v = Focus.GetComponent<RectTransform>().anchoredPosition;
		v.y = GetBtnByName(GetItemNameByItemId(currentItem)).GetComponent<RectTransform>().anchoredPosition.y;
		Focus.GetComponent<RectTransform>().anchoredPosition = v;
		OpenSubPanelByName(GetItemNameByItemId(currentItem));
	}

	string GetItemNameByItemId(int itemId)
	{
		return (string)BtnsStatus[itemId, 0];
	}

	/// <summary>
	/// Returns to the unfocused state: no item selected, all sub panels closed, the tutorial shown
	/// and the marker hidden.
	/// </summary>
	void ResetFocus()
	{
		currentItem = -1;
		CloseAllSubPanel();
		OpenTutorial();
		ShowFocus(false);
	}

	void CloseAllSubPanel()
	{
		foreach (var panel in SubPanels)
		{
			panel.GetComponent<SettingPanelSubPanel>().ClosePanel();
		}
	}

	void ShowFocus(bool show)
	{
		Focus.SetActive(show);
	}

	void OpenTutorial()
	{
		SubPanelTutorial.GetComponent<SettingPanelSubPanel>().OpenPanel();
	}

	void CloseTutorial()
	{
		SubPanelTutorial.GetComponent<SettingPanelSubPanel>().ClosePanel();
	}

	void OnUpClick()
	{
		Game.PlayAudio(AudioName.Message1);
		OnUpClickEvent.Invoke(null);
	}

	void OnDownClick()
	{
		Game.PlayAudio(AudioName.Message2);
		OnDownClickEvent.Invoke(null);
	}

	void OnLeftClick()
	{
		Game.PlayAudio(AudioName.Message3);
		OnLeftClickEvent.Invoke(null);
	}

	void OnRightClick()
	{
		Game.PlayAudio(AudioName.SH_shortClick);
		// Right still plays its click sound with nothing focused, while Enter below returns before
		// making any sound.
		if (currentItem == -1) return;
		NotifyByItemName(GetItemNameByItemId(currentItem));
	}

	void OnEnterClick()
	{
		if (currentItem == -1) return;
		Game.PlayAudio(AudioName.SH_Message2);
		NotifyByItemName(GetItemNameByItemId(currentItem));
	}

	/// <summary>
	/// Face and talk open their own UI and then also raise the leave event, and exit confirms the
	/// quit prompt directly; a name not listed here does nothing.
	/// </summary>
	void NotifyByItemName(string cmd)
	{
		switch (cmd)
		{
			case "face":
				OnlineConversationsSystem.S_OpenOnlineConversationsUI();
				OnLeaveClickEvent.Invoke(null);
				break;
			case "talk":
				SoundRecord.UIOpen();
				OnLeaveClickEvent.Invoke(null);
				break;
			case "prev":
				OnPrevClickEvent.Invoke(null);
				break;
			case "skip":
				OnSkipClickEvent.Invoke(null);
				break;
			case "setting":
				OnSettingClickEvent.Invoke(null);
				break;
			case "exit":
				MessageQuitGameSystem.Yes();
				break;
			case "leave":
				OnLeaveClickEvent.Invoke(null);
				break;
		}
	}

	void OpenSubPanelByName(string name)
	{
		CloseAllSubPanel();
		GetSubPanelByName(name).GetComponent<SettingPanelSubPanel>().OpenPanel();
	}

	/// <summary>
	/// Each row's button is shown, scaled to 0.67 and placed at x -234 with y = 120 - 55 * row,
	/// except the last row, which goes to -210. With four rows (prev, skip, exit, leave) the y
	/// values are 120, 65, 10 and -210.
	/// </summary>
	void SortingBtns()
	{
		for (int i = 0; i < BtnsStatus.GetLength(0); i++)
		{
			GameObject btn = GetBtnByName(GetItemNameByItemId(i));
			btn.SetActive(true);
			Vector3 pos = btn.GetComponent<RectTransform>().anchoredPosition;
			Vector3 scaleValue = btn.GetComponent<RectTransform>().localScale;
			scaleValue.x = scaleValue.y = 0.67f;
			pos.x = -234;
			if (i == BtnsStatus.GetLength(0) - 1 ) pos.y = -210;
			else pos.y = i*-55 + 120;
			btn.GetComponent<RectTransform>().anchoredPosition = pos;
			btn.GetComponent<RectTransform>().localScale = scaleValue;
		}
	}

	/// <summary>
	/// Non-null icons are reparented to the header and placed right to left from x 347 in steps of
	/// 50 (347, 297, 247...), all at y 254; null entries are skipped without using a slot.
	/// </summary>
	void SortingHeaderIcons()
	{
		int IconsIndex = 0;
		for (int i = 0; i < Icons.Count; i++)
		{
			var icon = Icons[i];
			if (icon != null)
			{
				icon.transform.parent = HeaderContainer.transform;
				Vector3 pos = icon.GetComponent<RectTransform>().anchoredPosition;
				pos.x = 347 + (-50) * IconsIndex++;
				pos.y = 254;
				icon.GetComponent<RectTransform>().anchoredPosition = pos;
			}
		}
		// The earth slot is chosen from the full list count, null entries included, while the
		// header background gets the placed count plus one.
		Replace3DEarch(Icons.Count);
		ExtendHeaderBG(IconsIndex+1);
	}

	/// <summary>
	/// count picks an entry of for_3d_earth_place, so with no icons the earth goes to x 12.26.
	/// </summary>
	void Replace3DEarch(int count)
	{
		Earth.instance.GetEarth().transform.localPosition = for_3d_earth_place[count];
	}

	void ExtendHeaderBG(int count)
	{
		Vector2 v = HeaderBG.GetComponent<RectTransform>().anchoredPosition;
		v.x = 565f;
		HeaderBG.GetComponent<RectTransform>().anchoredPosition = v;
	}

	/// <summary>
	/// Localization keys follow the form NewUI_&lt;name&gt;_Title and NewUI_&lt;name&gt;_Describe,
	/// for example NewUI_Exit_Title.
	/// </summary>
	string GetTitleFromLang(string name)
	{
		return I2.Loc.ScriptLocalization.Get("NewUI_" + name + "_Title");
	}

	string GetDescribeFromLang(string name)
	{
		return I2.Loc.ScriptLocalization.Get("NewUI_" + name + "_Describe");
	}

	/// <summary>
	/// For a name not listed here, both entries of the returned array stay null.
	/// </summary>
	string[] GetTitleAndDescribe(string panelName)
	{
		string[] o = new string[2];
		switch (panelName)
		{
			case "face":
				o[0] = GetTitleFromLang("Face");
				o[1] = GetDescribeFromLang("Face");
				break;
			case "talk":
				o[0] = GetTitleFromLang("Talk");
				o[1] = GetDescribeFromLang("Talk");
				break;
			case "prev":
				o[0] = GetTitleFromLang("ReturnDart");
				o[1] = GetDescribeFromLang("ReturnDart");
				break;
			case "skip":
				o[0] = GetTitleFromLang("SkipRound");
				o[1] = GetDescribeFromLang("SkipRound");
				break;
			case "setting":
				o[0] = GetTitleFromLang("Setting");
				o[1] = GetDescribeFromLang("Setting");
				break;
			case "exit":
				o[0] = GetTitleFromLang("Exit");
				o[1] = GetDescribeFromLang("Exit");
				break;
			case "leave":
				o[0] = GetTitleFromLang("Leave");
				o[1] = GetDescribeFromLang("Leave");
				break;
		}
		return o;
	}

	/// <summary>
	/// Matches by substring rather than equality and returns the first hit in array order, or null
	/// when nothing matches.
	/// </summary>
	GameObject GetChildFromListByName(string name, GameObject[] items)
	{
		foreach (var item in items)
		{
			if (item.name.IndexOf(name) != -1)
			{
				return item;
			}
		}
		return null;
	}

	GameObject GetBtnByName(string name)
	{
		return GetChildFromListByName("Btn_" + name, Btns);
	}

	GameObject GetSubPanelByName(string name)
	{
		return GetChildFromListByName("Sub_" + name, SubPanels);
	}
}
