/*
 * Animates the two server-switch buttons: on start both pulse toward 0.2 alpha in a loop for five
 * seconds, then fade back. Clicking either button calls the matching uiControl server method,
 * plays a short fade-and-shrink press effect, then fades both buttons back to full opacity. The
 * buttons are found by root paths under /btn, so the hierarchy names must match.
 */
using UnityEngine;
using System.Collections;

public class serverMenuBtn : MonoBehaviour {

    // Use this for initialization
    void Start () {
        StartCoroutine(startLoopBtn());
    }

    public IEnumerator startLoopBtn()
    {
        iTween.FadeTo(GameObject.Find("/btn/serverRightBtn"), iTween.Hash("alpha", 0.2, "time", 0.5,"looptype","loop"));
        iTween.FadeTo(GameObject.Find("/btn/serverLeftBtn"), iTween.Hash("alpha", 0.2, "time", 0.5,"looptype","loop"));

        yield return new WaitForSeconds(5f);

        stopLoopBtn();
    }

    public void stopLoopBtn()
    {
        iTween.FadeTo(GameObject.Find("/btn/serverRightBtn"), iTween.Hash("alpha", 1, "time", 0.5));
        iTween.FadeTo(GameObject.Find("/btn/serverLeftBtn"), iTween.Hash("alpha", 1, "time", 0.5));
    }

    /// <summary>
    /// Unity runs an IEnumerator OnMouseDown as a coroutine, which lets the press effect wait 0.1
    /// seconds before restoring.
    /// </summary>
    public IEnumerator OnMouseDown()
    {
        // The same script sits on both buttons; the object's name decides which server direction
        // is requested.
        if (this.gameObject.name == "serverRightBtn")
        {
            GameObject.Find("/uiControler").GetComponent<uiControl>().goRightServer();
            iTween.FadeTo(GameObject.Find("/btn/serverRightBtn"),   iTween.Hash("alpha", 0.2,  "time", 0.3));
            // The pressed scale is about 91% of the resting one (0.5845/0.6424 and 0.9352/1.0278);
            // the second ScaleTo restores it.
            iTween.ScaleTo(GameObject.Find("/btn/serverRightBtn"),  iTween.Hash("x", 0.5845229,  "y", 0.9352369, "time", 0.3));

            yield return new WaitForSeconds(0.1f);

            iTween.FadeTo(GameObject.Find("/btn/serverRightBtn"),   iTween.Hash("alpha", 1,      "time", 0.3));
            iTween.ScaleTo(GameObject.Find("/btn/serverRightBtn"),  iTween.Hash("x", 0.642371,   "y", 1.027795, "time", 0.3));
            stopLoopBtn();
        }
        if (this.gameObject.name == "serverLeftBtn")
        {
            GameObject.Find("/uiControler").GetComponent<uiControl>().goLeftServer();
            iTween.FadeTo(GameObject.Find("/btn/serverLeftBtn"),   iTween.Hash("alpha", 0.2,             "time", 0.3));
            iTween.ScaleTo(GameObject.Find("/btn/serverLeftBtn"),  iTween.Hash("x", 0.5845229,  "y", 0.9352369,           "time", 0.3));

            yield return new WaitForSeconds(0.1f);

            iTween.FadeTo(GameObject.Find("/btn/serverLeftBtn"),   iTween.Hash("alpha", 1,          "time", 0.3));
            iTween.ScaleTo(GameObject.Find("/btn/serverLeftBtn"),  iTween.Hash("x", 0.642371,   "y", 1.027795, "time", 0.3));
            stopLoopBtn();
        }
    }
}
