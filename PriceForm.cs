/*
 * Keeps a table of [gift, voucher, coin] prices per game id, saved through a DataSaver under
 * "PriceFormData". initPriceForm restores the saved table, and upDataPriceForm replaces it from a
 * JSON array of {game, cost:{pay.gft, pay.vch, pay.coi}}. Both pass the coin price listed for id
 * 998 to PublicStuShow.SetMaxOfflineTimeout.
 */
using UnityEngine;
using I2.Loc.SimpleJSON;

public static class PriceForm
{

	static DataSaver dataSaver = new DataSaver ("PriceFormData");
	static PriceFormData priceFormData = new PriceFormData();
	/// <summary>
	/// Row count used by getPriceFormString and the string lookup. Only upDataPriceForm sets it,
	/// and it stays 10 until then, so the stored arrays must hold at least that many rows.
	/// </summary>
	static int gameCount = 10;
	private static string gameId;
	private static string gift;
	private static string voucher;
	private static string coin;
	private static string[] priceString = new string[] { "game", "cost" };
	private static string[] coinString = new string[] { "pay.gft", "pay.vch", "pay.coi" };

	private static int[] defaultPrice = new int[3] { 2, 2, 2 };



	public static void initPriceForm(){
		try 
		{
			if(dataSaver.Load() != null)
			{
				priceFormData = (PriceFormData)dataSaver.Load () !=null ?(PriceFormData)dataSaver.Load():priceFormData;
			}
		
			dataSaver.Save(priceFormData);
			PublicStuShow.SetMaxOfflineTimeout(getMonry_int (998)[2]);
		}
		catch(System.Exception e)
		{
			Log.Show(e.Message);
		}	
	}
	public static void upDataPriceForm(string json_test){
		try
		{
		JSONNode json = JSON.Parse (json_test);
		gameCount = json.Count;
		string[] _gameUIDData;
		int[][] _priceData;
		_gameUIDData = new string[gameCount];
		_priceData = new int[gameCount][];
		// Example entry: {"game":"201","cost":{"pay.gft":"2","pay.vch":"2","pay.coi":"3"}} becomes
		// id "201" with prices {2, 2, 3}. On any failure the previous table is kept and saved
		// again.
		for (int i = 0; i < gameCount; i++) 
		{
			gameId = (string)json[i][priceString[0]];
			gift = (string)json[i][priceString[1]][coinString[0]];
			voucher = (string)json[i][priceString[1]][coinString[1]];
			coin = (string)json[i][priceString[1]][coinString[2]];
				
			_gameUIDData[i] = gameId;
			_priceData[i] = new int[3]{int.Parse(gift),int.Parse(voucher),int.Parse(coin)};
		}
		priceFormData.priceFormData = _priceData;
		priceFormData.gameUIDData = _gameUIDData;
		}catch
		{
			
		}
		dataSaver.Save(priceFormData);
		PublicStuShow.SetMaxOfflineTimeout(getMonry_int (998)[2]);
	}
	public static string[,] getPriceFormString(){
		string[,] _priceTable = new string[gameCount,coinString.Length+1];
		for (int i = 0; i < gameCount; i++) {
			_priceTable [i, 0] = priceFormData.gameUIDData [i];
			_priceTable [i, 1] = priceFormData.priceFormData [i] [0].ToString();
			_priceTable [i, 2] = priceFormData.priceFormData [i] [1].ToString();
			_priceTable [i, 3] = priceFormData.priceFormData [i] [2].ToString();
		}
		return _priceTable;
	}
	public static int[] getMonry_int(int i_GameUid){
		// Ids 211 to 217 use the rows of 201 to 207, so 213 reads 203. The last matching row wins,
		// and the stored array itself is returned. Without a match the default {2, 2, 2} is used,
		// except in RuleSelect and ListType, which get {0, 0, 0}.
		if(i_GameUid > 210 && i_GameUid < 218)
		{
			i_GameUid = i_GameUid - 10;
		}
		bool match = false;
		int[] _priceData = new int[3];
		
		if (priceFormData.gameUIDData == null)
		{
			match = false;
		}
		else
		{
			for(int i=0;i<priceFormData.gameUIDData.Length;++i)
			{
				if((priceFormData.gameUIDData[i]== i_GameUid.ToString())&&(priceFormData.priceFormData.Length>i))
				{
					_priceData = priceFormData.priceFormData[i];
					match = true;
				}
			}
		}
		if(!match)
		{
			if(Game.Type != GameType.RuleSelect && Game.Type != GameType.ListType)
				_priceData = defaultPrice;
		}
		
		return _priceData;
	}
	public static int[] getMonry_int(string s_GameUid){
		int[] _priceData = new int[3];
		for (int i = 0; i < gameCount; i++) {
			if(priceFormData.gameUIDData[i]== s_GameUid)
			{
				_priceData = priceFormData.priceFormData[i];
			}
		}
		return _priceData;
	}
}

[System.Serializable]
public class PriceFormData
{
	public int[][] priceFormData;
	public string[] gameUIDData;
}
