/*
 * Runs the third menu level, where the player picks a player count or another mode for the chosen
 * game. SetThirdItemText sets which entries are offered, and their labels; Up, Down and touch move
 * the selection and update the price shown. Next acts on the selected entry. It either sets the
 * player array and starts the game, opens rankings, or moves to the robot-level page. Much of this
 * work goes through the shared NewMenu2D instance and its state fields.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using I2.Loc;


public class NewMenu2D_ThirdPage : NewMenu2D_Base {

	/// <summary>
	/// Entries currently listed; only SetThirdItemText assigns this, and Next and ChangePrice read
	/// it.
	/// </summary>
	private newMenu2DThirdType[] nowThirdType;

	private int m_minplayer = 1;

	private newMenu2DThirdType[] defaultThirdType = new newMenu2DThirdType[]
	{
		newMenu2DThirdType._1P,
		newMenu2DThirdType._2P,
		newMenu2DThirdType._3P,
		newMenu2DThirdType._4P,
	};
	
	/// <summary>
	/// Fills four player-count labels as the starting text.
	/// </summary>
	void Start() {
		base.Start();
		ItemString = new string[4];
		ItemString[0] = I2.Loc.ScriptLocalization.Get("Menu2D_1P");
		ItemString[1] = I2.Loc.ScriptLocalization.Get("Menu2D_2P");
		ItemString[2] = I2.Loc.ScriptLocalization.Get("Menu2D_3P");
		ItemString[3] = I2.Loc.ScriptLocalization.Get("Menu2D_4P");
	}

	/// <summary>
	///設置Third文字
	/// </summary>
	public void SetThirdItemText(){
		SetThirdItemText(defaultThirdType);
	}
	/// <summary>
	/// 設置Third文字與類型
	/// </summary>
	/// <param name="p_types">P_types.</param>
	public void SetThirdItemText(newMenu2DThirdType[] p_types){
		// Each label key is "Menu2D" plus the enum name, for example _2P gives "Menu2D_2P".
		ItemString = new string[p_types.Length];
		for(int i = 0; i < p_types.Length; ++i){					
			ItemString[i] = I2.Loc.ScriptLocalization.Get("Menu2D" + p_types[i].ToString());			
		}
		nowThirdType = p_types;
	}
	
	
	public override void Up() {
		currentItem--;
		if (currentItem < 0) currentItem = ItemString.Length - 1;
		ChangePrice();
		ChangeSelectItemColor(ItemStatus.ThirdItem, currentItem);
	}
	
	public override void Down() {
		currentItem++;
		if (currentItem > ItemString.Length - 1) currentItem = 0;
		ChangePrice();
		ChangeSelectItemColor(ItemStatus.ThirdItem, currentItem);
	}
	
	/// <summary>
	/// Returns to the previous menu state, closes this level and clears its highlight, then
	/// re-highlights the second-level row on the next frame.
	/// </summary>
	public override void Back() {
		NewMenu2D.instance.curState = NewMenu2D.instance.preState;
		NewMenu2D.instance.UpdatePointTarget();

		GoToBack();
		NewMenu2D.instance.OpenPreviewImage();
		NewMenu2D.instance.CloseThridItem();
		ChangeSelectItemColor(ItemStatus.ThirdItem, -1);

		StartCoroutine(IEBack());
	}

	/// <summary>
	/// Waits one frame before highlighting the second-level item at the pointer's current index.
	/// </summary>
	private IEnumerator IEBack(){
		yield return null;
		ChangeSelectItemColor(ItemStatus.SecondItem, NewMenu2D.instance.point.currentItem);
	}

	/// <summary>
	/// Acts on the selected entry. Player-count and team entries size Game.Player and load the
	/// game. Rankings opens only when its data has already been fetched for the current game type
	/// and otherwise does nothing. VSRobot fills the fourth page with robot levels and moves there.
	/// </summary>
	public override void Next(bool p_isTouch) {		
		switch (nowThirdType[currentItem]) {
		case newMenu2DThirdType._1P:	
			Game.MaxPlayer = 1;
			Game.Player = new PlayerObject[Game.MaxPlayer];
			NewMenu2D.instance.loadGame();		
			break;
			
		case newMenu2DThirdType._2P:
			Game.MaxPlayer = 2;
			Game.Player = new PlayerObject[Game.MaxPlayer];
			NewMenu2D.instance.loadGame();
			break;
			
		case newMenu2DThirdType._3P:		
			Game.MaxPlayer = 3;
			Game.Player = new PlayerObject[Game.MaxPlayer];
			NewMenu2D.instance.loadGame();
			break;

        case newMenu2DThirdType._4P:
			Game.MaxPlayer = 4;
			Game.Player = new PlayerObject[Game.MaxPlayer];
			NewMenu2D.instance.loadGame();
            break;

        case newMenu2DThirdType._Rankings:
			if(!Rankings.isGetRankingsData[Rankings.GameTypeToArray(Game.Type)]){
				return;
			}
			NewMenu2D.instance.OpenRankingsItem();				
			NewMenu2D.instance.CloseSecondItem();
			NewMenu2D.instance.CloseThridItem();		
			
			NewMenu2D.instance.Rankings.preState = NewMenu2D.instance.curState;
			NewMenu2D.instance.curState = NewMenu2D.MainItemState.Rankings;
			NewMenu2D.instance.UpdatePointTarget();
			
			NewMenu2D.instance.Rankings.UpdateInterFace(Game.Type, 0);			
			NewMenu2D.instance.ChangeTip_OK_Text(I2.Loc.ScriptLocalization.Get("Menu2D_ChangeToOnline"));
			break;

		case newMenu2DThirdType._Freeze_2v2:
			Game.MaxPlayer = 4;
			Game.Player = new PlayerObject[Game.MaxPlayer];
			// Replaces the current game type with its freeze type and refreshes the game name to
			// match, before loading.
			Game.Type = ToFreezeGameType(Game.Type);
			Game.GAME_NAME = GameParams.GetGameName(Game.Type);
			NewMenu2D.instance.loadGame();
			break;

		case newMenu2DThirdType._2v2:
			Game.MaxPlayer = 4;
			Game.Player = new PlayerObject[Game.MaxPlayer];
			Game.IsTeam = true;
			NewMenu2D.instance.loadGame();
			break;
		case newMenu2DThirdType._VSRobot:
			List<newMenu2DFourType> robotType = new List<newMenu2DFourType>();
            robotType.Add(newMenu2DFourType._Level_SS);
            robotType.Add(newMenu2DFourType._Level_S);
			robotType.Add(newMenu2DFourType._Level_A);
			robotType.Add(newMenu2DFourType._Level_B);
			robotType.Add(newMenu2DFourType._Level_C);						
			NewMenu2D.instance.foruPage.SetFourItemText(robotType.ToArray());
			NewMenu2D.instance.preState = NewMenu2D.MainItemState.Player;
			NewMenu2D.instance.curState = NewMenu2D.MainItemState.RobotLevel;
			NewMenu2D.instance.UpdatePointTarget();
			ChangeFourItemText(NewMenu2D.instance.point.ItemString);
			GoToNext(ItemStatus.FourItem, ItemStatus.ThirdItem, currentItem, false, p_isTouch);
			break;
		}		
	}

	/// <summary>
	/// Maps a game type to its freeze type; any type not listed falls back to GameType.Game301.
	/// </summary>
	private GameType ToFreezeGameType(GameType p_gameType){
		GameType p_type = GameType.Game301;
		
		switch(p_gameType){
			
			case GameType.type_501:				
				p_type = GameType.Freeze_301;
				break;
			case GameType.type_701:
				p_type = GameType.Freeze_501;
				break;
			case GameType.type_901:
				p_type = GameType.Freeze_701;
				break;
			case GameType.type_1101:
				p_type = GameType.Freeze_901;
				break;
			case GameType.type_1501:
				p_type = GameType.Freeze_1101;
				break;
			case GameType.type_1501_split:
				p_type = GameType.Freeze_1501;
				break;
			case GameType.Cricket:
				p_type = GameType.Freeze_Cricket;
				break;
		}
		return p_type;
	}
	

	/// <summary>
	/// Sets the price multiplier from the selection. A four-entry list prices index i as i+1
	/// players. With exactly three entries an offset of 1 is added, so index 0 prices as 2. 2v2
	/// prices at 2 and Freeze 2v2 at 4, Rankings clears the price, and other entries leave it as it
	/// is.
	/// </summary>
	public override void ChangePrice() {
		int m_minplayer = 0;
		if(ItemString.Length == 3){
			m_minplayer = 1;
		}
		switch (nowThirdType[currentItem])
        {
			case newMenu2DThirdType._1P:
			case newMenu2DThirdType._2P:
			case newMenu2DThirdType._3P:
			case newMenu2DThirdType._4P:
				
				NewMenu2D.instance.PriceMultiple(currentItem + 1 + m_minplayer);	
				break;
			case newMenu2DThirdType._Rankings:
				NewMenu2D.instance.SetNullPriceText();
				break;
			case newMenu2DThirdType._2v2:
				NewMenu2D.instance.PriceMultiple(2);	
				break;
			case newMenu2DThirdType._Freeze_2v2:
				NewMenu2D.instance.PriceMultiple(4);
				break;
			default:
				break;
		}
		
	}
	
	/// <summary>
	/// A first tap on an item selects it and updates the price; tapping the same item again, as
	/// tracked by pressCount, confirms it through Next.
	/// </summary>
	public override void Touch_ChangeSelect(int p_number){
		GameParams.ShowLog("Current:" + currentItem + "Touch:" + p_number);
		currentItem = p_number;
		
		if(pressCount != p_number){
			ChangeSelectItemColor(ItemStatus.ThirdItem, currentItem);
			pressCount = p_number;
			ChangePrice();
		}
		else{
			Next(false);
		}	
	}
	
	private bool isGetRankingsData(GameType p_gameType){
		return false;
	}
}
