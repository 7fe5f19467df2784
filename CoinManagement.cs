/*
 * Shows the machine's coin totals and lets holders of the three listed card numbers reset the
 * current-month counter. Start shows or hides the reset control by the static cardNumber. It then
 * runs IE_GetTime, which asks the machine status API for the server time, or falls back to the
 * local clock shifted by CorrectionTime minutes. Either path loads GameSettingDatas and fills the
 * period text and both totals. Update turns key messages into an exit popup or a reset popup, with
 * LeftFunction and popupOpen recording which action the left key confirms. ReSetCoinCounter relies
 * on the time values and settings that IE_GetTime stored.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;
using MileRia.Assets.Script.Init.Network;
using I2.Loc;
using MileRia;

public class CoinManagement : MonoBehaviour 
{
    /// <summary>
    /// Parameterless callback type, used to remember which action the open popup confirms.
    /// </summary>
    public delegate void DoFunction();

    #region
    [SerializeField]
    Text timeText;
    [SerializeField]
    Text cumulativeCoin;
    [SerializeField]
    Text currentMonthCoin;

    [SerializeField]
    GameObject reSetCoinCounterObj;
    [SerializeField]
    Text macText;
    [SerializeField]
    GameObject ErrorIcon;

    string nowTime;
	#endregion 

	#region 其他物件
	GameSettingDatas gamesettingdatas;
	#endregion 

	#region 布林直
	bool canInit;
    /// <summary>
    /// True while a yes/no popup is shown; Update uses it to decide whether the left key opens the
    /// exit popup or confirms the open one.
    /// </summary>
    bool popupOpen = false;
    #endregion

    /// <summary>
    /// Action run when the left key is pressed with a popup open; it is always assigned in the same
    /// method that sets popupOpen to true.
    /// </summary>
    DoFunction LeftFunction;
    /// <summary>
    /// Static, so it holds whatever was assigned before this scene's Start runs; it is compared
    /// against three fixed card numbers.
    /// </summary>
    public static string cardNumber;
    /// <summary>
    /// Server time text with its quotes stripped; it is set only on the online path.
    /// </summary>
    string nowDate;
    /// <summary>
    /// Device clock captured on the offline path, before CorrectionTime is added.
    /// </summary>
    DateTime localTime;
    /// <summary>
    /// Tells ReSetCoinCounter whether to take the current time from nowDate or from localTime.
    /// </summary>
    bool isOnlineTime = false;
    void Start () 
	{
        // The same card check is repeated in OnReSetCoinCounterBtn, so the Up-key route is guarded
        // as well as the visible control.
        if (cardNumber == "ADMIN_CARD_1" || cardNumber == "ADMIN_CARD_2" || cardNumber == "ADMIN_CARD_3")
        {
            reSetCoinCounterObj.SetActive(true);
        }
        else
        {
            reSetCoinCounterObj.SetActive(false);
        }
        macText.text = "機器Mac : " + Game.Mac;
        // The time and the totals are filled in asynchronously, so until the coroutine ends the
        // labels keep their scene text.
        StartCoroutine(IE_GetTime());


    }

    System.Collections.IEnumerator IE_GetTime()
    {
        string json_str = null;
        //先判斷是否有網路，如果有則使用網路時間
        int _count = 0;
        // Polls at most 10 times with 0.2 s waits, about 2 seconds, and stops at the first
        // non-null reply.
        while (json_str == null && _count < 10)
        {
            json_str = API.GetMachineStatus(Game.GetMachine());
            yield return new WaitForSeconds(0.2f);
            _count++;
        }
        // An empty reply is treated like no reply and takes the offline path.
        if (!string.IsNullOrEmpty(json_str))
        {
            //網路可用
            isOnlineTime = true;
            var rootNode = I2.Loc.SimpleJSON.JSON.Parse(json_str);
            // ToString keeps the JSON quotes, so the error is compared with its quoted text; on
            // that error nothing is loaded or shown, yet isOnlineTime stays true.
            if (rootNode["error"].ToString() != "\"invalid mac\"")
            {
                gamesettingdatas = GameSettingDatas.GetInstance();
                gamesettingdatas.LoadData();

                // Strips the quotes from the serialized value so Convert.ToDateTime can parse it.
                var tempTime = System.Text.RegularExpressions.Regex.Replace(rootNode["server_time"].ToString(), "\"", "");
				nowDate = tempTime;
                DateTime currentTime = Convert.ToDateTime (nowDate);
                print("網路時間 : " + nowDate.ToString());
                // An empty start time means the counter was never reset, so a fixed placeholder
                // text replaces the date range.
                if (string.IsNullOrEmpty(gamesettingdatas.currentMonthCoinstartTime))
                    timeText.text = "尚未收帳";
                else
                {
                    DateTime tempsystemTime = Convert.ToDateTime(gamesettingdatas.currentMonthCoinstartTime);
                    // The range reads start ~ now, and month and day are not zero-padded, so month
                    // 3, day 5 prints as "3/5".
                    timeText.text = tempsystemTime.Year.ToString() + "/" + tempsystemTime.Month.ToString() + "/" + tempsystemTime.Day.ToString() + " ~ "
                           + currentTime.Year.ToString() + "/" + currentTime.Month.ToString() + "/" + currentTime.Day.ToString();
                }
                cumulativeCoin.text = gamesettingdatas.cumulativeCoin.ToString();
                currentMonthCoin.text = gamesettingdatas.currentMonthCoin.ToString();
            }
                
        }
        else
        {
            //網路不可用
            isOnlineTime = false;
            gamesettingdatas = GameSettingDatas.GetInstance();
            gamesettingdatas.LoadData();
            localTime = System.DateTime.Now;
            DateTime tempsystemTime;
            // A CorrectionTime of 0 is treated as no correction: the raw clock is used and the
            // error icon is shown.
            if (gamesettingdatas.CorrectionTime == 0)
            {
                tempsystemTime = localTime;
                ErrorIcon.SetActive(true);
            }
            else
                tempsystemTime = System.DateTime.Parse(localTime.AddMinutes(gamesettingdatas.CorrectionTime).ToString());
            if (string.IsNullOrEmpty(gamesettingdatas.currentMonthCoinstartTime))
                timeText.text = "尚未收帳";
            else
            {
                DateTime tempcurrentTime = Convert.ToDateTime(gamesettingdatas.currentMonthCoinstartTime);
                timeText.text = tempcurrentTime.Year.ToString() + "/" + tempcurrentTime.Month.ToString() + "/" + tempcurrentTime.Day.ToString() + " ~ "
                       + tempsystemTime.Year.ToString() + "/" + tempsystemTime.Month.ToString() + "/" + tempsystemTime.Day.ToString();
            }
            cumulativeCoin.text = gamesettingdatas.cumulativeCoin.ToString();
            currentMonthCoin.text = gamesettingdatas.currentMonthCoin.ToString();
        }
    }

    void Update()
    {
        // Only KeyUp, KeyLeft and KeyRight are handled; other messages are ignored.
        switch (Message.Recv)
        {
            case Message.KeyUp:
                // The reset popup opens only when no popup is showing, so repeated presses don't
                // stack popups.
                if (popupOpen == false)
                {
                    this.OnReSetCoinCounterBtn();
                }
                break;
            case Message.KeyLeft:
                if (popupOpen == false)
                {
                    this.OnBackToMenuBtn();
                }
                else
                {
                    // Runs the same action the popup's yes button would, then closes the popup.
                    LeftFunction();
                    this.ClosePopUp();
                }
                break;
            case Message.KeyRight:
                if (popupOpen == true)
                {
                    this.ClosePopUp();
                }
                break;
        }
    }

	public void OnBackToMenuBtn()
	{
        // Yes loads the menu scene; No only closes the popup.
        PopupSystem.DisplayYesNoMessage(ScriptLocalization.Get("Public_Exit"), ToMenu2D, ClosePopUp);
        LeftFunction = new DoFunction(this.ToMenu2D);
        popupOpen = true;
	}
    private void ToMenu2D()
    {
        Game.LoadLevel(SceneMenu.NewMenu2D);
    }
	public void OnReSetCoinCounterBtn()
	{
        if (cardNumber == "ADMIN_CARD_1" || cardNumber == "ADMIN_CARD_2" || cardNumber == "ADMIN_CARD_3")
        {
            PopupSystem.DisplayYesNoMessage(ScriptLocalization.Get("CoinManagement_ResetCoin"), ReSetCoinCounter, ClosePopUp);
            popupOpen = true;
            LeftFunction = new DoFunction(this.ReSetCoinCounter);
        }
    }

    /// <summary>
    /// Starts a new counting period at the current time: both ends of the range show today, the
    /// month counter goes to zero, and the start time is stored and saved. The cumulative total is
    /// left untouched.
    /// </summary>
    void ReSetCoinCounter()
    {
        DateTime tempsystemTime;
        if (isOnlineTime)
        {
            tempsystemTime = System.Convert.ToDateTime(nowDate);
        }
        else
        {
            tempsystemTime = System.DateTime.Parse(localTime.AddMinutes(gamesettingdatas.CorrectionTime).ToString());
        }
        // Both branches write the same text, a range that starts and ends on the reset day.
        if (string.IsNullOrEmpty(gamesettingdatas.currentMonthCoinstartTime))
            timeText.text = tempsystemTime.Year.ToString() + "/" + tempsystemTime.Month.ToString() + "/" + tempsystemTime.Day.ToString() + " ~ "
                       + tempsystemTime.Year.ToString() + "/" + tempsystemTime.Month.ToString() + "/" + tempsystemTime.Day.ToString();
        else
            timeText.text = tempsystemTime.Year.ToString() + "/" + tempsystemTime.Month.ToString() + "/" + tempsystemTime.Day.ToString() + " ~ "
                           + tempsystemTime.Year.ToString() + "/" + tempsystemTime.Month.ToString() + "/" + tempsystemTime.Day.ToString();
        currentMonthCoin.text = 0.ToString();
        if (isOnlineTime)
        {
            // The stored start is the server time text when online, or the corrected local time's
            // default string when offline; both are read back later with Convert.ToDateTime.
            gamesettingdatas.currentMonthCoinstartTime = nowDate;
        }
        else
        {
            gamesettingdatas.currentMonthCoinstartTime = localTime.AddMinutes(gamesettingdatas.CorrectionTime).ToString();
        }

        gamesettingdatas.currentMonthCoin = 0;
        // Saving makes the next IE_GetTime load show the reset period and the zero count.
        gamesettingdatas.SaveSettingData();
    }

    /// <summary>
    /// Clears the popup and lets the left key mean exit again.
    /// </summary>
    void ClosePopUp()
    {
        PopupSystem.ClearPopup();
        popupOpen = false;
    }
}
