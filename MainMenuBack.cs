/*
 * Handles the back button by stepping the menu back by one level per click, according to
 * ViewMenu's current step. It also subscribes to EventManager.CalledByCS, so that event opens the
 * UI manager. Each click plays the back sound, then runs the branch for step 1, 2 or 3 against the
 * View object's ViewMenu and MenuControl components.
 */
using UnityEngine;
using System.Collections;

public class MainMenuBack : MonoBehaviour {

	GameObject viewMenu;

	void Awake(){
		EventManager.CalledByCS += subMenuOpen;
		viewMenu = GameObject.Find("/View");
	}

	/// <summary>
	/// stepnow is read once, so only one branch runs per click even if a called method changes
	/// ViewMenu.step.
	/// </summary>
	public IEnumerator OnMouseDown() {

		Game.PlayAudio (AudioName.BackButton);

		int indexnow = GameObject.Find ("/allMenuItem/group0/BC0").GetComponent<SubGroupManager>().index;
		int stepnow = viewMenu.GetComponent<ViewMenu> ().step;

		if (stepnow == 1 ) {

			// Input stays disabled for the whole wait and is restored only after the colliders are
			// reset at the end of this branch.
			ViewMenu.controlEnable = false;

			viewMenu.GetComponent<ViewMenu> ().closeMenuBtn ();
			StartCoroutine(GameObject.Find("/View").GetComponent<ViewMenu>().islandclosedown ());
			viewMenu.GetComponent<ViewMenu>().goUp();
			// The wait is 0.2 seconds when fastOpenRotate is 2 or more, otherwise 2 seconds.
			if(ViewMenu.fastOpenRotate >= 2)
			{
				yield return new WaitForSeconds(0.2f);

			}
			else
			{
				yield return new WaitForSeconds(2f);
			}
			EventManager.CSClick = true;
			GameObject.Find("WC").GetComponent<BoxCollider>().enabled=true;
			viewMenu.GetComponent<ViewMenu>().closeboxcollider();
			ViewMenu.controlEnable = true;
		}
		if (stepnow == 2 ) {
			viewMenu.GetComponent<ViewMenu> ().openMenuBtn ();
			viewMenu.GetComponent<ViewMenu> ().closesecondmenu ();
			viewMenu.GetComponent<ViewMenu>().goUp();
			viewMenu.GetComponent<MenuControl> ().goDown ();

			viewMenu.GetComponent<ViewMenu>().titleopen();

			GameObject.Find("/MainCamera/gamename").GetComponent<TextMesh>().text=string.Empty;

			EventManager.CSClick = false;

		}

		if (stepnow == 3) {
			viewMenu.GetComponent<ViewMenu> ().closeMenuBtn ();
			viewMenu.GetComponent<ViewMenu>().goUp();
			viewMenu.GetComponent<ViewMenu>().peopletomenu();
			viewMenu.GetComponent<ViewMenu>().offPlayerTitle();
			GameObject BC00 = GameObject.Find ("/allMenuItem/group1/BC0");
			GameObject BC01 = GameObject.Find ("/allMenuItem/group1/BC1");
			GameObject BC02 = GameObject.Find ("/allMenuItem/group1/BC2");
			GameObject BC03 = GameObject.Find ("/allMenuItem/group1/BC3");
			GameObject BC04 = GameObject.Find ("/allMenuItem/group1/BC4");
			GameObject BC05 = GameObject.Find ("/allMenuItem/group1/BC5");
		
			// The else-if chain hides only the first active child found, checked from BC0 to BC5;
			// gonext in MouseTouch activates these children.
			if (BC00.transform.GetChild (0).gameObject.activeSelf) {
				BC00.transform.GetChild (0).gameObject.SetActive (false);
			} else if (BC01.transform.GetChild (0).gameObject.activeSelf) {
				BC01.transform.GetChild (0).gameObject.SetActive (false);
			} else if (BC02.transform.GetChild (0).gameObject.activeSelf) {
				BC02.transform.GetChild (0).gameObject.SetActive (false);
			} else if (BC03.transform.GetChild (0).gameObject.activeSelf) {
				BC03.transform.GetChild (0).gameObject.SetActive (false);
			} else if (BC04.transform.GetChild (0).gameObject.activeSelf) {
				BC04.transform.GetChild (0).gameObject.SetActive (false);
			} else if (BC05.transform.GetChild (0).gameObject.activeSelf) {
				BC05.transform.GetChild (0).gameObject.SetActive (false);
			}
			EventManager.CSClick = false;
		}
	}

	void subMenuOpen(){
		UIManager.UI_MANAGER.Open();
	}

}
