using UnityEngine;
using System;

[Serializable]

public class AllPlayData  
{
    /// <summary>
    /// 卡片的卡卷
    /// </summary>
    //這個卡片是自定義的卡片號碼

    public string cardName = string.Empty;

    /// <summary>
    /// 卡片的卡號
    /// </summary>
    public string cardNumber = string.Empty;

    //是否為allyoucanplay玩法
    public bool AllYouCanPlay_Mod;

    //是否有更改名稱，如果有更改名稱，則派對結束，可以save成為新會員

    public bool AllYouNameChange;

    //此時的allyouplay開始時間，當allyouplay一結束，則結算其時間
    public DateTime allYouCanPlayLastStartTime = System.DateTime.Now;

       //所得到的總秒數
    public int totalSecond = 0;

    //物件所花分鐘計算
    public int alltime = 0;
}
