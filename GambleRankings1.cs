/*
 * Shows a paged gambling leaderboard of ten rows inside a NewMenu2D panel.
 * SetGamble_RankDataNumber, Up and Down each start the Gamble_RankingsJson coroutine. It polls
 * API.Gambling_Ranking for a page, keeps the returned JSON in Gamble_JsonData and, when asked to,
 * calls UpdateInterFace. UpdateInterFace sets nowPage, toggles the top-three medal images, fills
 * the rows from the stored JSON and refreshes the titles, update time and page counter. nowPage is
 * the shared state: Up and Down wrap it between 1 and maxPage, and it drives the rank numbers.
 * Back hands control to NewMenu2D and restores preState there.
 */
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;
using System.Collections;
using System;
using MileRia.Assets.Script.Init.Network;
using I2.Loc.SimpleJSON;

public class GambleRankings1 : NewMenu2D_Base
{
    [HideInInspector]
    public NewMenu2D.MainItemState preState; //前一個狀態

    /// <summary>
    /// Kept within 1 to maxPage by Up and Down; it also feeds the rank numbers and the page
    /// counter.
    /// </summary>
    private int nowPage;//當前頁數
    private int leagueRankDataNumber;//請求的資料編號

    string Gamble_JsonData;
    string[] Gamble_RankingsArray;

    [SerializeField]
    private Transform[] rankingsTransform = new Transform[10];
    int maxPage = 10;        //最大頁數

    public override void Up()
    {

        Debug.LogError(" Up");

        // Going up from page 1 wraps to maxPage, so 1 becomes 10. The coroutine then fetches the
        // new page and redraws it.
        this.nowPage--;
        if (nowPage < 1) {
            nowPage = maxPage;
        }

        StartCoroutine(Gamble_RankingsJson("ranking", this.nowPage, true));
        Game.PlayAudio(AudioName.Up);

    }

    public override void Down()
    {
        Debug.LogError(" Down");
        // Down wraps the other way: page 10 becomes 1.
        nowPage++;
        if (nowPage > maxPage)
        {
            nowPage = 1;
        }
        StartCoroutine(Gamble_RankingsJson("ranking", this.nowPage, true));
        Game.PlayAudio(AudioName.Down);

    }
    public override void Back()
    {
        NewMenu2D.instance.CloseLeagueRankingsItem();
        NewMenu2D.instance.OpenSecondItem();
        NewMenu2D.instance.OpenPreviewImage();

        NewMenu2D.instance.curState = preState;
        NewMenu2D.instance.UpdatePointTarget();
        NewMenu2D.instance.ChangeTip_OK_Text("Ok");

    }
    public override void Next(bool p_isTouch)
    {
    }

    /// <summary>
    /// 更新排行榜排行榜資訊
    /// </summary>
    /// <param name="p_page"></param>
    public void UpdateInterFace(int p_page)
    {
        // This must be set before the rows are filled, because SetGamble_RankingsItems computes
        // rank numbers from nowPage.
        this.nowPage = p_page;
        // Medal images for the top three show only on page 1.
        RankingsImage(nowPage == 1);

        UpdateRankingsData(p_page);
        UpdatePageNumberText();
    }
    /// <summary>
    /// 更新排行榜中各項玩家資料
    /// </summary>
    /// <param name="p_page"></param>
    public void UpdateRankingsData(int p_page)
    {
        // Rows come from the JSON last stored by Gamble_RankingsJson; the page argument is not
        // used here.
        SetGamble_RankingsItems(Gamble_JsonData);
        SetRankingName();
        SetUpdateTime();
    }
    /// <summary>
    /// 把排名的三個欄位設定為正確的文字
    /// </summary>
    private void SetRankingName()
    {
        transform.Find("LeagueRankings/Title/Name").GetComponent<Text>().text = ScriptLocalization.Get("Gambling_WinVpoint");
        transform.Find("LeagueRankings/Title/Text2").GetComponent<Text>().text = ScriptLocalization.Get("Rankings_Player");
        transform.Find("LeagueRankings/Title/Text3").GetComponent<Text>().text = ScriptLocalization.Get("Gambling_WinVpoint");
    }
    /// <summary>
    /// 將String時間轉成DateTime時間
    /// </summary>
    private void SetUpdateTime()
    {
        try
        {
            // Only year, month and day go into the localized format. If the parse throws, the
            // catch clears the time text instead.
            DateTime lastDateTime = DateTime.Parse(Rankings.lastUpdateTime);
            transform.Find("LeagueRankings/Time").GetComponent<Text>().text = string.Format(ScriptLocalization.Get("Rankings_LastTime"), lastDateTime.Year, lastDateTime.Month, lastDateTime.Day);
        }
        catch
        {
            transform.Find("LeagueRankings/Time").GetComponent<Text>().text = string.Empty;
        }
    }


   void SetGamble_RankingsItems(string jsonTxt)
    {
        JSONNode jsonData = JSON.Parse(jsonTxt);
        for (int i = 0; i < 10; i++)            //排名人數固定10名
        {
            // Rows past the returned count are blanked and their medal and flag hidden, so entries
            // from a fuller page do not stay on screen.
            if (i >= jsonData["data"].Count)        //如果請求後的玩家共不到10名時需把其餘依舊顯示的空白文字元件清除時間
            {
                rankingsTransform[i].Find("Rank/Text").GetComponent<Text>().text = string.Empty;
                rankingsTransform[i].Find("Rank/RawImage").gameObject.SetActive(false);
                rankingsTransform[i].Find("Name").GetComponent<Text>().text = string.Empty;
                rankingsTransform[i].Find("Score").GetComponent<Text>().text = string.Empty;
                rankingsTransform[i].Find("Country").GetComponent<RawImage>().enabled = false;
            }
            else
            {
                // Global rank: page 1 gives i+1; on page 3, row 4 gives (3-1)*10+4+1 = 25.
                rankingsTransform[i].Find("Rank/Text").GetComponent<Text>().text = nowPage < 2 ? (i + 1).ToString() : ((nowPage - 1) * 10 + i + 1).ToString();
                rankingsTransform[i].Find("Name").GetComponent<Text>().text = jsonData["data"][i]["nickname"];
                rankingsTransform[i].Find("Score").GetComponent<Text>().text = jsonData["data"][i]["vpoint"];
                // An empty nation hides the flag instead of loading a texture.
                if (jsonData["data"][i]["nation"] != "")
                {
                    rankingsTransform[i].Find("Country").GetComponent<RawImage>().enabled = true;
                    rankingsTransform[i].Find("Country").GetComponent<RawImage>().texture = GameParams.GetLocationTexture(jsonData["data"][i]["nation"]);
                }
                else
                {
                    rankingsTransform[i].Find("Country").GetComponent<RawImage>().enabled = false;
                }
            }
        }
    }


    /// <summary>
    /// 更新頁碼文字
    /// </summary>
    private void UpdatePageNumberText()
    {
        // The total is the fixed text 10, which matches the default maxPage.
        transform.Find("LeagueRankings/PageSwitching/PageCount").GetComponent<Text>().text = nowPage + "/10";
    }
    /// <summary>
    /// 更新排行前三名的圖片是否打開
    /// </summary>
    private void RankingsImage(bool p_isOpen)
    {
        for (int index = 0; index < 3; index++)
        {
            rankingsTransform[index].Find("Rank/RawImage").gameObject.SetActive(p_isOpen);
        }
        // Rows 4 to 10 never show a medal image.
        for (int index = 3; index < 10; index++)
        {
            rankingsTransform[index].Find("Rank/RawImage").gameObject.SetActive(false);
        }


    }
    /// <summary>
    /// 獲取排行榜指定比數的資料編號
    /// </summary>
    /// <param name="p_leagueRankDataNumber"></param>
    public void SetGamble_RankDataNumber(int p_leagueRankDataNumber)
    {
        transform.Find("LeagueRankings/PageSwitching/Up").transform.GetChild(0).gameObject.SetActive(true);
        transform.Find("LeagueRankings/PageSwitching/Down").transform.GetChild(0).gameObject.SetActive(true);

        // This call only fetches. With update false, the coroutine stores the JSON without
        // redrawing, so UpdateInterFace has to be called afterwards to show it.
        this.nowPage = p_leagueRankDataNumber;
        StartCoroutine(Gamble_RankingsJson("ranking", p_leagueRankDataNumber, false));
    }



    IEnumerator Gamble_RankingsJson(string JsonData, int page, bool update)
    {

        string jsonTxt = null;
        // Polls every 0.2 seconds until the API returns non-null text, and keeps polling if no
        // reply comes. Each call starts its own coroutine, so several can run at once. The last
        // one to finish decides the stored data and the page shown.
        while (jsonTxt == null)
        {
            jsonTxt = API.Gambling_Ranking(JsonData, page.ToString());

            yield return new WaitForSeconds(0.2f);
        }
        Debug.LogError(" 賭博排行 :" + jsonTxt);
        this.Gamble_JsonData = jsonTxt;
       if(update)
        UpdateInterFace(page);
    }
}
