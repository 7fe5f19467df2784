/*
 * Puts the coin box into business mode. Start shows the input page and restarts the Bluetooth
 * scan. Update polls the Bluetooth status every 20 frames. Once the status reports SEND and a
 * serial is available, it switches to the connect page and fills the account field with a fixed
 * prefix plus that serial. Confirm rebuilds the same prefixed serial and compares it with the
 * typed account; on a match, Register queries the machine status. When the reply says the machine
 * is unlocked, Register saves the credentials and Bluetooth MAC to GameParams and asks the user to
 * quit.
 */
using UnityEngine;
using System.Collections;
using I2.Loc.SimpleJSON;
using UnityEngine.UI;

public class NewMenu2D_BusinessConvert : MonoBehaviour
{
	public GameObject c_inputAccount;
	public GameObject c_inputPassword;
	public GameObject c_stutext;
	public GameObject c_hinttext;
	public GameObject c_inputpage;
	public GameObject c_connectpage;
	/// <summary>
	/// Start sets this to -1 before calling SetCurrentPage(0), so that first call is not skipped as
	/// a repeat of the current page.
	/// </summary>
	int m_currentpage;

	/// <summary>
	/// Stays 0 until a serial has been seen. Once it is 1, Update stops auto-filling the account
	/// field, so later edits by the user are kept.
	/// </summary>
	int m_btstu;

	GameParams m_lparams;

	// Use this for initialization
	void Start ()
	{

		Log.Show ("NewMenu2D_BusinessConvert start!");
		m_currentpage = -1;
		SetCurrentPage (0);
		StartCoroutine (SearchAndConnect ());
		m_counter = 0;
		m_btstu = 0;
		m_lparams = GameParams.GetInstance ();
	}

	int m_counter;

	// Update is called once per frame
	void Update ()
	{
		m_counter++;
		// Runs on every 20th frame (20, 40, ...). The status line goes to the hint text on page 0
		// and to the status text on the other page.
		if (m_counter % 20 == 0) {
			if (m_currentpage == 0) {
				c_hinttext.GetComponent<Text> ().text = Game.DeviceName + "  " + Game.BlueToothState;
			} else {
				c_stutext.GetComponent<Text> ().text = Game.DeviceName + "  " + Game.BlueToothState;
			}
			string newstu = string.Empty;
			newstu = bluetoothAndroid.s_instance.ComGetStu ();
			if (newstu.Contains ("SEND")) {
				if (m_btstu == 0) {
					string sercmd = string.Empty;
					sercmd = bluetoothAndroid.s_instance.ComGetSerial ();
					// An empty serial leaves m_btstu at 0, so the check repeats at the next poll.
					if (sercmd.Length > 0) {
						m_btstu = 1;
						SetCurrentPage (1);
						c_inputAccount.GetComponent<InputField> ().text = "CalsaTroCB1_" + sercmd;
					}
				}
			}
		}
		// Wraps the counter back to 0 after 65535, so it never overflows.
		if (m_counter > 65535) {
			m_counter = 0;
		}
	}

	public void onBtnConfirm ()
	{
		string account = c_inputAccount.GetComponent<InputField> ().text;
		string password = c_inputPassword.GetComponent<InputField> ().text;

		string sercmd = string.Empty;
		string trueaccount = string.Empty;
		// The serial is read again at confirm time. If it is empty, trueaccount stays empty and
		// only an empty account text matches.
		sercmd = bluetoothAndroid.s_instance.ComGetSerial ();
		if (sercmd.Length > 0) {
			m_btstu = 1;
			SetCurrentPage (1);
			trueaccount = "CalsaTroCB1_" + sercmd;
		}
		if (account.CompareTo (trueaccount) == 0) {
			PopupSystem.LoadingEnable ();
			StartCoroutine (Register (account, password));
		} else {
			PopupSystem.DisplayHintMessage ("Account does not match current coin box!");
		}
	}

	public void onBtnCancel ()
	{
		gameObject.SetActive (false);
	}

	IEnumerator Register (string account, string password)
	{
		string resstr = string.Empty;
		// Makes up to 10 attempts one second apart while the API returns null. After 10 nulls,
		// resstr is still null and the parsing below is skipped.
		int retrytimes = 10;
		int i = 0;
		while (i < retrytimes) {
			resstr = MileRia.Assets.Script.Init.Network.API.GetMachineStatus (account, password);
			if (resstr == null) {
				yield return new WaitForSeconds (1f);
				i++;
				continue;
			} else if (resstr.Length < 10) {
				// This path leaves the method early, so the loading overlay is disabled here.
				PopupSystem.LoadingDisable ();
				PopupSystem.DisplayHintMessage ("Register timeout.");
				yield break;
			} else {
				break;
			}

		}
		PopupSystem.LoadingDisable ();
		// A reply of exactly 10 characters leaves the loop through break but does not enter this
		// block, so no message is shown.
		if (resstr != null && resstr.Length > 10) {
			JSONNode json = JSON.Parse (resstr);
			if (json != null && json ["mac"] != null && json ["is_locked"] != null) {
				// Registration succeeds only when is_locked is the string "false" and mac is
				// longer than 3 characters. Every other parsed reply falls through to "Register
				// failed."
				if (json ["is_locked"].Value.CompareTo ("false") == 0) {
					if (json ["mac"].Value.Length > 3) {
						m_lparams.BusinessIdentfyCode = json ["mac"].Value;
						m_lparams.BusinessAccount = account;
						m_lparams.BusinessPassword = password;
						m_lparams.BusinessFlag = "true";
						m_lparams.PerferedCom = bluetoothAndroid.s_instance.ComGetMac ();
						m_lparams.SaveSetting ();
						Game.BusinessIdentify = m_lparams.BusinessIdentfyCode;
						// Both buttons quit the app, matching the message that asks for a restart.
						PopupSystem.DisplayYesNoMessage ("Business mode setting complete! Please restart the program.", delegate {
							Application.Quit ();
						},delegate {
							Application.Quit ();
						},"OK","Quit");
						yield break;
					}
				}
			}
			PopupSystem.DisplayHintMessage ("Register failed.");
		}


		yield return null;
	}

	IEnumerator SearchAndConnect ()
	{
		// Stops BLE, waits one second, sets flag 1, then starts BLE again.
		bluetoothAndroid.s_instance.BLE_STOP ();
		yield return new WaitForSeconds (1f);
		bluetoothAndroid.s_instance.ComSetFlag (1);
		bluetoothAndroid.s_instance.BLE_Start ();

		yield return null;
	}

	/// <summary>
	/// Shows and hides pages by scaling them to zero instead of deactivating them. Page 0 shows the
	/// input page; any other value shows the connect page.
	/// </summary>
	void SetCurrentPage (int page)
	{
		if (page != m_currentpage) {
			m_currentpage = page;
			Debug.Log ("[SetCurrentPage]" + page.ToString ());
			if (m_currentpage == 0) {
				c_connectpage.transform.localScale = new Vector3 (0, 0, 0);
				c_inputpage.transform.localScale = new Vector3 (1, 1, 1);
			} else {
				c_connectpage.transform.localScale = new Vector3 (1, 1, 1);
				c_inputpage.transform.localScale = new Vector3 (0, 0, 0);
			}
		}
	}
}
