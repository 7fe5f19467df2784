using UnityEngine;

public class OIsetCtrl : MonoBehaviour {

	public Transform page;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Only page 1 shows the page object; any other value hides it.
	/// </summary>
	public void onsetpage(int i){
		if (i == 1) {
			page.gameObject.SetActive(true);
		} else {page.gameObject.SetActive(false);}
	}
}
