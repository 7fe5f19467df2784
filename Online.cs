using System.Collections.Generic;
using I2.Loc;
using I2.Loc.SimpleJSON;
using System;
using UnityEngine;
using System.Net.Sockets;
using System.IO;
using System.Threading;

public static class Online {
	public static GameObject OnlineObject = null;

	//@[Socket Variable]
	private static TcpClient vsServer;
	private static NetworkStream vsNetStram;
	private static StreamWriter vsStreamWriter;
	private static StreamReader vsStreamReader;

	private static string vsServerIP = ServerIpControl.ONLINE_IP;
	private static int vsServerPort = int.Parse(Environment.GetEnvironmentVariable("DARTS_ONLINE_PORT") ?? "8008");
	
	// 連線狀態
	public static OnlineState State = OnlineState.Null;

	// 自動配對
	public static bool auto = false;

#if UNITY_STANDALONE_WIN
    public static string version = "1";
#elif UNITY_ANDROID
    public static string version = "2";
#elif UNITY_IPHONE
    public static string version = "3";
#endif


	// 讀取序列
	public static string[] _Recv = new string[64];
	// 目前讀取序號
	private static int RecvKey = -1;

	// 傳送序列
	public static string[] _Send =
		new string[64];
	// 目前傳送序號
	private static int SendKey = -1;

	// 傳送時間
	private static int sendTime = 1;

	// @[Thread object]
	public static bool isHomeDarts;
	private static System.Threading.Thread OnlineThread;
	private static System.Threading.Thread ReadThread;
	private static System.Threading.Thread WriteThread;

	public  static bool isAroundEnd = false;

	public static DateTime lastRecvTime = DateTime.Now;

	public static float avgDelay = 1;

    private static string lastSend = string.Empty;

    private static DateTime lastSendTime = DateTime.Now;

	private static object sendLock = new object();

	private static object recvLock = new object();




	//@[Recive訊息模組]
	public static string Recv {
		get {
			string returnString = string.Empty;
			lock (recvLock) {
				if (RecvKey != -1) {
					returnString = _Recv [0];
					for (int i = 1; i <= RecvKey; i++)
						_Recv [i - 1] = _Recv [i];
					RecvKey--;
				}
			}
			return returnString;
		}
		set {
			if (value != string.Empty) {
				lock (recvLock) {
					if (RecvKey == _Recv.Length - 1) {
						for (int i = 1; i < _Recv.Length; i++)
							_Recv [i - 1] = _Recv [i];
						RecvKey--;
					}
					RecvKey++;
					_Recv [RecvKey] = value;
				}
			}
		}
	}

	//@[Send訊息模組]
	public static string Send {
		get {
			string returnString = string.Empty;
         	lock (sendLock) {
				if (SendKey != -1) {
					returnString = _Send[0];
					for (int i = 1; i <= SendKey; i++)
						_Send[i - 1] = _Send[i];
					SendKey--;
				}
			}
			return returnString;
		}
		set {
			if (value != string.Empty) {
				lock (sendLock) {
					if (SendKey == _Send.Length - 1 ){
						for (int i = 1; i < _Send.Length; i++)
							_Send[i - 1] = _Send[i];
						SendKey--;
					}
					SendKey++;
					_Send[SendKey] = value;
				}
			}
		}
	}

	//@[請求登入資訊]
	public static void Login(string token,string league_id, string isSteelBoard, string isHomeDarts) {
		SendSocket("{\"type\":\"login\",\"content\":{\"token\":\""+token+"\", \"version\":\""+version+"\", \"auto\":\"" + auto.ToString().ToLower() + "\", \"league_id\":\""+league_id+"\",\"data\":{\"isSteelBoard\":\""+isSteelBoard+"\", \"isHomeDarts\":\""+isHomeDarts+"\" } }, \"time\":\"" + sendTime + "\"}");
	}

	//@[撰寫邀請資訊]
	public static void Invite(string user, string gameType) {
		SendSocket("{\"type\":\"invite\",\"content\":{\"id\":\"" + user + "\",\"game_type\":\"" + gameType + "\"}, \"time\":\"" + sendTime + "\"}");
	}

	//@[撰寫邀請資訊及比賽金額]
	public static void Invite(string user, string gameType, string vpoint, string match_id,int isSteelBoard,int isHomeDarts) {
		SendSocket("{\"type\":\"invite\",\"content\":{\"id\":\"" + user + "\",\"game_type\":\"" + gameType + "\",\"vpoint_bet\":\"" + vpoint + "\",\"match_id\":\"" + match_id + "\",\"isSteelBoard\":\"" + isSteelBoard + "\",\"isHomeDarts\":\"" + isHomeDarts + "\"}, \"time\":\"" + sendTime + "\"}");
	}

	//@[撰寫取消邀請資訊]
	public static void CancleInvite(string user) {
		SendSocket("{\"type\":\"cancel_invite\",\"content\":{\"id\":\"" + user + "\"}, \"time\":\"" + sendTime + "\"}");
	}

	//@[撰寫回應資訊]
	public static void Response(string user, string gameType, string response) {
		SendSocket("{\"type\":\"response\",\"content\":{\"id\":\"" + user + "\",\"game_type\":\"" + gameType + "\",\"response\":\"" + response + "\"}, \"time\":\"" + sendTime + "\"}");
	}

	public static void RoundStart() {
		SendType("round_start");
	}

	public static void RoundEnd() {
		SendType("round_end");
	}

	public static void GameOver() {
		SendType("game_over");
	}
	
	//@[撰寫HIT資訊]
	public static void Hit(string tmpData) {
		SendSocket("{\"type\":\"hit\",\"area\":\"" + tmpData + "\", \"time\":\"" + sendTime + "\"}");
	}

	//@[撰寫對談資訊]
	public static void Conversations(int p_number) {
		SendSocket("{\"type\":\"talk\",\"number\":\"" + p_number + "\", \"time\":\"" + sendTime + "\"}");
	}

	//[初始化連線API]
	public static void Init() { 
		
	}

	//[連線工作]
	public static void Connect() {
		OnlineThread = new Thread(ConnectThread);
		OnlineThread.Start();
	} 

	private static void ConnectThread()
    {
        if (State > 0 || (!OnlineObject))
		{
			Log.Show("Connect repeat.");
			return;
		}

		RecvKey = -1;
		SendKey = -1;

		//[接收連接]
		vsServer = new TcpClient();

		try {
			vsServer.Connect(ServerIpControl.ONLINE_IP, vsServerPort);
            vsNetStram = vsServer.GetStream();
			vsStreamReader = new StreamReader(vsNetStram);
			vsStreamWriter = new StreamWriter(vsNetStram);
			State = OnlineState.Connected;

            ReadThread = new Thread(ReadLine);
			ReadThread.Start();
			
			WriteThread = new Thread(SendLine);
			WriteThread.Start();
		}
		catch (Exception ex) {
            State = OnlineState.Disconnected;
			Log.Show("Online connect error : " + ex.ToString());
		}
		
		isHomeDarts = true;
		string tmpSteelBoard = Game.isSteelBoard ? "1" : "0";
		string tmpHomeDarts = isHomeDarts ? "1" : "0";

		Login(PlayerInfoPool.tokens[0], "0", tmpSteelBoard, tmpHomeDarts);
	}

	//[斷線工作]
	public static void Disconnect() {
        if (State > 0) {
			try {
				vsStreamWriter.WriteLine("{\"type\":\"exit\", \"time\":\"" + sendTime + "\"}");
				vsStreamWriter.Flush();
			}
			catch(Exception ex) {
				Debug.LogError(ex);
			}

            State = OnlineState.Null;
			try {
				WriteThread.Interrupt(); // (Abort throws on .NET 10) each thread ends by itself once State is Null and the stream closed
			}
			catch (Exception ex) {
                Log.Show("Online disconnect error : " + ex.ToString());
			}

            try {
				ReadThread.Interrupt();
			}
			catch (Exception ex) {
                Log.Show("Online disconnect error : " + ex.ToString());
			}

			try {
				vsNetStram.Close();
				vsNetStram.Dispose();
				vsServer.Close();
			}
			catch (Exception ex) {
                Log.Show("Online disconnect error : " + ex.ToString());
			}

			try {
				OnlineThread.Interrupt();
				OnlineThread.Join();
			}
			catch (Exception ex) {
                Log.Show("Online disconnect error : " + ex.ToString());
			}

		}

		if (OnlineObject) {
			UnityEngine.Object.Destroy(OnlineObject);
			OnlineObject = null;
		}
	}


	//@[發出Type只訊號]
	private static void SendType(string tmpString) {
		SendSocket("{\"type\":\"" + tmpString + "\", \"time\":\"" + sendTime + "\"}");
	}

	//[發出Socket]
	public static void SendSocket(string tmpString) {
		Send = tmpString;
		sendTime++;
	}

	//[socket Send功能 API]
	private static void SendLine() {
		DateTime checkTime = DateTime.Now;
		int checkTimes = 0;
		while (true) {
			try {
				if ((DateTime.Now - checkTime).TotalSeconds > 1) {
					avgDelay += (float)(DateTime.Now - lastRecvTime).TotalSeconds;
					avgDelay /= 2f;
					checkTime = DateTime.Now;
					checkTimes++;
				}
				bool hasData = false;
				if (lastSend == string.Empty) {
					lastSend = Send;
					hasData = true;
				}
				bool sent = false;
				TimeSpan ts = DateTime.Now - lastSendTime;
				if (hasData || ts.TotalMilliseconds > (100*1000-250)) {
					if (lastSend != string.Empty) {
						lastSendTime = DateTime.Now;
						vsStreamWriter.WriteLine(lastSend);
						vsStreamWriter.Flush();
                        Log.Show("SEND : " + lastSend);
						Thread.Sleep(100);
						sent = true;
					}
				}
				if (!sent)
					Thread.Sleep(20);
			}
			catch (Exception ex) {
				lastSend = string.Empty;
				Log.Show("Online send error : " + ex.ToString());
			}
			if (State <= 0)
				break;
		}
	}

	//[Stream Reader 讀取功能API]
	public static void ReadLine() {
        string content = string.Empty;
		while (true) {
			try {
				content = vsStreamReader.ReadLine ();
				if (content == null)
					break;

                lastRecvTime = DateTime.Now;
                if (content != string.Empty) {
                    Log.Show("RECV : " + content);
                    var _recv = JSON.Parse(content);
                    if (_recv["type"].ToString() == "\"repeat\"")
                    {
                        if (lastSend != string.Empty)
                        {
                            var _json = JSON.Parse(lastSend);
                            if (_recv["content"]["time"].ToString() == _json["time"].ToString())
                            {
                                lastSend = string.Empty;
                            }
                        }
                    }
                    //target_not_exist：對手已經斷線
                    else if (_recv["type"].ToString() == "\"target_not_exist\"")
                    {
                        lastSend = string.Empty;
                        OnlinePlayer.SelectedPlayer = null;
                    }
                    else
                    {
                        Recv = content;
                    }
					Thread.Sleep(100);
				}
				else {
					Thread.Sleep(20);
					continue;	
				}
			}
			catch(Exception ex) {
                Log.Show("Online read error : " + ex.ToString());
			}
			
			if (State <= 0)
				break;
			
			content = string.Empty;
		}
	}

	//@[Online Game 判斷]
	public static bool IsOnlineGame {
		get {
			foreach (PlayerObject tmpPlayerObject in Game.Player) {
				if (tmpPlayerObject != null) {
					if (tmpPlayerObject.type == PlayerType.Online || tmpPlayerObject.type == PlayerType.OnlineComputer) {
						return true;
					}
				}
			}
			return false;
		}
	}

	//@[Json轉換成字串模組]
	public static string GetJsonField(string JsonText, string whitchField) {
		try {
			return JSON.Parse(JsonText)[whitchField].Value;
		} 
		catch { 
			Log.Show("##Json Have't[" + whitchField + "]##\n"); 
			return string.Empty;
		}
	}

	//@[Json轉換成TT或FF 確認是否有該Field 模組]
	public static bool HasJsonField(string JsonText, string whitchField) {
		try { 
			return JSON.Parse(JsonText)[whitchField] != null;
		}
		catch (Exception ex) { 
			Log.Show("##Json Have't[" + whitchField + "]##\n" + ex); return false; 
		}
	}

	public static Dictionary<string, string> BuildTokenHeader( string token )
	{
		Dictionary<string, string> headers = new Dictionary<string, string>();
		headers.Add(PlayerInfoPool.headerString , token);

		return headers;
	}
}

//@[OnlineMessage 模組]
public static class OnlineMessage {
	private static int RecvKey = -1;

	private static int[] _Recv = new int[10];

	private static int SendKey = -1;

	private static int[][] _Send = new int[10][];

	private static object lockObject = new object();

	public static void ClearRecv() {
		lock (lockObject) {
			RecvKey = -1;
		}
	}

	public static int Recv {
		get {
			lock (lockObject) {
				int returnString = -1;
				if (RecvKey != -1) {
					returnString = _Recv[0];
					for (int i = 1; i <= RecvKey; i++)
						_Recv[i - 1] = _Recv[i];
					RecvKey--;
				}
				return returnString;
			}
		}
		set {
			lock (lockObject) {
				if (value != -1) {
					if (RecvKey == _Recv.Length - 1) {
						for (int i = 1; i < _Recv.Length; i++)
							_Recv[i - 1] = _Recv[i];
						RecvKey--;
					}
					RecvKey++;
					_Recv[RecvKey] = value;
				}
			}
		}
	}

	public static int[] Send {
		get {
			lock (lockObject) {
				int[] returnString = new int[1];
				if (SendKey != -1) {
					returnString = _Send[0];
					for (int i = 1; i <= SendKey; i++)
						_Send[i - 1] = _Send[i];
					SendKey--;
				}
				return returnString;
			}
		}
		set {
			lock (lockObject) {
				if (value[0] > 0) {
					if (SendKey == _Send.Length - 1) {
						for (int i = 1; i < _Send.Length; i++)
							_Send[i - 1] = _Send[i];
						SendKey--;
					}
					SendKey++;
					_Send[SendKey] = value;
				}
			}
		}
	}
};

public static class OnlinePlayer {
	public static GameType GameType = GameType.Null;

	public static Player SelectedPlayer;

	// 對手
	public static Player OpponentPlayer;

	// 體驗賽 .....
	public static Player OIInSET;
	public static Player OIOutSET;

	private static List<Player> Players = new List<Player>();

	public static List<Player> List() {
		List<Player> tmp = new List<Player>();
		foreach (Player tmpPlayer in Players) {
			if (!tmpPlayer.inGame) {
				tmp.Add(tmpPlayer);
			}
		}
		foreach (Player tmpPlayer in Players) {
			if (tmpPlayer.inGame) {
				tmp.Add(tmpPlayer);
			}
		}
		return tmp;
	}

	public static Player Add(string tmpId, string tmpName, string tmpMemberId, string tmpPhotoUrl, string tmpNation, bool tmpAuto, string tmpVer, string isHomeDarts,string isSteelBoard ) {
		Material tmpPhotoMaterial = new Material(Shader.Find("UnlitAlpha"));
		if (tmpPhotoUrl == string.Empty || tmpPhotoUrl == null) {
			tmpPhotoMaterial.mainTexture = (Texture)Resources.Load("p5");
		}
		else if (tmpPhotoUrl.Substring(0, 4) == "http") {
			PhotoObject.Init(tmpPhotoUrl, tmpPhotoMaterial);
		}
		else {
			PhotoObject.Init(ServerIpControl.ONLINE_PlAYER_PORTRAIT + tmpPhotoUrl, tmpPhotoMaterial);
		}
		Player tmp = new Player(tmpId, tmpName, tmpMemberId, tmpNation, tmpPhotoMaterial, tmpAuto, tmpVer, isHomeDarts, isSteelBoard);
		Players.Add(tmp);
		return tmp;
	}

	public static System.Collections.IEnumerator Rank(Player __player,UnityEngine.Events.UnityAction afterAction) {

		if (__player.rank != null || ( __player.CustomBG == null && __player.CustomText == null ) ) {
			WWW wwwDB = new WWW("http://" + (Environment.GetEnvironmentVariable("DARTS_SERVER") ?? "api.member-service.example:8000") + "/MemberAPI/memberGet.php?id=" + __player.memberId);
			yield return wwwDB;
			if (string.IsNullOrEmpty(wwwDB.error)) {
				Debug.Log("<size=25><color=brown>變更為對手的自訂背景</color></size>");
				var _res = JSON.Parse(wwwDB.text);

				if (_res != null) {
					if (_res != null) { 
						__player.rank = _res["rank"]["average"].Value.ToString();
						__player.consumeRank = _res["consume_rank"].Value.ToString();
						if (_res ["fx"] != null) {
							// Json Root Class Parse
							JSONClass root = _res["fx"] as JSONClass;

							// 再看看有無自訂對戰中的文案
							if (root["txt"] != null ) {
								__player.CustomText = root["txt"].ToString();
							}

							//自訂的 BG
							if (root["bak"] != null) {
								__player.CustomBG = root.ToString();
							}
						}
					}
				}
			}
		} else {
			__player.consumeRank = string.Empty;
		}
		if ( afterAction != null ) {
			afterAction();
		}
	}

	public static void Remove(string __id) {
		Player tmpPlayer = GetPlayer(__id);
		Players.Remove(tmpPlayer);
		if (tmpPlayer == SelectedPlayer)
			SelectedPlayer = null;
	}

	public static void Clear() {
		Players.Clear();
		SelectedPlayer = null;
	}

	public static Player GetPlayer(string __id) {
		foreach (Player tmpPlayer in Players) {
			if (tmpPlayer.id == __id) {
				return tmpPlayer;
			}
		}
		return null;
	}
}

public class Player {
	private string _id;
	private string _name;
	private string _rank = "Loading ...";
	private string _consumeRank = "Loading ...";
	private string _zone;
	private string _memberId;
	private Material _photoMaterial;
	private bool _auto;
	private string _ver;
	private bool _inGame;
    private string m_customfxbg;		//自訂背景Prefab
	private string m_customfxtext;		//自訂文案
	private string _isHomeDarts;		//是否有撥桿檢測
	private string _isSteelBoard;		//軟硬靶

	public Player(string __id, string __name, string __memberId, string __zone, Material __photoMaterial, bool __auto, string __ver, string __isHomeDarts, string __isSteelBoard) {
		_id = __id;
		_name = __name;
		_memberId = __memberId;
		_zone = __zone;
		_photoMaterial = __photoMaterial;
		_auto = __auto;
		_ver = __ver;
		_inGame = false;
		_isHomeDarts = __isHomeDarts;
		_isSteelBoard = __isSteelBoard;
	}

	public string id {
		get { return _id; }
		set { _id = value; }
	}

	public string name {
		get { return _name; }
		set { _name = value; }
	}

	public string rank {
		get { return _rank; }
		set { _rank = value; }
	}

	public string consumeRank {
		get { return _consumeRank; }
		set { _consumeRank = value; }
	}

	public string zone {
		get { return _zone; }
		set { _zone = value; }
	}

	public string memberId {
		get { return _memberId; }
		set { _memberId = value; }
	}

	public Material photoMaterial {
		get { return _photoMaterial; }
		set { _photoMaterial = value; }
	}

	public bool auto {
		get { return _auto; }
		set { _auto = value; }
	}

	public string ver {
		get { return _ver; }
		set { _ver = value; }
	}

	public bool inGame {
		get { return _inGame; }
		set { _inGame = value; }
	}
    
    public string CustomBG {
        get {
            if(string.IsNullOrEmpty(m_customfxbg)) {
                return string.Empty;
            }
            return m_customfxbg;
        }
        set {
            m_customfxbg = value;
        }
    }

	public string CustomText {
		get {
			return m_customfxtext;
		}
		set {
			m_customfxtext = value;
		}
	}

	public string isHomeDarts {
		get { return _isHomeDarts; }
		set { _isHomeDarts = value; }
	}

	public string isSteelBoard {
		get { return _isSteelBoard; }
		set { _isSteelBoard = value; }
	}
}
