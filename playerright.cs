/*
 * A click plays the button sound, then calls uiControl.ListRight to page the player list forward.
 */
using UnityEngine;

public class playerright : MonoBehaviour {
	public void OnMouseDown() {
        // 往右翻頁 //
        Game.PlayAudio(AudioName.Menu_Audio_button);
		// 按下換頁左右按鍵 //

		GameObject.Find ("/uiControler").GetComponent<uiControl>().ListRight();
	}
}
