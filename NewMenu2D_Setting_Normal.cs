/*
 * Drives the "Normal" page of the settings menu, where each row cycles one stored setting
 * (language, volume, bull score, dart auto-removal delay, miss sensor threshold) every time it is
 * activated. Init must run after Awake has collected the row widgets; it loads the language list
 * and builds the row keys. Open then fills titles and values. Up and Down move the highlight, and
 * Right calls DoAction, which changes the value in the shared GameSettingDatas and redraws that
 * row. Update polls the Bluetooth board for its current miss level about every two seconds so that
 * the miss-sensor row stays live.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using MileRia.Assets.Script.Init.Storage;
using I2.Loc;

public class NewMenu2D_Setting_Normal : NewMenu2D_Setting_Base {

	private string[] settingItems;

	/// <summary>
	/// Filled in Init from the localization sources, and its order fixes the index stored as
	/// LanguageID.
	/// </summary>
	private List<string> list_language = new List<string>();//多國語系
	/// <summary>
	/// Stored SoundSwitch values in cycle order: 0 is off, then 10 down to 1, which play at 10% up
	/// to 100% volume.
	/// </summary>
	private List<int> list_sound = new List<int>(){ 0, 10, 9, 8, 7, 6, 5, 4, 3, 2, 1 };//聲音大小
	/// <summary>
	/// Delays offered for automatic dart removal, with 0 shown as OFF.
	/// </summary>
	private List<int> list_removeDartTime = new List<int>(){ 0, 1, 3, 5, 7, 11, 15 };//自動移除飛鏢的時間
	private int MissSensitivityMaximum = 250;//偵測時最大的miss閥值(超過這個數值則是關閉miss偵測)
	private int MissSensitivityAddCount = 10; //按下miss偵測增加的miss閥值
	private List<int> list_coinSensitivity = new List<int>(){ 200, 300, 400, 500, 600, 700, 800 };//紙幣機敏感度 

	private GameSettingDatas m_gamesettingdatas;

	private string[] itemsTitleStr;//主選單項目的名稱文字

	/// <summary>
	/// Index of the highlighted row in settingItems, used by Up, Down and Right.
	/// </summary>
	private int secondItemNumber = 0;

	/// <summary>
	/// One widget per child of SettingItem/Normal/SecondItem; row i shows settingItems[i], so there
	/// must be at least as many children as keys.
	/// </summary>
	private NewMenu2D_Setting_SecondItem[] setting_SecondItems;


	private GameObject thisObj;

	/// <summary>
	/// Latest reading from the sensor, shown next to the threshold on the missSensor row.
	/// </summary>
	int curMaxMiss=0;
	/// <summary>
	/// Second of the clock at which the sensor was last polled.
	/// </summary>
	int secondCount=0;
	private void  Awake(){
		thisObj = transform.Find("SettingItem/Normal").gameObject;

		// Looks up the SecondItem container on every loop pass and keeps the children in hierarchy
		// order, which matches settingItems by index.
		setting_SecondItems = new NewMenu2D_Setting_SecondItem[thisObj.transform.Find("SecondItem").childCount];
		for(int i = 0; i < thisObj.transform.Find("SecondItem").childCount; ++i){
			setting_SecondItems[i] = thisObj.transform.Find("SecondItem").GetChild(i).GetComponent<NewMenu2D_Setting_SecondItem>();
		}
	}
	
	void Start() {
		
		
	}

	void Update(){
		// Polls only when the clock second is odd and has changed since the last poll. Example: a
		// poll at second 13 stores 13, second 14 is even and skipped, and second 15 polls again,
		// so the reading refreshes about every two seconds.
		if (System.DateTime.Now.Second != secondCount){
			if (System.DateTime.Now.Second % 2 == 1){
				secondCount = System.DateTime.Now.Second;
				curMaxMiss = bluetoothAndroid.s_instance.GetZeroSensorLevel();//取當前的miss值
				ChangeBtnText("missSensor");
			}
		}
	}
	
	public void Init(GameSettingDatas p_GameSettingDatas){

		//讀取已有的語系
		LocalizationManager.UpdateSources();
		list_language = LocalizationManager.GetAllLanguages();

		m_gamesettingdatas = p_GameSettingDatas;
		
		// The language list must be loaded before this point, because DoAction and ChangeBtnText
		// both rely on it.
		SetSettingnItemsType();
		
	}

	/// <summary>
	/// Builds the row keys in the order they appear on screen and hides any widget that has no key,
	/// so that ShowSelectedLoc skips it.
	/// </summary>
	private void SetSettingnItemsType(){
		List<string> temp_list = new List<string>();
		
		//--------------語系--------------				

		temp_list.Add("language");

		//--------------聲音--------------
		temp_list.Add("volume");

		temp_list.Add("bull");//BULL的分數

		temp_list.Add("rmdWait");//自動移除飛鏢的時間		

        temp_list.Add("missSensor");

		settingItems = temp_list.ToArray();
		for(int i = settingItems.Length; i < setting_SecondItems.Length; ++i){
			setting_SecondItems[i].gameObject.SetActive(false);
		}
	}

	private void SetSettingItemsTitleText(){
		for(int i = 0 ; i < settingItems.Length ; ++i){			
			setting_SecondItems[i].SetTitleText(ScriptLocalization.Get("NewMenu2D_Setting_" + settingItems[i]));
		}		
	}

	/// <summary>
	/// Advances the setting behind row p_number to its next value and then redraws only that row;
	/// the language case redraws every row. In each list-based case, a stored value that is missing
	/// from the list gives IndexOf -1, which steps to index 0.
	/// </summary>
	public void DoAction(int p_number){
		Game.PlayAudio(AudioName.SELECT);
		int nowCountIndex = 0;
		switch (settingItems[p_number]){
		case "language":
			nowCountIndex = list_language.IndexOf(LocalizationManager.CurrentLanguage);
			// Wraps from the last language back to the first.
			nowCountIndex = nowCountIndex < list_language.Count - 1 ? nowCountIndex + 1 : 0;
			LocalizationManager.CurrentLanguage = list_language[nowCountIndex];
			// Saves the list index rather than the language name, so it stays valid only while the
			// source list keeps its order.
			m_gamesettingdatas.LanguageID = nowCountIndex;				

			if(LocalizationManager.CurrentLanguage == "ChineseSimplified"){
				ServerIpControl.ChangeControl(1);	
			}
			else{
				ServerIpControl.ChangeControl(0);	

			}
			
			// All titles and values are fetched again so that they appear in the new language.
			SetSettingItemsTitleText();

			for(int i = 0; i < settingItems.Length; ++i){
				ChangeBtnText(i);
			}		

			// Thai text needs its own font; every Text under SettingItem switches together.
			Text[] texts = transform.Find("SettingItem").GetComponentsInChildren<Text>();
			Font font;
			if (LocalizationManager.CurrentLanguage == "Thai")
				font = Resources.Load("Font/Thai") as Font;
			else
				font = Resources.Load("Font/Helvetica") as Font;
			foreach(Text child in texts){				
				child.font = font;	
			}
			NewMenu2D_Setting.instance.ChangeMainTypeTitleText();
			NewMenu2D_Setting.instance.ChangeVersionText();
			break;	
		case "volume":
			nowCountIndex = list_sound.IndexOf(m_gamesettingdatas.SoundSwitch);
			// Cycle example: 0 (off) → 10 (10%) → 9 (20%) … → 1 (100%) → 0.
			nowCountIndex = nowCountIndex < list_sound.Count - 1 ? nowCountIndex + 1 : 0;
			m_gamesettingdatas.SoundSwitch = list_sound[nowCountIndex];
			if(m_gamesettingdatas.SoundSwitch == 0){
				AudioListener.volume = 0;
			}
			else{
				// SoundSwitch 10 gives (11-10)/10 = 0.1, and SoundSwitch 1 gives 1.0.
				AudioListener.volume =(11 - m_gamesettingdatas.SoundSwitch) / 10f;
			}
			break;	
		case "bull":
			// Toggles between 25 and 50; any other stored value becomes 25.
			m_gamesettingdatas.RedScore = m_gamesettingdatas.RedScore == 25 ? 50 : 25;
			break;
		case "rmdWait":
			nowCountIndex = list_removeDartTime.IndexOf(m_gamesettingdatas.DartTime);
			nowCountIndex = nowCountIndex < list_removeDartTime.Count - 1 ? nowCountIndex + 1 : 0;
			m_gamesettingdatas.DartTime = list_removeDartTime[nowCountIndex];			

			break;
		case "Background":

			m_gamesettingdatas.Menu2DBackground++;

			if(m_gamesettingdatas.Menu2DBackground >= 2)
			{
				m_gamesettingdatas.Menu2DBackground = 0;
			}

			break;
		case "missSensor":
        // Threshold cycle: off (0) → 30 → 40 … → 250 → off. A value of 250 or more turns detection
        // off, 0 turns it on at 30, and anything else rises by 10.
        if (m_gamesettingdatas.MissThreshold>=MissSensitivityMaximum){
                m_gamesettingdatas.ZeroSensor = 0;			
                m_gamesettingdatas.MissThreshold = 0;
            }else if (m_gamesettingdatas.MissThreshold==0){
                m_gamesettingdatas.ZeroSensor = 1;			
                m_gamesettingdatas.MissThreshold = 30;
            }else{
                m_gamesettingdatas.ZeroSensor = 1;			
                m_gamesettingdatas.MissThreshold += MissSensitivityAddCount;
            }
                
			break;

		case "coinSensor":
			nowCountIndex = list_coinSensitivity.IndexOf(m_gamesettingdatas.CoinThreshold);
			nowCountIndex = nowCountIndex < list_coinSensitivity.Count - 1 ? nowCountIndex + 1 : 0;
			
			m_gamesettingdatas.CoinThreshold = list_coinSensitivity[nowCountIndex];

			break;

		default:
			Debug.LogError("錯誤的編號，不存在" + p_number);
			break;
			
		}

		ChangeBtnText(p_number);
	}

	/// <summary>
	/// Finds the row by key; a key not in settingItems leaves number at 0, so row 0 is redrawn
	/// instead.
	/// </summary>
	private void ChangeBtnText(string p_name){
		int number = 0;
		for(int i = 0; i < settingItems.Length; ++i){
			if(settingItems[i] == p_name){
				number = i;
				break;
			}
		}
		ChangeBtnText(number);
			
	}
	
	/// <summary>
	/// Builds the value text for row p_number from the current settings and writes it to the
	/// widget's button.
	/// </summary>
	private void ChangeBtnText(int p_number){
		string str = string.Empty;
		switch(settingItems[p_number]){
		case "language":
			str = ScriptLocalization.Get("Setting_Language");
			break;
		case "volume":
			// Uses the same mapping as DoAction: SoundSwitch 3 shows (11-3)*10 = "80%".
			str = m_gamesettingdatas.SoundSwitch == 0 ? "Off" : (11 - m_gamesettingdatas.SoundSwitch) * 10 + "%";
			break;
		case "bull":
			str = m_gamesettingdatas.RedScore.ToString();
			break;					
		case "rmdWait":
			str = m_gamesettingdatas.DartTime == 0 ? "OFF" : m_gamesettingdatas.DartTime.ToString();
			break;
		case "Background":
			str = ScriptLocalization.Get("Menu2D_Background_" + (NewMenu2D_Setting.BackgroundType)m_gamesettingdatas.Menu2DBackground);
			break;				
		case "missSensor":
            // Shows the live sensor reading against the threshold, for example "120 / 150".
            str = m_gamesettingdatas.ZeroSensor == 0 ? "OFF" :curMaxMiss + " / " + m_gamesettingdatas.MissThreshold;
			break;
		case "coinSensor":
			int nowCountIndex = 0;
			nowCountIndex = list_coinSensitivity.IndexOf(m_gamesettingdatas.CoinThreshold);
			nowCountIndex = nowCountIndex < list_coinSensitivity.Count - 1 ? nowCountIndex + 1 : 0;
			str = list_coinSensitivity[nowCountIndex].ToString();
			break;

		default:
			Debug.LogError("錯誤的編號，不存在" + p_number);
			break;
			
		}
		setting_SecondItems[p_number].SetBtnText(str);
	}
	
	/// <summary>
	/// Shows the sibling panels used by this page, fills titles and values for every row, and
	/// starts with no row highlighted.
	/// </summary>
	public override void Open(){
		thisObj.SetActive(true);
		thisObj.transform.parent.Find("MAC").gameObject.SetActive(true);
		thisObj.transform.parent.Find("Version").gameObject.SetActive(true);
		thisObj.transform.parent.Find("BlueToothStu").gameObject.SetActive(true);
		thisObj.transform.parent.Find("BtnSave").gameObject.SetActive(true);

		SetSettingItemsTitleText();
		for(int i = 0; i < settingItems.Length; ++i){
			ChangeBtnText(i);
		}
		// Passing -1 highlights no row, because it matches no index.
		ShowSelectedLoc(-1);
	}
	
	/// <summary>
	/// Runs when focus moves into the rows; the highlight always starts at the first row.
	/// </summary>
	public override void Entered() {
		secondItemNumber = 0;
		ShowSelectedLoc(secondItemNumber);
	}
	
	public override void Close(){
		if(!thisObj.activeSelf){
			return;
		}

		thisObj.SetActive(false);
	}
	
	public override void Up() {
		
		secondItemNumber--;
		if(secondItemNumber < 0){
			secondItemNumber = settingItems.Length - 1;
		}
		ShowSelectedLoc(secondItemNumber);
	}
	
	
	public override void Down() {

		secondItemNumber++;
		// Wraps from the last row back to the first, the mirror of Up.
		if(secondItemNumber> settingItems.Length - 1){
			secondItemNumber = 0;
		}
		ShowSelectedLoc(secondItemNumber);
	}
	
	public override void Right() {
		DoAction(secondItemNumber);
	}
	
	public override void Left() {
		// Removes the highlight only; secondItemNumber keeps its value until Entered resets it.
		ShowSelectedLoc(-1);
	}

	/// <summary>
	/// Hides both tip objects and marks only the active row at p_number as selected. Rows hidden by
	/// SetSettingnItemsType are skipped, and -1 leaves every row unselected.
	/// </summary>
	public void ShowSelectedLoc(int p_number){
		mainBtnTip.SetActive(false);
		secondBtnTip.SetActive(false);
		for(int i = 0; i < setting_SecondItems.Length; ++i){
			if(!setting_SecondItems[i].isActiveAndEnabled){
				continue;
			}
			if(i == p_number){
				setting_SecondItems[i].ShowSelect();
			}
			else{
				setting_SecondItems[i].ShowUnSelect();
			}
		}
	}
	
	[SerializeField]
	private GameObject mainBtnTip;
	[SerializeField]
	private GameObject secondBtnTip;

}
