/*
 * Shows a boss-fight dart game. Awake finds the round label if it is unassigned and enables only
 * as many of the four player panels as Game.MaxPlayer allows. Start then writes the first round
 * against the maximum. Public setters update player names and scores, a mask that marks who is
 * throwing, per-dart tip and hit markers, and the boss HP bar and text. They also set two status
 * lines and toggle the hit and miss effects.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ViewerRPG : ViewerBase {
	
	public Transform[] players;
	
	[SerializeField]
	private GameObject hitEffect;
	[SerializeField]
	private GameObject notHitEffect;
	[SerializeField]
	private GameObject[] dartTip;
	[SerializeField]
	private GameObject[] hitDart;
	
	[SerializeField]
	private  Transform boss;

	[SerializeField]
	private Text canHitScoreTip;

	[SerializeField]
	private Text totalDamgeText;

	protected override void Awake() {
        
        if( txtRound == null &&  (bool)transform.Find( "TxtRound" )){
            txtRound = transform.Find( "TxtRound" ).GetComponent<Text>();
        }
		
		//Determine how many players need to be shown
		for (int i = 0; i < 4; i++) {
			// players must hold at least four entries, because all four slots are touched whatever
			// the player count.
			if (i < Game.MaxPlayer) {
				players [i].gameObject.SetActive (true);
			} else {
				players [i].gameObject.SetActive (false);
			}
		}
	}

	protected override void Start () {
		base.Start ();

		//Initialize game status
		txtRound.text = "1/" + Game.MaxRound;

    }

    public override void SetScoreBoxAmount(int amount)
    {
        
    }

    public override void SetScoreBoxNames(int whichBox, string name)
    {
       
    }

    public override void SetScoreBoxScores(params int[] score)
    {
        
    }

    public override void SetScoreBoxScores(int whichBox, int score)
    {
        
    }

    public override void SelectScoreBox(Image whichBox)
    {
        
    }

    public override void SelectScoreBox(int whichBox)
    {
        
    }

    //Show who is throwing the dart now
    public void ShowCurrenPlayer (int p_player) {
		// The Mask child is hidden only on p_player's panel and shown on the other active panels.
		for (int i = 0; i < Game.MaxPlayer; i++) {
			if (i == p_player) {
				players [i].Find ("Mask").gameObject.SetActive (false);
			} else {
				players [i].Find ("Mask").gameObject.SetActive (true);
			}
		}
	}

	//Set up player name
	public void setPlayerName (int p_number, string p_name) {
		players [p_number].Find ("Name").GetComponent<Text> ().text = p_name;
	}

	//Set up player score
	public void setPlayerScore (int p_number, int p_Score) {
		players [p_number].Find ("Score").GetComponent<Text> ().text = p_Score.ToString();
	}

	/// <summary>
	/// Shown as "round/max", for example "3/10".
	/// </summary>
	public void SetNowRound (int round) {
		txtRound.text = round.ToString () + "/" + Game.MaxRound;
	}

	/// <summary>
	/// The literal "Reset" puts dart p_darts back to its tip marker; any other string shows the hit
	/// marker with that string as its text.
	/// </summary>
	public void SetScoreStatus (int p_darts, string p_score, int p_currentPlayer = 0) {
		if (p_score == "Reset") {
			dartTip [p_darts].gameObject.SetActive (true);
			hitDart [p_darts].gameObject.SetActive (false);
		} else {
			dartTip [p_darts].gameObject.SetActive (false);
			hitDart [p_darts].gameObject.SetActive (true);
			hitDart [p_darts].transform.Find ("HitDartsText").GetComponent<Text> ().text = p_score;
		}
	}

	public void HitBossEffect (bool p_isOpen) {
		hitEffect.SetActive (p_isOpen);
	}

	public void NotHitBossEffect (bool p_isOpen) {
		notHitEffect.SetActive (p_isOpen);
	}

	public void UpdateBossHP (int p_hp, int p_MaxHP) {
		// The bar fill is the hp to max ratio, so 30 of 120 fills a quarter. The text below shows
		// a negative hp as 0, for example "0/120".
		float rate = (float)p_hp / (float)p_MaxHP;
		boss.Find ("HP").GetComponent<Image> ().fillAmount = rate;
		if (p_hp < 0) {
			p_hp = 0;
		}
		boss.Find ("HPText").GetComponent<Text> ().text = p_hp + "/" + p_MaxHP;
	}

	/// <summary>
	/// Reads the three values in row p_round of the table, so p_round must be a valid row index.
	/// </summary>
	public void UpdateTipText (int p_round, int[,] p_bossCanHitScores) {
		canHitScoreTip.text = "本回合總和分數 尾數不是"
			+ p_bossCanHitScores [p_round, 0] + ","
			+ p_bossCanHitScores [p_round, 1] + ","
			+ p_bossCanHitScores [p_round, 2] + "無法造成傷害";
	}

	public void UpdateCurrentRoundDamge (int p_totalDamge) {
		totalDamgeText.text = "目前傷害 : " + p_totalDamge;
	}

}
