/*
 * Receives mouse-down events, but none of its methods takes any action.
 */
using System;

[Serializable]
public class closeautoad : UnityEngine.MonoBehaviour
{
	public closeautoad()
	{
	}

	public virtual void Start()
	{
	}

	public virtual void Update()
	{
	}

	public virtual void OnMouseDown()
	{
	}

	public virtual void Main()
	{
	}
}
