/*
 * Slides this object between x 900 and x 415 on each clickdd call, using a to choose the
 * direction.
 */
using UnityEngine;
using System.Collections;

public class settingBtn : MonoBehaviour {
    public int a = 1;

    public void clickdd() {
        // When a is 1 the object slides from 900 to 415; any other value slides it back to 900 and
        // sets a to 1.
        if (a == 1) {
            Hashtable Hashtable1 = iTween.Hash("from", 900f, "to", 415f, "time", 0.3f, "onupdate", "settingBtnMove", "easetype", "easeOutBack");
            iTween.ValueTo(gameObject, Hashtable1);
            a = 0;
        } else {
            Hashtable Hashtable1 = iTween.Hash("from", 415f, "to", 900f, "time", 0.3f, "onupdate", "settingBtnMove", "easetype", "easeOutBack");
            iTween.ValueTo(gameObject, Hashtable1);
            a = 1;
        }
    }
    public void settingBtnMove(float newValue) {
        gameObject.GetComponent<RectTransform>().localPosition = new Vector3(newValue, 468, -14); 
    }
}
