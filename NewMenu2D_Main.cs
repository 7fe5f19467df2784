/*
 * Drives the first column of the 2D main menu: a list of mode names built at start, with their
 * localized labels, detail texts and preview textures, and the navigation into each mode's
 * sub-menu. Init must run its steps in order, because the labels, previews and visible slots all
 * derive from items. Up, Down and Touch_ChangeSelect move currentItem and call Move, which points
 * NewMenu2D_Base_Point at the chosen sub-menu and fills the second column from it. Next then opens
 * that sub-menu through SetNext or shows a network message. While that message is up, MaskOn
 * blocks Up and Down, and the next Next reloads the menu scene.
 */
using I2.Loc;
using UnityEngine;
using UnityEngine.Events;

public class NewMenu2D_Main : NewMenu2D_Base
{
	/// <summary>
	/// Sub-menu whose ItemString fills the second column; ChangeNewMenu2D_Base_Point reassigns it
	/// on every Move.
	/// </summary>
	public NewMenu2D_Base NewMenu2D_Base_Point;

	[SerializeField]
	public string[] items;

	public GameObject Mask;

	/// <summary>
	/// First child of Mask, taken in Init; OnNetWorkMsgOPEN toggles its children 2 to 6.
	/// </summary>
	private GameObject NetWorkMsg;

	private bool MaskOn;

	protected override void Init()
	{
		this.SetItems();
		this.SetMultiLanguage(this.items);
		this.LoadPreviews();
		this.SetItemsActive();
		this.NetWorkMsg = this.Mask.transform.GetChild(0).gameObject;
	}

	private void SetItemsActive()
	{
		// The group has eight slots. Business builds produce eight names and fill every slot;
		// other builds produce seven and hide the last slot.
		for (int i = 0; i < 8; i++)
		{
			if (i < this.items.Length)
			{
				base.transform.Find("MainItem/Group").GetChild(i).gameObject.SetActive(true);
			}
			else
			{
				base.transform.Find("MainItem/Group").GetChild(i).gameObject.SetActive(false);
			}
		}
	}

	public int GetLoginIndex()
	{
		// Returns -1 when BtnLogin is absent, as in business builds; otherwise it returns 6, its
		// position in the non-business list.
		int result = -1;
		for (int i = 0; i < this.items.Length; i++)
		{
			if (this.items[i] == "BtnLogin")
			{
				result = i;
				break;
			}
		}
		return result;
	}

	private void SetItems()
	{
		System.Collections.Generic.List<string> list = new System.Collections.Generic.List<string>();
		list.Add("Online");
		// Business builds gain League and Setting, and non-business builds get BtnLogin instead.
		// List order becomes on-screen order and indexes every per-item array.
		if (Game.isBusiness)
		{
			list.Add("League");
		}
		list.Add("OpenMatch");
		list.Add("01Game");
		list.Add("Cricket");
		list.Add("FunZone");
		list.Add("Practice");
		if (Game.isBusiness)
		{
			list.Add("Setting");
		}
		if (!Game.isBusiness)
		{
			list.Add("BtnLogin");
		}
		this.items = new string[list.Count];
		this.items = list.ToArray();
	}

	private void SetMultiLanguage(string[] p_items)
	{
		this.ItemString = new string[p_items.Length];
		for (int i = 0; i < p_items.Length; i++)
		{
			// Keys are built from the item name, for example Menu2D_Cricket and
			// Menu2D_detail_Cricket. ItemString and previewsText share the indexing of items.
			this.ItemString[i] = ScriptLocalization.Get("Menu2D_" + this.items[i]);
		}
		this.previewsText = new string[this.items.Length];
		for (int j = 0; j < p_items.Length; j++)
		{
			this.previewsText[j] = ScriptLocalization.Get("Menu2D_detail_" + this.items[j]);
		}
	}

	private void LoadPreviews()
	{
		this.previews = new Texture[this.items.Length];
		for (int i = 0; i < this.items.Length; i++)
		{
			// The texture path ends in the item name. If the resource is missing, the as cast
			// leaves a null entry.
			this.previews[i] = (Resources.Load("Texture/NewMenu2D/Preview/" + this.items[i]) as Texture);
		}
	}

	public override void Up()
	{
		// Navigation is frozen while the network message or an advertisement is showing.
		if (this.MaskOn)
		{
			return;
		}
		if (AdvertisingSystem.isPlayAdvertising)
		{
			return;
		}
		this.currentItem--;
		if (this.currentItem < 0)
		{
			// Wraps to the last item; with eight items, moving up from 0 selects 7.
			this.currentItem = this.ItemString.Length - 1;
		}
		this.Move(this.currentItem);
		this.ChangePrice();
		NewMenu2D.instance.ChangePreviewImageAndText(this.previewsText[this.currentItem]);
	}

	public override void Down()
	{
		if (this.MaskOn)
		{
			return;
		}
		if (AdvertisingSystem.isPlayAdvertising)
		{
			return;
		}
		this.currentItem++;
		if (this.currentItem > this.ItemString.Length - 1)
		{
			this.currentItem = 0;
		}
		this.Move(this.currentItem);
		this.ChangePrice();
		NewMenu2D.instance.ChangePreviewImageAndText(this.previewsText[this.currentItem]);
	}

	public override void Back()
	{
		if (AdvertisingSystem.isPlayAdvertising)
		{
			return;
		}
		// Only non-business builds ask before exiting; in business builds Back does nothing.
		if (!GlobalData.IsBusiness)
		{
			PopupSystem.DisplayYesNoMessage(ScriptLocalization.Get("ExitGame_TxtExit"), new UnityAction(this.OnExit_Yes), new UnityAction(this.OnExit_No));
		}
	}

	private void OnExit_Yes()
	{
		Application.Quit();
	}

	private void OnExit_No()
	{
		PopupSystem.ClearPopup();
	}

	public override void Next(bool p_isTouch = false)
	{
		// Re-applies the current selection's panels before anything else, even when the mask
		// branch below returns early.
		this.Move(this.currentItem);
		// A Next while the network message is up dismisses it and reloads the whole menu scene
		// instead of opening an item.
		if (this.MaskOn)
		{
			this.NetWorkMsg.SetActive(false);
			this.MaskOn = false;
			Game.LoadLevel(SceneMenu.NewMenu2D);
			return;
		}
		if (AdvertisingSystem.isPlayAdvertising)
		{
			return;
		}
		// Cleared here; startOpenMatch on the open-match page sets it again when a match starts.
		Game.GAME_NAME = string.Empty;
		switch (this.items[this.currentItem])
		{
		case "Online":
			this.SetNext(NewMenu2D.MainItemState.OnlinePK, p_isTouch);
			break;
		case "League":
			// League, OpenMatch, FunZone and Practice open only when CheckOnline differs from 2.
			// Online, 01Game and Cricket open without that check.
			if (this.CheckOnline == 2)
			{
				this.OnNetWorkMsgOPEN();
			}
			else
			{
				this.SetNext(NewMenu2D.MainItemState.League, p_isTouch);
			}
			break;
		case "OpenMatch":
			if (this.CheckOnline == 2)
			{
				this.OnNetWorkMsgOPEN();
			}
			else
			{
				this.SetNext(NewMenu2D.MainItemState.Medley, p_isTouch);
			}
			break;
		case "01Game":
			this.SetNext(NewMenu2D.MainItemState.Game01, p_isTouch);
			break;
		case "Cricket":
			this.SetNext(NewMenu2D.MainItemState.Cricket, p_isTouch);
			break;
		case "FunZone":
			if (this.CheckOnline == 2)
			{
				this.OnNetWorkMsgOPEN();
			}
			else
			{
				this.SetNext(NewMenu2D.MainItemState.FunZone, p_isTouch);
			}
			break;
		case "Practice":
			if (this.CheckOnline == 2)
			{
				this.OnNetWorkMsgOPEN();
			}
			else
			{
				this.SetNext(NewMenu2D.MainItemState.Practice, p_isTouch);
			}
			break;
		case "Setting":
			// Setting and BtnLogin skip SetNext and its GoToNext and call the Setting sub-menu's
			// Next directly.
			NewMenu2D.instance.curState = NewMenu2D.MainItemState.Setting;
			NewMenu2D.instance.UpdatePointTarget();
			NewMenu2D.instance.Setting.Next(false);
			break;
		case "BtnLogin":
			NewMenu2D.instance.curState = NewMenu2D.MainItemState.Setting;
			NewMenu2D.instance.UpdatePointTarget();
			NewMenu2D.instance.Setting.Next(false);
			break;
		}
	}

	private void SetNext(NewMenu2D.MainItemState p_state, bool p_isTouch)
	{
		// curState is set and UpdatePointTarget called before point.ChangePrice. GoToNext then
		// moves from the first column to the second with the current index.
		NewMenu2D.instance.curState = p_state;
		NewMenu2D.instance.UpdatePointTarget();
		NewMenu2D.instance.point.ChangePrice();
		base.GoToNext(NewMenu2D_Base.ItemStatus.SecondItem, NewMenu2D_Base.ItemStatus.FirstItem, this.currentItem, true, p_isTouch);
	}

	public void Touch_ChangeSelect(int p_currentItem)
	{
		// Indexes past the end clamp to the last item. The touch then acts as a full selection,
		// closing both rankings panels and calling Next(true).
		if (p_currentItem > this.items.Length - 1)
		{
			p_currentItem = this.items.Length - 1;
		}
		this.currentItem = p_currentItem;
		this.Move(p_currentItem);
		NewMenu2D.instance.CloseRankingsItem();
		NewMenu2D.instance.CloseLeagueRankingsItem();
		this.Next(true);
	}

	public void Move(int p_currentItem)
	{
		// The switches below read this.currentItem, not p_currentItem, so callers set currentItem
		// first, as Up, Down and Touch_ChangeSelect do.
		base.ChangeSelectItemColor(NewMenu2D_Base.ItemStatus.FirstItem, this.currentItem);
		this.ChangeNewMenu2D_Base_Point(p_currentItem);
		NewMenu2D.instance.CloseThridItem();
		// The third column always closes here. Online and the game modes reopen the second column.
		// Setting and BtnLogin hide it and the preview, then show the login interface and the
		// setting image.
		switch (this.items[this.currentItem])
		{
		case "Online":
			NewMenu2D.instance.OpenSecondItem();
			NewMenu2D.instance.CloseSettingAndOnlinePKImage();
			break;
		case "Setting":
		case "BtnLogin":
			NewMenu2D.instance.CloseSecondItem();
			NewMenu2D.instance.CloseSettingAndOnlinePKImage();
			NewMenu2D.instance.ClosePreviewImage();
			if (this.items[this.currentItem] == "Online")
			{
				NewMenu2D.instance.OpenOnlinePKImage();
			}
			else if (this.items[this.currentItem] == "Setting" || this.items[this.currentItem] == "BtnLogin")
			{
				NewMenu2D.instance.OpenUserLoinInterface();
				NewMenu2D.instance.OpenSettingImage();
			}
			break;
		case "OpenMatch":
		case "01Game":
		case "Cricket":
		case "FunZone":
		case "Practice":
		case "League":
			NewMenu2D.instance.OpenSecondItem();
			NewMenu2D.instance.OpenPreviewImage();
			NewMenu2D.instance.CloseUserLoginInterFace();
			NewMenu2D.instance.CloseSettingAndOnlinePKImage();
			break;
		}
		// Runs after ChangeNewMenu2D_Base_Point, so the second column shows the strings of the
		// newly selected sub-menu.
		base.ChangeSecondItemText(this.NewMenu2D_Base_Point.ItemString);
	}

	public override void ChangeItemText()
	{
		for (int i = 0; i < this.ItemString.Length; i++)
		{
			// ItemText[0] needs at least ItemString.Length entries, one text per item.
			this.ItemText[0][i].text = this.ItemString[i];
		}
	}

	private void ChangeNewMenu2D_Base_Point(int p_currentItem)
	{
		// Setting and BtnLogin both target the Setting sub-menu, and OpenMatch maps to Medley.
		switch (this.items[this.currentItem])
		{
		case "Online":
			this.NewMenu2D_Base_Point = NewMenu2D.instance.OnlinePK;
			break;
		case "League":
			this.NewMenu2D_Base_Point = NewMenu2D.instance.League;
			break;
		case "OpenMatch":
			this.NewMenu2D_Base_Point = NewMenu2D.instance.Medley;
			break;
		case "01Game":
			this.NewMenu2D_Base_Point = NewMenu2D.instance.Game01;
			break;
		case "Cricket":
			this.NewMenu2D_Base_Point = NewMenu2D.instance.Cricket;
			break;
		case "FunZone":
			this.NewMenu2D_Base_Point = NewMenu2D.instance.FunZone;
			break;
		case "Practice":
			this.NewMenu2D_Base_Point = NewMenu2D.instance.Practice;
			break;
		case "Setting":
			this.NewMenu2D_Base_Point = NewMenu2D.instance.Setting;
			break;
		case "BtnLogin":
			this.NewMenu2D_Base_Point = NewMenu2D.instance.Setting;
			break;
		}
	}

	public override void ChangePrice()
	{
		GameType p_gameType = GameType.GAME01_301;
		// Every name SetItems produces is listed, so ShowGamePrice always receives (GameType)(-1)
		// here. GAME01_301 would remain only for a name not in the list.
		switch (this.items[this.currentItem])
		{
		case "Online":
		case "League":
		case "OpenMatch":
		case "01Game":
		case "Cricket":
		case "FunZone":
		case "Practice":
		case "Setting":
		case "BtnLogin":
			p_gameType = (GameType)(-1);
			break;
		}
		NewMenu2D.instance.ShowGamePrice(p_gameType, (GameType)(-1), 3, false);
	}

	public void StartOnline()
	{
		// Business builds go straight to card login as a single online PK for one player.
		// Otherwise a player must be logged in, or a hint popup appears with
		// MainMenuEnter.ColliderOpen as its callback.
		if (GameParams.GetInstance().IsBusiness)
		{
			Game.Type = GameType.SINGLE_ONLINE_PK;
			Game.MaxPlayer = 1;
			Game.LoadLevel(SceneMenu.CardLogin);
		}
		else if (PlayerInfoPool.playerAmount == 0)
		{
			PopupSystem.DisplayHintMessage(ScriptLocalization.Get("Popup_LoginHint"), new UnityAction(MainMenuEnter.ColliderOpen));
		}
		else
		{
			Game.LoadLevel(6);
		}
	}

	public void OnNetWorkMsgOPEN()
	{
		// MaskOn stays true until Next dismisses the message. When CheckOnline is 2, children 3
		// and 5 show and 2, 4 and 6 hide. With no players logged in, the reverse set shows; in any
		// other case the children keep their last state.
		this.MaskOn = true;
		this.NetWorkMsg.SetActive(true);
		if (this.CheckOnline == 2)
		{
			this.NetWorkMsg.transform.GetChild(2).gameObject.SetActive(false);
			this.NetWorkMsg.transform.GetChild(3).gameObject.SetActive(true);
			this.NetWorkMsg.transform.GetChild(5).gameObject.SetActive(true);
			this.NetWorkMsg.transform.GetChild(4).gameObject.SetActive(false);
			this.NetWorkMsg.transform.GetChild(6).gameObject.SetActive(false);
		}
		else if (PlayerInfoPool.playerAmount == 0)
		{
			this.NetWorkMsg.transform.GetChild(2).gameObject.SetActive(true);
			this.NetWorkMsg.transform.GetChild(3).gameObject.SetActive(false);
			this.NetWorkMsg.transform.GetChild(5).gameObject.SetActive(false);
			this.NetWorkMsg.transform.GetChild(4).gameObject.SetActive(true);
			this.NetWorkMsg.transform.GetChild(6).gameObject.SetActive(true);
		}
	}
}
