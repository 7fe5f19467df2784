/*
 * Edits how many rounds each game type is played, grouped into four classes (OI, Cricket, FunZone,
 * Practice). Init builds three parallel lists indexed the same way: class names, the game type
 * names in each class, and the round counts loaded from GameRound.json. The class toggles pick
 * which class fills the shared row widgets. Before the class changes or the page closes, the
 * widget values are copied back into the list, and Close writes every non-zero count as JSON
 * through the GameRound storage component.
 */
using UnityEngine;
using System;
using System.IO;
using System.Text;
using UnityEngine.UI;

using MileRia.Assets.Script.Init.Storage;

using System.Collections.Generic;

public class NewMenu2D_Setting_Round : NewMenu2D_Setting_Base {

	private GameObject thisObj;
	private GameObject gameClassObj;
	private NewMenu2D_Setting_Round_SecondItem[] secondItems;
	private Toggle[] gameClassToggles;
	
	/// <summary>
	/// The class index matches both the toggle index and the outer index of gameTypeList and
	/// gameRoundList.
	/// </summary>
	private List<string> gameClassList = new List<string>();
	private List<List<string>> gameTypeList = new List<List<string>>();
	/// <summary>
	/// Rounds per game type, with the same shape as gameTypeList; 0 means no count is set and the
	/// entry is left out when saving.
	/// </summary>
	private List<List<int>> gameRoundList = new List<List<int>>();
	/// <summary>
	/// Class whose entries are on the rows now; it starts at 0 (OI).
	/// </summary>
	private int nowGameClass;

	private string gameRoundFilePath;
	private GameRound gameRound;

	public NewMenu2D_Setting_Round(){
		
	}
	
	private void Awake(){
		thisObj = transform.Find("SettingItem/Round").gameObject;
		gameClassObj = thisObj.transform.Find("GameClass").gameObject;
		gameClassToggles = gameClassObj.transform.GetComponentsInChildren<Toggle>();
		secondItems = thisObj.transform.Find("ItemGrounp").GetComponentsInChildren<NewMenu2D_Setting_Round_SecondItem>();		

		// The page starts hidden until Open is called.
		thisObj.SetActive(false);			

		gameRound = GameObject.Find("Storage").GetComponent<MileRia.Assets.Script.Init.Storage.GameRound>();
	}
		
	public void Init(GameSettingDatas p_GameSettingDatas){
		// In business mode nothing is loaded and every list stays empty.
		if(Game.isBusiness){
			return;
		}

		gameRoundFilePath = Application.persistentDataPath + "/GameData/GameRound.json";
		// The order matters: class names and type lists must exist before the round list is sized
		// from them.
		SetGameClass();
		SetGamesTypeList();
		SetGamesRoundList();
		SetSecondItemsValue();	
	}

	#region SET gameTpyeList

	private void SetGameClass(){
		gameClassList.Add("OI");
		gameClassList.Add("Cricket");
		gameClassList.Add("FunZone");		
		gameClassList.Add("Practice");
	}

	private void SetGamesTypeList(){
		SetOIGameTypeList();
		SetCricketGameTypeList();
		SetFunZoneGameTypeList();
		SetPracticeGameTypeList();
	}

	/// <summary>
	/// Reads the saved counts, or all zeros when the file is missing or cannot be parsed, because
	/// any exception is swallowed and obj stays null. Parsed entries are keyed by the integer value
	/// of each game's GameType, written as a string; types with no key get 0.
	/// </summary>
	private void SetGamesRoundList(){
		byte[] jsondata = null;
		string info = null;
		I2.Loc.SimpleJSON.JSONNode obj = null;
		
		try
		{
			jsondata = File.ReadAllBytes(gameRoundFilePath);
			info = Encoding.UTF8.GetString(jsondata);
			obj = I2.Loc.SimpleJSON.JSON.Parse(info, "round");
		}catch{}

		//初始化二維List

		for(int i = 0; i < gameClassList.Count; ++i){
			gameRoundList.Add(new List<int>());
			for(int j = 0; j < gameTypeList[i].Count; ++j){
				if(obj == null){
					gameRoundList[i].Add(0);
				}else{
					string gameTypeNumber = GetGameTypeNumber(gameTypeList[i][j]).ToString();
					if(obj[gameTypeNumber] != null){
						gameRoundList[i].Add(int.Parse(obj[gameTypeNumber]));
					}
					else{
						gameRoundList[i].Add(0);
					}
				}
			}
		}
	}

	private void SetOIGameTypeList(){
		List<string> tempGameType = new List<string>();
		tempGameType.Add("_301");
		tempGameType.Add("_501");
		tempGameType.Add("_701");
		tempGameType.Add("_901");
		tempGameType.Add("_1101");
		tempGameType.Add("_1501");
		gameTypeList.Add(tempGameType);
	}

	private void SetCricketGameTypeList(){
		List<string> tempGameType = new List<string>();
		tempGameType.Add("Cricket");
		tempGameType.Add("CricketLow");
		tempGameType.Add("CricketWildcard");
		tempGameType.Add("CricketHidden");
		tempGameType.Add("CricketCT");
		tempGameType.Add("Cricket200");
		gameTypeList.Add(tempGameType);
	}

	private void SetFunZoneGameTypeList(){
		List<string> tempGameType = new List<string>();
		tempGameType.Add("Hunter301");
		tempGameType.Add("Hunter701");
		tempGameType.Add("RussianRoulette");
		tempGameType.Add("TicTicToe");		
		tempGameType.Add("Boxing");
		tempGameType.Add("FightingSeven");		
		tempGameType.Add("BigBull");
		gameTypeList.Add(tempGameType);
	}

	private void SetPracticeGameTypeList(){
		List<string> tempGameType = new List<string>();
		tempGameType.Add("HorseRace");		
		tempGameType.Add("Double_Practice");
		tempGameType.Add("Triple_Practice");
		tempGameType.Add("Bull_Practice");				
		gameTypeList.Add(tempGameType);
	}

	#endregion
	/// <summary>
	/// Hides the sibling panels used only by the Normal page, keeps Save visible, and resets the
	/// class toggles to the first class.
	/// </summary>
	public override void Open(){	
		thisObj.SetActive(true);
		thisObj.transform.parent.Find("MAC").gameObject.SetActive(false);
		thisObj.transform.parent.Find("Version").gameObject.SetActive(false);
		thisObj.transform.parent.Find("BlueToothStu").gameObject.SetActive(false);
		thisObj.transform.parent.Find("BtnSave").gameObject.SetActive(true);
		gameClassToggles[0].isOn = true;
	}

	/// <summary>
	/// Copies the widget values back for the class on screen before writing the file, so that edits
	/// made since the last class change are included.
	/// </summary>
	public override void Close(){
		if(!thisObj.activeSelf){
			return;
		}	
		thisObj.SetActive(false);
		SaveNowGameClassGameRound();
		SaveTotalGameRound();
	}

	/// <summary>
	/// Ignores the toggle turning off. The rows are saved into the old class before nowGameClass
	/// changes; doing it afterwards would write them over the new class.
	/// </summary>
	public void OnGameClassChange(bool p_bool){
		if(!p_bool){
			return;
		}
		SaveNowGameClassGameRound();
		
		for(int i = 0; i < gameClassToggles.Length; ++i){
			// The first toggle found on becomes the class; if none is on, nowGameClass keeps its
			// old value.
			if(gameClassToggles[i].isOn){
				nowGameClass = i;
				break;
			}
		}


		ChangeSecondItems();
		SetSecondItemsValue();			
		
		

	}

	/// <summary>
	/// Shows one row per game type in the current class, which needs at least seven widgets for
	/// FunZone. OI rows show the bare number, such as "301", while other rows show localized text
	/// from "Menu2D_" plus the name key.
	/// </summary>
	private void ChangeSecondItems(){
		for(int i = 0; i < gameTypeList[nowGameClass].Count; ++i){
			secondItems[i].gameObject.SetActive(true);
			
			if(gameClassList[nowGameClass] != "OI"){
				secondItems[i].SetGameName(I2.Loc.ScriptLocalization.Get("Menu2D_" + GetGameNameKey(gameTypeList[nowGameClass][i])));
			}
			else{
				secondItems[i].SetGameName(GetGameNameKey(gameTypeList[nowGameClass][i]));
			}
		}
		for(int i = gameTypeList[nowGameClass].Count; i < secondItems.Length; ++i){
			secondItems[i].gameObject.SetActive(false);
		}
	}

	private void SetSecondItemsValue(){
		for(int i = 0; i < gameRoundList[nowGameClass].Count; ++i){
			secondItems[i].SetValue(gameRoundList[nowGameClass][i]);
		}
	}

	/// <summary>
	/// A widget value of 0 stores 0; any other value stores the widget's round value instead.
	/// </summary>
	private void SaveNowGameClassGameRound(){
		for(int i = 0; i < gameRoundList[nowGameClass].Count; ++i){
			if(secondItems[i].GetValue() != 0){
				gameRoundList[nowGameClass][i] = secondItems[i].GetRoundValue();
			}else{
				gameRoundList[nowGameClass][i] = 0;
			}
		}
	}

	/// <summary>
	/// Builds the JSON text by hand as {"round":{"&lt;GameType number&gt;":&lt;rounds&gt;,...}},
	/// using isNull to place commas only between entries. Only non-zero counts are written, so with
	/// none set the result is {"round":{}}.
	/// </summary>
	private void SaveTotalGameRound(){
		string str = string.Empty;
		str += "{\"round\":{";
		bool isNull = true;
		for(int i = 0; i < gameClassList.Count; ++i){
			for(int j = 0; j < gameRoundList[i].Count; ++j){
				if(gameRoundList[i][j] != 0){
					if(isNull){
						str += "\"" + GetGameTypeNumber(gameTypeList[i][j]) + "\":" + gameRoundList[i][j];
						isNull = false;
					}else{
						str += ",\"" + GetGameTypeNumber(gameTypeList[i][j]) + "\":" + gameRoundList[i][j];
					}
				}
			}
		}
		str += "}}";
		gameRound.SaveData(str);
	}

	/// <summary>
	/// Parses the type name as a GameType member; a name that is not in the enum makes Enum.Parse
	/// throw.
	/// </summary>
	private int GetGameTypeNumber(string p_gameType){
		GameType typeData = (GameType)Enum.Parse(typeof(GameType),p_gameType);		
		return (int)typeData;
	}

	/// <summary>
	/// Maps an internal type name to the text key for its label; an unlisted name returns an empty
	/// string.
	/// </summary>
	private string GetGameNameKey(string p_gameType){
		string str = string.Empty;

		switch(p_gameType){
	    	case "_301":
				str = "301";
				break;
		    case "_501":
				str = "501";
				break;
		    case "_701":
				str = "701";
				break;
		    case "_901":
				str = "901";
				break;
		    case "_1101":
				str = "1101";
				break;
			case "_1501":
				str = "1501";
				break;
			case "Cricket":
				str = "CRStandard";				
				break;
			case "CricketLow":
				str = "CRLow";
				break;
			case "CricketWildcard":
				str = "CRWild";
				break;
			case "CricketHidden":
				str = "CRHidden";
				break;
			case "CricketCT":
				str = "CRCT";
				break;
			case "Cricket200":
				str = "CR200";
				break;		
			case "Hunter301":
				str = "Hunter";
				break;
			case "Hunter701":
				str = "Hunter701";
				break;
			case "RussianRoulette":
				str = "Roulette";
				break;	
			case "TicTicToe":
				str = "TicTacToe";
				break;	
			case "Boxing":
				str = "Boxing";
				break;
			case "FightingSeven":
				str = "FSeven";
				break;			
			case "BigBull":
				str = "BigBull";
				break;	
			case "HorseRace":
				str = "Horse";
				break;
			case "Double_Practice":
				str = "Double_Practice";
				break;
			case "Triple_Practice":
				str = "Triple_Practice";
				break;
			case "Bull_Practice":
				str = "Bull_Practice";
				break;
		}
		return str;
	}
}
