using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;

/// <summary>
/// The server's ranking boards, as JsonRankings downloads them (slot = RankingsGameType), and the
/// full-screen show of every board that the advertising loop runs on an idle machine.
/// </summary>
public class Rankings : MonoBehaviour
{
    public class RankingsData
    {
        public string rank = string.Empty;
        public string nickname = string.Empty;
        public string nation = string.Empty;
        public string score = string.Empty;
        public string dealer = string.Empty;
    }

    /// <summary>
    /// The boards in slot order; the names are also their localization terms.
    /// </summary>
    public enum RankingsGameType
    {
        CRICKET,
        SHANGHAI,
        X01,
        X01P,
        COUNTUP,
        BULLOFF,
        LIMITCOUNTUP,
        LIMITBULLOFF
    }

    private static readonly GameType[] SlotTypes = new GameType[] {
        GameType.CRICKET, GameType.SHANGHAI, GameType.X01, GameType.X01P,
        GameType.COUNTUP, GameType.BULLOFF, GameType.LIMITCOUNTUP, GameType.LIMITBULLOFF };

    /// <summary>
    /// [board, place]: 100 places a board.
    /// </summary>
    public static RankingsData[,] RankingsList = NewList();
    public static bool[] isGetRankingsData = new bool[8];
    public static string lastUpdateTime;

    public static bool isShowAllRankings = false;
    public static Rankings instance = null;

    [SerializeField]
    private Text rankingsName;
    /// <summary>
    /// Ten rows, each with Rank/Text, Name and Score.
    /// </summary>
    [SerializeField]
    private GameObject[] rankingsItems;

    private static RankingsData[,] NewList()
    {
        RankingsData[,] list = new RankingsData[8, 100];
        for (int i = 0; i < list.GetLength(0); i++)
        {
            for (int j = 0; j < list.GetLength(1); j++)
            {
                list[i, j] = new RankingsData();
            }
        }
        return list;
    }

    /// <summary>
    /// The board of a game: its own board if it has one, else the cricket, count-up or 01 board.
    /// </summary>
    public static int GameTypeToArray(GameType p_gameType)
    {
        int slot = Array.IndexOf(SlotTypes, p_gameType);
        if (slot >= 0)
        {
            return slot;
        }
        int code = (int)p_gameType;
        string name = p_gameType.ToString().ToLower();
        if ((code >= 301 && code <= 310) || code == 707 || name.Contains("cricket"))
        {
            return (int)RankingsGameType.CRICKET;
        }
        if (code == 101 || code == 102 || name.Contains("countup"))
        {
            return (int)RankingsGameType.COUNTUP;
        }
        return (int)RankingsGameType.X01;
    }

    /// <summary>
    /// Shows each downloaded board for RANKINGS_PER_SHOW_TIME, then closes.
    /// </summary>
    public static void ShowAll()
    {
        if (instance == null)
        {
            GameObject prefab = Resources.Load("Prefabs/Rankings") as GameObject;
            if (prefab == null)
            {
                return;
            }
            GameObject show = (GameObject)Instantiate(prefab);
            show.name = "Rankings";
            GameObject popupManager = GameObject.Find("PopupManager");
            if (popupManager != null)
            {
                show.transform.SetParent(popupManager.transform, false);
            }
            instance = show.GetComponent<Rankings>();
            if (instance == null)
            {
                Destroy(show);
                return;
            }
        }
        instance.StartCoroutine(instance.IE_ShowAll());
    }

    public static void Close()
    {
        isShowAllRankings = false;
        if (instance != null)
        {
            Destroy(instance.gameObject);
        }
        instance = null;
    }

    IEnumerator IE_ShowAll()
    {
        isShowAllRankings = true;
        for (int board = 0; board < isGetRankingsData.Length; board++)
        {
            if (!isGetRankingsData[board])
            {
                continue;
            }
            rankingsName.text = ScriptLocalization.Get(((RankingsGameType)board).ToString());
            for (int i = 0; i < rankingsItems.Length; i++)
            {
                RankingsData data = RankingsList[board, i];
                rankingsItems[i].SetActive(!string.IsNullOrEmpty(data.nickname));
                rankingsItems[i].transform.Find("Rank/Text").GetComponent<Text>().text = data.rank;
                rankingsItems[i].transform.Find("Name").GetComponent<Text>().text = data.nickname;
                rankingsItems[i].transform.Find("Score").GetComponent<Text>().text = data.score;
            }
            yield return new WaitForSeconds(GlobalData.RANKINGS_PER_SHOW_TIME);
        }
        Close();
    }
}
