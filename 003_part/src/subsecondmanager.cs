/*
 * Holds a second-level index and item count; it has no behaviour of its own.
 */
using System;

[Serializable]
public class subsecondmanager : UnityEngine.MonoBehaviour
{
	public int secondindex;
	public int secondtotalNumber;

	public subsecondmanager()
	{
	}

	public virtual void Start()
	{
	}

	public virtual void Update()
	{
	}

	public virtual void Main()
	{
	}
}
