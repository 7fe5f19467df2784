/*
 * Once started, adds ten to the saved "offOnlineTime" value every ten seconds, so the value counts
 * seconds spent offline; the static instance points at whichever component last ran Awake.
 */
using UnityEngine;

/// <summary>
/// 當"獨立Login"斷線時開始啟用，把經過時間放入資料：「offOnlineTime」中
/// </summary>
public class AddOfflineTimeCounter : MonoBehaviour {

	/// <summary>
	/// 自己
	/// </summary>
	public static AddOfflineTimeCounter instance;

	int offlineDeltaTime = 10;
	void Awake(){
		instance = this;
	}
	// Use this for initialization
	void Start () {
		
	}
	

	public void BusinessIncreaseOfflineTime(){
		InvokeRepeating("IncreaseOfflineTime",offlineDeltaTime , offlineDeltaTime);

	}

	void IncreaseOfflineTime() {

		int offlineTime = PlayerPrefs.GetInt ("offOnlineTime");
		offlineTime += offlineDeltaTime;

		// Once a new total would pass this cap, it is no longer saved, so the stored value stops
		// growing.
		if (offlineTime <= 214748364) {
			PlayerPrefs.SetInt ("offOnlineTime", offlineTime);		
			PlayerPrefs.Save ();
		}
	}

}
