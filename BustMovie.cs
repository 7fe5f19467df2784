using UnityEngine;
using System.Collections;

/// <summary>
/// "Bust" animation: the movie object is shown for playTime seconds, then p_onEnd (may be null)
/// is called.
/// </summary>
public class BustMovie : MonoBehaviour
{
	public static BustMovie instance;

	public GameObject movie;
	public float playTime = 1.5f;

	void Awake ()
	{
		instance = this;
	}

	public void effPlay (System.Action p_onEnd)
	{
		// A second play restarts the animation.
		StopAllCoroutines ();
		StartCoroutine (IE_Play (p_onEnd));
	}

	IEnumerator IE_Play (System.Action p_onEnd)
	{
		movie.SetActive (false);
		movie.SetActive (true);
		yield return new WaitForSeconds (playTime);
		movie.SetActive (false);
		if (p_onEnd != null)
			p_onEnd ();
	}
}
