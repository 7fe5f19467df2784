/*
 * Keeps one child of this object active at a time and records it in subTarget, which menuControl
 * reads through getSubTarget to find the visible sub-group.
 */
using System;

[Serializable]
public class groupManager : UnityEngine.MonoBehaviour
{
	public UnityEngine.GameObject subTarget;

	public groupManager()
	{
	}

	public virtual void Start()
	{
	}

	public virtual void Update()
	{
	}

	/// <summary>
	/// Resets gObj's index and Y rotation to 0, then deactivates every other child; subTarget stays
	/// null if gObj is not one of the children.
	/// </summary>
	public virtual void showSub( UnityEngine.GameObject gObj)
	{
		subTarget = null;
		((subGroupManager)gObj.GetComponent(typeof(subGroupManager))).index = 0;
		int i = 0;
		UnityEngine.Quaternion quaternion = gObj.transform.rotation;
		UnityEngine.Vector3 vector = quaternion.eulerAngles;
		float y;
		vector.y = y = i;
		UnityEngine.Vector3 vector2;
		quaternion.eulerAngles = vector2 = vector;
		UnityEngine.Quaternion quaternion2;
		gObj.transform.rotation = quaternion2 = quaternion;
		UnityEngine.Debug.Log(transform.childCount);
		for (; i < transform.childCount; i++)
		{
			if ((object)((UnityEngine.Component)transform.GetChild(i)).gameObject != (object)gObj)
			{
				((UnityEngine.Component)transform.GetChild(i)).gameObject.SetActive(false);
			}
			else
			{
				gObj.SetActive(true);
				subTarget = gObj;
			}
		}
	}

	public virtual void Main()
	{
	}
}
