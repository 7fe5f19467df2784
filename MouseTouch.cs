/*
 * Handles clicks on second-level menu boxes: shows the item's titles, tints the selection and
 * records its number in the parent's SubSecondManager.
 */
using UnityEngine;
using System;

public class MouseTouch : MonoBehaviour {

	public void OnMouseDown(){
		GameObject.Find ("/MainCamera/gamename1").GetComponent<TextMesh> ().text = gameObject.GetComponent<SecondItemControl> ().secondItemTitle.Replace ("\n", string.Empty);
		GameObject.Find ("/MainCamera/gamename").GetComponent<TextMesh>().text=gameObject.GetComponent<GUIText>().text;
		ViewMenu viewmenu = GameObject.Find ("View").GetComponent<ViewMenu>();
		// The previously selected box, if different, is reset to grey before this one is tinted.
		if (viewmenu.selectbox != gameObject && viewmenu.selectbox != null) {
			viewmenu.selectbox.GetComponent<Renderer>().material.color = new Vector4(1.0f*0.51f, 1.0f*0.51f, 1.0f*0.51f, 1);
		}
		viewmenu.selectbox = gameObject;
		gameObject.GetComponent<Renderer>().material.color = new Vector4(1.0f*0.67f, 1.0f*0.49f, 1.0f*1f, 1);
		// The object name must be an integer string, or Int32.Parse throws.
		gameObject.transform.parent.GetComponent<SubSecondManager>().secondindex = Int32.Parse(gameObject.name);
		Game.PlayAudio (AudioName.MenuChoose);
	}

	public void gonext(){
		Debug.Log ("gonext");
		string temptagname = gameObject.GetComponent<SecondItemControl>().targetGroup.transform.name;
		// Activates the first child of the group1 object named after targetGroup; MainMenuBack
		// hides it again at step 3.
		GameObject.Find ("/allMenuItem/group1/" + temptagname).transform.GetChild (0).gameObject.SetActive (true);
		GameObject.Find ("/View").GetComponent<ViewMenu> ().touchsecondmenu ();
		Debug.Log ("aaa" + GameObject.Find ("/allMenuItem/group1/" + temptagname).transform.GetChild (0));
	}
}
