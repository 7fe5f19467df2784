/*
 * Drives a 3D dart-game menu as a depth counter, `step`, which runs from 0 (island closed) through
 * the top item ring, the second menu and the player-count ring. Button and touch handlers branch
 * on `step`, start transition coroutines and then call goDown or goUp. The screens share one chain
 * of lookups: BC0's SubGroupManager.index goes through `indexchange` to a BC_0N object. That
 * object's SubSecondManager.secondindex picks a second-menu item. The item's
 * SecondItemControl.targetGroup names a group under /allMenuItem/group1, whose own index picks the
 * player count. The static `controlEnable` is cleared while a transition runs and set again
 * afterwards, and `fastOpenRotate` >= 2 shortens every tween and wait. Confirming a selection sets
 * up the static Game/GamePK configuration and loads a game scene.
 */
using UnityEngine;
using System.Collections;
using System;
using I2.Loc;
using UnityEngine.UI;

/// <summary>
/// MonoBehaviour that finds nearly every scene object by absolute path through GameObject.Find, so
/// the hierarchy names used here (/MainCamera, /WC, /View, /allMenuItem/group0/BC0 and group1) must
/// exist when each method runs.
/// </summary>
public class ViewMenu : MonoBehaviour
{
	/// <summary>
	/// Static, so one flag is shared by every ViewMenu instance. Awake clears it, Start sets it,
	/// and each transition method clears it on entry and sets it again when it finishes.
	/// </summary>
	public static bool controlEnable = false;
	/// <summary>
	/// goDown caps `step` at totalStep - 1, so with 4 the depth stays in 0..3.
	/// </summary>
	public int totalStep = 4;
	/// <summary>
	/// Current menu depth. menuGoRightBtn, menuGoLeftBtn, btndown, inbtn, touchsecondmenu and
	/// touchislandinsecondmenu each act only for particular values of it.
	/// </summary>
	public int step;
	//計數step
	public int[] indexchange;
	public GameObject[] playPeople4;
	public GameObject[] playPeople3;
	public GameObject[] playPeople1;
	public GameObject[] playRound;
	private GameObject _selectbox;

	/// <summary>
	/// Two-tap selection. Assigning a different object only stores it. Assigning the stored object
	/// a second time acts as a confirm and launches whatever the current title names.
	/// </summary>
	public GameObject selectbox {
		get {
			return _selectbox;
		}
		set {
			if (value != _selectbox)
				_selectbox = value;
			else {
				// The camera's gamename1 TextMesh holds the visible game title, and the branches
				// below compare it as an exact, case-sensitive string.
				string t = GameObject.Find ("/MainCamera/gamename1").GetComponent<TextMesh> ().text;


				Debug.Log ("gamename:" + t);
				// "SUPER V" runs the fixed SUPER V setup, "Open Competition" loads the OpenGame
				// scene directly, and the third literal runs startTicTacToeGame. Any other title
				// hands the confirm to the stored box's MouseTouch.gonext.
				if (t == "SUPER V") {
					startSuperVgames ();
				} else if (t == "Open Competition") {
					Game.LoadLevel (SceneMenu.OpenGame);
				} else if (t == "打井賽") {
					startTicTacToeGame ();

				} else {
					Debug.Log ("gonext!!");
					_selectbox.GetComponent<MouseTouch> ().gonext ();
				}
			}
		}
	}

	private bool boo;
	public float mouse_Pos;
	public float mouse_New;
	public static int fastOpenRotate;
	public Transform coinText;

	/// <summary>
	/// Hides the coin Text and its first child before any frame is drawn. Start then deactivates
	/// the whole coinText object.
	/// </summary>
	void Awake ()
	{
	
		controlEnable = false;
		coinText.GetComponent<Text> ().enabled = false;

		coinText.GetChild (0).gameObject.SetActive (false);
	}
	// Use this for initialization
	void Start ()
	{
		// Input is allowed only from Start onward, because Awake cleared the flag first.
		controlEnable = true;

		coinText.gameObject.SetActive (false);
	}
	
	void Update ()
	{
		// Rewrites the coin label from Money every frame, even while the label is hidden, so it is
		// current whenever it is shown again.
		SetCoinText ();
	}
	
	/// <summary>
	/// Coroutine, so it only runs when passed to StartCoroutine. At step 1 it turns the top ring
	/// through MenuControl.goRight and refreshes the item colliders. At step 3 it moves to the next
	/// player count and plays the arrow sound. At steps 0 and 2 it does nothing.
	/// </summary>
	public IEnumerator menuGoRightBtn ()
	{
		int indexnow = GameObject.Find ("/allMenuItem/group0/BC0").GetComponent<SubGroupManager> ().index;
		int stepnow = step;
		
		if (stepnow == 1) {
			
			
			GameObject.Find ("/View").GetComponent<MenuControl> ().goRight ();
			
			
			// The 0.1 s pause delays boxcolliderset, which reads BC0's index and re-enables only
			// that item's collider after a further 0.5 s.
			yield return new WaitForSeconds (0.1f);
			StartCoroutine (boxcolliderset ());
		}
		if (stepnow == 3) {
			gorightthird ();
			Game.PlayAudio (AudioName.Arrow);
		}
		
		
		
	}
	/// <summary>
	/// Mirror of menuGoRightBtn. Step 1 turns the ring left through MenuControl.goLeft, and step 3
	/// steps the player count down through goleftinthird.
	/// </summary>
	public IEnumerator menuGoLeftBtn ()
	{
		int indexnow = GameObject.Find ("/allMenuItem/group0/BC0").GetComponent<SubGroupManager> ().index;
		int stepnow = step;
		
		if (stepnow == 1) {
			
			GameObject.Find ("/View").GetComponent<MenuControl> ().goLeft ();
			
			
			yield return new WaitForSeconds (0.1f);
			StartCoroutine (boxcolliderset ());
		}
		if (stepnow == 3) {
			goleftinthird ();
			Game.PlayAudio (AudioName.Arrow);
		}
		
		
		
	}
	/// <summary>
	/// Shows the left and right arrow sprites and turns on their 2D colliders in the same call, so
	/// an arrow can be clicked only while it is visible.
	/// </summary>
	public void openMenuBtn ()
	{
		GameObject.Find ("/MainCamera/rightSprite").GetComponent<SpriteRenderer> ().enabled = true;
		GameObject.Find ("/MainCamera/leftSprite").GetComponent<SpriteRenderer> ().enabled = true;
		
		GameObject.Find ("/MainCamera/rightSprite").GetComponent<BoxCollider2D> ().enabled = true;
		GameObject.Find ("/MainCamera/leftSprite").GetComponent<BoxCollider2D> ().enabled = true;
	}
	
	/// <summary>
	/// Hides both arrows and disables their colliders together, undoing openMenuBtn.
	/// </summary>
	public void closeMenuBtn ()
	{
		GameObject.Find ("/MainCamera/rightSprite").GetComponent<SpriteRenderer> ().enabled = false;
		GameObject.Find ("/MainCamera/leftSprite").GetComponent<SpriteRenderer> ().enabled = false;
		
		GameObject.Find ("/MainCamera/rightSprite").GetComponent<BoxCollider2D> ().enabled = false;
		GameObject.Find ("/MainCamera/leftSprite").GetComponent<BoxCollider2D> ().enabled = false;
	}
	/// <summary>
	/// Confirm or down action. Step 0 opens the island and moves to step 1. Step 1 opens the second
	/// menu, moves to step 2 and calls MenuControl.goUp. Step 2 moves to step 3, brings the camera
	/// to the player view and activates the player ring. At step 3 nothing happens.
	/// </summary>
	public void btndown ()
	{
		int indexnow = GameObject.Find ("/allMenuItem/group0/BC0").GetComponent<SubGroupManager> ().index;
		int stepnow = step;
		
		if (stepnow == 0) {
			// goDown runs in the same frame that the coroutine starts, so `step` changes
			// immediately while the opening animation is still playing. Only `controlEnable`
			// reflects the transition in progress.
			StartCoroutine (islandopen ());
			goDown ();
		}
		
		
		if (stepnow == 1) {
			StartCoroutine (opensecondmenu ());
			goDown ();
			
			
			GameObject.Find ("/View").GetComponent<MenuControl> ().goUp ();	
		}
		
		if (stepnow == 2) {
			goDown ();
			
			menutopeople ();
			inthirdmenu ();
			
			
			
		}
	}
	
	/// <summary>
	/// Touch path into the player ring from step 2. Unlike btndown it also shows the arrows and
	/// builds the player title and tips through onPlayerTitle, but it does not call inthirdmenu.
	/// </summary>
	public void touchsecondmenu ()
	{
		int indexnow = GameObject.Find ("/allMenuItem/group0/BC0").GetComponent<SubGroupManager> ().index;
		int stepnow = step;
		
		if (stepnow == 2) {
			openMenuBtn ();
			
			goDown ();
			
			menutopeople ();
			onPlayerTitle ();
			
			
		}
	
	}
	
	/// <summary>
	/// Open-only action: acts only at step 0, with the same effect as btndown's first branch.
	/// </summary>
	public void inbtn ()
	{
		int indexnow = GameObject.Find ("/allMenuItem/group0/BC0").GetComponent<SubGroupManager> ().index;
		int stepnow = step;
		
		if (stepnow == 0) {
			
			StartCoroutine (islandopen ());
			goDown ();
			
		}
	
	}
	/// <summary>
	/// Starts the "start" clip on WC and BC0 and returns how many seconds islandopen should wait
	/// afterwards. In fast mode every state of both Animation components is set to normalizedTime
	/// 1, so Play shows the final pose, and the method returns 0.01. Otherwise the clip plays at
	/// speed 1 and the method returns 1.3.
	/// </summary>
	float playopenisland ()
	{
	
		if (fastOpenRotate >= 2) {
			Animation anim1 = GameObject.Find ("/WC").GetComponent<Animation> ();
			foreach (AnimationState state in anim1) {
				state.speed = 1.0F;
				state.normalizedTime = 1.0F;
			}
			
			Animation anim2 = GameObject.Find ("/allMenuItem/group0/BC0").GetComponent<Animation> ();
			foreach (AnimationState state in anim2) {
				state.speed = 1.0F;
				state.normalizedTime = 1.0F;
			}
			
			GameObject.Find ("/WC").GetComponent<Animation> ().Play ("start");
			GameObject.Find ("/allMenuItem/group0/BC0").GetComponent<Animation> ().Play ("start");
			
			
			return 0.01f;
		}
		else {
			GameObject.Find ("/WC").GetComponent<Animation> () ["start"].speed = 1f;
			GameObject.Find ("/WC").GetComponent<Animation> ().Play ("start");
			GameObject.Find ("/allMenuItem/group0/BC0").GetComponent<Animation> ().Play ("start");
			return 1.3f;
		}
	}
	/// <summary>
	/// Closes the island by running WC's "start" clip backwards (speed -1) while BC0 plays its
	/// "end" clip. WC's time is first set to the clip end, in seconds or as normalizedTime 1, so
	/// the reversed clip has its whole length to run back through.
	/// </summary>
	void playclosebigisland ()
	{
		if (fastOpenRotate >= 2) {
			GameObject.Find ("/WC").GetComponent<Animation> () ["start"].normalizedTime = 1;
			GameObject.Find ("/allMenuItem/group0/BC0").GetComponent<Animation> () ["end"].normalizedTime = 1;
		} else {
			GameObject.Find ("/WC").GetComponent<Animation> () ["start"].time = GameObject.Find ("/WC").GetComponent<Animation> () ["start"].clip.length;
		}
		GameObject.Find ("/WC").GetComponent<Animation> () ["start"].speed = -1f;
		GameObject.Find ("/allMenuItem/group0/BC0").GetComponent<Animation> ().Play ("end");
		
		GameObject.Find ("/WC").GetComponent<Animation> ().Play ("start");
	}
	
	/// <summary>
	/// Tilts and moves the camera in to the opened-island pose. It takes 1.6 s, or 0.1 s in fast
	/// mode. peopletomenu moves the camera back to this same position (0, 0.213, -1.797).
	/// </summary>
	void zoomin ()
	{
		if (fastOpenRotate >= 2) {
			iTween.MoveTo (GameObject.Find ("/MainCamera"), iTween.Hash ("x", 0, "y", 0.213, "z", -1.797, "time", 0.1));
			iTween.RotateTo (GameObject.Find ("/MainCamera"), iTween.Hash ("x", 12.7536, "time", 0.1));
			
		}
		else {
			iTween.MoveTo (GameObject.Find ("/MainCamera"), iTween.Hash ("x", 0, "y", 0.213, "z", -1.797, "time", 1.6));
			iTween.RotateTo (GameObject.Find ("/MainCamera"), iTween.Hash ("x", 12.7536, "time", 1.6));
		}
		
	}
	void littleislandturn ()
	{
		
		
		
	}
	
	/// <summary>
	/// Turns WC to y 0 and BC0 to y 22 and returns the wait for islandopen. In the slow path the
	/// tween ends after 0.5 s delay + 1 s = 1.5 s, and the returned 1.6 s lets it finish before the
	/// open clip starts.
	/// </summary>
	public float bigislandturn ()
	{
		if (fastOpenRotate >= 2) {
			iTween.RotateTo (GameObject.Find ("/WC"), iTween.Hash ("y", 0, "time", 0.05, "delay", 0.05));
			iTween.RotateTo (GameObject.Find ("/allMenuItem/group0/BC0"), iTween.Hash ("y", 22, "time", 0.05, "delay", 0.05));
			
			return 0.01f;
		}
		else {
			iTween.RotateTo (GameObject.Find ("/WC"), iTween.Hash ("y", 0, "time", 1, "delay", 0.5));
			iTween.RotateTo (GameObject.Find ("/allMenuItem/group0/BC0"), iTween.Hash ("y", 22, "time", 1, "delay", 0.5));
			return 1.6f;
		}
	}
	/// <summary>
	/// Pulls the camera back to the closed overview pose at (0, 1.028, -1.563), tilted 32.40221° on
	/// x. It takes 2 s, or 0.002 s in fast mode.
	/// </summary>
	public void zoomout ()
	{
		if (fastOpenRotate >= 2) {
			iTween.MoveTo (GameObject.Find ("/MainCamera"), iTween.Hash ("x", 0, "y", 1.028, "z", -1.563, "time", 0.002));
			iTween.RotateTo (GameObject.Find ("/MainCamera"), iTween.Hash ("x", 32.40221, "time", 0.002));
		}
		else {
			iTween.MoveTo (GameObject.Find ("/MainCamera"), iTween.Hash ("x", 0, "y", 1.028, "z", -1.563, "time", 2));
			iTween.RotateTo (GameObject.Find ("/MainCamera"), iTween.Hash ("x", 32.40221, "time", 2));
		}
	}
	
	
	/// <summary>
	/// Shows the two description texts and both tip texts, then asks the MenuControl on this same
	/// GameObject to show the current item's title.
	/// </summary>
	public void titleopen ()
	{
		GameObject.Find ("/MainCamera/dTxt0").GetComponent<MeshRenderer> ().enabled = true;
		GameObject.Find ("/MainCamera/dTxt1").GetComponent<MeshRenderer> ().enabled = true;
		GameObject.Find ("/MainCamera/tipsLeft").GetComponent<MeshRenderer> ().enabled = true;
		GameObject.Find ("/MainCamera/tipsRight").GetComponent<MeshRenderer> ().enabled = true;
		
		
		
		GetComponent<MenuControl> ().showItemTitle ();
	}
	/// <summary>
	/// Hides the four texts enabled by titleopen. It does not change their contents.
	/// </summary>
	public void titleclose ()
	{
		GameObject.Find ("/MainCamera/dTxt0").GetComponent<MeshRenderer> ().enabled = false;
		GameObject.Find ("/MainCamera/dTxt1").GetComponent<MeshRenderer> ().enabled = false;
		GameObject.Find ("/MainCamera/tipsLeft").GetComponent<MeshRenderer> ().enabled = false;
		GameObject.Find ("/MainCamera/tipsRight").GetComponent<MeshRenderer> ().enabled = false;
	}
	void coinopen ()
	{
	}
	void coinclose ()
	{
	}
	void SetCoinText ()
	{
		// Money.Get() is converted with ToString and written to the coin label's Text component.
		coinText.GetComponent<Text> ().text = Money.Get ().ToString ();
	}
	/// <summary>
	/// MenuControl on this object is enabled only while the island is open. islandopen turns it on
	/// and islandclosedown turns it off.
	/// </summary>
	void controlislandon ()
	{
		GetComponent<MenuControl> ().enabled = true;
	}
	
	void controlislandclose ()
	{
		GetComponent<MenuControl> ().enabled = false;
	}
	
	/// <summary>
	/// Slides the back button into view over 1 s, or 0.1 s in fast mode. backbtnoff moves it back
	/// to its hidden position.
	/// </summary>
	public void backbtnon ()
	{
		
		if (fastOpenRotate >= 2) {
			
			iTween.MoveTo (GameObject.Find ("/MainCamera/backbtn"), iTween.Hash ("x", 0.2015, "y", 0.05356616, "z", -1.495764, "time", 0.1));
		}
		else {
			iTween.MoveTo (GameObject.Find ("/MainCamera/backbtn"), iTween.Hash ("x", 0.2015, "y", 0.05356616, "z", -1.495764, "time", 1));
		}
		
	}
	public void backbtnoff ()
	{
		if (fastOpenRotate >= 2) {
			iTween.MoveTo (GameObject.Find ("/MainCamera/backbtn"), iTween.Hash ("x", 0.201, "y", -0.07227117, "z", -1.546803, "time", 0.1));
		}
		else {
			iTween.MoveTo (GameObject.Find ("/MainCamera/backbtn"), iTween.Hash ("x", 0.201, "y", -0.07227117, "z", -1.546803, "time", 1));
		}
	}
	
	
	void closemousetouch ()
	{
		GetComponent<MouseTouch> ().enabled = false;
	}
	
	void openmousetouch ()
	{
		GetComponent<MouseTouch> ().enabled = true;
	}
	
	/// <summary>
	/// Resets BC0's selection to the first item. islandclosedown calls it first, so a reopened
	/// island always starts at item 1.
	/// </summary>
	void settheindex ()
	{
		GameObject.Find ("/allMenuItem/group0/BC0").GetComponent<SubGroupManager> ().index = 1;
	}
	
	
	/// <summary>
	/// Opens the second menu for the current top item. It activates the first child of the matching
	/// BC_0N, selects item 1 through secondindex, and keeps input blocked for 1 s. If BC0's index
	/// is outside 1..6, nothing opens and control is restored at once.
	/// </summary>
	IEnumerator opensecondmenu ()
	{
		controlEnable = false;	
		
		
		
		
		int menunow = GameObject.Find ("/allMenuItem/group0/BC0").GetComponent<SubGroupManager> ().index;
		
		
		
		if (menunow == 1) {
			GameObject.Find ("/allMenuItem/group0/BC0/BC_01").transform.GetChild (0).gameObject.SetActive (true);
			GameObject.Find ("/allMenuItem/group0/BC0/BC_01/secondmenu").GetComponent<SubSecondManager> ().secondindex = 1;
			
			
			yield return new WaitForSeconds (1f);	
			
			
			
		} else if (menunow == 2) {
			GameObject.Find ("/allMenuItem/group0/BC0/BC_06").transform.GetChild (0).gameObject.SetActive (true);
			GameObject.Find ("/allMenuItem/group0/BC0/BC_06/secondmenu").GetComponent<SubSecondManager> ().secondindex = 1;
			yield return new WaitForSeconds (1f);	
		} else if (menunow == 3) {
			GameObject.Find ("/allMenuItem/group0/BC0/BC_05").transform.GetChild (0).gameObject.SetActive (true);
			GameObject.Find ("/allMenuItem/group0/BC0/BC_05/secondmenu").GetComponent<SubSecondManager> ().secondindex = 1;
			yield return new WaitForSeconds (1f);	
			
		} else if (menunow == 4) {
			GameObject.Find ("/allMenuItem/group0/BC0/BC_04").transform.GetChild (0).gameObject.SetActive (true);
			GameObject.Find ("/allMenuItem/group0/BC0/BC_04/secondmenu").GetComponent<SubSecondManager> ().secondindex = 1;
			yield return new WaitForSeconds (1f);	
		} else if (menunow == 5) {
			GameObject.Find ("/allMenuItem/group0/BC0/BC_03").transform.GetChild (0).gameObject.SetActive (true);
			GameObject.Find ("/allMenuItem/group0/BC0/BC_03/secondmenu").GetComponent<SubSecondManager> ().secondindex = 1;
			yield return new WaitForSeconds (1f);	
		} else if (menunow == 6) {
			GameObject.Find ("/allMenuItem/group0/BC0/BC_02").transform.GetChild (0).gameObject.SetActive (true);
			GameObject.Find ("/allMenuItem/group0/BC0/BC_02/secondmenu").GetComponent<SubSecondManager> ().secondindex = 1;
			yield return new WaitForSeconds (1f);	
		}
		
		controlEnable = true;
		
	}
	
	/// <summary>
	/// Closes the second menu. It first paints the selected item white (1,1,1,1) so that no
	/// highlight is left when the menu reopens, then deactivates the BC_0N's first child. Example:
	/// index 2 with indexchange[1] = 6 and secondindex 3 recolours
	/// /allMenuItem/group0/BC0/BC_06/secondmenu/3.
	/// </summary>
	public void closesecondmenu ()
	{
		controlEnable = false;
		
		int IndexNow = GameObject.Find ("/allMenuItem/group0/BC0").GetComponent<SubGroupManager> ().index;
		int secondTotal = indexchange [IndexNow - 1];
		
		// The path is built as "BC_0" + number, so indexchange values must be single digits for
		// the name to match. An empty result makes the GetComponent call below throw.
		GameObject second = GameObject.Find ("/allMenuItem/group0/BC0/BC_0" + secondTotal + "/secondmenu");
		
		Debug.Log (second);
		
		
		GameObject.Find ("/allMenuItem/group0/BC0/BC_0" + secondTotal + "/secondmenu/" + second.GetComponent<SubSecondManager> ().secondindex).GetComponent<Renderer> ().material.color = new Vector4 (1, 1, 1, 1);
		
		
		
		if (IndexNow == 1) {
			GameObject.Find ("/allMenuItem/group0/BC0/BC_01").transform.GetChild (0).gameObject.SetActive (false);
				
			
		} else if (IndexNow == 2) {
			GameObject.Find ("/allMenuItem/group0/BC0/BC_06").transform.GetChild (0).gameObject.SetActive (false);
			
		} else if (IndexNow == 3) {
			GameObject.Find ("/allMenuItem/group0/BC0/BC_05").transform.GetChild (0).gameObject.SetActive (false);
			
		} else if (IndexNow == 4) {
			GameObject.Find ("/allMenuItem/group0/BC0/BC_04").transform.GetChild (0).gameObject.SetActive (false);
			
		} else if (IndexNow == 5) {
			GameObject.Find ("/allMenuItem/group0/BC0/BC_03").transform.GetChild (0).gameObject.SetActive (false);
			
		} else if (IndexNow == 6) {
			GameObject.Find ("/allMenuItem/group0/BC0/BC_02").transform.GetChild (0).gameObject.SetActive (false);
		}
		
		
		controlEnable = true;
	}
	void islandcontrol ()
	{

	}
	
	/// <summary>
	/// Island opening sequence, in this order: stop both idle rotations, turn both islands to a
	/// fixed angle, play the open clip, zoom in, show the item title, wait 2 s (0.4 s in fast
	/// mode), then show arrows, titles and back button and enable MenuControl. Each yield waits the
	/// time returned by the previous stage, so the stages do not overlap.
	/// </summary>
	IEnumerator islandopen ()
	{
		controlEnable = false;	
		GameObject.Find ("/allMenuItem/group0/BC0").GetComponent<rotAxis> ().rotStop ();
		GameObject.Find ("/WC").GetComponent<rotAxis> ().rotStop ();
		yield return new WaitForSeconds (bigislandturn ());
		yield return new WaitForSeconds (playopenisland ());
		zoomin ();
		
		GameObject.Find ("/View").GetComponent<MenuControl> ().showItemTitle ();
		if (fastOpenRotate >= 2) {
			yield return new WaitForSeconds (0.4f);
		}
		else { 
			yield return new WaitForSeconds (2);
		}
		
		openMenuBtn ();
		
		titleopen ();
		littleislandturn ();
		
		
		coinText.GetComponent<Text> ().enabled = false;
		
		controlislandon ();
		backbtnon ();
		
		controlEnable = true;
		
		
		
		// Runs after control is restored, so the collider refresh clears `controlEnable` again for
		// its own 0.5 s.
		StartCoroutine (boxcolliderset ());
	}

	/// <summary>
	/// Reverse of islandopen: resets the selection, hides titles, plays the close clip, zooms out,
	/// restarts both idle rotations, hides the back button and disables MenuControl. The final wait
	/// of 1 s (0.2 s in fast mode) only delays the end of the coroutine, for callers that yield on
	/// it.
	/// </summary>
	public IEnumerator islandclosedown ()
	{
		settheindex ();	
			
		titleclose ();
		playclosebigisland ();
		zoomout ();
		GameObject.Find ("/allMenuItem/group0/BC0").GetComponent<rotAxis> ().rotStart ();
		GameObject.Find ("/WC").GetComponent<rotAxis> ().rotStart ();
		
		
		coinclose ();
		backbtnoff ();
		
		controlislandclose ();
		
		
		GameObject.Find ("/View").GetComponent<MenuControl> ().clear_dText ();
		
		if (fastOpenRotate >= 2) {
			yield return new WaitForSeconds (0.2f);
		}
		else {
			yield return new WaitForSeconds (1f);	
		}
	}
	
	/// <summary>
	/// Increments `step` only while it is below totalStep - 1. With totalStep 4, a call at step 3
	/// leaves it at 3.
	/// </summary>
	public void goDown ()
	{				
		if (step < (totalStep - 1)) {
			step++;
		}
	}
	
	/// <summary>
	/// Decrements `step` only while it is above 0, so repeated back presses stop at 0.
	/// </summary>
	public void goUp ()
	{
		if (step > 0) {
			step--;
		}
	}
	
	/// <summary>
	/// Moves the second-menu highlight forward. The current item goes back to white, secondindex
	/// rises by 1 and wraps to 1 past the number of children, and the new item gets the highlight
	/// colour (0.67, 0.49, 1, 1). Example: with 4 items at secondindex 4, 5 &gt; 4 wraps to 1.
	/// Every branch for index 1..6 sets the same colour, and any other index leaves the new item
	/// uncoloured.
	/// </summary>
	private void gorightinsecond ()
	{
		controlEnable = false;
		
		int IndexNow = GameObject.Find ("/allMenuItem/group0/BC0").GetComponent<SubGroupManager> ().index;
		int secondTotal = indexchange [IndexNow - 1];
		
		
		GameObject second = GameObject.Find ("/allMenuItem/group0/BC0/BC_0" + secondTotal + "/secondmenu");
		
		Debug.Log (second);
		
		
		
		
		
		GameObject.Find ("/allMenuItem/group0/BC0/BC_0" + secondTotal + "/secondmenu/" + second.GetComponent<SubSecondManager> ().secondindex).GetComponent<Renderer> ().material.color = new Vector4 (1, 1, 1, 1);
		second.GetComponent<SubSecondManager> ().secondindex = second.GetComponent<SubSecondManager> ().secondindex + 1;
		
		
		if (second.GetComponent<SubSecondManager> ().secondindex > second.transform.childCount) {
			second.GetComponent<SubSecondManager> ().secondindex = 1;
		}
		
		int secondIndexTarget = second.GetComponent<SubSecondManager> ().secondindex;
		
		GameObject secondItem = GameObject.Find ("/allMenuItem/group0/BC0/BC_0" + secondTotal + "/secondmenu/" + secondIndexTarget);
		
		if (IndexNow == 1) {
			secondItem.GetComponent<Renderer> ().material.color = new Vector4 (0.67f, 0.49f, 1f, 1f);
				
			
		} else if (IndexNow == 2) {
			secondItem.GetComponent<Renderer> ().material.color = new Vector4 (0.67f, 0.49f, 1f, 1f);
			
			
			
		} else if (IndexNow == 3) {
			secondItem.GetComponent<Renderer> ().material.color = new Vector4 (0.67f, 0.49f, 1f, 1f);
			
			
		} else if (IndexNow == 4) {
			secondItem.GetComponent<Renderer> ().material.color = new Vector4 (0.67f, 0.49f, 1f, 1f);
			
			
			
		} else if (IndexNow == 5) {
			secondItem.GetComponent<Renderer> ().material.color = new Vector4 (0.67f, 0.49f, 1f, 1f);
			
			
		} else if (IndexNow == 6) {
			secondItem.GetComponent<Renderer> ().material.color = new Vector4 (0.67f, 0.49f, 1f, 1f);
		}
		controlEnable = true;		
	}

	/// <summary>
	/// Moves the highlight backward. The current item is set to grey (0.51, 0.51, 0.51) rather than
	/// white, then secondindex drops by 1 and wraps from 0 to the child count. Example: with 4
	/// items, 1 → 0 → 4.
	/// </summary>
	private void goleftinsecond ()
	{
		
		controlEnable = false;
		int IndexNow = GameObject.Find ("/allMenuItem/group0/BC0").GetComponent<SubGroupManager> ().index;
		int secondTotal = indexchange [IndexNow - 1];
		
		
		GameObject second = GameObject.Find ("/allMenuItem/group0/BC0/BC_0" + secondTotal + "/secondmenu");
		
		Debug.Log (second);
		
		
		
		
		GameObject.Find ("/allMenuItem/group0/BC0/BC_0" + secondTotal + "/secondmenu/" + second.GetComponent<SubSecondManager> ().secondindex).GetComponent<Renderer> ().material.color = new Vector4 (0.51f, 0.51f, 0.51f, 1);
		second.GetComponent<SubSecondManager> ().secondindex = second.GetComponent<SubSecondManager> ().secondindex - 1;
		
		
		if (second.GetComponent<SubSecondManager> ().secondindex <= 0) {
			second.GetComponent<SubSecondManager> ().secondindex = second.transform.childCount;
		}
		
		int secondIndexTarget = second.GetComponent<SubSecondManager> ().secondindex;
		GameObject secondItem = GameObject.Find ("/allMenuItem/group0/BC0/BC_0" + secondTotal + "/secondmenu/" + secondIndexTarget);
		
		if (IndexNow == 1) {
			secondItem.GetComponent<Renderer> ().material.color = new Vector4 (0.67f, 0.49f, 1f, 1f);
				
			
		} else if (IndexNow == 2) {
			secondItem.GetComponent<Renderer> ().material.color = new Vector4 (0.67f, 0.49f, 1f, 1f);
			
			
		} else if (IndexNow == 3) {
			secondItem.GetComponent<Renderer> ().material.color = new Vector4 (0.67f, 0.49f, 1f, 1f);
			
			
		} else if (IndexNow == 4) {
			secondItem.GetComponent<Renderer> ().material.color = new Vector4 (0.67f, 0.49f, 1f, 1f);
			
			
		} else if (IndexNow == 5) {
			secondItem.GetComponent<Renderer> ().material.color = new Vector4 (0.67f, 0.49f, 1f, 1f);
			
			
		} else if (IndexNow == 6) {
			secondItem.GetComponent<Renderer> ().material.color = new Vector4 (0.67f, 0.49f, 1f, 1f);
		}
		controlEnable = true;
	}
	
	
	/// <summary>
	/// iTween.MoveTo only starts the 1.6 s camera move and returns, so `controlEnable` is true
	/// again before the camera arrives.
	/// </summary>
	public void menutopeople ()
	{
		controlEnable = false;
		iTween.MoveTo (GameObject.Find ("/MainCamera"), iTween.Hash ("x", 0, "y", 0.11, "z", -0.98, "time", 1.6));
		controlEnable = true;
	}
	public void peopletomenu ()
	{
		controlEnable = false;
		iTween.MoveTo (GameObject.Find ("/MainCamera"), iTween.Hash ("x", 0, "y", 0.213, "z", -1.797, "time", 1.6));
		
		controlEnable = true;
	}
	
	/// <summary>
	/// Follows the selection chain (BC0 index → BC_0N → selected second item → its targetGroup) and
	/// activates the first child of the group1 object with that name. The lookup is by name under
	/// /allMenuItem/group1, so targetGroup must be a direct child there with a unique name.
	/// </summary>
	public void inthirdmenu ()
	{
		controlEnable = false;
		int IndexNow = GameObject.Find ("/allMenuItem/group0/BC0").GetComponent<SubGroupManager> ().index;
		int secondTotal = indexchange [IndexNow - 1];
		
		GameObject second = GameObject.Find ("/allMenuItem/group0/BC0/BC_0" + secondTotal + "/secondmenu");
		
		int secondIndexTarget = second.GetComponent<SubSecondManager> ().secondindex;
		GameObject secondItem = GameObject.Find ("/allMenuItem/group0/BC0/BC_0" + secondTotal + "/secondmenu/" + secondIndexTarget);
		
		string targetgroupname = secondItem.GetComponent<SecondItemControl> ().targetGroup.transform.name;
		
		Debug.Log (targetgroupname);
		GameObject.Find ("/allMenuItem/group1/" + targetgroupname).transform.GetChild (0).gameObject.SetActive (true);
		
		controlEnable = true;
	}
	/// <summary>
	/// Same lookup chain as inthirdmenu, but it deactivates that group's first child.
	/// </summary>
	void outthirdmenu ()
	{
		controlEnable = false;
		
		int IndexNow = GameObject.Find ("/allMenuItem/group0/BC0").GetComponent<SubGroupManager> ().index;
		int secondTotal = indexchange [IndexNow - 1];
		
		GameObject second = GameObject.Find ("/allMenuItem/group0/BC0/BC_0" + secondTotal + "/secondmenu");
		
		int secondIndexTarget = second.GetComponent<SubSecondManager> ().secondindex;
		GameObject secondItem = GameObject.Find ("/allMenuItem/group0/BC0/BC_0" + secondTotal + "/secondmenu/" + secondIndexTarget);
		
		string targetgroupname = secondItem.GetComponent<SecondItemControl> ().targetGroup.transform.name;
		
		Debug.Log (targetgroupname);
		GameObject.Find ("/allMenuItem/group1/" + targetgroupname).transform.GetChild (0).gameObject.SetActive (false);
		
		controlEnable = true;
	}
	
	/// <summary>
	/// Rotates the group so that its selected slot faces front: y = 360 / totalNumber * (index -
	/// 1), using integer division. Example: totalNumber 4 and index 3 give 90 * 2 = 180°.
	/// totalNumber 7 gives 51° per slot, so index 7 gives 306°. A totalNumber of 0 throws
	/// DivideByZeroException.
	/// </summary>
	private void leftRightTween (GameObject target)
	{
		Debug.Log (target);

		iTween.RotateTo (target, iTween.Hash (
		 "rotation", new Vector3 (0, 360 / target.GetComponent<SubGroupManager> ().totalNumber * (target.GetComponent<SubGroupManager> ().index - 1), 0), "time", 1
			));

	}
	
	/// <summary>
	/// Steps the player-count group's index down, wrapping from 0 to totalNumber. It then
	/// re-enables only the new slot's collider, rotates the ring and updates the tips. The count
	/// shown is minplayernum + index - 1: with min 2 and index 3 that is 4 players.
	/// </summary>
	private void goleftinthird ()
	{
		controlEnable = false;
		
		int IndexNow = GameObject.Find ("/allMenuItem/group0/BC0").GetComponent<SubGroupManager> ().index;
		int secondTotal = indexchange [IndexNow - 1];
		
		GameObject second = GameObject.Find ("/allMenuItem/group0/BC0/BC_0" + secondTotal + "/secondmenu");
		
		int secondIndexTarget = second.GetComponent<SubSecondManager> ().secondindex;
		GameObject secondItem = GameObject.Find ("/allMenuItem/group0/BC0/BC_0" + secondTotal + "/secondmenu/" + secondIndexTarget);
		
		string targetgroupname = secondItem.GetComponent<SecondItemControl> ().targetGroup.transform.name;
		GameObject targetgroup = secondItem.GetComponent<SecondItemControl> ().targetGroup;
		
		Debug.Log ("NOW" + targetgroupname);
		// The group is looked up by name under group1 on every access, so each read and write here
		// goes to that object's SubGroupManager. The rotation uses the targetGroup reference.
		GameObject.Find ("/allMenuItem/group1/" + targetgroupname).GetComponent<SubGroupManager> ().index -= 1;
		if (GameObject.Find ("/allMenuItem/group1/" + targetgroupname).GetComponent<SubGroupManager> ().index <= 0) {
			GameObject.Find ("/allMenuItem/group1/" + targetgroupname).GetComponent<SubGroupManager> ().index = GameObject.Find ("/allMenuItem/group1/" + targetgroupname).GetComponent<SubGroupManager> ().totalNumber;
		}
		closePlayerCollider ();
		leftRightTween (targetgroup);
		
		controlEnable = true;
		showPlayerNumTips (GameObject.Find ("/allMenuItem/group1/" + targetgroupname).GetComponent<SubGroupManager> ().minplayernum +
		GameObject.Find ("/allMenuItem/group1/" + targetgroupname).GetComponent<SubGroupManager> ().index - 1, 
		GameObject.Find ("/allMenuItem/group1/" + targetgroupname).GetComponent<SubGroupManager> ().minplayernum,
		GameObject.Find ("/allMenuItem/group1/" + targetgroupname).GetComponent<SubGroupManager> ().maxplayernum
		);
		
	}
	
	/// <summary>
	/// Steps the player-count index up, wrapping past totalNumber back to 1. After that it runs the
	/// same collider, rotation and tip refresh as goleftinthird.
	/// </summary>
	private void gorightthird ()
	{
		controlEnable = false;
		
		int IndexNow = GameObject.Find ("/allMenuItem/group0/BC0").GetComponent<SubGroupManager> ().index;
		int secondTotal = indexchange [IndexNow - 1];
		
		GameObject second = GameObject.Find ("/allMenuItem/group0/BC0/BC_0" + secondTotal + "/secondmenu");
		
		int secondIndexTarget = second.GetComponent<SubSecondManager> ().secondindex;
		GameObject secondItem = GameObject.Find ("/allMenuItem/group0/BC0/BC_0" + secondTotal + "/secondmenu/" + secondIndexTarget);
		
		string targetgroupname = secondItem.GetComponent<SecondItemControl> ().targetGroup.transform.name;
		GameObject targetgroup = secondItem.GetComponent<SecondItemControl> ().targetGroup;
		
		Debug.Log (targetgroupname);
		GameObject.Find ("/allMenuItem/group1/" + targetgroupname).GetComponent<SubGroupManager> ().index += 1;
		if (GameObject.Find ("/allMenuItem/group1/" + targetgroupname).GetComponent<SubGroupManager> ().index > GameObject.Find ("/allMenuItem/group1/" + targetgroupname).GetComponent<SubGroupManager> ().totalNumber) {
			GameObject.Find ("/allMenuItem/group1/" + targetgroupname).GetComponent<SubGroupManager> ().index = 1;
		}
		closePlayerCollider ();
		leftRightTween (targetgroup);	
		controlEnable = true;		
		showPlayerNumTips (GameObject.Find ("/allMenuItem/group1/" + targetgroupname).GetComponent<SubGroupManager> ().minplayernum +
		GameObject.Find ("/allMenuItem/group1/" + targetgroupname).GetComponent<SubGroupManager> ().index - 1, 
		GameObject.Find ("/allMenuItem/group1/" + targetgroupname).GetComponent<SubGroupManager> ().minplayernum,
		GameObject.Find ("/allMenuItem/group1/" + targetgroupname).GetComponent<SubGroupManager> ().maxplayernum
		);
		
	}
	
	/// <summary>
	/// Enables the BoxCollider only on the slot matching the group's 1-based index. Every slot sits
	/// under the group's first child, and each needs a BoxCollider. Example: index 2 enables child
	/// 1 and disables all the others.
	/// </summary>
	private void closePlayerCollider ()
	{
		controlEnable = false;
		int IndexNow = GameObject.Find ("/allMenuItem/group0/BC0").GetComponent<SubGroupManager> ().index;
		int secondTotal = indexchange [IndexNow - 1];
		
		GameObject second = GameObject.Find ("/allMenuItem/group0/BC0/BC_0" + secondTotal + "/secondmenu");
		
		int secondIndexTarget = second.GetComponent<SubSecondManager> ().secondindex;
		GameObject secondItem = GameObject.Find ("/allMenuItem/group0/BC0/BC_0" + secondTotal + "/secondmenu/" + secondIndexTarget);
		
		string targetgroupname = secondItem.GetComponent<SecondItemControl> ().targetGroup.transform.name;
		
		Debug.Log (targetgroupname);
		GameObject targetgroup = GameObject.Find ("/allMenuItem/group1/" + targetgroupname);
		int targetgroupIndex = targetgroup.GetComponent<SubGroupManager> ().index;
		GameObject childobj = targetgroup.transform.GetChild (0).gameObject;
		for (int i = 0; i < childobj.transform.childCount; i++) {
			if (targetgroupIndex == i + 1) {
				childobj.transform.GetChild (i).gameObject.GetComponent<BoxCollider> ().enabled = true;	
				
				
			} else {
				childobj.transform.GetChild (i).gameObject.GetComponent<BoxCollider> ().enabled = false;	
			}
		}
		
		controlEnable = true;
	}
	
	
	/// <summary>
	/// Touch on the island at step 1. The arrows are hidden at every step. Only at step 1 does it
	/// open the second menu, go down a step, call MenuControl.goUp and hide the titles.
	/// </summary>
	public void touchislandinsecondmenu ()
	{
		controlEnable = false;
		int indexnow = GameObject.Find ("/allMenuItem/group0/BC0").GetComponent<SubGroupManager> ().index;
		int stepnow = step;
		
		closeMenuBtn ();
		
		if (stepnow == 1) {
			StartCoroutine (opensecondmenu ());
			goDown ();
			
			
			GameObject.Find ("/View").GetComponent<MenuControl> ().goUp ();	
			titleclose ();
		}
		controlEnable = true;	
	}
	
	/// <summary>
	/// Activates the second child (index 1) of all six BC_0N items. closeboxcollider deactivates
	/// them again.
	/// </summary>
	void openboxcollider ()
	{
		
		controlEnable = false;
		GameObject.Find ("/allMenuItem/group0/BC0/BC_01").transform.GetChild (1).gameObject.SetActive (true);
		GameObject.Find ("/allMenuItem/group0/BC0/BC_02").transform.GetChild (1).gameObject.SetActive (true);
		GameObject.Find ("/allMenuItem/group0/BC0/BC_03").transform.GetChild (1).gameObject.SetActive (true);
		GameObject.Find ("/allMenuItem/group0/BC0/BC_04").transform.GetChild (1).gameObject.SetActive (true);
		GameObject.Find ("/allMenuItem/group0/BC0/BC_05").transform.GetChild (1).gameObject.SetActive (true);
		GameObject.Find ("/allMenuItem/group0/BC0/BC_06").transform.GetChild (1).gameObject.SetActive (true);
		controlEnable = true;
	}
	public void closeboxcollider ()
	{
		controlEnable = false;
		GameObject.Find ("/allMenuItem/group0/BC0/BC_01").transform.GetChild (1).gameObject.SetActive (false);
		GameObject.Find ("/allMenuItem/group0/BC0/BC_02").transform.GetChild (1).gameObject.SetActive (false);
		GameObject.Find ("/allMenuItem/group0/BC0/BC_03").transform.GetChild (1).gameObject.SetActive (false);
		GameObject.Find ("/allMenuItem/group0/BC0/BC_04").transform.GetChild (1).gameObject.SetActive (false);
		GameObject.Find ("/allMenuItem/group0/BC0/BC_05").transform.GetChild (1).gameObject.SetActive (false);
		GameObject.Find ("/allMenuItem/group0/BC0/BC_06").transform.GetChild (1).gameObject.SetActive (false);
		controlEnable = true;
	}
	/// <summary>
	/// Deactivates all six item colliders at once, then after 0.5 s reactivates only the current
	/// item's. It uses the same reversed mapping as opensecondmenu (6→BC_02, 2→BC_06). Input stays
	/// blocked during the wait, and an index outside 1..6 leaves all six off.
	/// </summary>
	IEnumerator boxcolliderset ()
	{
		controlEnable = false;
		GameObject.Find ("/allMenuItem/group0/BC0/BC_01").transform.GetChild (1).gameObject.SetActive (false);
		GameObject.Find ("/allMenuItem/group0/BC0/BC_02").transform.GetChild (1).gameObject.SetActive (false);
		GameObject.Find ("/allMenuItem/group0/BC0/BC_03").transform.GetChild (1).gameObject.SetActive (false);
		GameObject.Find ("/allMenuItem/group0/BC0/BC_04").transform.GetChild (1).gameObject.SetActive (false);
		GameObject.Find ("/allMenuItem/group0/BC0/BC_05").transform.GetChild (1).gameObject.SetActive (false);
		GameObject.Find ("/allMenuItem/group0/BC0/BC_06").transform.GetChild (1).gameObject.SetActive (false);
		int IndexNow = GameObject.Find ("/allMenuItem/group0/BC0").GetComponent<SubGroupManager> ().index;
		if (IndexNow == 1) {
			
			yield return new WaitForSeconds (0.5f);
			GameObject.Find ("/allMenuItem/group0/BC0/BC_01").transform.GetChild (1).gameObject.SetActive (true);
		} else if (IndexNow == 6) {
			yield return new WaitForSeconds (0.5f);
			GameObject.Find ("/allMenuItem/group0/BC0/BC_02").transform.GetChild (1).gameObject.SetActive (true);
		} else if (IndexNow == 5) {
			yield return new WaitForSeconds (0.5f);
			GameObject.Find ("/allMenuItem/group0/BC0/BC_03").transform.GetChild (1).gameObject.SetActive (true);
		} else if (IndexNow == 4) {
			yield return new WaitForSeconds (0.5f);
			GameObject.Find ("/allMenuItem/group0/BC0/BC_04").transform.GetChild (1).gameObject.SetActive (true);	
		} else if (IndexNow == 3) {
			yield return new WaitForSeconds (0.5f);
			GameObject.Find ("/allMenuItem/group0/BC0/BC_05").transform.GetChild (1).gameObject.SetActive (true);
		} else if (IndexNow == 2) {
			yield return new WaitForSeconds (0.5f);
			GameObject.Find ("/allMenuItem/group0/BC0/BC_06").transform.GetChild (1).gameObject.SetActive (true);
		}
		controlEnable = true;
	}
	
	/// <summary>
	/// Sets up the title over the player ring. For the "暢打模式" title it hides the title and both
	/// tips. Otherwise it shows the title, using the round caption when group1/BC3/third is active.
	/// In all other cases it uses the player caption and shows the current, previous and next
	/// counts for the selected group.
	/// </summary>
	public void onPlayerTitle ()
	{
		string noname = GameObject.Find ("/MainCamera/gamename1").GetComponent<TextMesh> ().text;
		if (noname == "暢打模式") {
           
			GameObject.Find ("/MainCamera/playerTitle").GetComponent<MeshRenderer> ().enabled = false;

			GameObject.Find ("/MainCamera/tipsLeft").GetComponent<MeshRenderer> ().enabled = false;
			GameObject.Find ("/MainCamera/tipsRight").GetComponent<MeshRenderer> ().enabled = false;
		} else {
			GameObject.Find ("/MainCamera/playerTitle").GetComponent<Renderer> ().enabled = true;

			GameObject round = GameObject.Find ("/allMenuItem/group1/BC3/third");
			if (round.activeSelf) {
				// The round ring shows no player-count tips, so the method returns here without
				// calling showPlayerNumTips.
				GameObject.Find ("/MainCamera/playerTitle").GetComponent<TextMesh> ().text = ScriptLocalization.Get ("Menu_TxtRoundTitle");
				
				return;
				
			}
			GameObject.Find ("/MainCamera/playerTitle").GetComponent<TextMesh> ().text = ScriptLocalization.Get ("Menu_TxtPlayerTitle");

			int IndexNow = GameObject.Find ("/allMenuItem/group0/BC0").GetComponent<SubGroupManager> ().index;
			int secondTotal = indexchange [IndexNow - 1];
			
			GameObject second = GameObject.Find ("/allMenuItem/group0/BC0/BC_0" + secondTotal + "/secondmenu");
			
			int secondIndexTarget = second.GetComponent<SubSecondManager> ().secondindex;
			GameObject secondItem = GameObject.Find ("/allMenuItem/group0/BC0/BC_0" + secondTotal + "/secondmenu/" + secondIndexTarget);
			
			string targetgroupname = secondItem.GetComponent<SecondItemControl> ().targetGroup.transform.name;
			GameObject targetgroup = GameObject.Find ("/allMenuItem/group1/" + targetgroupname);
			
			showPlayerNumTips (targetgroup.GetComponent<SubGroupManager> ().minplayernum +
		targetgroup.GetComponent<SubGroupManager> ().index - 1, 
		targetgroup.GetComponent<SubGroupManager> ().minplayernum,
		targetgroup.GetComponent<SubGroupManager> ().maxplayernum
		);
		}
	}
	/// <summary>
	/// Hides the title. Passing 0 as the count sends showPlayerNumTips down its clearing branch,
	/// which empties and hides the tips and dTxt1.
	/// </summary>
	public void offPlayerTitle ()
	{
		GameObject.Find ("/MainCamera/playerTitle").GetComponent<Renderer> ().enabled = false;
		showPlayerNumTips (0, 0, 0);
	}

	/// <summary>
	/// Fixed SUPER V setup: two players, a 5-round series won at 3, 701 start score, 15 rounds per
	/// game. It then loads the CalsaTroPK scene. GamePK.Player is filled by index without being
	/// allocated here, so it must already hold at least two slots.
	/// </summary>
	public void startSuperVgames ()
	{
		
		Game.Type = GameType.KATSURA;
		GamePK.MatchType = GameType.DARTPK11;
		
		if (GamePK.CynoNixPKGameNowRound != 0)
			GamePK.CynoNixPKGameNowRound = 0;
		
		GamePK.CynoNixPKGameMaxRound = 5;
		GamePK.winMax = 3;
		GamePK.CalsaTroWinnerFlag1 = new int[5];
		GamePK.CalsaTroWinnerFlag2 = new int[5];
		
		Game.MaxRound = 15;
		Game.MaxScore = 701;
		GamePK.Type = GameType.HAPPY03;
		GamePK.Game01MaxScore = GamePK.Game01MaxScoreEnum.GGameMaxScoreEnum;
		Game.MaxPlayer = 2;
		Game.MaxRound = 15;
				
		Game.Player = new PlayerObject[Game.MaxPlayer];
		
		GamePK.CalsaTroCode = GamePK.CalsaTroPKenum.None;//設定vspk型態為賽分
		
		
		// Slot i uses the pool's nickname, member id and logo when the pool is non-empty and slot
		// i has a member id. Otherwise it becomes guest "Player i+1" with texture "p" + (5 - i),
		// so slot 0 loads "p5" and slot 1 loads "p4".
		for (int i = 0; i < Game.MaxPlayer; i++) {
			if (PlayerInfoPool.playerAmount != 0 && PlayerInfoPool.GetInfo (i, "member_id") != string.Empty) {
				Game.Player [i] = new PlayerObject (Game.MaxRound, PlayerType.GUEST, PlayerInfoPool.GetInfo (i, "nickname"));
				Game.Player [i].id = PlayerInfoPool.GetInfo (i, "member_id");

				GamePK.Player [i] = new PlayerObject (Game.MaxRound, PlayerType.GUEST, PlayerInfoPool.GetInfo (i, "nickname"));
				GamePK.Player [i].id = PlayerInfoPool.GetInfo (i, "member_id");

				PhotoObject.Init (PlayerInfoPool.GetInfo (i, "logo"), Game.Player [i].photoMaterial);
			} else {
				Game.Player [i] = new PlayerObject (Game.MaxRound, PlayerType.GUEST, "Player " + (i + 1));
				GamePK.Player [i] = new PlayerObject (Game.MaxRound, PlayerType.GUEST, "Player " + (i + 1));

				Game.Player [i].photoMaterial.mainTexture = (Texture)Resources.Load ("p" + (5 - i));

				GamePK.Player [i].photoMaterial.mainTexture = (Texture)Resources.Load ("p" + (5 - i));
			}
		}
		
		//設兩局勝利方歸零
		for (int k=0; k<GamePK.CynoNixPKGameMaxRound; k++) {
			// Each round's entry in both winner arrays is set to -1, so no round starts with a
			// winner recorded.
			for (int l=0; l<2; l++) {
				GamePK.CalsaTroWinnerFlag1 [k] = -1;
				GamePK.CalsaTroWinnerFlag2 [k] = -1;
			}
		}
		
		
		Game.LoadLevel (SceneMenu.CalsaTroPK);
	}

	/// <summary>
	/// Configurable match. `round` sets the series length; 3 gives winMax 2 and 5 gives winMax 3,
	/// while any other value leaves winMax at its previous value. `game` selects the start score:
	/// 702/704 → 301, 703/705 → 501, 706/707 → 701, and other codes leave MaxScore unchanged.
	/// `isteam` selects 4 players instead of 2.
	/// </summary>
	public void startOpenMatch (bool isteam, int round, int game)
	{
		
		Game.Type = GameType.KATSURA;
		
		if (GamePK.CynoNixPKGameNowRound != 0)
			GamePK.CynoNixPKGameNowRound = 0;
		
		GamePK.CynoNixPKGameMaxRound = round;
		if (round == 3) {
			GamePK.winMax = 2;
		} else if (round == 5) {
			GamePK.winMax = 3;
		}


		Debug.Log ("[1winmax:]" + GamePK.winMax);
		
		GamePK.CalsaTroWinnerFlag1 = new int[round];
		GamePK.CalsaTroWinnerFlag2 = new int[round];
		
		if (game == 702 || game == 704)//301
		{
			Game.MaxRound = 10;
			Game.MaxScore = 301;
			GamePK.Game01MaxScore = GamePK.Game01MaxScoreEnum.PGameMaxScoreEnum;
			
		}
		if (game == 703 || game == 705)//501
		{
			Game.MaxRound = 15;
			Game.MaxScore = 501;
			GamePK.Game01MaxScore = GamePK.Game01MaxScoreEnum.MGameMaxScoreEnum;
			
		}
		if (game == 706 || game == 707)//701
		{
			Game.MaxRound = 15;
			Game.MaxScore = 701;
			GamePK.Game01MaxScore = GamePK.Game01MaxScoreEnum.GGameMaxScoreEnum;
			
		}
		
		
		// Reassigned after the score branches, so Game.MaxRound ends at 15 for every code,
		// including the 301 branch that set 10.
		Game.MaxRound = 15;
		// The raw game code is cast to GameType, so it needs to be a value that GameType defines.
		GamePK.MatchType = (GameType)game;
		if (isteam) {
			Game.MaxPlayer = 4;
		} else {
			Game.MaxPlayer = 2;
		}	   
		
		Game.Player = new PlayerObject[Game.MaxPlayer];
		
		GamePK.CalsaTroCode = GamePK.CalsaTroPKenum.None;//設定vspk型態為賽分
		
		// Same slot filling as startSuperVgames. For a team match GamePK.Player must already hold
		// four slots.
		for (int i = 0; i < Game.MaxPlayer; i++) {
			if (PlayerInfoPool.playerAmount != 0 && PlayerInfoPool.GetInfo (i, "member_id") != string.Empty) {
				Game.Player [i] = new PlayerObject (Game.MaxRound, PlayerType.GUEST, PlayerInfoPool.GetInfo (i, "nickname"));
				Game.Player [i].id = PlayerInfoPool.GetInfo (i, "member_id");

				GamePK.Player [i] = new PlayerObject (Game.MaxRound, PlayerType.GUEST, PlayerInfoPool.GetInfo (i, "nickname"));
				GamePK.Player [i].id = PlayerInfoPool.GetInfo (i, "member_id");

				PhotoObject.Init (PlayerInfoPool.GetInfo (i, "logo"), Game.Player [i].photoMaterial);

			} else {
				Game.Player [i] = new PlayerObject (Game.MaxRound, PlayerType.GUEST, "Player " + (i + 1));

				GamePK.Player [i] = new PlayerObject (Game.MaxRound, PlayerType.GUEST, "Player " + (i + 1));

				Game.Player [i].photoMaterial.mainTexture = (Texture)Resources.Load ("p" + (5 - i));

				GamePK.Player [i].photoMaterial.mainTexture = (Texture)Resources.Load ("p" + (5 - i));
			}
		}
		
		//設兩局勝利方歸零
		for (int k=0; k<GamePK.CynoNixPKGameMaxRound; k++) {
			for (int l=0; l<2; l++) {
				GamePK.CalsaTroWinnerFlag1 [k] = -1;
				GamePK.CalsaTroWinnerFlag2 [k] = -1;
			}
		}
		
		
		Game.LoadLevel (SceneMenu.CalsaTroPK);
	}

	/// <summary>
	/// Tic-tac-toe setup: two non-team players and 12 rounds, filled the same way as the PK setups,
	/// then loads the GameManager scene. GamePK state is left untouched.
	/// </summary>
	public void startTicTacToeGame ()
	{
		Game.Type = GameType.TICTACTOE;

		Game.IsTeam = false;
		
		Game.MaxRound = 12;

		
		Game.MaxPlayer = 2;
		Game.Player = new PlayerObject[Game.MaxPlayer];

		for (int i = 0; i < Game.MaxPlayer; i++) {
			if (PlayerInfoPool.playerAmount != 0 && PlayerInfoPool.GetInfo (i, "member_id") != string.Empty) {
				Game.Player [i] = new PlayerObject (Game.MaxRound, PlayerType.GUEST, PlayerInfoPool.GetInfo (i, "nickname"));
				Game.Player [i].id = PlayerInfoPool.GetInfo (i, "member_id");
				PhotoObject.Init (PlayerInfoPool.GetInfo (i, "logo"), Game.Player [i].photoMaterial);
			} else {
				Game.Player [i] = new PlayerObject (Game.MaxRound, PlayerType.GUEST, "Player " + (i + 1));
				Game.Player [i].photoMaterial.mainTexture = (Texture)Resources.Load ("p" + (5 - i));
			}
		}
		Game.LoadLevel (SceneMenu.GameManager);
	}
	/// <summary>
	/// Writes the current, previous and next player counts into dTxt1, tipsLeft and tipsRight with
	/// wrap-around. Example: with min 2 and max 4, cplayer 4 gives next 5 &gt; 4 → 2 and prev 3,
	/// while cplayer 2 gives prev 1 &lt; 2 → 4. A cplayer of 0 or less clears and hides all three
	/// texts.
	/// </summary>
	private void showPlayerNumTips (int cplayer, int minplayer, int maxplayer)
	{
		if (cplayer > 0) {
			
			GameObject round = GameObject.Find ("/allMenuItem/group1/BC3/third");
			// While the round ring is active the tips are left as they are, which matches
			// onPlayerTitle's early return.
			if (round.activeSelf) {
				return;
				
			}
			int nexcplayer = cplayer + 1;
			int prevcplayer = cplayer - 1;
			if (nexcplayer > maxplayer) {
				nexcplayer = minplayer;
			}
			if (prevcplayer < minplayer) {
				prevcplayer = maxplayer;
			}
			// Each label is the number followed by the localized "Select_BtnTag" suffix.
			GameObject.Find ("/MainCamera/tipsLeft").GetComponent<TextMesh> ().text = prevcplayer.ToString () + ScriptLocalization.Get ("Select_BtnTag");
			GameObject.Find ("/MainCamera/tipsRight").GetComponent<TextMesh> ().text = nexcplayer.ToString () + ScriptLocalization.Get ("Select_BtnTag");
			GameObject.Find ("/MainCamera/dTxt1").GetComponent<TextMesh> ().text = cplayer.ToString () + ScriptLocalization.Get ("Select_BtnTag");
			
			GameObject.Find ("/MainCamera/tipsLeft").GetComponent<TextMesh> ().GetComponent<MeshRenderer> ().enabled = true;
			GameObject.Find ("/MainCamera/tipsRight").GetComponent<TextMesh> ().GetComponent<MeshRenderer> ().enabled = true;
			GameObject.Find ("/MainCamera/dTxt1").GetComponent<TextMesh> ().GetComponent<MeshRenderer> ().enabled = true;
			return;
			
			
		} else {
			GameObject.Find ("/MainCamera/tipsLeft").GetComponent<TextMesh> ().text = "";
			GameObject.Find ("/MainCamera/tipsRight").GetComponent<TextMesh> ().text = "";
			GameObject.Find ("/MainCamera/dTxt1").GetComponent<TextMesh> ().text = "";
			GameObject.Find ("/MainCamera/tipsLeft").GetComponent<TextMesh> ().GetComponent<MeshRenderer> ().enabled = false;
			GameObject.Find ("/MainCamera/tipsRight").GetComponent<TextMesh> ().GetComponent<MeshRenderer> ().enabled = false;
			GameObject.Find ("/MainCamera/dTxt1").GetComponent<TextMesh> ().GetComponent<MeshRenderer> ().enabled = false;
		}
		
	}
	
}
