/*
 * Deactivates its own GameObject when End_Of_Dead_Animation is called.
 */
using UnityEngine;

public class Boxing_Dead_Animation : MonoBehaviour {

	public void End_Of_Dead_Animation()
	{
		this.gameObject.SetActive (false);
	}	
}
