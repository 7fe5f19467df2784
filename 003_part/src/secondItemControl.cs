/*
 * Holds the title, description and target group for a second-level box, which mouseTouch reads;
 * ready only logs the description.
 */
using System;

[Serializable]
public class secondItemControl : UnityEngine.MonoBehaviour
{
	public string secondItemTitle;
	public string seocndDescription;
	public UnityEngine.GameObject targetGroup;

	public secondItemControl()
	{
	}

	public virtual void Start()
	{
	}

	public virtual void Update()
	{
	}

	public virtual void ready()
	{
		UnityEngine.Debug.Log(seocndDescription);
	}

	public virtual void Main()
	{
	}
}
