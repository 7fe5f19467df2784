/*
 * Clicking this object calls inbtn on the viewmenu of /View, then plays the page-open sound.
 */
using System;

[Serializable]
public class islandon : UnityEngine.MonoBehaviour
{
	public islandon()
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
		((viewmenu)UnityEngine.GameObject.Find("/View").GetComponent(typeof(viewmenu))).inbtn();
		Game.PlayAudio(AudioName.PageOpen);
	}

	public virtual void Main()
	{
	}
}
