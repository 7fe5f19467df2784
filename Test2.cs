/*
 * Clears references to sprites on a timer and asks Unity to unload unused assets. Awake starts
 * only testc, so testa and testb run only if something else starts them.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class Test2 : MonoBehaviour{
	public Sprite[] test;
 
	void Awake(){
		StartCoroutine (testc ());
	}

	IEnumerator testa(){
		yield return new WaitForSeconds (3f);

		Sprite play;
		play = GameObject.Find ("BackGround").GetComponent<SpriteRenderer> ().sprite;
		GameObject.Find ("BackGround").GetComponent<SpriteRenderer> ().sprite = null;
		play = null;
		Resources.UnloadUnusedAssets ();
	}

	IEnumerator testb(){
		yield return new WaitForSeconds(1f);
		GetComponent<SpriteRenderer> ().sprite = Resources.Load<Sprite> ("BackGround00");
		Resources.UnloadUnusedAssets ();
		yield return new WaitForSeconds(1f);
		GetComponent<SpriteRenderer> ().sprite = Resources.Load<Sprite> ("BackGround01");
		Resources.UnloadUnusedAssets ();
		yield return new WaitForSeconds(1f);
		GetComponent<SpriteRenderer> ().sprite = Resources.Load<Sprite> ("BackGround02");
		Resources.UnloadUnusedAssets ();
		yield return new WaitForSeconds(1f);
		GetComponent<SpriteRenderer> ().sprite = Resources.Load<Sprite> ("BackGround03");
		Resources.UnloadUnusedAssets ();
	}

	/// <summary>
	/// Sets the first five entries of test to null, one second apart, then calls
	/// Resources.UnloadUnusedAssets once. test needs at least five elements, or the fifth step
	/// throws.
	/// </summary>
	IEnumerator testc(){
		yield return new WaitForSeconds(1f);
		test [0] = null;
		yield return new WaitForSeconds(1f);
		test [1] = null;
		yield return new WaitForSeconds(1f);
		test [2] = null;
		yield return new WaitForSeconds (1f);
		test [3] = null;
		yield return new WaitForSeconds (1f);
		test [4] = null;
		Resources.UnloadUnusedAssets ();
	}
}
