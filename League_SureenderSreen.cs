/*
 * Runs the league surrender screen, where the player picks Continue, Host surrender, Guest
 * surrender or Back from a wrapping list of option buttons moved by the Key methods. Choosing a
 * surrender sets sureenderTeam and opens a yes/no prompt. While that team is set, Update polls the
 * card reader each frame, logs a swiped card in through the API, checks it against that team's
 * roster and records the player before the surrender is applied. Applying a surrender awards the
 * current game to the other team, advances nowGameCount, saves league data and returns to the main
 * screen.
 */
using UnityEngine;
using System.Collections;
using I2.Loc;
using MileRia;
using MileRia.Assets.Script.Init.Network;

public class League_SureenderSreen : League_ScreenBase 
{
	/// <summary>
	/// Values are cast to int and compared with selectNumber, so their order must match the order
	/// of gameOptions in the inspector.
	/// </summary>
	private enum GameOptionStatus
	{
		Continue,
		HostDurrender,
		GuestDurrent,
		Back,
	}

	[System.Serializable]
	private class LeagueSureenderSreen_TeamFightMember
	{
		[HideInInspector]
		public string name;
		/// <summary>
		/// SetTeamContestants indexes these labels by roster slot, and ClearJoindPlayer always
		/// touches slots 0 and 1, so each entry needs at least two labels.
		/// </summary>
		public UnityEngine.UI.Text[] players;
	}
		
	/// <summary>
	/// Index into gameOptions of the highlighted button.
	/// </summary>
	private int selectNumber;
	/// <summary>
	/// True while the yes/no surrender prompt is open; it blocks Up, Down and OK navigation.
	/// </summary>
	private bool isOpenPopUp;
	/// <summary>
	/// True while a hint message is open; the next key of any kind only dismisses it.
	/// </summary>
	private bool isOpenHitPopup;
	/// <summary>
	/// Tells KeyLeft which team's Yes handler to run for the open prompt.
	/// </summary>
	private bool isHoseDurrender;
	private string cardNumber = string.Empty;
	private int sureenderTeam; //判斷是哪一方投降，1:Host;2:Guest;

	[SerializeField]
	private LeagueSureenderSreen_TeamFightMember[] teamFightmember;
	[SerializeField]
	private League_GameOption[] gameOptions = new League_GameOption[5];

	void Start () {
		
	}

	void Update () {
		if (!PopupSystem.isLoading () && LeagueSystem.START_LEAGUE_SCREEN_TYPE == LeagueScreenType.Surrender && !LeagueSystem.IsLeagueIsEnd ()) {
			// A nonzero sureenderTeam means a surrender prompt is waiting for a card, so polling
			// runs only then.
			if(sureenderTeam != 0) CheckCardLogin ();
		}
	}
		
	public override void Init () 
	{
		print ("<color=red><size=25>----SurrenderScreen初始化----</size></color>");
	}

	void CheckCardLogin () {
        cardNumber = PublicStuShow.Card;

        // Shorter reads are ignored, and the same read is checked again on the next frame; longer
        // reads are cut to their first 10 characters.
        if (cardNumber.Length >= 10) {
            cardNumber = cardNumber.Substring(0, 10);
			Game.PlayAudio ("Login");

			if (PopupSystem.IsHintMessageShowing ()) {
				isOpenPopUp = false;
				PopupSystem.ClearPopup ();
			}

			// The local copy is cleared after the coroutine starts, so the coroutine works from
			// its own argument.
			StartCoroutine (IE_memberLogin (cardNumber));
			cardNumber = string.Empty;
		}
	}

	IEnumerator IE_memberLogin (string p_cardNumber)
	{
		PopupSystem.DisplayLoginEffect ();
		PopupSystem.LoadingEnable ();
		// Waits one frame so the loading effect is shown before the blocking API calls.
		yield return null;
		int count = 0;
		string res = string.Empty;


		// Tries at most 20 times, waiting 0.5 seconds after each null result, which adds up to
		// about 10 seconds of waiting on top of the calls themselves.
		while (count < 20)
		{
			res = API.LoginCard (p_cardNumber, Game.GetMachine(), 8f);
			if (res != null)
			{
				Debug.Log ("[Card Login result]:\n" + res);
				break;
			}
			count++;
			yield return new WaitForSeconds (0.5f);
		}

		PopupSystem.LoadingDisable ();

		if (res == null || res.Length < 1)
		{
			PopupSystem.DisplayHintMessage (ScriptLocalization.Get ("CardLogin_txtNoLine"), null, 60);
			yield break;
		}

		// A reply shorter than 10 characters is treated as having no card ID rather than as JSON.
		if (res.Length < 10) {
			PopupSystem.DisplayHintMessage (ScriptLocalization.Get("CardLogin_txtNoCardID"), null, 60);
			yield break;
		}

		I2.Loc.SimpleJSON.JSONNode loginjson = I2.Loc.SimpleJSON.JSON.Parse (res);

        // A host card confirms a host surrender, so DoHostDurrender makes team 2 the winner.
        if (sureenderTeam == 1) //Host
        {
            for (int i = 0, max = LeagueSystem.DATA.team1.member.Length; i < max; i++)
            {
                // Only an account on the host roster is accepted, and it is written into slot 0 of
                // team1 for the current game.
                if (loginjson["card_login"]["account"].Value == LeagueSystem.DATA.team1.member[i].account)
                {
                    LeagueSystem.DATA.match_detail[LeagueSystem.DATA.nowGameCount].team1[0].name = loginjson["card_login"]["nickname"].Value;
                    LeagueSystem.DATA.match_detail[LeagueSystem.DATA.nowGameCount].team1[0].account = loginjson["card_login"]["account"].Value;
                    LeagueSystem.DATA.match_detail[LeagueSystem.DATA.nowGameCount].team1[0].rating = (string)loginjson["card_login"]["rank"]["league"]["average"];
                    // Falls back to the overall rank average when the league average is missing or
                    // empty.
                    if (string.IsNullOrEmpty(LeagueSystem.DATA.match_detail[LeagueSystem.DATA.nowGameCount].team1[0].rating))
                    {
                        LeagueSystem.DATA.match_detail[LeagueSystem.DATA.nowGameCount].team1[0].rating = (string)loginjson["card_login"]["rank"]["average"];
                    }
                    LeagueSystem.DATA.match_detail[LeagueSystem.DATA.nowGameCount].team1[0].cardnumber = p_cardNumber;
                    // Resetting the team stops the polling in Update.
                    sureenderTeam = 0;
                    isOpenPopUp = false;
                    DoHostDurrender();
                    PopupSystem.ClearPopup();
                    yield break;
                }
            }

            // No roster match leaves sureenderTeam set, so polling continues and the next swipe is
            // checked again.
            isOpenHitPopup = true;
            PopupSystem.DisplayHintMessage(I2.Loc.ScriptLocalization.Get("League_loginHostCard"), null, 60);
        }
        else if (sureenderTeam == 2) //Guest
        {
            for (int i = 0, max = LeagueSystem.DATA.team2.member.Length; i < max; i++)
            {
                if (loginjson["card_login"]["account"].Value == LeagueSystem.DATA.team2.member[i].account)
                {
                    LeagueSystem.DATA.match_detail[LeagueSystem.DATA.nowGameCount].team2[0].name = loginjson["card_login"]["nickname"].Value;
                    LeagueSystem.DATA.match_detail[LeagueSystem.DATA.nowGameCount].team2[0].account = loginjson["card_login"]["account"].Value;
                    LeagueSystem.DATA.match_detail[LeagueSystem.DATA.nowGameCount].team2[0].rating = (string)loginjson["card_login"]["rank"]["league"]["average"];
                    if (string.IsNullOrEmpty(LeagueSystem.DATA.match_detail[LeagueSystem.DATA.nowGameCount].team2[0].rating))
                    {
                        LeagueSystem.DATA.match_detail[LeagueSystem.DATA.nowGameCount].team2[0].rating = (string)loginjson["card_login"]["rank"]["average"];
                    }
                    LeagueSystem.DATA.match_detail[LeagueSystem.DATA.nowGameCount].team2[0].cardnumber = p_cardNumber;
                    sureenderTeam = 0;
                    isOpenPopUp = false;
                    DoGuestDurrender();
                    PopupSystem.ClearPopup();
                    yield break;
                }
            }

            isOpenHitPopup = true;
            PopupSystem.DisplayHintMessage(I2.Loc.ScriptLocalization.Get("League_LoginGuestCard"), null, 60);
        }
    }

	public override void Open () 
	{
		print ("<color=red><size=25>棄權畫面開啟</size></color>");
		// Both resets happen on every open, so the first option is highlighted and no card prompt
		// carries over from an earlier visit.
		selectNumber = 0;
		sureenderTeam = 0;
		OnChangeSelectBtn (selectNumber);
		ClearJoindPlayer ();
		// Runs after ClearJoindPlayer, so slots for empty accounts stay hidden.
		SetTeamContestants ();
	}
		
	private void ClearJoindPlayer () {
		print ("清除隊伍參賽玩家");
		for (int i = 0, max = teamFightmember.Length; i < max; i++) {
			// Always clears exactly two label slots per team.
			for (int j = 0; j < 2; j++) {
				teamFightmember[i].players [j].text = string.Empty;
				teamFightmember [i].players [j].gameObject.SetActive (false);
			}
		}
	}

	private void SetTeamContestants ()
	{
		print ("設定隊伍參賽玩家");
		int p_page = 0;
		int p_nowGame = LeagueSystem.DATA.nowGameCount;
		// Loops over the team1 length and uses the same index for team2, so team2 must have at
		// least as many slots. The label slot p_page always equals i.
		for (int i = 0, max = LeagueSystem.DATA.match_detail[p_nowGame].team1.Length; i < max; i++) {
			if (!string.IsNullOrEmpty (LeagueSystem.DATA.match_detail [p_nowGame].team1 [i].account)) {
				teamFightmember [0].players [p_page].gameObject.SetActive (true);
				// The label text and colour come from leagueSystem, which must be set through
				// SetLeagueSystemAndView before Open.
				teamFightmember [0].players [p_page].text = leagueSystem.GetLeague_MainScreen (0, p_page);
				teamFightmember [0].players [p_page].color = leagueSystem.GetFingthPlayerColor (0, p_page);
			} 
				
			if (!string.IsNullOrEmpty (LeagueSystem.DATA.match_detail [p_nowGame].team2 [i].account)) {
				teamFightmember [1].players [p_page].gameObject.SetActive (true);
				teamFightmember [1].players [p_page].text = leagueSystem.GetLeague_MainScreen (1, p_page);
				teamFightmember [1].players [p_page].color = leagueSystem.GetFingthPlayerColor (1, p_page);
			}
			p_page++;
		}
	}

	//************按鍵功能********
	public override void KeyUp ()
	{
		print ("<color=red><size=25>keyPress : Up</size></color>");
		if (isOpenHitPopup) {
			isOpenHitPopup = false;
			PopupSystem.ClearPopup ();
			return;
		}

		if (isOpenPopUp) return;

		selectNumber--;
		// Wraps to the last option, so with five options Up from 0 moves to 4.
		if (selectNumber < 0)
			selectNumber = gameOptions.Length - 1;
		OnChangeSelectBtn (selectNumber);
	}

	public override void KeyDown ()
	{
		print ("<color=red><size=25>keyPress : Down</size></color>");
		if (isOpenHitPopup) {
			isOpenHitPopup = false;
			PopupSystem.ClearPopup ();
			return;
		}

		if (isOpenPopUp) return;

		selectNumber++;
		// Wraps past the last option back to 0.
		if (selectNumber > (gameOptions.Length - 1))
			selectNumber = 0;
		OnChangeSelectBtn (selectNumber);
	}

	public void OnChangeSelectBtn (int p_selectNumber)
	{
		print ("切換" + (p_selectNumber + 1) + "比賽選項");
		Game.PlayAudio ();
		selectNumber = p_selectNumber;
		for (int i = 0; i < gameOptions.Length; i++) {
			if (p_selectNumber == i)
				gameOptions [i].Select ();
			else
				gameOptions [i].UnSelect ();
		}
	}

	public override void KeyRight ()
	{
		print ("<color=red><size=25>keyPress : Right</size></color>");
		if (isOpenHitPopup) {
			isOpenHitPopup = false;
			PopupSystem.ClearPopup ();
			return;
		}

		// Right acts as No on the surrender prompt.
		if (isOpenPopUp) {
			isOpenPopUp = false;
			Game.PlayAudio (AudioName.Cancel);
			PopupSystem.ClearPopup ();
		}
	}

	public override void KeyLeft ()
	{
		print ("<color=red><size=25>keyPress : Left</size></color>");
		if (isOpenHitPopup) {
			isOpenHitPopup = false;
			PopupSystem.ClearPopup ();
			return;
		}

		// Left acts as Yes on the prompt and runs the handler chosen by isHoseDurrender.
		if (isOpenPopUp) {
			Game.PlayAudio (AudioName.Cancel);
			if (isHoseDurrender)
				OnHostDurrenderBtnYes ();
			else
				OnGuestDurrenderBtnYes ();
		}
	}

	public override void KeyOk ()
	{
		print ("<color=red><size=25>keyPress : OK</size></color>");
		if (isOpenHitPopup) {
			PopupSystem.ClearPopup ();
			isOpenHitPopup = false;
			return;
		}

		if (isOpenPopUp) return;
		OnDoCurrentSelectNumberBtn (selectNumber);
	}

	public void OnDoCurrentSelectNumberBtn (int p_selectNumber)
	{
		Game.PlayAudio (AudioName.Confirm);

		// Option indexes without a matching enum value only play the confirm sound.
		switch (p_selectNumber) {
		case (int)GameOptionStatus.Continue:
			DoContinue ();
			break;
		case (int)GameOptionStatus.HostDurrender:
			// Setting the team starts card polling in Update while the prompt waits for a Yes, a
			// No or a card.
			sureenderTeam = 1;
			isOpenPopUp = true;
			isHoseDurrender = true;
			PopupSystem.DisplayYesNoMessage (
				ScriptLocalization.Get ("League_loginHostCard"),
				OnHostDurrenderBtnYes,
				OnBtnNo,
				ScriptLocalization.Get ("OnlineMenu_TxtConfirm"),
				ScriptLocalization.Get ("OnlineMenu_TxtCancel"));
			break;
		case (int)GameOptionStatus.GuestDurrent:
			sureenderTeam = 2;
			isOpenPopUp = true;
			isHoseDurrender = false;
			PopupSystem.DisplayYesNoMessage (
				ScriptLocalization.Get ("League_LoginGuestCard"),
				OnGuestDurrenderBtnYes,
				OnBtnNo,
				ScriptLocalization.Get ("OnlineMenu_TxtConfirm"),
				ScriptLocalization.Get ("OnlineMenu_TxtCancel"));
			break;
		case (int)GameOptionStatus.Back:
			DoBack ();
			break;
		}
	}

	void OnHostDurrenderBtnYes ()
	{
        // With no joined host players the prompt stays open and nothing changes.
        if(leagueSystem.mainScreen.GetTeamJoinPlayer(0) < 1)
        {
            return;
        }
		isOpenPopUp = false;
		DoHostDurrender ();
		PopupSystem.ClearPopup ();
	}

	void OnGuestDurrenderBtnYes ()
	{
        if (leagueSystem.mainScreen.GetTeamJoinPlayer(1) < 1)
        {
            return;
        }
		isOpenPopUp = false;
		DoGuestDurrender ();
		PopupSystem.ClearPopup ();
	}

	/// <summary>
	/// Closes the prompt but leaves sureenderTeam as it is.
	/// </summary>
	void OnBtnNo ()
	{
		isOpenPopUp = false;
		PopupSystem.ClearPopup ();
	}	

	private void DoContinue ()
	{
		print ("執行 開始(繼續)比賽");
        // Continue and Back set this flag to true, while a surrender sets it to false.
        League_MainScreen.isSurrenderScreenBack = true; 
		leagueSystem.ChangScreen (LeagueScreenType.Main);
	}

	private void DoHostDurrender ()
	{
		print ("執行 主隊棄權");
        League_MainScreen.isSurrenderScreenBack = false;
        // The argument is the winning team, so a host surrender makes team 2 the winner.
        Durrender (2);
	}

	private void DoGuestDurrender ()
	{
		print ("執行 客隊棄權");
        League_MainScreen.isSurrenderScreenBack = false;
        Durrender (1);
	}

    private void Durrender(int p_winTeam)
    {
        // These setters index match_detail with nowGameCount, so they must run before it is
        // incremented.
        SetTotalScore(p_winTeam);
        SetCountWin(p_winTeam);
        SetLegWin(p_winTeam);
        SetSurrender(p_winTeam);

        LeagueSystem.DATA.nowGameCount += 1;
        //比賽結束
        if (LeagueSystem.IsLeagueIsEnd())
        {
            LeagueSystem.SetLeagueWinTeam();
            leagueSystem.SaveLeagueDataToLocal();
            leagueSystem.ChangScreen(LeagueScreenType.Main);
        }
        else
        {
            // The next game starts again from leg 0.
            LeagueSystem.DATA.nowGameLeg = 0;
            leagueSystem.SaveLeagueDataToLocal();
            leagueSystem.ChangScreen(LeagueScreenType.Main);
        }
    }

	private void SetTotalScore (int p_winTeam)
	{
        if (p_winTeam == 1)
        {
            LeagueSystem.DATA.score1++;
        }
        else if (p_winTeam == 2)
        {
            LeagueSystem.DATA.score2++;
        }
	}

	private void SetSurrender (int p_winTeam)
	{
        if (p_winTeam == 1)
        {
            // Records the losing team, using the same 1 = Host, 2 = Guest codes as sureenderTeam.
            LeagueSystem.DATA.match_detail[LeagueSystem.DATA.nowGameCount].surrender = 2;
        }
        else if (p_winTeam == 2)
        {
            LeagueSystem.DATA.match_detail[LeagueSystem.DATA.nowGameCount].surrender = 1;
        }
	}

    private void SetLegWin(int p_winTeam)
    {
        int p_maxCount = LeagueSystem.DATA.match_detail[LeagueSystem.DATA.nowGameCount].legs.Length;
        // Marks the first majority of legs as won. With 5 legs, 5/2+1 = 3, so legs 0 to 2 go to
        // the winner.
        for (int i = 0; i < p_maxCount / 2 + 1; i++)
        {
            LeagueSystem.DATA.match_detail[LeagueSystem.DATA.nowGameCount].legs[i].win = p_winTeam;
        }
	}

	private void SetCountWin (int p_winTeam)
	{
        LeagueSystem.DATA.match_detail[LeagueSystem.DATA.nowGameCount].win = p_winTeam;
        int p_maxCount = LeagueSystem.DATA.match_detail[LeagueSystem.DATA.nowGameCount].legs.Length;
        if(p_winTeam == 1)
        {
            // Gives the winner a majority leg score, so 3 legs give 2. The loser's score is not
            // changed.
            LeagueSystem.DATA.match_detail[LeagueSystem.DATA.nowGameCount].score1 = p_maxCount / 2 + 1;
        }
        else if(p_winTeam == 2)
        {
            LeagueSystem.DATA.match_detail[LeagueSystem.DATA.nowGameCount].score2 = p_maxCount / 2 + 1;
        }
	}

    private bool IsGameOver()
    {
        // A team has won once it holds a majority of the games. With 7 games the target is 7/2+1 =
        // 4.
        int p_targaetScore = LeagueSystem.DATA.match_detail.Length / 2 + 1;
        return (LeagueSystem.DATA.score1 >= p_targaetScore || LeagueSystem.DATA.score2 >= p_targaetScore);
    }

    private void DoBack()
    {
        print("返回");
        League_MainScreen.isSurrenderScreenBack = true;
        leagueSystem.ChangScreen(LeagueScreenType.Main);
    }	
}
