/*
 * Handles clicks on online-menu buttons, branching on the clicked object's name. backBtn returns
 * to the menu. ConfirmBtn checks the timeout, online state and selected player, and maps the shown
 * game name to a GameType, gating some games on the opponent's version. It then checks coins and
 * either opens a settings panel or sends an invite and shows a waiting dialog. RightButton undoes
 * the pending invite or incoming request and returns to the player list; LeftButton only hides the
 * dialog. The static mode flags carry the 501/701 choice to other code.
 */
using UnityEngine;
using System;
using UnityEngine.SceneManagement;
using MileRia.Assets.Script.Init.Network;
using I2.Loc;

public class onlineMenuEvent : MonoBehaviour
{
    /// <summary>
    /// Set when 501 or 701 is confirmed against a new enough opponent; either flag routes Confirm
    /// to the OI settings panel.
    /// </summary>
    public static bool isGame501_MOD = false; 
    public static bool isGame701_MOD = false;

    public static bool isStakeGames = false;
    public double otherPlayerVer = 0;

    public void OnMouseUp()
    {
        if (gameObject.name == "backBtn")
        {
            Game.PlayAudio(AudioName.Back);
            Game.LoadLevel(SceneMenu.Menu);
        }
        else if (gameObject.name == "ConfirmBtn")
        {
            // The bet and the text under the Canvas are reset before any check, so they are
            // cleared even when Confirm returns early.
            onlineOISetting.StakeVpoint_bet = (int)0;

            GameObject.Find("/Canvas").transform.GetChild(1).gameObject.transform.GetChild(0).gameObject.transform.GetChild(6).gameObject.transform.GetChild(2).gameObject.transform.GetComponent<UnityEngine.UI.Text>().text = string.Empty;

            if (onlineMenuSystem.isTimeout == true)
            {
                Game.LoadLevel(SceneMenu.Menu);
                return;
            }
            // Confirm acts only while the player list is showing, a player is selected and that
            // player is not already in a game.
            if (Online.State != OnlineState.Playerlist)
            {
                return;
            }
            if (OnlinePlayer.SelectedPlayer == null)
            {
                return;
            }
            if (OnlinePlayer.SelectedPlayer.inGame == true)
            {
                Game.PlayAudio(AudioName.Wrong);
                Game.PlayAudio(AudioName.Wrong); 
                return;
            }
            Game.PlayAudio(AudioName.Correct);
            Game.PlayAudio(AudioName.Correct);

            //將字串型態的ver 轉換成浮點數型態儲存
            double.TryParse(OnlinePlayer.SelectedPlayer.ver, out otherPlayerVer);
            // If the version string does not parse, otherPlayerVer becomes 0, which is below every
            // version threshold that follows.
            Debug.Log(otherPlayerVer);
            //選取一個以上的玩家
            if (OnlinePlayer.SelectedPlayer != null)
            {
                // The game is chosen from the text on the game name object. Count Up sets only
                // OnlinePlayer.GameType and leaves Game.Type unchanged.
                if (GameObject.Find("/btn/gameName/GameObject").GetComponent<TextMesh>().text == "Count Up")
                {
                    OnlinePlayer.GameType = GameType.CountUp;
                }
                else if (GameObject.Find("/btn/gameName/GameObject").GetComponent<TextMesh>().text == "501")
                {
                    // 501 is never refused: versions below 1.23 play plain OI_501, and newer ones
                    // also set the 501 mode flag.
                    if (otherPlayerVer < 1.23)
                    {
                        OnlinePlayer.GameType = GameType.OI_501;
                        Game.Type = GameType.OI_501;
                    }
                    else
                    {
                        OnlinePlayer.GameType = GameType.OI_501;
                        Game.Type = GameType.OI_501;
                        isGame501_MOD = true;
                    }
                }
                else if (GameObject.Find("/btn/gameName/GameObject").GetComponent<TextMesh>().text == "701")
                {
                    // 701 needs version 1.32, while Sniper and TicTacToe need 1.24. Older
                    // opponents get the version tip and nothing is sent; for example, version 1.30
                    // passes Sniper but not 701.
                    if (otherPlayerVer < 1.32)
                    {
                        PopupSystem.DisplayHintMessage(ScriptLocalization.Get("MileRia_Version_Tip"));
                        Message.Enter += PopupSystem.HitMessageCloseFoeKeyBoard;
                        return;
                    }
                    else
                    {
                        OnlinePlayer.GameType = GameType.OI_701;
                        Game.Type = GameType.OI_701;
                        isGame701_MOD = true;
                    }
                }
                else if (GameObject.Find("/btn/gameName/GameObject").GetComponent<TextMesh>().text == "Cricket")
                {
                    OnlinePlayer.GameType = GameType.Cricket;
                    Game.Type = GameType.Cricket;
                }
                else if (GameObject.Find("/btn/gameName/GameObject").GetComponent<TextMesh>().text == "Sniper")
                {
                    if (otherPlayerVer < 1.24)
                    {
                        PopupSystem.DisplayHintMessage(ScriptLocalization.Get("MileRia_Version_Tip"));
                        Message.Enter += PopupSystem.HitMessageCloseFoeKeyBoard;
                        return;
                    }
                    else
                    {
                        OnlinePlayer.GameType = GameType.GameSniper;
                        Game.Type = GameType.GameSniper;
                    }
                }
                else if (GameObject.Find("/btn/gameName/GameObject").GetComponent<TextMesh>().text == "TicTacToe")
                {
                    if (otherPlayerVer < 1.24)
                    {
                        PopupSystem.DisplayHintMessage(ScriptLocalization.Get("MileRia_Version_Tip"));
                        Message.Enter += PopupSystem.HitMessageCloseFoeKeyBoard;
                        return;
                    }
                    else
                    {
                        OnlinePlayer.GameType = GameType.TicTacToe;
                        Game.Type = GameType.TicTacToe;
                    }
                }
                int CoinNum = 0;

                // A positive result is the number of coins still needed. In that case the mode
                // flag is cleared so it does not carry into a later Confirm.
                CoinNum = onlineMenuSystem.CheckMoney(OnlinePlayer.GameType);
                if (CoinNum > 0)
                {
                    PopupSystem.DisplayHintMessage("Please insert " + CoinNum + "coin(s) to continue");
                    if (isGame501_MOD)
                    {
                        isGame501_MOD = false;
                    }
                    else if (isGame701_MOD)
                    {
                        isGame701_MOD = false;
                    }
                    return;
                }
              
                // Routing order: a mode flag opens the OI settings first, then gambling with
                // Cricket opens the stake settings, and only otherwise is the invite sent.
                if (isGame501_MOD || isGame701_MOD) {

                    GameObject.Find("Canvas").GetComponent<onlineOISetting>().settingOISettingOn();
                } else if (DevelopMenu.Gambling && OnlinePlayer.GameType == GameType.Cricket) {
                    GameObject.Find("Canvas").GetComponent<onlineOISetting>().settingStakeSettingOn();

                } else {

                    //廣播訊息請求加入
                    GameObject.Find("/MessageObject/").transform.GetChild(1).gameObject.SetActive(true);
                    GameObject.Find("/MessageObject/MessageGame/Main/Text").GetComponent<TextMesh>().text = ScriptLocalization.Get("OnlineMenu_TxtWait") + OnlinePlayer.SelectedPlayer.name + ScriptLocalization.Get("OnlineMenu_TxtResponses");
                    // Child 3 of the dialog is hidden while waiting; RightButton shows it again.
                    GameObject.Find("/MessageObject/").transform.GetChild(1).GetChild(3).gameObject.SetActive(false);
                    GameObject.Find("/MessageObject/MessageGame/RightButton/Text").GetComponent<TextMesh>().text = ScriptLocalization.Get("OnlineMenu_TxtCancel");
                    // The game type is sent as its integer value in string form. Setting the state
                    // to Invite is what lets RightButton cancel the invite.
                    Online.Invite(OnlinePlayer.SelectedPlayer.id, ((int)OnlinePlayer.GameType).ToString());
                    Online.State = OnlineState.Invite;
                }
            }
        }
        else if (gameObject.name == "LeftButton")
        {
            // Hides the dialog without changing Online.State.
            GameObject.Find("/MessageObject/").transform.GetChild(1).gameObject.SetActive(false);
            return;
        }
        else if (gameObject.name == "RightButton")
        {
            Game.PlayAudio(AudioName.Back);
            GameObject.Find("/MessageObject").transform.GetChild(1).gameObject.SetActive(false);
            GameObject.Find("/MessageObject").transform.GetChild(1).GetChild(3).gameObject.SetActive(true);
            // What is undone depends on the state: an open invite is cancelled, an incoming
            // request is declined with "false" and the opponent cleared, and in the offline state
            // the selection is cleared.
            if (Online.State == OnlineState.Invite)
            {
                if (OnlinePlayer.SelectedPlayer != null)
                {
                    Online.CancleInvite(OnlinePlayer.SelectedPlayer.id);
                }
            }
            else if (Online.State == OnlineState.Response)
            {
                if (OnlinePlayer.OpponentPlayer != null)
                {
                    Online.Response(OnlinePlayer.OpponentPlayer.id, ((int)OnlinePlayer.GameType).ToString(), "false");
                    OnlinePlayer.OpponentPlayer = null;
                }
            }
            else if (Online.State == OnlineState.Offline)
            {
                OnlinePlayer.SelectedPlayer = null;
            }
            // Every path ends back in the player-list state.
            Online.State = OnlineState.Playerlist;
        }
    }
}
