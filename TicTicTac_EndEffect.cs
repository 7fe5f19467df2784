/*
 * Plays a win animation: an airplane image flies along the winning line of a three-by-three grid
 * while sparks spawn behind it. Play maps the line id to start and end anchored positions and a
 * rotation and picks a texture from the winner. It then starts a coroutine that moves the plane
 * linearly over AirPlaneFlyTime. Sparks appear at the start, once past half the flight time and at
 * the end, and each is destroyed after 0.47 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TicTicTac_EndEffect : MonoBehaviour {

	[SerializeField]
	private GameObject sparkObj;

	[SerializeField]
	private RectTransform airPlane;
	[SerializeField]
	private Texture redAirPlane;
	[SerializeField]
	private Texture blueAirPlane;

	private Vector2 _startPosition;
	private Vector2 _endPosition;

	[SerializeField]
	private float AirPlaneFlyTime = 0.7f;



	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}


	public void Play(int p_winnerPlayer,int p_GameOverLine)
	{
		_startPosition = GetStartPosition (p_GameOverLine);
		_endPosition = GetEndPosition (p_GameOverLine);
		SetAirPlaneRotation (p_GameOverLine);
		SetAirPlaneColor (p_winnerPlayer);

		// The positions are also kept in fields, and the coroutine reads _startPosition, which
		// holds the same value as the argument passed here. A second Play before the first ends
		// starts another coroutine that moves the same plane.
		StartCoroutine (IE_Play (_startPosition, _endPosition));
	}

	IEnumerator IE_Play(Vector2 p_startPosition,Vector2 p_endPosition)
	{		
		float _tempTime = 0f;
		float _percent = 0f;
		bool _IsCreateSpark = false;


		airPlane.gameObject.SetActive (true);
		airPlane.anchoredPosition = p_startPosition;
		CreateSpark ();

		while (_tempTime < AirPlaneFlyTime) 
		{
			// The loop tests the time before adding deltaTime, so _percent stays below 1 inside
			// it. At 0.7 s and 60 fps the last step is near 0.69/0.7, and the plane is hidden at
			// that point rather than exactly at p_endPosition.
			_percent = _tempTime / AirPlaneFlyTime;
			airPlane.anchoredPosition = _startPosition + (p_endPosition - p_startPosition) * _percent;

			_tempTime += Time.deltaTime;

			// The flag allows only one middle spark, made on the first frame after 0.35 s with the
			// default 0.7 s flight.
			if (_tempTime > AirPlaneFlyTime / 2f && _IsCreateSpark == false) {
				CreateSpark ();
				_IsCreateSpark = true;
			}
			yield return null;
		}

		// The last spark sits at the plane's final interpolated position, just before the plane is
		// hidden.
		CreateSpark ();

		airPlane.gameObject.SetActive (false);
	}



	void SetAirPlaneColor(int p_winnerPlayer)
	{
		// Player 0 gets the red plane; any other value gets the blue one.
		if (p_winnerPlayer == 0) {
			airPlane.GetComponent<RawImage> ().texture = redAirPlane;
		} else {
			airPlane.GetComponent<RawImage> ().texture = blueAirPlane;
		}
	}

	void CreateSpark()
	{
		GameObject objSpark = (GameObject)Instantiate (sparkObj);
		// Setting parent this way keeps world scale, so the scale is reset to 1 below. Sibling
		// index 0 makes the UI draw the spark before, and so behind, the other children.
		objSpark.transform.parent = transform;
		objSpark.transform.SetSiblingIndex (0);
		objSpark.GetComponent<RectTransform>().anchoredPosition = airPlane.anchoredPosition;
		objSpark.transform.localScale = new Vector3 (1f, 1f, 1f);

		Destroy (objSpark.gameObject, 0.47f);
	}
		
	void SetAirPlaneRotation(int p_GameOverLine)
	{
		// A line id not listed here leaves the plane's previous rotation in place.
		switch (p_GameOverLine) 
		{
		case (int)TicTicTacSystem.allLine.Left_L1:
		case (int)TicTicTacSystem.allLine.Left_L2:
		case (int)TicTicTacSystem.allLine.Left_L3:
			airPlane.rotation = Quaternion.Euler(0, 0, 45);
			break;

		case (int)TicTicTacSystem.allLine.Right_L1:
		case (int)TicTicTacSystem.allLine.Right_L2:
		case (int)TicTicTacSystem.allLine.Right_L3:
			airPlane.rotation = Quaternion.Euler(0, 0, -45);
			break;

		case (int)TicTicTacSystem.allLine.Cross_L1:
			airPlane.rotation = Quaternion.Euler(0, 0, -95);
			break;

		case (int)TicTicTacSystem.allLine.Cross_L2:			
			airPlane.rotation = Quaternion.Euler(0, 0, 0);
			break;
		}
	}


	Vector2 GetStartPosition(int p_GameOverLine)
	{		
		Vector2 TempPos =new Vector2(0,0);

		// An unlisted id gives (0,0) here and in GetEndPosition, so the plane stays at the origin.
		// For example, Left_L2 runs from (-2.22, -268.2) up to (-2.22, 261.5), a vertical pass at
		// the middle x. Right lines cross from x -270 to 265.56 at three heights, and the Cross
		// lines join opposite corners.
		switch(p_GameOverLine)
		{
		case (int)TicTicTacSystem.allLine.Left_L1:
			TempPos = new Vector2(-270, -268);
			break;

		case (int)TicTicTacSystem.allLine.Left_L2:
			TempPos = new Vector2(-2.22f, -268.2f);
			break;

		case (int)TicTicTacSystem.allLine.Left_L3:
			TempPos = new Vector2(265.56f, -268.2f);
			break;

		case (int)TicTicTacSystem.allLine.Right_L1:
			TempPos = new Vector2(-270, 261.5f);
			break;

		case (int)TicTicTacSystem.allLine.Right_L2:
			TempPos = new Vector2(-270, -3.35f);
			break;

		case (int)TicTicTacSystem.allLine.Right_L3:
			TempPos = new Vector2(-270, -268);
			break;

		case (int)TicTicTacSystem.allLine.Cross_L1:
			TempPos = new Vector2(-270, 261.5f);
			break;

		case (int)TicTicTacSystem.allLine.Cross_L2:
			TempPos = new Vector2(-270, -268);
			break;
		}
		return TempPos;
	}

	Vector2 GetEndPosition(int p_GameOverLine)
	{		
		Vector2 TempPos =new Vector2(0,0);

		switch(p_GameOverLine)
		{
		case (int)TicTicTacSystem.allLine.Left_L1:
			TempPos = new Vector2(-270, 261.5f);
			break;

		case (int)TicTicTacSystem.allLine.Left_L2:
			TempPos = new Vector2(-2.22f, 261.5f);
			break;

		case (int)TicTicTacSystem.allLine.Left_L3:
			TempPos = new Vector2(265.56f, 261.5f);
			break;

		case (int)TicTicTacSystem.allLine.Right_L1:
			TempPos = new Vector2(265.56f, 261.5f);
			break;

		case (int)TicTicTacSystem.allLine.Right_L2:
			TempPos = new Vector2(265.56f, -3.35f);
			break;

		case (int)TicTicTacSystem.allLine.Right_L3:
			TempPos = new Vector2(265.56f, -268.2f);
			break;

		case (int)TicTicTacSystem.allLine.Cross_L1:
			TempPos = new Vector2(265.56f, -268.2f);
			break;

		case (int)TicTicTacSystem.allLine.Cross_L2:
			TempPos = new Vector2(265.56f, 261.5f);
			break;
		}
		return TempPos;
	}
}
