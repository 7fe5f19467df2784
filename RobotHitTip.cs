/*
 * Shows a robot's aim and hit on a small board overlay built from 82 images, one per Robot result
 * code. Image index is code − 1: 0–19 inner single, 20–39 triple, 40–59 outer single, 60–79
 * double, 80 bull and 81 double bull. AimTarget lights and pulses the aimed segment and remembers
 * it in preAimNumber. HitTarget then hides that aim and shows the hit segment with a shrinking
 * pop, while ClearAimZone hides the aim when no hit replaced it. ClearBoard hides everything and
 * allows three new aims, and Init, ShowBoard and HideBoard place, slide and hide the overlay
 * according to the active scene's name.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class RobotHitTip : MonoBehaviour {

	/// <summary>
	/// Six textures in the order inner single, triple, outer single, double, bull, double bull;
	/// hitTexture uses the same order.
	/// </summary>
	[SerializeField]
	private Texture[] aimTexture;
	[SerializeField]
	private Texture[] hitTexture;
	[SerializeField]
	private RawImage[] zone = new RawImage[82];
	/// <summary>
	/// Image of the latest aim, read by HitTarget and ClearAimZone.
	/// </summary>
	private int preAimNumber;

	public int tempZone;
	public int tempTimes;
	public int dataaa;

	/// <summary>
	/// Number of aims shown since the last ClearBoard.
	/// </summary>
	private int aimCount = 0;
	[SerializeField]
	private UTweenPosition uTweenPosition;
	private Scene scene;



	// Use this for initialization
	void Start () {
	}

	private void AAA() {
		for (int i = 0; i < 82; i++) {
			zone [i].GetComponent<UTweenColor> ().enabled = false;
			zone [i].GetComponent<UTweenColor> ().Duration = 0.45f;
			zone [i].GetComponent<UTweenColor> ().Form = new Color32 (255,255,255,100);
			zone [i].GetComponent<UTweenColor> ().To = new Color32 (255,0,0,255);
		}
	}
	
	// Update is called once per frame
	void Update () {
	}

	public void AimTarget(int p_timesArea, int p_zone, bool p_hasQuadruple = false) {
		// Accepts at most three aims between ClearBoard calls; the fourth and later calls return
		// before anything is shown.
		if (aimCount > 2)
			return;

		aimCount++;
		int _targetNumber = 0;
		// A bull aim picks its image by ring: 2 is the double bull (81), 1 the bull (80).
		if (p_timesArea == 2 && p_zone == 25) {
			zone [81].texture = aimTexture [5];
			zone [81].enabled = true;
			preAimNumber = 81;
			_targetNumber = 81;
		} else if (p_timesArea == 1 && p_zone == 25) {
			zone [80].texture = aimTexture [4];
			zone [80].enabled = true;
			preAimNumber = 80;
			_targetNumber = 80;
		} else {
			_targetNumber = p_zone - 1;
			int _textureNumber = 0;
			// Same remap as Robot.GetData, so without quadruple mode an inner single aim lights
			// the outer single segment.
			if (p_timesArea == 1 && !p_hasQuadruple) {
				p_timesArea = 4;
			}
			if (p_timesArea == 1) { // inSingle
				_textureNumber = 0;
			} else if (p_timesArea == 2) { // Double
				// Offsets match Robot's code ranges; e.g. a triple 20 aim lights image 19 + 20 =
				// 39.
				_targetNumber += 60;
				_textureNumber = 3;
			} else if (p_timesArea == 3) { // Triple
				_targetNumber += 20;
				_textureNumber = 1;
			} else if (p_timesArea == 4) { // outSingle
				_targetNumber += 40;
				_textureNumber = 2;
			}
			zone [_targetNumber].texture = aimTexture [_textureNumber];
			zone [_targetNumber].enabled = true;
			preAimNumber = _targetNumber;
		}
		// The colour tween makes the aimed image pulse until HitTarget or ClearAimZone disables
		// it.
		zone [_targetNumber].GetComponent<UTweenColor> ().enabled = true;
	}

	public void HitTarget(int p_data) {
		// Stops and hides the aim first and resets its colour, since the tween may have left it
		// part-way. If the hit lands on the aimed image, that image is shown again below with the
		// hit texture.
		zone [preAimNumber].GetComponent<UTweenColor> ().enabled = false;
		zone [preAimNumber].enabled = false;
		zone [preAimNumber].color = new Color (1f, 1f, 1f, 1f);
		// Code 0 is a miss: the aim is cleared, but nothing is shown and no effect runs.
		if (p_data == 0) {
		} else if (p_data == 81) { //bull
			zone [p_data - 1].texture = hitTexture [4];
			zone [p_data - 1].enabled = true;
		} else if (p_data == 82) { //dball
			zone [p_data - 1].texture = hitTexture [5];
			zone [p_data - 1].enabled = true;
		} else {
			int _textureNumber = 0;
			// Ranges follow Robot's codes: 1–20, 21–40, 41–60 and 61–80.
			if (p_data <= 20) { // inSingle
				_textureNumber = 0;
			} else if (p_data <= 40) { // Triple
				_textureNumber = 1;
			} else if (p_data <= 60) { // outSingle
				_textureNumber = 2;
			} else if (p_data <= 80) { // Double
				_textureNumber = 3;
			}
			zone [p_data- 1].texture = hitTexture [_textureNumber];
			zone [p_data- 1].enabled = true;
		}
		if (p_data > 0) {
			StartCoroutine (IE_HitTargetEffect (p_data));
		}
	}

	/// <summary>
	/// Pops the hit image from scale 1.5 back to 1, shrinking by 4 per second, so the effect lasts
	/// about 0.125 s; the final line removes the last frame's overshoot.
	/// </summary>
	private IEnumerator IE_HitTargetEffect(int p_data) {
		Vector3 _tempVector3 = new Vector3 (1.5f, 1.5f, 1.5f);
		float _speed = 4f;
		Vector3 _reduceLength = new Vector3 (0,0,0);
		while (_tempVector3.x > 1f) {
			_reduceLength.x = Time.deltaTime * _speed;
			_reduceLength.y = Time.deltaTime * _speed;
			_reduceLength.z = Time.deltaTime * _speed;
			_tempVector3 -= _reduceLength;
			zone [p_data - 1].transform.localScale = _tempVector3;
			yield return null;
		}
		zone [p_data - 1].transform.localScale = new Vector3 (1, 1, 1);
	}

	public void ClearBoard() {
		for (int i = 0; i < zone.Length; i++) {
			zone [i].enabled = false;
		}
		// Resetting the count lets AimTarget show new aims.
		aimCount = 0;
	}

	/// <summary>
	/// Leaves the remembered image alone if it now shows a hit texture, so a hit that landed on the
	/// aimed segment stays visible.
	/// </summary>
	public void ClearAimZone() {
		for (int i = 0; i < aimTexture.Length; i++) {
			if (zone [preAimNumber].texture == hitTexture [i]) {
				return;
			}
		}
		zone [preAimNumber].GetComponent<UTweenColor> ().enabled = false;
		zone [preAimNumber].enabled = false;
	}

	public void ShowBoard() {
		// Scene names pick a start point and a slide target; in any other scene the overlay is
		// only activated and the tween reruns with its previous settings.
		scene = SceneManager.GetActiveScene();
		gameObject.SetActive (true);
		if (scene.name == "OI") // OI
		{
			transform.GetComponent<RectTransform> ().anchoredPosition = new Vector3 (632, -154);
			// Keeps the x and y just set and moves z to the scene's depth.
			transform.GetComponent<RectTransform> ().localPosition = new Vector3 (transform.GetComponent<RectTransform> ().localPosition.x, transform.GetComponent<RectTransform> ().localPosition.y, -90);
			uTweenPosition.Form = new Vector3 (632, -154, 0);
			uTweenPosition.To = new Vector3 (350, -90, 0);
		} else if (scene.name == "Cricket") // Cricket
		{
			transform.GetComponent<RectTransform> ().localPosition = new Vector3 (1164, -297, 0);
			transform.GetComponent<RectTransform> ().localPosition = new Vector3 (transform.GetComponent<RectTransform> ().localPosition.x, transform.GetComponent<RectTransform> ().localPosition.y, -124);
			uTweenPosition.Form = new Vector3 (1164,-297, 0);
			uTweenPosition.To = new Vector3 (637,-120, 0);
		} else if (scene.name == "GameManager_resource")
		{
			transform.GetComponent<RectTransform> ().localPosition = new Vector3 (1235, -334, 0);
			transform.GetComponent<RectTransform> ().localPosition = new Vector3 (transform.GetComponent<RectTransform> ().localPosition.x, transform.GetComponent<RectTransform> ().localPosition.y, -500);
			uTweenPosition.Form = new Vector3 (1235,-334, 0);
			uTweenPosition.To = new Vector3 (697,-180, 0);
		}

		// Enabling the tween starts the slide from Form to To.
		uTweenPosition.enabled = true;
	}

	public void HideBoard(bool p_immediately = false) {
		scene = SceneManager.GetActiveScene();
		// With p_immediately the overlay goes inactive at once; otherwise it slides out and
		// IE_HideBoard deactivates it 0.2 s later.
		if (p_immediately) {
			gameObject.SetActive (false);
		} else {
			if (scene.name == "OI") // OI
			{
				transform.GetComponent<RectTransform> ().anchoredPosition = new Vector3 (632, -154);
				transform.GetComponent<RectTransform> ().localPosition = new Vector3 (transform.GetComponent<RectTransform> ().localPosition.x, transform.GetComponent<RectTransform> ().localPosition.y, -90);
				uTweenPosition.Form = new Vector3 (332, -154, 0);
				uTweenPosition.To = new Vector3 (632, -154, 0);
			} else if (scene.name == "Cricket") // Cricket
			{
				transform.GetComponent<RectTransform> ().localPosition = new Vector3 (637, -297, 0);
				transform.GetComponent<RectTransform> ().localPosition = new Vector3 (transform.GetComponent<RectTransform> ().localPosition.x, transform.GetComponent<RectTransform> ().localPosition.y, -124);
				uTweenPosition.Form = new Vector3 (637, -297, 0);
				uTweenPosition.To = new Vector3 (1164, -297, 0);
			} else if (scene.name == "GameManager_resource")
			{
				transform.GetComponent<RectTransform> ().localPosition = new Vector3 (697, -334, 0);
				transform.GetComponent<RectTransform> ().localPosition = new Vector3 (transform.GetComponent<RectTransform> ().localPosition.x, transform.GetComponent<RectTransform> ().localPosition.y, -500);
				uTweenPosition.Form = new Vector3 (697, -334, 0);
				uTweenPosition.To = new Vector3 (1235, -334, 0);
			}
			StartCoroutine (IE_HideBoard());
		}
		uTweenPosition.enabled = true;
	}

	private IEnumerator IE_HideBoard() {
		yield return new WaitForSeconds (0.2f);
		gameObject.SetActive (false);
	}

	/// <summary>
	/// Reparents the overlay into the scene's UI and sets its sibling index, which fixes its draw
	/// order. It then clears the board and sets position and scale; scenes other than the three
	/// named are left unchanged.
	/// </summary>
	public void Init() {
		scene = SceneManager.GetActiveScene();
		if (scene.name == "OI") // OI
		{
			transform.SetParent (GameObject.Find ("UI").transform, false);
			transform.SetSiblingIndex (27);
			ClearBoard ();
			transform.localPosition = new Vector3 (332, -154, 0);
			transform.localScale = new Vector3 (0.6f, 0.6f, 1f);
		} else if (scene.name == "Cricket") // Cricket
		{
			transform.SetParent (GameObject.Find ("UI").transform, false);
			transform.SetSiblingIndex (25);
			ClearBoard ();
			transform.localPosition = new Vector3 (637,-297, 0);
			transform.localScale = new Vector3(1.2f, 1.2f, 1f);
		} else if (scene.name == "GameManager_resource")
		{
			transform.SetParent (GameObject.Find ("UIManager/GamesContainer").transform.GetChild (0).transform, false);
			transform.SetSiblingIndex (17);
			ClearBoard ();
			transform.localPosition = new Vector3 (697,-334, 0);
			transform.localScale = new Vector3 (1.2f, 1.2f, 1f);
		}
	}
}
