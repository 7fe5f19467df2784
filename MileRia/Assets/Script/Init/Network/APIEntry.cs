/*
 * Tracks one API host: its name, the last IP it resolved to, and a ring of its last four scores,
 * whose average APICore uses to pick hosts.
 */
using System;



namespace MileRia.Assets.Script.Init.Network
{
	public class APIEntry
	{
		private string host = string.Empty;
		private string ip = null;
		private float[] time = {0.000001f, 1f, 1f, 1f};
		private int tIndex = 0;
		/// <summary>
		/// Shared by all instances and raised by 0.00001 per construction, so the first-built entry
		/// averages lowest. Example: 1.0 versus 1.00001 gives averages 1.0 and 1.0000025.
		/// </summary>
		private static float s_time = 1f;
		
		public APIEntry(string host)
		{
			if(host != null)
			{
				this.host = host;
			}
			else
			{
				this.host = "api.mainhost.example";
			}
			
			time[0] = s_time;
			s_time += 0.00001f;
			
			for(int i = 1; i < time.Length; i++)
			{
				time[i] = 1f;
			}
		}
		
		/// <summary>
		/// A positive t, capped at 10, overwrites the oldest of four slots; t of 0 or less only
		/// reads. Returns the mean of all four.
		/// </summary>
		public float Time(float t = -1f)
		{
			if(t > 0f)
			{
				if(t > 10f){t = 10f;}
				time[tIndex] = t;
				tIndex++;
				tIndex %= time.Length;
			}
			
			return (time[0] + time[1] + time[2] + time[3])/time.Length;
		}
		
		public float MAX_TIME()
		{
			return 35f;
		}

		public string Host(bool host_only = false)
		{
			if(ip != null && host_only == false){return ip;}
			return host;
		}

		public string GetIP()
		{
			if(ip == null){return string.Empty;}
			return ip;
		}
		
		public void SetIP(string ip)
		{
			if(ip != null)
			{
				int idx = ip.IndexOf(":");
				if (idx >= 0)
				{
					ip = ip.Substring(0, idx);
				}
			}
			else
			{
				// Clearing the IP also caps every score at 8, so an entry full of 10s averages 8.
				for(int i = 0; i < time.Length; i++)
				{
					if(time[i] > 8f)
					{
						time[i] = 8f;
					}
				}
			}
			
			this.ip = ip;
		}
		
		public bool Match(string url, string ip=null)
		{
			// IndexOf must exceed 0, so the host must appear after the first character.
			bool check = url.IndexOf(host) > 0;
			if(ip != null && this.ip != null)
			{
				check = check || ip.IndexOf(this.ip) > 0;
			}
			return check;
		}
	}
}
