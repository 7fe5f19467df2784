/*
 * Fetches the list of advertisement URLs for this machine and downloads each file into persistent
 * storage. Each static entry point creates a throwaway GameObject that carries this component,
 * runs one coroutine or loop on it and then destroys it. DontDestroyOnLoad keeps that object alive
 * across scene loads in the meantime. The fetch stores names in Advertising.advertisingName, and
 * DownAllAdvertisingFile reads them from there, so the fetch must finish first.
 */
using I2.Loc.SimpleJSON;
using System;
using System.Collections;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;

/// <summary>
/// 腳本：JsonAdvertising
/// 功能：下載廣告檔案
/// </summary>

public class JsonAdvertising : MonoBehaviour {

	
	private string fileName;

	void Start () {

		fileName = Application.streamingAssetsPath + "/Ads";
		DontDestroyOnLoad(gameObject);
	}


	void Update () {

	}

	public static void GetAdvertisingFileNames() {
		JsonAdvertising advertisingManager = new GameObject("JsonAdvertising").AddComponent<JsonAdvertising>();
		advertisingManager.SendGetAdvertisingFileNames();
	}

	public void SendGetAdvertisingFileNames() {
		StartCoroutine(WWWGetAdvertisingFileNames());
	}

	IEnumerator WWWGetAdvertisingFileNames() {

		string _url = string.Empty; 
		
		// Polls once a second until a machine id exists, since the request URL carries it as mac.
		while (Game.GetMachine() == string.Empty)
		{
			yield return new WaitForSeconds(1.0f);
		}
		_url = ServerIpControl.ADVERTISING_IP + "?mac=" + Game.GetMachine();


		WWW _www = new WWW (_url);
		yield return _www;

		if (_www.error != null)
		{
			
			Debug.LogWarning (" Advertising Error : " + _www.error);
		} 
		else
		{	
			print ("廣告名稱 : " + _www.text);

			JSONNode _rankingJson = JSON.Parse (_www.text);
			int _countLength = _rankingJson.Count;

			// When the stored list length differs from the number of returned entries, the ads now
			// playing are reset before the list is replaced.
			if((Advertising.advertisingName == null? 0:Advertising.advertisingName.Length) != _countLength && Advertising.instance != null)
			{	
				Advertising.instance.ResetPlayingAds();
			}

			int advertisingIndex = 0;

			// This first pass counts .ogv entries so the array can be sized for only the rest; for
			// example, 5 entries with 2 .ogv URLs give 3 names.
			for (int z = 0; z < _countLength; z++) {
				if (_rankingJson [z] ["url"].ToString().Contains(".ogv")) {
					advertisingIndex++;
				}
			}
			Advertising.advertisingName = new string[_countLength-advertisingIndex]; 


			int x = 0;
			for (int i = 0; i < _countLength; i++)
			{	
				if (!_rankingJson [i] ["url"].ToString().Contains(".ogv")) {
					Advertising.advertisingName [x] = _rankingJson [i] ["url"];
					x++;
				}
			}

			AdvertisingSystem.isGetAdvertisingName = true;
		}
			yield return null;
		Destroy(gameObject);
	}


	public static void DownAllAdvertisingFile() {
		JsonAdvertising advertisingManager = new GameObject("JsonAdvertising").AddComponent<JsonAdvertising>();
		advertisingManager.SendDownAllAdvertisingFile();
	}

	public void SendDownAllAdvertisingFile() {

		for (int i = 0; i < Advertising.advertisingName.Length; i++) 
		{
			string _url = string.Empty;
			_url = Advertising.advertisingName [i];
			string[] _split = Regex.Split(Advertising.advertisingName [i], "/ads/");

			// The text after /ads/ becomes the local relative path, and an entry whose path
			// resolves outside the Ads folder is logged and skipped.
			if (!IsInsideAdsFolder(_split[1]))
			{
				Debug.LogWarning(" Advertising path rejected : " + Advertising.advertisingName [i]);
				continue;
			}

			string _path = "/Ads/" + _split[1] ;

			SendDownAdvertisingFile(_url, _path);

		}

		// Each download runs on its own GameObject created by SendDownAdvertisingFile, so
		// destroying this one does not stop them.
		Destroy(gameObject);
	}

	private static bool IsInsideAdsFolder(string p_relative) {
		if (string.IsNullOrEmpty(p_relative)) {
			return false;
		}
		try {
			// Both paths are made absolute so that segments like .. are resolved before the prefix
			// test. The appended separator keeps a sibling folder such as AdsOld from matching.
			string _baseDir = Path.GetFullPath(Path.Combine(Application.persistentDataPath, "Ads"));
			string _fullPath = Path.GetFullPath(Path.Combine(_baseDir, p_relative));
			return _fullPath.StartsWith(_baseDir + Path.DirectorySeparatorChar, StringComparison.Ordinal);
		} catch (Exception) {
			return false;
		}
	}

	public static void SendDownAdvertisingFile(string p_url, string p_path) {
		JsonAdvertising advertisingManager = new GameObject("JsonAdvertising").AddComponent<JsonAdvertising>();
		advertisingManager.DownAdvertisingFile(p_url, p_path);

	}

	public void DownAdvertisingFile(string p_url, string p_path) {
		StartCoroutine(WWWDownAdvertisingFile(p_url, p_path));
	}

	IEnumerator WWWDownAdvertisingFile(string p_url, string p_path) {

		DownloadSystem.ToPersistentDataPath(p_url,p_path);

		yield return null;

		Destroy(gameObject);
	}
}
