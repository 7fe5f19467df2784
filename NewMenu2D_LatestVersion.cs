/*
 * Shows a message localized by server language and opens a link taken from the same JSON. SetData
 * must run before OnUpdate, which opens the "url-CN" link for "zh-cn" and the "url" link
 * otherwise.
 */
using System;
using UnityEngine;
using I2.Loc.SimpleJSON;
using UnityEngine.UI;

public class NewMenu2D_LatestVersion : MonoBehaviour {

    [SerializeField]
    private Text description;

    private string URL;
    private string CN_URL;

	private void Start () {
	}
	
	private void Update () {
	
	}

    public void Close() {
        this.gameObject.SetActive(false);
    }

    public void SetData(String p_jsonStr) {
        JSONNode node = JSON.Parse(p_jsonStr);
        string language = Game.GetServerLanguage(I2.Loc.LocalizationManager.CurrentLanguage);
        // The lookup key is the server language code, so the JSON needs one text entry per
        // language shown.
        description.text = node[language];
        URL = node["url"];
        CN_URL = node["url-CN"];
    }

    public void OnUpdate() {
        string language = Game.GetServerLanguage(I2.Loc.LocalizationManager.CurrentLanguage);
        if (language == "zh-cn") {
            Application.OpenURL(CN_URL);
        } else {
            Application.OpenURL(URL);
        }
    }
}
