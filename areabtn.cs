/*
 * A clickable component whose mouse-down handler does nothing.
 */
using UnityEngine;

public class areabtn : MonoBehaviour {

	void OnMouseDown(){
	}
}
