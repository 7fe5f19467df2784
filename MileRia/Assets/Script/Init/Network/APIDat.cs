/*
 * Per-call record shared by APICore, its async callbacks and callers polling Request. It holds
 * inputs, progress state, timing and the result string that signals completion.
 */
using System.Net;
using MileRia.Assets.Script.Init.Common;



namespace MileRia.Assets.Script.Init.Network
{
	public class APIDat
	{
		public int id;
		
		public string url = string.Empty;
		public string data = string.Empty;
		public string method = "POST";
		public float timeout = 8.0f;
		public int matchTimes = 1;
		
		public int state;
		public int is_java = 0;
		public string result;
		public double timeStart;
		public double timeEnd;
		public int retry;
		public HttpWebRequest request;
		
		/// <summary>
		/// Alias of data: for image downloads the same string is both the request data and the
		/// target file path.
		/// </summary>
		public string save_file
		{
			get{return data;}
			set{data = value;}
		}
		
		/// <summary>
		/// A null result with state 10 and retries left becomes state 99 for CheckRequest to
		/// restart; otherwise result becomes empty so pollers see the call finished. State 11 with
		/// no Connection value is first treated as 10.
		/// </summary>
		public void Complete()
		{
			if(request != null && request.Connection == null && state == 11)
			{state = 10;} // 已 Abort
			if(result==null)
			{
				if(state == 10 && retry > 0)
				{
					state = 99;
				}
				else
				{
					result = string.Empty;
				}
			}
			
			if(timeEnd < 0.001)
			{
				timeEnd = MileRia.Assets.Script.Init.Common.Timer.GetStampSeconds();
			}
		}
	}
}
