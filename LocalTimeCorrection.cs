/*
 * At startup, fetches the server time from the machine-status API, computes server time minus
 * local time in minutes, and saves that offset into GameSettingDatas.CorrectionTime. For example,
 * a server time of 10:30 against a local 10:00 stores +30.
 */
using System;
using UnityEngine;
using System.Collections;
using MileRia.Assets.Script.Init.Network;
using System.Text.RegularExpressions;


public class LocalTimeCorrection : MonoBehaviour {

	private DateTime serverTime;
	private DateTime localTime;
	private double correctionTime;//單位:mins

	void Start () {
		//本機時間取得伺服器訊息來校正並儲存到setting
		StartCoroutine(IE_SaveLocalTimeCorrection ());
	}
	
	void Update () {
	
	}

	//本機時間校正
	IEnumerator IE_SaveLocalTimeCorrection(){
		//聯網取得時間
		yield return StartCoroutine(IE_GetSeverTime ());
		if (serverTime == DateTime.MinValue) {
			yield break;
		}
		//本機與聯網時間校正
		correctionTime = GetCorrectionTime ();
		//將本機時間校正設置於setting中
		SaveCorrectionTime ();
	}

	IEnumerator IE_GetSeverTime(){

		string JSON_str = null;

		// Polls every 0.2 seconds until a non-empty response arrives.
		while(string.IsNullOrEmpty(JSON_str)){
			JSON_str = API.GetMachineStatus(Game.GetMachine());

			yield return new WaitForSeconds(0.2f);
		}

		if (!string.IsNullOrEmpty (JSON_str)) {
			I2.Loc.SimpleJSON.JSONNode json_node = I2.Loc.SimpleJSON.JSON.Parse(JSON_str);

			// ToString keeps the JSON quotes, hence the quoted comparison and the quote stripping
			// before DateTime.Parse; for an invalid mac serverTime stays DateTime.MinValue and no
			// offset is saved.
			if ((json_node ["error"]).ToString () != "\"invalid mac\"") {
				serverTime = DateTime.Parse(Regex.Replace((json_node ["server_time"]).ToString (),"\"",String.Empty));
			}
		}
	}

	private double GetCorrectionTime(){
		localTime = DateTime.Now;

		TimeSpan timeDifference = serverTime.Subtract(localTime);

		print("【時間補正】  聯網時間：" + serverTime.ToString() + "本地時間：" + localTime.ToString() + "差異時間：" + timeDifference.TotalMinutes);
		print("【本地補正後的時間】 : " + localTime.AddMinutes(timeDifference.TotalMinutes));

		return timeDifference.TotalMinutes;

	}

	private void SaveCorrectionTime(){
		GameSettingDatas settingDatas = GameSettingDatas.GetInstance();
		settingDatas.CorrectionTime = correctionTime;
		settingDatas.SaveSettingData();
	}
}
