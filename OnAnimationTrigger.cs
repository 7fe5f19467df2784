/*
 * Destroys its object when an animation reports "complete", after unloading unused assets; other
 * commands are ignored.
 */
using System;
using UnityEngine;

public class OnAnimationTrigger : MonoBehaviour
{
	public void OnTrigger(string cmd)
	{
		if (cmd != null)
		{
			if (!(cmd == "complete"))
			{
				return;
			}
			Resources.UnloadUnusedAssets();
			UnityEngine.Object.Destroy(base.gameObject);
		}
	}
}
