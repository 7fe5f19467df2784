using UnityEngine;

public class Boxing_Attack_Animation : MonoBehaviour {


	public GameObject animation_handler;


	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	/// <summary>
	/// Hides the whole attack object, which stays hidden until something reactivates it.
	/// </summary>
	public void End_Of_Attack()
	{
		this.gameObject.SetActive (false);
	}
}
