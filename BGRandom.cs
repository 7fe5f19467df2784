/*
 * Shows a random background when the scene starts, then switches to a per-player background
 * whenever the scene's game system reports a new current player. Each of four players gets a
 * distinct index from 0 to 3 into Background. Start finds the OI, Cricket or CountUp system by
 * scene name, and Update polls it every frame; in any other scene the first background stays.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using MileRia.Assets.Script.Init.Common;

public class BGRandom : MonoBehaviour {

	public Sprite[] Background;
	public int maxrandom;
	OISystem theOISystem;
	cricketSystem theCricketSystem;
	countUpSystem theCountUpSystem;
	Scene scene;

	int[] playerBackgroundNumber = new int[4];
	/// <summary>
	/// -1 matches no player index, so the first Update in a game scene always applies that player's
	/// background.
	/// </summary>
	int nowPlayer = -1;

	void Start () {
		// Random.Range with ints excludes the upper bound, so the index runs from 0 to maxrandom -
		// 1 and maxrandom must not exceed Background.Length.
		int ran = Random.Range (0, (maxrandom));		
		GetComponent<SpriteRenderer>().sprite = Background[ran]; 
		transform.localScale = new Vector3 (1.087528f, 1.087528f, 0);
		RandomPlayerBackground ();
		scene = SceneManager.GetActiveScene ();
		if (scene.name == "OI") {
			theOISystem = GameObject.Find ("MainCamera").GetComponent<OISystem> ();
		} else if (scene.name == "Cricket") {
            theCricketSystem = GameObject.Find ("view").GetComponent<cricketSystem> ();
		}else if (scene.name == "CountUp") {
            theCountUpSystem = GameObject.Find ("MainCamera").GetComponent<countUpSystem> ();
        }
	}

	void Update () {
		if (scene.name == "OI") {
			if (theOISystem.currentPlayer != nowPlayer) {
				ChangeBackGround (theOISystem.currentPlayer);
			}
		} else if (scene.name == "Cricket") {
            if (theCricketSystem.GetCurrentPlayer() != nowPlayer) {
                ChangeBackGround(theCricketSystem.GetCurrentPlayer());
			}
		}else if (scene.name == "CountUp") {
            if (theCountUpSystem.GetCurrentPlayer() != nowPlayer) {
                ChangeBackGround(theCountUpSystem.GetCurrentPlayer());
			}
		}
	}

	void ChangeBackGround(int p_CurrentPlayer){
		// p_CurrentPlayer must be 0 to 3, the size of playerBackgroundNumber.
		GetComponent<SpriteRenderer>().sprite = Background[playerBackgroundNumber [p_CurrentPlayer]];
		nowPlayer = p_CurrentPlayer;
	}

	void RandomPlayerBackground () {

		List<int> usedNumber = new List<int> { 0, 1, 2, 3};
		for (int i = 0; i < 4; i++) {
			// Draws from the shrinking list of unused indices, so no two players share a
			// background; the draw is bounded by the list's current size.
			int randomNumber = Random.Range (0, usedNumber.Count);	
			playerBackgroundNumber [i] = usedNumber[randomNumber];
            usedNumber.RemoveAt(randomNumber);
		}
	}
}
