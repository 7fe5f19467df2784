/*
 * Page showing a fixed about text, set on start; its buttons open this page or return to the menu
 * with a fade-out.
 */
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

public class PageAboutUS : PageBase
{
	public static PageAboutUS instance;
	public Text aboutsUS;
	protected override void OnAwake()
	{
		PageAboutUS.instance = this;
	}
	protected override void OnStart()
	{
		this.aboutsUS.text = "01.61\nRentevel Technology Co.,Ltd";
	}
	private void Update()
	{
	}
	public void BtnGoSetting()
	{
		UIManager.UI_MANAGER.ChangePage(UIManager.UI_MANAGER.MENU);
		UIManager.UI_MANAGER.pageChange.GetComponent<PageChange>().FadeOut();
	}
	public void OpenPageAboutUS()
	{
		UIManager.UI_MANAGER.ChangePage(UIManager.UI_MANAGER.ABOUTUS);
	}
}
