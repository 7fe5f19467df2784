/*
 * Shows and hides a timed pop-up of UI images. showRussianEff plays a sound, shows the cup, sets
 * the number sprite and starts iTween value tweens that slide the cup and grow the X and number.
 * Four seconds later, stop plays reverse tweens. iTween passes each tweened float to the method
 * named under "onupdate", so cupMove, xMove, numMove and drkMove must keep those names.
 */
using UnityEngine;
using System.Collections;

public class russianEFT : MonoBehaviour {
    public Transform CUPOBJ;
    public Transform DRKOBJ;
    public Transform XOBJ;
    public Transform NUMOBJ;
    public Sprite[] NUMPIC;
    public int a = 1;

    void Start() {
    }
    void Update() {
        }
    /// <summary>
    /// PicSP indexes NUMPIC, so it must be between 0 and NUMPIC.Length - 1.
    /// </summary>
    public void showRussianEff(int PicSP) {
        uu();
        CUPOBJ.GetComponent<UnityEngine.UI.Image>().enabled = true;
        DRKOBJ.GetComponent<UnityEngine.UI.Image>().enabled = false;
        Hashtable Hashtable1 = iTween.Hash("from", 0f, "to", -210f, "time", 0.3f, "onupdate", "cupMove", "easetype", "easeOutBack");
        iTween.ValueTo(gameObject, Hashtable1);
        Hashtable Hashtable2 = iTween.Hash("from", 0f, "to", 1f, "time", 0.3f, "onupdate", "xMove", "easetype", "easeOutBack");
        iTween.ValueTo(gameObject, Hashtable2);
        Hashtable Hashtable3 = iTween.Hash("from", 0f, "to", 1f, "time", 0.3f, "onupdate", "numMove", "easetype", "easeOutBack");
        iTween.ValueTo(gameObject, Hashtable3);
        // Swings the dark image's alpha between 255 and 0 and back, once per second, repeating.
        Hashtable Hashtable4 = iTween.Hash("from", 255f, "to", 0f, "time", 1f, "onupdate", "drkMove", "easetype", "easeOutElastic", "loopType", "pingPong");
        iTween.ValueTo(gameObject, Hashtable4);
        NUMOBJ.GetComponent<UnityEngine.UI.Image>().sprite = NUMPIC[PicSP];
        // Each call queues its own stop, 4 s later.
        Invoke("stop", 4f);
    }
    void stop() {
        CUPOBJ.GetComponent<UnityEngine.UI.Image>().enabled = false;
        DRKOBJ.GetComponent<UnityEngine.UI.Image>().enabled = false;
        Hashtable Hashtable1 = iTween.Hash("from", -210f, "to", 0f, "time", 0.3f, "onupdate", "cupMove", "easetype", "easeOutBack");
        iTween.ValueTo(gameObject, Hashtable1);
        // The X and number images shrink from 0.5, not from the 1 they reached, so they first jump
        // to half size.
        Hashtable Hashtable2 = iTween.Hash("from", 0.5f, "to", 0f, "time", 0.3f, "onupdate", "xMove", "easetype", "easeOutBack");
        iTween.ValueTo(gameObject, Hashtable2);
        Hashtable Hashtable3 = iTween.Hash("from", 0.5f, "to", 0f, "time", 0.3f, "onupdate", "numMove", "easetype", "easeOutBack");
        iTween.ValueTo(gameObject, Hashtable3);
        Hashtable Hashtable4 = iTween.Hash("from", 0f, "to", 255f, "time", 0.1f, "onupdate", "drkMove", "easetype", "easeOutBack");
        iTween.ValueTo(gameObject, Hashtable4);
    }
    public void uu() {
        Game.PlayAudio(AudioName.unlockStamp1);
    }
    public void cupMove(float newValue) {
        // Only x is tweened and y stays at -200: the cup goes from (0, -200) to (-210, -200) when
        // shown.
        CUPOBJ.GetComponent<RectTransform>().localPosition = new Vector2(newValue, -200);
    }
    public void drkMove(float newValue) {
        DRKOBJ.GetComponent<UnityEngine.UI.Image>().color = new Vector4(255, 255, 255, newValue);
    }
    public void xMove(float newValue) {
        XOBJ.GetComponent<RectTransform>().localScale = new Vector3(newValue, newValue, newValue);
        // Scales evenly and keeps x, but pins y at -260.
        XOBJ.GetComponent<RectTransform>().localPosition = new Vector2(XOBJ.GetComponent<RectTransform>().localPosition.x, -260);
    }
    public void numMove(float newValue) {
        NUMOBJ.GetComponent<RectTransform>().localScale = new Vector3(newValue, newValue, newValue);
        NUMOBJ.GetComponent<RectTransform>().localPosition = new Vector2(NUMOBJ.GetComponent<RectTransform>().localPosition.x, -260);
    }
}
