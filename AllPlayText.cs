/*
 * Polls the static flag AllYouCanPlayManger.AllYouNameChange every frame. While it is true, the
 * clock is rewritten from the manager's hour, minute and second, the name and card number are
 * copied in, all three texts are shown and a child of a fixed scene object is hidden. While it is
 * false, the texts are disabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class AllPlayText : MonoBehaviour {

	public Transform timeTxt;
	public Transform nameTxt;
	public Transform cardTxt;

	public Transform playbox;



	// Use this for initialization
	void Start () {
		// Texts start hidden, so nothing shows before the flag first turns true.
		timeTxt.GetComponent<Text> ().enabled = false;
		nameTxt.GetComponent<Text> ().enabled=false;
		cardTxt.GetComponent<Text> ().enabled = false;
	
	}
	
	// Update is called once per frame
	void Update () {
		if (AllYouCanPlayManger.AllYouNameChange == true) {

			timeTxtCtrl();
			nameTxtCtrl ();
		} else {allTextOn ();}
	
	}
	public void timeTxtCtrl(){
		timeTxt.GetComponent<Text>().text = AllYouCanPlayManger.nowhour+":"+AllYouCanPlayManger.nowMin+":"+AllYouCanPlayManger.nowSecond;
	}
	public void timeTxtClose(){
		Debug.Log ("so suck");
		timeTxt.GetComponent<Text> ().text = string.Empty;
		// Undoes the deactivation done in nameTxtCtrl; the absolute path must exist in the scene,
		// as GameObject.Find returns null otherwise.
		GameObject.Find("/allMenuItem/group0/BC0/BC_05").transform.GetChild(0).GetChild(1).gameObject.SetActive(true);
	}
	public void nameTxtCtrl(){
		if (AllYouCanPlayManger.AllYouNameChange == true) {
			nameTxt.GetComponent<Text> ().text = AllYouCanPlayManger.cardName;
			cardTxt.GetComponent<Text> ().text = AllYouCanPlayManger.cardNumber;
			
			timeTxt.GetComponent<Text> ().enabled = true;
			nameTxt.GetComponent<Text> ().enabled = true;
			cardTxt.GetComponent<Text> ().enabled = true;
			GameObject.Find("/allMenuItem/group0/BC0/BC_05").transform.GetChild(0).GetChild(1).gameObject.SetActive(false);
			
		} 
	}

	public void allTextOn(){
		
		if (AllYouCanPlayManger.AllYouNameChange == false) {
			timeTxt.GetComponent<Text> ().enabled = false;
			nameTxt.GetComponent<Text> ().enabled = false;
			cardTxt.GetComponent<Text> ().enabled = false;
			
		}
	}
}
