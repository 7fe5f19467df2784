/*
 * Makes the main-menu island clickable: a click leaves the menu, and the static collider reference
 * lets other code turn clicks back on later.
 */
using UnityEngine;

public class MainMenuEnter : MonoBehaviour
{
	public static BoxCollider islandCollider;
	private void Awake()
	{
		MainMenuEnter.islandCollider = base.GetComponent<BoxCollider>();
	}
	public static void ColliderOpen()
	{
		if (MainMenuEnter.islandCollider != null)
		{
			MainMenuEnter.islandCollider.enabled = true;
		}
	}
	public static void ColliderClose()
	{
		if (MainMenuEnter.islandCollider != null)
		{
			MainMenuEnter.islandCollider.enabled = false;
		}
	}
	public void OnMouseDown()
	{
		if (AdvertisingSystem.isPlayAdvertising || UIManager.UI_MANAGER.SETTING.isOpen || Game.isopensetting > 0)
		{
			return;
		}
		// Turning off its own collider blocks repeat clicks until ColliderOpen is called.
		base.GetComponent<BoxCollider>().enabled = false;
		UIManager.UI_MANAGER.Close();
		GameObject.Find("/View").GetComponent<ViewMenu>().inbtn();
		Game.PlayAudio(AudioName.initenter);
	}
}
