/*
 * On click, plays the right sound and asks the uiControl on /uiControler to move to the right
 * game.
 */
using UnityEngine;

public class gameRightBtncontrol : MonoBehaviour {

	public void OnMouseDown(){
		Game.PlayAudio(AudioName.RIGHT);
		GameObject.Find("/uiControler").GetComponent<uiControl>().goRightGame();
	}
}
