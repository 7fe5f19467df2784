using UnityEngine;


using System;

using I2.Loc;
using I2.Loc.SimpleJSON;
using System.Collections;
using System.Collections.Generic;
using System.Text;
public class PHP_API : MonoBehaviour {


	/// <summary>
	/// Evaluated once at class initialization, so a DARTS_SERVER change after that does not affect
	/// these two URLs; the ?? fallback applies only when the variable is unset.
	/// </summary>
	public static string GAME_RECORD_GET_RANKING = "http://" + (Environment.GetEnvironmentVariable("DARTS_SERVER") ?? "api.member-service.example") + "/MemberAPI/gameRecordGetRanking2.php";
	public static string FIND_MEMBER_ACCOUNT = "http://" + (Environment.GetEnvironmentVariable("DARTS_SERVER") ?? "api.member-service.example:8080") + "/MemberPlatformWS/card";
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () 
	{



	}

    /// <summary>
    /// Logs, then yields one frame and ends without sending a request.
    /// </summary>
    public static IEnumerator GetRank_Second_Version(int gametype, string token) {
        Debug.Log("call second version here");

        yield return null;

    }


	/// <summary>
	/// Maps each hex digit of phptoken to a two-digit decimal: 0-9 become 30-39 and a-f or A-F
	/// become 61-66, joined in order. E.g. "1f" gives "3166". Any non-hex character makes
	/// Convert.ToInt32 throw a FormatException, a null token throws at ToCharArray, and an empty
	/// token returns an empty string.
	/// </summary>
	public static string translatePHPtoJava(string phptoken)
	{
		StringBuilder stringBuilder = new StringBuilder ();
       

        char[] array = phptoken.ToCharArray ();

		

        if (array.Length != phptoken.Length) {
            Debug.Log("the length is not match");
        } else {
            Debug.Log("the length is  match");
        }

        Debug.Log(array.Length);

		for (int i = 0; i < array.Length; i++) 
		{
            int num =Convert.ToInt32(array[i].ToString(), 16);

			if (num <10)
			{
				num += 30;
			}

			else
			{
				num += 51;
			}
			stringBuilder.Append (num);
           
        }
        Debug.Log(stringBuilder.Length);

        return stringBuilder.ToString ();
	}

    /// <summary>
    /// Sends token as a query parameter of a GET request; on success the body is parsed and passed
    /// to OnShowSuccess before being logged. Both callbacks are optional.
    /// </summary>
    public static IEnumerator GetTokenData(string token="",
        Action<JSONNode> OnShowSuccess=null,
        Action on_error = null)
    {
        Debug.Log("call second version here");
        WWW www = new WWW("http://" + (Environment.GetEnvironmentVariable("DARTS_SERVER") ?? "api.member-service.example") + "/MemberAPI/memberToken.php?token=" + token);
       
        print("load...");



        yield return www;
        // A non-empty error means failure, and the response body is not parsed in that case.
        if (!string.IsNullOrEmpty(www.error))
        {
            Debug.Log("error!!");
            Debug.Log(www.error);

            if (on_error != null) { on_error(); }

        }
        else
        {
            JSONNode json_data = JSON.Parse(www.text);
            if (OnShowSuccess != null) {
                OnShowSuccess(json_data);
            }
            Debug.Log("success");
            Debug.Log(json_data.ToString());
          

        }


        print("done");

    }

	/// <summary>
	/// Sends a GET whose header named PlayerInfoPool.headerString carries the translated token,
	/// e.g. token "12" is sent as "3132". Both callbacks are optional.
	/// </summary>
	public static IEnumerator GetAccount(string token,
		Action<JSONNode> on_success = null,
		Action on_error = null)
	{
		Debug.Log ("GetAccount=====================");
		string _token = translatePHPtoJava (token);
		Dictionary<string, string> header = new Dictionary<string, string> { { PlayerInfoPool.headerString, _token } };

		Debug.Log ("DDD");

		WWW dataUrl = new WWW (FIND_MEMBER_ACCOUNT, null, header);
		yield return dataUrl;

		if (!string.IsNullOrEmpty (dataUrl.error)) {
			Debug.Log ("error!!");
			Debug.Log (dataUrl.error);

			if (on_error != null) {
				on_error ();
			}

		} else {
			JSONNode json_data = JSON.Parse (dataUrl.text);
			if (on_success != null) {
				on_success (json_data);
			}
			Debug.Log ("success");



		}
	}
    /// <summary>
    /// Posts token and game as form fields, with game type 301 by default. The raw response text is
    /// logged at error level before the error check, so it appears on success too.
    /// </summary>
    public static IEnumerator GetRank(int gametype=301,string token="",
        Action<JSONNode> onsuccess = null,
        Action on_error = null)
    {
        


            WWWForm form = new WWWForm();
            form.AddField("token", token);
            form.AddField("game", gametype);

        WWW www = new WWW(GAME_RECORD_GET_RANKING, form);

        yield return www;
       Debug.LogError("! " +  www.text);
        if (!string.IsNullOrEmpty(www.error))
        {
            Debug.Log("error!!");
            Debug.Log(www.error);

            if (on_error != null) { on_error(); } 

        }
        else
        {
            JSONNode json_data = JSON.Parse(www.text);
            Debug.Log("get rank success");
            Debug.Log(json_data.ToString());
            if (onsuccess != null)
            {
                onsuccess(json_data);
            }
            
        }
    }


	/// <summary>
	/// Posts card_no to the login route. A non-empty error or an unfinished request goes to
	/// OnTimeout; otherwise the parsed body and the original card go to OnLoginSuccess, which is
	/// called without a null check and so must be supplied.
	/// </summary>
	public static IEnumerator test_MemberLogin(string card,
		Action<JSONNode, string> OnLoginSuccess,
		Action<string> OnError=null,
		Action<string> OnTimeout=null)
	{
		
		var APIServer = "http://" + (Environment.GetEnvironmentVariable("DARTS_SERVER") ?? "api.member-service.example:8080") + "/MemberAPIs";

		Debug.Log(APIServer);
		WWWForm form = new WWWForm();
		form.AddField("card_no", card);
		var loginWWW = new WWW(APIServer + "/member/login", form);
		yield return loginWWW;

		if(!loginWWW.isDone || !string.IsNullOrEmpty(loginWWW.error))
		{
			if(OnTimeout!=null)
			{
				OnTimeout(loginWWW.error);
			}
		}
		else if(!string.IsNullOrEmpty(loginWWW.error))
		{
			if(OnError!=null)
			{
				OnError(loginWWW.error);
			}
		}
		else
		{
			JSONNode json_data=JSON.Parse(loginWWW.text);
			OnLoginSuccess(json_data,card);
		}



	}

	/// <summary>
	/// Builds a GET route from ServerIpControl's server address, the machine MAC and the card, and
	/// sends token in a WWW-Authenticate header. As in test_MemberLogin, errors go to OnTimeout,
	/// and GetPlayerInfoSuccess is called unchecked with the parsed body.
	/// </summary>
	public static IEnumerator GetPlayerInfo(string token,
		string card,
		Action<JSONNode> GetPlayerInfoSuccess,
		Action<string> OnError=null,
		Action<string> OnTimeout=null)
	{
		
		var APIServer = ServerIpControl.BIG_BOARD_SERVER_IP;
		var route = APIServer + "/member?mac=" + ServerIpControl.MACHINE_MAC + "&card=" + card;
		Dictionary<string, string> header = new Dictionary<string, string> { { "WWW-Authenticate", token } };

		var memberWWW = new WWW(route, null, header);
		yield return memberWWW;

		if(!memberWWW.isDone || !string.IsNullOrEmpty(memberWWW.error))
		{
			if(OnTimeout!=null)
			{
				OnTimeout(memberWWW.error);
			}

		}
		else
		{
			
			if(!string.IsNullOrEmpty(memberWWW.error))
			{
				if(OnError!=null)
				{
					OnError(memberWWW.error);
				}

			}
			else
			{
				JSONNode json_data=JSON.Parse(memberWWW.text);
				GetPlayerInfoSuccess(json_data);
			}
		
		}
	}
}
