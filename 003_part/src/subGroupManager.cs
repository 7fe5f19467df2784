/*
 * Holds one sub-group's current item index and item count; menuControl wraps the index between 1
 * and totalNumber.
 */
using System;

[Serializable]
public class subGroupManager : UnityEngine.MonoBehaviour
{
	public int index;
	public int totalNumber;

	public subGroupManager()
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
