/*
 * Copies the parent object's GUIText text into this object's TextMesh once at Start, so the 3D
 * label shows its parent's text.
 */
using System;

[Serializable]
public class getboxtitle : UnityEngine.MonoBehaviour
{
	public getboxtitle()
	{
	}

	public virtual void Start()
	{
		((UnityEngine.TextMesh)gameObject.GetComponent(typeof(UnityEngine.TextMesh))).text = ((UnityEngine.GUIText)((UnityEngine.Component)gameObject.transform.parent).gameObject.GetComponent(typeof(UnityEngine.GUIText))).text;
	}

	public virtual void Update()
	{
	}

	public virtual void Main()
	{
	}
}
