/*
 * Runs a staged 3D menu whose scene objects are all reached by absolute paths: step 0 shows the
 * turning island, step 1 picks one of six sections on BC0, step 2 moves through a second-level
 * list inside that section, and step 3 turns a ring under group1. Button handlers read step and
 * BC0's subGroupManager.index, start coroutines or iTween tweens, and call goDown to advance. Most
 * calls go through the viewmenu on "/View" rather than this. The static controlEnable is cleared
 * while a transition runs and set again at its end, and Update returns early while it is false.
 */
using UnityEngine;
using System.Collections;
using System;


[Serializable]
public class viewmenu : MonoBehaviour {
	/// <summary>
	/// Current menu stage, kept in 0..totalStep-1 by goDown and goUp; the handlers below branch on
	/// 0 (island), 1 (section ring), 2 (second-level list) and 3 (group1 ring).
	/// </summary>
	public int step;
	public int totalStep;
	/// <summary>
	/// Maps BC0's 1-based index, read at index-1, to the digit of the BC_0n object holding that
	/// section's secondmenu; with six sections it needs at least six entries, and each must be one
	/// digit because paths are built as "BC_0" plus the entry.
	/// </summary>
	public int[] indexchange;
    public GameObject[] playPeople4;
    public GameObject[] playPeople3;
    public GameObject[] playPeople1;
    public GameObject[] playRound;
    bool boo;
    public float mouse_Pos, mouse_New;
	[NonSerialized]
	public static bool controlEnable;
	/// <summary>
	/// Held false from Awake until this object's Start runs, so Update does nothing during scene
	/// setup.
	/// </summary>
	void Awake()
	{
		controlEnable = false;
	}
	void Start()
	{
		controlEnable= true;
	}
	/// <summary>
	/// Unity applies serialized Inspector values after construction, so a saved totalStep replaces
	/// this default of 4.
	/// </summary>
	public viewmenu ()
	{
		totalStep = 4;
	}
	
	// Update is called once per frame
	public void Update () {
		if(!controlEnable)
			return;
		int menunow = GameObject.Find("/allMenuItem/group0/BC0").GetComponent<subGroupManager>().index;
		int thisstep = GameObject.Find("/View").GetComponent<viewmenu>().step;
	}
	/// <summary>
	/// Coroutine: at step 1 it turns the section ring with menuControl.goRight, waits 0.1 s, then
	/// restarts boxcolliderset so that only the section now in front keeps its child 1 active. At
	/// step 3 it advances the group1 ring with gorightthird and plays the select sound. Other steps
	/// do nothing. As an iterator, it runs only when passed to StartCoroutine.
	/// </summary>
	public IEnumerator menuGoLeftBtn()
	{
		int indexnow =GameObject.Find("/allMenuItem/group0/BC0").GetComponent<subGroupManager>().index;
		int stepnow = GameObject.Find("/View").GetComponent<viewmenu>().step;
		if( stepnow == 1){
			GameObject.Find("/View").GetComponent<menuControl>().goRight();
			yield return new WaitForSeconds(0.1f);
			StartCoroutine(GameObject.Find("/View").GetComponent<viewmenu>().boxcolliderset() );
		}
		if( stepnow == 3 ){
			GameObject.Find("/View").GetComponent<viewmenu>().gorightthird();
			Game.PlayAudio( AudioName.select );
		}
		
		
	}
	/// <summary>
	/// Coroutine counterpart of menuGoLeftBtn: menuControl.goLeft at step 1 and goleftinthird at
	/// step 3, with the same 0.1 s wait and collider refresh.
	/// </summary>
	public IEnumerator menuGoRightBtn()
	{
		int indexnow =GameObject.Find("/allMenuItem/group0/BC0").GetComponent<subGroupManager>().index;
		int stepnow = GameObject.Find("/View").GetComponent<viewmenu>().step;
		if( stepnow == 1){
			GameObject.Find("/View").GetComponent<menuControl>().goLeft();
			yield return new WaitForSeconds(0.1f);
			StartCoroutine(GameObject.Find("/View").GetComponent<viewmenu>().boxcolliderset() );
		}
		if( stepnow == 3 ){
			
			GameObject.Find("/View").GetComponent<viewmenu>().goleftinthird();
			Game.PlayAudio( AudioName.select );
		}
		
	}
	/// <summary>
	/// Turns on both the renderer and the 2D collider of each side arrow, so the arrows are drawn
	/// and clickable; closeMenuBtn flips the same four switches off.
	/// </summary>
	public void openMenuBtn()
	{
		GameObject.Find("/MainCamera/rightSprite").GetComponent<SpriteRenderer>().enabled = true;
		GameObject.Find("/MainCamera/leftSprite").GetComponent<SpriteRenderer>().enabled = true;
		GameObject.Find("/MainCamera/rightSprite").GetComponent<BoxCollider2D>().enabled = true;
		GameObject.Find("/MainCamera/leftSprite").GetComponent<BoxCollider2D>().enabled = true;
	}
	public void closeMenuBtn()
	{
		GameObject.Find("/MainCamera/rightSprite").GetComponent<SpriteRenderer>().enabled = false;
		GameObject.Find("/MainCamera/leftSprite").GetComponent<SpriteRenderer>().enabled = false;
		GameObject.Find("/MainCamera/rightSprite").GetComponent<BoxCollider2D>().enabled = false;
		GameObject.Find("/MainCamera/leftSprite").GetComponent<BoxCollider2D>().enabled = false;
	}
	/// <summary>
	/// Advances one stage from the current step. stepnow is captured before any branch, so even
	/// though each branch calls goDown, the later ifs still compare the old value and only one
	/// branch runs; at step 1, for example, only the second block runs and step becomes 2.
	/// </summary>
	public void btndown()
	{
		
		int indexnow =GameObject.Find("/allMenuItem/group0/BC0").GetComponent<subGroupManager>().index;
		int stepnow = GameObject.Find("/View").GetComponent<viewmenu>().step;
		if( stepnow == 0 )
		{
			// StartCoroutine runs islandopen up to its first wait, which clears controlEnable, and
			// goDown then sets step to 1 while the island is still opening.
			StartCoroutine(GameObject.Find("/View").GetComponent<viewmenu>().islandopen());			
			GameObject.Find("/View").GetComponent<viewmenu>().goDown();
		}
		if( stepnow == 1)
		{
			StartCoroutine(GameObject.Find("/View").GetComponent<viewmenu>().opensecondmenu());
			GameObject.Find("/View").GetComponent<viewmenu>().goDown();	
			GameObject.Find("/View").GetComponent<menuControl>().goUp();
		}
		if( stepnow == 2)
		{
			// Step 2 to 3: step advances, the camera moves closer, and inthirdmenu shows the
			// group1 ring for the selected item.
			GameObject.Find("/View").GetComponent<viewmenu>().goDown();
			GameObject.Find("/View").GetComponent<viewmenu>().menutopeople();
			GameObject.Find("/View").GetComponent<viewmenu>().inthirdmenu();
		}
			
	}
	/// <summary>
	/// Same step-2 advance as btndown, but it also shows the side arrows again and does not call
	/// inthirdmenu.
	/// </summary>
	public void touchsecondmenu()
	{
		
		int indexnow =GameObject.Find("/allMenuItem/group0/BC0").GetComponent<subGroupManager>().index;
		int stepnow = GameObject.Find("/View").GetComponent<viewmenu>().step;
		if( stepnow == 2 )
		{
			openMenuBtn();
			GameObject.Find("/View").GetComponent<viewmenu>().goDown();
			GameObject.Find("/View").GetComponent<viewmenu>().menutopeople();
			
		}
	}
	public void inbtn()
	{
		
		int indexnow =GameObject.Find("/allMenuItem/group0/BC0").GetComponent<subGroupManager>().index;
		int stepnow = GameObject.Find("/View").GetComponent<viewmenu>().step;
		// Acts only in the frame the left mouse button goes down, and only at step 0, starting the
		// same island-opening sequence as btndown.
		if( Input.GetMouseButtonDown(0) && stepnow==0)
		{
			
			StartCoroutine(GameObject.Find("/View").GetComponent<viewmenu>().islandopen());			
			GameObject.Find("/View").GetComponent<viewmenu>().goDown();
		}
		
	}
	public void playopenisland()
	{
		// Speed is reset to 1 because playclosebigisland leaves the "start" state at -1.
		GameObject.Find("/WC").GetComponent<Animation>()["start"].speed = 1f;
		GameObject.Find("/WC").GetComponent<Animation>().Play("start");
		GameObject.Find("/allMenuItem/group0/BC0").GetComponent<Animation>().Play("start");
		
	}
	public void playclosebigisland()
	{
		GameObject.Find("/allMenuItem/group0/BC0").GetComponent<Animation>().Play("end");
		// Setting time to the clip length and speed to -1 plays "start" backwards from its end,
		// reversing the opening with the same clip.
		GameObject.Find("/WC").GetComponent<Animation>()["start"].time = GameObject.Find("/WC").GetComponent<Animation>()["start"].clip.length;
		GameObject.Find("/WC").GetComponent<Animation>()["start"].speed = -1f;
		GameObject.Find("/WC").GetComponent<Animation>().Play("start");
	}
	public void zoomin()
	{
        // Camera moves to (0, 0.213, -1.797) and pitches to about 12.75 degrees over 1.6 s;
        // peopletomenu returns to this same position.
        iTween.MoveTo(GameObject.Find("/MainCamera"),iTween.Hash("x",0, "y",0.213f, "z",-1.797f,"time",1.6f));
        iTween.RotateTo(GameObject.Find("/MainCamera"),iTween.Hash("x",12.7536f,"time",1.6f));
	}
	public void littleislandturn()
	{
	}
	public void bigislandturn()
	{
		// Both tweens wait 0.5 s and run for 1 s, so they end at 1.5 s, inside the 1.6 s wait that
		// follows in islandopen.
		iTween.RotateTo(GameObject.Find("/WC"),iTween.Hash("y",0,"time",1,"delay",0.5f));
		iTween.RotateTo(GameObject.Find("/allMenuItem/group0/BC0"),iTween.Hash("y",22,"time",1,"delay",0.5f));
	}
	public void zoomout()
	{
		// Back to the wider view at (0, 1.028, -1.563) with a pitch of about 32.4 degrees, over 2
		// s.
		iTween.MoveTo(GameObject.Find("/MainCamera"),iTween.Hash("x",0, "y",1.028f, "z",-1.563f,"time",2));
		iTween.RotateTo(GameObject.Find("/MainCamera"),iTween.Hash("x",32.40221f,"time",2));
	}
	public void titleopen()
	{
		GameObject.Find("/MainCamera/dTxt0").GetComponent<Renderer>().enabled = true;
		GameObject.Find("/MainCamera/dTxt1").GetComponent<Renderer>().enabled = true;
	}
	public void titleclose()
	{
		GameObject.Find("/MainCamera/dTxt0").GetComponent<Renderer>().enabled = false;
		GameObject.Find("/MainCamera/dTxt1").GetComponent<Renderer>().enabled = false;
	}
	public void coinopen()
	{
		GameObject.Find("/coinText").GetComponent("GUIText").GetComponent<GUIText>().enabled= true;
	}
	public void coinclose()
	{
		GameObject.Find("/coinText").GetComponent("GUIText").GetComponent<GUIText>().enabled= false;
	}
	/// <summary>
	/// Switches the menuControl on this GameObject, while most other calls reach menuControl
	/// through "/View"; the two are the same component only when this script sits on View.
	/// </summary>
	public void controlislandon()
	{
		this.gameObject.GetComponent<menuControl>().enabled = true;
	}
	public void controlislandclose()
	{
		this.gameObject.GetComponent<menuControl>().enabled = false;
	}
	public void backbtnon()
	{
		// Slides the back button to one of two fixed positions over 1 s; backbtnoff moves it to
		// the other.
		iTween.MoveTo(GameObject.Find("/MainCamera/backbtn"),iTween.Hash("x",0.2015f,"y",0.05356616f,"z",-1.495764f,"time",1));
	}
	public void backbtnoff()
	{
		iTween.MoveTo(GameObject.Find("/MainCamera/backbtn"),iTween.Hash("x",0.201f,"y",-0.07227117f,"z",-1.546803f,"time",1));
	}
	public void closemousetouch()
	{
		this.gameObject.GetComponent<mouseTouch>().enabled = false;
	}
	public void openmousetouch()
	{
		this.gameObject.GetComponent<mouseTouch>().enabled = true;
	}
	public void settheindex()
	{
		// Resets the selected section to 1 before closing, so the next opening starts from the
		// first section.
		GameObject.Find("/allMenuItem/group0/BC0").GetComponent<subGroupManager>().index = 1;
	}
	/// <summary>
	/// Coroutine that opens the chosen section's second-level list. The index picks one BC_0n
	/// (1→01, 2→06, 3→05, 4→04, 5→03, 6→02), activates its child 0, resets its selection to item 1,
	/// then keeps control off for 1 s. Any other index skips every branch and re-enables control at
	/// once.
	/// </summary>
	public IEnumerator opensecondmenu()
	{
		controlEnable = false;
			int menunow = GameObject.Find("/allMenuItem/group0/BC0").GetComponent<subGroupManager>().index;
		if( menunow == 1 )
			{
				GameObject.Find("/allMenuItem/group0/BC0/BC_01").transform.GetChild(0).gameObject.SetActive(true);
				GameObject.Find("/allMenuItem/group0/BC0/BC_01/secondmenu").GetComponent<subsecondmanager>().secondindex = 1;
				yield return (new WaitForSeconds(1));
			}
			else if( menunow == 2)
			{
				GameObject.Find("/allMenuItem/group0/BC0/BC_06").transform.GetChild(0).gameObject.SetActive(true);
				GameObject.Find("/allMenuItem/group0/BC0/BC_06/secondmenu").GetComponent<subsecondmanager>().secondindex = 1;
				yield return (new WaitForSeconds(1));
			}
			else if( menunow == 3)
			{
				GameObject.Find("/allMenuItem/group0/BC0/BC_05").transform.GetChild(0).gameObject.SetActive(true);
				GameObject.Find("/allMenuItem/group0/BC0/BC_05/secondmenu").GetComponent<subsecondmanager>().secondindex = 1;
				yield return (new WaitForSeconds(1));
			}else if( menunow == 4)
			{
				GameObject.Find("/allMenuItem/group0/BC0/BC_04").transform.GetChild(0).gameObject.SetActive(true);
				GameObject.Find("/allMenuItem/group0/BC0/BC_04/secondmenu").GetComponent<subsecondmanager>().secondindex = 1;
				yield return (new WaitForSeconds(1));
			}
			else if( menunow == 5)
			{
				GameObject.Find("/allMenuItem/group0/BC0/BC_03").transform.GetChild(0).gameObject.SetActive(true);
				GameObject.Find("/allMenuItem/group0/BC0/BC_03/secondmenu").GetComponent<subsecondmanager>().secondindex = 1;
				yield return (new WaitForSeconds(1));
			}else if( menunow == 6)
			{
				GameObject.Find("/allMenuItem/group0/BC0/BC_02").transform.GetChild(0).gameObject.SetActive(true);
				GameObject.Find("/allMenuItem/group0/BC0/BC_02/secondmenu").GetComponent<subsecondmanager>().secondindex = 1;
				yield return (new WaitForSeconds(1));
			}
        controlEnable = true;
	}
	/// <summary>
	/// Turns the selected item white again and hides child 0 of the section's BC_0n. The item is
	/// found through indexchange, but the hiding uses the hardcoded table, so each indexchange
	/// entry must hold the same digit as the table (entry for index 2 = 6) or the two steps act on
	/// different sections.
	/// </summary>
	public void closesecondmenu()
	{
		controlEnable = false;
		int nowindex = GameObject.Find("/allMenuItem/group0/BC0").GetComponent<subGroupManager>().index;
		// nowindex must lie in 1..indexchange.Length; an index of 0 reads entry -1 and throws.
		int theother = indexchange[nowindex -1];
		GameObject thissecond = GameObject.Find("/allMenuItem/group0/BC0/BC_0"+theother+"/secondmenu");
		Debug.Log(thissecond);
		// Items under secondmenu are named by their 1-based position, so the path ends in the
		// secondindex number, for example ".../secondmenu/3".
		GameObject.Find("/allMenuItem/group0/BC0/BC_0"+theother+"/secondmenu/"+thissecond.GetComponent<subsecondmanager>().secondindex).GetComponent<Renderer>().material.color = new Vector4(1f,1f,1f,1f);
		if( nowindex == 1)
		{
			GameObject.Find("/allMenuItem/group0/BC0/BC_01").transform.GetChild(0).gameObject.SetActive(false);
		}
		else if( nowindex == 2)
		{
			GameObject.Find("/allMenuItem/group0/BC0/BC_06").transform.GetChild(0).gameObject.SetActive(false);
		}
		else if( nowindex == 3)
		{
			GameObject.Find("/allMenuItem/group0/BC0/BC_05").transform.GetChild(0).gameObject.SetActive(false);
		}else if( nowindex == 4)
		{
			GameObject.Find("/allMenuItem/group0/BC0/BC_04").transform.GetChild(0).gameObject.SetActive(false);
		}else if( nowindex == 5)
		{
			GameObject.Find("/allMenuItem/group0/BC0/BC_03").transform.GetChild(0).gameObject.SetActive(false);
		}else if( nowindex == 6)
		{
			GameObject.Find("/allMenuItem/group0/BC0/BC_02").transform.GetChild(0).gameObject.SetActive(false);
		}
		controlEnable = true;
	}
	public void islandcontrol()
	{
	}
	/// <summary>
	/// Opening sequence of about 4.9 s: both rotAxis spins stop and the island turns to the front
	/// (1.6 s), the opening animation plays (1.3 s), the camera zooms in and the item title shows
	/// (2 s), then arrows, titles, coin text, menuControl and the back button appear. It ends by
	/// starting boxcolliderset, which clears controlEnable again for another 0.5 s.
	/// </summary>
	public IEnumerator islandopen()
	{
		controlEnable = false;
		GameObject.Find("/allMenuItem/group0/BC0").GetComponent<rotAxis>().rotStop();
		GameObject.Find("/WC").GetComponent<rotAxis>().rotStop();
		GameObject.Find("/View").GetComponent<viewmenu>().bigislandturn();
		yield return (new WaitForSeconds(1.6f));
		GameObject.Find("/View").GetComponent<viewmenu>().playopenisland();
		yield return (new WaitForSeconds(1.3f));
		GameObject.Find("/View").GetComponent<viewmenu>().zoomin();
		GameObject.Find("/View").GetComponent<menuControl>().showItemTitle();
		yield return (new WaitForSeconds(2f));
		openMenuBtn();
		GameObject.Find("/View").GetComponent<viewmenu>().titleopen();
		GameObject.Find("/View").GetComponent<viewmenu>().littleislandturn();
		GameObject.Find("/View").GetComponent<viewmenu>().coinopen();
		GameObject.Find("/View").GetComponent<viewmenu>().controlislandon();
		GameObject.Find("/View").GetComponent<viewmenu>().backbtnon();
        controlEnable = true;
		StartCoroutine(GameObject.Find("/View").GetComponent<viewmenu>().boxcolliderset() );		
	}
	
	/// <summary>
	/// Closing sequence: the section resets to 1, then after 1 s islandopen is undone in one frame.
	/// Titles go off, the animation reverses, the camera pulls back over 2 s, both spins restart,
	/// the coin text and back button go away, and menuControl is disabled with its text cleared.
	/// </summary>
	public IEnumerator islandclosedown()
	{
		controlEnable = false;
		GameObject.Find("/View").GetComponent<viewmenu>().settheindex();
		yield return (new WaitForSeconds(1));
		GameObject.Find("/View").GetComponent<viewmenu>().titleclose();
		GameObject.Find("/View").GetComponent<viewmenu>().playclosebigisland();
		GameObject.Find("/View").GetComponent<viewmenu>().zoomout();
		GameObject.Find("/allMenuItem/group0/BC0").GetComponent<rotAxis>().rotStart();
		GameObject.Find("/WC").GetComponent<rotAxis>().rotStart();
		GameObject.Find("/View").GetComponent<viewmenu>().coinclose();
		GameObject.Find("/View").GetComponent<viewmenu>().backbtnoff();
		GameObject.Find("/View").GetComponent<viewmenu>().controlislandclose();
		GameObject.Find("/View").GetComponent<menuControl>().clear_dText();
		controlEnable = true;
	}
	/// <summary>
	/// Clamps at totalStep-1: with 4 stages step stops at 3, and further calls leave it there.
	/// </summary>
	public void goDown()
	{
		if(  step < totalStep -1)
			step++;
	}
	public void goUp()
	{
	
		// Clamps at 0, so calling this at the first stage changes nothing.
		if( step > 0 )
			step--;
	}
	/// <summary>
	/// Moves the highlight to the next item. The current item turns white, secondindex rises and
	/// wraps past childCount back to 1 (with 4 items, 4 → 1), and the new item gets the highlight
	/// colour. Every branch applies the same colour, and an index outside 1..6 leaves the new item
	/// uncoloured.
	/// </summary>
	public void gorightinsecond()
	{
		controlEnable = false;
			int nowindex = GameObject.Find("/allMenuItem/group0/BC0").GetComponent<subGroupManager>().index;
		int theother = indexchange[nowindex -1];
		GameObject thissecond = GameObject.Find("/allMenuItem/group0/BC0/BC_0"+theother+"/secondmenu");
		Debug.Log(thissecond);
		GameObject.Find("/allMenuItem/group0/BC0/BC_0"+theother+"/secondmenu/"+thissecond.GetComponent<subsecondmanager>().secondindex).GetComponent<Renderer>().material.color = new Vector4(1f,1f,1f,1f);
		thissecond.GetComponent<subsecondmanager>().secondindex  = thissecond.GetComponent<subsecondmanager>().secondindex + 1;
		if( thissecond.GetComponent<subsecondmanager>().secondindex > thissecond.transform.childCount )
			thissecond.GetComponent<subsecondmanager>().secondindex = 1;
		int secindex = thissecond.GetComponent<subsecondmanager>().secondindex;
		GameObject tochangecolor = GameObject.Find("/allMenuItem/group0/BC0/BC_0"+theother+"/secondmenu/"+secindex);
		if( nowindex == 1)
		{
			tochangecolor.GetComponent<Renderer>().material.color = new Vector4(0.67f,0.49f,1f,1f);
		}
		else if( nowindex == 2)
		{
			tochangecolor.GetComponent<Renderer>().material.color = new Vector4(0.67f,0.49f,1f,1f);
		}
		else if( nowindex == 3)
		{
			tochangecolor.GetComponent<Renderer>().material.color = new Vector4(0.67f,0.49f,1f,1f);
		}else if( nowindex == 4)
		{
			tochangecolor.GetComponent<Renderer>().material.color = new Vector4(0.67f,0.49f,1f,1f);
		}else if( nowindex == 5)
		{
			tochangecolor.GetComponent<Renderer>().material.color = new Vector4(0.67f,0.49f,1f,1f);
		}else if( nowindex == 6)
		{
			tochangecolor.GetComponent<Renderer>().material.color = new Vector4(0.67f,0.49f,1f,1f);
		}
		controlEnable = true;
	}
	/// <summary>
	/// Mirror of gorightinsecond, except that the item left behind turns grey (0.51) instead of
	/// white, and the index wraps from 0 up to childCount (with 4 items, 1 → 4).
	/// </summary>
	public void goleftinsecond()
	{
		controlEnable = false;
			int nowindex = GameObject.Find("/allMenuItem/group0/BC0").GetComponent<subGroupManager>().index;
		int theother = indexchange[nowindex -1];
		GameObject thissecond = GameObject.Find("/allMenuItem/group0/BC0/BC_0"+theother+"/secondmenu");
		Debug.Log(thissecond);
		GameObject.Find("/allMenuItem/group0/BC0/BC_0"+theother+"/secondmenu/"+thissecond.GetComponent<subsecondmanager>().secondindex).GetComponent<Renderer>().material.color = new Vector4(0.51f,0.51f,0.51f,1f);
		thissecond.GetComponent<subsecondmanager>().secondindex  = thissecond.GetComponent<subsecondmanager>().secondindex - 1;
		if( thissecond.GetComponent<subsecondmanager>().secondindex <= 0 )
			thissecond.GetComponent<subsecondmanager>().secondindex = thissecond.transform.childCount;
		int secindex = thissecond.GetComponent<subsecondmanager>().secondindex;
		GameObject tochangecolor = GameObject.Find("/allMenuItem/group0/BC0/BC_0"+theother+"/secondmenu/"+secindex);
		if( nowindex == 1)
		{
			tochangecolor.GetComponent<Renderer>().material.color = new Vector4(0.67f,0.49f,1f,1f);
		}
		else if( nowindex == 2)
		{
			tochangecolor.GetComponent<Renderer>().material.color = new Vector4(0.67f,0.49f,1f,1f);
		}
		else if( nowindex == 3)
		{
			tochangecolor.GetComponent<Renderer>().material.color = new Vector4(0.67f,0.49f,1f,1f);
		}else if( nowindex == 4)
		{
			tochangecolor.GetComponent<Renderer>().material.color = new Vector4(0.67f,0.49f,1f,1f);
		}else if( nowindex == 5)
		{
			tochangecolor.GetComponent<Renderer>().material.color = new Vector4(0.67f,0.49f,1f,1f);
		}else if( nowindex == 6)
		{
			tochangecolor.GetComponent<Renderer>().material.color = new Vector4(0.67f,0.49f,1f,1f);
		}
		controlEnable = true;
	}
	/// <summary>
	/// iTween.MoveTo only starts the 1.6 s tween and returns, so controlEnable is already true
	/// again while the camera is still moving.
	/// </summary>
	public void menutopeople()
	{
		controlEnable = false;
		iTween.MoveTo(GameObject.Find("/MainCamera"),iTween.Hash("x",0, "y",0.11f, "z",-0.98f,"time",1.6f ));
		controlEnable = true;
		
	}
	public void peopletomenu()
	{
		controlEnable = false;
			iTween.MoveTo(GameObject.Find("/MainCamera"),iTween.Hash("x",0, "y",0.213f, "z",-1.797f,"time",1.6f ));
		controlEnable = true;
	}
	/// <summary>
	/// Follows the selected item's secondItemControl.targetGroup to the group under group1 with the
	/// same name and activates that group's child 0. outthirdmenu deactivates it through the same
	/// lookup, so the selection must not change between the two calls.
	/// </summary>
	public void inthirdmenu()
	{
		controlEnable = false;
			int nowindex = GameObject.Find("/allMenuItem/group0/BC0").GetComponent<subGroupManager>().index;
		int theother = indexchange[nowindex -1];
		GameObject thissecond = GameObject.Find("/allMenuItem/group0/BC0/BC_0"+theother+"/secondmenu");
		int secindex = thissecond.GetComponent<subsecondmanager>().secondindex;
		GameObject tochangecolor = GameObject.Find("/allMenuItem/group0/BC0/BC_0"+theother+"/secondmenu/"+secindex);
		
		string isislandname = tochangecolor.GetComponent<secondItemControl>().targetGroup.transform.name;
		Debug.Log(isislandname);
		
		GameObject.Find("/allMenuItem/group1/"+isislandname).transform.GetChild(0).gameObject.SetActive(true);
		controlEnable = true;
	}
	public void outthirdmenu()
	{
		controlEnable = false;
			int nowindex = GameObject.Find("/allMenuItem/group0/BC0").GetComponent<subGroupManager>().index;
		int theother = indexchange[nowindex -1];
		GameObject thissecond = GameObject.Find("/allMenuItem/group0/BC0/BC_0"+theother+"/secondmenu");
		int secindex = thissecond.GetComponent<subsecondmanager>().secondindex;
		GameObject tochangecolor = GameObject.Find("/allMenuItem/group0/BC0/BC_0"+theother+"/secondmenu/"+secindex);
		string isislandname = tochangecolor.GetComponent<secondItemControl>().targetGroup.transform.name;
		Debug.Log(isislandname);
		GameObject.Find("/allMenuItem/group1/"+isislandname).transform.GetChild(0).gameObject.SetActive(false);
        controlEnable = true;
    }
	/// <summary>
	/// Turns the target to face its current item: y = (360 / totalNumber) * (index - 1) using
	/// integer division. With totalNumber 6 and index 3 that gives 60 * 2 = 120 degrees, while 7
	/// items give steps of 51. totalNumber must not be zero.
	/// </summary>
	public void leftRightTween(GameObject target)
	{
		Debug.Log(target);
		iTween.RotateTo(target,iTween.Hash("rotation", new Vector3(0,(360/target.GetComponent<subGroupManager>().totalNumber)*(target.GetComponent<subGroupManager>().index-1),0),"time",1));
		
	}
	/// <summary>
	/// Turns off child 1 of all six sections, then after 0.5 s turns on only the one for the
	/// current index, using the same table as opensecondmenu. The index is read before the wait, so
	/// a turn during that half second does not change which one is enabled, and an index outside
	/// 1..6 leaves all six off.
	/// </summary>
	public IEnumerator boxcolliderset()
	{
        controlEnable = false;
		GameObject.Find("/allMenuItem/group0/BC0/BC_01").transform.GetChild(1).gameObject.SetActive(false);
		GameObject.Find("/allMenuItem/group0/BC0/BC_02").transform.GetChild(1).gameObject.SetActive(false);
		GameObject.Find("/allMenuItem/group0/BC0/BC_03").transform.GetChild(1).gameObject.SetActive(false);
		GameObject.Find("/allMenuItem/group0/BC0/BC_04").transform.GetChild(1).gameObject.SetActive(false);
		GameObject.Find("/allMenuItem/group0/BC0/BC_05").transform.GetChild(1).gameObject.SetActive(false);
		GameObject.Find("/allMenuItem/group0/BC0/BC_06").transform.GetChild(1).gameObject.SetActive(false);
		int whichone = GameObject.Find("/allMenuItem/group0/BC0").GetComponent<subGroupManager>().index;
		if( whichone == 1 )
		{
			yield return new WaitForSeconds(0.5f);
			GameObject.Find("/allMenuItem/group0/BC0/BC_01").transform.GetChild(1).gameObject.SetActive(true);
		}
		else if( whichone == 6 )
		{
			yield return new WaitForSeconds(0.5f);
			GameObject.Find("/allMenuItem/group0/BC0/BC_02").transform.GetChild(1).gameObject.SetActive(true);
		}
		else if( whichone == 5 )
		{
			yield return new WaitForSeconds(0.5f);
			GameObject.Find("/allMenuItem/group0/BC0/BC_03").transform.GetChild(1).gameObject.SetActive(true);
		}
		else if( whichone == 4 )
		{
			yield return new WaitForSeconds(0.5f);
			GameObject.Find("/allMenuItem/group0/BC0/BC_04").transform.GetChild(1).gameObject.SetActive(true);
		}
		else if( whichone == 3 )
		{
			yield return new WaitForSeconds(0.5f);
			GameObject.Find("/allMenuItem/group0/BC0/BC_05").transform.GetChild(1).gameObject.SetActive(true);
		}
		else if( whichone == 2 )
		{
			yield return new WaitForSeconds(0.5f);
			GameObject.Find("/allMenuItem/group0/BC0/BC_06").transform.GetChild(1).gameObject.SetActive(true);
		}
        controlEnable = true;
    }
	/// <summary>
	/// Steps the group1 ring back one item, wrapping from 1 to totalNumber, then enables only that
	/// item's collider and tweens the ring. The index changes on the group found by name, but
	/// leftRightTween reads targetGroup's own subGroupManager, so both must be the same object for
	/// the rotation to follow.
	/// </summary>
	public void goleftinthird()
	{
		controlEnable = false;
			int nowindex = GameObject.Find("/allMenuItem/group0/BC0").GetComponent<subGroupManager>().index;
		int theother = indexchange[nowindex -1];
		GameObject thissecond = GameObject.Find("/allMenuItem/group0/BC0/BC_0"+theother+"/secondmenu");
		int secindex = thissecond.GetComponent<subsecondmanager>().secondindex;
		GameObject tochangecolor = GameObject.Find("/allMenuItem/group0/BC0/BC_0"+theother+"/secondmenu/"+secindex);
		string isislandname = tochangecolor.GetComponent<secondItemControl>().targetGroup.transform.name;
		GameObject usedtochange = tochangecolor.GetComponent<secondItemControl>().targetGroup;
		Debug.Log("NOW"+isislandname);
		GameObject group = GameObject.Find("/allMenuItem/group1/"+isislandname);
		group.GetComponent<subGroupManager>().index--;
		if( group.GetComponent<subGroupManager>().index <= 0)
			group.GetComponent<subGroupManager>().index = group.GetComponent<subGroupManager>().totalNumber;
		closePlayerCollider();
		leftRightTween(usedtochange);
		controlEnable = true;
	}
	/// <summary>
	/// Forward counterpart of goleftinthird: the index rises and wraps past totalNumber to 1 (with
	/// 5 items, 5 → 1).
	/// </summary>
	public void gorightthird()
	{
		controlEnable = false;
			int nowindex = GameObject.Find("/allMenuItem/group0/BC0").GetComponent<subGroupManager>().index;
		int theother = indexchange[nowindex -1];
		GameObject thissecond = GameObject.Find("/allMenuItem/group0/BC0/BC_0"+theother+"/secondmenu");
		int secindex = thissecond.GetComponent<subsecondmanager>().secondindex;
		GameObject tochangecolor = GameObject.Find("/allMenuItem/group0/BC0/BC_0"+theother+"/secondmenu/"+secindex);
		string isislandname = tochangecolor.GetComponent<secondItemControl>().targetGroup.transform.name;
		GameObject usedtochange = tochangecolor.GetComponent<secondItemControl>().targetGroup;
		Debug.Log(isislandname);
		GameObject group = GameObject.Find("/allMenuItem/group1/"+isislandname);
		group.GetComponent<subGroupManager>().index++;
		if( group.GetComponent<subGroupManager>().index > group.GetComponent<subGroupManager>().totalNumber)
			group.GetComponent<subGroupManager>().index = 1;
		closePlayerCollider();
		leftRightTween(usedtochange);
		controlEnable = true;
	}
	/// <summary>
	/// Child i of the group's first child is paired with index i+1, so index 2 enables the
	/// BoxCollider on child 1 and disables it on every other child; each child must carry a
	/// BoxCollider.
	/// </summary>
	public void closePlayerCollider()
	{
        controlEnable = false;
			int nowindex = GameObject.Find("/allMenuItem/group0/BC0").GetComponent<subGroupManager>().index;
		int theother = indexchange[nowindex -1];
		GameObject thissecond = GameObject.Find("/allMenuItem/group0/BC0/BC_0"+theother+"/secondmenu");
		int secindex = thissecond.GetComponent<subsecondmanager>().secondindex;
		GameObject tochangecolor = GameObject.Find("/allMenuItem/group0/BC0/BC_0"+theother+"/secondmenu/"+secindex);
		string isislandname = tochangecolor.GetComponent<secondItemControl>().targetGroup.transform.name;
		GameObject usedtochange = tochangecolor.GetComponent<secondItemControl>().targetGroup;
		Debug.Log(isislandname);
		GameObject group = GameObject.Find("/allMenuItem/group1/"+isislandname);

		int playingone = group.GetComponent<subGroupManager>().index;	
		GameObject tomove = group.transform.GetChild(0).gameObject;
		for(int i=0;i<tomove.transform.childCount;i++)
		{
			if( playingone == i+1 )
				tomove.transform.GetChild(i).gameObject.GetComponent<BoxCollider>().enabled = true;
			else
				tomove.transform.GetChild(i).gameObject.GetComponent<BoxCollider>().enabled = false;
			
		}
			
		controlEnable = true;
	}
	GameObject _selectbox;
	/// <summary>
	/// Assigning a different object only stores it; assigning the object already stored calls
	/// gonext on its mouseTouch, so selecting the same box twice triggers gonext.
	/// </summary>
	public GameObject selectbox
	{
		get
		{	
			return _selectbox;
		}	
		set
		{
			if(value!=_selectbox)
			{
				_selectbox = value;
			}
			else
			{
				(_selectbox.GetComponent("mouseTouch") as mouseTouch).gonext();
			}
		}
	}
	/// <summary>
	/// Hides the side arrows in every case, and only at step 1 goes on into the second-level list,
	/// advancing step and hiding the titles.
	/// </summary>
	public void touchislandinsecondmenu()
	{
		controlEnable = false;
			int menunow = GameObject.Find("/allMenuItem/group0/BC0").GetComponent<subGroupManager>().index;
 		int thisstep = GameObject.Find("/View").GetComponent<viewmenu>().step;
		closeMenuBtn();
		if( thisstep ==1 )
		{
			StartCoroutine(GameObject.Find("/View").GetComponent<viewmenu>().opensecondmenu());			
			GameObject.Find("/View").GetComponent<viewmenu>().goDown();	
			GameObject.Find("/View").GetComponent<menuControl>().goUp();
			GameObject.Find("/View").GetComponent<viewmenu>().titleclose();
		}
		controlEnable = true;
	}
	/// <summary>
	/// Unlike boxcolliderset, turns child 1 of all six sections on at once with no delay;
	/// closeboxcollider turns all six off.
	/// </summary>
	public void openboxcollider()
	{
        controlEnable = false;
			GameObject.Find("/allMenuItem/group0/BC0/BC_01").transform.GetChild(1).gameObject.SetActive(true);
		GameObject.Find("/allMenuItem/group0/BC0/BC_02").transform.GetChild(1).gameObject.SetActive(true);
		GameObject.Find("/allMenuItem/group0/BC0/BC_03").transform.GetChild(1).gameObject.SetActive(true);
		GameObject.Find("/allMenuItem/group0/BC0/BC_04").transform.GetChild(1).gameObject.SetActive(true);
		GameObject.Find("/allMenuItem/group0/BC0/BC_05").transform.GetChild(1).gameObject.SetActive(true);
		GameObject.Find("/allMenuItem/group0/BC0/BC_06").transform.GetChild(1).gameObject.SetActive(true);
        controlEnable = true;
    }
	public void closeboxcollider()
	{
        controlEnable = false;
			GameObject.Find("/allMenuItem/group0/BC0/BC_01").transform.GetChild(1).gameObject.SetActive(false);
		GameObject.Find("/allMenuItem/group0/BC0/BC_02").transform.GetChild(1).gameObject.SetActive(false);
		GameObject.Find("/allMenuItem/group0/BC0/BC_03").transform.GetChild(1).gameObject.SetActive(false);
		GameObject.Find("/allMenuItem/group0/BC0/BC_04").transform.GetChild(1).gameObject.SetActive(false);
		GameObject.Find("/allMenuItem/group0/BC0/BC_05").transform.GetChild(1).gameObject.SetActive(false);
		GameObject.Find("/allMenuItem/group0/BC0/BC_06").transform.GetChild(1).gameObject.SetActive(false);
        controlEnable = true;
    }
	public void Main()
	{
	}
}
