using UnityEngine;
using System.Collections;

/// <summary>
/// Coin-toss animation: the movie object is shown for playTime seconds each time it is played.
/// </summary>
public class TossCoinMovie : MonoBehaviour
{
	public static TossCoinMovie instance;

	public GameObject movie;
	public float playTime = 2f;

	void Awake ()
	{
		instance = this;
	}

	public void effPlay ()
	{
		// A second play restarts the animation.
		StopAllCoroutines ();
		StartCoroutine (IE_Play ());
	}

	IEnumerator IE_Play ()
	{
		movie.SetActive (false);
		movie.SetActive (true);
		yield return new WaitForSeconds (playTime);
		movie.SetActive (false);
	}
}
