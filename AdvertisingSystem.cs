/*
 * Runs idle advertising on the menu scenes. Once idle advertising is switched on (forced on in
 * business mode), one background loop keeps the local Ads folder in step with the advertisement
 * name list and then sleeps. In parallel, LateUpdate starts playback three seconds after the idle
 * system reports a return to the menu, and stops it when that report clears.
 */
using UnityEngine;
using System.Collections;
using System.Text.RegularExpressions;
using UnityEngine.SceneManagement;
using System.IO;

public class AdvertisingSystem : MonoBehaviour {
	private IdleSystem idleSystem;
	/// <summary>
	/// Set true as soon as the wait starts, not when playback begins, so LateUpdate starts at most
	/// one wait coroutine per idle period.
	/// </summary>
	public static volatile bool isPlayAdvertising = false;
	public static bool isGetAdvertisingName = false;
	/// <summary>
	/// Static and never reset, so the download loop starts once per process even when the scene
	/// reloads and a new instance appears.
	/// </summary>
	private static bool isDownLoadAdvertising = false;
	private string[] existedFiles;
	private Coroutine co;
	private Scene scene;

	public static AdvertisingSystem instance = null;

	void Awake () {
		instance = this;
	}

	void Start () {
		idleSystem = GetComponent<IdleSystem>();
	}

	void LateUpdate () {
		if (GlobalData.IsBusiness) {
			if (!DevelopMenu.IDLEADVERTISING) {
				DevelopMenu.IDLEADVERTISING = true;
			}
		}

		if (!DevelopMenu.IDLEADVERTISING) return;

		if (DevelopMenu.IDLEADVERTISING && !isDownLoadAdvertising) {
			isDownLoadAdvertising = true;
			StartCoroutine (DownLoadAdvertising ());
		}

		scene = SceneManager.GetActiveScene ();
		if (scene.name == "Menu" || scene.name == "Menu2D" || scene.name == "NewMenu2D") {
			if (idleSystem.isBackToMenu && !isPlayAdvertising) {
				co = StartCoroutine (WaitToPlayAdvertising ());
			} else if (!idleSystem.isBackToMenu && isPlayAdvertising) {
				isPlayAdvertising = false;
				StopCoroutine (co);
				Advertising.Stop ();
			}
		}
	}

	IEnumerator WaitToPlayAdvertising () {
		isPlayAdvertising = true;
		yield return new WaitForSeconds (3f);

		Advertising.Play ();
	}

	IEnumerator DownLoadAdvertising () {
		while (true) {
			// Cleared before each round. Nothing in this class sets it, so the name request
			// repeats every ADVERTISINGRESENDTIME seconds until other code sets it true.
			isGetAdvertisingName = false;
			yield return StartCoroutine (GetAdvertisingFilesName());
			yield return StartCoroutine (IE_Remove_NotExistsAdvertisingPicFiles ());
			yield return StartCoroutine (IE_Remove_NotExistsAdvertisingVideoFiles ());
			yield return StartCoroutine (DownLoadAdvertisingFiles ());

			// 新しく広告がないか確認
			yield return new WaitForSeconds (GlobalData.ADVERTISING_REFLASH_ADVERTISINGFILENAME_TIME * 60f);
		}
	}

	IEnumerator GetAdvertisingFilesName () {
		while (!isGetAdvertisingName) {
			JsonAdvertising.GetAdvertisingFileNames ();
			yield return new WaitForSeconds (GlobalData.ADVERTISINGRESENDTIME);
		}

		yield return null;
	}

	IEnumerator IE_Remove_NotExistsAdvertisingPicFiles () {
		try {
			string dirPath = Application.persistentDataPath + "/Ads/pic";
			existedFiles = Directory.GetFiles (dirPath);

			for (int index = 0; index < existedFiles.Length; index++) {
				bool isNew = true;
				// Directory.GetFiles can join the file name with a backslash. The expected path is
				// built with the same separator so that the plain string comparison can match.
				bool isWindows = existedFiles [index].Contains ("\\") ? true : false;

				for (int index_file = 0; index_file < Advertising.advertisingName.Length; index_file++) {
					string path = string.Empty;
					if (Advertising.advertisingName [index_file].Contains ("/pic/")) {
						// Example: a name ending in /pic/a.jpg gives temp[1] a.jpg, so
						// dirPath/a.jpg is kept; a file that matches no listed name is deleted. An
						// exception such as a missing folder ends this pass, and the loop goes on.
						string[] temp = Regex.Split (Advertising.advertisingName [index_file], "/pic/");

						if (isWindows) {
							path = dirPath + "\\" + temp [1];
						} else {
							path = dirPath + "/" + temp [1];
						}

						if (existedFiles[index] == path) {
							isNew = false;
						}
					}
				}

				if (isNew) {
					File.Delete (existedFiles [index]);
				}
			}
		} catch (System.Exception ex) {
			ex.ToString ();
		}

		yield return null;
	}

	IEnumerator IE_Remove_NotExistsAdvertisingVideoFiles () {
		try {
			string dirPath = Application.persistentDataPath + "/Ads/video";
			// Only .ogv files are checked, so other files in the video folder are left in place.
			existedFiles = Directory.GetFiles (dirPath, "*.ogv");

			for (int index = 0; index < existedFiles.Length; index++) {
				bool isNew = true;
				bool isWindows = existedFiles [index].Contains ("\\") ? true : false;

				for (int index_file = 0; index_file < Advertising.advertisingName.Length; index_file++) {
					string path = string.Empty;
					if (Advertising.advertisingName [index_file].Contains ("/video/")) {
						string[] temp = Regex.Split (Advertising.advertisingName [index_file], "/video/");

						if (isWindows) {
							path = dirPath + "\\" + temp [1];
						} else {
							path = dirPath + "/" + temp [1];
						}

						if (existedFiles[index] == path) {
							isNew = false;
						}
					}
				}

				if (isNew) {
					File.Delete (existedFiles [index]);
				}
			}
		} catch (System.Exception ex) {
			ex.ToString ();
		}

		yield return null;
	}

	IEnumerator DownLoadAdvertisingFiles () {
		while (!HasAllAdvertisingFile ()) {
			JsonAdvertising.DownAllAdvertisingFile ();
			yield return new WaitForSeconds (GlobalData.ADVERTISINGRESENDTIME);
		}

		yield return null;
	}

	bool HasAllAdvertisingFile () {
		for (int index = 0; index < Advertising.advertisingName.Length; index++) {
			// Maps the part after /ads/ onto the local Ads folder. For example, a name ending in
			// /ads/video/b.ogv must exist as persistentDataPath/Ads/video/b.ogv. An empty name
			// list counts as complete.
			string[] temp = Regex.Split (Advertising.advertisingName [index], "/ads/");

			if (!File.Exists (Application.persistentDataPath + "/Ads/" + temp [1])) {
				return false;
			}
		}

		return true;
	}
}
