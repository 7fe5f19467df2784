using UnityEngine;

/// <summary>
/// Spins its object about one chosen axis by speed degrees every frame, stopping after rotStop and
/// resuming after rotStart. Speed is not scaled by frame time, so the turn rate follows the frame
/// rate.
/// </summary>
public class rotAxis : MonoBehaviour {

	public enum rotSet
	{
		XAxis = 0,
		YAxis,
		ZAxis
	}
	
	public rotSet	axis;
	public float	speed = 1f;

	private bool state = true;

	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(state == false)
		{
			return;
		}

		switch(axis)
		{
		case rotSet.XAxis:
			gameObject.transform.Rotate(speed, 0, 0);
			break;
			
		case rotSet.YAxis:
			gameObject.transform.Rotate(0, speed, 0);
			break;
			
		case rotSet.ZAxis:
			gameObject.transform.Rotate(0, 0, speed);
			break;
		}
	}

	public void rotStop()
	{
		state = false;
	}
	public void rotStart()
	{
		state = true;
	}
}
