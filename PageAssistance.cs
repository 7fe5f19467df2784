/*
 * Help page with four main categories, each owning one dropdown of localized topics. The active
 * category is stored as an enum whose values start at 1 for Login, and subtracting Login turns it
 * into the dropdown index, so category and dropdown stay in step. Opening the page shows the Login
 * dropdown, fades in the menu and description panel, and highlights the active category label.
 * Switching categories resets the new dropdown to its first entry.
 */
using I2.Loc;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PageAssistance : PageBase
{
	public enum MainCategory
	{
		HelpCenter,
		Login,
		GameSelet,
		Online,
		Setting
	}
	public GameObject descrtionText;
	public Text title_Text;
	public static PageAssistance instance;
	public GameObject categoriesMenu;
	public Dropdown[] dropDown = new Dropdown[4];
	public Text[] mainCategoryText = new Text[4];
	public GameObject SubcategoryObj;
	private int[] SubcategoryLenth;
	private PageAssistance.MainCategory mainCategory = PageAssistance.MainCategory.Login;
	private string[] language = new string[]
	{
		"zh-tw",
		"zh-cn",
		"ja-jp",
		"en-us",
		"fr-fr",
		"ru-ru",
		"es-es",
		"ko-kr"
	};
	/// <summary>
	/// One key row per dropdown, in Login, GameSelet, Online, Setting order; entry 0 is the select
	/// prompt, which is also shown as the dropdown's label.
	/// </summary>
	private string[][] subcategoryString = new string[][]
	{
		new string[]
		{
			"Assistance_login_Select",
			"Assistance_login_Registration",
			"Assistance_login_MultiPlayer",
			"Assistance_login_SwitchPlayer",
			"Assistance_login_AccountInfo",
			"Assistance_login_ChangeProfile",
			"Assistance_login_Logout"
		},
		new string[]
		{
			"Assistance_game_Select",
			"Assistance_game_GameDescription",
			"Assistance_game_GameType",
			"Assistance_game_GamePlayers",
			"Assistance_game_ExitCurrentGame",
			"Assistance_game_PreviousGameScore"
		},
		new string[]
		{
			"Assistance_online_Select",
			"Assistance_online_HowToConnect",
			"Assistance_online_InvitePlayer",
			"Assistance_online_ChangePage",
			"Assistance_online_GameSelect",
			"Assistance_online_Option01",
			"Assistance_online_Share",
			"Assistance_online_ReturnDarts"
		},
		new string[]
		{
			"Assistance_setting_Select",
			"Assistance_setting_Volume",
			"Assistance_setting_Language",
			"Assistance_setting_Bull",
			"Assistance_setting_SwitchPlayer",
			"Assistance_setting_LightSwitch"
		}
	};
	protected override void OnAwake()
	{
		PageAssistance.instance = this;
		// Entry i+1 holds the topic count of category i, giving 0, 7, 6, 8, 6.
		this.SubcategoryLenth = new int[this.subcategoryString.Length + 1];
		this.SubcategoryLenth[0] = 0;
		for (int i = 0; i < this.subcategoryString.Length; i++)
		{
			this.SubcategoryLenth[i + 1] = this.subcategoryString[i].Length;
		}
	}
	protected override void OnStart()
	{
		this.CloseAllDescrtionText();
		this.MenuSwitch(false);
		this.SetDropDonwText();
		this.CloseAllDropDown();
	}
	private void Update()
	{
	}
	public void CloseAllDropDown()
	{
		for (int i = 0; i < 4; i++)
		{
			this.dropDown[i].gameObject.SetActive(false);
		}
	}
	private void OpenCurrentDropDown()
	{
		for (int i = 0; i < 4; i++)
		{
			// The enum minus Login maps Login to Setting onto 0 to 3, for example Online (3) minus
			// Login (1) selects dropDown[2].
			if (i == (int)(this.mainCategory - PageAssistance.MainCategory.Login))
			{
				this.dropDown[i].gameObject.SetActive(true);
			}
			else
			{
				this.dropDown[i].gameObject.SetActive(false);
			}
		}
	}
	public void BtnGoSetting()
	{
		this.CloseAllDescrtionText();
		// The description, dropdowns and menu are hidden before leaving, so the next
		// OpenAssistance starts from a closed state.
		this.CloseAllDropDown();
		this.MenuSwitch(false);
		UIManager.UI_MANAGER.ChangePage(UIManager.UI_MANAGER.MENU);
		UIManager.UI_MANAGER.pageChange.GetComponent<PageChange>().FadeOut();
	}
	private void ChangeDescrtion()
	{
	}
	private string GetLanguage()
	{
		string text = this.language[UIManager.UI_MANAGER.SETTING.nowLanguage];
		MonoBehaviour.print(text);
		return text;
	}
	public void OpenAssistance()
	{
		UIManager.UI_MANAGER.ChangePage(UIManager.UI_MANAGER.Assistance);
		this.mainCategory = PageAssistance.MainCategory.Login;
		this.OpenCurrentDropDown();
		base.StartCoroutine(this.IEFadeIn(this.dropDown[(int)(this.mainCategory - PageAssistance.MainCategory.Login)].gameObject));
		this.ChangeDescrtion();
		base.StartCoroutine(this.IEFadeIn(this.descrtionText.transform.parent.parent.gameObject));
		this.MenuSwitch(true);
		this.ChangeMainCategoryTextColor();
	}
	public void MenuSwitch(bool p_isOpen)
	{
		this.categoriesMenu.SetActive(p_isOpen);
		if (p_isOpen)
		{
			base.StartCoroutine(this.IEFadeIn(this.categoriesMenu));
		}
	}
	private IEnumerator IEFadeIn(GameObject p_obj)
	{
		// The object must carry a CanvasGroup; alpha climbs by each frame's deltaTime, one step
		// per frame, for about one second.
		CanvasGroup canvasGroup = p_obj.GetComponent<CanvasGroup>();
		float currentTime = 0f;

		while (currentTime < 1f)
		{
			canvasGroup.alpha = currentTime;
			currentTime += Time.deltaTime;
			yield return null;
		}
		yield break;
	}
	private string arrayToSubcategoryString(int p_mainCategoryCount, int p_SubcategoryNumber)
	{
		string result = string.Empty;
		result = this.subcategoryString[p_mainCategoryCount][p_SubcategoryNumber];
		return result;
	}
	public void CloseAllDescrtionText()
	{
		this.descrtionText.transform.parent.parent.gameObject.SetActive(false);
	}
	public void OnMainCategory(int p_number)
	{
		// p_number is compared with the enum value itself, not with the 0-based dropdown index;
		// reselecting the current category leaves its dropdown selection untouched.
		if (p_number == (int)this.mainCategory)
		{
			return;
		}
		this.mainCategory = (PageAssistance.MainCategory)p_number;
		this.ChangeMainCategoryTextColor();
		// The new category's dropdown goes back to its prompt entry before it is shown.
		this.dropDown[(int)(this.mainCategory - PageAssistance.MainCategory.Login)].value = 0;
		this.OpenCurrentDropDown();
		this.ChangeDescrtion();
	}
	private void ChangeMainCategoryTextColor()
	{
		for (int i = 0; i < this.mainCategoryText.Length; i++)
		{
			if (i == (int)(this.mainCategory - PageAssistance.MainCategory.Login))
			{
				// The active category label is cyan and the rest are light grey.
				this.mainCategoryText[i].color = new Color32(0, 249, 255, 255);
			}
			else
			{
				this.mainCategoryText[i].color = new Color32(220, 220, 220, 255);
			}
		}
	}
	public void OnDropDownChange()
	{
		// A value at or past the key count, for example 7 for Login's seven keys, is stepped back
		// by one, so the selection stays on a topic that has a key.
		if (this.dropDown[(int)this.mainCategory - 1].value + 1 >= this.subcategoryString[(int)this.mainCategory - 1].Length + 1)
		{
			this.dropDown[(int)this.mainCategory - 1].value--;
		}
		this.ChangeDescrtion();
	}
	private void SetDropDonwText()
	{
		for (int i = 0; i < 4; i++)
		{
			this.dropDown[i].transform.Find("Label").GetComponent<Text>().text = ScriptLocalization.Get(this.arrayToSubcategoryString(i, 0));
			for (int j = 0; j < this.subcategoryString[i].Length; j++)
			{
				// Each dropdown needs at least as many options as its key row, or this indexing
				// fails.
				this.dropDown[i].options[j].text = ScriptLocalization.Get(this.arrayToSubcategoryString(i, j));
			}
		}
	}
}
