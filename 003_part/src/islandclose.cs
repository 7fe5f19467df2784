/*
 * Handles a click on the close control by reading the step of the viewmenu on /View and unwinding
 * that menu level. Step 1 closes the menu and, after two seconds, sets EventManager.CSClick and
 * re-enables the WC collider. Step 2 returns to the previous level and clears the game name. Step
 * 3 hides the first active detail child among the four group1 sub-groups.
 */
using System;

[Serializable]
public class islandclose : UnityEngine.MonoBehaviour
{
	public islandclose()
	{
	}

	public virtual void Start()
	{
	}

	public virtual void Update()
	{
	}

	/// <summary>
	/// Runs as a coroutine, but only the step 1 branch waits. stepnow is read once before the
	/// checks, so at most one branch runs even if the calls change step.
	/// </summary>
	public virtual System.Collections.IEnumerator OnMouseDown()
	{
		 System.Int32 indexnow;
		 System.Int32 stepnow;
		Game.PlayAudio(AudioName.BtnClick);
		indexnow = ((subGroupManager)UnityEngine.GameObject.Find("/allMenuItem/group0/BC0").GetComponent(typeof(subGroupManager))).index;
		stepnow = ((viewmenu)UnityEngine.GameObject.Find("/View").GetComponent(typeof(viewmenu))).step;
		if (stepnow == 1)
		{
			((viewmenu)UnityEngine.GameObject.Find("/View").GetComponent(typeof(viewmenu))).closeMenuBtn();
			// islandclosedown runs as its own coroutine alongside the wait below, and this method
			// does not wait for it to finish.
			StartCoroutine(((viewmenu)UnityEngine.GameObject.Find("/View").GetComponent(typeof(viewmenu))).islandclosedown());
			((viewmenu)UnityEngine.GameObject.Find("/View").GetComponent(typeof(viewmenu))).goUp();
			// CSClick and the WC collider are switched back on only after this delay.
			yield return new UnityEngine.WaitForSeconds(2);
			EventManager.CSClick = true;
			((UnityEngine.Collider)UnityEngine.GameObject.Find("WC").GetComponent<UnityEngine.BoxCollider>()).enabled = true;
			((viewmenu)UnityEngine.GameObject.Find("/View").GetComponent(typeof(viewmenu))).closeboxcollider();
		}
		if (stepnow == 2)
		{
			((viewmenu)UnityEngine.GameObject.Find("/View").GetComponent(typeof(viewmenu))).openMenuBtn();
			((viewmenu)(viewmenu)UnityEngine.GameObject.Find("/View").GetComponent(typeof(viewmenu))).closesecondmenu();
			((viewmenu)(viewmenu)UnityEngine.GameObject.Find("/View").GetComponent(typeof(viewmenu))).goUp();
			((menuControl)(menuControl)UnityEngine.GameObject.Find("/View").GetComponent(typeof(menuControl))).goDown();
			((viewmenu)(viewmenu)UnityEngine.GameObject.Find("/View").GetComponent(typeof(viewmenu))).titleopen();
			((UnityEngine.TextMesh)(UnityEngine.TextMesh)UnityEngine.GameObject.Find("/MainCamera/gamename").GetComponent(typeof(UnityEngine.TextMesh))).text = string.Empty;
			EventManager.CSClick = false;
		}
		
		if (stepnow == 3)
		{
			((viewmenu)(viewmenu)UnityEngine.GameObject.Find("/View").GetComponent(typeof(viewmenu))).closeMenuBtn();
			((viewmenu)(viewmenu)UnityEngine.GameObject.Find("/View").GetComponent(typeof(viewmenu))).goUp();
			((viewmenu)(viewmenu)UnityEngine.GameObject.Find("/View").GetComponent(typeof(viewmenu))).peopletomenu();
			UnityEngine.GameObject gup0 = UnityEngine.GameObject.Find("/allMenuItem/group1/BC0");
			UnityEngine.GameObject gup1 = UnityEngine.GameObject.Find("/allMenuItem/group1/BC1");
			UnityEngine.GameObject gup2 = UnityEngine.GameObject.Find("/allMenuItem/group1/BC2");
			UnityEngine.GameObject gup3 = UnityEngine.GameObject.Find("/allMenuItem/group1/BC3");
			// Checks BC0 to BC3 in order and hides only the first one whose first child is active;
			// GetChild(0) needs each of them to have at least one child.
			if (((UnityEngine.Component)gup0.transform.GetChild(0)).gameObject.activeSelf == true)
			{
				((UnityEngine.Component)gup0.transform.GetChild(0)).gameObject.SetActive(false);
			}
			else
			{
				if (((UnityEngine.Component)gup1.transform.GetChild(0)).gameObject.activeSelf == true)
				{
					((UnityEngine.Component)gup1.transform.GetChild(0)).gameObject.SetActive(false);
				}
				else
				{
					if (((UnityEngine.Component)gup2.transform.GetChild(0)).gameObject.activeSelf == true)
					{
						((UnityEngine.Component)gup2.transform.GetChild(0)).gameObject.SetActive(false);
					}
					else
					{
						if (((UnityEngine.Component)gup3.transform.GetChild(0)).gameObject.activeSelf == true)
						{
							((UnityEngine.Component)gup3.transform.GetChild(0)).gameObject.SetActive(false);
						}
						
					}
					
				}
				
			}
			
			EventManager.CSClick = false;
		}
		
	}

	public virtual void Main()
	{
	}
}
