/*
 * Starts the game by loading StartSceneName asynchronously. On Android, both the expansion file
 * path and its main OBB path must resolve first. A null at either step, or any exception, writes
 * an error message into txt_state instead.
 */
using UnityEngine;
using UnityEngine.UI;

public class InitWithObb : MonoBehaviour {

	public string StartSceneName;

	public Text txt_state;

	// Use this for initialization
	void Start () {

		try {
			if (GooglePlayDownloader.RunningOnAndroid())
			{
				string expPath = GooglePlayDownloader.GetExpansionFilePath();

				if (expPath == null)
				{
					ShowError();
				}
				else
				{
					string mainPath = GooglePlayDownloader.GetMainOBBPath(expPath);
					if (mainPath == null)
					{
						ShowError();
					}
					else 
					{
						GameStart();
					}
				}
			}
			else
			{
				GameStart();
			}
		}
		catch (System.Exception e)
		{
			
			ShowError();
			print(e.StackTrace);
		}

	}

	void GameStart() {
		Application.LoadLevelAsync(StartSceneName);
	}

	void ShowError() {
		txt_state.text = "can't open the game because the app lost obb files! please remove this app clearly and download the app again!";
	}
}
