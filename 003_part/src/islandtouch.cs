/*
 * Clicking this object calls touchislandinsecondmenu on the viewmenu of /View, then plays the
 * page-open sound.
 */
using System;

[Serializable]
public class islandtouch : UnityEngine.MonoBehaviour
{
	public islandtouch()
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
		((viewmenu)UnityEngine.GameObject.Find("/View").GetComponent(typeof(viewmenu))).touchislandinsecondmenu();
		Game.PlayAudio(AudioName.PageOpen);
	}

	public virtual void Main()
	{
	}
}
