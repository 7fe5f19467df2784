/*
 * Shows one player's bull effect object for one second when an attacker (type 2) scores 25, hiding
 * the effect shown last before checking.
 */
using UnityEngine;
using System.Collections;

public class Bull_Effect : MonoBehaviour {

	public GameObject[] bull_animation;
	public Coroutine play_effect;
	private int playing_index;
	void Start () {
	}

	//0 大家都可以 
	//1 守方
	//2 攻方
	public void Play_Bull_Effect(object obj)
	{
		// args holds score, attach type and player index in that order; e.g. {25, 2, 1} shows
		// bull_animation[1].
		object[] args=(object[])obj;
		int attach_type =(int)args[1],player_score= (int)args[0] ,index=(int)args[2];
		
		Stop_Effect (playing_index);

		if (play_effect != null) 
		{
			return;
		}

		if (attach_type == 2)
		{
			if (player_score == 25) {
				bull_animation [index].SetActive (true);
				playing_index = index;
				play_effect = StartCoroutine (bull_effect (index));

			}
		}
	}
	IEnumerator bull_effect(int currentPlayer)
	{
		yield return new WaitForSeconds (1f);

		Stop_Effect(currentPlayer);

	}
	public void Stop_Effect(int currentPlayer=0)
	{
		if (play_effect != null) 
		{
			StopCoroutine (play_effect);
			play_effect = null;
		}

		bull_animation [currentPlayer].SetActive (false);
	}
}
