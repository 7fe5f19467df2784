/*
 * A click notifies the View's ViewMenu and plays the selection sound.
 */
using UnityEngine;

public class IsLandTouch : MonoBehaviour {

	void OnMouseDown(){
		GameObject.Find("/View").GetComponent<ViewMenu>().touchislandinsecondmenu();
		Game.PlayAudio (AudioName.MenuChoose);
	}
}
