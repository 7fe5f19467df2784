/*
 * Picks the scene to load when a game starts, and rebuilds the player lists it needs. GoEnterGame
 * first snapshots the current Game.Player array into _tempPlayerObject, then branches on the game
 * kind. Match setups (startSuperVgames, startOpenMatch, or the inline CalsaTroPK block) rewrite
 * the shared static Game and GamePK settings. DoAction then either sends business mode to card
 * login or rebuilds the players from the snapshot through SetPlayerData_New and loads the scene.
 * The snapshot must be taken before DoAction, because DoAction replaces Game.Player with an empty
 * array.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class GoWhichGame : MonoBehaviour
{
	/// <summary>
	/// Holds the players from before the switch. GoEnterGame fills it and DoAction reads it.
	/// </summary>
	private static PlayerObject[] _tempPlayerObject;
	// Use this for initialization
	void Start ()
	{

	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	/// <summary>
	/// Sets the rematch flag before loading CardLogin, so the login scene is entered in rematch
	/// mode.
	/// </summary>
	public static void GotoCardLoginWithRematch()
	{
		RematchPlugin.GetInstance().SetIsRematch(true);
		Game.LoadLevel(SceneMenu.CardLogin);
	}

	public static void GoEnterGame ()
	{
		string[] tempPlayerToken = new string[Game.MaxPlayer];
		for(int i=0;i<tempPlayerToken.Length;i++)
		{
			tempPlayerToken[i] = Game.Player[i].token;
		}
		// The snapshot array is sized to Game.MaxPlayer, so CopyTo needs Game.Player to have no
		// more entries than that. The PlayerObject references are kept, so the old players stay
		// reachable after Game.Player is replaced.
		_tempPlayerObject = new PlayerObject[Game.MaxPlayer];
		Game.Player.CopyTo(_tempPlayerObject,0);
		if (!EffectObject.Is01Game ())
		{
			if(EffectObject.IsFreezeGame())
			{
				Game.GAME_NAME = GameParams.GetGameName(Game.Type);
				// Freeze games set GAME_NAME from the type and then share the OI scene.
				DoAction(SceneMenu.OI);
				return;
			}else if(EffectObject.IsCricketGame())
			{
				DoAction(SceneMenu.Cricket);
				return;
			}

			if(Game.Type == GameType.Open_Match)
			{
				
				// A match type of 701 takes the fixed five-round setup. Any other type passes its
				// code to startOpenMatch.
				if((int) GamePK.MatchType == 701)
				{
					startSuperVgames();
				}
				else {
					startOpenMatch( Game.IsTeam,GamePK.CynoNixPKGameMaxRound ,(int)GamePK.MatchType);
				}
				

				DoAction(SceneMenu.CalsaTroPK);
			}
			else if(Game.Type == GameType.CalsaTroPK)
			{	
				Game.Type = GameType.CalsaTroPK;
				Game.IsTeam = false;
				if (GamePK.CynoNixPKGameNowRound != 0)
					GamePK.CynoNixPKGameNowRound = 0;
				
				// The player count from before this switch picks the number of rounds, and it must
				// be read before Game.MaxPlayer is forced to 2 below. winMax is a majority of the
				// rounds: 3 rounds need 2 wins, 5 need 3, 7 need 4. Any other count leaves the
				// previous round settings and flag arrays in place.
				switch (Game.MaxPlayer)
				{
				case 3:
					GamePK.CynoNixPKGameMaxRound = 3;
					GamePK.winMax = 2;
					GamePK.CalsaTroWinnerFlag1 = new int[3];
					GamePK.CalsaTroWinnerFlag2 = new int[3];
					break;
				case 5:
					GamePK.CynoNixPKGameMaxRound = 5;
					GamePK.winMax = 3;
					GamePK.CalsaTroWinnerFlag1 = new int[5];
					GamePK.CalsaTroWinnerFlag2 = new int[5];
					break;
				case 7:
					GamePK.CynoNixPKGameMaxRound = 7;
					GamePK.winMax = 4;
					GamePK.CalsaTroWinnerFlag1 = new int[7];
					GamePK.CalsaTroWinnerFlag2 = new int[7];
					break;
				}
				
				// This switch decides MaxScore and Game01MaxScore. Game.MaxRound is set to 15 just
				// after it in every case.
				switch(GamePK.Type)
				{
				case GameType.Game01_301:
					Game.MaxRound = 10;
					Game.MaxScore = 301;
					GamePK.Type = GameType.Game01_301;
					GamePK.Game01MaxScore = GamePK.Game01MaxScoreEnum.MaxScore_301;
					break;
				case GameType.Game01_501:
					Game.MaxRound = 15;
					Game.MaxScore = 501;
					GamePK.Type = GameType.Game01_501;
					GamePK.Game01MaxScore = GamePK.Game01MaxScoreEnum.MaxScore_501;
					break;
				case GameType.Game01_701:
					Game.MaxRound = 15;
					Game.MaxScore = 701;
					GamePK.Type = GameType.Game01_701;
					GamePK.Game01MaxScore = GamePK.Game01MaxScoreEnum.MaxScore_701;
					break;
				}
				Game.MaxPlayer = 2;
				Game.MaxRound = 15;
				Game.Player = new PlayerObject[Game.MaxPlayer];
				GamePK.CalsaTroCode = GamePK.CalsaTroPKenum.NOTHING;
				
				// In business mode no players are built here. Card login takes over with the
				// rematch flag set.
				if(GameParams.GetInstance().IsBusiness)
				{
					GotoCardLoginWithRematch();
				}
				else
				{
					for (int i = 0; i < Game.MaxPlayer; i++)
					{			
						// A pool entry with a member_id gives a logged-in name and photo.
						// Otherwise a default is used: for i=0, the name is "Player 1" and the
						// texture is "p5"; for i=1, "Player 2" and "p4". Game.Player and
						// GamePK.Player each get their own object.
						if ( PlayerInfoPool.playerAmount!=0 && PlayerInfoPool.GetInfo(i,"member_id") != string.Empty)
						{
							Game.Player[i] = new PlayerObject(Game.MaxRound,PlayerType.Login,PlayerInfoPool.GetInfo(i,"nickname"));
							Game.Player[i].id = PlayerInfoPool.GetInfo(i,"member_id");
							GamePK.Player[i] = new PlayerObject(Game.MaxRound,PlayerType.Login,PlayerInfoPool.GetInfo(i,"nickname"));
							GamePK.Player[i].id = PlayerInfoPool.GetInfo(i,"member_id");
							PhotoObject.Init(PlayerInfoPool.GetInfo(i,"logo"),Game.Player[i].photoMaterial);
						}
						else
						{
							Game.Player[i] = new PlayerObject(Game.MaxRound,PlayerType.Login,"Player "+(i+1));
							GamePK.Player[i] = new PlayerObject(Game.MaxRound,PlayerType.Login,"Player "+(i+1));
							Game.Player[i].photoMaterial.mainTexture = Resources.Load("p"+(5-i)) as Texture;
							GamePK.Player[i].photoMaterial.mainTexture = Resources.Load("p"+(5-i)) as Texture;
						}
					}

					// Every round slot of both winner-flag arrays starts at -1.
					for(int i=0;i<GamePK.CynoNixPKGameMaxRound;i++)
					{
						for(int j=0;j<2;j++)
						{
							GamePK.CalsaTroWinnerFlag1[i] = -1;
							GamePK.CalsaTroWinnerFlag2[i] = -1;
						}
					}
					
					Game.LoadLevel(SceneMenu.CalsaTroPK);
				}

			}else{
					DoAction();
			}
				
		}
		else
		{
			// 01 games also go to OI, through DoAction, so their players are rebuilt from the
			// snapshot.
			DoAction(SceneMenu.OI);
		}
	}

	/// <summary>
	/// Fixed Open_Match setup: five rounds, three wins to take the match, a 701 starting score, 15
	/// rounds and two players. The player array is left empty for DoAction to fill.
	/// </summary>
	public static void startSuperVgames()
	{
		Game.Type = GameType.Open_Match;
		GamePK.MatchType = GameType.Open_701;
		if(GamePK.CynoNixPKGameNowRound != 0)
			GamePK.CynoNixPKGameNowRound = 0;
		GamePK.CynoNixPKGameMaxRound = 5;
		GamePK.winMax = 3;
		GamePK.CalsaTroWinnerFlag1 = new int[5];
		GamePK.CalsaTroWinnerFlag2 = new int[5];
		Game.MaxRound = 15;
		Game.MaxScore = 701;
		GamePK.Type = GameType.Game01_701;
		GamePK.Game01MaxScore = GamePK.Game01MaxScoreEnum.MaxScore_701;
		Game.MaxPlayer = 2;
		Game.MaxRound = 15;
		Game.Player = new PlayerObject[Game.MaxPlayer];
		GamePK.CalsaTroCode = GamePK.CalsaTroPKenum.NOTHING;
	}
	/// <summary>
	/// Example: startOpenMatch(true, 5, 703) gives winMax 3, winner-flag arrays of length 5,
	/// MaxScore 501, MaxRound 15 and four players.
	/// </summary>
	public static void startOpenMatch(bool isteam, int round, int game)
	{
		 Game.Type = GameType.Open_Match;
		if(GamePK.CynoNixPKGameNowRound != 0)
			   GamePK.CynoNixPKGameNowRound = 0;
        GamePK.CynoNixPKGameMaxRound = round;
		// Only 3 or 5 rounds change winMax. Any other count keeps the value from before.
		if(round == 3)
			GamePK.winMax = 2;
		else if(round == 5)
			       GamePK.winMax = 3;
				// This log runs on every call, not only when round is 5.
				Debug.Log("[winmax:]"+GamePK.winMax);
		GamePK.CalsaTroWinnerFlag1 = new int[round];
		GamePK.CalsaTroWinnerFlag2 = new int[round];
	
		
		// Game codes come in pairs that share a score: 702/704 give 301, 703/705 give 501, and
		// 706/707 give 701. Any other code leaves the earlier scores unchanged.
		if(game == 702 || game == 704)
		{
			Game.MaxRound = 10;
			Game.MaxScore = 301;
			GamePK.Game01MaxScore = GamePK.Game01MaxScoreEnum.MaxScore_301;
		}else if(game == 703 || game == 705)
		{
			Game.MaxRound = 15;
			Game.MaxScore = 501;
			GamePK.Game01MaxScore = GamePK.Game01MaxScoreEnum.MaxScore_501;
		}else if(game == 706 || game == 707)
		{
			Game.MaxRound = 15;
			Game.MaxScore = 701;
			GamePK.Game01MaxScore = GamePK.Game01MaxScoreEnum.MaxScore_701;
		}
		Game.MaxRound = 15;
		GamePK.MatchType = (GameType)game;

		// Team play doubles the seats to four.
		if(isteam)
		{
			Game.MaxPlayer = 4;
		}else{
			Game.MaxPlayer = 2;
		}
		Game.Player = new PlayerObject[Game.MaxPlayer];
		GamePK.CalsaTroCode = GamePK.CalsaTroPKenum.NOTHING;
		
	
		
	}
	/// <summary>
	/// The default scene 10 is what the general branch of GoEnterGame loads. It depends on
	/// _tempPlayerObject having been set by GoEnterGame.
	/// </summary>
	private static void DoAction(int p_sceneMenu = 10)
	{
		Game.Player = new PlayerObject[Game.MaxPlayer];
		if(GameParams.GetInstance().IsBusiness)
		{
			GotoCardLoginWithRematch();
		}
		else
		{
				SetPlayerData_New(_tempPlayerObject);

		// The flag arrays were sized to CynoNixPKGameMaxRound by the match setup, so each slot is
		// reset to -1.
		if(Game.Type == GameType.Open_Match)
			for(int i=0;i<GamePK.CynoNixPKGameMaxRound;i++)
			{
				for(int j=0;j<2;j++)
				{
					GamePK.CalsaTroWinnerFlag1[i] = -1;
					GamePK.CalsaTroWinnerFlag2[i] = -1;
				}
			}
		
		Game.LoadLevel(p_sceneMenu);
		}
	}

	/// <summary>
	/// Parses the effect JSON stored at p_playerInfoOrder. Each entry under "used" is routed by the
	/// prefix of its type to the video, sound, hit or frame setter on Game.Player[p_playernum],
	/// passing its target, type, fx and addtion fields. Entries with any other prefix, and a null
	/// parse, are ignored. GamePK.Player is not touched.
	/// </summary>
	static void SetCustomFx(int p_playernum, int p_playerInfoOrder)
	{
		var json = I2.Loc.SimpleJSON.JSON.Parse(PlayerInfoPool.customEffectJson[p_playerInfoOrder]);
		print("<size=20>"+json+"</size>");
		print("<size=20>p_playerInfoOrder ="+p_playerInfoOrder+"</size>");
		if(json != null)
		{
			if(json["used"].Count > 0)
			{
				for(var j=0;j< json["used"].Count;j++)
				{
					String fxType = json["used"][j]["type"];
					if(fxType.StartsWith("fx_.vid"))
					{
						Game.Player[p_playernum].SetSpecialEffects(json["used"][j]["target"],json["used"][j]["type"],json["used"][j]["fx"],json["used"][j]["addtion"]);
					}else if(fxType.StartsWith("fx_.wav"))
					{
						Game.Player[p_playernum].SetSoundEffect(json["used"][j]["target"],json["used"][j]["type"],json["used"][j]["fx"],json["used"][j]["addtion"]);
					}else if(fxType.StartsWith("fx_.hit"))
					{
						Game.Player[p_playernum].SetHitEffect(json["used"][j]["target"],json["used"][j]["type"],json["used"][j]["fx"],json["used"][j]["addtion"]);
					}else if(fxType.StartsWith("fx_.plb"))
					{
						Game.Player[p_playernum].SetPlayerFrame(json["used"][j]["target"],json["used"][j]["type"],json["used"][j]["fx"],json["used"][j]["addtion"]);
					}
				}

			}
		}
	}
	/// <summary>
	/// Needs at least Game.MaxPlayer non-null snapshot entries. Each new player is sized to
	/// Game.MaxRound.
	/// </summary>
	private static void SetPlayerData_New(PlayerObject[] _tempPlayerObject)
	{
		for(int i=0;i<Game.MaxPlayer;i++)
		{
			var odd = string.IsNullOrEmpty(_tempPlayerObject[i].token);
			// A snapshot player with a token keeps its id, token, photo, custom texts and ratings.
			// For Open_Match these are mirrored into GamePK.Player.
			if( !odd )
			{
				Game.Player[i] = new PlayerObject(Game.MaxRound,PlayerType.Login,_tempPlayerObject[i].name);
				Game.Player[i].id = _tempPlayerObject[i].id;
				Game.Player[i].token = _tempPlayerObject[i].token;
				Game.Player[i].photoMaterial.mainTexture = _tempPlayerObject[i].photoMaterial.mainTexture;
				Game.Player[i].customText.bull = _tempPlayerObject[i].customText.bull;
				Game.Player[i].customText.Dbull = _tempPlayerObject[i].customText.Dbull;
				Game.Player[i].customText.lowTon = _tempPlayerObject[i].customText.lowTon;
				Game.Player[i].customText.highTon = _tempPlayerObject[i].customText.highTon;
				Game.Player[i].customText.whiteHorse = _tempPlayerObject[i].customText.whiteHorse;
				Game.Player[i].customText.hatTrick = _tempPlayerObject[i].customText.hatTrick;
				Game.Player[i].customText.ton80 = _tempPlayerObject[i].customText.ton80;
				Game.Player[i].customText.threeInTheBlack = _tempPlayerObject[i].customText.threeInTheBlack;
				Game.Player[i].customText.threeInABed = _tempPlayerObject[i].customText.threeInABed;
				
				Game.Player[i].ratingOI = _tempPlayerObject[i].ratingOI;
				Game.Player[i].ratingCR = _tempPlayerObject[i].ratingCR;
				
				if(Game.Type == GameType.Open_Match)
				{
					GamePK.Player[i] = new PlayerObject(Game.MaxRound,PlayerType.Login,_tempPlayerObject[i].name);
					GamePK.Player[i].id = _tempPlayerObject[i].id;
					GamePK.Player[i].token = _tempPlayerObject[i].token;
					GamePK.Player[i].photoMaterial.mainTexture = _tempPlayerObject[i].photoMaterial.mainTexture;
					GamePK.Player[i].customText.bull = _tempPlayerObject[i].customText.bull;
					GamePK.Player[i].customText.Dbull = _tempPlayerObject[i].customText.Dbull;
					GamePK.Player[i].customText.lowTon = _tempPlayerObject[i].customText.lowTon;
					GamePK.Player[i].customText.highTon = _tempPlayerObject[i].customText.highTon;
					GamePK.Player[i].customText.whiteHorse = _tempPlayerObject[i].customText.whiteHorse;
					GamePK.Player[i].customText.hatTrick = _tempPlayerObject[i].customText.hatTrick;
					GamePK.Player[i].customText.ton80 = _tempPlayerObject[i].customText.ton80;
					GamePK.Player[i].customText.threeInTheBlack = _tempPlayerObject[i].customText.threeInTheBlack;
					GamePK.Player[i].customText.threeInABed = _tempPlayerObject[i].customText.threeInABed;
					GamePK.Player[i].ratingOI = _tempPlayerObject[i].ratingOI;
					GamePK.Player[i].ratingCR = _tempPlayerObject[i].ratingCR;
				}
			}
			else if(_tempPlayerObject[i].type == PlayerType.Robot)
			{
				Game.Player[i] = new PlayerObject(Game.MaxRound,PlayerType.Robot,_tempPlayerObject[i].name);
				Game.Player[i].photoMaterial.mainTexture = _tempPlayerObject[i].photoMaterial.mainTexture;
				Game.Player[i].robotRank = _tempPlayerObject[i].robotRank;
				if(Game.Type == GameType.Open_Match)
				{
					GamePK.Player[i] = new PlayerObject(Game.MaxRound,PlayerType.Robot,_tempPlayerObject[i].name);
					GamePK.Player[i].photoMaterial.mainTexture = _tempPlayerObject[i].photoMaterial.mainTexture;
					GamePK.Player[i].robotRank = _tempPlayerObject[i].robotRank;
				}
			}
			else
			{
				Game.Player[i] = new PlayerObject(Game.MaxRound,PlayerType.Login,_tempPlayerObject[i].name);
				Game.Player[i].photoMaterial.mainTexture = _tempPlayerObject[i].photoMaterial.mainTexture;
				if(Game.Type == GameType.Open_Match)
				{
					GamePK.Player[i] = new PlayerObject(Game.MaxRound,PlayerType.Login,_tempPlayerObject[i].name);
					GamePK.Player[i].photoMaterial.mainTexture = _tempPlayerObject[i].photoMaterial.mainTexture;
				}
			}


			// Slots 0 to 3 take their effect JSON from the indexes in PlayerLoginSystem.abs, abs2,
			// abs3 and abs4. Slots beyond 3 get no effects.
			if(i == 0)
			{

				SetCustomFx(i,PlayerLoginSystem.abs);


			}
			else if(i == 1)
			{

			
				SetCustomFx(i,PlayerLoginSystem.abs2);
				
	

			}
			else if(i == 2)
			{


				SetCustomFx(i,PlayerLoginSystem.abs3);
				

	

			}
			else if(i == 3)
			{

				SetCustomFx(i,PlayerLoginSystem.abs4);
				

				
			}
		}
		
		// With four players in freeze, Open_Match or CalsaTroPK games, slots 1 and 2 are swapped,
		// so A,B,C,D becomes A,C,B,D. Effects were applied before the swap, so they move with
		// their players.
		if(EffectObject.IsFreezeGame() || Game.Type == GameType.Open_Match || Game.Type == GameType.CalsaTroPK)
		{
			if(Game.MaxPlayer == 4)
			{
				PlayerObject temp = Game.Player[1];
				Game.Player[1] = Game.Player[2];
				Game.Player[2] = temp;
			}
		}
	}
}
