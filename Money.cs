/*
 * Keeps this machine's coin balance as two running totals, inserted and consumed, in a MoneyPool
 * persisted through a DataSaver named MoneyPool; the balance is their difference. MoneyCheck, Get
 * and Set each load the pool on first use, so any of them may run first. MoneyCheck merges the
 * totals with the server's, while Insert and Consume change them through Set. Both MoneyCheck and
 * Set clamp consumption to insertion before saving, so the balance never goes negative.
 */
using I2.Loc.SimpleJSON;
using System;
using System.Collections;
using UnityEngine;
using MileRia.Assets.Script.Init.Network;


public static class Money
{
    /// <summary>
    /// key in : 塞進MoneyPool key out : 外部 consume InsertMoney function
    /// key in.. consume : consume function InsertMoney : InsertMoney function 接收
    /// </summary>
    static DataSaver DS = null;
    public static MoneyPool MP = null;
    /// <summary>
    /// Lock for MoneyCheck: 0 means free, 1 means held, and each waiting call raises it by one per
    /// second.
    /// </summary>
    static int lock_check = 0;
    /// <summary>
    /// Numbers each MoneyCheck call so that a waiting call can tell whether a newer one has
    /// arrived.
    /// </summary>
    static int check_count = 0;

    public static readonly System.Object lockWWW = new System.Object();

    public static IEnumerator MoneyCheck(UnityEngine.Events.UnityAction afterAction = null)
    {
        // Does nothing unless Game.isBusiness is set.
        if (!Game.isBusiness)
        {
            yield break;
        }

        while (string.IsNullOrEmpty(Game.GetMachine()))
        {
            yield return new WaitForSeconds(0.5f);
        }

        check_count++;
        int myid = check_count;

        // Waits while another check holds the lock. A waiter that is no longer the latest call
        // quits, so only the newest keeps waiting. Each second adds one, so after about 19 seconds
        // the value reaches 20 and the newest waiter proceeds even if the holder has not released.
        while (lock_check > 0 && lock_check < 20)
        {
            if (myid != check_count)
            {
                Debug.Log("######    CHECK MONEY BREAK " + myid);
                //調到最後一個
                yield break;
            }
            lock_check++;
            yield return new WaitForSeconds(1f);
        }
        lock_check = 1;
        Debug.Log("######    CHECK MONEY " + myid);

        if (DS == null)
        {
            DS = new DataSaver("MoneyPool");
            MP = (MoneyPool)DS.Load();
            if (MP == null) { MP = new MoneyPool(); }
            Debug.Log("#Money Check DS " + MP.MoneyInsert + " " + MP.MoneyConsume);
        }

        string jsonTxt = null;
        // Retries every 0.2 seconds until the upload returns non-null; an empty reply is then
        // reported as status 2 and any other as status 1.
        while (jsonTxt == null)
        {
            jsonTxt = API.UploadConsumeCoin(Game.GetMachine(), MP.MoneyInsert, MP.MoneyConsume);
            yield return new WaitForSeconds(0.2f);
        }

        if (string.IsNullOrEmpty(jsonTxt))
        {
            PublicStuShow.sOnlineShow(2);
        }
        else
        {
            PublicStuShow.sOnlineShow(1);
        }

        ulong insert = 0;
        ulong consume = 0;
        try
        {
            JSONNode jsonData = JSON.Parse(jsonTxt);
            // TryParse leaves 0 for a missing or invalid field, and each local total only rises to
            // the server's. For example, a local insert of 100 becomes 120 when the server has
            // 120, and stays 100 when the server has 80.
            ulong.TryParse(jsonData["insert"], out insert);
            ulong.TryParse(jsonData["consume"], out consume);

            if (insert < consume)
            {
                Debug.Log("#MoneyCheck www " + insert + "/" + MP.MoneyInsert + " " + consume + "/" + MP.MoneyConsume);
            }
            //還是以本機為主
            if (insert > MP.MoneyInsert) { MP.MoneyInsert = insert; }
            if (consume > MP.MoneyConsume) { MP.MoneyConsume = consume; }
        }
        catch (Exception e)
        {
            Debug.Log("Error : " + e);
        }

        // afterAction sees the merged totals before the clamp and the save below.
        if (afterAction != null)
        {
            afterAction();
        }

        //破產時
        if (MP.MoneyConsume > MP.MoneyInsert)
        {
            Debug.Log("#Money Check mp " + MP.MoneyInsert + " " + MP.MoneyConsume);
            MP.MoneyConsume = MP.MoneyInsert;
        }

        DS.Save(MP);

        // The lock stays held for three seconds after the save before another check may start.
        yield return new WaitForSeconds(3f);
        Debug.Log("######    CHECK MONEY   #### " + myid);
        lock_check = 0;
    }

    /// <summary>
    /// 上傳扣費紀錄
    /// </summary>
    /// <param name="gameType">遊戲 type</param>
    /// <param name="memberString">玩家 id 串</param> 
    public static void MemberConsume(int gameType, string memberString)
    {
        WWWForm formData = new WWWForm();

        formData.AddField("game", gameType.ToString());
        formData.AddField("members", memberString);
        formData.AddField("mac", Game.GetMachine());

        WWW www = new WWW(ServerIpControl.BIG_BOARD_SERVER_IP + "/consume", formData);

        if (string.IsNullOrEmpty(www.error))
        {
            PublicStuShow.sOnlineShow(1);
        }
        else
        {
            PublicStuShow.sOnlineShow(2);
        }
    }


    /// <summary>
    /// Both callbacks are invoked without a null check, so callers must pass both. Success means
    /// only that the request finished without an error, whatever the response body says.
    /// </summary>
    public static IEnumerator MemberConsume(int gameType, string memberString, UnityEngine.Events.UnityAction afterActionSucces, UnityEngine.Events.UnityAction afterActionFail)
    {
        WWWForm formData = new WWWForm();

        formData.AddField("game", gameType.ToString());
        formData.AddField("members", memberString);
        formData.AddField("mac", Game.GetMachine());

        WWW www = new WWW(ServerIpControl.BIG_BOARD_SERVER_IP + "/consume", formData);
        yield return www;
        Debug.LogError(www.text);
        if (string.IsNullOrEmpty(www.error))
        {
            afterActionSucces.Invoke();
        }
        else
        {
            afterActionFail.Invoke();
        }
    }

    /// <summary>
    /// 練習卡次扣次
    /// </summary>
    /// <param name="type">遊戲 type</param>
    /// <param name="card">卡號</param>
    /// <param name="token">紀錄 token 代號</param> 
    public static void SparringCardConsume(GameType type, string card, string token, int times, int point)
    {
        WWWForm formData = new WWWForm();

        formData.AddField("game", type.ToString());
        formData.AddField("card", card);
        formData.AddField("token", token);
        formData.AddField("times", times);
        formData.AddField("point", point);
        formData.AddField("mac", Game.GetMachine());
    }

    /// <summary>
    /// 不用haskey
    /// 讀取金錢 MoneyPool
    /// </summary>
    /// <returns></returns>
    public static int Get()
    {
        if (DS == null)
        {
            DS = new DataSaver("MoneyPool");
            MP = (MoneyPool)DS.Load();
            if (MP == null) { MP = new MoneyPool(); }
            Debug.Log("#Money Get DS " + MP.MoneyInsert + " " + MP.MoneyConsume);
        }
        //破產時
        if (MP.MoneyConsume > MP.MoneyInsert)
        {
            Debug.Log("#Money Get mp " + MP.MoneyInsert + " " + MP.MoneyConsume);
            MP.MoneyConsume = MP.MoneyInsert;
        }
        // Clamps but does not save; the clamped value is written by the next Set or MoneyCheck.
        return (int)(MP.MoneyInsert - MP.MoneyConsume);
    }
    static int Set(int settingMoney)
    {
        if (DS == null)
        {
            DS = new DataSaver("MoneyPool");
            MP = (MoneyPool)DS.Load();
            if (MP == null) { MP = new MoneyPool(); }
            Debug.Log("#Money Set DS " + MP.MoneyInsert + " " + MP.MoneyConsume);
        }
        // Negative amounts add to the consumed total and positive ones to the inserted total. For
        // example, with 50 inserted and 40 consumed, Set(-15) makes consumption 55; the clamp
        // below cuts it to 50, and 0 is returned.
        if (settingMoney < 0) { MP.MoneyConsume += (ulong)(settingMoney * -1); }
        else { MP.MoneyInsert += (ulong)(settingMoney); }

        //破產時
        if (MP.MoneyConsume > MP.MoneyInsert)
        {
            Debug.Log("#Money Set mp " + MP.MoneyInsert + " " + MP.MoneyConsume);
            MP.MoneyConsume = MP.MoneyInsert;
        }

        DS.Save(MP);

        // Only insertions count toward the coin statistics, and they are added only when a
        // current-month start time is recorded; the settings are saved either way.
        if (settingMoney > 0)
        {
            //統計
            GameSettingDatas gameSettingDatas = GameSettingDatas.GetInstance();
            gameSettingDatas.LoadData();
            if (!string.IsNullOrEmpty(gameSettingDatas.currentMonthCoinstartTime))
            {
                gameSettingDatas.cumulativeCoin += settingMoney;
                gameSettingDatas.currentMonthCoin += settingMoney;
            }
            gameSettingDatas.SaveSettingData();
        }

        return (int)(MP.MoneyInsert - MP.MoneyConsume);
    }
    public static int Insert(int insertMoney)
    {
        return Set(insertMoney);
    }
    public static int Consume(int ConsumeMoney)
    {
        // Negates the amount for Set, so a negative argument would count as an insertion.
        return Set(ConsumeMoney * -1);
    }
}
