/*
 * Second-level menu for cricket games, with eight entries: seven game variants plus rankings. Init
 * loads localized names and preview texts into two arrays. Up and Down wrap the selection and
 * refresh the highlight, price and preview. Next maps the selection to a GameType, a round count
 * and the allowed player counts, then hands off to the third page. When CheckOnline equals 2,
 * entries 2 to 7 open a network message mask instead; while the mask is on, navigation is blocked
 * and Next only dismisses it and reloads the menu scene.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class NewMenu2D_Cricket : NewMenu2D_Base {
	public GameObject Mask;
	/// <summary>
	/// While true, Up, Down and Back return immediately, and Next only closes the message.
	/// </summary>
	bool MaskOn;
	GameObject NetWorkMsg;


	protected override void Init ()
	{
		// ItemString and previewsText are index-aligned: currentItem indexes both, so both need
		// eight entries.
		ItemString = new string[8];
		ItemString[0] = I2.Loc.ScriptLocalization.Get("Menu2D_CRStandard");
		ItemString[1] = I2.Loc.ScriptLocalization.Get("Menu2D_CRLow");
		ItemString[2] = I2.Loc.ScriptLocalization.Get("Menu2D_CRWild");
		ItemString[3] = I2.Loc.ScriptLocalization.Get("Menu2D_CRHidden");
		ItemString[4] = I2.Loc.ScriptLocalization.Get("Menu2D_CRCT");
		ItemString[5] = I2.Loc.ScriptLocalization.Get("Menu2D_CR200");
		ItemString[6] = I2.Loc.ScriptLocalization.Get("Menu2D_CricketCountUp");
		ItemString[7] = I2.Loc.ScriptLocalization.Get("Menu2D_Rankings");

		previewsText = new string[8];
		previewsText[0] = I2.Loc.ScriptLocalization.Get("Menu2D_detail_CRStandard");
		previewsText[1] = I2.Loc.ScriptLocalization.Get("Menu2D_detail_CRLow");
		previewsText[2] = I2.Loc.ScriptLocalization.Get("Menu2D_detail_CRWild");
		previewsText[3] = I2.Loc.ScriptLocalization.Get("Menu2D_detail_CRHidden");
		previewsText[4] = I2.Loc.ScriptLocalization.Get("Menu2D_detail_CRCT");
		previewsText[5] = I2.Loc.ScriptLocalization.Get("Menu2D_detail_CR200");
		previewsText[6] = I2.Loc.ScriptLocalization.Get("Menu2D_detail_CricketCountUp");
		previewsText[7] = I2.Loc.ScriptLocalization.Get("Menu2D_Rankings");

		// The message panel is the first child of Mask. OnNetWorkMsgOPEN toggles that panel's
		// children by index.
		NetWorkMsg = Mask.transform.GetChild (0).gameObject;

	}
		

	public override void Up ()
	{
		if (MaskOn) {
			return;
		}

		currentItem--;

		// Wraps around: Up from item 0 gives -1, which becomes 7, the rankings entry.
		if (currentItem < 0) {
			currentItem = ItemString.Length - 1;
		}
		ChangeSelectItemColor (ItemStatus.SecondItem, currentItem);
		ChangePrice ();
		NewMenu2D.instance.ChangePreviewImageAndText (previewsText [currentItem]);
		Debug.Log ("~~~~~~~~~~~~~~~~~~~`change cricket preview image~~~~~~~~~~~~~");
	}

	public override void Down ()
	{
		if (MaskOn) {
			return;
		}

		currentItem++;

		if (currentItem > (ItemString.Length - 1)) {
			currentItem = 0;
		}

		ChangeSelectItemColor (ItemStatus.SecondItem, currentItem);
		ChangePrice ();
		NewMenu2D.instance.ChangePreviewImageAndText (previewsText [currentItem]);
	}

	public override void Back ()
	{
		if (MaskOn) {
			return;
		}

		NewMenu2D.instance.curState = NewMenu2D.MainItemState.MAIN;
		NewMenu2D.instance.UpdatePointTarget ();
		GoToBack ();
		// Passing -1 clears the second-level highlight before the main list item is highlighted
		// again.
		ChangeSelectItemColor (ItemStatus.SecondItem,-1);
		ChangeSelectItemColor (ItemStatus.FirstItem,NewMenu2D.instance.point.currentItem);
	}
	IEnumerator IEBack(){
		yield return null;
		ChangeSelectItemColor (ItemStatus.FirstItem,NewMenu2D.instance.point.currentItem);
	}


	public override void Next ( bool p_isTouch = false)
	{
		if (MaskOn) {

			print ("<color=red><size=25>關掉視窗Cricket</size></color>");
			NetWorkMsg.SetActive (false);
			MaskOn = false;
			// Dismissing the message reloads the whole NewMenu2D scene rather than returning to
			// this list.
			Game.LoadLevel (SceneMenu.NewMenu2D);

			return;
		}

		// Entries 0 and 1 are playable whatever CheckOnline holds. CR02 gets 1 round; every other
		// variant gets 15.
		switch (currentItem) {
		case 0:
			Game.Type = GameType.CR01;
			Game.IsTeam = false;
			Game.MaxRound = 15;
			break;
		case 1:
			Game.Type = GameType.CR02;
			Game.IsTeam = false;
			Game.MaxRound = 1;
			break;
		case 2:
			if (CheckOnline == 2) {
				OnNetWorkMsgOPEN ();
				return;
			}
			Game.Type = GameType.CR05;
			Game.IsTeam = false;
			Game.MaxRound = 15;
			break;
		case 3:
			if (CheckOnline == 2) {
				OnNetWorkMsgOPEN ();
				return;
			}
			Game.Type = GameType.CR03;
			Game.IsTeam = false;
			Game.MaxRound = 15;
			break;
		
		case 4:
			if (CheckOnline == 2) {
				OnNetWorkMsgOPEN ();
				return;
			}
			Game.Type = GameType.CR04;
			Game.IsTeam = false;
			Game.MaxRound = 15;
			break;

		case 5:
			if (CheckOnline == 2) {
				OnNetWorkMsgOPEN ();
				return;
			}
			Game.Type = GameType.CR09;
			Game.IsTeam = false;
			Game.MaxRound = 15;
			break;

		case 6:
			if (CheckOnline == 2) {
				OnNetWorkMsgOPEN ();
				return;
			}
			Game.Type = GameType.CR10;
			Game.IsTeam = false;
			Game.MaxRound = 15;
			break;

		case 7:
			if (CheckOnline == 2) {
				OnNetWorkMsgOPEN ();
				return;
			}
			// Rankings open only once data for the shown game type has been fetched; it is
			// looked up by CR01, the type the rankings display.
			if (Rankings.isGetRankingsData [Rankings.GameTypeToArray (GameType.CR01)] == false) {
				return;
			}
			// Rankings replace the second and third lists and the preview. preState stores the
			// current state so the rankings view knows where to return.
			NewMenu2D.instance.OpenRankingsItem ();
			NewMenu2D.instance.CloseSecondItem ();
			NewMenu2D.instance.CloseThridItem ();
			NewMenu2D.instance.ClosePreviewImage ();

			NewMenu2D.instance.Rankings.preState = NewMenu2D.instance.curState;
			NewMenu2D.instance.curState = NewMenu2D.MainItemState.Rankings;
			NewMenu2D.instance.UpdatePointTarget ();
			NewMenu2D.instance.Rankings.UpdateInterFace (GameType.CR01, 0);
			NewMenu2D.instance.ChangeTip_OK_Text (I2.Loc.ScriptLocalization.Get ("Menu2D_ChangeToOnline"));

			return;

		default:
			return;
		}
		if (MaskOn) {
			return;
		}

		System.Collections.Generic.List<newMenu2DThirdType> aThirdType = new System.Collections.Generic.List<newMenu2DThirdType> ();

		// Builds the player options per type. For example, CR01 gets 1P, 2P, 3P, 4P and 2v2; CR04
		// gets 2P, 3P, 4P; CR09 gets 2P, 3P, 4P and 2v2; the others get 1P to 4P.
		if (Game.Type != GameType.CR04 && Game.Type != GameType.CR09) {
			aThirdType.Add (newMenu2DThirdType._1P);
		}

		aThirdType.Add (newMenu2DThirdType._2P);
		aThirdType.Add (newMenu2DThirdType._3P);
		aThirdType.Add (newMenu2DThirdType._4P);

		if (Game.Type == GameType.CR01 || Game.Type == GameType.CR09) {
			aThirdType.Add (newMenu2DThirdType._2v2);
		}

		NewMenu2D.instance.ThirdPage.SetThirdItemText(aThirdType.ToArray ());

		// Setting preState to Cricket lets the following page's Back return to this list.
		NewMenu2D.instance.preState = NewMenu2D.MainItemState.Cricket;
		NewMenu2D.instance.curState = NewMenu2D.MainItemState.Player;
		NewMenu2D.instance.UpdatePointTarget ();

		ChangeThridItemText (NewMenu2D.instance.point.ItemString);
		Game.GAME_NAME = GameParams.GetGameName (Game.Type);
		GoToNext (ItemStatus.ThirdItem, ItemStatus.SecondItem, currentItem, false, p_isTouch);
	}

	public override void ChangePrice ()
	{
		// X01 is only an initial value. Item 7 (rankings) hits default and returns without showing
		// a price.
		GameType type = GameType.X01;

		switch (currentItem) {
		case 0:
			type = GameType.CR01;
			break;
		case 1:
			type = GameType.CR02;
			break;
		case 2:
			type = GameType.CR05;
			break;
		case 3:
			type = GameType.CR03;
			break;
		case 4:
			type = GameType.CR04;
			break;
		case 5:
			type = GameType.CR09;
			break;
		case 6:
			type = GameType.CR10;
			break;
		default:
			return;
			
		}

		NewMenu2D.instance.ShowGamePrice (type, GameType.UNKNOWN, 3);
	}

	public override void Touch_ChangeSelect (int p_number)
	{

		currentItem = p_number;
		// The first tap on an item selects and previews it. A second tap on the same item calls
		// Next with the touch flag.
		if (pressCount != p_number) {
			ChangeSelectItemColor (ItemStatus.SecondItem, currentItem);
			ChangePrice ();
			NewMenu2D.instance.OpenPreviewImage ();
			NewMenu2D.instance.CloseThridItem ();
			NewMenu2D.instance.ChangePreviewImageAndText (previewsText [currentItem]);
			pressCount = p_number;
		} else {
			Next (true);
		}
	}
		


	public void OnNetWorkMsgOPEN ()
	{
		MaskOn = true;
		NetWorkMsg.SetActive (true);

		// When CheckOnline equals 2, children 3 and 5 are shown and 2, 4 and 6 are hidden. When no
		// player is present, the opposite set is shown. In any other case the children keep their
		// previous state.
		if (CheckOnline == 2) {
			NetWorkMsg.transform.GetChild (2).gameObject.SetActive (false);
			NetWorkMsg.transform.GetChild (3).gameObject.SetActive (true);
			NetWorkMsg.transform.GetChild (5).gameObject.SetActive (true);
			NetWorkMsg.transform.GetChild (4).gameObject.SetActive (false);
			NetWorkMsg.transform.GetChild (6).gameObject.SetActive (false);
		} else if (PlayerInfoPool.playerAmount == 0) {
			NetWorkMsg.transform.GetChild (2).gameObject.SetActive (true);
			NetWorkMsg.transform.GetChild (3).gameObject.SetActive (false);
			NetWorkMsg.transform.GetChild (5).gameObject.SetActive (false);
			NetWorkMsg.transform.GetChild (4).gameObject.SetActive (true);
			NetWorkMsg.transform.GetChild (6).gameObject.SetActive (true);
		}

		MaskOn = true;
	

	}
}
