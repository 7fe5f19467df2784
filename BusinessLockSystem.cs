/*
 * In business mode, periodically asks the server whether this machine is locked and shows the
 * matching popup. CheckLock starts IE_WaitChahBoxConnect, which waits for a machine id of at least
 * 11 characters and then schedules CheckCashBoxIsLock every BUSINESS_CHECK_CASHBOX_IsLOCK_TIME
 * minutes; each run polls the status API and reads the JSON reply. IE_PingSever separately resets
 * the stored offOnlineTime to 0 whenever a connectivity probe succeeds.
 */
using System.Collections;
using UnityEngine;

using MileRia.Assets.Script.Init.Network;
using I2.Loc;
using UnityEngine.UI;

public class BusinessLockSystem : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so it refers to the most recently awakened instance.
    /// </summary>
    public static BusinessLockSystem instance;
    int checkTime = 2;//如果間隔時間大於（分鐘）進行檢查；
    void Awake()
    {
        instance = this;
    }
    void Start()
    {

    }

    public void CheckLock()
    {
        if (GlobalData.IsBusiness)
        {
            StartCoroutine(IE_WaitChahBoxConnect());
        }
    }

    void Update()
    {

    }

    private void CheckOfflineTimeisExceeds()
    {
    }

    private void PingSever()
    {
        StartCoroutine(IE_PingSever());
    }
    IEnumerator IE_PingSever()
    {
        WWW www = new WWW(System.Environment.GetEnvironmentVariable("DARTS_SERVER") is string server ? "http://" + server + "/" : "https://www.baidu.com/");
        yield return www;
        // Any successful web request counts as being online.
        if (string.IsNullOrEmpty(www.error))
        {
            PlayerPrefs.SetInt("offOnlineTime", 0);
        }

        Ping _ping = new Ping("223.5.5.5");
        yield return new WaitForSeconds(1f);
        // Each ping gets one second; an unfinished ping or a non-positive time changes nothing.
        if (_ping.isDone)
        {
            if (_ping.time > 0)
            { //當ping 能get 到時間就連接上網路
                PlayerPrefs.SetInt("offOnlineTime", 0);
            }
        }

        _ping = new Ping("114.114.114.114");
        yield return new WaitForSeconds(1f);
        if (_ping.isDone)
        {
            if (_ping.time > 0)
            { //當ping 能get 到時間就連接上網路
                PlayerPrefs.SetInt("offOnlineTime", 0);
            }
        }
    }

    IEnumerator IE_WaitChahBoxConnect()
    {
        while (Game.GetMachine().Length < 11)
        {
            yield return new WaitForSeconds(1);
        }
        // The repeat rate is in seconds, hence the factor 60; the first check runs immediately.
        InvokeRepeating("CheckCashBoxIsLock", 0, GlobalData.BUSINESS_CHECK_CASHBOX_IsLOCK_TIME * 60);
    }


    private void CheckCashBoxIsLock()
    {
        StartCoroutine(IE_CheckCashBoxIsLock());
    }
    IEnumerator IE_CheckCashBoxIsLock()
    {
        string json_str = null;
        // A null result is retried every 0.2 s; an empty string ends the loop and skips parsing.
        while (json_str == null)
        {
            json_str = MileRia.Assets.Script.Init.Network.API.GetMachineStatus(Game.GetMachine());
            yield return new WaitForSeconds(0.2f);
        }
        if (!string.IsNullOrEmpty(json_str))
        {
            I2.Loc.SimpleJSON.JSONNode node = I2.Loc.SimpleJSON.JSON.Parse(json_str);
            // The literal includes quotes because ToString returns the node in its JSON form.
            if (node["error"].ToString() == "\"invalid mac\"")
            {
                GameObject.Find("PopupManager").transform.Find("LockGameMessage_InvalidMac").gameObject.SetActive(true);
            }
            else
            {
                if (node["is_locked"].AsBool == true)
                {
                    GameObject lockMsg = GameObject.Find("PopupManager").transform.Find("LockGameMessage_ConnectFee").gameObject;
                    lockMsg.SetActive(true);
                    lockMsg.transform.Find("Text").GetComponent<Text>().text = "Mac : " + Game.GetMachine() + "\n" + ScriptLocalization.Get("Business_MachineLock");
                }
                else
                {
                    if (IsAfterLock(node["server_time"], node["lock_after"]))
                    {
                    }
                }
            }
        }
    }

    private bool IsAfterLock(string p_severTime, string p_lockAfter)
    {
        // Convert.ToDateTime throws FormatException on text it cannot parse. The result is true
        // when the server time is at or after the lock time.
        System.DateTime serverTime = System.Convert.ToDateTime(p_severTime);
        System.DateTime lockAfter = System.Convert.ToDateTime(p_lockAfter);
        if (System.DateTime.Compare(serverTime, lockAfter) >= 0)
        {
            return true;
        }
        else
        {
            return false;
        }
    }
}
