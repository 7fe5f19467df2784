/*
 * Drives three timed on-screen tips: a remove-darts panel, a round banner and a player banner.
 * Update turns elapsed time into a frame count, and each tip that is showing moves one step each
 * time enough counted frames have passed since its last step: more than 15 for remove-darts, more
 * than 10 for the banners. The Show methods set the showing flags and reset the step counters.
 * When the round banner finishes, it hands over to the player banner. While a remove-darts tip is
 * up, two Invoke callbacks take turns changing the board lighting.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class GameTips : MonoBehaviour {
	public GameObject m_removedartTips;
	public GameObject m_roundTips;
	public GameObject m_playerTips;
	public GameObject m_rmd_text;
	public GameObject m_rmd_eff1;
	public GameObject m_rmd_eff2;
	private Sprite[] m_rmd_texture1;
	private Sprite[] m_rmd_texture2;
	/// <summary>
	/// Step index of the remove-darts sequence in RMD_anime. ShowRemoveDartTips sets it back to 0.
	/// </summary>
	private int m_rmdAnimeCounter;
	private bool m_isrmdshowing;
	private bool m_isroundshowing;
	private bool m_isplayershowing;

	public GameObject m_player_text;
	public GameObject m_player_light;
	public GameObject m_player_logo;
	public GameObject m_round_text;
	private Sprite[] m_player_spritelogo;
	private Sprite[] m_player_spritelight;
	/// <summary>
	/// A round equal to this value gets the final-round text. It stays 0 until SetMaxRound is
	/// called.
	/// </summary>
	private int m_maxround;
	/// <summary>
	/// The last round shown. A call for the same round skips the round banner and shows only the
	/// player banner.
	/// </summary>
	private int m_lastround;
	private int m_roundAnimeCounter;
	private int m_playerAnimeCounter;
	/// <summary>
	/// Set only when a player banner starts without a round change. Step 4 of Round_anime and step
	/// 2 of Player_anime clear it.
	/// </summary>
	private bool m_isblockDart;

	private int m_waitframe;

	private int m_counter;
	private int m_counterRMD;
	private int m_counterRound;
	private int m_counterPlayer;
	/// <summary>
	/// Seconds accumulated since the last wrap. The frame count is derived from this value each
	/// Update instead of being incremented by one.
	/// </summary>
	private double m_doubleCounter;

	bool isRedBtnFlash=false;

	IEnumerator removeDartTipsCortine;
	// Use this for initialization
	void Start () {
		m_counter = 0;
		m_isrmdshowing = false;
		m_isplayershowing = false;
		m_isroundshowing = false;
		m_isblockDart = false;


		m_rmd_texture1 = new Sprite[4];
		m_rmd_texture2 = new Sprite[3];
		m_rmd_texture1 [0] = Resources.Load ("Texture/GameTips/remove-darts_01", typeof(Sprite)) as Sprite;
		m_rmd_texture1 [1] = Resources.Load ("Texture/GameTips/remove-darts_02", typeof(Sprite)) as Sprite;
		m_rmd_texture1 [2] = Resources.Load ("Texture/GameTips/remove-darts_03", typeof(Sprite)) as Sprite;
		m_rmd_texture1 [3] = Resources.Load ("Texture/GameTips/remove-darts_04", typeof(Sprite)) as Sprite;
		m_rmd_texture2 [0] = Resources.Load ("Texture/GameTips/button_01", typeof(Sprite)) as Sprite;
		m_rmd_texture2 [1] = Resources.Load ("Texture/GameTips/button_02", typeof(Sprite)) as Sprite;
		m_rmd_texture2 [2] = Resources.Load ("Texture/GameTips/button_03", typeof(Sprite)) as Sprite;

		m_player_spritelogo = new Sprite[4];
		m_player_spritelight = new Sprite[4];
		m_player_spritelogo [0] = Resources.Load ("Texture/GameTips/banner_player01_icon", typeof(Sprite)) as Sprite;
		m_player_spritelogo [1] = Resources.Load ("Texture/GameTips/banner_player02_icon", typeof(Sprite)) as Sprite;
		m_player_spritelogo [2] = Resources.Load ("Texture/GameTips/banner_player03_icon", typeof(Sprite)) as Sprite;
		m_player_spritelogo [3] = Resources.Load ("Texture/GameTips/banner_player04_icon", typeof(Sprite)) as Sprite;
		m_player_spritelight [0] = Resources.Load ("Texture/GameTips/banner_player01_light", typeof(Sprite)) as Sprite;
		m_player_spritelight [1] = Resources.Load ("Texture/GameTips/banner_player02_light", typeof(Sprite)) as Sprite;
		m_player_spritelight [2] = Resources.Load ("Texture/GameTips/banner_player03_light", typeof(Sprite)) as Sprite;
		m_player_spritelight [3] = Resources.Load ("Texture/GameTips/banner_player04_light", typeof(Sprite)) as Sprite;
		m_maxround = 0;
		m_lastround = 0;
		Debug.Log ("[FPS]" + Application.targetFrameRate.ToString ());
	}
	
	// Update is called once per frame
	void Update () {
		// The count is elapsed seconds times the target frame rate, falling back to 30 for targets
		// below 10. For example, 2.5 s at a 60 target gives 150, and at the fallback it gives 75.
		m_doubleCounter+=Time.deltaTime;
		if (Application.targetFrameRate >= 10)
		{
			m_counter = (int)(m_doubleCounter * Application.targetFrameRate);
		}
		else
		{
			m_counter = (int)(m_doubleCounter * 30);
		}
		// Past 65535 everything is zeroed together, including the per-tip stamps, so the
		// differences below never go negative. At a 60 target this happens after about 18 minutes.
		if(m_counter>65535){
			m_counter = 0;
			m_counterRMD = m_counterRound = m_counterPlayer = 0;
			m_doubleCounter = 0;
		}
		if (m_isrmdshowing)
		{
			// The difference must exceed 15, so at least 16 counted frames pass between steps. At
			// 30 that is about 0.53 s.
			if (m_counter - m_counterRMD > 15)
			{
				RMD_anime ();
				m_counterRMD = m_counter;
			}
			// Alpha falls from 1 toward 0.01 over every 100 counted frames, then jumps back to 1.
			// For example, a count of 250 gives 1 - 50 × 0.01 = 0.5.
			m_rmd_text.GetComponent<Text> ().color = new Color (1, 1, 1, (1 - (float)(m_counter % 100) * 0.01f));
		}
		if (m_isroundshowing)
		{
			if (m_counter - m_counterRound > 10)
			{
				Round_anime ();
				m_counterRound = m_counter;
			}
		}
		if (m_isplayershowing)
		{
			if (m_counter - m_counterPlayer > 10)
			{
				Player_anime ();
				m_counterPlayer= m_counter;
			}
		}
			
	}

	public bool IsRemoveDartPlaying()
	{
		return	m_isrmdshowing;
	}

	public bool IsRoundPlayerTipsPlaying()
	{
		return m_isblockDart;
	}

	public void onTestButton()
	{
	}

	public void onRemoveDartClick()
	{
		// Only stores the value. Nothing in this class reads Message.Recv.
		Message.Recv = 87;
	}

	//========================================
	//	鏢盤清潔RemoveDartTips動畫
	//========================================
	public void ShowRemoveDartTips(bool isgameover=false,bool isDisplayBust=false)
	{
		// ShowRedBtn does nothing unless this flag is already set, so the flag must come first to
		// start the alternating light loop.
		isRedBtnFlash = true;
		ShowRedBtn ();
		Debug.Log ("ShowRemoveDartTips");
		// Restarts the sequence at step 0 with both effects hidden. The next RMD_anime call starts
		// over.
		m_rmdAnimeCounter = 0;
		m_rmd_eff1.SetActive (false);
		m_rmd_eff2.SetActive (false);
		if (isgameover)

			m_rmd_text.GetComponent<Text> ().text = GameParams.GetLocalString("AllGame_GameOver");
		else
			m_rmd_text.GetComponent<Text> ().text = GameParams.GetLocalString("AllGame_TxtRemoveDarts");

		// Japanese text gets the smaller font size of 70. Every other language uses 100.
		if (I2.Loc.LocalizationManager.CurrentLanguage == "Japanese")
			
			m_rmd_text.GetComponent<Text> ().fontSize = 70;
		else
			m_rmd_text.GetComponent<Text> ().fontSize = 100;

		// Without bust the panel scales up over 0.5 s right away. With bust it scales up after 3.5
		// s, and the coroutine is kept so HideRemoveDartTips can cancel it.
		if (isDisplayBust == false) {
			iTween.ScaleTo (m_removedartTips, iTween.Hash ("x", 1, "y", 1, "z", 1, "time", 0.5f));
		} else {
			removeDartTipsCortine = Wait (3.5f);
			StartCoroutine (removeDartTipsCortine);
		}
		// Set in both cases, so the step sequence and fading already run during the 3.5 s delay.
		m_isrmdshowing = true;
	}


	/// <summary>
	/// ShowRedBtn and HideRedBtn schedule each other 0.3 s apart. Each checks the flag first, so
	/// clearing isRedBtnFlash ends the loop at the next call.
	/// </summary>
	void ShowRedBtn()
	{
		if(isRedBtnFlash)
		{
			ledctrl.insatnce.ClearBoardBright();
			ledctrl.sendcmd(34,2,0,0);
			Invoke ("HideRedBtn", 0.3f);

		}
	}
	void HideRedBtn()
	{
		if(isRedBtnFlash)
		{
			ledctrl.insatnce.ClearBoardBright();
			Invoke ("ShowRedBtn", 0.3f);

		}
	}

	public IEnumerator Wait(float wait_time)
	{
		yield return new WaitForSeconds (wait_time);
		iTween.ScaleTo (m_removedartTips, iTween.Hash ("x", 1, "y", 1, "z", 1, "time", 0.5f));
	}

	public void HideRemoveDartTips()
	{
		// Clearing the flag stops the light loop, and full board brightness is then restored.
		isRedBtnFlash = false;
		ledctrl.insatnce.ShowAllBoardBright();
		// The field is assigned only on the bust path. Stopping it keeps a pending delayed
		// scale-up from reopening a panel that was just hidden.
		if (removeDartTipsCortine != null) {
			StopCoroutine (removeDartTipsCortine);
		}
		iTween.ScaleTo (m_removedartTips, iTween.Hash ("x", 0, "y", 0, "z", 0, "time", 0.5f));
		m_isrmdshowing = false;
	}

	/// <summary>
	/// Timeline by step: 0 hides both effects, 1 and 2 wait, 3 shows effect 1, 4 to 9 cycle effect
	/// 1 sprites by step % 4 (4 gives 0, 9 gives 1), 10 hides it, 11 and 12 wait, 13 switches the
	/// text and shows effect 2, and 14 onward cycles effect 2 by step % 3 (14 gives 2, 15 gives 0).
	/// </summary>
	private void RMD_anime()
	{
		if (m_rmdAnimeCounter == 0)
		{
			m_rmd_eff1.SetActive (false);
			m_rmd_eff2.SetActive (false);
		}
		else if(m_rmdAnimeCounter <3)
		{
			
		}
		else if (m_rmdAnimeCounter == 3)
		{
			m_rmd_eff1.SetActive (true);
			m_rmd_eff2.SetActive (false);
		}
		else if(m_rmdAnimeCounter <10)
		{
			m_rmd_eff1.GetComponent<Image> ().sprite = m_rmd_texture1 [m_rmdAnimeCounter % 4];
		}
		else if(m_rmdAnimeCounter ==10 )
		{
			m_rmd_eff1.SetActive (false);
		}
		else if(m_rmdAnimeCounter < 13)
		{
			
		}
		else if(m_rmdAnimeCounter ==13)
		{
			m_rmd_text.GetComponent<Text> ().text =GameParams.GetLocalString("Game_ChangePlayer");
			m_rmd_eff2.SetActive (true);
		}
		else
		{
			m_rmd_eff2.GetComponent<Image> ().sprite = m_rmd_texture2 [m_rmdAnimeCounter % 3];
		}
		m_rmdAnimeCounter++;
		// Wrapping to 15 instead of 0 keeps the counter in the final looping branch, so the
		// earlier steps don't replay.
		if(m_rmdAnimeCounter > 65535){
			m_rmdAnimeCounter = 15;
		}
	}

	//========================================
	//	轉換玩家RoundPlayerTips動畫
	//========================================
	public void SetMaxRound(int value)
	{
		m_maxround = value;
	}

	/// <summary>
	/// A new round shows the round banner, and Round_anime later hands over to the player banner.
	/// The same round goes straight to the player banner and raises the block flag. The player
	/// index goes into four-element sprite arrays, so it must be 0 to 3.
	/// </summary>
	public void ShowRoundPlayerTips(int round, int player,string playername)
	{
		if(round != m_lastround)
		{
			m_isroundshowing = true;
			m_isplayershowing = false;
			if (round == m_maxround) {
				m_round_text.GetComponent<Text> ().text = GameParams.GetLocalString("AllGame_TxtFinalRound");
			} else {
				// For example, round 3 with a different max round shows the localized round word
				// followed by " 3".
				m_round_text.GetComponent<Text> ().text = GameParams.GetLocalString("AllGame_TxtRound") + " " + round.ToString ();
			}
			m_lastround = round;
		}
		else
		{
			m_isroundshowing = false;
			m_isplayershowing = true;
			m_isblockDart = true;

		}

		m_player_text.GetComponent<Text> ().text =playername;
		m_player_light.GetComponent<Image> ().sprite = m_player_spritelight [player];
		m_player_logo.GetComponent<Image> ().sprite = m_player_spritelogo [player];
		// Both counters are reset so that whichever banner is now active starts at step 0.
		m_playerAnimeCounter = 0;
		m_roundAnimeCounter = 0;
	}

	/// <summary>
	/// Step 0 activates the banner and scales it up, steps 1 to 3 wait, and step 4 scales it down
	/// and switches to the player banner. With at least 11 counted frames per step, the banner
	/// lasts at least 44 counted frames.
	/// </summary>
	private void Round_anime()
	{
		if (m_roundAnimeCounter == 0)
		{
			m_roundTips.SetActive (true);
			iTween.ScaleTo (m_roundTips,iTween.Hash ("x", 1, "y", 1, "z", 1, "time", 0.5f));
		}
		else if(m_roundAnimeCounter<4)
		{
			
		}
		else if(m_roundAnimeCounter ==4)
		{
			iTween.ScaleTo (m_roundTips,iTween.Hash ("x", 0, "y", 0, "z", 0, "time", 0.5f));
			m_isroundshowing = false;
			m_isplayershowing = true;
			m_playerAnimeCounter = 0;
			m_isblockDart = false;
		}
		m_roundAnimeCounter++;
	}

	/// <summary>
	/// Step 0 scales the banner up, step 2 clears the block flag, and step 8 scales it down and
	/// stops the stepping. Other steps only advance the counter.
	/// </summary>
	private void Player_anime()
	{
		if (m_playerAnimeCounter == 0)
		{
			iTween.ScaleTo (m_playerTips,iTween.Hash ("x", 1, "y", 1, "z", 1, "time", 0.5f));
		}
		else if(m_playerAnimeCounter == 2)
		{
			// Round_anime only scaled the round banner to zero, so it is deactivated here once the
			// player banner is up.
			if (m_roundTips.activeSelf) {
				m_roundTips.SetActive (false);
			}
			m_isblockDart = false;
		}
		else if(m_playerAnimeCounter ==8)
		{
			iTween.ScaleTo (m_playerTips,iTween.Hash ("x", 0, "y", 0, "z", 0, "time", 0.5f));
			m_isplayershowing = false;
		}
		m_playerAnimeCounter++;
	}
}
