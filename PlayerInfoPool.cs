using System.Collections.Generic;
using UnityEngine;
using I2.Loc.SimpleJSON;

/// <summary>
/// The members logged in on this machine. Entry i of every list belongs to the same member, in
/// login order; playerAmount counts the entries.
/// </summary>
public static class PlayerInfoPool
{
    /// <summary>
    /// HTTP header that carries a member's token.
    /// </summary>
    public static string headerString = "WWW-Authenticate";

    public static int playerAmount = 0;

    public static List<string> tokens = new List<string>();
    public static List<string> webtokens = new List<string>();
    /// <summary>
    /// The member JSON the server gave at login (member_id, nickname, logo, rank, balance...).
    /// </summary>
    public static List<JSONNode> playerInfos = new List<JSONNode>();
    public static List<string> loginedAccounts = new List<string>();
    public static List<string> loginedPasswords = new List<string>();
    public static List<Sprite> logoSprites = new List<Sprite>();
    public static List<string> playerCustomstr = new List<string>();
    /// <summary>
    /// The custom effect JSON of each entry, one per seat.
    /// </summary>
    public static string[] customEffectJson = new string[4];

    /// <summary>
    /// Game records are uploaded to this server ("/bundle").
    /// </summary>
    public static string uploadUrl
    {
        get { return ServerIpControl.BIG_BOARD_SERVER_IP; }
    }

    /// <summary>
    /// A field of the member JSON of entry player (key, or key then key2); "" when it is absent.
    /// </summary>
    public static string GetInfo(int player, string key, string key2 = null)
    {
        if (player < 0 || player >= playerInfos.Count || playerInfos[player] == null)
        {
            return string.Empty;
        }
        JSONNode node = playerInfos[player][key];
        if (key2 != null)
        {
            node = node[key2];
        }
        return node.Value ?? string.Empty;
    }

    /// <summary>
    /// Opens a new entry at index playerAmount for a member; the caller fills its token, JSON and
    /// logo at that index.
    /// </summary>
    public static void AddPlayerInfo(string account, string password)
    {
        tokens.Add(string.Empty);
        webtokens.Add(string.Empty);
        playerInfos.Add(new JSONClass());
        loginedAccounts.Add(account);
        loginedPasswords.Add(password);
        logoSprites.Add(null);
        playerCustomstr.Add(string.Empty);
        playerAmount++;
    }

    /// <summary>
    /// Logs out entry index: it leaves every list, and the entries after it move up one.
    /// </summary>
    public static void RemoveInfo(int index)
    {
        if (index < 0 || index >= playerAmount)
        {
            return;
        }
        RemoveAt(tokens, index);
        RemoveAt(webtokens, index);
        RemoveAt(playerInfos, index);
        RemoveAt(loginedAccounts, index);
        RemoveAt(loginedPasswords, index);
        RemoveAt(logoSprites, index);
        RemoveAt(playerCustomstr, index);
        for (int i = index; i < customEffectJson.Length; i++)
        {
            customEffectJson[i] = i + 1 < customEffectJson.Length ? customEffectJson[i + 1] : null;
        }
        playerAmount--;
    }

    private static void RemoveAt<T>(List<T> list, int index)
    {
        if (index < list.Count)
        {
            list.RemoveAt(index);
        }
    }

    public static void ClearAll()
    {
        tokens.Clear();
        webtokens.Clear();
        playerInfos.Clear();
        loginedAccounts.Clear();
        loginedPasswords.Clear();
        logoSprites.Clear();
        playerCustomstr.Clear();
        customEffectJson = new string[4];
        playerAmount = 0;
    }

    /// <summary>
    /// Index of the entry that holds this token, or -1.
    /// </summary>
    public static int GetIndexByToken(string token)
    {
        return tokens.IndexOf(token);
    }
}
