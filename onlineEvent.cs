/*
 * Loads the online scene through Game.LoadLevel whenever this object is clicked.
 */
using UnityEngine;

public class onlineEvent : MonoBehaviour {

	public void OnMouseDown() {
		Game.LoadLevel (SceneMenu.Online);
	}

}
