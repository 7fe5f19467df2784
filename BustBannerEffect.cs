/*
 * Activates a banner and shows the bust value negated, e.g. 60 becomes "-60"; End_Off_Bust_Effect
 * hides it.
 */
using UnityEngine;
using UnityEngine.UI;

public class BustBannerEffect:MonoBehaviour {

    public Text bust_txt;
	public void ShowBustBanner()
	{
		this.gameObject.SetActive(true);
	}

    public void Display_Bust_Effect(object args)
    {
		int point = -(int)args;
        bust_txt.text = point.ToString();

    }

    public void End_Off_Bust_Effect()
    {
        this.gameObject.SetActive(false);
    }

}
