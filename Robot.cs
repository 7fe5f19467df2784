/*
 * Simulates where a computer player's dart lands and turns that point into a board result code.
 * Awake builds an aim point for every ring and number on a board of radius 20, plus the bearing of
 * each number's segment. SetRobot or TestSetDartsOffset then sets the scatter half-width held in
 * dartsOffset. Each GetData call adds uniform square scatter to the aim point and classifies the
 * landing point by its distance from the centre and its bearing. Codes are 0 miss, 1–20 inner
 * single, 21–40 triple, 41–60 outer single, 61–80 double, 81 bull and 82 double bull; TestGetData
 * returns a multiplier and a number instead.
 */
using UnityEngine;

public class Robot : MonoBehaviour {

	/// <summary>
	/// Board numbers in order of angle, one every 18 degrees counterclockwise from the positive x
	/// axis, so index 0 (6) lies at 0 degrees and index 5 (20) at 90 degrees, straight up.
	/// </summary>
	private int[] zone = { 6, 13, 4, 18, 1, 20, 5, 12, 9, 14,
							11, 8, 16, 7, 19, 3, 17, 2, 15, 10 };
	/// <summary>
	/// Aim radius for each ring, in the first-index order used by targetVector: 0 inner single, 1
	/// double, 2 triple, 3 outer single, which is the TimesArea value minus one.
	/// </summary>
	private Vector2[] baseTargetVector = new Vector2[4] { new Vector2 (0, 6.5f), //InSingle
														new Vector2 (0, 19f), //Double
														new Vector2 (0, 11.5f), //Triple
														new Vector2 (0, 15.5f) }; //OutSingle
	/// <summary>
	/// Aim point per ring and number, indexed [ring, number − 1]; filled once in Awake.
	/// </summary>
	private Vector2[,] targetVector = new Vector2[4, 20];

	private enum RatingType {
		SS = 0,
		S = 1,
		A = 2,
		B = 3,
		C = 4,
	}


	private enum TimesArea {
		InSingle = 1,
		Double = 2,
		Triple = 3,
		OutSingle = 4,
	}

	/// <summary>
	/// Code offset per TimesArea value minus one, so inner single adds 0, double 60, triple 20 and
	/// outer single 40; e.g. a triple 20 gives 40.
	/// </summary>
	private int[] TimesAreaDataOffset = new int[4]{ 0, 60, 20, 40 }; 
	/// <summary>
	/// Bearing in degrees for each number, at index number − 1, measured clockwise from straight
	/// up.
	/// </summary>
	private float[] zoneAngle = new float[20];
	/// <summary>
	/// Half-width of the square scatter added to every aim point; while it is 0, every throw lands
	/// exactly on its aim point.
	/// </summary>
	private float dartsOffset = 0;

	/// <summary>
	/// Scatter per game type, from the tightest (index 0) to the widest (index 4); SetRobot chooses
	/// the index from the rating.
	/// </summary>
	private float[] countUpOffset = new float[5] { 1.62f, 1.94f, 2.28f, 2.85f, 4.00f };
	private float[] OIOffset = new float[5] { 1.65f, 1.93f, 2.19f, 2.67f, 3.8f };
	private float[] cricketOffset = new float[5] { 1.65f, 2.15f, 2.75f, 3.4f, 4.65f };


	// Use this for initialization
	void Awake () {
		// Must run before SetZoneAngle, which reads row 0 of targetVector.
		SetTargetVector ();
		SetZoneAngle ();
	}
	
	private void Start() {
	}
	// Update is called once per frame
	void Update () {
	}

	private void SetTargetVector() {
		for (int i = 0; i < 4; i++) {
			for (int j = 0; j < 20; j++) {
				Vector2 tempVector = baseTargetVector [i];
				// The base vectors lie on the y axis, so the distance is just their y value, e.g.
				// 6.5 for inner single.
				float _radius = Vector2.Distance (tempVector, new Vector2 (0, 0));
				float _angle = Mathf.Deg2Rad * ((j) * 18);
				// Stores by number rather than by position; e.g. j = 5 is number 20 at 90 degrees,
				// giving (0, 6.5) in ring 0 at [0, 19].
				targetVector [i, zone [j] - 1] = new Vector2 (Mathf.Cos (_angle) * _radius, Mathf.Sin (_angle) * _radius);
			}
		}
	}

	private void SetZoneAngle() {
		for (int i = 0; i < zoneAngle.Length; i++){
			// Atan2 takes x first here, which turns the angle into a clockwise bearing from
			// straight up; number 20 at (0, 6.5) gives 0 and number 6 at (6.5, 0) gives 90.
			float _tempAngle = Mathf.Atan2 (targetVector [0, i].x, targetVector [0, i].y) * Mathf.Rad2Deg;
			// These two checks keep every bearing in the range 0 to below 360, matching the
			// windows used in GetZone.
			if (_tempAngle < 0) {
				_tempAngle += 360;
			}
			if (_tempAngle == 360) {
				_tempAngle = 0;
			}
			zoneAngle [i] = _tempAngle;
		}
	}

	/// <summary>
	/// Maps a player rating to a scatter width from the current game type's table. Ratings 1–9 take
	/// the widest value and 22–27 the second tightest; anything else (0, negatives, 28 and up)
	/// takes the tightest. E.g. rating 12 in an 01 game gives 2.67.
	/// </summary>
	public void SetRobot(int p_ranting) {
		float[] _offsetArray = new float[1] {0};
		if (EffectObject.Is01Game ()) {
			_offsetArray = OIOffset;
		} else if (EffectObject.IsCountUpGame ()) {
			_offsetArray = countUpOffset;
		} else if (EffectObject.IsCricketGame ()) {
			_offsetArray = cricketOffset;
		} else {
			// Any game type not matched above uses the cricket table.
			_offsetArray = cricketOffset;
		}

		if (p_ranting > 0 && p_ranting <= 9) {
			dartsOffset = _offsetArray [4];
		} else if(p_ranting >= 10 && p_ranting <= 15) {
			dartsOffset = _offsetArray [3];
		} else if (p_ranting >= 16 && p_ranting <= 21) {
			dartsOffset = _offsetArray [2];
		} else if (p_ranting >= 22 && p_ranting <= 27) {
			dartsOffset = _offsetArray [1];
		} else {
			dartsOffset = _offsetArray [0];
		}
	}

	/// <summary>
	/// p_hitTarget holds the ring (1 inner single, 2 double, 3 triple, 4 outer single) and the
	/// number (1–20, or 25 for the bull).
	/// </summary>
	public int GetData(int[] p_hitTarget, bool p_hasQuadruple = false) {
		// Without quadruple mode, an inner single aim is moved to the outer single ring; the
		// change is written back into the caller's array.
		if (p_hitTarget [0] == 1 && !p_hasQuadruple) {
			p_hitTarget [0] = 4;
		}

		Vector2 _tempVector2 = new Vector2 ();
		// Any bull aim targets the centre, whatever the ring value.
		if (p_hitTarget [1] == 25) {
			_tempVector2 = new Vector2 (0, 0) + new Vector2 (Random.Range (-dartsOffset, dartsOffset), Random.Range (-dartsOffset, dartsOffset));
		} else {
			_tempVector2 = targetVector [p_hitTarget[0] - 1, p_hitTarget[1] - 1] + 
				new Vector2 (Random.Range (-dartsOffset, dartsOffset), Random.Range (-dartsOffset, dartsOffset));
		}
		int _tempData = -1;

		// Checked from the centre outward; reaching the else means the distance is above 2 and at
		// most 20, so GetTimesArae always matches one band.
		if (IsDBull (_tempVector2)) {
			_tempData = 82;
		} else if (IsBull (_tempVector2)) {
			_tempData = 81;
		} else if (IsMiss (_tempVector2)) {
			_tempData = 0; // miss
		} else {
			TimesArea _timesArea = GetTimesArae (_tempVector2);
			int _zone = GetZone (_tempVector2);
			_tempData = _zone + TimesAreaDataOffset [(int)_timesArea - 1];
		}
		return _tempData;
	}

	/// <summary>
	/// Same as the other GetData but without the inner-single remap; p_timesArea must be 1–4 for
	/// numbers other than 25.
	/// </summary>
	public int GetData(int p_timesArea, int p_zone) {
		Vector2 _tempVector2 = new Vector2 ();
		if (p_zone == 25) {
			_tempVector2 = new Vector2 (0, 0) + new Vector2 (Random.Range (-dartsOffset, dartsOffset), Random.Range (-dartsOffset, dartsOffset));
		} else {
			_tempVector2 = targetVector [p_timesArea-1, p_zone-1] +
				new Vector2 (Random.Range (-dartsOffset, dartsOffset), Random.Range (-dartsOffset, dartsOffset));
		}
		int _tempData = -1;

		if (IsDBull (_tempVector2)) {
			_tempData = 82;
		} else if (IsBull (_tempVector2)) {
			_tempData = 81;
		} else if (IsMiss (_tempVector2)) {
			_tempData = 0; // miss
		} else {
			TimesArea _timesArea = GetTimesArae (_tempVector2);
			int _zone = GetZone (_tempVector2);
			_tempData = _zone + TimesAreaDataOffset [(int)_timesArea - 1];
		}
		return _tempData;
	}



	public void TestSetDartsOffset(float p_dartsOffset) {
		dartsOffset = p_dartsOffset;
	}

	/// <summary>
	/// Returns [multiplier, number] so that their product is the score: a miss gives [0, 0], either
	/// bull ring gives [2, 25], and outer single has multiplier 1. E.g. a triple 19 gives [3, 19],
	/// worth 57.
	/// </summary>
	public int[] TestGetData(int p_timesArea, int p_zone) {

		Vector2 _tempVector2 = new Vector2 ();
		if (p_zone == 25) {
			_tempVector2 = new Vector2 (0, 0) + new Vector2 (Random.Range (-dartsOffset, dartsOffset), Random.Range (-dartsOffset, dartsOffset));
		} else {
			_tempVector2 = targetVector [p_timesArea-1, p_zone-1] +
				new Vector2 (Random.Range (-dartsOffset, dartsOffset), Random.Range (-dartsOffset, dartsOffset));
		}
		int[] _tempData = new int[2];

		if (IsDBull (_tempVector2)) {
			_tempData[0] = 2;
			_tempData[1] = 25;
		} else if (IsBull (_tempVector2)) {
			_tempData[0] = 2;
			_tempData[1] = 25;
		} else if (IsMiss (_tempVector2)) {
			_tempData[0] = 0;
			_tempData[1] = 0;
		} else {
			TimesArea _timesArea = GetTimesArae (_tempVector2);
			int _zone = GetZone (_tempVector2);
			// Only OutSingle's enum value (4) differs from its multiplier.
			_tempData[0] = _timesArea == TimesArea.OutSingle ? 1 : (int)_timesArea; 
			_tempData[1] = _zone;
		}
		return _tempData;
	}

	/// <summary>
	/// Returns the number whose ±9 degree window holds the bearing. Number 20's window runs from −9
	/// to 9, so a bearing such as 355 matches nothing and falls back to the default 20.
	/// </summary>
	private int GetZone(Vector2 p_hitVector2) {
		int _tempZone = 20;
		float _atan = Mathf.Atan2(p_hitVector2.x, p_hitVector2.y) * Mathf.Rad2Deg;
		if (_atan < 0) {
			_atan += 360;
		}
		for (int i = 0; i < zoneAngle.Length; i++) {
			if(_atan >= zoneAngle[i]-9 && _atan < zoneAngle[i]+9) {
				_tempZone = i + 1;
				break;
			}
		}
		return _tempZone;
	}

	/// <summary>
	/// The bull band is radius above 0.5 up to 2; callers test the double bull inside it first.
	/// </summary>
	private bool IsBull(Vector2 p_hitVector2) {
		if (Vector2.Distance (p_hitVector2, new Vector2 (0, 0)) > 0.5f 
			&& Vector2.Distance (p_hitVector2, new Vector2 (0, 0)) <= 2) {
			return true;
		}
		return false;
	}

	private bool IsDBull(Vector2 p_hitVector2) {
		if (Vector2.Distance (p_hitVector2, new Vector2 (0, 0)) <= 0.5f) {
			return true;
		}
		return false;
	}

	private bool IsMiss(Vector2 p_hitVector2) {
		if (Vector2.Distance (p_hitVector2, new Vector2 (0, 0)) > 20) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Bands by distance: inner single above 2 up to 10.5, triple up to 12.5, outer single up to
	/// 18, double up to 20.
	/// </summary>
	private TimesArea GetTimesArae(Vector2 p_hitVector2) {
		TimesArea _tempTimesArea = TimesArea.InSingle;
		if (Vector2.Distance (p_hitVector2, new Vector2 (0, 0)) > 2 
			&& Vector2.Distance (p_hitVector2, new Vector2 (0, 0)) <= 10.5f) {
			_tempTimesArea = TimesArea.InSingle;
		} else if (Vector2.Distance (p_hitVector2, new Vector2 (0, 0)) > 10.5f
			&& Vector2.Distance (p_hitVector2, new Vector2 (0, 0)) <= 12.5f) {
			_tempTimesArea = TimesArea.Triple;
		} else if (Vector2.Distance (p_hitVector2, new Vector2 (0, 0)) > 12.5f
			&& Vector2.Distance (p_hitVector2, new Vector2 (0, 0)) <= 18) {
			_tempTimesArea = TimesArea.OutSingle;
		} else if (Vector2.Distance (p_hitVector2, new Vector2 (0, 0)) > 18
			&& Vector2.Distance (p_hitVector2, new Vector2 (0, 0)) <= 20) {
			_tempTimesArea = TimesArea.Double;
		}
		return _tempTimesArea;
	}
}
