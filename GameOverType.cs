/*
 * Holds the label prefix for the results screen's average line and writes each player's result
 * text into the scene. Start picks the prefix by game type. The one-argument winname puts the
 * winner's name on the playermod TextMesh. The seven-argument winname textures /peapleN, fills its
 * TextMesh children and copies name, rank and bonus into the UI Text under /GameOver2D/Players/PN.
 * Only scoreround gets the prefix, so a PPD value of 23.5 shows as PPD:23.5.
 */
using UnityEngine;

//印出得分方式的期初字串
[System.Serializable]
public class GameOverType : MonoBehaviour {

	/// <summary>
	/// Name of each leg's game in a PK match ("Cricket" or the 01 score), by leg; the final score view
	/// reads it.
	/// </summary>
	public static string[] roundGameNames;

	/// <summary>
	/// The prefix stays empty from the constructor until Start sets it.
	/// </summary>
	public string scoreroundText;
	public GameOverType (){
		scoreroundText = string.Empty;
	}
	
	// Use this for initialization
	public virtual void  Start (){

		// PK results show the average with no prefix.
		if (Game.Type == GameType.CalsaTroPK) {
			scoreroundText = string.Empty;
		}else if (Game.Type == GameType.VBaseballNormal
		          || Game.Type == GameType.VBaseballNormalReverse
		          || Game.Type == GameType.VBaseballTrain) {
			// All three baseball types label the average as MPR.
			scoreroundText = "MPR:";
		}else {
			// Every other type falls back to PPD.
			scoreroundText = "PPD:";
		}
	}
	
	//Called only 1 time and bring 1 parameters
	public virtual void  winname ( string  wn){
		(((GameObject) GameObject.Find("playermod")).GetComponent(typeof(TextMesh)) as TextMesh).text=	 wn.ToString(); 
	}
	
	/// <summary>
	/// 對戰遊戲結束後使用(玩家最後勝利結算畫面)
	/// </summary>
	/// <param name="playerPos">玩家座位號碼, begin 1</param>	
	/// <param name="headerMaterial">玩家照片材質</param>
	/// <param name="playerName">玩家名稱</param>	
	/// <param name="playerScoreSum">玩家總分</param>	
	/// <param name="playerScoreAverage">玩家回合平均</param>	
	/// <param name="playerBonus">玩家特殊得分統計</param>	
	/// <param name="playerRank">玩家排名</param>	
	public virtual void  winname ( string  playerPos ,  Material  headerMaterial ,  string  playerName ,  string  playerScoreSum ,  string  playerScoreAverage ,  string  playerBonus ,  string  playerRank ){
		(( GameObject.Find("/peaple"+playerPos) as GameObject).GetComponent(typeof(Renderer)) as Renderer).material.SetTexture("_MainTex",headerMaterial.mainTexture); 
		(((GameObject.Find("/peaple"+playerPos+"/player") as GameObject).GetComponent(typeof(TextMesh))) as TextMesh ).text=	playerName.ToString(); 
		(((GameObject.Find("/peaple"+playerPos+"/scoreall") as GameObject).GetComponent(typeof(TextMesh))) as TextMesh).text=	playerScoreSum.ToString(); 
		(((GameObject.Find("/peaple"+playerPos+"/scoreround") as GameObject).GetComponent(typeof(TextMesh))) as TextMesh).text= scoreroundText + playerScoreAverage.ToString();  
		(((GameObject.Find("/peaple"+playerPos+"/bonus") as GameObject).GetComponent(typeof(TextMesh))) as TextMesh).text=	playerBonus.ToString(); 
		(((GameObject.Find("/peaple"+playerPos+"/1234") as GameObject).GetComponent(typeof(TextMesh))) as TextMesh).text=	playerRank.ToString(); 
		(GameObject.Find("/GameOver2D/Players/P"+playerPos+"/NickName").GetComponent(typeof(UnityEngine.UI.Text)) as UnityEngine.UI.Text).text=	playerName;
		(GameObject.Find("/GameOver2D/Players/P"+playerPos+"/Rating").GetComponent(typeof(UnityEngine.UI.Text)) as UnityEngine.UI.Text).text=	playerRank;
		(GameObject.Find("/GameOver2D/Players/P"+playerPos+"/AwardText").GetComponent(typeof(UnityEngine.UI.Text)) as UnityEngine.UI.Text).text=	playerBonus;
	}
	
	public virtual void  Main (){

	}
	
}
