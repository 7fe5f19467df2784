/*
 * Runs HTTP API calls through HttpWebRequest's async Begin/End callbacks, and callers poll for the
 * answer by calling Request again with an equal APIDat. Requests are kept in a 1000-slot ring.
 * Request scans that ring to match repeat calls, and at most every 0.1 s it sweeps the ring to
 * abort timed-out calls or restart ones marked for retry. Every finished call goes through
 * Complete, which settles the APIDat, scores the host through CheckHost and reads the echo reply.
 * APIHost builds relative URLs against whichever APIEntry host has the lower average time.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using UnityEngine;
using System.Security.Cryptography.X509Certificates;
using MileRia.Assets.Script.Init.Common;

namespace MileRia.Assets.Script.Init.Network
{
	public class APICore
	{
		/// <summary>
		/// Next slot PutDat writes; it wraps to 0 after 999, so the 1001st stored request
		/// overwrites the first.
		/// </summary>
		private int curDat = 0;
		/// <summary>
		/// Stored requests indexed by slot; the slot index becomes the APIDat's id, and entries
		/// stay until overwritten.
		/// </summary>
		private APIDat[] datArray = new APIDat[1000];

		public APICore()
		{
		}

		//-------------------------------------

		public string Request(APIDat dat)
		{
			// The timeout and retry sweep is started only from here, so it runs only while Request
			// keeps being called, and no more often than every 0.1 s.
			if(MileRia.Assets.Script.Init.Common.Timer.GetStampSeconds()-lastCheckRequest > 0.1) // seconds
			{
				CheckRequest();
				lastCheckRequest = MileRia.Assets.Script.Init.Common.Timer.GetStampSeconds();
			}
			
			if(dat == null)
			{
				return null;
			}
			
			// MatchDat swaps dat for the stored entry with the same url, data and timeout, so a
			// poll with a fresh but equal APIDat reads the original's result. Example: with
			// matchTimes 1, polls return null until the response arrives, the next poll returns
			// the result and drops matchTimes to 0, and a later identical call is sent anew.
			if(MatchDat(ref dat))
			{
				if(dat.result != null) // Complete
				{
					dat.matchTimes--;
				}
				return dat.result;
			}

			// A new request is stored and started, and null is returned; the caller must call
			// Request again to pick up the result.
			PutDat(dat);
			
			RequestAsync(dat);
			return null;
		}
		
		//-------------------------------------
		
		private double lastCheckRequest = 0;
		
		private string myIP;
		public string MyIP(){return myIP;}
		/// <summary>
		/// Starts at -999 so the first CheckHost call starts an echo test.
		/// </summary>
		private double lastEchoTest = -999;
		
		//-------------------------------------

		private void RequestAsync(APIDat dat, int host_test = 0) // 0: auto, 1: net, 2: cn
		{
			// State values used here: 10 starting, 11 begun, 12 body sent, 13 reading the
			// response, 99 waiting for retry (set in APIDat), and the HTTP status code once
			// answered.
			dat.state = 10;

			try
			{
				string url = string.Empty;
				// Absolute URLs are used as given; anything else is appended to the base from
				// APIHost, where host_test can force one entry.
				if(dat.url.StartsWith("http"))
				{
					url = dat.url;
				}
				else
				{
					url = APIHost(dat.is_java, host_test) + dat.url;
				}
				
				// For GET the data string is appended raw as the query, so it must already be
				// URL-encoded; POST sends it as the form body in RequestCallback.
				if(dat.method == "GET")
				{
					url += "?" + dat.data;
				}
				dat.request = (HttpWebRequest)WebRequest.Create(url);
				dat.request.Method = dat.method;
				dat.timeStart = MileRia.Assets.Script.Init.Common.Timer.GetStampSeconds();
				// Records the IP each host name resolves to in the matching APIEntry when the
				// connection opens.
				dat.request.ServicePoint.BindIPEndPointDelegate = new BindIPEndPoint(BindIPEndPointCallback);
				// This is a process-wide static setting, so it governs certificate checks for
				// every HttpWebRequest, not only this one.
				System.Net.ServicePointManager.ServerCertificateValidationCallback = new System.Net.Security.RemoteCertificateValidationCallback(AcceptAllCertifications);
				
				if(dat.method == "GET")
				{
					dat.request.BeginGetResponse(ResponseCallback, dat);
					Debug.Log("# API " + dat.id + " --> " + dat.request.RequestUri.GetLeftPart(UriPartial.Path));
				}
				else // POST
				{
					dat.request.ContentType = "application/x-www-form-urlencoded";
					dat.request.BeginGetRequestStream(RequestCallback, dat);
				}
			}
			catch(Exception ex)
			{
				// A failure to create or begin the request is swallowed: state still becomes 11,
				// no callback runs and Complete is not called from here.
				ex.ToString();
			}
			
			dat.state = 11;
		}
		
		/// <summary>
		/// Second POST step: writes data as UTF-8 into the request stream, then starts reading the
		/// response. Any failure completes the call, keeping the HTTP status as state when the
		/// server sent one.
		/// </summary>
		private void RequestCallback(IAsyncResult asyncResult)
		{
			APIDat dat = (APIDat)asyncResult.AsyncState;
			try
			{
				byte[] postBytes = Encoding.UTF8.GetBytes(dat.data);
				Stream requestStream = dat.request.EndGetRequestStream(asyncResult);
				dat.state = 11;
				requestStream.Write(postBytes, 0, postBytes.Length);
				requestStream.Close();

				Debug.Log("# API " + dat.id + " --> " + dat.request.RequestUri);
				dat.request.BeginGetResponse(ResponseCallback, dat);
				dat.state = 12;
			}
			catch (WebException webEx)
			{
				if(webEx.Response!=null)
				{
					dat.state = (int)((HttpWebResponse)webEx.Response).StatusCode;
				}

				Complete(dat);
			}
			catch (Exception ex)
			{
				ex.ToString();
				Complete(dat);
			}
		}
		
		/// <summary>
		/// Final step for every request: reads the response, stores result and status, and ends in
		/// Complete through finally even when reading fails.
		/// </summary>
		private void ResponseCallback(IAsyncResult asyncResult)
		{
			APIDat dat = (APIDat)asyncResult.AsyncState;
			try
			{
				dat.state = 13;

				using (HttpWebResponse response = (HttpWebResponse)dat.request.EndGetResponse(asyncResult))
				{
					Stream theStream = response.GetResponseStream();
					// Image responses go to disk instead of being read as text. The result is then
					// the file path taken from save_file, which is the same field as data.
					if(response.ContentType.StartsWith("image", StringComparison.OrdinalIgnoreCase))
					{
						byte[] readBuffer = new byte[4096];
						int bytesRead = 0;
						try
						{
							// Writes to a temporary name and renames it at the end, so save_file
							// appears only once it is fully written. If the move throws, for
							// example because save_file already exists, result stays null and
							// Complete chooses between a retry and an empty result.
							FileStream outfile = File.OpenWrite(dat.save_file + ".v-api.tmp");
							do
							{
								bytesRead = theStream.Read(readBuffer, 0, readBuffer.Length);
								outfile.Write(readBuffer, 0, bytesRead);
							}while(bytesRead > 0);
							outfile.Close();
							File.Move(dat.save_file + ".v-api.tmp", dat.save_file);
							
							dat.result = dat.save_file;
						}
						catch(Exception ex)
						{
							ex.ToString();
						}
					}
					else
					{
						using (StreamReader reader = new StreamReader(theStream, Encoding.UTF8))
						{
							dat.result = reader.ReadToEnd();
							Debug.Log("# API " + dat.id + " <-- " + dat.result);
						}
					}
					theStream.Close();
					// state now holds the HTTP status, which is 100 or more, so CheckRequest skips
					// this entry from now on.
					dat.state = (int)response.StatusCode;
					dat.timeEnd = MileRia.Assets.Script.Init.Common.Timer.GetStampSeconds();
				}
			}
			catch(WebException webEx)
			{
				// Non-success statuses arrive as WebException; keeping the code as state makes
				// CheckHost score the call as a failure.
				if(webEx.Response!=null)
				{
					dat.state = (int)((HttpWebResponse)webEx.Response).StatusCode;
				}
			}
			catch (Exception ex)
			{
				ex.ToString();
			}
			finally
			{
				Complete(dat);
			}
		}
		
		//-------------------------------------
		
		private bool MatchDat(ref APIDat dat)
		{
			// Linear scan of all 1000 slots. The first live entry with matchTimes above 0, a
			// timeout equal within 0.001 s and identical url and data wins.
			for(int i = 0; i < datArray.Length; i++)
			{
				if(datArray[i] == null)
				{
					continue;
				}
				
				if(datArray[i].matchTimes > 0)
				{
					if(Math.Abs(dat.timeout - datArray[i].timeout) < 0.001)
					{
						if(dat.url == datArray[i].url && dat.data == datArray[i].data)
						{
							dat = datArray[i];
							return true;
						}
					}
				}
			}
			return false;
		}
		
		/// <summary>
		/// Stores dat in the current slot, sets its id to that slot index, advances the cursor with
		/// wrap-around and returns the overwritten entry (null on the first lap).
		/// </summary>
		private APIDat PutDat(APIDat dat)
		{
			APIDat lostDat = datArray[curDat];
			datArray[curDat] = dat;
			dat.id = curDat;
			curDat++;
			if(curDat >= datArray.Length)
			{
				curDat = 0;
			}
			return lostDat;
		}
				
		/// <summary>
		/// Aborts timed-out stored requests and restarts those marked for retry; returns how many
		/// it aborted.
		/// </summary>
		private int CheckRequest()
		{
			int timeoutFix = 0;
			// At most two retries are restarted per sweep; further due entries wait for a later
			// sweep.
			int retryMax = 2;
			try
			{
				for(int i = 0; i < datArray.Length; i++)
				{
					if(datArray[i] == null)
					{
						continue;
					}
					
					// Skips entries already answered (state is an HTTP status of 100 or more),
					// settled (result set) or still inside timeStart + timeout. Example: timeStart
					// 100 and timeout 8 make an entry due from 108.
					if(datArray[i].state >= 100 || datArray[i].result != null
					   || MileRia.Assets.Script.Init.Common.Timer.GetStampSeconds() < datArray[i].timeStart + datArray[i].timeout)
					{
						continue;
					}
					
					// State 99 comes from APIDat.Complete when a call ended without a result and
					// retries remain.
					if(datArray[i].state == 99)
					{
						if(retryMax > 0 && MileRia.Assets.Script.Init.Common.Timer.GetStampSeconds() > datArray[i].timeStart + datArray[i].timeout)
						{
							Retry(datArray[i]);
							retryMax--;
						}
					}
					else
					{
						// Any other due entry is aborted; its pending callback then fails and runs
						// Complete, which sets result or marks the entry for retry. An exception
						// here ends the whole sweep through the catch below.
						datArray[i].request.Abort();
						timeoutFix++;
					}
				}
			}
			catch(Exception ex)
			{
				ex.ToString();
			}
			return timeoutFix;
		}

		/// <summary>
		/// Rebuilds the request from dat with automatic host choice, restarts its timer, starts it,
		/// and only then aborts the previous request. Exceptions are not caught here and reach
		/// CheckRequest.
		/// </summary>
		private void Retry(APIDat dat)
		{
			Debug.Log("## retry ... id: " + dat.id + " t: " + dat.retry);

			HttpWebRequest oldReq = dat.request;
			// Each restart uses up one retry, so APIDat.Complete stops marking the call for retry
			// once retry reaches 0.
			dat.retry--;
			dat.state = 10;
			string url = dat.url.StartsWith("http") ? dat.url : APIHost(dat.is_java,0) + dat.url;
			if(dat.method == "GET") {url += "?" + dat.data;}
			dat.request = (HttpWebRequest)WebRequest.Create(url);
			dat.request.Method = dat.method;
			if(dat.method != "GET") {dat.request.ContentType = "application/x-www-form-urlencoded";}
			dat.timeStart = MileRia.Assets.Script.Init.Common.Timer.GetStampSeconds();
			if(dat.method == "GET") {dat.request.BeginGetResponse(ResponseCallback, dat);}
			else {dat.request.BeginGetRequestStream(RequestCallback, dat);}
			oldReq.Abort();
			oldReq = null;
		}
		

		/// <summary>
		/// Shared end point of every call, stored or echo: settles the APIDat, lets CheckHost score
		/// the host and, for the echo with id -1, extracts the value MyIP returns.
		/// </summary>
		private void Complete(APIDat dat)
		{
			dat.Complete();

			// server status 
			CheckHost(dat);
			
			// My IP
			if(dat.id == -1 && string.IsNullOrEmpty(dat.result) == false)
			{
				int idx1 = 0;
				int idx2 = 0;
				idx1 = dat.result.IndexOf("cip");
				idx2 = dat.result.IndexOf(",", idx1);
				if(idx2 > idx1 && idx1 > 0)
				{
					string ip = dat.result.Substring(idx1 + 3, idx2 - idx1 - 3);
					ip = ip.Replace(" ", string.Empty).
							Replace(":", string.Empty).
							Replace("\"", string.Empty);
					
					if(ip.Length >= 7)
					{
						myIP = ip;
					}
				}
			}
		}

		//---

		private string APIHost(int is_java, int host_test=0)
		{
			// When the DARTS_SERVER environment variable is set, it overrides everything else:
			// plain http, that server, and a path chosen by is_java.
			string server = Environment.GetEnvironmentVariable("DARTS_SERVER");
			if(server != null){return "http://" + server + (is_java == 1 ? "/CalsaTroAPIs" : "/MemberAPI");}
			string prefix = "http://";
			string postfix = ":8000/MemberAPI";
			// Only the https branch asks Host for the bare host name; otherwise Host may return
			// the IP last recorded for that entry.
			bool httpsByNetHost = false;
			if(is_java == 1)
			{
				postfix = ":8080/CalsaTroAPIs";
			}
			else if(enableHttps)
			{
				prefix = "https://";
				postfix = ":8043/MemberAPI";
				httpsByNetHost = true;
			}
			
			string host = string.Empty;
			if(host_test == 1)
			{
				host = calsatro_net.Host(true);
			}
			else if(host_test == 2)
			{
				host = calsatro_cn.Host(true);
			}
			else if(calsatro_net.Time(-1) <= calsatro_cn.Time(-1))
			{
				host = calsatro_net.Host(httpsByNetHost);
			}
			else
			{
				host = calsatro_cn.Host(httpsByNetHost);
			}
			postfix = prefix + host + postfix;
			return postfix;
		}

		/// <summary>
		/// The two candidate hosts. calsatro_net is created first, so it starts with a slightly
		/// lower average (see APIEntry) and is chosen until measurements differ.
		/// </summary>
		private APIEntry calsatro_net = new APIEntry("api.mainhost.example");
		private APIEntry calsatro_cn = new APIEntry("api.backuphost.example");
		private bool enableHttps = true;

		/// <summary>
		/// Runs when a connection opens: stores the remote IP, port stripped by SetIP, in the entry
		/// whose host name appears in the service point address. Returning null leaves the choice
		/// of local endpoint to the framework.
		/// </summary>
		public IPEndPoint BindIPEndPointCallback(ServicePoint servicePoint, IPEndPoint remoteEndPoint, int retryCount)
		{
			string host = servicePoint.Address.ToString();
			string ip = remoteEndPoint.ToString();
			if(calsatro_net.Match(host, null))
			{
				calsatro_net.SetIP(ip);
			}
			else if(calsatro_cn.Match(host, null))
			{
				calsatro_cn.SetIP(ip);
			}
			
			return null;
		}
		
		/// <summary>
		/// Decides whether to start an echo round, then turns this call's duration into a score for
		/// the host it went to.
		/// </summary>
		public void CheckHost(APIDat dat)
		{
			bool echoTest = lastEchoTest < 0.001;
			// An average above MAX_TIME drops the entry's cached IP and forces an echo test.
			if(calsatro_net.Time(-1) > calsatro_net.MAX_TIME())
			{
				calsatro_net.SetIP(null);
				echoTest = true;
			}
			
			if(calsatro_cn.Time(-1) > calsatro_cn.MAX_TIME())
			{
				calsatro_cn.SetIP(null);
				echoTest = true;
			}
			
			// Rate limit: no echo test within 10 s of the last one, and one is forced once 600 s
			// have passed.
			if(MileRia.Assets.Script.Init.Common.Timer.GetStampSeconds() < lastEchoTest + 10) // 10秒內只測一次
			{
				echoTest = false;
			}
			else if(MileRia.Assets.Script.Init.Common.Timer.GetStampSeconds() > lastEchoTest + 600) // 1０分鐘內一定測一次
			{
				echoTest = true;
			}

			if(echoTest)
			{
				// lastEchoTest is set before EchoTest, so the echo replies' own CheckHost calls
				// fall inside the 10 s window and do not start another round.
				lastEchoTest = MileRia.Assets.Script.Init.Common.Timer.GetStampSeconds();
				EchoTest();
			}
			
			if(dat == null || dat.request == null || dat.request.RequestUri == null)
			{
				return;
			}
			
			string uri = dat.request.RequestUri.ToString();
			// Failures and implausible durations score 10, and successes are capped at 9, so a
			// slow success still ranks ahead of any failure. Example: a 200 after 12 s becomes 10,
			// then 9; a 404 after 0.3 s becomes 10.
			float measuredTime = (float)(dat.timeEnd - dat.timeStart);
			// exception
			if(measuredTime < 0 || measuredTime > 10 || dat.state != 200)
			{
				measuredTime = 10f;
			}
			
			// normal
			if(dat.state == 200 && measuredTime > 9f)
			{
				measuredTime = 9f;
			}
			
			// Passing the URI as both arguments also finds the entry when the URI holds its cached
			// IP instead of its name.
			if(calsatro_net.Match(uri, uri))
			{
				calsatro_net.Time(measuredTime);
			}
			else if(calsatro_cn.Match(uri, uri))
			{
				calsatro_cn.Time(measuredTime);
			}
		}
		
		/// <summary>
		/// Sends a GET for /echo.php to each host by name (host_test 1 and 2) without storing it in
		/// datArray. CheckRequest therefore never matches, times out or retries these calls, and
		/// ids -1 and -2 mark them for Complete.
		/// </summary>
		public void EchoTest()
		{
			APIDat dat1 = new APIDat();
			dat1.url = "/echo.php";
			dat1.method = "GET";
			dat1.id = -1;
			RequestAsync(dat1, 1);
			
			APIDat dat2 = new APIDat();
			dat2.url = "/echo.php";
			dat2.method = "GET";
			dat2.id = -2;
			RequestAsync(dat2, 2);
		}
		
		/// <summary>
		/// Turns a 128-character hex string into its 64 bytes and decodes them with the platform
		/// default encoding; other lengths are returned unchanged. Example: the pair "41" gives
		/// byte 0x41. A non-hex pair makes Convert.ToByte throw.
		/// </summary>
		public static string ToPhpToken(string tokenJava) // java=128, php=64
		{
			if(tokenJava.Length == 128)
			{
				string tokenPhp = string.Empty;
				string tempByte = string.Empty;
				byte[] tempToken = new byte[64];

				for(int i = 0; i < 128; i += 2)
				{
					tempByte = tokenJava.Substring(i,2);
					tempToken[i/2] = Convert.ToByte(tempByte,16);
				}
				
				tokenPhp = System.Text.Encoding.Default.GetString(tempToken);
				return tokenPhp;
			}
			
			return tokenJava;
		}
		
		/// <summary>
		/// Inverse for 64-character input: ASCII bytes as uppercase hex without separators, so "A"
		/// becomes "41", giving 128 characters. Round-trips with ToPhpToken when every character is
		/// ASCII.
		/// </summary>
		public static string ToJavaToken(string tokenPhp) // java=128, php=64
		{
			if(tokenPhp.Length == 64)
			{
				string tokenJava = BitConverter.ToString(System.Text.Encoding.ASCII.GetBytes(tokenPhp));
				tokenJava = tokenJava.Replace("-", string.Empty);
				return tokenJava;
			}
			return tokenPhp;
		}

		/// <summary>
		/// Installed globally in RequestAsync; accepts a server certificate only when one is
		/// present and the platform reported no policy errors.
		/// </summary>
		public static bool AcceptAllCertifications(object sender, X509Certificate certification, System.Security.Cryptography.X509Certificates.X509Chain chain, System.Net.Security.SslPolicyErrors sslPolicyErrors)
		{
			if( certification == null)
			{
				return false;
			}
			
			if(sslPolicyErrors == System.Net.Security.SslPolicyErrors.None)
			{
				return true;
			}
			
			return false;
		}
	}
}
