/*
 * Plays the boxing round's monster animations and sounds on a UI canvas: one attacker strike, then
 * the death animations of the monsters marked dead. Start sizes and positions the animation
 * objects after short delays. Boxing_Animation_Distribution reads a status array and starts a
 * coroutine that plays the attack, waits 1.5 seconds, then restarts each dead animation with its
 * sound.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class Boxing_Animation : MonoBehaviour {

	
	public GameObject player_one_cell;
	public GameObject player_two_cell;

	/// <summary>
	/// Indexed by monster in the same order as the three name arrays below (yellow, pink, green,
	/// blue), so one index selects the object, its state name and its sound.
	/// </summary>
	public GameObject[] attack_animation;
	public GameObject[] dead_animation;
	/// <summary>
	/// Rebuilt on every Boxing_Animation_Distribution call; holds the dead_animation entries whose
	/// status was -1.
	/// </summary>
	public List<GameObject> dead_monster_animation = new List<GameObject>();
	public GameObject bull_animtion;

	Animator animator;
	
	float width;
	float height;

	string[] attack_animation_name = { "yellow_attack_anim", "pink_attack_anim", "green_attack_anim", "blue_attack_anim"};
	string[] dead_animation_name = { "yellow_monster_die", "pink_dead_animation", "green_dead_animation", "blue_animation_dead_v3"};
	string[] attack_audio_name = { "Yellow_Kill_Sound", "Pink_Kill_Sound", "Green_Kill_Sound", "Blue_Kill_Sound" };
	/// <summary>
	/// Handle of the running Play_Attack_Animation, kept so a new distribution or a cancel can stop
	/// it before it triggers the deaths.
	/// </summary>
	Coroutine ani;

	void Start () 
	{
		// Sizing runs after 1 second and positioning after 1.5 seconds, so set_position reads the
		// height already taken from player_one_cell.
		StartCoroutine (set_dead_animation_width_height ());
		StartCoroutine (set_position ());

	}
	
	IEnumerator set_position()
	{
		yield return new WaitForSeconds (1.5f);
		if (Game.MaxPlayer != 2) 
		{
			for (int i = 0; i < attack_animation.Length; i++) {
				attack_animation [i].GetComponent<RectTransform> ().anchoredPosition = new Vector2 (0, -height / 2);
			

			}
		
		}

		// With two players the first two attackers sit 480 units left and right of center, so both
		// arrays need at least two entries.
		if (Game.MaxPlayer == 2) {
			attack_animation [0].GetComponent<RectTransform> ().anchoredPosition = new Vector2 (-480, -height / 2);
			dead_animation [0].GetComponent<RectTransform> ().anchoredPosition = new Vector2 (0, 0);

			attack_animation [1].GetComponent<RectTransform> ().anchoredPosition = new Vector2 (480, -height / 2);
			dead_animation [1].GetComponent<RectTransform> ().anchoredPosition = new Vector2 (0, 0);
		}

		
	}

	IEnumerator set_dead_animation_width_height()
	{
		yield return new WaitForSeconds (1);
		width = player_one_cell.GetComponent<RectTransform> ().rect.width;
		height = player_one_cell.GetComponent<RectTransform> ().rect.height;
		for (int i = 0; i < dead_animation.Length; i++) 
		{
			if (dead_animation[i] != null) 
			{
				// Keeps a 420:263 aspect ratio at the cell's width; e.g. width 840 gives scale 2
				// and height 526.
				float scale = width / 420;

				float tmp_height = scale * 263;

				dead_animation [i].GetComponent<RectTransform> ().sizeDelta = new Vector2 (width, tmp_height);

			}

		}

	}


	//dead monster animation
	//attack monster animation
	public void Boxing_Animation_Distribution(object _status)
	{
		// Hides every animation and stops any running sequence before the new one is set up.
		Cancel_All_Animation (null);
		int i = 0;
	
		// Each entry is one monster's state: -1 marks it dead, 1 marks the attacker. If several
		// are 1 the last wins; if none is, monster 0 attacks. E.g. {1,-1,0,-1} plays attacker 0,
		// then deaths 1 and 3.
		int[] status = (int[])_status;

		dead_monster_animation.Clear ();

		for (int j = 0; j < status.Length; j++) {
			//search for dead monster
			if (status [j] == -1) {
				dead_monster_animation.Add (dead_animation [j]);

			}

			if (status [j] == 1) 
			{
				i = j;
			}


		}

		if (ani != null) {
			StopCoroutine (ani);
		}
		ani=StartCoroutine(Play_Attack_Animation (i));
	}

	IEnumerator Play_Attack_Animation(int monster_number)
	{
		// Toggling off and on restarts the object so the attack state replays from its start.
		attack_animation [monster_number].SetActive (false);
		attack_animation [monster_number].SetActive (true);

		attack_animation [monster_number].GetComponent<Animator> ().Play (attack_animation_name[monster_number]);
		Play_Monster_Attack_Audio (monster_number);

		yield return new WaitForSeconds (1.5f);

		End_Of_Attack_Animation ();


	}

	void End_Of_Attack_Animation()
	{
		// Deactivating all before reactivating forces each dead animation to restart even if it
		// was still showing.
		for (int i = 0; i < dead_monster_animation.Count; i++) 
		{
			dead_monster_animation [i].SetActive (false);
		}

		for (int i = 0; i < dead_monster_animation.Count; i++) 
		{
			dead_monster_animation [i].SetActive (true);
			// The state name comes from the object's index in dead_animation, not its list
			// position, so if list entry 0 is monster 3 the blue name plays; normalized time 0
			// starts it at the beginning.
			dead_monster_animation[i].GetComponent<Animator>().Play(dead_animation_name[System.Array.IndexOf(dead_animation, dead_monster_animation[i])], -1, 0f);
			Play_Monster_Dead_Adio (i);

		}


	}

	void Play_Monster_Dead_Adio(int i)
	{
		if (dead_monster_animation [i] == null) 
		{
			Debug.LogError ("moster dead animation prefab is not found");
		}
		// The sound is chosen by the GameObject's name; names other than these four cases play
		// nothing.
		switch (dead_monster_animation [i].name) 
		{

		case "yellow_dead_animation":
			Game.PlayAudio ("Yellow_Out_Sound");
			break;
		case "pink_dead_animation":
			Game.PlayAudio ("Pink_Out_Sound");
			break;
		case "green_dead_animation":
			Game.PlayAudio ("Green_Out_Sound");
			break;
		case "blue_dead_animation":
			Game.PlayAudio ("Blue_Out_Sound");
			break;


		}
	}
	
	void Play_Monster_Attack_Audio(int i)
	{
		Game.PlayAudio (attack_audio_name [i]);
	}


	/// <summary>
	/// The object argument is ignored; the signature fits GameEvent listeners.
	/// </summary>
	public void Cancel_All_Animation(object obj)
	{
		if (ani != null) {
			StopCoroutine (ani);
		}
		for (int i = 0; i < attack_animation.Length; i++) 
		{
			attack_animation [i].SetActive (false);
		}

		for (int i = 0; i < dead_animation.Length; i++) 
		{
			dead_animation [i].SetActive (false);
		}

	}
}
