/*
 * menuControl disables this before each menu move; it defines no behaviour itself.
 */
using System;

[Serializable]
public class manualplayvideo : UnityEngine.MonoBehaviour
{
	public manualplayvideo()
	{
	}

	public virtual void Main()
	{
	}
}
