using UnityEngine;
using UnityEngine.UI;

public class SetNativeSize : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Runs once at Start, so later sprite changes keep this size.
		GetComponent<Image>().SetNativeSize();	
	}
	

}
