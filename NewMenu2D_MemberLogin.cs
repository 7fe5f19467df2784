/*
 * Checks the login form locally, then passes the account and password to the injected
 * CustomEventRecver, tagged NewMenu2D_Member.TYPE_LOGIN. It also opens the registration page and
 * can clear both input fields.
 */
using UnityEngine;
using NewMenu2DUtility;
using UnityEngine.UI;
using System;

public class NewMenu2D_MemberLogin : MonoBehaviour {
	public InputField m_account;
	public InputField m_password;
	public GameObject m_register;
	public CustomEventRecver m_recver;

	public NewMenu2D_Register RegisterPage;
    // Use this for initialization
    void Start () {
		
	}
	public void SetCustomEventRecver(CustomEventRecver recver)
	{
		m_recver = recver;
	}

	// Update is called once per frame
	void Update () {

    }
	public void OnClickLogin()
	{
		string account = m_account.text;
		string pwd = m_password.text;

		// For example, a 4-character account is rejected with a hint and nothing is sent; 5 or
		// more characters pass this check.
		if (string.IsNullOrEmpty(account) || account.Length<5)
		{
			//playerid 不正確
			PopupSystem.DisplayHintMessage ("Account format not right!");
			return;
		}
		// Passwords need at least 6 characters.
		if (pwd.Length < 6) 
		{
			PopupSystem.DisplayHintMessage ("Password too short!");
			return;
		}
		// If no receiver was set, through SetCustomEventRecver or the inspector, a login that
		// passes both checks does nothing.
		if (m_recver != null) {
			m_recver.OnCustomEvent (NewMenu2D_Member.TYPE_LOGIN, new string[]{ account, pwd });
		}
	}
	public void OnClickRegister()
	{
		print ("註冊");
		RegisterPage.gameObject.SetActive (true);
		RegisterPage.Open ();
	}
	public void ClearPlayerLoginInfo()
	{
		m_account.text = String.Empty;
		m_password.text = String.Empty;
	}
}
