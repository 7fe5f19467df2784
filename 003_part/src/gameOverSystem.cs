/*
 * Drives the end-of-game results screen and then returns to a menu scene. Awake hooks KeyOK onto
 * the Enter message so the player can skip ahead. Start fetches the gameovertype and gameover
 * components from /motion and writes the winner name. It then writes each seat's photo, score,
 * average, effect summary and rank, and asks gameover to play the winner animation. After that,
 * Start polls the /motion AudioSource every two seconds until it falls silent, unhooks KeyOK and
 * loads the next scene. Both paths choose between the online room, the PK scene and the main menu.
 */
using UnityEngine;
using System.Collections;
using Message = TIEnumerator.Message;
using Screen = TIEnumerator.Screen;
using Game = GameData.Game;

//遊戲結果畫面系統
[System.Serializable]
public class gameOverSystem : MonoBehaviour {//Called when the script starts
	
	public gameOverSystem (){
		playerRank = new int[ Game.MaxPlayer];
		// Slot order matches effectPostString by index; effectStringView replaces this starting
		// array with the one getEffCount returns.
		effectCount = new int[ 9];//9= bull,double bull,hattrick,lowton,hightton,INA,INB,t80,WH
		effectString = string.Empty;
		effectPostString = new string[]{"Bull", "D-Bull", "HatTrick", "LowTon", "HighTon", "ThreeInABed", "3InBlack", "Ton80", "WhiteHorse"};
	}
	
	public virtual void  Awake (){
		// C# delegate removal matches on target and method, so the new delegates removed in KeyOK
		// and at the end of Start undo this subscription.
		Message.Enter+=new Message.EnterFunction(KeyOK);
	}
	
	//Screen Do
	//Overloads This Function Be Processed When Key[Enter] Be Clicked
	public virtual void KeyOK (){
		//刪除未執行的事件
		Message.Enter-=new Message.EnterFunction(KeyOK);
		// KeyOK unhooks itself first, so a later Enter message no longer reaches it. An
		// /OnlineMenu object in the scene sends the player back to the online room before the game
		// type is checked.
		if ((Object) GameObject.Find("/OnlineMenu")){;
			Online.State = OnlineState.Room;
			Online.GameOver();
			Game.LoadLevel(SceneMenu.Online);
		}else if (Game.Type == GameType.CalsaTroPK) {
			Game.LoadLevel(SceneMenu.CalsaTroPK);
		}else {
			Game.LoadLevel(SceneMenu.Menu);
		}
	}
	
	private gameovertype gameOverType;
	private gameover gameOver;
	private int[] playerRank;
	private int[] effectCount;
	private string effectString;
	public string[] effectPostString;

	public virtual IEnumerator  Start (){//取得相關元件
		// Both components come from /motion, the same object backToMenu uses to reach this
		// component.
		gameOverType= (gameovertype)GameObject.Find("/motion").GetComponent(typeof(gameovertype));
		gameOver= (gameover)GameObject.Find("/motion").GetComponent(typeof(gameover));
		

		//顯示遊戲結果
		//不判斷勝利
		if (Game.Type == GameType.CalsaTroPK) {
			// In PK mode the winning team's entry names the winner; otherwise the player at
			// PlayerWinnerId does.
			gameOverType.winname(GamePK.Player[GamePK.winTeam()].name);
		}else{
			gameOverType.winname(Game.Player[Game.PlayerWinnerId].name);
		}
	
		
		
		// Seat i is zero-based here and passed on as i+1, so seat 0 fills the objects named
		// peaple1 and P1.
		for (int  i = 0;i < Game.MaxPlayer;i++){
			if (Game.Type == GameType.CalsaTroPK) {
				gameOver.setPics(i,GamePK.Player[i].photoMaterial);
				// effectStringView must run before the winname call below, because winname reads
				// the effectString field it has just rebuilt for seat i.
				effectStringView(i);
				// Ranks are stored zero-based and shown one-based, so rank 0 prints as 1.
				gameOverType.winname((i+1).ToString(),
				                     GamePK.Player[i].photoMaterial,
				                     GamePK.Player[i].name, 
				                     GamePK.Player[i].getTotalScore(0,Game.MaxRound - 1).ToString(), 
				                     GamePK.Player[i].getPPD(Game.MaxRound - 1,3).ToString(), 
				                     effectString, 
				                     (GamePK.Player[i].rank+1).ToString());
			}else{
				gameOver.setPics(i,Game.Player[i].photoMaterial);
				effectStringView(i);
			// Game types not listed in this switch still get a photo and an effect string, but no
			// text is written for them.
			switch (Game.Type){
			case GameType.VX01User :		
				gameOverType.winname((i+1).ToString(), 
				                     Game.Player[i].photoMaterial, 
				                     Game.Player[i].name, 
				                     Game.Player[i].getTotalScore(0,Game.MaxRound - 1).ToString(), 
				                     Game.Player[i].getPPD(Game.MaxRound - 1,3).ToString(), 
				                     effectString, 
				                     (Game.Player[i].rank+1).ToString());	
				break;	
			case GameType.VX01Single_501:		
			case GameType.VX01Single_701:		
			case GameType.VX01Single_1001:		
			case GameType.VX01Single_1501:		
			case GameType.VX01Single_2001:		
			case GameType.VX01Shanghai_501:		
				// These modes show MaxScore minus the points scored; for example, a MaxScore of
				// 501 and a total of 380 display 121.
				gameOverType.winname((i+1).ToString(),
				                     Game.Player[i].photoMaterial, 
				                     Game.Player[i].name, 
				                     (Game.MaxScore - Game.Player[i].getTotalScore(0,Game.MaxRound - 1)).ToString(), 
				                     Game.Player[i].getPPD(Game.MaxRound - 1,3).ToString(), 
				                     effectString, 
				                     (Game.Player[i].rank+1).ToString());				
				break;
			// Baseball modes put MPR in the average slot instead of PPD, matching the MPR: prefix
			// GameOverType picks for these types.
			case GameType.VBaseballNormal:
			case GameType.VBaseballNormalReverse:
			case GameType.VBaseballTrain:
				double iMPR = 0;
				iMPR = Game.Player[i].getMPR(Game.MaxRound - 1,3);
				gameOverType.winname((i+1).ToString(), 
				                     Game.Player[i].photoMaterial, 
				                     Game.Player[i].name, 
				                     Game.Player[i].getTotalScore(0,Game.MaxRound - 1).ToString(), 
				                     iMPR.ToString(), 
				                     effectString, 
				                     (Game.Player[i].rank+1).ToString());	
				break;					
			}	
			}
		}
		
		if (Game.Type == GameType.CalsaTroPK) {
			// The winner index becomes a one-based seat string, so PlayerWinnerId 2 becomes "3",
			// which gameover appends to peaple to find the winner's head.
			gameOver.playerWin((GamePK.winTeam()+1).ToString(),Game.MaxPlayer);
		}else{
			gameOver.playerWin((Game.PlayerWinnerId+1).ToString(),Game.MaxPlayer);
		}

		// The loop always waits at least two seconds, then keeps waiting in two-second steps while
		// the /motion AudioSource still plays, so a sound started later by the winner animation
		// extends the wait.
		do {
			//判斷音效是否播放完畢
			yield return new WaitForSeconds(2);
		} while (((Component)gameOver).GetComponent<AudioSource>().isPlaying);

		// Once this path has chosen to leave, KeyOK is no longer called from Enter.
		Message.Enter-=new Message.EnterFunction(KeyOK);


		//加入線上連線判斷
		if (Online.OnlineObject != null){
			// This path tests Online.OnlineObject, while KeyOK tests for an /OnlineMenu object.
			Online.State = OnlineState.Room;
			Online.GameOver();
			Game.LoadLevel(SceneMenu.Online);	    
		}else if (Game.Type == GameType.CalsaTroPK) {
			Game.LoadLevel(SceneMenu.CalsaTroPK);
		}else {
			Game.LoadLevel(SceneMenu.Menu);
		}
	}
	
	public virtual void  effectStringView (int k){
		// The text is cleared first so each seat's text holds only its own counts.
		effectString = string.Empty;
		
		// In PK mode the counts come from the team list, otherwise from the player list; the
		// returned array must hold at least nine entries.
		effectCount = (Game.Type == GameType.CalsaTroPK) ? GamePK.Player[k].getEffCount() : Game.Player[k].getEffCount();
		for (int h = 0;h < 9;h++) {
			// Index 5 is never listed and zero counts are left out, so counts starting {2,0,1,...}
			// give "Bull x 2\nHatTrick x 1\n".
			if (h!= 5 && effectCount[h] > 0) {
				effectString = effectString
					+ effectPostString[h].ToString() 
					+ " x " 
					+ effectCount[h].ToString() + "\n";
			}
		}
	}

}
