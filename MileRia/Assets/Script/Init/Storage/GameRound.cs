/*
 * Applies game round values, a JSON object whose keys and values are integers, to GameParams,
 * first from a cached file and then from the API. Update does nothing for the first 5 seconds;
 * once a machine id is present in business mode it sets the file path and loads the cached file if
 * nothing is loaded yet. Only business mode then fetches, applies and saves, and waits 7200
 * seconds before the next pass. The static s_GameRoundString holds the last applied JSON for
 * GetJson().
 */
using System;
using System.IO;
using System.Text;
using UnityEngine;
using MileRia.Assets.Script.Init.Common;
using MileRia.Assets.Script.Init.Network;
using MileRia.Assets.Script.Init.Storage;

namespace MileRia.Assets.Script.Init.Storage {
	/// <summary>
	/// 投標機用
	/// 遊戲回合轉盤
	/// </summary>
	public class GameRound : MonoBehaviour {
		private static string s_GameRoundString = string.Empty;

		private string gameRoundFilePath;
		private string gameRoundString;
		private double startTime = Timer.GetStampSeconds() + 5;

		void Update()
		{
			if(Timer.GetStampSeconds() < startTime) return;

			if(Game.isBusiness && String.IsNullOrEmpty(Game.GetMachine()))
			{
				return;
			}
			if(gameRoundFilePath == null)
			{
				gameRoundFilePath = Application.persistentDataPath + "/GameData/GameRound.json";
				if(String.IsNullOrEmpty(s_GameRoundString))
				{
					LoadJsonString();
				}
			}
			if(!Game.isBusiness) return;

			// The fetched string is kept, so every later pass reapplies and re-saves the same text
			// instead of fetching again.
			if(gameRoundString == null)
			{
				gameRoundString = API.GetGameRound(Game.GetMachine());
				if(gameRoundString == null) return;
			}

			SaveData(gameRoundString);
			startTime = Timer.GetStampSeconds() + 7200;
		}

		/// <summary>
		/// 存Json(系統轉盤數值)
		/// </summary>
		/// <param name="p_gameRoundString">P_game round string.</param>
		public void SaveData(string p_gameRoundString)
		{
			I2.Loc.SimpleJSON.JSONNode json = GetJson(p_gameRoundString);

			if(SetData(json))
			{
				SaveJsonString(p_gameRoundString);
			}
		}

		private I2.Loc.SimpleJSON.JSONNode GetJson(string str)
		{
			return I2.Loc.SimpleJSON.JSON.Parse(str, "round");
		}

		/// <summary>
		/// Each key and value is parsed as an int and passed to setGameRound; a non-numeric one
		/// throws, which LoadJsonString catches and turns into false.
		/// </summary>
		private bool SetData(I2.Loc.SimpleJSON.JSONNode json)
		{
			if(json == null) return false;

			foreach(string i in json.Keys)
			{
				GameParams.GetInstance().setGameRound(Int32.Parse(i), Int32.Parse(json[i]));
			}
			return true;
		}

		private void SaveJsonString(string jsonStr)
		{
			// The shared copy is updated before the file write, so a failed write, which is only
			// logged, still leaves GetJson() returning the new data.
			lock(s_GameRoundString)
			{
				s_GameRoundString = jsonStr;
			}

			try
			{
				if(!File.Exists(gameRoundFilePath))
				{
					File.CreateText(gameRoundFilePath).Dispose();
				}
				File.WriteAllBytes(gameRoundFilePath, Encoding.UTF8.GetBytes(jsonStr));
			}
			catch(Exception e)
			{
				Debug.LogError(e.ToString());
			}
		}

		private bool LoadJsonString()
		{
			try{
				byte[] bytes = File.ReadAllBytes(gameRoundFilePath);

				if(bytes != null)
				{
					string str = Encoding.UTF8.GetString(bytes);

					if(SetData(GetJson(str)))
					{
						lock(s_GameRoundString)
						{
							s_GameRoundString = str;
						}
						return true;
					}
				}
			}
			catch(Exception e) {e.ToString();}
			return false;
		}

		public static I2.Loc.SimpleJSON.JSONNode GetJson()
		{
			I2.Loc.SimpleJSON.JSONNode GameRound = null;
			lock(s_GameRoundString)
			{
				if(!String.IsNullOrEmpty(s_GameRoundString))
				{
					GameRound = I2.Loc.SimpleJSON.JSON.Parse(s_GameRoundString, "round");
				}
			}
			return GameRound;
		}
	}
}
