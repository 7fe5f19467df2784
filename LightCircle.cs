/*
 * Plays a light circle's Animator states (move, loop, fade-out), showing the object on open and
 * hiding it after fade-out; isPlay ignores repeat opens meanwhile.
 */
using UnityEngine;
using UnityEngine.UI;

public class LightCircle : MonoBehaviour
{
    private bool isPlay = false;

    public void OpenAnimation()
    {
        if (isPlay)
            return;
        isPlay = true;
        this.gameObject.SetActive(true);
        GetComponent<Animator>().Play("light_circle_move");
    }
    public void OnFadeInFinish()
    {
        GetComponent<Animator>().Play("light_circle_loop");
    }
    public void CloseAnimation()
    {
        if (this.gameObject.activeSelf)
        {
            GetComponent<Animator>().Play("light_circle_fadeout");
        }
    }
    public void OnFadeOutFinish()
    {
        // Reset here, not in CloseAnimation, so OpenAnimation stays ignored until fade-out ends.
        isPlay = false;
        this.gameObject.SetActive(false);
    }

}
