/*
 * At start, copies the parent's GUIText text into this object's TextMesh.
 */
using UnityEngine;

public class GetBoxTitle : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		gameObject.GetComponent<TextMesh>().text = gameObject.transform.parent.gameObject.GetComponent<GUIText>().text;
	}
}
