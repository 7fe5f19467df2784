using UnityEngine;

public class Rotate : MonoBehaviour {

	private Vector3 angle;
	
	void Start ()
	{
		angle = this.transform.eulerAngles;
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Adds 100 degrees per second around Y, so speed ignores frame rate.
		angle.y += Time.deltaTime * 100f;
		transform.eulerAngles = angle;
	}
}
