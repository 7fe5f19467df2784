/*
 * Measures frame rate over short windows and draws it as a label, while a repeating call recounts
 * the objects in the scene hierarchy. The component turns itself off at start unless
 * DevelopMenu.FPSShow is set.
 */
using System;
using UnityEngine;

public class FPSDisplay : MonoBehaviour
{
	public float updateInterval = 0.5f;
	private double lastInterval;
	private int frames;
	private float currFPS;
	private int objCount;
	public float ReCheckTime;
	[SerializeField]
	private GUIStyle guiStyle;
	private void Traverse(GameObject obj)
	{
		this.objCount++;
		foreach (Transform transform in obj.transform)
		{
			this.Traverse(transform.gameObject);
		}
	}
	private void CheckObjCount()
	{
		this.objCount = 0;
		// Each root object and, through Traverse, each of its descendants is counted once.
		UnityEngine.Object[] array = UnityEngine.Object.FindObjectsOfType(typeof(GameObject));
		UnityEngine.Object[] array2 = array;
		for (int i = 0; i < array2.Length; i++)
		{
			GameObject t = (GameObject)array2[i];
			if (t.transform.parent == null)
			{
				this.Traverse(t);
			}
		}
	}
	private void Start()
	{
		if (!DevelopMenu.FPSShow)
		{
			base.enabled = false;
		}
		// Real time is used, so the reading does not depend on Time.timeScale.
		this.lastInterval = (double)Time.realtimeSinceStartup;
		this.frames = 0;
		base.InvokeRepeating("CheckObjCount", 0f, this.ReCheckTime);
	}
	private void Update()
	{
		this.frames++;
		float realtimeSinceStartup = Time.realtimeSinceStartup;
		if ((double)realtimeSinceStartup > this.lastInterval + (double)this.updateInterval)
		{
			// Frames divided by elapsed real seconds, for example 30 frames over 0.5 s gives 60.
			this.currFPS = (float)((double)this.frames / ((double)realtimeSinceStartup - this.lastInterval));
			this.frames = 0;
			this.lastInterval = (double)realtimeSinceStartup;
		}
	}
	private void OnGUI()
	{
		GUI.Label(new Rect(0f, 0f, 500f, 400f), "FPS:" + this.currFPS.ToString("f2"), this.guiStyle);
	}
}
