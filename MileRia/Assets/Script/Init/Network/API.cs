/*
 * Wraps each server endpoint in a static method that fills a fresh APIDat request and hands it to
 * one shared APICore. Each request gets a path, usually a key=value&key=value data string, and
 * where needed a method, timeout, retry count or a local file to save into. Every method returns
 * whatever string Request yields, and callers act on that string synchronously. The class keeps no
 * state of its own besides the shared APICore. The download methods set save_file and send no
 * data.
 */
using System;
using UnityEngine;
using MileRia.Assets.Script.Init.Common;



namespace MileRia.Assets.Script.Init.Network
{
	public class API
	{
		/// <summary>
		/// One APICore serves every request built in this class, so anything it holds is shared
		/// across all calls; it is created when the class is first used.
		/// </summary>
		static APICore s_apiCore = new APICore();
		
		/// <summary>
		/// Shows the calling convention for these methods: a null result means the request should
		/// be repeated, and an empty string means it failed.
		/// </summary>
		private static void An_Example_Call() // 登入示範
		{
			string loginResult = null;
			// Each pass repeats the whole request, and only a non-null string ends the loop.
			while(loginResult == null)
			{
				loginResult = API.LoginCard("card", "mac", 8.0f);
			}
			// After the loop only the empty string can reach this branch, which the example reads
			// as a network failure.
			if(loginResult == null || loginResult == string.Empty)
			{
				Debug.Log("network error");
			}
			else
			{
			}
		}
		

		public static string LoginMember(string account, string password, float timeout = 8f)
		{
			APIDat req = new APIDat();
			req.url = "/login.php";
			// Account and password are percent-escaped so characters such as & or = cannot split
			// fields; for example, account "a b&c" is sent as a%20b%26c. member_login is always 1.
			req.data = string.Format("account={0}&password={1}&member_login={2}",
					System.Uri.EscapeDataString(account), System.Uri.EscapeDataString(password), 1);
			req.timeout = timeout;

			return s_apiCore.Request(req);
		}

		public static string LoginCard(string card_no, string machine_mac, float timeout = 8f)
		{
			APIDat req = new APIDat();
			req.url = "/login.php";
			// card_no and machine_mac are inserted as given, and the request to the same
			// /login.php carries card_login=1 instead of member_login=1.
			req.data = string.Format("card_no={0}&machine_mac={1}&card_login={2}",
					card_no, machine_mac, 1);
			req.timeout = timeout;
			return s_apiCore.Request(req);
		}
		/// <summary>
		/// Gets the login game token.
		/// </summary>
		/// <returns>The login game token.</returns>
		/// <param name="game_token">Game token.</param>
		/// <param name="machine_mac">Machine mac.</param>
		/// <param name="timeout">Timeout.</param>
		public static string LoginGameToken(string game_token, string machine_mac, float timeout = 8f)
		{
			APIDat req = new APIDat();
			req.url = "/login.php";
			// This request carries no *_login flag, only the game token and the MAC.
			req.data = string.Format("game_token={0}&machine_mac={1}", 
			                         game_token,machine_mac);
			req.timeout = timeout;
			return s_apiCore.Request(req);
		}
		/// <summary>
		/// Method and timeout are left unset here, so whatever values APIDat starts with apply.
		/// </summary>
		public static string UploadSetGameToken(string token,string game_token)
		{
			APIDat req = new APIDat();
			req.url = "/memberToken.php";
			req.data = string.Format("token={0}&game_token={1}", token,game_token);

			return s_apiCore.Request(req);
		}

		public static string UploadGameRecord(string gameType, int groud_by, string recordJsonstring,string leagueid,int leagueorder,int leagueleg, int winner=1, int retry = 9)
		{	
			// Logs the winner at error level on every upload, whatever its value.
			Debug.LogError("Winner "+winner);
			APIDat req = new APIDat();
			req.url = "/gameCalsatroRecord.php";
			// The parameter names differ from the keys sent: groud_by goes out as group_by and
			// leagueleg as leagueor_leg. recordJsonstring is inserted as-is.
			req.data = string.Format("game_type={0}&group_by={1}&records={2}&league_id={3}&league_order={4}&leagueor_leg={5}&winner={6}",
			                         gameType, groud_by, recordJsonstring,leagueid,leagueorder,leagueleg,winner);
			// Retry defaults to 9, and the timeout is fixed at 30 seconds, well above the 8-second
			// login default.
			req.retry = retry;
			req.timeout = 30f;
			return s_apiCore.Request(req);
		}
		public static string VPointAdd (string p_token, string p_mac, string p_gameType)
		{
			APIDat req = new APIDat();
			req.url = "/vpointAdd.php";
			req.data = string.Format("token={0}&action=game&mac={1}&gameType={2}",
					                 p_token, p_mac, p_gameType);
			req.method = "POST";
			req.timeout = 30f;
			return s_apiCore.Request(req);
		}
		public static string VPointGet (string p_token)
		{
			APIDat req = new APIDat();
			req.url = "/vpointGet.php";
			req.data = string.Format("token={0}", p_token);
			req.method = "GET";
			req.timeout = 30f;
			return s_apiCore.Request(req);
		}

		public static string UploadConsumeCoin(string mac, ulong insert, ulong consume)
		{
			APIDat req = new APIDat();
			req.url = "/machineCheckCoin.php";
			// The fields are appended in order; for example, mac "AA", insert 5 and consume 3
			// produce mac=AA&insert=5&consume=3.
			req.data = string.Format("mac={0}",mac);
			req.data += string.Format("&insert={0}",insert);
			req.data += string.Format("&consume={0}",consume);
			req.timeout = 25f;
			return s_apiCore.Request(req);
			
		}
		
		public static string GetGameRound(string machine_mac)
		{
			// Returns string.Empty without contacting the server when the MAC is null or empty.
			if(string.IsNullOrEmpty(machine_mac))
			{
				return string.Empty;
			}
			else
			{
				APIDat req = new APIDat();
				req.url = "/gameRoundGet.php";
				req.data = string.Format("machine_mac={0}", machine_mac);
				return s_apiCore.Request(req);
			}
		}
		
		public static string GetGamePrice(string mac)
		{
			APIDat req = new APIDat();
			req.url = "/gamePriceGet.php";
			req.data = string.Format("mac={0}", mac);
			req.method = "GET";
			return s_apiCore.Request(req);
		}
		
		public static string GetMachineStatus(string mac)
		{
			APIDat req = new APIDat();
			req.url = "/machineStatus.php";
			req.data = string.Format("mac={0}", mac);
			
			// Client IP
			if(s_apiCore.MyIP() != null)
			{
				req.data += string.Format("&client_ip={0}", s_apiCore.MyIP());
			}
			
			req.method = "GET";
			return s_apiCore.Request(req);
		}

		/// <summary>
		/// Identifies the machine by name and dealer password instead of MAC, and sends no
		/// client_ip.
		/// </summary>
		public static string GetMachineStatus(string machine_name, string dealer_psw)
		{
			APIDat req = new APIDat();
			req.url = "/machineStatus.php";

			req.data = string.Format("machine_name={0}", machine_name);
			req.data += string.Format("&dealer_psw={0}", dealer_psw);

			req.method = "GET";
			return s_apiCore.Request(req);
		}

		
		/// <summary>
		/// Both POST and GET use /leagueMatch.php; the method and the presence of data separate an
		/// upload from GetLeagueMatch's read.
		/// </summary>
		public static string UploadLeagueMatchResult(string mac, string id, string data)
		{
			APIDat req = new APIDat();
			req.url = "/leagueMatch.php";
			req.data = string.Format("mac={0}&id={1}&data={2}", mac, id, data);
			req.method = "POST";
			req.timeout = 15f;

			return s_apiCore.Request(req);
		}
		
		public static string GetLeagueRank(string mac)
		{
			APIDat req = new APIDat();
			req.url = "/leagueTeamRank.php";
			req.data = string.Format("mac={0}", mac);
			req.method = "GET";
			req.timeout = 15f;

			return s_apiCore.Request(req);
		}
		
		public static string GetLeagueMatch(string mac, string id)
		{
			APIDat req = new APIDat();
			req.url = "/leagueMatch.php";
			req.data = string.Format("mac={0}&id={1}", mac, id);
			req.method = "GET";
			
			return s_apiCore.Request(req);
		}
		
		public static string GetLeagueMatchList(string mac)
		{
			APIDat req = new APIDat();
			req.url = "/leagueMatchList.php";
			req.data = string.Format("mac={0}", mac);
			req.method = "GET";
			
			return s_apiCore.Request(req);
		}

		// no php-api
		public static string DownLoadTeamTexture(string p_texturePath, string local_full_path)
		{
			APIDat req = new APIDat();
			// The texture path is appended to /download/team/ unescaped, and save_file gives the
			// local path for the downloaded file instead of a data string.
			req.url = "/download/team/" + p_texturePath;
			req.method = "GET";
			req.save_file = local_full_path;
			
			return s_apiCore.Request(req);		
		}

		public static string GetFxUsed(string token)
		{
			APIDat req = new APIDat();
			req.url = "/fxGetUsed.php";
			req.data = string.Format("token={0}", token);
			
			return s_apiCore.Request(req);
		}
		
		public static string GetFxUsed(string cardNo, string machineMac)
		{
			APIDat req = new APIDat();
			req.url = "/fxGetUsed.php";
			req.data = string.Format("card_no={0}&machine_mac={1}", cardNo, machineMac);
			
			return s_apiCore.Request(req);
		}

		/// <summary>
		/// Sends no data; the defaults allow 30 seconds and 10 retries.
		/// </summary>
		public static string GetFxAllBak(float timeout = 30.0f, int retry = 10)
		{
			APIDat req = new APIDat();
			req.url = "/fxGetAllBak.php";
			req.method = "GET";
			req.timeout = timeout;
			req.retry = retry;
			return s_apiCore.Request(req);
		}

		public static string GetSupervMatch(string mac)
		{
			APIDat req = new APIDat();
			req.method = "GET";
			req.url = "/supervMachineSchedule.php";
			req.data = string.Format("mac={0}", mac);
			// One retry and a 5-second timeout keep this schedule check short.
			req.retry = 1;
			req.timeout = 5.0f;

			return s_apiCore.Request(req);
		}

		public static string UploadSupervMatchResult(string mac, string jsonData)
		{
			APIDat req = new APIDat();
			req.url = "/supervMachineSchedule.php";
			// Only jsonData is escaped, because JSON text holds characters such as & and = that
			// would otherwise break the field list; mac is inserted as given.
			req.data = string.Format("mac={0}&jsonData={1}", mac, System.Uri.EscapeDataString(jsonData));
			req.retry = 1;
			
			return s_apiCore.Request(req);
		}

		public static string DownloadFxBak(string remote_file_name, string local_full_path, float timeout = 90f)
		{
			APIDat req = new APIDat();
			req.url = "/download/fx/bak/" + remote_file_name;
			req.method = "GET";
			req.timeout = timeout;
			req.save_file = local_full_path;
			return s_apiCore.Request(req);
		}

		public static string GetLottery(string mac, string token)
		{
			APIDat req = new APIDat();
			req.url = "/lottery.php";
			req.data = string.Format("mac={0}&token={1}", mac, token);
			req.timeout = 15.0f;

			return s_apiCore.Request(req);
		}

		public static string GetAllFxPersonal()
		{
			APIDat req = new APIDat();
			req.url = "/fxPersonal.php";
			// Fixed to type=all and language zh-tw, and unlike the two-argument overload it sends
			// no price_json flag.
			req.data = "type=all&language=zh-tw";
			req.method = "GET";
			
			return s_apiCore.Request(req);
		}

		public static string GetFxPersonal(string p_token)
		{
			APIDat req = new APIDat();
			req.url = "/fxPersonal.php";
			req.data = string.Format("token={0}", p_token);
			req.method = "GET";
			
			return s_apiCore.Request(req);
		}
				
		public static string GetFxPersonal(string p_type, string p_language)
		{
			APIDat req = new APIDat();
			req.url = "/fxPersonal.php";
			req.data = string.Format("type={0}&language={1}&price_json=1", p_type, p_language);
			req.method = "GET";
			
			return s_apiCore.Request(req);
		}
		
		
		
		public static string GetOpponentFx(string token, string member_id)
		{
			APIDat req = new APIDat();
			// Unlike every other method, this one builds an absolute URL: the host comes from the
			// DARTS_SERVER environment variable, with a fixed fallback host when that variable is
			// unset.
			req.url = "http://" + (Environment.GetEnvironmentVariable("DARTS_SERVER") ?? "api.mainhost.example") + "/MemberAPI/fxPersonal.php";
			req.data = string.Format("token={0}&member_id={1}", token,member_id);
			req.method = "GET";
			
			return s_apiCore.Request(req);
		}
		
		
		/// <summary>
		/// Uses the same endpoint and token field as GetFxUsed(string), but sends it as POST.
		/// </summary>
		public static string GetBackgroundFxUsed (string p_token)
		{
			APIDat req = new APIDat();
			req.url = "/fxGetUsed.php";
			req.data = string.Format("token={0}", p_token);
			req.method = "POST";
			
			return s_apiCore.Request(req);
		}
		
		public static string GetAllFx (string p_token, string p_language)
		{
			APIDat req = new APIDat();
			req.url = "/fxGetAllBak2.php";
			// Built by concatenation, so a null p_token or p_language yields an empty value after
			// its key instead of an exception.
			req.data = "is_show_price=t&token=" + p_token + "&language=" + p_language + "&price_json=1";
			req.method = "POST";
			return s_apiCore.Request(req);
		}
		
		public static string DeleteBackgroundFx (string p_token, string p_gam_val)
		{
			APIDat req = new APIDat();
			req.url = "/fxUsedDel.php";
			// is_del=t is always sent, so each call asks the server to delete the given gam_val
			// for this token.
			req.data = "token=" + p_token + "&gam_val=" + p_gam_val + "&is_del=t";
			req.method = "POST";
			
			return s_apiCore.Request(req);
		}
		
		public static string MemberPay(string data)
		{
			APIDat req = new APIDat();
			req.url = "/consume.php";
			// The caller's string follows data= unescaped, so it must already be encoded for the
			// request.
			req.data = "data=" + data;
			req.method = "GET";
			
			return s_apiCore.Request(req);
		}
		
		public static string StakeVpoint_bet(string data)
		{
			APIDat req = new APIDat();
			req.url = "/vpointBet.php";
			// StakeVpoint_bet, Gambling_Ranking and OnlineGambling all target /vpointBet.php; the
			// first two send the caller's value as type, and Gambling_Ranking adds a page number.
			req.data = "type=" + data;
			req.method = "GET";
			
			return s_apiCore.Request(req);
		}
		
		public static string Gambling_Ranking(string data, string numeral)
		{
			APIDat req = new APIDat();
			req.url = "/vpointBet.php";
			req.data = "type=" + data+"&page="+numeral;
			req.method = "GET";
			
			return s_apiCore.Request(req);
		}
		
		public static string OnlineGambling(string data)
		{
			APIDat req = new APIDat();
			req.url = "/vpointBet.php";
			// The caller supplies the whole data string and it is posted verbatim.
			req.data = data;
			req.method = "POST";
			
			return s_apiCore.Request(req);
		}
	}
}
