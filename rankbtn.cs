/*
 * Receives mouse presses on its object through an OnMouseDown handler with an empty body.
 */
using UnityEngine;

public class rankbtn : MonoBehaviour {

	void OnMouseDown(){

	}
}
