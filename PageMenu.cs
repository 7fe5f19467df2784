/*
 * Handles the main menu buttons: changing to the login or setting pages through UIManager,
 * guarding entry to online VS, relaunching the last played game and labelling that button.
 * BtnLastGame and reFreshLastGameText branch on Game.Type in the same order, so the label names
 * the mode the button will start. Game, GamePK and PlayerInfoPool are shared static state read and
 * written here, and starting a game means setting those fields before calling Game.LoadLevel.
 * OnGoSetting is a static event raised when the setting page is opened from this menu.
 */
using I2.Loc;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>PageMenu</summary>
public class PageMenu : PageBase
{
    /// <summary>
    /// Parameterless callback type used by OnGoSetting.
    /// </summary>
    public delegate void Function();

    /// <summary>
    /// Static, so handlers are attached to the class and not to one page instance. Within this
    /// class it is raised only from BtnGoSetting.
    /// </summary>
    public static event Function OnGoSetting;

    #region Button Event

    public void BtnGoLogin()
    {
        UIManager.UI_MANAGER.ChangePage(UIManager.UI_MANAGER.LOGIN);
    }

    public void BtnGoVSOnline()
    {
        // Any status other than 1 from PublicStuShow.s_getBTstu blocks entry and shows the
        // bluetooth hint.
        if (PublicStuShow.s_getBTstu() != 1)
        {
            // The menu collider is closed while the hint popup is up and reopened by the popup's
            // callback, so the menu cannot be clicked behind it.
            MainMenuEnter.ColliderClose();
            PopupSystem.DisplayHintMessage(ScriptLocalization.Get("Popup_BTHint"), MainMenuEnter.ColliderOpen);
            return;
        }
        // Online VS also needs at least one logged-in player in PlayerInfoPool.
        if (PlayerInfoPool.playerAmount == 0)
        {
            MainMenuEnter.ColliderClose();
            PopupSystem.DisplayHintMessage(ScriptLocalization.Get("Popup_LoginHint"), MainMenuEnter.ColliderOpen);
        }
        else
        {
            Game.LoadLevel(6);
        }
    }

    public void BtnGoSetting()
    {
        // 改以改變物件transform進出場 for Tween
        UIManager.UI_MANAGER.ChangePage(UIManager.UI_MANAGER.SETTING);
        // After the page change the setting page is marked open, and the page-change overlay is
        // activated and faded in. nowPage is then set to Setting before ChangeNameColor runs, so
        // that call sees the setting page.
        UIManager.UI_MANAGER.SETTING.isOpen = true;
        UIManager.UI_MANAGER.pageChange.SetActive(true);
        UIManager.UI_MANAGER.pageChange.GetComponent<PageChange>().FadeIn();
        UIManager.UI_MANAGER.pageChange.GetComponent<PageChange>().nowPage = NowPage.Setting;

        // 根據是哪個Page 決定哪個page的字體要改變顏色
        UIManager.UI_MANAGER.pageChange.GetComponent<PageChange>().ChangeNameColor();

        // 傳送bluetooth狀態改變
        if (OnGoSetting != null) OnGoSetting();
    }

    public void BtnNews()
    {
    }

    public void BtnGames()
    {
        // Only writes this value into the shared Message.Recv field; no page change happens here.
        Message.Recv = 84;
    }

    /// <summary>
    /// Relaunches whatever game type is still stored in Game.Type from the last session.
    /// </summary>
    public void BtnLastGame()
    {
        // With no previous game, this starts a default count01 game with a 501 maximum score, 15
        // rounds, no teams and a fresh player array, through the card login scene.
        if (Game.Type == GameType.NONE)
        {
            Game.MaxScore = 501; Game.MaxRound = 15; Game.Type = GameType.count01; Game.IsTeam = false;
            Game.Player = new PlayerObject[Game.MaxPlayer];
            Game.LoadLevel(SceneMenu.CardLogin);
        }
        else if (Game.Type == GameType.GAME_IxleRio_Fighting7 || Game.Type == GameType.GAME_IxleRio_HitOrDrink || Game.Type == GameType.GAME_IxleRio_OldNeCA || Game.Type == GameType.GAME_IxleRio_Wildcard)
        {
            // The four game types tested above are not relaunched themselves; they fall back to
            // the same default 501 setup.
            Game.MaxScore = 501; Game.MaxRound = 15; Game.Type = GameType.count01; Game.IsTeam = false;
            Game.Player = new PlayerObject[Game.MaxPlayer];
            Game.LoadLevel(SceneMenu.CardLogin);
        }
        else if (Game.Type == GameType.VS)
        {
            // VS games return to the ViewMenu component on the object named View. It starts either
            // the online match or an open match, passing the stored team flag, maximum round and
            // match type as an int.
            if (GamePK.MatchType == GamePK.MatchTypeEnum.CALSATRO_ONLINE_MATCH)
            {
                GameObject.Find("View").GetComponent<ViewMenu>().startSuperVgames();
            }
            else
            {
                GameObject.Find("View").GetComponent<ViewMenu>().startOpenMatch(Game.IsTeam, GamePK.CynoNixPKGameMaxRound, (int)GamePK.MatchType);
            }
        }
        else if (Game.Type == GameType.VSBT)    // for VS BT
        {
            // Resets the round counter and allocates both winner flag arrays with one slot per
            // round. For example, CynoNixPKGameMaxRound = 3 gives two int[3] arrays of zeros.
            if (GamePK.CynoNixPKGameNowRound != 0) { GamePK.CynoNixPKGameNowRound = 0; }
            GamePK.CalsaTroWinnerFlag1 = new int[GamePK.CynoNixPKGameMaxRound];
            GamePK.CalsaTroWinnerFlag2 = new int[GamePK.CynoNixPKGameMaxRound];

            // The chosen maximum-score enum picks the 01 variant: score301 gives count301,
            // score501 gives count01, scrore701 gives count701. Any other value leaves GamePK.Type
            // unchanged.
            if (GamePK.Game01MaxScore == GamePK.Game01MaxScoreEnum.score301)
            {
                GamePK.Type = GameType.count301;
            }
            else if (GamePK.Game01MaxScore == GamePK.Game01MaxScoreEnum.score501)
            {

                GamePK.Type = GameType.count01;
            }
            else if (GamePK.Game01MaxScore == GamePK.Game01MaxScoreEnum.scrore701)
            {
                GamePK.Type = GameType.count701;
            }
            Game.Player = new PlayerObject[Game.MaxPlayer];
            GamePK.CalsaTroCode = GamePK.CalsaTroPKenum.BNSHOW;
            Game.LoadLevel(SceneMenu.CardLogin);
        }
        else
        {
            // Any other type keeps its stored settings and reloads the card login scene directly.
            Game.LoadLevel(SceneMenu.CardLogin);
        }
    }

    #endregion Button Event

    // refresh for Last Game Text
    public void reFreshLastGameText()
    {
        // Default label, kept when Game.Type matches no branch or case below.
        string text = "501";
        if (Game.Type == GameType.NONE)
        {
            // Each branch reads a localization term and falls back to an enum name when the
            // translation is empty. NONE and the four fallback types show the 501 label because
            // BtnLastGame starts count01 for them.
            text = string.IsNullOrEmpty(ScriptLocalization.Get("Menu_TxtGame501", false)) ? GameType.count01.ToString() : ScriptLocalization.Get("Menu_TxtGame501", false);
        }
        else if (Game.Type == GameType.GAME_IxleRio_Fighting7 || Game.Type == GameType.GAME_IxleRio_HitOrDrink || Game.Type == GameType.GAME_IxleRio_OldNeCA || Game.Type == GameType.GAME_IxleRio_Wildcard)
        {
            text = string.IsNullOrEmpty(ScriptLocalization.Get("Menu_TxtGame501", false)) ? GameType.count01.ToString() : ScriptLocalization.Get("Menu_TxtGame501", false);
        }
        else if (Game.Type == GameType.VS)
        {
            // Same split as BtnLastGame: online match or open match. The open-match fallback uses
            // the VSOPEN enum name.
            if (GamePK.MatchType == GamePK.MatchTypeEnum.CALSATRO_ONLINE_MATCH)
            {
                text = string.IsNullOrEmpty(ScriptLocalization.Get("Menu_TxtGameSuperV", false)) ? GameType.VS.ToString() : ScriptLocalization.Get("Menu_TxtGameSuperV", false);
            }
            else
            {
                text = string.IsNullOrEmpty(ScriptLocalization.Get("Menu_TxtGameOPEN", false)) ? GameType.VSOPEN.ToString() : ScriptLocalization.Get("Menu_TxtGameOPEN", false);
            }
        }
        else if (Game.Type == GameType.VSBT)
        {
            text = string.IsNullOrEmpty(ScriptLocalization.Get("Menu_TxtTitleVsMode", false)) ? GameType.VSBT.ToString() : ScriptLocalization.Get("Menu_TxtTitleVsMode", false);
        }
        else
        {
            // The remaining types map one to one to a Menu_TxtGame term. For example, count301
            // with an empty translation shows the text count301.
            switch (Game.Type)
            {
                case GameType.COUNT_UP:
                    text = string.IsNullOrEmpty(ScriptLocalization.Get("Menu_TxtGameCountUp", false)) ? Game.Type.ToString() : ScriptLocalization.Get("Menu_TxtGameCountUp", false); break;
                case GameType.count301:
                    text = string.IsNullOrEmpty(ScriptLocalization.Get("Menu_TxtGame301", false)) ? Game.Type.ToString() : ScriptLocalization.Get("Menu_TxtGame301", false); break;
                case GameType.count01:
                    text = string.IsNullOrEmpty(ScriptLocalization.Get("Menu_TxtGame501", false)) ? Game.Type.ToString() : ScriptLocalization.Get("Menu_TxtGame501", false); break;
                case GameType.count701:
                    text = string.IsNullOrEmpty(ScriptLocalization.Get("Menu_TxtGame701", false)) ? Game.Type.ToString() : ScriptLocalization.Get("Menu_TxtGame701", false); break;
                case GameType.count901:
                    text = string.IsNullOrEmpty(ScriptLocalization.Get("Menu_TxtGame901", false)) ? Game.Type.ToString() : ScriptLocalization.Get("Menu_TxtGame901", false); break;
                case GameType.count1101:
                    text = string.IsNullOrEmpty(ScriptLocalization.Get("Menu_TxtGame1101", false)) ? Game.Type.ToString() : ScriptLocalization.Get("Menu_TxtGame1101", false); break;
                case GameType.count1301:
                    text = string.IsNullOrEmpty(ScriptLocalization.Get("Menu_TxtGame1301", false)) ? Game.Type.ToString() : ScriptLocalization.Get("Menu_TxtGame1301", false); break;
                case GameType.count1501:
                    text = string.IsNullOrEmpty(ScriptLocalization.Get("Menu_TxtGame1501", false)) ? Game.Type.ToString() : ScriptLocalization.Get("Menu_TxtGame1501", false); break;
                case GameType.cricket200:
                    text = string.IsNullOrEmpty(ScriptLocalization.Get("Menu_TxtGameCricket200", false)) ? Game.Type.ToString() : ScriptLocalization.Get("Menu_TxtGameCricket200", false); break;
                case GameType.lowball:
                    text = string.IsNullOrEmpty(ScriptLocalization.Get("Menu_TxtGameLowBall", false)) ? Game.Type.ToString() : ScriptLocalization.Get("Menu_TxtGameLowBall", false); break;
                case GameType.hidden:
                    text = string.IsNullOrEmpty(ScriptLocalization.Get("Menu_TxtGameHidden", false)) ? Game.Type.ToString() : ScriptLocalization.Get("Menu_TxtGameHidden", false); break;
                case GameType.ct:
                    text = string.IsNullOrEmpty(ScriptLocalization.Get("Menu_TxtGameCT", false)) ? Game.Type.ToString() : ScriptLocalization.Get("Menu_TxtGameCT", false); break;
                case GameType.wildCard:
                    text = string.IsNullOrEmpty(ScriptLocalization.Get("Menu_TxtGameWildCard", false)) ? Game.Type.ToString() : ScriptLocalization.Get("Menu_TxtGameWildCard", false); break;
                case GameType.hammer:
                    text = string.IsNullOrEmpty(ScriptLocalization.Get("Menu_TxtGameHammer", false)) ? Game.Type.ToString() : ScriptLocalization.Get("Menu_TxtGameHammer", false); break;
                case GameType.TEAM_CRICKET:
                    text = string.IsNullOrEmpty(ScriptLocalization.Get("Menu_TxtGameTeamCricket", false)) ? Game.Type.ToString() : ScriptLocalization.Get("Menu_TxtGameTeamCricket", false); break;
                case GameType.hunter301:
                    text = string.IsNullOrEmpty(ScriptLocalization.Get("Menu_TxtGameHunter301", false)) ? Game.Type.ToString() : ScriptLocalization.Get("Menu_TxtGameHunter301", false); break;
                case GameType.bermuda:
                    text = string.IsNullOrEmpty(ScriptLocalization.Get("Menu_TxtGameBermuda", false)) ? Game.Type.ToString() : ScriptLocalization.Get("Menu_TxtGameBermuda", false); break;
                case GameType.ticTicToe:
                    text = string.IsNullOrEmpty(ScriptLocalization.Get("Menu_TxtGameTicTicToe", false)) ? Game.Type.ToString() : ScriptLocalization.Get("Menu_TxtGameTicTicToe", false); break;
                case GameType.expedition:
                    text = string.IsNullOrEmpty(ScriptLocalization.Get("Menu_TxtGameExpedition", false)) ? Game.Type.ToString() : ScriptLocalization.Get("Menu_TxtGameExpedition", false); break;
                case GameType.hitOrDrink:
                    text = string.IsNullOrEmpty(ScriptLocalization.Get("Menu_TxtGameHitOrDrink", false)) ? Game.Type.ToString() : ScriptLocalization.Get("Menu_TxtGameHitOrDrink", false); break;
                case GameType.bigBull:
                    text = string.IsNullOrEmpty(ScriptLocalization.Get("Menu_TxtGameBigBull", false)) ? Game.Type.ToString() : ScriptLocalization.Get("Menu_TxtGameBigBull", false); break;
                case GameType.russian:
                    text = string.IsNullOrEmpty(ScriptLocalization.Get("Menu_TxtGameRussian", false)) ? Game.Type.ToString() : ScriptLocalization.Get("Menu_TxtGameRussian", false); break;
                case GameType.fightingSeven:
                    text = string.IsNullOrEmpty(ScriptLocalization.Get("Menu_TxtGameFightingSeven", false)) ? Game.Type.ToString() : ScriptLocalization.Get("Menu_TxtGameFightingSeven", false); break;
                case GameType.beerHunter:
                    text = string.IsNullOrEmpty(ScriptLocalization.Get("Menu_TxtGameBeerHunter", false)) ? Game.Type.ToString() : ScriptLocalization.Get("Menu_TxtGameBeerHunter", false); break;
                case GameType.HouseRace:  //初學練習：指哪射哪
                    text = string.IsNullOrEmpty(ScriptLocalization.Get("Menu_TxtGameHouseRace", false)) ? Game.Type.ToString() : ScriptLocalization.Get("Menu_TxtGameHouseRace", false); break;
                case GameType.Archery:    //初學練習：拉弓射擊
                    text = string.IsNullOrEmpty(ScriptLocalization.Get("Menu_TxtGameArchery", false)) ? Game.Type.ToString() : ScriptLocalization.Get("Menu_TxtGameArchery", false); break;
                case GameType.Sniper:     //初學練習：神槍手
                    text = string.IsNullOrEmpty(ScriptLocalization.Get("Menu_TxtGameSniper", false)) ? Game.Type.ToString() : ScriptLocalization.Get("Menu_TxtGameSniper", false); break;
                // Types without a case keep the default text 501.
                default:
                    break;
            }
        }

        // for text refresh
        GameObject.Find("BtnGoLastGame").GetComponent<Text>().text = text;
        Debug.Log("Last Game refreshed.");
    }
}
