/*
 * Drives a QR login panel with a QR image, a tip text and a retry button, and reports user actions
 * through one callback. A blank click sends 0. Commit sends 1 after switching to the wait text.
 * isShowButton mirrors the button's visibility. SetAction must be called before either click
 * handler runs.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class QRLogin : MonoBehaviour {
	public GameObject c_button;
	public GameObject c_qrimage;
	public GameObject c_tipstext;

	private Action<int> m_action;
	private bool isShowButton;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	}

	public void ShowQRImage(Texture2D texture)
	{
		if (texture != null) {
			// The sprite covers the whole texture with a centered pivot. A null texture leaves the
			// panel unchanged.
			c_qrimage.GetComponent<Image>().sprite = Sprite.Create (texture, new Rect (0,0,texture.width,texture.height), new Vector2(0.5f,0.5f));
			c_tipstext.GetComponent<Text> ().text = I2.Loc.ScriptLocalization.Get ("CardLogin_QRTip");
			c_button.SetActive (false);
			isShowButton = false;
		}
	}
	public void ShowTimeout()
	{
		c_tipstext.GetComponent<Text> ().text = I2.Loc.ScriptLocalization.Get ("CardLogin_QRTimeOut");
		c_button.SetActive (true);
		isShowButton = true;
	}

	public bool GetIsShowButton()
	{
		return isShowButton;
	}

	public void SetAction(Action<int> act)
	{
		m_action = act;
	}

	//=======================
	//	onClick
	//=======================
	public void onBlankClick()
	{
		m_action (0);
	}
	public void onBtnCommit()
	{
		c_tipstext.GetComponent<Text> ().text = I2.Loc.ScriptLocalization.Get ("CardLogin_QRWait");
		c_button.SetActive (false);
		isShowButton = false;
		m_action (1);
	}
}
