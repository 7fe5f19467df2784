/*
 * Tunes a robot's scatter by simulating many games with the Robot on the same object and rating
 * each game against PPD or marks-per-round thresholds. Each coroutine sets a scatter with
 * TestSetDartsOffset and throws darts with TestGetData. It then counts games per rating in
 * gameRating and refreshes gameRatingPercent for the Inspector. IE_Cricket and IE_CountUp repeat
 * whole runs, lowering the scatter by offsetByOne each time, until the overall average lands in
 * the target rating's band; IE_OI makes a single run. Start must run first, since it fetches the
 * Robot.
 */
using UnityEngine;
using System.Collections;

public class RobotSimulation : MonoBehaviour {

	private Robot robot;

	[Header("--------------------------------------")]
	[Header("最後的偏移植")]
	[SerializeField]
	private float endOffset;

	[Header("計算多少場")]
	[SerializeField]
	private int gameCount = 100000;
	[Header("一場多少局")]
	[SerializeField]
	private int gameLeg = 20;


	[Header("目標等級")]
	[SerializeField]
	private int targetRating = 10;
	[Header("目標準確率")]
	[SerializeField]
	private int targetAccuracy = 10;

	[Header("初始偏移值")]
	[SerializeField]
	private float startOffset = 1.0f;
	[Header("每次修正的偏移值")]
	[SerializeField]
	private float offsetByOne = 0.1f;

	[Header("等級場次")]
	[SerializeField]
	private float[] gameRating = new float[28];

	/// <summary>
	/// gameRating expressed as a percentage of gameCount.
	/// </summary>
	[Header("等級百分比")]
	[Range(0,100)]
	public float[] gameRatingPercent = new float[28];

	// PPD 10.44 ~ 44.99
	private float[] ratingPPD = new float[28] { 10.44f, 11.69f, 12.94f, 14.19f, 15.44f, 16.69f, 17.94f, 19.24f, 20.54f, 21.84f,
		23.14f, 24.44f, 25.74f, 27.09f, 28.44f, 29.79f, 31.14f, 32.49f, 33.84f, 35.19f, 36.59f, 37.99f, 39.39f, 40.79f, 
		42.19f, 43.59f, 44.99f, 60.00f};

	// Marks per round 1.09 ~ 9.0
	private float[] ratingMPR = new float[28] { 1.09f, 1.19f, 1.3f, 1.42f, 1.54f, 1.66f,1.78f, 1.9f, 2.02f, 2.14f,
		2.29f, 2.44f, 2.59f, 2.74f, 2.89f, 3.04f, 3.19f, 3.34f, 3.49f, 3.69f,3.89f, 4.09f, 4.39f, 4.69f, 4.99f, 5.49f, 5.99f, 9f};
	// Use this for initialization
	void Start () {
		robot = this.GetComponent<Robot>();
	}
	
	// Update is called once per frame
	void Update () {
	}

	private IEnumerator IE_OI() {
		print ("Start");

		float _nowDartOffset = startOffset;
		float _gameScore_II = 0f;
		float _gameNowScore = 501;
		int _hitDartsCount = 0;
		int _allHitDartsCount = 0;
		gameRating = new float[28];
		gameRatingPercent = new float[28];
		_hitDartsCount = 0;
		_allHitDartsCount = 0;
		float _StartTime = Time.realtimeSinceStartup;
		float _preTime = Time.realtimeSinceStartup;
		int _nowGameCount = 0;
		int _gameScore = 0;
		_gameScore_II = 0;
		// Starts one step below startOffset, so the first run already uses startOffset −
		// offsetByOne.
		_nowDartOffset -= offsetByOne;
		endOffset = _nowDartOffset;
		robot.TestSetDartsOffset (endOffset);
		while (_nowGameCount < gameCount) {
			// With 50 or more left, every dart aims the double bull. A dart that would take the
			// score below zero is thrown and counted but scores nothing.
			if (_gameNowScore >= 50) {
				int[] _tempData = robot.TestGetData (2, 25); //DBull
				if ((_tempData [0] * _tempData [1]) <= _gameNowScore) {
					_gameScore += _tempData [0] * _tempData [1];
					_gameScore_II += _tempData [0] * _tempData [1];
					_gameNowScore -= _tempData [0] * _tempData [1];
				}
			} else {
				int _targetTimesArea = 0;
				int _targetZone = 0;
				// Below 50, aims the single of the largest number not above the score left; e.g.
				// 37 left aims single 20, and 13 left aims single 13.
				for (int m = 20; m > 0; m--) {
					if (m <= _gameNowScore) {
						_targetTimesArea = 1; // Single
						_targetZone = m;
						break;
					}
				}
				int[] _tempData = robot.TestGetData (_targetTimesArea, _targetZone);
				if ((_tempData [0] * _tempData [1]) <= _gameNowScore) {
					_gameScore += _tempData [0] * _tempData [1];
					_gameScore_II += _tempData [0] * _tempData [1];
					_gameNowScore -= _tempData [0] * _tempData [1];
				}
			}
			_allHitDartsCount += 1;
			_hitDartsCount += 1;
			// A game ends after 3 × gameLeg darts or on reaching exactly 0; its PPD is its points
			// divided by the darts thrown in it.
			if (_hitDartsCount >= 3 * gameLeg || _gameNowScore == 0f) {
				_nowGameCount += 1;
				float _ppd = ((float)_gameScore / (float)_hitDartsCount);
				int _rating = GetPPDRating (_ppd);
				Debug.LogError ("_ppd : " + _ppd + "   Rating " + _rating);
				gameRating [_rating] += 1;
				_gameScore = 0;
				_gameNowScore = 501;
				_hitDartsCount = 0;
			}
			// Hands control back to Unity for a frame whenever 0.2 s of real time has passed,
			// spreading the long loop over many frames.
			if ((Time.realtimeSinceStartup - _preTime) > 0.2f) {
				_preTime = Time.realtimeSinceStartup;
				yield return null;
			}
			SetGameRatingPercent ();
		}
		Debug.LogError ("PPD : " + (double)_gameScore_II / (double)_allHitDartsCount);
		print("End");
	}

	private IEnumerator IE_Cricket() {
		print ("Start");
		float _nowDartOffset = startOffset;
		float _gameMPR_II = 0f;
		do {
			gameRating = new float[28];
			gameRatingPercent = new float[28];
			int _count = 0;
			float _StartTime = Time.realtimeSinceStartup;
			float _preTime = Time.realtimeSinceStartup;
			int	_gameMPR = 0;
			_gameMPR_II = 0;
			_nowDartOffset -= offsetByOne;
			endOffset = _nowDartOffset;
			robot.TestSetDartsOffset (endOffset);
			// Runs gameCount games, each of gameLeg rounds of three darts.
			while (_count < gameCount * gameLeg * 3) {
				// Every dart aims the triple 20; only landings on 20 or 18 add marks, counted as
				// the multiplier (1 to 3).
				int[] _tempData = robot.TestGetData (3, 20);
				if (_tempData [1] == 20 || _tempData [1] == 18) {
					_gameMPR += _tempData [0];
					_gameMPR_II += _tempData [0];
				}
				_count += 1;
				if (_count % (3 * gameLeg) == 0) {
					// Marks per round for one game; e.g. 60 marks over 20 rounds is 3.0.
					float _mpr = ((float)_gameMPR / (float)gameLeg);
					int _rating = GetMPRRating (_mpr);
					gameRating [_rating] += 1;
					_gameMPR = 0;
				}

				if ((Time.realtimeSinceStartup - _preTime) > 0.2f) {
					_preTime = Time.realtimeSinceStartup;
					yield return null;
				}
				SetGameRatingPercent ();
			}
			Debug.LogError ("MPR : " + (double)_gameMPR_II / (double)(gameCount * gameLeg));
		} while (!IsInTargetMPR (_gameMPR_II / (gameCount * gameLeg)));
		print("End");
	}

	private IEnumerator IE_CountUp() {
		print ("Start");

		float _nowDartOffset = startOffset;
		float _gameScore_II = 0f;
		do {
			gameRating = new float[28];
			gameRatingPercent = new float[28];
			int _count = 0;
			float _StartTime = Time.realtimeSinceStartup;
			float _preTime = Time.realtimeSinceStartup;
			int _gameScore = 0;
			_gameScore_II = 0;
			_nowDartOffset -= offsetByOne;
			endOffset = _nowDartOffset;
			robot.TestSetDartsOffset (endOffset);
			while (_count < gameCount * gameLeg * 3) {
				// Every dart aims the double bull; a game is 3 × gameLeg darts.
				int[] _tempData = robot.TestGetData (2, 25); //DBull
				_gameScore += _tempData [0] * _tempData [1];
				_gameScore_II += _tempData [0] * _tempData [1];
				_count += 1;
				if (_count % (3 * gameLeg) == 0) {
					float _ppd = ((float)_gameScore / (float)(3 * gameLeg));
					int _rating = GetPPDRating (_ppd);
					gameRating [_rating] += 1;
					_gameScore = 0;
				}

				if ((Time.realtimeSinceStartup - _preTime) > 0.2f) {
					_preTime = Time.realtimeSinceStartup;
					yield return null;
				}
				SetGameRatingPercent ();
			}
			Debug.LogError ("PPD : " + (double)_gameScore_II / (double)(gameCount * gameLeg * 3));
		} while (!IsInTargetPPD (_gameScore_II / (gameCount * gameLeg * 3)));
		print("End");
	}

	/// <summary>
	/// Counts how many thresholds the value exceeds, stopping at the first one it doesn't; e.g.
	/// 12.0 exceeds 10.44 and 11.69 but not 12.94, giving rating 2.
	/// </summary>
	private int GetPPDRating(float p_ppd) {
		int _tempRating = 0;
		for (int i = 0; i < ratingPPD.Length; i++) {
			if (p_ppd > ratingPPD [i]) {
				_tempRating = i+1;
			} else {
				break;
			}
		}
		return _tempRating;
	}

	/// <summary>
	/// Same scan over ratingMPR; both tables have 28 entries.
	/// </summary>
	private int GetMPRRating(float p_mpr) {
		int _tempRating = 0;
		for (int i = 0; i < ratingPPD.Length; i++) {
			if (p_mpr > ratingMPR [i]) {
				_tempRating = i+1;
			} else {
				break;
			}
		}
		return _tempRating;
	}

	/// <summary>
	/// Accepts only the upper half of the band just below ratingMPR[targetRating], excluding its
	/// ends; targetRating must be 1–27. With targetRating 10 the band is 2.14–2.29 and the accepted
	/// range is 2.215–2.29.
	/// </summary>
	private bool IsInTargetMPR(float p_MPR) {
		float _distance = ratingMPR [targetRating] - ratingMPR [targetRating - 1];
		if (p_MPR > (ratingMPR [targetRating - 1] + (_distance / 2))
			&& p_MPR < ratingMPR [targetRating]) {
			return true;
		}
		return false;
	}
	/// <summary>
	/// Same rule applied to ratingPPD; with targetRating 10 the accepted range is 22.49–23.14.
	/// </summary>
	private bool IsInTargetPPD(float p_ppd) {
		float _distance = ratingPPD [targetRating] - ratingPPD [targetRating - 1];
		if (p_ppd > (ratingPPD [targetRating - 1] + (_distance / 2))
			&& p_ppd < ratingPPD [targetRating]) {
			return true;
		}
		return false;
	}
	private bool IsInTargetAccuracy() {
		float _tempAccuracy = 0;
		for (int i = -2; i < 3; i++) {
			if (targetRating + i < gameRatingPercent.Length) {
				_tempAccuracy += gameRatingPercent [targetRating + i];
			}
		}
		if (_tempAccuracy >= targetAccuracy) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Divides by gameCount rather than by the games played so far, so percentages climb during a
	/// run; e.g. 250 games at one rating out of 100000 gives 0.25.
	/// </summary>
	private void SetGameRatingPercent() {
		for (int i = 0; i < 28; i++) {
			gameRatingPercent [i] = (gameRating [i] / gameCount) * 100;
		}
	}
}
