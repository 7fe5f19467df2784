/*
 * Logs players in against a server and keeps their data in the shared PlayerInfoPool lists.
 * GetPlayerData starts DownloadJson, which posts the credentials and stores them in LoginData.
 * DownloadJson then waits for GetMemberData, which fetches the profile and logo and appends them
 * to the pool lists. GetMemberData increments `playerAmount` only on success, and DownloadJson
 * uses that change to tell success from failure. GetMemberData also starts GetUserToken in the
 * background to fetch a second token and custom data. The static `m_currentplayer`, set when a
 * player is displayed, picks the entry that RefreshMemberData reloads.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;
using MileRia.Assets.Script.Init.Network;

public class PlayerInfo : MonoBehaviour
{
	public delegate void Function();

	public InputField account;

	public InputField password;

	public Text txtInfoHintObj;

	public Text displayText;

	public Image[] displayImage;

	public Button btnGoPlayerInfo;

	public Text txtLinux;

	public Text txtLinux0;

	public Text gameMac;

	public Text insertMoneyCountText;

	/// <summary>
	/// Static, so every PlayerInfo instance shares the same current player.
	/// </summary>
	private static int m_currentplayer = 0;

	private string memberID;

	private void Start()
	{
	}

	public event Function OnDownLoadSuccess;

	private Dictionary<string, string> Buildheader(string token)
	{
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		dictionary.Add(PlayerInfoPool.headerString, token);
		return dictionary;
	}

	private WWWForm BuildUserPostData(string account, string password)
	{
		WWWForm form = new WWWForm();
		form.AddField("account", account);
		form.AddField("password", password);
		return form;
	}

	public void GetPlayerData()
	{
		// Result 0 means input was missing or the account is already logged in; 1 means the server
		// rejected the login or the profile fetch failed. Both show the same failure message, and
		// only result 2 re-enables the button.
		StartCoroutine(DownloadJson(delegate(int step)
		{
			switch (step)
			{
			case 0:
				PopupSystem.DisplayHintMessage(ScriptLocalization.Get("Login_LoginFail"));
				break;
			case 1:
				PopupSystem.DisplayHintMessage(ScriptLocalization.Get("Login_LoginFail"));
				break;
			case 2:
				UIManager.ButtonEnable(btnGoPlayerInfo);
				break;
			}
		}));
	}

	private IEnumerator DownloadJson(Action<int> result)
	{
		if (string.IsNullOrEmpty(account.text) || string.IsNullOrEmpty(password.text) || PlayerInfoPool.loginedAccounts.Contains(account.text))
		{
			result(0);
			yield break;
		}
		UIManager.ButtonDisable(btnGoPlayerInfo);
		PopupSystem.LoadingEnable();
		WWW dataUrl = new WWW(ServerIpControl.BIG_BOARD_SERVER_IP + "/member/login", BuildUserPostData(account.text, password.text).data);
		yield return dataUrl;
		Log.Show("@UserAccountInfo:" + dataUrl.text);
		string jsonField = GetJsonField(dataUrl.text, "isValid");
		// An "isValid" of "false", or a reply that cannot be parsed, counts as a rejected login.
		if (jsonField == "false" || jsonField == string.Empty)
		{
			result(1);
			yield break;
		}
		string token = I2.Loc.SimpleJSON.JSON.Parse(dataUrl.text)["token"].Value;
		Log.Show("@token received");
		DataSaver dataSaver = new DataSaver("LoginData");
		LoginData loginData = (LoginData)dataSaver.Load();
		if (loginData == null || loginData.Code == null)
		{
			loginData = new LoginData();
		}
		// Writes into the slot at the current player count before the profile fetch. The stored
		// password slot gets its length, and `Code` gets the text.
		loginData.Account[PlayerInfoPool.playerAmount] = account.text;
		loginData.Password[PlayerInfoPool.playerAmount] = password.text.Length;
		loginData.Token[PlayerInfoPool.playerAmount] = token;
		loginData.Code[PlayerInfoPool.playerAmount] = password.text;
		dataSaver.Save(loginData);
		// GetMemberData increments the count only when the profile has a member_id, so an
		// unchanged count means failure.
		int amountBefore = PlayerInfoPool.playerAmount;
		yield return StartCoroutine(GetMemberData(token, account.text, password.text));
		if (PlayerInfoPool.playerAmount == amountBefore)
		{
			result(1);
			yield break;
		}
		PopupSystem.DisplayHintMessage(ScriptLocalization.Get("Login_LoginSuccess"));
		result(2);
	}

	private IEnumerator GetUserToken(int whichplayer, string useraccount, string userpsw, Action<int> result)
	{
		string token = string.Empty;
		int tcounter = 0;
		string tres = string.Empty;
		// Tries the login up to ten times. It waits one second only after a null reply, so an
		// empty reply retries at once.
		while (tcounter < 10)
		{
			tcounter++;
			tres = MileRia.Assets.Script.Init.Network.API.LoginMember(useraccount, userpsw, 8f);
			if (tres == null)
			{
				yield return new WaitForSeconds(1f);
			}
			if (!string.IsNullOrEmpty(tres))
			{
				Debug.Log("[Login]: " + tres);
				string jsonField = GetJsonField(tres, "isValid");
				if (jsonField == "false" || jsonField == string.Empty)
				{
					result(1);
					yield break;
				}
				token = I2.Loc.SimpleJSON.JSON.Parse(tres)["token"].Value;
				Log.Show("[webtoken] received");
				// Pads the list so `whichplayer` is a valid index. For example, with `whichplayer`
				// 2 and an empty list, it adds three entries.
				while (PlayerInfoPool.webtokens.Count < whichplayer + 1)
				{
					PlayerInfoPool.webtokens.Add(string.Empty);
				}
				PlayerInfoPool.webtokens[whichplayer] = MileRia.Assets.Script.Init.Network.APICore.ToJavaToken(token);
				break;
			}
		}
		// Also true when the tenth attempt succeeded, since the counter is then 10.
		if (tcounter > 9)
		{
			Debug.Log("Login timeout.");
		}
		if (!string.IsNullOrEmpty(token))
		{
			tcounter = 0;
			tres = string.Empty;
			while (tcounter < 10)
			{
				tcounter++;
				tres = MileRia.Assets.Script.Init.Network.API.GetFxUsed(MileRia.Assets.Script.Init.Network.APICore.ToPhpToken(token));
				if (tres == null)
				{
					yield return new WaitForSeconds(1f);
				}
				if (!string.IsNullOrEmpty(tres))
				{
					Debug.Log("[Custom]: " + tres);
					break;
				}
			}
			if (tcounter > 9)
			{
				Debug.Log("Custom data get timeout.");
			}
			// Appended, not stored at `whichplayer`, and this happens even when every attempt
			// failed.
			PlayerInfoPool.playerCustomstr.Add(tres);
		}
		// Reports 2 even when the login loop ran out of attempts.
		result(2);
	}

	public IEnumerator GetMemberData(string token, string account_string, string password_string)
	{
		WWW dataUrl = new WWW(ServerIpControl.BIG_BOARD_SERVER_IP + "/member", null, Buildheader(token));
		yield return dataUrl;
		Log.Show("@UserJsonData:" + dataUrl.text);
		if (GetJsonField(dataUrl.text, "member_id") != string.Empty)
		{
			account.text = account_string;
			password.text = password_string;
			// The pool lists grow together, so at this point index `playerAmount` refers to the
			// new player until the increment below.
			PlayerInfoPool.tokens.Add(token);
			PlayerInfoPool.playerInfos.Add(I2.Loc.SimpleJSON.JSON.Parse(dataUrl.text));
			PlayerInfoPool.loginedAccounts.Add(account.text);
			PlayerInfoPool.loginedPasswords.Add(password.text);
			Log.Show("UserData Saved!");
			Texture2D texture;
			if (PlayerInfoPool.GetInfo(PlayerInfoPool.playerAmount, "logo") != string.Empty)
			{
				dataUrl = new WWW(PlayerInfoPool.GetInfo(PlayerInfoPool.playerAmount, "logo"));
				yield return dataUrl;
				if (string.IsNullOrEmpty(dataUrl.error))
				{
					// LoadImageIntoTexture replaces the 100 x 100 placeholder size with the
					// image's own size. A failed download falls back to the "p5" resource.
					texture = new Texture2D(100, 100);
					dataUrl.LoadImageIntoTexture(texture);
				}
				else
				{
					texture = Resources.Load("p5") as Texture2D;
				}
				Log.Show("UserIcon Saved!");
			}
			else
			{
				Log.Show("##User have't upload icon##");
				texture = Resources.Load("p5") as Texture2D;
			}
			Log.Show("@TextuerSize:" + texture.width + "x" + texture.height);
			Rect textureRect = new Rect(0f, 0f, texture.width, texture.height);
			PlayerInfoPool.logoSprites.Add(Sprite.Create(texture, textureRect, new Vector2(0f, 0f)));
			SetDisplayData(PlayerInfoPool.playerAmount);
			// Not awaited: the token fetch runs in the background, and its callback ignores the
			// result.
			StartCoroutine(GetUserToken(PlayerInfoPool.playerAmount, account_string, password_string, delegate(int res)
			{
				switch (res)
				{
				case 0:
					break;
				case 1:
					break;
				case 2:
					break;
				}
			}));
			// Must come after SetDisplayData and the token start, which both use the old value as
			// this player's index.
			PlayerInfoPool.playerAmount++;
			Log.Show("Login Success!");
			if (this.OnDownLoadSuccess != null)
			{
				this.OnDownLoadSuccess();
			}
			Log.Show("RunEvent Success!");
		}
		else
		{
			DataSaver dataSaver = new DataSaver("LoginData");
			LoginData loginData = (LoginData)dataSaver.Load();
			if (loginData == null)
			{
				loginData = new LoginData();
			}
			// On a failed profile fetch, removes the stored entry for this token from the saved
			// login data.
			loginData.Remove(token);
			dataSaver.Save(loginData);
		}
	}

	public void doRefreshMemberData()
	{
		StartCoroutine(RefreshMemberData());
	}

	public IEnumerator RefreshMemberData()
	{
		PopupSystem.LoadingEnable();
		string url = ServerIpControl.BIG_BOARD_SERVER_IP + "/member";
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		// Uses the token of the player last shown by DisplayPlayerInfoPool. The loading popup
		// closes whether or not the reply has a member_id.
		dictionary.Add("WWW-Authenticate", PlayerInfoPool.tokens[m_currentplayer]);
		WWW playerdata = new WWW(url, null, dictionary);
		yield return playerdata;
		Debug.Log(playerdata.text);
		if (GetJsonField(playerdata.text, "member_id") != string.Empty)
		{
			PlayerInfoPool.playerInfos[getCurrentPlayer()] = I2.Loc.SimpleJSON.JSON.Parse(playerdata.text);
			displayPlayerInfo(m_currentplayer);
			UIManager.UI_MANAGER.LOGIN.setTagPlayerName(m_currentplayer, PlayerInfoPool.GetInfo(m_currentplayer, "nickname"));
		}
		PopupSystem.LoadingDisable();
	}

	/// <summary>
	/// Any parse exception gives an empty string, which callers treat as a missing or failed field.
	/// </summary>
	public string GetJsonField(string JsonText, string whitchField)
	{
		try
		{
			return I2.Loc.SimpleJSON.JSON.Parse(JsonText)[whitchField].Value;
		}
		catch
		{
			Log.Show("##Json Have't[" + whitchField + "]##\n");
			return string.Empty;
		}
	}

	private bool HasJsonField(string JsonText, string whitchField)
	{
		try
		{
			return I2.Loc.SimpleJSON.JSON.Parse(JsonText)[whitchField] != null;
		}
		catch (Exception ex)
		{
			Log.Show("##Json Have't[" + whitchField + "]##\n" + ex);
			return false;
		}
	}

	/// <summary>
	/// An index with no logged-in player throws; the catch clears the display instead. The button
	/// is enabled even when the stored account is empty.
	/// </summary>
	public void SetDisplayData(int whichPlayer)
	{
		try
		{
			if (!string.IsNullOrEmpty(PlayerInfoPool.loginedAccounts[whichPlayer]))
			{
				DisplayPlayerInfoPool(whichPlayer);
			}
			UIManager.ButtonEnable(btnGoPlayerInfo);
		}
		catch (Exception ex)
		{
			ClearDisplayData();
			Debug.Log(ex);
		}
	}

	public void ClearDisplayData()
	{
		account.text = string.Empty;
		password.text = string.Empty;
		UIManager.ButtonDisable(btnGoPlayerInfo);
		Image[] images = displayImage;
		foreach (Image image in images)
		{
			image.sprite = null;
		}
	}

	private void DisplayPlayerInfoPool(int whichPlayer)
	{
		// Records the shown player so RefreshMemberData and getCurrentPlayer use this index.
		m_currentplayer = whichPlayer;
		account.text = PlayerInfoPool.loginedAccounts[whichPlayer];
		password.text = PlayerInfoPool.loginedPasswords[whichPlayer];
		displayPlayerInfo(whichPlayer);
		Image[] images = displayImage;
		foreach (Image image in images)
		{
			image.sprite = PlayerInfoPool.logoSprites[whichPlayer];
		}
	}

	public void displayPlayerInfo(int whichPlayer)
	{
		// Simplified Chinese adds a seventh line with consume_rank; other languages show six lines
		// in the same order.
		if (LocalizationManager.CurrentLanguage == "ChineseSimplified")
		{
			displayText.text = PlayerInfoPool.GetInfo(whichPlayer, "nickname") + "\n" + PlayerInfoPool.GetInfo(whichPlayer, "vcoin") + "\n" + PlayerInfoPool.GetInfo(whichPlayer, "nation") + "\n" + PlayerInfoPool.GetInfo(whichPlayer, "rank", "average") + "\n" + PlayerInfoPool.GetInfo(whichPlayer, "rank", "3") + "\n" + PlayerInfoPool.GetInfo(whichPlayer, "rank", "2") + "\n" + PlayerInfoPool.GetInfo(whichPlayer, "consume_rank") + "\n";
		}
		else
		{
			displayText.text = PlayerInfoPool.GetInfo(whichPlayer, "nickname") + "\n" + PlayerInfoPool.GetInfo(whichPlayer, "vcoin") + "\n" + PlayerInfoPool.GetInfo(whichPlayer, "nation") + "\n" + PlayerInfoPool.GetInfo(whichPlayer, "rank", "average") + "\n" + PlayerInfoPool.GetInfo(whichPlayer, "rank", "3") + "\n" + PlayerInfoPool.GetInfo(whichPlayer, "rank", "2") + "\n";
		}
	}

	public static int getCurrentPlayer()
	{
		return m_currentplayer;
	}
}
