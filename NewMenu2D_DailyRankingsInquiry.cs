/*
 * Daily rankings inquiry panel. Init stores today's date and the navigation overrides only log.
 * BackToSetting returns the menu to the Setting state and hides the panel, and
 * DailyRankingsInquiry logs the stored date.
 */
using UnityEngine;

public class NewMenu2D_DailyRankingsInquiry : NewMenu2D_Base {

	public GameObject m_settingobj;

	public GameObject m_DailyRankingsInquiryObj;

	private int year , month , day;

	protected override void Init ()
	{
		System.DateTime mDT = System.DateTime.Now;
		year = mDT.Year;
		month = mDT.Month;
		day = mDT.Day;
	}

	public override void Up ()
	{
		print ("Up");
	}

	public override void Down ()
	{
		print ("Down");
	}

	public override void Next (bool p_isTouch)
	{
		print ("Next");
	}

	public override void Back ()
	{
		print ("Back");
	}


	public override void OK ()
	{
		print ("Ok");
	}

	public void BackToSetting()
	{
		NewMenu2D.instance.curState = NewMenu2D.MainItemState.Setting;
		NewMenu2D.instance.UpdatePointTarget ();
		NewMenu2D.instance.Setting.Key ();

		m_DailyRankingsInquiryObj.SetActive(false);
	}


	public void DailyRankingsInquiry()
	{
		// Zero-pads the date fields: year 7, month 3, day 5 logs as 0007-03-05.
		Debug.Log("查詢成績 時間 : " + string.Format ("{0:D4}-{1:D2}-{2:D2}" , year , month , day ) );

	}

}
