/*
 * Drives the screen of a Cricket darts game in Unity. It writes text, colors and sprites into UI
 * objects that it looks up by scene path, and it shows and hides timed banners by scaling them
 * with iTween inside coroutines. Callers push game state in through the show, lock and banner
 * methods. Three flags are shared between methods: lockPlane by roundPlane and nextPlayerPlane,
 * m_isBigEffPlaying by cricketBigOpen and cricketBigStop, and m_isRemoveDartsShowing by the
 * remove-darts panel methods. Start must run before showBigMartk, and setPlayerNum must run before
 * the zone lock methods, because those read state set earlier.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class Cricket : MonoBehaviour {
	public const int Round15 = 15; // rounds of the Cricket dart games (menuEvent)
	
	/// <summary>
	/// Renderers for the big-mark effect; showBigMartk writes slots 0 to 3, so this needs at least
	/// four entries.
	/// </summary>
	public GameObject[] bigMarks;

	public Texture[] cricketScoreMark;
	/// <summary>
	/// Indexed by the current player number in nextPlayerPlane, so it needs an entry for every
	/// player index that can occur, including index 2 in team mode.
	/// </summary>
	public Texture2D[] iconImage;
	public Transform numberUI;
	public Transform[] dartsScore;
	/// <summary>
	/// Sprites indexed 0 to 4: lightShow uses 0 to 3 directly, and scoreMark maps its value onto 0
	/// to 4.
	/// </summary>
	public Sprite[] cricketMarks;
	/// <summary>
	/// One lock plate per zone; setPlayerNum walks indices 0 to 6, so seven entries are required.
	/// </summary>
	public GameObject[] zonelock;
	/// <summary>
	/// Slots 0 to 3 hold textures from files "0" to "3" under the theme path, and slot 4 holds the
	/// "back" texture.
	/// </summary>
	private Texture[] cricketBigMark = new Texture[5];
	//Cricket use different sound with numberUI open,so have new bool to avoid to share
	public int[] zone_display_audio = new int[7];
	/// <summary>
	/// Grey text color for locked zones, set in Start.
	/// </summary>
	private Color32 m_colorclosed;
	private bool m_isRemoveDartsShowing;

	/// <summary>
	/// Number of ZoneStatus rows that the lock and unlock methods recolor. It is stored before
	/// setPlayerNum's team override, so it keeps the real player count.
	/// </summary>
	private int m_playernum;
	public	bool lockPlane = false;
	private	bool m_isBigEffPlaying = false;   //true:当前有bigMark动效在播放，如果有砖石效果，需要直接停止
	void Start () {
		 m_isRemoveDartsShowing = false;
		 m_colorclosed = new Color32(130 , 130 , 130 , 255);
		 GetBigMarkTexture();
	}

	void GetBigMarkTexture()
	{
		string path = "Texture/Games/Cricket/BigMarks/superV";
		// The literal above is replaced at once by the theme's path, and every texture below is
		// loaded from under it.
		path = AutoThemePlugin.GetInstance().GetBigMarksPath();
		// If a file is missing, Resources.Load yields null and that slot stays null.
		cricketBigMark[0] = Resources.Load(path +  "/0") as Texture;
		cricketBigMark[1] = Resources.Load(path +  "/1") as Texture;
		cricketBigMark[2] = Resources.Load(path +  "/2") as Texture;
		cricketBigMark[3] = Resources.Load(path +  "/3") as Texture;
		cricketBigMark[4] = Resources.Load(path +  "/back") as Texture;
	}

	public void gameTitle(string t)
	{
		GameObject.Find("/UI/GameName").GetComponent<Text>().text = t.ToString();
	}

	/**
	 * 将点灯条的锁定板位置设置为跟随玩家个数位置收缩
	 */
	public void setPlayerNum(int playernum){
		// Saved before the team override below, so ZoneTextLock and ZoneTextUnLock still loop over
		// every real player.
		m_playernum = playernum;
		
		int lockx = 0,lockwidth = 800;
		// Team play always uses the two-column lock layout, whatever count was passed.
		if(Game.IsTeam)	playernum = 2;
		// Any count outside 1 to 4 keeps the defaults x 0 and width 800, which is the four-player
		// layout.
		switch(playernum){
			case 1:
				//NewUISystem 需要按照UI设定尺寸重新计算
				lockx = -70;
				lockwidth = 320;
				break;
			case 2:				
				lockx = 0;
				lockwidth = 450;
				break;
			case 3:
				lockx = -90;
				lockwidth = 620;
				break;
			case 4:
				lockx = 0;
				lockwidth = 800;
				break;
		}
		
		for(int i = 0;i < 7;++i){
			// Only x and width change; each plate keeps its own y position and height.
			zonelock[i].GetComponent<RectTransform>().localPosition = new Vector2(lockx,zonelock[i].GetComponent<RectTransform>().localPosition.y);
			zonelock[i].GetComponent<RectTransform>().sizeDelta = new Vector2(lockwidth,zonelock[i].GetComponent<RectTransform>().sizeDelta.y);
		}
	}
	
	public void numberShow(int i, string n)
	{
		// Zone i is child i+1 of numberUI.
		numberUI.GetChild(i+1).GetComponent<Text>().text = n.ToString();
		if(n == "Bull")
		{
			numberUI.GetChild(i+1).GetComponent<Text>().color = Color.yellow;
		}
		else{
			numberUI.GetChild(i+1).GetComponent<Text>().color = Color.white;
		}
		// "?" makes the text fully transparent and the first child's RawImage opaque; any other
		// value does the reverse. The try blocks ignore a zone that has no such child or image.
		if(n == "?")
		{
            numberUI.GetChild(i+1).GetComponent<Text>().color = new Color(0, 0, 0, 0);
		    try {
                numberUI.GetChild(i+1).GetChild(0).GetComponent<RawImage>().color = new Color(1, 1, 1, 1);
		    }catch {}
		}
		else
		{
            numberUI.GetChild(i+1).GetComponent<Text>().color = new Color(1, 1, 1, 1);
		    try {
                numberUI.GetChild(i+1).GetChild(0).GetComponent<RawImage>().color = new Color(0, 0, 0, 0);
		    }catch {}
		}
	}
	
	/// <summary>
	/// Example: with cround 5, slot i reads "R3" in grey for r = 3, "R5" in red for r = 5, and "R7"
	/// in white for r = 7.
	/// </summary>
	public void roundShow(int i, int r, int cround)
	{
		GameObject.Find("/UI/History/Round"+i).GetComponent<Text>().text = "R"+r.ToString();
		if(r < cround)
		{
			GameObject.Find("/UI/History/Round"+i).GetComponent<Text>().color = Color.grey;
		}
		else if(r == cround)
		{
			GameObject.Find("/UI/History/Round"+i).GetComponent<Text>().color = Color.red;
		}
		else if(r > cround)
		{
			GameObject.Find("/UI/History/Round"+i).GetComponent<Text>().color = Color.white;
		}
	}
	
	public void scoreShow(int i, int s)
	{
	}

	public void ratingShow(double r)
	{
		GameObject.Find("/UI/CPlayerRating").GetComponent<Text>().text = r.ToString();
	}
	public void ratingShow(string r)
	{
		GameObject.Find("/UI/CPlayerRating").GetComponent<Text>().text = r;
	}

		
	public void MPRShow(double m)
	{
		GameObject.Find("/UI/CPlayerMPR").GetComponent<Text>().text = m.ToString();
	}

	public void MaxShow(int m)
	{
		GameObject.Find("/UI/TotalRound").GetComponent<Text>().text = "/" + m.ToString();
	}

	public void CurrentShow(int c)
	{
		GameObject.Find("/UI/CRound").GetComponent<Text>().text = c.ToString();
	}
	
	public void playerShow(int i, string p, int s)
	{
		GameObject.Find("/UI/Players/Player"+(i+1).ToString()+"/Name").GetComponent<Text>().text = p;
		GameObject.Find("/UI/Players/Player" +(i+1).ToString()+ "/Score").GetComponent<Text>().text = s.ToString();
	}

	/// <summary>
	/// Mark m in history row r. p = -1 hides it. Otherwise p = 0 selects cricketMarks[4] and p = 1
	/// to 4 select index p-1, so p = 3 shows sprite 2.
	/// </summary>
	public void scoreMark(int r,int m,int p){

		if( p == -1){
			GameObject.Find( "/UI/History/Score" + r + "/Mark" + m).SetActive( false);
		}else{
			GameObject.Find("/UI/History/Score" + r + "/Mark" + m).SetActive(true);
			if( p == 0){
				p = 4;
			}else{
				--p;
			}
			GameObject.Find("/UI/History/Score" + r + "/Mark" + m).GetComponent<Image>().sprite = cricketMarks[p];
		}
	}	
	
	/// <summary>
	/// In team play the player's name turns grey; otherwise the player's Black overlay is switched
	/// on. overlapClose undoes each case.
	/// </summary>
	public void overlapShow(int i)
	{
		if(Game.IsTeam)
			GameObject.Find("/UI/Players/Player"+(i+1).ToString()+"/Name").GetComponent<Text>().color = Color.gray;
		else
			GameObject.Find("/UI/Players/Player"+(i+1).ToString()+"/Black").SetActive(true);
	}
	
	public void overlapClose(int i)
	{
		if(Game.IsTeam)
			GameObject.Find("/UI/Players/Player"+(i+1).ToString()+"/Name").GetComponent<Text>().color = Color.white;
		else
			GameObject.Find("/UI/Players/Player"+(i+1).ToString()+"/Black").SetActive(false);
	}
	
	/// <summary>
	/// t from 0 to 3 shows player i's mark for zone m with sprite cricketMarks[t]; any other t
	/// hides that mark.
	/// </summary>
	public void lightShow(int i, int m, int t)
	{
		if(t >= 0 && t<=3)
		{
			GameObject.Find("/UI/ZoneStatus/P"+(i+1).ToString()+"/zone"+m.ToString()).SetActive(true);
			GameObject.Find("/UI/ZoneStatus/P"+(i+1).ToString()+"/zone"+m.ToString()).GetComponent<Image>().sprite = cricketMarks[t];
		}
		else
		{
			GameObject.Find("/UI/ZoneStatus/P"+(i+1).ToString()+"/zone"+m.ToString()).SetActive(false);
		}
	}	
	
	/// <summary>
	/// Greys the zone number, shows its lock plate, plays the close sound only the first time this
	/// zone locks, then greys the zone's mark for each of the first m_playernum players.
	/// </summary>
	public void ZoneTextLock(int p_zone)
	{
		numberUI.GetChild(p_zone+1).GetComponent<Text>().color = m_colorclosed;
		zonelock[p_zone].SetActive(true);
		if(zone_display_audio[p_zone] == 0)
		{
			Game.PlayAudio("Close_Sound");
			zone_display_audio[p_zone] = 1;
		}
		
		//只针对此点投镖处理
		for(int i = 0;i < m_playernum;++i){
			GameObject.Find("/UI/ZoneStatus/P"+(i+1).ToString()+"/zone"+p_zone.ToString()).GetComponent<Image>().color = Color.gray;
		}
	}
	

	public void ZoneTextUnLock(int p_zone)
	{
		// The restored color depends on the current text: "Bull" gets yellow, "?" stays
		// transparent, and anything else gets white.
		if(numberUI.GetChild(p_zone+1).GetComponent<Text>().text.CompareTo("Bull") == 0)
		{
			numberUI.GetChild(p_zone+1).GetComponent<Text>().color = Color.yellow;
		}
		else if(numberUI.GetChild(p_zone+1).GetComponent<Text>().text != "?")
		{
			numberUI.GetChild(p_zone+1).GetComponent<Text>().color = Color.white;
		}
		else
		{
            numberUI.GetChild(p_zone+1).GetComponent<Text>().color = new Color(0, 0, 0, 0);
		}
		zonelock[p_zone].SetActive(false);
		
		for(int i = 0;i < m_playernum;++i){
			GameObject.Find("/UI/ZoneStatus/P"+(i+1).ToString()+"/zone"+p_zone.ToString()).GetComponent<Image>().color = Color.white;
		}	
	}
	
	/// <summary>
	/// Stops and hides dart i's whirl and shows its score text. When p_isHitZone is false, the text
	/// is grey.
	/// </summary>
	public void dartsShow(int i, string s, bool p_isHitZone = false)
	{
		GameObject.Find("/UI/dartsScore/DartWhirl"+i.ToString()).SetActive(false);
		GameObject.Find("/UI/dartsScore/DartWhirl"+i.ToString()).GetComponent<DartWhirl>().StopWhirling();
		dartsScore[i].GetComponent<Text>().enabled = true;
		dartsScore[i].GetComponent<Text>().text = s.ToString();
		if(p_isHitZone)
		{
			dartsScore[i].GetComponent<Text>().color = Color.white;
			if(s == "Miss")
			{
				dartsScore[i].GetComponent<Text>().color = GlobalData.Game_MissColor;
			}else if(s == "Bull"){
                            dartsScore[i].GetComponent<Text>().color = GlobalData.Game_BullColor;
			}else if (s == "DBull"){
                            dartsScore[i].GetComponent<Text>().color = GlobalData.Game_DBullColor;
			}else{
				// For other hits, the text after the first "x" has its spaces removed and picks
				// the color: "20 x 3" becomes "3", which gives the triple color. Values other than
				// 1 to 3 keep white.
				if(!string.IsNullOrEmpty(s))
				{
					string temp = System.Text.RegularExpressions.Regex.Split(s, "x")[1];
					temp = temp.Replace(" ", string.Empty);
					if(temp == "1")
					{
                        dartsScore[i].GetComponent<Text>().color = GlobalData.Game_SingleColor;
					}else if(temp == "2")
					{
                        dartsScore[i].GetComponent<Text>().color = GlobalData.Game_DoubleColor;
					}else if(temp == "3")
					{
                        dartsScore[i].GetComponent<Text>().color = GlobalData.Game_TripleColor;
					}
				}
			}
		}else{
			dartsScore[i].GetComponent<Text>().color = Color.gray;
		}

	}

	/// <summary>
	/// The inverse of dartsShow: the whirl object is active but still, and the score text is
	/// hidden.
	/// </summary>
	public void dartsOpen(int i)
	{
		GameObject.Find("/UI/dartsScore/DartWhirl"+i.ToString()).SetActive(true);
		GameObject.Find("/UI/dartsScore/DartWhirl"+i.ToString()).GetComponent<DartWhirl>().StopWhirling();
		dartsScore[i].GetComponent<Text>().enabled = false;
	}
	
	

	public void dartsWhirl(int dart, bool whirl)
	{
		// Only darts 0 to 2 are handled. StartWhirling is skipped when the dart is already
		// whirling, so repeated calls do not restart it.
		if(dart < 3 && dart > -1)
		{
			if(whirl)
			{
				if(!GameObject.Find("/UI/dartsScore/DartWhirl"+dart.ToString()).GetComponent<DartWhirl>().isWhirling())
				{
					GameObject.Find("/UI/dartsScore/DartWhirl"+dart.ToString()).GetComponent<DartWhirl>().StartWhirling();
				}
			}
			else{
				GameObject.Find("/UI/dartsScore/DartWhirl"+dart.ToString()).GetComponent<DartWhirl>().StopWhirling();
			}
		}
	}
	
	public void headShow(string h)
	{
	}
	
	/// <summary>
	/// Sets lockPlane while the round banner runs. If a name is given, nextPlayerPlane starts and
	/// sets lockPlane again before its first yield, so the flag stays true through the player
	/// banner after this method clears it.
	/// </summary>
	public IEnumerator roundPlane(int n,string name)
	{
		lockPlane = true;
		// The last round gets the final-round text instead of a round number.
		if(n != Game.MaxRound)
			GameObject.Find("UI/RoundTips/Text").GetComponent<Text>().text = I2.Loc.ScriptLocalization.Get("AllGame_TxtRound") + " "+n.ToString();
		else if(n == Game.MaxRound)
			GameObject.Find("UI/RoundTips/Text").GetComponent<Text>().text = I2.Loc.ScriptLocalization.Get("AllGame_TxtFinalRound");
		
		// The banner grows to 1.7 over 0.5 s, stays until 0.7 s, then shrinks over 0.6 s.
		iTween.ScaleTo(GameObject.Find("/UI/RoundTips"),iTween.Hash("x",1.7,"y",1.7,"z",1.7,"time",500 * 0.001f));
 		
		yield return new WaitForSeconds(700 * 0.001f);
		iTween.ScaleTo(GameObject.Find("/UI/RoundTips"),iTween.Hash("x",0,"y",0,"z",0,"time",600 * 0.001f));

		// lockPlane clears as the shrink starts, not when it ends.
		lockPlane = false;
		if(name != string.Empty)
		{
			// StartCoroutine runs nextPlayerPlane up to its first yield right away, so its
			// lockPlane = true happens after the line above clears it. That is why the flag
			// survives.
			StartCoroutine(nextPlayerPlane(name));
		}
	}
	
	public IEnumerator nextPlayerPlane(string n)
	{
		lockPlane = true;
		GameObject.Find("/UI/PlayerTips/Text").GetComponent<Text>().text = n.ToString();

		if(Game.IsTeam)
		{
			// In team play, player numbers 1 and 2 swap icons: 1 uses iconImage[2] and 2 uses
			// iconImage[1]. Other numbers use their own index.
			if(cricketSystem.instance.GetCurrentPlayer() == 1)
			{
				GameObject.Find("/UI/PlayerTips/icon").GetComponent<RawImage>().texture = iconImage[(int)cricketSystem.instance.GetCurrentPlayer()+1];	
			}else if(cricketSystem.instance.GetCurrentPlayer() == 2)
			{
				GameObject.Find("/UI/PlayerTips/icon").GetComponent<RawImage>().texture = iconImage[(int)cricketSystem.instance.GetCurrentPlayer()-1];	
			}else
			{
				GameObject.Find("/UI/PlayerTips/icon").GetComponent<RawImage>().texture = iconImage[(int)cricketSystem.instance.GetCurrentPlayer()];
			}
		}
		else
			GameObject.Find("/UI/PlayerTips/icon").GetComponent<RawImage>().texture = iconImage[(int)cricketSystem.instance.GetCurrentPlayer()];	
		
		iTween.ScaleTo(GameObject.Find("/UI/PlayerTips"),iTween.Hash("x",1.7,"y",1.7,"z",1.7,"time",500 * 0.001f));

 		// Runs the team view update on the cricketSystem component on the same GameObject while
 		// the banner is growing, before the wait.
 		GetComponent<cricketSystem>().teamViewControl();
		// The player banner stays for 2.3 s. lockPlane then clears as the 0.6 s shrink begins.
		yield return new WaitForSeconds(2300 * 0.001f);
		iTween.ScaleTo(GameObject.Find("/UI/PlayerTips"),iTween.Hash("x",0,"y",0,"z",0,"time",600 * 0.001f));
		lockPlane = false;
	}

	/// <summary>
	/// Grows the panel and marks it showing. At game over it shows the game-over text and starts no
	/// sequence; otherwise it runs the remove-darts sequence. Only closeRemoveDartsPlane clears the
	/// flag.
	/// </summary>
	public void openRemoveDartsPlane(bool isGameOver = false)
	{		
		m_isRemoveDartsShowing = true;
		iTween.ScaleTo(GameObject.Find("/UI/RemoveDartsTips"),iTween.Hash("x",1,"y",1,"z",1,"time",500 * 0.001f));
		if(isGameOver)
		{
			GameObject.Find("/UI/RemoveDartsTips/Text").GetComponent<Text>().text = I2.Loc.ScriptLocalization.Get( "AllGame_GameOver", false) ;
		}
		else
		{
			StartCoroutine(IEopenRemoveDartsPlane());
		}
	}
	
	/// <summary>
	/// Timeline: at 0 s the image shows with the remove-darts text; at 3 s the image hides; at 3.5
	/// s the change-player text and button appear; at 6.5 s the image is hidden again.
	/// closeRemoveDartsPlane does not stop this coroutine, so its later steps still run after an
	/// early close.
	/// </summary>
	IEnumerator IEopenRemoveDartsPlane()
	{
			GameObject.Find("/UI/RemoveDartsTips/BtnImage").GetComponent<RawImage>().enabled =false;
			GameObject.Find("/UI/RemoveDartsTips/RawImage").GetComponent<RawImage>().enabled = true;
			GameObject.Find("/UI/RemoveDartsTips/Text").GetComponent<Text>().text = I2.Loc.ScriptLocalization.Get( "AllGame_TxtRemoveDarts", false) ;
			yield return new WaitForSeconds(3);
			GameObject.Find("/UI/RemoveDartsTips/RawImage").GetComponent<RawImage>().enabled = false;
			yield return new WaitForSeconds(0.5f);
			GameObject.Find("/UI/RemoveDartsTips/Text").GetComponent<Text>().text = I2.Loc.ScriptLocalization.Get("Game_ChangePlayer");
			GameObject.Find("/UI/RemoveDartsTips/BtnImage").GetComponent<RawImage>().enabled =true;
			yield return new WaitForSeconds(3);
			GameObject.Find("/UI/RemoveDartsTips/RawImage").GetComponent<RawImage>().enabled = false;
	}
	
	
	public void closeRemoveDartsPlane()	
	{
		m_isRemoveDartsShowing = false;
		iTween.ScaleTo(GameObject.Find("/UI/RemoveDartsTips"),iTween.Hash("x",0,"y",0,"z",0,"time",600 * 0.001f));
	}


	public bool IsReMoveDartPlaying()
	{
		return m_isRemoveDartsShowing;
	}


	public void cricketBigStart()
	{
		// Started by name because Unity's StopCoroutine(string) in cricketBigStop can only stop
		// coroutines that were started by name.
		StartCoroutine("cricketBigOpen");
	}

	/// <summary>
	/// data needs at least three entries, each from 0 to 4. For example, {3, 0, 1} shows textures
	/// 3, 0 and 1 on marks 0 to 2, and mark 3 always gets the back texture.
	/// </summary>
	public void showBigMartk(int[] data)
	{
		bigMarks[0].GetComponent<Renderer>().material.mainTexture = cricketBigMark[data[0]] ;
		bigMarks[1].GetComponent<Renderer>().material.mainTexture = cricketBigMark[data[1]] ;
		bigMarks[2].GetComponent<Renderer>().material.mainTexture = cricketBigMark[data[2]] ;
		bigMarks[3].GetComponent<Renderer>().material.mainTexture = cricketBigMark[4] ;
		
		cricketBigStart();
	}
	
	public void cricketBigStop()
	{
		// Does nothing unless the effect is running. It stops the sequence and shrinks mark2 in
		// 0.1 s; every other object stays at whatever scale it had reached.
		if(m_isBigEffPlaying)
		{
			m_isBigEffPlaying = false;
			StopCoroutine("cricketBigOpen");
			iTween.ScaleTo(GameObject.Find("/view/cricketBigMarks/mark2"), iTween.Hash("x", 0, "y", 0, "z", 0, "easetype",  iTween.EaseType.easeInExpo, "time", 100 * 0.001f));
		}
	}	
	
	/// <summary>
	/// Timeline: at 0.2 s the container and button grow; at 0.7 s, 1.2 s and 1.7 s marks 0, 1 and 2
	/// each grow to 0.43 with a sound; at 3.2 s the container shrinks; marks 0 and 1 shrink at 3.7
	/// s and 3.9 s, and the button and mark2 shrink at 4.1 s.
	/// </summary>
	public IEnumerator cricketBigOpen()
	{
		m_isBigEffPlaying = true;
		
		yield return new WaitForSeconds(200 * 0.001f);
		iTween.ScaleTo(GameObject.Find("/view/cricketBigMarks"), iTween.Hash("x", 1, "y", 1, "z", 1, "time", 400f * 0.001f));
		iTween.ScaleTo(GameObject.Find("/UI/cricketMarkBtn"), iTween.Hash("x", 1, "y",1, "z", 1, "time", 400f * 0.001f));
		yield return new WaitForSeconds(500 * 0.001f);
		iTween.ScaleTo(GameObject.Find("/view/cricketBigMarks/mark0"), iTween.Hash("x", 0.43, "y", 0.43, "z",0.43, "easetype",  iTween.EaseType.easeInExpo, "time", 400f * 0.001f));
		Game.PlayAudio(AudioName.cri_tansuo);
		yield return new WaitForSeconds(500 * 0.001f);
		iTween.ScaleTo(GameObject.Find("/view/cricketBigMarks/mark1"), iTween.Hash("x", 0.43, "y",0.43, "z", 0.43, "easetype",  iTween.EaseType.easeInExpo, "time", 400f * 0.001f));
		Game.PlayAudio(AudioName.cri_tansuo);
		yield return new WaitForSeconds(500 * 0.001f);
		iTween.ScaleTo(GameObject.Find("/view/cricketBigMarks/mark2"), iTween.Hash("x", 0.43, "y", 0.43, "z", 0.43, "easetype",  iTween.EaseType.easeInExpo, "time", 400f * 0.001f));
		Game.PlayAudio(AudioName.cri_tansuo);
		yield return new WaitForSeconds(1500 * 0.001f);
		iTween.ScaleTo(GameObject.Find("/view/cricketBigMarks"), iTween.Hash("x", 0, "y", 0, "z", 0, "time", 400f * 0.001f));
			
		yield return new WaitForSeconds(500 * 0.001f);
		iTween.ScaleTo(GameObject.Find("/view/cricketBigMarks/mark0"), iTween.Hash("x", 0, "y", 0, "z", 0, "easetype",  iTween.EaseType.easeInExpo, "time", 400f * 0.001f));
		yield return new WaitForSeconds(200 * 0.001f);
		iTween.ScaleTo(GameObject.Find("/view/cricketBigMarks/mark1"), iTween.Hash("x", 0, "y", 0, "z", 0, "easetype",  iTween.EaseType.easeInExpo, "time", 400f * 0.001f));
		yield return new WaitForSeconds(200 * 0.001f);
		iTween.ScaleTo(GameObject.Find("/UI/cricketMarkBtn"), iTween.Hash("x", 0, "y", 0, "z", 0, "time", 400f * 0.001f));
		iTween.ScaleTo(GameObject.Find("/view/cricketBigMarks/mark2"), iTween.Hash("x", 0, "y", 0, "z", 0, "easetype",  iTween.EaseType.easeInExpo, "time", 400f * 0.001f));
		
		// The flag clears as the final shrinks start, about 0.4 s before they finish.
		m_isBigEffPlaying = false;
	}
	
	/// <summary>
	/// Each flag shows or hides the ZoneStatus row for players 1 to 4.
	/// </summary>
	public void setLightBarShow(bool p1,bool p2,bool p3,bool p4){
		if(p1)
			GameObject.Find("/UI/ZoneStatus/P1").SetActive(true);
		else
			GameObject.Find("/UI/ZoneStatus/P1").SetActive(false);
		
		if(p2)
			GameObject.Find("/UI/ZoneStatus/P2").SetActive(true);
		else
			GameObject.Find("/UI/ZoneStatus/P2").SetActive(false);
		
		if(p3)
			GameObject.Find("/UI/ZoneStatus/P3").SetActive(true);
		else
			GameObject.Find("/UI/ZoneStatus/P3").SetActive(false);
		
		if(p4)
			GameObject.Find("/UI/ZoneStatus/P4").SetActive(true);
		else
			GameObject.Find("/UI/ZoneStatus/P4").SetActive(false);
	}
	
}
