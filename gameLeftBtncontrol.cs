/*
 * On click, plays the left sound and asks the uiControl on /uiControler to move to the left game.
 */
using UnityEngine;

public class gameLeftBtncontrol : MonoBehaviour {

	void OnMouseDown(){
		Game.PlayAudio(AudioName.LEFT);
		GameObject.Find("/uiControler").GetComponent<uiControl>().goLeftGame();
	}
}
