/*
 * Keeps the static state of a PK match between two sides: the match type and state code, the start
 * score of 01 legs, each side's per-leg win flags and the GamePK.Player slots. changeTeam swaps
 * the sides by exchanging the player slots and win flag arrays together and toggling IsChanged.
 * Setting MatchType resets IsChanged, so IsChanged tells whether the sides are currently swapped
 * relative to when the match type was last set. winTeam and the count methods read the win flags
 * over the first CynoNixPKGameMaxRound legs.
 */
using System.Collections.Generic;
using System;
using UnityEngine;


public static class GamePK
{

	public enum CalsaTroPKenum
	{
		NULL = -1,
		GAME01 = 1,
		CRIEACK = 2,
		COUNTUP = 3,
		GAMESTART = 10,
		GAMECOUNT = 11,
		GAMESELET = 12,
		GAMEOVER = 13,
		// the PK match states as the callers name them: the games of a leg (GamePK.selectGame 1/2/3),
		// the state a menu starts a match in, and the states of the match screen (CalsaTroPKSystem)
		CalsaTro01101 = GAME01, CalsaTroCricket200 = CRIEACK, CalsaTroCountUp = COUNTUP,
		/// <summary>
		/// Many names share the value 20, so a switch cannot tell them apart, and turning such a
		/// value into a string may yield any of these names.
		/// </summary>
		CynoNixPKPlayerSelect = 20, VDartz = 20, NOTHING = 20, None = 20, BNSHOW = 20, MedleySuperVGame = 20,
		CalsatroMatch = 20, CalsaTroMultiplayerModePlayer = 20,
		CynoNixPK = 21, CalsaTroPKFirstRound = 22, CalsaTroPK = 23, GameOverExitToCalsaTroMain = 23,
		CalsaTroPKScoreView = CynoNixPK, CalsaTroPKLast = 25, CalsaTroPKFinalRound = 26, GAMEOVER_SELECT_GAME = 26,
		CalsaTroPKGameOver = 27,
	}
	public static CalsaTroPKenum CalsaTroCode = CalsaTroPKenum.NULL;

	public static GameType Type = GameType.Null;

	private static GameType m_matchtype = GameType.Null;
	public static GameType MatchType
	{
		get
		{
			return m_matchtype;
		}
		set
		{
			m_matchtype = value;
			IsChanged = false;
		}
	}
	
	public enum Game01MaxScoreEnum
	{	
		NULL = -1,
		GAME01_301 = 1,
		GAME01_501 = 2,
		GAME01_701 = 3,
		// the callers' own spellings of the three start scores
		MaxScore_301 = GAME01_301, OO301 = GAME01_301, SCORE301 = GAME01_301, Score_301 = GAME01_301,
		score301 = GAME01_301, PGameMaxScoreEnum = GAME01_301, Game01Num1 = GAME01_301,
		MaxScore_501 = GAME01_501, OO501 = GAME01_501, SCORE501 = GAME01_501, Score_501 = GAME01_501,
		score501 = GAME01_501, MGameMaxScoreEnum = GAME01_501, Game01Num2 = GAME01_501, Leg501 = GAME01_501,
		MaxScore_701 = GAME01_701, OO701 = GAME01_701, SCORE701 = GAME01_701, Score_701 = GAME01_701,
		scrore701 = GAME01_701, GGameMaxScoreEnum = GAME01_701, Game01Num3 = GAME01_701,
	}

	/// <summary>
	/// Match types that MatchType is compared with: the open matches that mix 01 and Cricket legs,
	/// and the fixed 701 match.
	/// </summary>
	public static class GameBaseMode
	{
		public const GameType MODE_CUT = GameType.CalsaTroPK704v4, MODE_CICKET = GameType.CalsaTroPK705v5, MODE_BOBBLE = GameType.CalsaTroPK706v6;
	}
	public static class MatchTypeEnum
	{
		public const GameType CALSATRO_ONLINE_MATCH = GameType.Game701;
	}
	
	/// <summary>
	/// Stays NULL until a start score is chosen. Every alias of a score compares equal to its base
	/// member.
	/// </summary>
	public static Game01MaxScoreEnum Game01MaxScore = Game01MaxScoreEnum.NULL;
	public static int CynoNixPKGameNowRound = 0;
	public static int CynoNixPKGameMaxRound = 3;
	public static int gamePK_OK = 0;
	public static int selectGame = 3;
	public static int game01Enter = 0;
	public static int gameCREnter = 0;
	public static int gameCUEnter = 0;
	public static int group_id = -1;
	public static int winMax = 2;
	public static bool money = false;
	public static PlayerObject[] Player = new PlayerObject[4];
	
	public static string ROUNDPLAYER_1_NAME;
	
	/// <summary>
	/// A 1 marks a leg that side won. There are seven slots, so CynoNixPKGameMaxRound must stay at
	/// 7 or below for the count loops.
	/// </summary>
	public static int[] CalsaTroWinnerFlag1 = new int[7];
	public static int[] CalsaTroWinnerFlag2 = new int[7];
	
	public static bool IsChanged = false;
	/// <summary>
	/// Appends two entries to the team list. Without second-team players, team1_1 and team1_2 each
	/// become a single-player side; otherwise each side is a pair. The list is not cleared here, so
	/// each call adds two more entries.
	/// </summary>
	public static void init(PlayerObject team1_1,PlayerObject team1_2,PlayerObject team2_1 = null,PlayerObject team2_2 = null)
	{
		if (team2_1 == null && team2_2 == null)
		{
			cynonixPK_TeamList.Add(new cynonixPK_TeamListData()
            {
				TeamPlay1 = team1_1,
				TeamPlay2 = null
			});
			
			cynonixPK_TeamList.Add(new cynonixPK_TeamListData()
			{
				TeamPlay1 = team1_2,
				TeamPlay2 = null
			});				
		}
		else
		{
			cynonixPK_TeamList.Add(new cynonixPK_TeamListData()
			{
				TeamPlay1 = team1_1,
				TeamPlay2 = team1_2
			});
			
			cynonixPK_TeamList.Add(new cynonixPK_TeamListData()
			{
				TeamPlay1 = team2_1,
				TeamPlay2 = team2_2
			});			
		}		
	}

	public class cynonixPK_TeamListData
	{
		public PlayerObject TeamPlay1;
		public PlayerObject TeamPlay2; 
	}

	static List<cynonixPK_TeamListData> cynonixPK_TeamList = new List<cynonixPK_TeamListData>();
		
	/// <summary>
	/// Swaps the two sides so that each side's players and its win flags move together.
	/// </summary>
	public static void changeTeam()
	{
		PlayerObject _tmpTP;
		_tmpTP = Player[0];
		Player[0] = Player[1];
		Player[1] = _tmpTP;

        // In team play, slots 2 and 3 are swapped as well. An exception there is logged and the
        // flag swap below still runs.
        if (Game.IsTeam)
        {
            try
            {
                _tmpTP = Player[2];
                Player[2] = Player[3];
                Player[3] = _tmpTP;
            }
            catch (Exception ex)
            {
                Debug.LogError(ex);
            }            
        }

		int[] _tmpIL;
		_tmpIL = CalsaTroWinnerFlag1;
			CalsaTroWinnerFlag1 = CalsaTroWinnerFlag2;
		CalsaTroWinnerFlag2 = _tmpIL;
		IsChanged = !IsChanged;
	}

	public static int getTeamWinCount1 ()
	{		
		int _count = 0;		
		// Counts won legs among the first CynoNixPKGameMaxRound slots only. For example, flags
		// {1,0,1,...} with the default of 3 give 2.
		for (int i = 0; i < CynoNixPKGameMaxRound; i++)
		{
			if (CalsaTroWinnerFlag1 [i] == 1)
			{
				_count++;
			}
		}		
		return  _count ;
	}
	
	public static int getTeamWinCount2 ()
	{		
		int _count = 0;			
		for (int i = 0; i < CynoNixPKGameMaxRound; i++)
		{
			if (CalsaTroWinnerFlag2 [i] == 1)
			{
				_count++;
			}
		}			
		return  _count ;
	}

	/// <summary>
	/// gat team1 or team 2 count
	/// </summary>
	/// <returns>count</returns>
	/// <param name="_player">team1  =0 ;team2  =1.</param>
	public static int getTeamWinCount(int _player)
	{
		int _out  = 0;
		switch (_player)
		{
			// Any index other than 0 or 1 returns 0.
			case 0:
				_out =	getTeamWinCount1();
				break;
			case 1:
				_out  = getTeamWinCount2();
				break;
		}
		return _out;
	}
	
	/// <summary>
	/// player score clear
	/// </summary>
	public static void playerScoreClear()
	{
		// Resets GamePK.Player, not Game.Player, for the first Game.MaxPlayer slots. Each round's
		// three throws are set to -1, the seven additional values to 0, and the effect counters
		// are cleared. Those slots must be non-null.
		for (int i = 0; i < Game.MaxPlayer; i++)
		{
			for (int j = 0; j < Game.MaxRound; j++)
	 		{
				for (int k = 0; k < 3; k++)
				{
					Player [i].setData (j, k, -1);
				}
			}
			for (int j = 0; j < 7; j++)
			{
				Player[i].setAdditional(j,0);
			}
			Player [i].EffCountClear();
		}	
	}

	/// <summary>
	/// 得勝組別編號 獲得0 or 1 
	/// </summary>
	/// <returns>The team.</returns>
	public static int winTeam()
	{	
		// A tie returns -1 and leaves both ranks as they were. Otherwise the winning side's slot
		// gets rank 0 and the other gets rank 1.
		int _out  = -1;
		if (getTeamWinCount1 ()>getTeamWinCount2())
		{
			_out = 0;
			Player[0].rank = 0;
			Player[1].rank = 1;
		}
		else if (getTeamWinCount1 ()<getTeamWinCount2())
		{
			_out  = 1;
			Player[0].rank = 1;
			Player[1].rank = 0;
		}
		return _out;	
	}
}
