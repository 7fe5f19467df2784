using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// Coin-toss screen before a PK match. flag is true while the screen is up; state is 1 while it
/// waits for OK to toss, 2 while the coin is in the air and 3 once the first thrower is shown.
/// Seats 0-2 are the first side and 3-5 the second.
/// </summary>
public class TossCoin : MonoBehaviour
{
	public static TossCoin instance;
	public static bool flag;
	public static int state;

	public GameObject panel;
	public Transform[] seats = new Transform[6];
	public Text mvpText;
	public float tossTime = 2f;

	void Awake ()
	{
		instance = this;
		flag = false;
		state = 0;
	}

	public void setOnNow ()
	{
		panel.SetActive (true);
		mvpText.text = string.Empty;
		setShowFirstText (-1);
		flag = true;
		state = 1;
	}

	public void setOffNow ()
	{
		StopAllCoroutines ();
		panel.SetActive (false);
		flag = false;
		state = 0;
	}

	/// <summary>
	/// The winner's name is shown at once; OK closes the screen only after the toss time.
	/// </summary>
	public void mvp (string playerName)
	{
		mvpText.text = playerName;
		state = 2;
		StartCoroutine (IE_Toss ());
	}

	IEnumerator IE_Toss ()
	{
		yield return new WaitForSeconds (tossTime);
		state = 3;
	}

	/// <summary>
	/// Shows p_count seats, half on each side: 2 gives seats 0 and 3, 4 gives 0, 1, 3 and 4.
	/// </summary>
	public void setPlayList (int p_count)
	{
		for (int i = 0; i < seats.Length; i++)
		{
			seats[i].gameObject.SetActive (i % 3 < p_count / 2);
		}
	}

	public void setlist (int p_seat, string p_name, string p_rank, string p_nation, Sprite p_photo)
	{
		seats[p_seat].Find ("Name").GetComponent<Text> ().text = p_name;
		seats[p_seat].Find ("Rank").GetComponent<Text> ().text = p_rank;
		seats[p_seat].Find ("Nation").GetComponent<Text> ().text = p_nation;
		seats[p_seat].Find ("Photo").GetComponent<Image> ().sprite = p_photo;
	}

	/// <summary>
	/// Marks the seat that throws first; -1 clears the mark.
	/// </summary>
	public void setShowFirstText (int p_seat)
	{
		for (int i = 0; i < seats.Length; i++)
		{
			seats[i].Find ("First").gameObject.SetActive (i == p_seat);
		}
	}
}
