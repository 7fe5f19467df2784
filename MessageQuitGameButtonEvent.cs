/*
 * Forwards a click on the quit dialog's buttons to MessageQuitGameSystem, telling the buttons
 * apart by GameObject name, and plays a sound.
 */
using UnityEngine;

public class MessageQuitGameButtonEvent : MonoBehaviour {
	
	void OnMouseDown () {
		if (gameObject.name == "YesButton") {
			MessageQuitGameSystem.Yes();
			Game.PlayAudio(AudioName.ON);
		} else if (gameObject.name == "NoButton") {
			MessageQuitGameSystem.No();
			Game.PlayAudio(AudioName.OFF);
		}
	}
}
