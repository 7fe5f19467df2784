/*
 * Left and right arrow sprites that turn the View's menu and pulse the matching menuSystem button
 * on click. Start fades both sprites in to 0.8 alpha, and a click is told apart by this object's
 * name.
 */
using UnityEngine;
using System.Collections;

public class MenuTurnBtn : MonoBehaviour {

	GameObject viewMenu;

	// Use this for initialization
	void Start () {

		viewMenu = GameObject.Find ("/View");
		iTween.FadeTo (GameObject.Find("/MainCamera/rightSprite"),iTween.Hash("alpha",0.8, "time",0.5));
		iTween.FadeTo (GameObject.Find("/MainCamera/leftSprite"),iTween.Hash("alpha",0.8, "time",0.5));
	}



	/// <summary>
	/// Names other than rightSprite and leftSprite do nothing beyond finishing the coroutine.
	/// </summary>
	public IEnumerator OnMouseDown () {

		if( this.gameObject.name=="rightSprite")
		{
			StartCoroutine(viewMenu.GetComponent<ViewMenu>().menuGoRightBtn());
			iTween.FadeTo (viewMenu.GetComponent<menuSystem> ().RightButton, iTween.Hash ("alpha", 0.2, "time", 0.3));
			iTween.ScaleTo (viewMenu.GetComponent<menuSystem> ().RightButton, iTween.Hash ("x", 0.025, "y", 0.025, "time", 0.3));
			// The restore tweens start after 0.1 seconds, before the 0.3 second dim-and-shrink
			// tweens have finished, giving a short pulse back to 0.8 alpha and 0.03 scale.
			yield return new WaitForSeconds(0.1f);
			iTween.FadeTo (viewMenu.GetComponent<menuSystem> ().RightButton, iTween.Hash ("alpha", 0.8, "time", 0.3));
			iTween.ScaleTo (viewMenu.GetComponent<menuSystem> ().RightButton, iTween.Hash ("x", 0.03, "y", 0.03, "time", 0.3));

		}
		if( this.gameObject.name=="leftSprite")
		{
			StartCoroutine(viewMenu.GetComponent<ViewMenu>().menuGoLeftBtn ());
			iTween.FadeTo (viewMenu.GetComponent<menuSystem> ().LeftButton, iTween.Hash ("alpha", 0.2, "time", 0.3));
			iTween.ScaleTo (viewMenu.GetComponent<menuSystem> ().LeftButton, iTween.Hash ("x", 0.025, "y", 0.025, "time", 0.3));
			yield return new WaitForSeconds(0.1f);
			iTween.FadeTo (viewMenu.GetComponent<menuSystem> ().LeftButton, iTween.Hash ("alpha", 0.8, "time", 0.3));
			iTween.ScaleTo (viewMenu.GetComponent<menuSystem> ().LeftButton, iTween.Hash ("x", 0.03, "y", 0.03, "time", 0.3));
		}
	}
}
