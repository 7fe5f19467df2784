// Stands in for the game's webcam relay (UDP 9050 and 9051 on ServerIpControl.WEBCAM_SERVER) and its voice message server (AUDIO_SERVER "/?id=").
using System.Net;
using System.Net.Sockets;
using System.Text;

public static partial class Server
{
	/// <summary>
	/// Before each frame a machine sends "port,&lt;own member_id&gt;,&lt;opponent member_id&gt;": the relay keeps the sender's
	/// endpoint under its own id, and passes each following packet of that sender on to the opponent's kept endpoint.
	/// </summary>
	static void Relay(int port)
	{
		var udp = new UdpClient(new IPEndPoint(IPAddress.Loopback, port));
		var kept = new Dictionary<string, IPEndPoint>();
		var opponent = new Dictionary<IPEndPoint, string>();
		while (true)
		{
			var from = new IPEndPoint(IPAddress.Any, 0);
			byte[] b;
			try { b = udp.Receive(ref from); }
			catch (SocketException) { continue; }
			string[] line = b.Length > 0 && b[0] != 0xff ? Encoding.UTF8.GetString(b).Split(',') : new string[0];
			if (line.Length == 3 && line[0] == "port") { kept[line[1]] = from; opponent[from] = line[2]; }
			else if (opponent.TryGetValue(from, out string id) && kept.TryGetValue(id, out IPEndPoint to)) udp.Send(b, b.Length, to);
		}
	}

	static readonly Dictionary<string, byte[]> voices = new Dictionary<string, byte[]>();

	/// <summary>A recording posted (form file "data") for the member named by id is kept, and handed to that member's next GET, then dropped; with nothing kept the body is empty.</summary>
	static Reply Voice(Req q)
	{
		if (q.F.ContainsKey("data")) voices[q["id"]] = Convert.FromBase64String(q["data"]);
		else if (voices.Remove(q["id"], out byte[] kept)) return new Reply(200, "application/octet-stream", kept);
		return Text("");
	}
}
