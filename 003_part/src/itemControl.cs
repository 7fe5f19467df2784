/*
 * Holds a title, description and target group for a first-level menu item; ready only logs the
 * description.
 */
using System;

[Serializable]
public class itemControl : UnityEngine.MonoBehaviour
{
	public string itemTitle;
	public string description;
	public UnityEngine.GameObject targetGroup;

	public itemControl()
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
		UnityEngine.Debug.Log(description);
	}

	public virtual void Main()
	{
	}
}
