using UnityEngine;

/// <summary>
/// Holds display text for a menu item. ready only logs the description.
/// </summary>
public class ItemControl : MonoBehaviour {
	
	public string itemTitle;
	public string description;
	public GameObject targetGroup;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void ready(){
		Debug.Log(description);
	}
}
