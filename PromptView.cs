/*
 * Shows animated round and next-player banners on a UI canvas. Awake finds the banner children by
 * name under the assigned PromptRound and PromptPlayerName transforms and fills in the localized
 * round texts. Start hides the banners, and setPromptRound then setNextPlayer pop each banner in
 * and out with iTween. Both are coroutines and must be run with StartCoroutine.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class PromptView : MonoBehaviour {

	public Transform PromptRound;
	public Transform PromptPlayerName;
	public Transform PromptReMoveDarts;

	Transform PromptRoundImage;
	Transform PromptRoundNumber;
	Transform RoundText;
	Transform RoundNumberText;
	Transform PromptFinalRoundText;

	Transform PromptPlayerImage;
	Transform TxtName;
	string strPromptRoundImage = "ImgPromptRound";
	string strPromptRoundNumber = "PromptRoundNumber";
	string strRoundText = "TxtRound";
	string strRoundNumberText = "TxtRoundNumber";
	string strPromptFinalRoundText = "TxtFinalRound";



	string strPromptPlayerImage = "ImgPromptPlayer";
	string strTxtName = "TxtName";

	// Use this for initialization
	void Awake () {


		// Awake runs before Start, so these lookups fill every cached transform before Start hides
		// the banners; a missing child name throws here.
		PromptRoundImage = PromptRound.FindChild (strPromptRoundImage).transform;
		PromptRoundNumber = PromptRoundImage.FindChild (strPromptRoundNumber).transform;

		RoundText = PromptRoundNumber.FindChild (strRoundText).transform;
		RoundNumberText = PromptRoundNumber.FindChild (strRoundNumberText).transform;
		PromptFinalRoundText = PromptRoundImage.FindChild (strPromptFinalRoundText).transform;

		PromptPlayerImage = PromptPlayerName.FindChild (strPromptPlayerImage).transform;
		TxtName = PromptPlayerImage.FindChild (strTxtName).transform;

		RoundText.GetComponent<Text>().text = I2.Loc.ScriptLocalization.Get ("AllGame_TxtRound");
		PromptFinalRoundText.GetComponent<Text>().text = I2.Loc.ScriptLocalization.Get ("AllGame_TxtFinalRound");
	}

	// Use this for initialization
	void Start () {
		PromptRound.gameObject.SetActive (false);
		PromptRoundNumber.gameObject.SetActive (false);
		PromptFinalRoundText.gameObject.SetActive (false);
		PromptPlayerName.gameObject.SetActive (false);

		PromptReMoveDarts.gameObject.SetActive (false);
	}
	
	// Update is called once per frame
	void Update () {
	}

	void init(){
	}

	public IEnumerator setPromptRound(int _currentRound,string name){

		TxtName.gameObject.SetActive (true);
		PromptPlayerName.gameObject.SetActive (false);
		PromptReMoveDarts.gameObject.SetActive (false);

		// The last round, equal to Game.MaxRound, shows the final-round text instead of the
		// number.
		if (_currentRound != Game.MaxRound) {
			
			PromptRoundNumber.gameObject.SetActive (true);
			PromptFinalRoundText.gameObject.SetActive (false);
			RoundNumberText.GetComponent<Text> ().text = _currentRound.ToString ();
		} else if (_currentRound == Game.MaxRound) {
			
			PromptRoundNumber.gameObject.SetActive (false);
			PromptFinalRoundText.gameObject.SetActive (true);
		}

		// The banner scales in and fades to full alpha over 0.5 seconds, stays until 0.7 seconds,
		// then fades and shrinks to zero over 0.6 seconds.
		iTween.ScaleTo(PromptRoundImage.gameObject,iTween.Hash("x",1.790794,"y",0.001065949,"z", 0.4764791,"time",0.5f));
		iTween.FadeTo(PromptRoundImage.gameObject,iTween.Hash("alpha",1,"time",0.5f));

		yield return new WaitForSeconds (0.7f);

		// A destroyed object compares false here, so the fade-out is skipped if the banner was
		// removed during the wait.
		if (PromptRoundImage.gameObject) {
			
			iTween.FadeTo(PromptRoundImage.gameObject,iTween.Hash("alpha",0,"time",0.6f));
			iTween.ScaleTo(PromptRoundImage.gameObject,iTween.Hash("x",0,"y",0,"z",0,"time",0.6f));

			// An empty name shows only the round banner; otherwise the player banner starts while
			// the round banner is still shrinking.
			if(name != string.Empty)
			{
				StartCoroutine(setNextPlayer(name));
			}
		}
	}

	public IEnumerator setNextPlayer(string n){

		TxtName.gameObject.SetActive (true);
		PromptPlayerName.gameObject.SetActive (true);
		PromptReMoveDarts.gameObject.SetActive (false);


		// Same timing as the round banner: 0.5 seconds in, held until 0.7 seconds, then 0.6
		// seconds out.
		TxtName.GetComponent<Text> ().text = n.ToString();

		iTween.ScaleTo(PromptPlayerImage.gameObject,iTween.Hash("x",1.786025,"y",0.00106311,"z",0.3338165,"time",0.5f));
		iTween.FadeTo(PromptPlayerImage.gameObject,iTween.Hash("alpha",1,"time",0.5f));

		yield return new WaitForSeconds (0.7f);

		if (PromptPlayerImage.gameObject) {
			
			iTween.FadeTo(PromptPlayerImage.gameObject,iTween.Hash("alpha",0,"time",0.6f));
			iTween.ScaleTo(PromptPlayerImage.gameObject,iTween.Hash("x",0,"y",0,"z",0,"time",0.6f));
		}
	}
}
