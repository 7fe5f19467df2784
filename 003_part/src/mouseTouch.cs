/*
 * Selects a second-level box on click. It copies the box's title and text to the gamename labels,
 * sets the previously selected box back to grey, highlights this one and records it as selectbox
 * on the viewmenu of View. gonext then activates the first child of the matching group1 sub-group.
 */
using System;
using Boo.Lang.Runtime;

[Serializable]
public class mouseTouch : UnityEngine.MonoBehaviour
{
	public mouseTouch()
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
		((UnityEngine.TextMesh)UnityEngine.GameObject.Find("/MainCamera/gamename1").GetComponent(typeof(UnityEngine.TextMesh))).text = ((secondItemControl)gameObject.GetComponent(typeof(secondItemControl))).secondItemTitle.Replace("\n", string.Empty);
		((UnityEngine.TextMesh)UnityEngine.GameObject.Find("/MainCamera/gamename").GetComponent(typeof(UnityEngine.TextMesh))).text = ((UnityEngine.GUIText)gameObject.GetComponent(typeof(UnityEngine.GUIText))).text;
		viewmenu databox = (viewmenu)UnityEngine.GameObject.Find("View").GetComponent(typeof(viewmenu));
		// Skips the grey reset when nothing is selected yet or when the same box is clicked again,
		// so a second click keeps the highlight.
		if ((UnityEngine.Object)databox.selectbox != (UnityEngine.Object)gameObject && (UnityEngine.Object)databox.selectbox != (UnityEngine.Object)null)
		{
			databox.selectbox.GetComponent<UnityEngine.Renderer>().material.color = new UnityEngine.Vector4(0.51f, 0.51f, 0.51f, 1);
		}
		
		databox.selectbox = gameObject;
		gameObject.GetComponent<UnityEngine.Renderer>().material.color = new UnityEngine.Vector4(0.67f, 0.49f, 1, 1);
		Game.PlayAudio(AudioName.PageOpen);
	}

	public virtual void gonext()
	{
		((viewmenu)UnityEngine.GameObject.Find("/View").GetComponent(typeof(viewmenu))).touchsecondmenu();
		// The target group's name picks the object of that name under /allMenuItem/group1, and
		// that object's first child is activated.
		string x = ((UnityEngine.Object)((secondItemControl)gameObject.GetComponent(typeof(secondItemControl))).targetGroup.transform).name;
		((UnityEngine.Component)UnityEngine.GameObject.Find(RuntimeServices.op_Addition("/allMenuItem/group1/", x)).transform.GetChild(0)).gameObject.active = true;
		UnityEngine.Debug.Log(RuntimeServices.op_Addition("aaa", UnityEngine.GameObject.Find(RuntimeServices.op_Addition("/allMenuItem/group1/", x)).transform.GetChild(0)));
	}

	public virtual void Main()
	{
	}
}
