/*
 * Test panel that reads tokens and card numbers from input fields and starts PHP_API request
 * coroutines from public button handlers. Only the login call passes a callback; the account, rank
 * and token-data calls pass none, so their results appear only in PHP_API's log output.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Security.Cryptography.X509Certificates;
using System.Net.Security;

using I2.Loc;
using I2.Loc.SimpleJSON;




public class calling_php_test : MonoBehaviour {

	///game record get rank
	///and member token


	//for get account
	public InputField get_rank_token_input;


	public InputField show_rank_gametype;
	public InputField show_rank_cardname;

	public InputField Log_in_cardname;
	public InputField Log_in_iput_token;

	public InputField Get_Player_Info_cardname;
	public InputField Get_Player_Info_token;

	public static string token_text;

	void Start () 
	{

		// Logs "30393030313233343536": each decimal digit becomes 3 followed by that digit.
		string txt = PHP_API.translatePHPtoJava ("0900123456");

		Debug.Log (txt);
	}
	



	void getText(string text)
	{

		Debug.Log (text);
	}
	public void get_Account()
	{
		string token = get_rank_token_input.text.ToString ();
		Debug.Log ("get account here");
		Debug.Log ("get account here~~~~~~~~~~~~~~~~~~~~~~~");
		StartCoroutine (PHP_API.GetAccount (token));

	}

	public void get_rank()
	{
		string token = get_rank_token_input.text.ToString ();

		Debug.Log ("get second version rank here~~~~~~~~~~~~~~~~~~~~~~~");
		// Requests the ranking for game type 301 with the typed token.
		StartCoroutine (PHP_API.GetRank (301, token));

	}

	public void get_Rank_Data()
	{
		string txt= show_rank_cardname.text.ToString ();
		Debug.Log (txt);

        StartCoroutine (PHP_API.GetTokenData (txt));
	}

	public void Log_in_Data()
	{
		Debug.Log ("log in user data");
		string card_name = Log_in_cardname.text.ToString ();
		StartCoroutine (PHP_API.test_MemberLogin(card_name,OnLoginSuccess));
	}

	public void Get_User_Data()
	{
	}





	/// <summary>
	/// Copies the token field of the login reply into Log_in_iput_token and shows the full JSON in
	/// display, which must be assigned in the Inspector.
	/// </summary>
	void OnLoginSuccess(JSONNode json_data,string card_name)
	{
		Log_in_iput_token.text = json_data["token"].Value;
		display.text = json_data.ToString();
		Debug.Log ("on show token : " + (string)json_data);
	}
	
	void Show_Rank_Data(JSONNode json_data)
	{
		Debug.Log("on show token : " + json_data.ToString());
		display.text = json_data.ToString();
	}



	void Get_Player_Info_Success(JSONNode json_data)
	{
		Debug.Log ("on show token : " + json_data.ToString ());
		Debug.Log ("nick name" + json_data ["nickname"].ToString ());
		display.text = json_data.ToString();
	}

	public InputField display;

}
