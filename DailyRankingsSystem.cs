/*
 * Key-driven test bench for the ranking data. D and F compute the current week's and month's start
 * and end dates as yyyy-MM-dd strings, A adds a random Sniper score for a fixed user and country,
 * and S prints today's Sniper board.
 */
using UnityEngine;
using System;

public class DailyRankingsSystem : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {

        if (Input.GetKeyUp(KeyCode.D))		//	週
		{

			DateTime dt = DateTime.Now;


			// The "d" format yields the day's number with Sunday as 0. For a Wednesday (3) this
			// adds -2 days, which lands on Monday.
			DateTime weekStart = dt.AddDays(1 - Convert.ToInt32(dt.DayOfWeek.ToString("d")));  //星期天为 0 星期一为1 .... 周六为6

			DateTime weekEnd = weekStart.AddDays(6);

			string startDate = string.Format("{0:D4}-{1:D2}-{2:D2}", weekStart.Year, weekStart.Month, weekStart.Day); // 2015-08-10

			string endDate = string.Format("{0:D4}-{1:D2}-{2:D2}", weekEnd.Year, weekEnd.Month, weekEnd.Day); // 2015-08-16


		}

		if (Input.GetKeyUp (KeyCode.F)) {		//	月

			DateTime dt = DateTime.Now;

			DateTime monthStart = dt.AddDays(1 -dt.Day);  //本月的第一天

			// The first day plus one month minus one day gives the month's last day. For example,
			// Feb 1 goes to Mar 1 and then to Feb 28, or Feb 29 in a leap year.
			DateTime monthEnd = monthStart.AddMonths(1).AddDays(-1);	//本月的最后一天= 本月的第一天+1个月-1天

			string startDate = string.Format("{0:D4}-{1:D2}-{2:D2}", monthStart.Year, monthStart.Month, monthStart.Day); // 第一天 2015-08-01

			string endDate = string.Format("{0:D4}-{1:D2}-{2:D2}", monthEnd.Year, monthEnd.Month, monthEnd.Day); // 最后一天 2015-08-31
		}

		if (Input.GetKeyUp (KeyCode.A)) {

			// Unity's integer Random.Range excludes its upper bound, so the score falls between 1
			// and 99.
			int t_score = UnityEngine.Random.Range (1, 100);		//	上傳數值

			DateTime dt = DateTime.Now;

			string t_time = string.Format ("{0:D4}-{1:D2}-{2:D2}", dt.Year, dt.Month, dt.Day);

			DailyRankingsData m_rankingsData = new DailyRankingsData ();
			m_rankingsData.AddData(DailyRankingsType.Sniper, "111", "TW", t_score);
		}


		if (Input.GetKeyUp(KeyCode.S))		//	搜尋
		{
			DateTime dt = DateTime.Now;

			string t_time = string.Format("{0:D4}-{1:D2}-{2:D2}", dt.Year, dt.Month, dt.Day);

			DailyRankingsData m_rankingsData = new DailyRankingsData (t_time);

			for (int ii = 0; ii < m_rankingsData.dailyRankingsAllData.Sniper_Rankings.Count; ++ii) {
                print ("Name : " + m_rankingsData.dailyRankingsAllData.Sniper_Rankings[ii].userName + " , Country : " + m_rankingsData.dailyRankingsAllData.Sniper_Rankings[ii].Country +" , Score : " + m_rankingsData.dailyRankingsAllData.Sniper_Rankings[ii].score);
			}

		}
	}
}
