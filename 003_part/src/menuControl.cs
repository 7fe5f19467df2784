/*
 * Drives a two-level rotating menu. step picks /allMenuItem/groupN, that group's groupManager
 * supplies the visible sub-group, and the sub-group's subGroupManager index picks the item. goLeft
 * and goRight move the index with wrap-around and rotate the sub-group with iTween, whose
 * completion calls showItemTitle to fill dTxt0 and dTxt1. target and subTarget are cached fields,
 * so getItemTarget relies on them being refreshed first.
 */
using System;
using Boo.Lang.Runtime;

[Serializable]
public class menuControl : UnityEngine.MonoBehaviour
{
	/// <summary>
	/// Current level, kept between 0 and totalStep - 1 by goUp and goDown, so with totalStep 2 it
	/// is 0 or 1.
	/// </summary>
	public  int step;
	public  int totalStep;
	private  UnityEngine.GameObject target;
	private  UnityEngine.GameObject subTarget;
	private  UnityEngine.GameObject itemTarget;
	/// <summary>
	/// Counter that goRight and goLeft change instead of rotating while status is 1.
	/// </summary>
	public  int s;
	/// <summary>
	/// goLeft and goRight keep this at 1 only if it was already 1 and group0/BC0's index is 6;
	/// otherwise they reset it to 0.
	/// </summary>
	public  int status;
	public menuControl()
	{
		totalStep = 2;
	}

	public virtual void Start()
	{
		showItemTitle();
	}

	public virtual void Update()
	{
	}

	public virtual UnityEngine.GameObject getTarget()
	{
		// op_Addition joins the string and the int, so step 1 gives /allMenuItem/group1.
		return UnityEngine.GameObject.Find(RuntimeServices.op_Addition("/allMenuItem/group", step));
	}

	public virtual UnityEngine.GameObject getSubTarget()
	{
		return ((groupManager)target.GetComponent(typeof(groupManager))).subTarget;
	}

	public virtual UnityEngine.GameObject getItemTarget()
	{
		 System.Int32 pos;
		// Maps index to the suffix in reverse as pos = 8 - index: index 2 gives 6, index 6 gives
		// 2, and index 1 gives 7, which is reset to 1.
		pos = 7 - ((subGroupManager)subTarget.GetComponent(typeof(subGroupManager))).index + 1;
		if (pos > 6)
		{
			pos = 1;
		}
		
		// Builds a path such as /allMenuItem/group0/BC0/BC_06; Find returns null if no such object
		// exists.
		return UnityEngine.GameObject.Find(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("/allMenuItem/", target.name), "/"), subTarget.name), "/BC_0"), pos));
	}

	public virtual void goRight()
	{
		 System.Int32 num;
		Game.PlayAudio(AudioName.RightRow);
		if (((subGroupManager)UnityEngine.GameObject.Find("/allMenuItem/group0/BC0").GetComponent(typeof(subGroupManager))).index == 6 && status == 1)
		{
			status = 1;
		}
		else
		{
			status = 0;
		}
		
		num = status;
		switch (num)
		{
		case 0:
			((UnityEngine.Behaviour)((autoplayvideo)gameObject.GetComponent(typeof(autoplayvideo)))).enabled = false;
			((UnityEngine.Behaviour)((manualplayvideo)gameObject.GetComponent(typeof(manualplayvideo)))).enabled = false;
			target = getTarget();
			subTarget = getSubTarget();
			((subGroupManager)subTarget.GetComponent(typeof(subGroupManager))).index = ((subGroupManager)subTarget.GetComponent(typeof(subGroupManager))).index + 1;
			// Wraps forward: with totalNumber 6, index 6 becomes 7 and then 1.
			if (((subGroupManager)subTarget.GetComponent(typeof(subGroupManager))).index > ((subGroupManager)subTarget.GetComponent(typeof(subGroupManager))).totalNumber)
			{
				((subGroupManager)subTarget.GetComponent(typeof(subGroupManager))).index = 1;
			}
			
			leftRightTween(subTarget);
			break;
		case 1:
			((UnityEngine.Behaviour)((autoplayvideo)gameObject.GetComponent(typeof(autoplayvideo)))).enabled = false;
			((UnityEngine.Behaviour)((manualplayvideo)gameObject.GetComponent(typeof(manualplayvideo)))).enabled = false;
			s++;
			break;
		}
	}

	public virtual void leftRightTween( UnityEngine.GameObject target)
	{
		clear_dText();
		// The Y angle uses integer division, 360 / totalNumber * (index - 1) + 22. totalNumber 6
		// and index 3 give 60 * 2 + 22 = 142; a totalNumber of 0 throws.
		iTween.RotateTo(target, iTween.Hash("rotation", new UnityEngine.Vector3(270, 360 / ((subGroupManager)target.GetComponent(typeof(subGroupManager))).totalNumber * (((subGroupManager)target.GetComponent(typeof(subGroupManager))).index - 1) + 22, 0), "time", 0.5f, "oncomplete", "showItemTitle", "oncompletetarget", gameObject));
	}

	public virtual void showItemTitle()
	{
		target = getTarget();
		subTarget = getSubTarget();
		// A totalNumber of 0 skips the lookup and leaves the labels as they were; the item needs a
		// GUIText and at least three children.
		if (((subGroupManager)subTarget.GetComponent(typeof(subGroupManager))).totalNumber != 0)
		{
			itemTarget = getItemTarget();
			UnityEngine.Debug.Log(itemTarget);
			((UnityEngine.TextMesh)UnityEngine.GameObject.Find("/MainCamera/dTxt0").GetComponent(typeof(UnityEngine.TextMesh))).text = ((UnityEngine.GUIText)itemTarget.GetComponent(typeof(UnityEngine.GUIText))).text;
			((UnityEngine.TextMesh)UnityEngine.GameObject.Find("/MainCamera/dTxt1").GetComponent(typeof(UnityEngine.TextMesh))).text = ((UnityEngine.GUIText)((UnityEngine.Component)itemTarget.transform.GetChild(2)).gameObject.GetComponent(typeof(UnityEngine.GUIText))).text;
		}
		
	}

	public virtual void upDownTween( UnityEngine.GameObject menu)
	{
		clear_dText();
		// Moves the whole menu so that level step is in view: step 1 targets (0, -30, 15).
		iTween.MoveTo(menu, iTween.Hash("position", new UnityEngine.Vector3(0, -30 * step, 15), "time", 1, "oncomplete", "showItemTitle", "oncompletetarget", gameObject));
	}

	public virtual void clear_dText()
	{
		((UnityEngine.TextMesh)UnityEngine.GameObject.Find("/MainCamera/dTxt0").GetComponent(typeof(UnityEngine.TextMesh))).text = string.Empty;
		((UnityEngine.TextMesh)UnityEngine.GameObject.Find("/MainCamera/dTxt1").GetComponent(typeof(UnityEngine.TextMesh))).text = string.Empty;
	}

	public virtual void goLeft()
	{
		 System.Int32 num;
		Game.PlayAudio(AudioName.RightRow);
		if (((subGroupManager)UnityEngine.GameObject.Find("/allMenuItem/group0/BC0").GetComponent(typeof(subGroupManager))).index == 6 && status == 1)
		{
			status = 1;
		}
		else
		{
			status = 0;
		}
		
		num = status;
		switch (num)
		{
		case 0:
			((UnityEngine.Behaviour)((autoplayvideo)gameObject.GetComponent(typeof(autoplayvideo)))).enabled = false;
			((UnityEngine.Behaviour)((manualplayvideo)gameObject.GetComponent(typeof(manualplayvideo)))).enabled = false;
			target = getTarget();
			subTarget = getSubTarget();
			((subGroupManager)subTarget.GetComponent(typeof(subGroupManager))).index = ((subGroupManager)subTarget.GetComponent(typeof(subGroupManager))).index - 1;
			// Wraps backward: index 1 becomes 0 and then totalNumber.
			if (((subGroupManager)subTarget.GetComponent(typeof(subGroupManager))).index <= 0)
			{
				((subGroupManager)subTarget.GetComponent(typeof(subGroupManager))).index = ((subGroupManager)subTarget.GetComponent(typeof(subGroupManager))).totalNumber;
			}
			
			leftRightTween(subTarget);
			break;
		case 1:
			((UnityEngine.Behaviour)((autoplayvideo)gameObject.GetComponent(typeof(autoplayvideo)))).enabled = false;
			((UnityEngine.Behaviour)((manualplayvideo)gameObject.GetComponent(typeof(manualplayvideo)))).enabled = false;
			s--;
			break;
		}
	}

	public virtual void goUp()
	{
		if (step < totalStep - 1)
		{
			step++;
		}
		
	}

	public virtual void goDown()
	{
		if (step > 0)
		{
			step--;
		}
		
	}

	public virtual void setCoinNumber( System.Int32 i)
	{
		((UnityEngine.GUIText)UnityEngine.GameObject.Find("coinNumberText").GetComponent(typeof(UnityEngine.GUIText))).text = i.ToString();
	}
}
