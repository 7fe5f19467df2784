/*
 * Third-column page of the open-match menu, offering singles or doubles over 3, 5 or 7 legs.
 * Entries map by index in both Next and ChangePrice: 0 to 2 are singles with 3, 5 and 7 legs, and
 * 3 to 5 are the same as doubles. Next records the choice, and startOpenMatch writes it into the
 * static Game and GamePK settings before loading a login scene. Back returns to the previous menu
 * state and restores the second-column highlight one frame later.
 */
using I2.Loc;
using System;
using System.Collections;
using UnityEngine;

public class NewMenu2D_MedleThirdPage : NewMenu2D_Base
{
	private enum VSState
	{
		MAIN,
		LEG3,
		LEG5,
		LEG7,
		OPEN,
		OPENS3,
		OPENS5,
		OPENS7,
		OPEND3,
		OPEND5,
		OPEND7
	}

	private NewMenu2D_MedleThirdPage.VSState m_laststate;

	private NewMenu2D_MedleThirdPage.VSState m_state;

	private bool isteam;

	private int legs;

	protected override void Init()
	{
		// This index order must match the cases in Next and ChangePrice.
		this.ItemString = new string[6];
		this.ItemString[0] = ScriptLocalization.Get("Menu2D_detail_S3");
		this.ItemString[1] = ScriptLocalization.Get("Menu2D_detail_S5");
		this.ItemString[2] = ScriptLocalization.Get("Menu2D_detail_S7");
		this.ItemString[3] = ScriptLocalization.Get("Menu2D_detail_D3");
		this.ItemString[4] = ScriptLocalization.Get("Menu2D_detail_D5");
		this.ItemString[5] = ScriptLocalization.Get("Menu2D_detail_D7");
	}

	private void Update()
	{
	}

	public override void Up()
	{
		this.currentItem--;
		if (this.currentItem < 0)
		{
			// Wraps across all six entries; moving up from 0 selects 5.
			this.currentItem = this.ItemString.Length - 1;
		}
		base.ChangeSelectItemColor(NewMenu2D_Base.ItemStatus.ThirdItem, this.currentItem);
		this.ChangePrice();
	}

	public override void Down()
	{
		this.currentItem++;
		if (this.currentItem > this.ItemString.Length - 1)
		{
			this.currentItem = 0;
		}
		base.ChangeSelectItemColor(NewMenu2D_Base.ItemStatus.ThirdItem, this.currentItem);
		this.ChangePrice();
	}

	public override void Back()
	{
		NewMenu2D.instance.curState = NewMenu2D.instance.preState;
		NewMenu2D.instance.UpdatePointTarget();
		base.GoToBack();
		NewMenu2D.instance.OpenPreviewImage();
		NewMenu2D.instance.CloseThridItem();
		base.ChangeSelectItemColor(NewMenu2D_Base.ItemStatus.ThirdItem, -1);
		// IEBack applies the second-column highlight one frame later, after Back and GoToBack have
		// returned.
		base.StartCoroutine(this.IEBack());
	}

	private IEnumerator IEBack()
	{
		yield return null;
		base.ChangeSelectItemColor(NewMenu2D_Base.ItemStatus.SecondItem, NewMenu2D.instance.point.currentItem);
		yield break;
	}

	public override void Next(bool p_isTouch)
	{
		// An out-of-range index changes nothing, so the previous isteam and legs are reused.
		switch (this.currentItem)
		{
		case 0:
			this.m_state = NewMenu2D_MedleThirdPage.VSState.OPENS3;
			this.isteam = false;
			this.legs = 3;
			break;
		case 1:
			this.m_state = NewMenu2D_MedleThirdPage.VSState.OPENS5;
			this.isteam = false;
			this.legs = 5;
			break;
		case 2:
			this.m_state = NewMenu2D_MedleThirdPage.VSState.OPENS7;
			this.isteam = false;
			this.legs = 7;
			break;
		case 3:
			this.m_state = NewMenu2D_MedleThirdPage.VSState.OPEND3;
			this.isteam = true;
			this.legs = 3;
			break;
		case 4:
			this.m_state = NewMenu2D_MedleThirdPage.VSState.OPEND5;
			this.isteam = true;
			this.legs = 5;
			break;
		case 5:
			this.m_state = NewMenu2D_MedleThirdPage.VSState.OPEND7;
			this.isteam = true;
			this.legs = 7;
			break;
		}
		this.m_laststate = NewMenu2D_MedleThirdPage.VSState.OPEN;
		// The game type comes from the Medley sub-menu, not from this page.
		this.startOpenMatch(this.isteam, this.legs, NewMenu2D.instance.Medley.gametype);
	}

	public override void Touch_ChangeSelect(int p_number)
	{
		this.currentItem = p_number;
		// The first tap on an entry selects it and shows its price; a second tap on the same entry
		// starts the match. pressCount holds the last tapped index.
		if (this.pressCount != p_number)
		{
			base.ChangeSelectItemColor(NewMenu2D_Base.ItemStatus.ThirdItem, this.currentItem);
			this.ChangePrice();
			this.pressCount = p_number;
		}
		else
		{
			this.Next(false);
		}
	}

	public void startOpenMatch(bool isteam, int round, GameType gametype)
	{
		// For 5 legs the name reads the game name, then " (5", the localized round word and ")".
		Game.GAME_NAME = GameParams.GetGameName(gametype) + " (" + round + ScriptLocalization.Get("AllGame_TxtRound") + ")";
		Game.Type = GameType.MULTI_PLAYER_ONLINE;
		if (GamePK.CynoNixPKGameNowRound != 0)
		{
			GamePK.CynoNixPKGameNowRound = 0;
		}
		GamePK.CynoNixPKGameMaxRound = round;
		// Wins needed are a majority: 3 legs need 2, 5 need 3 and 7 need 4. Any other count leaves
		// winMax unchanged.
		if (round == 3)
		{
			GamePK.winMax = 2;
		}
		else if (round == 5)
		{
			GamePK.winMax = 3;
		}
		else if (round == 7)
		{
			GamePK.winMax = 4;
		}
		// Each array holds one flag per leg, and the loop below sets every flag to -1; 5 legs give
		// two arrays of five -1 entries.
		GamePK.CalsaTroWinnerFlag1 = new int[round];
		GamePK.CalsaTroWinnerFlag2 = new int[round];
		// Types outside these branches leave Game.MaxScore and Game01MaxScore unchanged.
		if (gametype == GameType.CALSATRO_01_301 || gametype == GameType.CALSATRO_01_301_BERMUDA)
		{
			Game.MaxScore = 301;
			GamePK.Game01MaxScore = GamePK.Game01MaxScoreEnum.SCORE301;
		}
		else if (gametype == GameType.CALSATRO_01_501 || gametype == GameType.CALSATRO_01_501_BERMUDA)
		{
			Game.MaxScore = 501;
			GamePK.Game01MaxScore = GamePK.Game01MaxScoreEnum.SCORE501;
		}
		else if (gametype == GameType.CALSATRO_CRICKET || gametype == GameType.CALSATRO_CRICKET_BERMUDA)
		{
			Game.MaxScore = 701;
			GamePK.Game01MaxScore = GamePK.Game01MaxScoreEnum.SCORE701;
		}
		else if (gametype == GameType.CALSATRO_CRICKET || gametype == GameType.CALSATRO_CRICKET_TS)
		{
			Game.MaxScore = 701;
			GamePK.Game01MaxScore = GamePK.Game01MaxScoreEnum.SCORE701;
		}
		Game.MaxRound = 15;
		GamePK.MatchType = gametype;
		// Doubles seat four players and singles two; both player arrays below are sized from
		// MaxPlayer.
		if (isteam)
		{
			Game.MaxPlayer = 4;
			Game.IsTeam = true;
		}
		else
		{
			Game.MaxPlayer = 2;
			Game.IsTeam = false;
		}
		Game.Player = new PlayerObject[Game.MaxPlayer];
		GamePK.Player = new PlayerObject[Game.MaxPlayer];
		GamePK.CalsaTroCode = GamePK.CalsaTroPKenum.CalsaTroMultiplayerModePlayer;
		for (int i = 0; i < GamePK.CynoNixPKGameMaxRound; i++)
		{
			for (int j = 0; j < 2; j++)
			{
				GamePK.CalsaTroWinnerFlag1[i] = -1;
				GamePK.CalsaTroWinnerFlag2[i] = -1;
			}
		}
		// Business builds log in by card; other builds use the player login scene.
		if (GameParams.GetInstance().IsBusiness)
		{
			Game.LoadLevel(SceneMenu.CardLogin);
		}
		else
		{
			Game.LoadLevel(SceneMenu.PlayerLogin);
		}
	}

	public bool GetIsTeam()
	{
		return this.isteam;
	}

	public int GetLegs()
	{
		return this.legs;
	}

	public override void ChangePrice()
	{
		// The defaults 0, false and 0 apply only when currentItem is out of range. Every valid
		// entry passes 2 to PriceMultiple.
		int num = 0;
		bool isTeam = false;
		int item = 0;
		switch (this.currentItem)
		{
		case 0:
			num = 3;
			isTeam = false;
			item = 2;
			break;
		case 1:
			num = 5;
			isTeam = false;
			item = 2;
			break;
		case 2:
			num = 7;
			isTeam = false;
			item = 2;
			break;
		case 3:
			num = 3;
			isTeam = true;
			item = 2;
			break;
		case 4:
			num = 5;
			isTeam = true;
			item = 2;
			break;
		case 5:
			num = 7;
			isTeam = true;
			item = 2;
			break;
		}
		// Price depends on the Medley game type, the leg count and whether the entry is doubles.
		NewMenu2D.instance.ShowGamePrice(GameType.MULTI_PLAYER_ONLINE, NewMenu2D.instance.Medley.gametype, num, isTeam);
		NewMenu2D.instance.PriceMultiple(item);
	}
}
