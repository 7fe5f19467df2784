/*
 * Handles clicks on in-game buttons and routes each one to the system that runs the current game
 * mode. OnMouseDown chooses an action by the clicked object's name: return dart, skip, open or
 * close settings, tip, or quit. Mode checks read the static Game.Type and, for PK and KOTH
 * matches, the inner GamePK.Type. Some actions set Message.Recv, and others call OISystem,
 * cricketSystem or gameDoublePractice, found by scene path. Start must find the camera and dialog
 * before ExitGame runs.
 */
using System;
using UnityEngine;

public class gameEvent : MonoBehaviour
{
	private Transform mainCamera;
	private Transform messageQuitGame;
	private string mainCameraStringUrl = "MainCamera";
	private string messageQuitGameStringUrl = "MessageObject";

	// Use this for initialization
	void Start ()
	{
		mainCamera = GameObject.Find (mainCameraStringUrl).transform;
		// Takes the child at index 2 of the object named MessageObject. This throws if either
		// object is not found or that object has fewer than three children.
		messageQuitGame = GameObject.Find (messageQuitGameStringUrl).transform.GetChild (2).transform;
	}

	public void ReturnDart ()
	{
		// X01, alone or as the inner game of a PK or KOTH match, returns darts by setting the
		// message value.
		if (Game.Type == GameType.X01 || (Game.Type == GameType.PK 
		  && GamePK.Type == GameType.X01) || 
		    (Game.Type == GameType.KOTH 
			&& GamePK.Type == GameType.X01)) {
			Message.Recv = (int)MessageType.MESSAGE_RETURN_DART;
		} else if (Game.Type == GameType.CHECKOUT121
			|| Game.Type == GameType.CHECKOUT141
			|| Game.Type == GameType.CHECKOUT161
			|| Game.Type == GameType.CHECKOUT181
			|| Game.Type == GameType.CHECKOUT201
			|| Game.Type == GameType.HalveIt
			|| (Game.Type == GameType.PK && (GamePK.Type == GameType.CHECKOUT121
			    || GamePK.Type == GameType.CHECKOUT141
			    || GamePK.Type == GameType.CHECKOUT161))
			|| (Game.Type == GameType.KOTH && (GamePK.Type == GameType.CHECKOUT121
			    || GamePK.Type == GameType.CHECKOUT141
			    || GamePK.Type == GameType.CHECKOUT161))) {
			// OI
			if (DevelopMenu.NewOIGame) {
				// With NewOIGame on, these modes use the same message path as X01; otherwise the
				// OISystem on the root MainCamera handles the return. For PK and KOTH, only the
				// 121, 141 and 161 checkouts take this branch.
				Message.Recv = (int)MessageType.MESSAGE_RETURN_DART;
			} else {
				GameObject.Find ("/MainCamera").GetComponent<OISystem> ().returnDart ();
			}
		} else if (Game.Type == GameType.Cricket
			|| Game.Type == GameType.AdvancedCricket
			|| Game.Type == GameType.CutThroatCricket
			|| Game.Type == GameType.NMCricket
			|| Game.Type == GameType.PowerCricket
			|| (Game.Type == GameType.PK && GamePK.Type == GameType.Cricket)
			|| (Game.Type == GameType.KOTH && GamePK.Type == GameType.Cricket)) {
			// 板球
			GameObject.Find ("/view").GetComponent<cricketSystem> ().returnDart ();
		} else {
			// NTW
			Message.Recv = (int)MessageType.MESSAGE_RETURN_DART;
		}
	}

	public void SkipRound ()
	{
		Message.Recv = (int)MessageType.MESSAGE_MOUSE_DOWN;
	}

	public void ExitGame ()
	{
		// Stops any calls scheduled with Invoke on this component before the quit dialog opens.
		this.CancelInvoke ();
		float x = messageQuitGame.position.x;
		float y = messageQuitGame.position.y;
		// Sets the dialog's z to 2 more than the camera's z, or 1 less in the GameManager_resource
		// scene. For example, a camera z of -10 gives -8, or -11 there. The dialog keeps its own x
		// and y.
		float z = mainCamera.position.z + 2;
		if (Application.loadedLevelName == "GameManager_resource") {
			z -= 3;
		}
		messageQuitGame.position = new Vector3 (x, y, z);
		messageQuitGame.gameObject.SetActive (true);
	}

	public void OpenSetting ()
	{
		// While EffectObject reports the game frozen, OISystem gets the request whatever the mode.
		if (Game.Type == GameType.CHECKOUT121
			|| Game.Type == GameType.CHECKOUT141
			|| Game.Type == GameType.CHECKOUT161
			|| Game.Type == GameType.CHECKOUT181
			|| Game.Type == GameType.CHECKOUT201
			|| Game.Type == GameType.HalveIt
			|| EffectObject.IsFreezeGame()
			|| (Game.Type == GameType.PK && (GamePK.Type == GameType.CHECKOUT121
			    || GamePK.Type == GameType.CHECKOUT141
			    || GamePK.Type == GameType.CHECKOUT161))
			|| (Game.Type == GameType.KOTH && (GamePK.Type == GameType.CHECKOUT121
			    || GamePK.Type == GameType.CHECKOUT141
			    || GamePK.Type == GameType.CHECKOUT161))) {
			GameObject.Find ("/MainCamera").GetComponent<OISystem> ().changeOpen ();
		} else if (Game.Type == GameType.Tactical
			|| Game.Type == GameType.Cricket) {
			// "view" without a leading slash matches an object of that name anywhere in the
			// hierarchy, unlike the root-only path in ReturnDart.
			GameObject.Find ("view").GetComponent<cricketSystem> ().onBtnSetting ();
		} else if (Game.Type == GameType.ShootingStar) {
			// Uses the gameDoublePractice on the first child of GamesContainer. Game types not
			// matched above open nothing.
			GameObject.Find ("UIManager/GamesContainer").transform.GetChild (0).GetComponent<gameDoublePractice> ().OpenSettingMenu ();
		}
	}

	public void OnMouseDown ()
	{
		if (transform.gameObject.name == "backBtn") {
			ExitGame ();
		} else if (transform.gameObject.name == "ReturnBtn") {
			ReturnDart ();
		} else if (transform.gameObject.name == "OpenBtn"
			|| transform.gameObject.name == "ButtonIn") {
			OpenSetting ();
		} else if (transform.gameObject.name == "CloseBtn"
			|| transform.gameObject.name == "ButtonOut") {
			// Close only acts for the OI modes; in other modes CloseBtn and ButtonOut do nothing.
			if (Game.Type == GameType.CHECKOUT121
				|| Game.Type == GameType.CHECKOUT141
				|| Game.Type == GameType.CHECKOUT161
				|| Game.Type == GameType.CHECKOUT181
				|| Game.Type == GameType.CHECKOUT201
				|| Game.Type == GameType.HalveIt
				|| (Game.Type == GameType.PK && (GamePK.Type == GameType.CHECKOUT121
				    || GamePK.Type == GameType.CHECKOUT141
				    || GamePK.Type == GameType.CHECKOUT161))
				|| (Game.Type == GameType.KOTH && (GamePK.Type == GameType.CHECKOUT121
				    || GamePK.Type == GameType.CHECKOUT141
				    || GamePK.Type == GameType.CHECKOUT161))) {
				GameObject.Find ("/MainCamera").GetComponent<OISystem> ().changeClose ();
			}
		} else if (transform.gameObject.name == "tipBtn"
			|| transform.gameObject.name == "RemoveDartsTips") {
			// These buttons send the same MESSAGE_MOUSE_DOWN value that SkipRound sends.
			Message.Recv = (int)MessageType.MESSAGE_MOUSE_DOWN;
		} else if (transform.gameObject.name == "redBtn") {
			SkipRound ();
		} else if (transform.gameObject.name == "cricketMarkBtn") {
			Message.Recv = (int)MessageType.MESSAGE_MOUSE_DOWN;
		} else if (transform.gameObject.name == "showwinredBtn") {
			Message.Recv = (int)MessageType.MESSAGE_MOUSE_DOWN;
		}
					
	}
}
