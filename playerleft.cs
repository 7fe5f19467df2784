/*
 * A click plays the button sound, then calls uiControl.ListLeft to page the player list back.
 */
using UnityEngine;

public class playerleft : MonoBehaviour {

    public void OnMouseDown() {
        // 向左換頁 //
        Game.PlayAudio(AudioName.Menu_Audio_button);
        // 按下左鍵 //

        GameObject.Find("/uiControler").GetComponent<uiControl>().ListLeft();
    }
}
