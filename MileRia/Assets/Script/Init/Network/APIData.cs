/*
 * Standalone request record with numeric state codes, a process-wide id counter and a Stop method
 * that aborts an in-flight request.
 */
using System;
using System.Net;



namespace MileRia.Assets.Script.Init.Network
{
	class APIData
	{
		public enum Type
		{
			JSON_TEXT = 0,
			DOWNLOAD_FILE,
			UPLOAD_FILE,
		};
		
		//state
		public const int S_FAIL = -1;	//==fail
		public const int S_NULL = 0;	//==nothing
		public const int S_OK = 1;	//==any ok
		public const int S_WAIT_RECV = 20;	//==wait recv
		public const int S_ERR_SEND_WEB = 30;
		public const int S_ERR_SEND_UNKNOWN = 31;
		public const int S_ERR_RECV_WEB = 32;
		public const int S_ERR_RECV_UNKNOWN = 33;
		public const int S_HTTP_OK = 200;	//==http recv ok
		//~state
		
		public int id;
		public int state;
		public Type type;
		/// <summary>
		/// volatile, so a write from one thread is seen by reads on others.
		/// </summary>
		public volatile int retry;	//==retry count
		public double timeStart;	//==time start
		public float timeUsed;
		public float timeout;	//==time out
		public HttpWebRequest request;	//==http request
		public string requestData = string.Empty;
		public string responseData;	//==response data
		
		/// <summary>
		/// Guards s_requestId so ids stay unique across threads; the first instance gets 1000, the
		/// next 1001.
		/// </summary>
		static object s_lock = new object();
		static int s_requestId = 1000;
		
		public APIData(Type t = Type.JSON_TEXT)
		{
			lock(s_lock)
			{
				id = s_requestId++;
			}
			
			state = S_NULL;
			type = t;
			retry = 0;
			timeStart = MileRia.Assets.Script.Init.Common.Timer.GetStampSeconds();
			timeUsed = 0.0f;
			timeout = 8.0f;
			request = null;
			requestData = string.Empty;
			responseData = null;
		}
		
		/// <summary>
		/// Aborts only while state is S_NULL or S_WAIT_RECV and a request exists, then marks
		/// S_FAIL. retry is cleared unless Abort throws, and that exception is swallowed.
		/// </summary>
		public void Stop()
		{
			try
			{
				if(state == S_NULL || state == S_WAIT_RECV)
				{
					if(request != null)
					{
						request.Abort();
						state = S_FAIL;
					}
				}
				retry = 0;
			}
			catch(Exception ex)
			{
				ex.ToString();
			}
		}
	}
}
