/*
 * Decides whether a card counts as a game key and runs the matching callback. A card is accepted
 * at once if it matches a fixed list or the first key in the persisted settings pool. Otherwise
 * the locally cached pool is checked and then the board server is asked, and the cache is updated
 * to match the server's answer and saved. Check is a coroutine, so the caller must start it.
 */
using System;
using I2.Loc.SimpleJSON;
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

public static class GameKey
{
	public static IEnumerator Check(string card, UnityAction afterTrueAction, UnityAction afterFalseAction = null)
	{
		// The settings pool is reloaded on every call, so a key saved there takes effect at the
		// next check.
		SettingDS = new DataSaver("SettingGameKey");
		SettingGP = (GameKeyPool)SettingDS.Load();
		if (SettingGP == null)
		{
			SettingGP = new GameKeyPool();
		}
		string _settingGameKey = string.Empty;
		if (SettingGP.GameKey.Count > 0) _settingGameKey = SettingGP.GameKey[0];

        if (card.CompareTo("<MASTER_CARD_01>") == 0 || 
			card.CompareTo("<MASTER_CARD_02>") == 0 ||
            card.CompareTo("<MASTER_CARD_03>") == 0 ||
            card.CompareTo("<MASTER_CARD_04>") == 0 ||
            card.CompareTo("0000000000") == 0 || 
			card.CompareTo(_settingGameKey) == 0 ||
			card.CompareTo("<MASTER_CARD_05>") == 0 ||
            card.CompareTo("<MASTER_CARD_06>") == 0 ||
			card.CompareTo("<MASTER_CARD_07>") == 0 ||
			card.CompareTo("<MASTER_CARD_08>") == 0 ||
			card.CompareTo("<MASTER_CARD_09>") == 0 ||
			card.CompareTo("<MASTER_CARD_10>") == 0 ||
			card.CompareTo("<MASTER_CARD_11>") == 0 ||
            card.CompareTo("<MASTER_CARD_12>") == 0
            )
        {
			if (afterTrueAction != null)
			{
				afterTrueAction();
			}
			yield return null;			
        }
		else
		{
			// The cached pool is loaded only once per run and then kept in memory.
			init();
			bool result = false;
			// A cached card runs afterTrueAction before the request is sent. If the server then
			// rejects it, the card is removed from the cache and afterFalseAction runs too, so one
			// check can fire both callbacks.
			if (GP.GameKey.Contains(card))
			{
				afterTrueAction();
				result = true;
			}	
			WWW www = new WWW(ServerIpControl.BIG_BOARD_SERVER_IP + "/is_gamekey?mac="+Game.GetMachine()+"&card=" + card);
			yield return www;
			Debug.Log(www.text);
			try
			{	
				JSONNode jsonData = I2.Loc.SimpleJSON.JSON.Parse(www.text);
				// Only a result of exactly "1" accepts the card. Any other value, including a
				// missing field, counts as a rejection, and a parse exception goes to the catch
				// block.
				if (jsonData["result"].Value == "1")
				{
					if (result == false)
					{
						GP.GameKey.Add(card);
						afterTrueAction();									
					}
				}
				else
				{
					if (result == true)
					{
						GP.GameKey.Remove(card);
					}
					if (afterFalseAction != null)
					{
						afterFalseAction();
					}
				}
			}
			catch
			{
				if (afterFalseAction != null)
				{
					afterFalseAction();
				}
			}
            // The pool is saved after every online check, including when parsing failed.
            DS.Save(GP);			
		}
	}

	private static DataSaver DS = null;
	private static GameKeyPool GP = null;
	private static DataSaver SettingDS;
	private static GameKeyPool SettingGP;
	
	static void init()
	{
		if (DS == null)
		{
			DS = new DataSaver("GameKeyPool");
			GP = (GameKeyPool)DS.Load();
			if (GP == null)
			{
				GP = new GameKeyPool();
			}
		}
	}
}
