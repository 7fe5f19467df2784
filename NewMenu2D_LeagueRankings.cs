/*
 * Shows one league's rankings ten rows at a time, with Up and Down paging through them.
 * SetLeagueRankDataNumber picks the league list from LeagueDataCtrl.RankData, computes the page
 * count and draws a page. Every redraw goes through UpdateInterFace, which sets nowPage and then
 * refreshes the top-three images, the rows, the title, the update time and the page counter. Back
 * hands control to the NewMenu2D instance and restores the menu state held in preState.
 */
using I2.Loc;
using System;
using UnityEngine;
using UnityEngine.UI;

public class NewMenu2D_LeagueRankings : NewMenu2D_Base
{
    /// <summary>
    /// Menu state that Back restores; nothing in this class assigns it.
    /// </summary>
    [HideInInspector]
    public NewMenu2D.MainItemState preState;
    private int nowPage;
    private int maxPage;
    private int leagueRankDataNumber;

    [SerializeField]
    private Transform[] rankingsTransform = new Transform[10];

    public void SetMaxPage()
    {
        int num = LeagueDataCtrl.RankData.list[this.leagueRankDataNumber].rankings.Length;
        // Integer division plus one: 25 entries give 25/10+1 = 3 pages, and an empty list still
        // gives one page of blank rows.
        this.maxPage = num / 10 + 1;
    }

    public override void Up()
    {
        this.nowPage--;
        // Wraps from the first page to the last; with maxPage 3, going up from page 0 lands on
        // page 2.
        if (this.nowPage < 0)
        {
            this.nowPage = this.maxPage - 1;
        }
        this.UpdateInterFace(this.nowPage);
        Game.PlayAudio(AudioName.Select);
    }

    public override void Down()
    {
        this.nowPage++;
        // Going past the last page wraps back to page 0.
        if (this.nowPage > this.maxPage - 1)
        {
            this.nowPage = 0;
        }
        this.UpdateInterFace(this.nowPage);
        Game.PlayAudio(AudioName.Confirm);
    }

    public override void Back()
    {
        NewMenu2D.instance.CloseLeagueRankingsItem();
        NewMenu2D.instance.OpenSecondItem();
        NewMenu2D.instance.OpenThridItem();
        NewMenu2D.instance.curState = this.preState;
        NewMenu2D.instance.UpdatePointTarget();
        NewMenu2D.instance.ChangeTip_OK_Text("Ok");
    }

    public override void Next(bool p_isTouch)
    {
    }

    public void UpdateInterFace(int p_page)
    {
        this.nowPage = p_page;
        // Medal images on rows 0 to 2 show only on the first page. This runs before
        // UpdateRankingsData, which hides the image again on any row past the end of the list, so
        // a two-entry list shows two medals.
        this.RankingsImage((this.nowPage != 0) ? false : true);
        this.UpdateRankingsData(p_page);
        this.UpdatePageNumberText();
    }

    public void SetLeagueRankDataNumber(int p_leagueRankDataNumber)
    {
        base.transform.Find("LeagueRankings/PageSwitching/Up").transform.GetChild(0).gameObject.SetActive(false);
        base.transform.Find("LeagueRankings/PageSwitching/Down").transform.GetChild(0).gameObject.SetActive(false);
        this.leagueRankDataNumber = p_leagueRankDataNumber;
        this.SetMaxPage();
        // Redraws at the current nowPage, which this method does not reset.
        this.UpdateInterFace(this.nowPage);
    }

    public void UpdateRankingsData(int p_page)
    {
        this.SetRankingsItems(p_page);
        this.SetRankingName();
        this.SetUpdateTime();
    }

    private void SetRankingName()
    {
        string season = LeagueDataCtrl.RankData.list[this.leagueRankDataNumber].season;
        base.transform.Find("LeagueRankings/Title/Name").GetComponent<Text>().text = season + ScriptLocalization.Get("Menu2D_Rankings");
    }

    private void SetUpdateTime()
    {
        try
        {
            // Any parse failure, including a null time string, lands in the catch and blanks the
            // label. The localized template receives year, month and day as format arguments 0, 1
            // and 2.
            DateTime dateTime = DateTime.Parse(Rankings.lastUpdateTime);
            base.transform.Find("LeagueRankings/Time").GetComponent<Text>().text = string.Format(ScriptLocalization.Get("Rankings_LastTime"), dateTime.Year, dateTime.Month, dateTime.Day);
        }
        catch
        {
            base.transform.Find("LeagueRankings/Time").GetComponent<Text>().text = string.Empty;
        }
    }

    private void SetRankingsItems(int p_page)
    {
        int num = LeagueDataCtrl.RankData.list[this.leagueRankDataNumber].rankings.Length;
        // Reads nowPage, which UpdateInterFace has just set to p_page. Page 2 covers entries 20 to
        // 29, shown with rank labels 21 to 30.
        int num2 = this.nowPage * 10;
        for (int i = 0; i < 10; i++)
        {
            // Rows past the end of the list are blanked and their flag and medal hidden, so a
            // short last page keeps no text from the page shown before it.
            if (num2 + i >= num)
            {
                this.rankingsTransform[i].Find("Rank/Text").GetComponent<Text>().text = string.Empty;
                this.rankingsTransform[i].Find("Rank/RawImage").gameObject.SetActive(false);
                this.rankingsTransform[i].Find("Name").GetComponent<Text>().text = string.Empty;
                this.rankingsTransform[i].Find("Score").GetComponent<Text>().text = string.Empty;
                this.rankingsTransform[i].Find("Country").GetComponent<RawImage>().enabled = false;
            }
            else
            {
                LeagueDataCtrl.LeagueRankRankings leagueRankRankings = LeagueDataCtrl.RankData.list[this.leagueRankDataNumber].rankings[num2 + i];
                this.rankingsTransform[i].Find("Rank/Text").GetComponent<Text>().text = (num2 + i + 1).ToString();
                this.rankingsTransform[i].Find("Name").GetComponent<Text>().text = leagueRankRankings.team;
                this.rankingsTransform[i].Find("Score").GetComponent<Text>().text = leagueRankRankings.score.ToString();
                // An empty nation string hides the flag; any other value is turned into a texture
                // by GameParams.GetLocationTexture.
                if (leagueRankRankings.nation == string.Empty)
                {
                    this.rankingsTransform[i].Find("Country").GetComponent<RawImage>().enabled = false;
                }
                else
                {
                    this.rankingsTransform[i].Find("Country").GetComponent<RawImage>().enabled = true;
                    this.rankingsTransform[i].Find("Country").GetComponent<RawImage>().texture = GameParams.GetLocationTexture(leagueRankRankings.nation);
                }
            }
        }
    }

    private void UpdatePageNumberText()
    {
        // Evaluated left to right: nowPage + 1 is integer addition before string concatenation, so
        // page index 0 of 3 reads 1/3.
        base.transform.Find("LeagueRankings/PageSwitching/PageCount").GetComponent<Text>().text = this.nowPage + 1 + "/" + this.maxPage;
    }

    private void RankingsImage(bool p_isOpen)
    {
        for (int i = 0; i < 3; i++)
        {
            this.rankingsTransform[i].Find("Rank/RawImage").gameObject.SetActive(p_isOpen);
        }
        // Rows 3 to 9 never show the image, whatever the page.
        for (int i = 3; i < 10; i++)
        {
            this.rankingsTransform[i].Find("Rank/RawImage").gameObject.SetActive(false);
        }
    }
}
