/*
 * Collects each player's end-of-game record as a JSON string and uploads them together. setEffect
 * and setRecord fill the fields that setPlayerDate hands to RecordsJsonWriter, and the result is
 * stored in jsonArray at the player's slot. pushDate then sends every filled slot through Upload
 * to API.UploadGameRecord. GetGroupId can fetch a group id into GamePK.group_id beforehand.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MileRia.Assets.Script.Init.Network;

public class DataPush : MonoBehaviour
{
    string member_id = string.Empty;
    string machine_mac = string.Empty;
    int gameTypeCode = 201;

    #region 效果
    public static bool isSendPushData = false;
    /// <summary>
    /// Counts per effect, indexed by EffectType and copied into the named fields by setEffect;
    /// RecordsJsonWriter reads only the named fields.
    /// </summary>
    int[] effect = new int[14];
    int bull;
    int dBull;
    int hatTrick;
    int lowTon;
    int highTon;
    int threeInABed;
    int threeInTheBlack;
    int ton80;
    int whiteHorse;
    int Mark5;
    int Mark6;
    int Mark7;
    int Mark8;
    int Mark9;
    #endregion

    float rating;
    int score;
    int[][] record;
    int handicap_score;
    /// <summary>
    /// One JSON record per player slot, sized on the first setPlayerDate call and kept for the
    /// lifetime of this component.
    /// </summary>
    string[] jsonArray;

    public void setRecord(int[,][] _record)
    {
        // record must already hold Game.MaxRound rows of at least three entries, because nothing
        // is allocated here; only the first value of each round-and-dart cell is kept.
        for (int i = 0; i < Game.MaxRound; ++i)
        {
            for (int j = 0; j < 3; ++j)
            {
                record[i][j] = _record[i, j][0];
            }
        }
    }
    public void setRecord(int[][] _record)
    {
        record = _record;
    }

    public void setNonamePlayer(int pplayerloc, int ptotalplayer, int pgametype, double prating, int pscore, int phandicap, int win=-2)
    {
        // Sends member id "1", a single all-zero round and all-zero effects, so the record's
        // effect object comes out empty.
        setPlayerDate(pplayerloc, ptotalplayer, pgametype,
                      "1", "", prating, pscore,
                      new int[1][] { new int[3] { 0, 0, 0 } }, new int[16], phandicap);
    }

    public void setPlayerDate(int _currentPlayer, int _MaxPlayer, int _gameTypeCode,
                              string _memberID = "", string _machineMac = "", double _rating = 0, int _score = 0,
                              int[][] _record = null, int[] _effect = null, int _handicapScore = 0)
    {
        // Sized from the first caller's _MaxPlayer; a later call whose seat index reaches that
        // size throws an index error.
        if (jsonArray == null)
            jsonArray = new string[_MaxPlayer];

        // An empty member id leaves that slot null, and Upload skips null slots.
        if (string.IsNullOrEmpty(_memberID))
            return;

        gameTypeCode = _gameTypeCode;

        // Resets group_id to -1 for any game type other than ListType, RuleSelect included.
        if ((Game.Type != GameType.ListType) || (Game.Type == GameType.RuleSelect))
            GamePK.group_id = -1;

        member_id = _memberID;
        machine_mac = Game.GetMachine();
        rating = (float)_rating;
        score = _score;
        // A null _record or _effect keeps whatever a previous call or setter stored, so the JSON
        // reuses those values.
        if (_record != null)
            record = _record;

        if (_effect != null)
            setEffect(_effect);
        handicap_score = _handicapScore;

        // The JSON is built now from the current field values, so later setter calls don't change
        // this slot.
        jsonArray[_currentPlayer] = RecordsJsonWriter(member_id, machine_mac, rating, score, record, handicap_score);
    }

    public void setEffect(int[] _effect)
    {
        effect = _effect;

        bull = effect[EffectType.Bull];
        dBull = effect[EffectType.DBull];
        hatTrick = effect[EffectType.HatTrick];
        lowTon = effect[EffectType.LowTon];
        highTon = effect[EffectType.HighTon];
        threeInABed = effect[EffectType.ThreeInABed];
        threeInTheBlack = effect[EffectType.ThreeInTheBlack];
        ton80 = effect[EffectType.Ton80];
        whiteHorse = effect[EffectType.WhiteHorse];
        Mark5 = effect[EffectType.Mark5];
        Mark6 = effect[EffectType.Mark6];
        Mark7 = effect[EffectType.Mark7];
        Mark8 = effect[EffectType.Mark8];
        Mark9 = effect[EffectType.Mark9];
    }

    #region 集賽聯盟-服務器傳輸
    public void pushDate(string p_leagueID, int p_league_count, int p_league_Leg, int p_winner)
    {
        // Counts the seats that have a token; if there are none, nothing is uploaded.
        int sendpushdata = 0;
        for (int i = 0; i < Game.MaxPlayer; i++)
        {
            if (!string.IsNullOrEmpty(Game.Player[i].token))
            {
                sendpushdata++;
            }
        }

        if (sendpushdata < 1)
        {
            isSendPushData = false;
            return;
        }

		// Freeze games always report group_by 3, and other games report 3 in team mode and 1
		// otherwise. The outer branches differ only in that a non-freeze game without a group
		// passes null instead of group_id.
		if (GamePK.group_id == -1)
		{
			if (EffectObject.IsFreezeGame())
			{
				// 冰凍模式不管是不是團隊模式或是一般的對戰, group_by強迫變三
                Upload(GamePK.group_id, gameTypeCode, 3, jsonArray,
					p_leagueID, p_league_count, p_league_Leg, p_winner);
			}
			else
			{
				// 不是冰凍就看遊戲是不是團隊模式, 一般模式為1團隊模式為3
                Upload(null, gameTypeCode, Game.IsTeam ? 3 : 1, jsonArray,
                p_leagueID, p_league_count, p_league_Leg, p_winner);
			}
		}
		else
		{
			if (EffectObject.IsFreezeGame())
			{
				// 冰凍模式不管是不是團隊模式或是一般的對戰, group_by強迫變三
                Upload(GamePK.group_id, gameTypeCode, 3, jsonArray,
					p_leagueID, p_league_count, p_league_Leg, p_winner);
			}
			else
			{
				// 不是冰凍就看遊戲是不是團隊模式, 一般模式為1團隊模式為3
                Upload(GamePK.group_id, gameTypeCode, Game.IsTeam ? 3 : 1, jsonArray,
					p_leagueID, p_league_count, p_league_Leg, p_winner);
			}
		}
        // Cleared on both exits of pushDate.
        isSendPushData = false;
    }
	#endregion

    #region 成績推送
    public string RecordsJsonWriter(string _memberID, string _machineMac, float _rating, int _score, int[][] _allRoundDartPostion, int _handicapScore)
    {
        // Only effects with a positive count are written; for example bull = 2 with all others 0
        // gives "effect":{"Bull":2}.
        Dictionary<string, object> efList = new Dictionary<string, object>();
        if (bull > 0)
        {
            efList.Add("Bull", bull);
        }
        if (dBull > 0)
        {
            efList.Add("DBull", dBull);
        }
        if (hatTrick > 0)
        {
            efList.Add("HatTrick", hatTrick);
        }
        if (lowTon > 0)
        {
            efList.Add("LowTon", lowTon);
        }
        if (highTon > 0)
        {
            efList.Add("HighTon", highTon);
        }
        if (threeInABed > 0)
        {
            efList.Add("ThreeInABed", threeInABed);
        }
        if (threeInTheBlack > 0)
        {
            efList.Add("ThreeInTheBlack", threeInTheBlack);
        }
        if (ton80 > 0)
        {
            efList.Add("Ton80", ton80);
        }
        if (whiteHorse > 0)
        {
            efList.Add("WhiteHorse", whiteHorse);
        }
        if (Mark5 > 0)
        {
            efList.Add("Mark5", Mark5);
        }
        if (Mark6 > 0)
        {
            efList.Add("Mark6", Mark6);
        }
        if (Mark7 > 0)
        {
            efList.Add("Mark7", Mark7);
        }
        if (Mark8 > 0)
        {
            efList.Add("Mark8", Mark8);
        }
        if (Mark9 > 0)
        {
            efList.Add("Mark9", Mark9);
        }

        // These keys become the field names of the uploaded JSON record.
        Dictionary<string, object> recordsList = new Dictionary<string, object>();

        recordsList.Add("member_id", _memberID);
        recordsList.Add("machine_mac", _machineMac);
        recordsList.Add("effect", efList);
        recordsList.Add("rating", _rating);
        recordsList.Add("score", _score);
        
#region ID: 20141225-V1.16-01 && 20150320-1.21-a-PushServer
#region ID: 20150626-V1.34-01-追加手帳
        recordsList.Add("record", _allRoundDartPostion);
#endregion
#endregion
#region ID:20150922-V1.41-01-卡券功能
        recordsList.Add("handicap_score", _handicapScore);
#endregion
        recordsList.Add("version", GetVersion());
        return MiniJSON.Json.Serialize (recordsList);
    }
    #endregion

    #region 上傳
    public WWW Upload(int? _group_id, int _game_type, int p_groud_by, string[] _jsonArray, string p_leagueID, int p_league_count, int p_league_Leg, int p_winner)
    {
        // Logs the first record, so _jsonArray must have at least one entry.
        Log.Show(_jsonArray[0]);

        Dictionary<string, string> headers = new Dictionary<string, string>();
        string token = PlayerInfoPool.GetInfo(0, "token", null);
        // The token comes from PlayerInfoPool slot 0, or else from the first seat that has a
        // token.
        if (string.IsNullOrEmpty(token))
        {
            for (int i = 0; i < Game.MaxPlayer; i++)
            {
                if (!string.IsNullOrEmpty(Game.Player[i].token))
                {
                    token = Game.Player[i].token;
                    break;
                }
            }
        }
        headers.Add(PlayerInfoPool.headerString, token);

        WWWForm form = new WWWForm();
        if (_group_id.HasValue)
        {
            form.AddField("group_id", _group_id.Value);
        }

        string records = string.Empty;
        // Joins the non-empty records: {A, null, B} gives ",A,B", the leading comma is dropped,
        // and the field becomes [A,B].
        for (int i = 0; i < _jsonArray.Length; i++)
        {
            if (!string.IsNullOrEmpty(_jsonArray[i]))
            {
                records = records + "," + _jsonArray[i];
            }
        }
        if (records.Length > 0)
        {
            records = records.Substring(1);
        }

        form.AddField("game_type", _game_type);
        form.AddField("records", "[" + records + "]");
        form.AddField("league_id", p_leagueID);
        form.AddField("league_order", p_league_count);
        form.AddField("league_leg", p_league_Leg);

		API.UploadGameRecord(_game_type.ToString(), p_groud_by, "[" + records + "]", p_leagueID, p_league_count, p_league_Leg, p_winner, 9);

        // Always returns null, so callers get no request to wait on.
        return null;

    }
    #endregion

    #region 取得團隊ID
    public void GetGroupId()
    {
        StartCoroutine(StartGetGroupId());
    }

    /// <summary>
    /// Requests uploadUrl + "/bundle" with player 0's token and parses the reply text as an
    /// integer; a non-numeric reply makes int.Parse throw, leaving group_id as it was.
    /// </summary>
    IEnumerator StartGetGroupId()
    {
        Dictionary<string, string> headers = new Dictionary<string, string>();
        headers.Add(PlayerInfoPool.headerString, PlayerInfoPool.tokens[0]);
        WWW member_dataUrl = new WWW(PlayerInfoPool.uploadUrl + "/bundle", null, headers);
        yield return member_dataUrl;
        GamePK.group_id = int.Parse(member_dataUrl.text);
    } 
    #endregion

    #region 版本

    /// <summary>
    /// A fixed string sent as "version" in every record.
    /// </summary>
    string GetVersion()
    {
		string version = "01.61.11";
        return version;
    }
    #endregion
}
