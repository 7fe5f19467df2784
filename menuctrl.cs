/*
 * Sets up the menu scene: applies the saved language, server choice and volume, and sets the LED
 * switch from the saved light setting. It then starts coroutines for a delayed menu LED effect, a
 * money check and a price-form upload.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using I2.Loc;
using System;

//記錄目前設定菜單
public class menuctrl : MonoBehaviour {

	void Start () {
		initSettingDatas();
		if(GameSettingDatas.GetInstance().LightSwitch == 1) {
			ledctrl.SetLEDSwitch(1);
		} else {
			ledctrl.SetLEDSwitch(0);
		}
		StartCoroutine(IE_MenuEff());
		StartCoroutine(Money.MoneyCheck(null));
		StartCoroutine (CoinAPI.Upload_GetPriceForm());
	}

	private IEnumerator IE_MenuEff() {
		yield return new WaitForSeconds(0.1f);
		ledctrl.MenuEff();
	}

	void Update () {
	}

	void OnGUI() {
	}

	public void initSettingDatas() {
		LocalizationManager.UpdateSources();
		List<string> languages =  LocalizationManager.GetAllLanguages();
		GameSettingDatas datas = GameSettingDatas.GetInstance();
		
		// An out-of-range LanguageID leaves the current language and the server choice unchanged.
		if (datas.LanguageID > -1 && datas.LanguageID < languages.Count) {
			LocalizationManager.CurrentLanguage = languages[datas.LanguageID];
			//把 Server Host 一起改掉
			if (LocalizationManager.CurrentLanguage == "ChineseSimplified") {
				ServerIpControl.ChangeControl(1);
			} else {
				ServerIpControl.ChangeControl(0);
			}
		}
		
		//設定音量
		if (datas.SoundSwitch == 0) {
			AudioListener.volume = 0;
		} else {
			// Higher settings are quieter: 1 gives full volume 1.0, 3 gives 0.8 and 10 gives 0.1,
			// while 0 mutes.
			AudioListener.volume = (11-datas.SoundSwitch)/10f;
		}
	}
}
