/// <summary>
/// 場景
/// </summary>
using UnityEngine;

public static class SceneMenu
{	
	/// <summary>
	/// Each constant is an index into sceneName, so the constants and the array must stay in the
	/// same order.
	/// </summary>
	public static int Init = 0;
    public static int Loading = 1;
    public static int Menu = 2;
    public static int CountUp = 3;
    public static int OI = 4;
    public static int Cricket = 5;
    public static int Online = 6;
    public static int GameOver = 7;
    public static int CalsaTroPK = 8;
    public static int CardLogin = 9;
    public static int GameManager = 10;
    public static int OpenGame = 11;
    public static int FinalTotalScore = 12;
    public static int NewMenu2D = 13;
    public static int Menu2D = 14;
    public static int CalsaTroLeague = 15;
    public static int BoardInspection = 16;
    public static int CoinManagement = 17;
    public static int PlayerLogin = 18;
    public static int Mall = 19;

    /// <summary>
    /// Names are matched against Application.loadedLevelName and are not always spelled like their
    /// constant, e.g. Online maps to OnlineMenu and GameManager to GameManager_resource.
    /// </summary>
    public static string[] sceneName = new string[]    
    {
        "Init",
        "Loading",
        "Menu",
        "CountUp",
        "OI",
        "Cricket",
        "OnlineMenu",
        "GameOver",
        "CalsaTroPK",
        "cardLogin",
        "GameManager_resource",
        "OpenGame",
        "FinalTotalScore",
        "NewMenu2D",
        "Menu2D",
        "CalsaTroLeague",
        "BoardInspection",
        "CoinManagement",
        "PlayerLogin",
        "Mall"
    };

    /// <summary>
    /// True when the loaded scene is CountUp, OI, Cricket or GameManager, but false while
    /// Application.isLoadingLevel reports a load in progress.
    /// </summary>
    public static bool InGame
    {
        get 
        {
            if (!Application.isLoadingLevel)
            {
                if (Application.loadedLevelName == sceneName[CountUp])
                {
                    return true;
                }
                else if (Application.loadedLevelName == sceneName[OI])
                {
                    return true;
                }
                else if (Application.loadedLevelName == sceneName[Cricket])
                {
                    return true;
                }
                else if (Application.loadedLevelName == sceneName[GameManager])
                {
                    return true;
                }
            }
            return false;
        }
    }

    /// <summary>
    /// Checks the same four scenes as InGame but does not consult Application.isLoadingLevel, so
    /// the two can disagree while a level is loading.
    /// </summary>
    public static bool IsInGame()
    {
        if (Application.loadedLevelName == sceneName[CountUp])
        {
            return true;
        }
        else if (Application.loadedLevelName == sceneName[OI])
        {
            return true;
        }
        else if (Application.loadedLevelName == sceneName[Cricket])
        {
            return true;
        }
        else if (Application.loadedLevelName == sceneName[GameManager])
        {
            return true;
        }
        return false;
    }
}
