/*
 * Runs the online invite setup dialog behind blackMask, where the In and Out buttons cycle through
 * settingArray, or through StakeVpoint_betArray on the stake panel. Opening either panel disables
 * the seven colliders in closeListCollider so the screen behind cannot be clicked; the cancel,
 * invite and not-enough-vpoint paths turn them back on. Yes moves from In/Out to the stake panel
 * when DevelopMenu.Gambling is set and otherwise sends the invite. The chosen indexes, bet and
 * mode flags are passed on through static fields of this class, onlineMenuEvent and OISystem.
 */
using UnityEngine;
using UnityEngine.UI;

public class onlineOISetting : MonoBehaviour {

	public Transform blackMask;
	public Transform settingTitle;
	public Transform inOutText;
	public Transform inBtn;
	public Transform outBtn;
	/// <summary>
	/// Labels for the In and Out choices; inBtnTotal and outBtnTotal index it and are sent in the
	/// invite.
	/// </summary>
	public string[] settingArray;
	public int inBtnTotal;
	public int outBtnTotal;
	public Transform yesBtn;
	public Transform noBtn;
	public string totalGAMENumber;
	public Transform[] closeListCollider;
	/// <summary>
	/// Set in Start so other classes can reach the dialog statically.
	/// </summary>
	public static onlineOISetting instance;
	/// <summary>
	/// True while the stake panel is shown; it decides what the In, Out and Yes buttons do.
	/// </summary>
	private bool isStake = false;
	/// <summary>
	/// Bet choices. They must be assigned before the stake panel opens or an invite is sent, since
	/// both index this array.
	/// </summary>
	public static int[] StakeVpoint_betArray;
	/// <summary>
	/// Index into StakeVpoint_betArray; reset to 0 when the stake panel opens.
	/// </summary>
	private int StakeTotal = 0;
	/// <summary>
	/// The bet currently chosen, readable by other classes; reset in Start and when the stake panel
	/// opens.
	/// </summary>
	public static int StakeVpoint_bet=0;
    /// <summary>
    /// Sent with every invite; Start sets it to 1 and nothing here changes it.
    /// </summary>
    private int isHomeDarts;
	void Start () {
		blackMask.gameObject.SetActive (false);
		settingTitle.GetComponent<Text>().text = I2.Loc.ScriptLocalization.Get("Online01_Setting");
		// Both buttons show the first label here without reading inBtnTotal or outBtnTotal.
		inBtn.GetChild(0).GetComponent<Text>().text = settingArray [0];
		outBtn.GetChild(0).GetComponent<Text>().text = settingArray [0];
		noBtn.GetChild(0).GetComponent<Text>().text = I2.Loc.ScriptLocalization.Get("VS_BtnReturn");
		yesBtn.GetChild(0).GetComponent<Text>().text = I2.Loc.ScriptLocalization.Get(DevelopMenu.Gambling? "Gambling_Next":"VS_GameStart");
		instance = this;
		isHomeDarts = 1;
		StakeVpoint_bet = 0;
		GameObject.Find("/MessageObject").transform.GetChild (1).gameObject.transform.GetChild (5).gameObject.transform.GetChild (0).gameObject.GetComponent<Text> ().text =  string.Empty;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Opens the In/Out panel by showing children 2 and 3 of the panel and hiding child 6, which
	/// settingStakeSettingOn shows instead. This method and the collider lines need that child
	/// layout and at least seven entries in closeListCollider.
	/// </summary>
	public void settingOISettingOn(){

		blackMask.gameObject.SetActive (true);
		this.isStake = false;
		this.blackMask.transform.GetChild (0).gameObject.transform.GetChild (6).gameObject.SetActive (false);
		this.blackMask.transform.GetChild (0).gameObject.transform.GetChild (2).gameObject.SetActive(true);
		this.blackMask.transform.GetChild (0).gameObject.transform.GetChild (3).gameObject.SetActive(true);
		this.inOutText.GetComponent<Text>().text = "In / Out";
		this.settingTitle.GetComponent<Text>().text = I2.Loc.ScriptLocalization.Get("Online01_Setting");
        this.yesBtn.GetChild(0).GetComponent<Text>().text = I2.Loc.ScriptLocalization.Get(DevelopMenu.Gambling? "Gambling_Next":"VS_GameStart");

		closeListCollider [0].GetComponent<BoxCollider> ().enabled = false;
		closeListCollider [1].GetComponent<BoxCollider> ().enabled = false;
		closeListCollider [2].GetComponent<BoxCollider> ().enabled = false;
		closeListCollider [3].GetComponent<BoxCollider> ().enabled = false;
		closeListCollider [4].GetComponent<BoxCollider> ().enabled = false;
		closeListCollider [5].GetComponent<BoxCollider> ().enabled = false;
		closeListCollider [6].GetComponent<BoxCollider> ().enabled = false;
	}

	/// <summary>
	/// Switches the same dialog to the stake panel by hiding children 2 and 3 and showing child 6.
	/// It starts the bet and its index at 0 and marks the game as a stake game in onlineMenuEvent.
	/// </summary>
	public void settingStakeSettingOn(){
		this.isStake = true;
		StakeTotal = 0;
		StakeVpoint_bet = 0;
		blackMask.gameObject.SetActive (true);
		this.blackMask.transform.GetChild (0).gameObject.transform.GetChild (6).gameObject.SetActive (true);
		this.blackMask.transform.GetChild (0).gameObject.transform.GetChild (2).gameObject.SetActive(false);
		this.blackMask.transform.GetChild (0).gameObject.transform.GetChild (3).gameObject.SetActive(false);
		onlineMenuEvent.isStakeGames = true;
		this.settingTitle.GetComponent<Text>().text = I2.Loc.ScriptLocalization.Get("Gambling_BetAmount");
		this.yesBtn.GetChild(0).GetComponent<Text>().text = I2.Loc.ScriptLocalization.Get("VS_GameStart");
		this.inOutText.GetComponent<Text>().text = StakeVpoint_bet.ToString();
		closeListCollider [0].GetComponent<BoxCollider> ().enabled = false;
		closeListCollider [1].GetComponent<BoxCollider> ().enabled = false;
		closeListCollider [2].GetComponent<BoxCollider> ().enabled = false;
		closeListCollider [3].GetComponent<BoxCollider> ().enabled = false;
		closeListCollider [4].GetComponent<BoxCollider> ().enabled = false;
		closeListCollider [5].GetComponent<BoxCollider> ().enabled = false;
		closeListCollider [6].GetComponent<BoxCollider> ().enabled = false;
	}

	public void settingInBtnMode(){
		
		Game.PlayAudio(AudioName.ON);
		if (!isStake) {
			inBtnTotal += 1;
			// Wraps to the first label after the last.
			if (inBtnTotal >= settingArray.Length) {
				inBtnTotal = 0;
			}
			inBtn.GetChild(0).GetComponent<Text>().text = settingArray [inBtnTotal];
		} else {
			// Steps forward through the bets and wraps to index 0 after the last; for example,
			// with four bets, index 3 goes to 0.
			StakeTotal += 1;
			if(StakeTotal >= StakeVpoint_betArray.Length){
				StakeTotal = 0;
			}
			StakeVpoint_bet = StakeVpoint_betArray [StakeTotal];
			inOutText.GetComponent<Text>().text = StakeVpoint_bet.ToString();
			
			// The fee line is shown only for a positive bet and is built from two localized pieces
			// around OnlineGambling_fee.
			this.blackMask.transform.GetChild (0).gameObject.transform.GetChild (6).gameObject.transform.GetChild (2).gameObject.transform.GetComponent<Text>().text = (StakeVpoint_bet > 0)?I2.Loc.ScriptLocalization.Get("Gambling_TheGame")+onlineMenuSystem.instance.OnlineGambling_fee+I2.Loc.ScriptLocalization.Get("Gambling_ServiceFee"):string.Empty;
		}
	}

	public void settingOutBtnMode(){
		
		Game.PlayAudio(AudioName.ON);
		if (!isStake) {
			outBtnTotal += 1;
			if (outBtnTotal >= settingArray.Length) {
				outBtnTotal = 0;
			}
			outBtn.GetChild(0).GetComponent<Text>().text = settingArray [outBtnTotal];
		} else {
			// Steps backward and wraps from index 0 to the last entry, so Out walks the array in
			// the opposite direction to In.
			StakeTotal -= 1;
			if(StakeTotal <= -1){
				StakeTotal = StakeVpoint_betArray.Length-1;
			}
			StakeVpoint_bet = StakeVpoint_betArray [StakeTotal];
			inOutText.GetComponent<Text>().text = StakeVpoint_bet.ToString();
			this.blackMask.transform.GetChild (0).gameObject.transform.GetChild (6).gameObject.transform.GetChild (2).gameObject.transform.GetComponent<Text>().text = (StakeVpoint_bet > 0)?I2.Loc.ScriptLocalization.Get("Gambling_TheGame")+onlineMenuSystem.instance.OnlineGambling_fee+I2.Loc.ScriptLocalization.Get("Gambling_ServiceFee"):string.Empty;
		}
	}
	/// <summary>
	/// With betting off, Yes sends a plain invite. With betting on, the first press opens the stake
	/// panel and the second checks the player's vpoint: too few closes the dialog and shows a hint,
	/// a positive bet goes to InviteOnlineGambling, and a zero bet sends a plain invite.
	/// </summary>
	public void settingYesBtnMode(){

		Game.PlayAudio(AudioName.ON);
		if (!DevelopMenu.Gambling) {
			// 普通對戰
			OnlineInvitation();
		} else {
			if(!isStake) {
				//設定押注vcoin
				settingStakeSettingOn();
			} else {
				//確認金額足夠押注vcoin
				if(onlineMenuSystem.PlayerVpoint < StakeVpoint_bet) {
					this.isStake = false;
					onlineMenuEvent.isStakeGames = false;
					this.blackMask.gameObject.SetActive(false);
					for (int i = 0; i < 7; i++) {
						closeListCollider [i].GetComponent<BoxCollider> ().enabled = true;
					}
					PopupSystem.DisplayHintMessage(I2.Loc.ScriptLocalization.Get("Gambling_HostNotEnoughVcoin"),null);
				} else {
					//正常機制
					if(StakeVpoint_bet > 0) {
						//發送菜單
						Debug.LogError("StakeVpoint_bet :"+ StakeVpoint_bet);
						this.isStake = false;
						onlineMenuSystem.instance.InviteOnlineGambling();
					} else {
						//普通狀況
						this.isStake = false;
						this.OnlineInvitation();
					}
				}
			}
		}
	}

	/// <summary>
	/// Hides the dialog, shows the waiting message box with the selected player's name and a cancel
	/// label, then sends the invite and marks the online state INVITED. It requires
	/// OnlinePlayer.SelectedPlayer, and StakeVpoint_betArray must have an entry at StakeTotal even
	/// for a plain invite.
	/// </summary>
	public void OnlineInvitation(){
		blackMask.gameObject.SetActive (false);
		
		//顯示Message box
		GameObject.Find ("/MessageObject/").transform.GetChild (1).gameObject.SetActive (true);
		GameObject.Find ("/MessageObject/MessageGame/Main/Text").GetComponent<TextMesh> ().text = I2.Loc.ScriptLocalization.Get("OnlineMenu_TxtWait") + OnlinePlayer.SelectedPlayer.name + I2.Loc.ScriptLocalization.Get("OnlineMenu_TxtResponses");
		GameObject.Find ("/MessageObject/").transform.GetChild (1).GetChild (3).gameObject.SetActive (false);
		GameObject.Find ("/MessageObject/MessageGame/RightButton/Text").GetComponent<TextMesh> ().text = I2.Loc.ScriptLocalization.Get("OnlineMenu_TxtCancel");

		//客觀訊息，選項
		GameObject objective;
		objective = GameObject.Find ("/MessageObject/MessageGame/Canvas").transform.GetChild (0).gameObject;
		// The declare line uses the bet value from before the next line reloads it from the array.
		objective.GetComponent<Text>().text = (StakeVpoint_bet > 0)?I2.Loc.ScriptLocalization.Get("Gambling_Declare"):string.Empty;
		// Re-reads the bet from the array at StakeTotal; this is the value Online.Invite sends.
		StakeVpoint_bet = StakeVpoint_betArray[StakeTotal];

		int isSteel = (Game.isSteelBoard == true)? 1:0;
		
		// A 501/701 invite (its In/Out dialog shown) carries the In and Out indexes after the game's number.
		string gameType = ((int)OnlinePlayer.GameType).ToString() + ((onlineMenuEvent.isGame501_MOD || onlineMenuEvent.isGame701_MOD) ? inBtnTotal.ToString() + outBtnTotal : "");
		Online.Invite (OnlinePlayer.SelectedPlayer.id, gameType, StakeVpoint_bet.ToString(), onlineMenuSystem.instance.OnlineGambling_id.ToString(),isSteel,isHomeDarts);
		// Copies the chosen In and Out indexes into OISystem for the game that follows.
		int.TryParse(inBtnTotal.ToString(), out OISystem.OISetIn);
		int.TryParse(outBtnTotal.ToString(), out OISystem.OISetOut);
		Online.State = OnlineState.INVITED;
		// Clears the per-invite flags so the next dialog starts in plain In/Out mode.
		onlineMenuEvent.isGame501_MOD = false;
		onlineMenuEvent.isGame701_MOD = false;
		onlineMenuEvent.isStakeGames = false;
		closeListCollider [0].GetComponent<BoxCollider> ().enabled = true;
		closeListCollider [1].GetComponent<BoxCollider> ().enabled = true;
		closeListCollider [2].GetComponent<BoxCollider> ().enabled = true;
		closeListCollider [3].GetComponent<BoxCollider> ().enabled = true;
		closeListCollider [4].GetComponent<BoxCollider> ().enabled = true;
		closeListCollider [5].GetComponent<BoxCollider> ().enabled = true;
		closeListCollider [6].GetComponent<BoxCollider> ().enabled = true;
	}

	/// <summary>
	/// Cancels either panel: it clears the stake and 501/701 flags, hides the dialog and re-enables
	/// the colliders. The chosen indexes and StakeVpoint_bet are left as they are.
	/// </summary>
	public void settingNoBtnMode(){
		this.isStake = false;
		onlineMenuEvent.isStakeGames = false;
		Game.PlayAudio(AudioName.OFF);
		onlineMenuEvent.isGame501_MOD = false;
		onlineMenuEvent.isGame701_MOD = false;
		blackMask.gameObject.SetActive (false);
		closeListCollider [0].GetComponent<BoxCollider> ().enabled = true;
		closeListCollider [1].GetComponent<BoxCollider> ().enabled = true;
		closeListCollider [2].GetComponent<BoxCollider> ().enabled = true;
		closeListCollider [3].GetComponent<BoxCollider> ().enabled = true;
		closeListCollider [4].GetComponent<BoxCollider> ().enabled = true;
		closeListCollider [5].GetComponent<BoxCollider> ().enabled = true;
		closeListCollider [6].GetComponent<BoxCollider> ().enabled = true;
	}
}
