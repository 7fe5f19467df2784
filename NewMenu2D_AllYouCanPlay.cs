/*
 * Offers three timed free-play options, moving a wrapping highlight on the third-level list and
 * showing the price of the highlighted option. Next sets up a one-player free_1h, free_2h or
 * free_3h game. ToGame then either sends a business build to card login, or fills the player slot
 * from PlayerInfoPool and loads the game scene.
 */
using UnityEngine;
using System.Collections;

public class NewMenu2D_AllYouCanPlay : NewMenu2D_Base {

	protected override void Init ()
	{
		ItemString = new string[3];
		ItemString [0] = I2.Loc.ScriptLocalization.Get ("Menu2D_detail_1Hour");
		ItemString [1] = I2.Loc.ScriptLocalization.Get ("Menu2D_detail_2Hour");
		ItemString [2] = I2.Loc.ScriptLocalization.Get ("Menu2D_detail_3Hour");
	}
	
	void Update () {
	
	}

	public override void Up ()
	{
		currentItem -- ;
		if(currentItem < 0 ) currentItem = ItemString.Length - 1 ;

		ChangeSelectItemColor(ItemStatus.ThirdItem, currentItem) ;

		ChangePrice ();
	}
	
	public override void Down ()
	{
		currentItem ++ ;
		if(currentItem > ItemString.Length - 1) currentItem = 0 ;

		ChangeSelectItemColor(ItemStatus.ThirdItem, currentItem) ;

		ChangePrice ();
	}

	public override void Back ()
	{
		// Returns to whichever state opened this page, then reopens the preview and closes the
		// third list. The third-list highlight is cleared with -1, and the second-level highlight
		// is restored one frame later by IEBack.
		NewMenu2D.instance.curState =  NewMenu2D.instance.preState ;
		NewMenu2D.instance.UpdatePointTarget () ;
		GoToBack();

		NewMenu2D.instance.OpenPreviewImage();
		Debug.Log ("open preview window");
		NewMenu2D.instance.CloseThridItem();

		ChangeSelectItemColor(ItemStatus.ThirdItem, -1) ;
		StartCoroutine (IEBack ()) ;
	}

	IEnumerator IEBack()
	{
		yield return null ;
		ChangeSelectItemColor(ItemStatus.SecondItem, NewMenu2D.instance.point.currentItem) ;
	}

	public override void Next (bool p_isTouch)
	{
		switch (currentItem)
		{
		case 0:
			Game.Type = GameType.free_1h;
			break ;
		case 1:
			Game.Type = GameType.free_2h;
			break ;
		case 2:
			Game.Type = GameType.free_3h;
			break ;
		default :
			return;
		}
		Game.IsTeam = false ;
		Game.MaxPlayer = 1 ;
		// ToGame fills this one-slot array, except on the business path, which leaves its slot
		// null.
		Game.Player = new PlayerObject[Game.MaxPlayer];

		ToGame();
	}

	void ToGame()
	{
		if(GlobalData.IsBusiness)
		{
			Game.LoadLevel(SceneMenu.CardLogin); 
			return;
		}
		else
		{
			for(int i = 0 ; i < Game.MaxPlayer ; i ++)
			{
				// A slot uses the pool's member only when the pool has players and an id for that
				// index. Otherwise it gets a default name and a bundled picture, e.g. slot 0
				// becomes "Player 1" with the resource p5.
				if(PlayerInfoPool.playerAmount != 0 && PlayerInfoPool.GetInfo(i,"member_id")!= string.Empty)
				{
					Game.Player[i] = new PlayerObject (Game.MaxRound, PlayerType.Online, PlayerInfoPool.GetInfo(i,"nickname")) ;
					Game.Player[i].id = PlayerInfoPool.GetInfo(i,"member_id") ;
					PhotoObject.Init(PlayerInfoPool.GetInfo(i,"logo"), Game.Player[i].photoMaterial) ;
				}
				else
				{
					Game.Player[i] = new PlayerObject (Game.MaxRound, PlayerType.Online, "Player "+(i+1)) ;
					Game.Player[i].photoMaterial.mainTexture = Resources.Load("p"+(5-i)) as Texture ;	
				}
			}
			// The free_* types set by Next are not listed among these cases, so this page reaches
			// the default GameManager load.
			switch (Game.Type) 
			{
			case GameType.type_501 :
			case GameType.type_701 :
			case GameType.type_901 :
			case GameType.type_1101 :
			case GameType.type_1501 :
			case GameType.type_1501_split:
				Game.LoadLevel (SceneMenu.OI);
				break ;
			case GameType.type_c501 :
			case GameType.type_c701 :
			case GameType.type_c901 :
			case GameType.type_c1101 :
			case GameType.type_c1501 :
			case GameType.type_251301:
			case GameType.type_251501:
			case GameType.type_cutthroat://クリケット殺人
				Game.LoadLevel (SceneMenu.Cricket);
				break;
			default :
				Game.LoadLevel (SceneMenu.GameManager);
				break ;
			}
		}
	}

	public override void Touch_ChangeSelect (int p_number)
	{
		currentItem = p_number ;
		if (pressCount != p_number)
		{
			ChangeSelectItemColor(ItemStatus.ThirdItem, currentItem) ;
			pressCount = p_number ;
			ChangePrice();
		}
		else
		{
			// A second touch on the same option confirms it; touch passes false to Next, and this
			// class's Next does not read that argument.
			Next(false);
		}
	}

	public override void ChangePrice ()
	{
		// The default type is kept only if currentItem is outside 0..2.
		GameType _type = GameType.type_501 ;
		switch (currentItem)
		{
		case 0:
			_type = GameType.free_1h ;
			break ;
		case 1:
			_type = GameType.free_2h ;
			break ;
		case 2:
			_type = GameType.free_3h ;
			break ;
		}
		NewMenu2D.instance.ShowGamePrice(_type, GameType.None, 3, false);
	}
}
