/*
 * Drives the second-level game menu, which lists six target-score games plus a Rankings entry. Up,
 * Down and touch move a wrapping selection, and each move refreshes the price and preview text.
 * Next writes the chosen game's settings into the static Game fields and hands control to the
 * player-count page through GoToNext, or opens the Rankings view for the last entry. When
 * CheckOnline equals 2, every entry from index 2 onward raises the NetWorkMsg overlay instead.
 * MaskOn then blocks Up, Down and Back until the next Next call reloads the menu scene.
 */
using UnityEngine;
using System.Collections;

public class NewMenu2D_01Game : NewMenu2D_Base {

	/// <summary>
	/// Init takes its first child as the network message panel, so that panel must exist as child 0
	/// of this object.
	/// </summary>
	public GameObject Mask ;
	GameObject NetWorkMsg ;
	/// <summary>
	/// Set while the network message is shown; Up, Down and Back then ignore input, and Next only
	/// dismisses the message.
	/// </summary>
	bool MaskOn ;

	protected override void Init ()
	{
		NetWorkMsg = Mask.transform.GetChild(0).gameObject ;
		// Seven entries; index 6 starts empty and is filled on the next line with the localized
		// Rankings label, so Length stays 7 for the wrap-around in Up and Down.
		ItemString = new string[]{"301","501","701","901","1101","1501",string.Empty};
		ItemString[6] = I2.Loc.ScriptLocalization.Get("Menu2D_Rankings");
		// Parallel to ItemString: previewsText[i] is the preview shown while currentItem is i, so
		// both arrays must keep the same length.
		previewsText = new string[7];
		previewsText[0] = I2.Loc.ScriptLocalization.Get("Menu2D_detail_Game301");
		previewsText[1] = I2.Loc.ScriptLocalization.Get("Menu2D_detail_Game501");
		previewsText[2] = I2.Loc.ScriptLocalization.Get("Menu2D_detail_Game701");
		previewsText[3] = I2.Loc.ScriptLocalization.Get("Menu2D_detail_Game901");
		previewsText[4] = I2.Loc.ScriptLocalization.Get("Menu2D_detail_Game1101");
		previewsText[5] = I2.Loc.ScriptLocalization.Get("Menu2D_detail_Game1501");
		previewsText[6] = I2.Loc.ScriptLocalization.Get("Menu2D_Rankings");
	}

	public override void Up ()
	{
		if(MaskOn)return ;
		currentItem -- ;
		// Wraps from the first entry to the last: with seven entries, Up at 0 selects 6
		// (Rankings).
		if(currentItem < 0 ) currentItem = ItemString.Length - 1 ;

		ChangeSelectItemColor(ItemStatus.SecondItem, currentItem) ;

		ChangePrice ();
		NewMenu2D.instance.ChangePreviewImageAndText (previewsText[currentItem]) ;
	}

	public override void Down ()
	{
		if(MaskOn)return ;
		currentItem ++ ;
		// Wraps from the last entry back to 0.
		if(currentItem > ItemString.Length - 1) currentItem = 0 ;

		ChangeSelectItemColor(ItemStatus.SecondItem, currentItem) ;

		ChangePrice ();
		NewMenu2D.instance.ChangePreviewImageAndText (previewsText[currentItem]) ;
	}

	public override void Back ()
	{
		if(MaskOn)return ;
		NewMenu2D.instance.curState =  NewMenu2D.MainItemState.MAIN ;
		NewMenu2D.instance.UpdatePointTarget () ;
		GoToBack () ;

		// Passing -1 clears the highlight on this list before the first-level item under the
		// pointer is highlighted again.
		ChangeSelectItemColor(ItemStatus.SecondItem, - 1) ;
		ChangeSelectItemColor(ItemStatus.FirstItem, NewMenu2D.instance.point.currentItem) ;
	}

	IEnumerator IEBack()
	{
		yield return null ;

		ChangeSelectItemColor(ItemStatus.FirstItem, NewMenu2D.instance.point.currentItem) ;
	}

	public override void Next (bool p_isTouch=false)
	{
		if(MaskOn)
		{
			NetWorkMsg.SetActive(false) ;
			MaskOn = false ;
			Game.LoadLevel (SceneMenu.NewMenu2D) ;
			return ;
		}
		// The player-count page is filled with these six choices before the switch, so this runs
		// even when the press ends in the network message or in Rankings.
		System.Collections.Generic.List<newMenu2DThirdType> PlayerSelectList = new System.Collections.Generic.List<newMenu2DThirdType> ();
		PlayerSelectList.Add(newMenu2DThirdType._1P);
		PlayerSelectList.Add(newMenu2DThirdType._2P);
		PlayerSelectList.Add(newMenu2DThirdType._3P);
		PlayerSelectList.Add(newMenu2DThirdType._4P);
		PlayerSelectList.Add(newMenu2DThirdType._2v2);
		PlayerSelectList.Add(newMenu2DThirdType._Freeze_2v2);
		NewMenu2D.instance.ThirdPage.SetThirdItemText(PlayerSelectList.ToArray());
		// Each case fixes the score, round limit and game type for the next page; the GameType
		// chosen here matches the one ChangePrice priced for the same index, e.g. index 0 sets
		// MaxScore 301 with type_501.
		switch(currentItem)
		{
		case 0:
			Game.MaxScore = 301 ;
			Game.MaxRound = 10 ;
			Game.Type = GameType.type_501;
			Game.IsTeam = false ;
			break ;
		case 1:
			Game.MaxScore = 501 ;
			Game.MaxRound = 15 ;
			Game.Type = GameType.type_701;
			Game.IsTeam = false ;
			break ;
		case 2:
			// From index 2 on, a CheckOnline value of 2 shows the network message and stops here,
			// leaving the Game fields unchanged.
			if(CheckOnline==2)
			{
				OnNetWorkMsgOPEN() ;
				return ;
			}
			Game.MaxScore = 701 ;
			Game.MaxRound = 15 ;
			Game.Type = GameType.type_901;
			Game.IsTeam = false ;
			break ;
		case 3:
			if(CheckOnline==2)
			{
				OnNetWorkMsgOPEN() ;
				return ;
			}
			Game.MaxScore = 901 ;
			Game.MaxRound = 18 ;
			Game.Type = GameType.type_1101;
			Game.IsTeam = false ;
			break ;
		case 4:
			if(CheckOnline==2)
			{
				OnNetWorkMsgOPEN() ;
				return ;
			}
			Game.MaxScore = 1101 ;
			Game.MaxRound = 22 ;
			Game.Type = GameType.type_1501;
			Game.IsTeam = false ;
			break ;
		case 5:
			if(CheckOnline==2)
			{
				OnNetWorkMsgOPEN() ;
				return ;
			}
			Game.MaxScore = 1501 ;
			Game.MaxRound = 20 ;
			Game.Type = GameType.type_1501_split;
			Game.IsTeam = false ;
			break ;
		case 6:
			if(CheckOnline==2)
			{
				OnNetWorkMsgOPEN() ;
				return ;
			}
			// Rankings opens only once data for type_701, the type it shows, has arrived; otherwise
			// the press does nothing.
			if(!Rankings.isGetRankingsData[Rankings.GameTypeToArray(GameType.type_701)])return ;
			NewMenu2D.instance.OpenRankingsItem();
			NewMenu2D.instance.CloseSecondItem();
			NewMenu2D.instance.CloseThridItem();
			NewMenu2D.instance.ClosePreviewImage();
			// Stores the state the Rankings view was opened from, before curState is switched away
			// from it.
			NewMenu2D.instance.Rankings.preState = NewMenu2D.instance.curState;
			NewMenu2D.instance.curState = NewMenu2D.MainItemState.Rankings;
			NewMenu2D.instance.UpdatePointTarget();
			NewMenu2D.instance.Rankings.UpdateInterFace(GameType.type_701,0);
			NewMenu2D.instance.ChangeTip_OK_Text (I2.Loc.ScriptLocalization.Get("Menu2D_ChangeToOnline"));
			return ;
		// Any other index leaves the Game settings untouched and does nothing.
		default :
			return;
		}

		if(MaskOn)return ;

		// Game01 becomes the state to go back to, while the pointer moves to the Player page.
		// UpdatePointTarget runs before point.ItemString is read, so the third list receives the
		// pointer's entries for the new state.
		NewMenu2D.instance.preState = NewMenu2D.MainItemState.Game01;
		NewMenu2D.instance.curState = NewMenu2D.MainItemState.Player;
		NewMenu2D.instance.UpdatePointTarget();
		ChangeThridItemText(NewMenu2D.instance.point.ItemString);
		// GAME_NAME is derived from the Game.Type set in the switch, so it must come after it.
		Game.GAME_NAME = GameParams.GetGameName (Game.Type);
		GoToNext(ItemStatus.ThirdItem, ItemStatus.SecondItem, currentItem, false, p_isTouch) ;
	}

	public override void ChangePrice ()
	{
		// Index 6 (Rankings) matches no case and keeps this default type.
		GameType _type = GameType.type_501 ;
		switch(currentItem)
		{
		case 0:
			_type = GameType.type_501 ;
			break ;
		case 1:
			_type = GameType.type_701 ;
			break ;
		case 2:
			_type = GameType.type_901 ;
			break ;
		case 3:
			_type = GameType.type_1101 ;
			break ;
		case 4:
			_type = GameType.type_1501 ;
			break ;
		case 5:
			_type = GameType.type_1501_split ;
			break ;
		}
		NewMenu2D.instance.ShowGamePrice(_type, GameType.None, 3, false);
	}

	public override void Touch_ChangeSelect (int p_number)
	{
		// currentItem moves on every touch, but only a second touch on the same entry, tracked by
		// pressCount, confirms it through Next(true). A first touch just selects the entry,
		// reprices it, reopens the preview and closes the third list.
		currentItem = p_number ;
		if (pressCount != p_number)
		{
			ChangeSelectItemColor(ItemStatus.SecondItem , currentItem) ;
			ChangePrice() ;
			NewMenu2D.instance.OpenPreviewImage();
			Debug.Log ("open preview window");
			NewMenu2D.instance.CloseThridItem();
			NewMenu2D.instance.ChangePreviewImageAndText (previewsText[currentItem]) ;
			pressCount = p_number ;
		}
		else
		{
			Next(true);
		}
	}
	public void OnNetWorkMsgOPEN()
	{
		// Blocks menu navigation until Next dismisses the message.
		MaskOn = true ;
		NetWorkMsg.SetActive(true) ;
		// The panel's children have two layouts. With CheckOnline at 2, children 3 and 5 show and
		// 2, 4 and 6 hide; otherwise, with no players in PlayerInfoPool, the reverse. In any other
		// case the children keep their last visibility.
		if(CheckOnline==2)
		{
			NetWorkMsg.transform.GetChild(2).gameObject.SetActive(false) ;
			NetWorkMsg.transform.GetChild(3).gameObject.SetActive(true) ;
			NetWorkMsg.transform.GetChild(5).gameObject.SetActive(true) ;
			NetWorkMsg.transform.GetChild(4).gameObject.SetActive(false) ;
			NetWorkMsg.transform.GetChild(6).gameObject.SetActive(false) ;
		}
		else if(PlayerInfoPool.playerAmount==0)
		{
			NetWorkMsg.transform.GetChild(2).gameObject.SetActive(true) ;
			NetWorkMsg.transform.GetChild(3).gameObject.SetActive(false) ;
			NetWorkMsg.transform.GetChild(5).gameObject.SetActive(false) ;
			NetWorkMsg.transform.GetChild(4).gameObject.SetActive(true) ;
			NetWorkMsg.transform.GetChild(6).gameObject.SetActive(true) ;
		}
		MaskOn = true ;
	}
}
