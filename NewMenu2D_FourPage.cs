/*
 * Fourth-level menu listing robot difficulty levels. SetFourItemText builds localized labels from
 * the enum names and stores the types, so currentItem maps directly to one of them. Up and Down
 * wrap the selection and update the price and highlight. Next sets up a two-player, non-team game
 * at the chosen robot level and loads it. Back restores preState and re-highlights the third list
 * one frame later.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class NewMenu2D_FourPage : NewMenu2D_Base {

	newMenu2DFourType[] nowFourType;
	[SerializeField]
	Text gameName;

	// Update is called once per frame
	void Update () {
	
	}

	public void SetFourItemText(newMenu2DFourType[] p_types)
	{
		ItemString = new string[p_types.Length];
		for (int i = 0; i < p_types.Length; ++i) {
			// The key is the enum name with a prefix, e.g. _Level_C becomes "Menu2D_Level_C".
			ItemString[i] = I2.Loc.ScriptLocalization.Get("Menu2D"+p_types[i].ToString());
		}
		nowFourType = p_types;
		gameName.text = Game.GAME_NAME;
	}


	public override void Up ()
	{
		currentItem--;
		if (currentItem < 0) {
			currentItem = ItemString.Length - 1;
		}
		ChangePrice ();
		ChangeSelectItemColor (ItemStatus.FourItem, currentItem);
	}

	public override void Down ()
	{
		currentItem++;
		if (currentItem > (ItemString.Length - 1)) {
			currentItem = 0;
		}
		ChangePrice ();
		ChangeSelectItemColor (ItemStatus.FourItem, currentItem);
	}

	public override void Back ()
	{
		NewMenu2D.instance.curState = NewMenu2D.instance.preState;
		NewMenu2D.instance.UpdatePointTarget ();
		GoToBack ();
		NewMenu2D.instance.CloseFourItem ();
		StartCoroutine (IEBack ());
	}

	/// <summary>
	/// The third-list highlight is applied one frame after Back has changed the state and closed
	/// this page.
	/// </summary>
	IEnumerator IEBack(){
		yield return null;
		ChangeSelectItemColor (ItemStatus.ThirdItem,NewMenu2D.instance.point.currentItem);
	}

	public override void Next (bool p_isTouch)
	{
		// Every selection gets exactly 2 players and no team, and the Player array is replaced
		// with a new one.
		Game.MaxPlayer = 2;
		Game.Player = new PlayerObject[2];

		Game.IsTeam = false;
		// Robot levels are C 8, B 12, A 18, S 24, SS 28. Any other enum value loads nothing.
		switch (nowFourType[currentItem]) {
		case newMenu2DFourType._Level_C:
			Game.local_RobotLevel = 8;
			NewMenu2D.instance.loadGame ();
			break;
		case newMenu2DFourType._Level_B:
			Game.local_RobotLevel = 12;
			NewMenu2D.instance.loadGame ();
			break;
		case newMenu2DFourType._Level_A:
			Game.local_RobotLevel = 18;
			NewMenu2D.instance.loadGame ();
			break;
		case newMenu2DFourType._Level_S:
			Game.local_RobotLevel = 24;
			NewMenu2D.instance.loadGame ();
			break;
		case newMenu2DFourType._Level_SS:
			Game.local_RobotLevel = 28;
			NewMenu2D.instance.loadGame ();
			break;
		}
	}

	public override void Touch_ChangeSelect (int p_number)
	{

		GameParams.ShowLog ("Current:" + currentItem.ToString () + "Touch:" + p_number.ToString ());
		currentItem = p_number;
		// The first tap selects an item and updates its price. A second tap on the same item calls
		// Next with p_isTouch false.
		if (pressCount != p_number) {
			ChangeSelectItemColor (ItemStatus.FourItem, currentItem);
			pressCount = p_number;
			ChangePrice ();
		} else {
			Next (false);
		}
	}

}
