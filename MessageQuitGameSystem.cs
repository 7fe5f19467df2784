/*
 * Drives the quit-game dialog: every frame it reapplies the localized texts through the view. The
 * static Yes leaves for the online or main menu scene, while No only closes the dialog.
 */
using UnityEngine;

public class MessageQuitGameSystem : MonoBehaviour {

	public MessageQuitGameView _messageQuitGameView;

	void Start () {
	}

	void Update () {
		_messageQuitGameView.Init();
	}

	public static void Yes () {
		Game.PlayAudio(AudioName.OFF);
		
		if (Online.IsOnlineGame) {
			Online.State = OnlineState.OFFLINE;
			Online.GameOver();
			
			Game.LoadLevel(SceneMenu.Online);
		} else {
			Game.LoadLevel(SceneMenu.Menu);
		}
		// Child index 2 of MessageObject is the dialog, and both handlers close it the same way.
		GameObject.Find("MessageObject/").transform.GetChild(2).gameObject.SetActive(false);
	}

	public static void No () {
		GameObject.Find("MessageObject/").transform.GetChild(2).gameObject.SetActive(false);
	}
}
