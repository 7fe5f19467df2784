/*
 * Turns a float score into a rank label by finding its band in one of two 28-band tables of
 * min/max bounds, and converts between such labels, band numbers and midpoint scores. init copies
 * the codes and both bound tables into parallel lists, and _PPD_getRank and _MPR_getRank read
 * those lists, so init must run first; the other helpers read the arrays directly. A label is a
 * code from rankCode followed by the 1-based band number plus the fraction of the band reached.
 * GetRatingScore and GetAverageRating strip the letters back off to recover that number.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using System;

public class CalsatroRankData {
	
	#region MemberVariables
	[System.Serializable]
	public class RankData {
	}

	//各等級資訊
	public class RankListData {
		public string rankDataCode = string.Empty;
	}

	//各等級PPD ARRAY
	public class PPD_ListData{
		public float rankDataMinPPD ;
		public float rankDataMaxPPD ;
	}
	
	//各等級MPR ARRAY
	public class MPR_ListData{
		public float rankDataMinMPR ;
		public float rankDataMaxMPR ;
	}
	
	/// <summary>
	/// Index i is the code for band i+1. Codes repeat because several bands share one code, and
	/// GetRatingString and GetAverageRating index it with a 1-based band number minus one.
	/// </summary>
	private string[] rankCode = new string[]{"N","E","W","C","C","CC","CC","CCC","CCC"
		,"B","B","BB","BB","BBB","BBB","A","A","A","AA","AA","AA","AAA","AAA","AAA"
			,"S","S","SS","SSS"};
	
	
	/// <summary>
	/// Row i holds the inclusive min and max for band i+1, in ascending order. A value on a bound
	/// shared by two rows goes to the lower row, because the scan stops at the first match.
	/// </summary>
	private float[,] _PPD_Array = new float[,] {
		//18D
		{0f,10.44f},
		//18C
		{10.45f,11.69f},
		//18B
		{11.7f,12.94f},
		//18A
		{12.95f,14.19f},
		//17D
		{14.2f,15.44f},
		//17C
		{15.45f,16.69f},
		//17B
		{16.7f,17.94f},
		//17A
		{17.95f,19.24f},
		//16D
		{19.24f,20.54f},
		//16C
		{20.55f,21.84f},
		//16B
		{21.85f,23.14f},
		//16A
		{23.15f,24.44f},
		//15D
		{24.45f,25.74f},
		//15C
		{25.75f,27.09f},
		//15B
		{27.1f,28.44f},
		//15A
		{28.45f,29.79f},
		//14D
		{29.8f,31.14f},
		//14C
		{31.15f,32.47f},
		//14B
		{32.5f,33.84f},
		//14A
		{33.85f,35.19f},
		//13D
		{35.2f,36.59f},
		//13C
		{36.6f,37.99f},
		//13B
		{38f,39.39f},
		//13A
		{39.4f,40.79f},
		//12D
		{40.8f,42.19f},
		//12C
		{42.2f,43.59f},
		//12B
		{43.6f,44.99f},
		//12A
		{45f,60f}
	};

	
	/// <summary>
	/// Same layout and lookup rules as _PPD_Array, used by _MPR_getRank and RatingToMPR.
	/// </summary>
	private float[,] _MPR_Array = new float[,] {
		//18D
		{0f,1.09f},
		//18C
		{1.1f,1.19f},
		//18B
		{1.2f,1.3f},
		//18A
		{1.31f,1.42f},
		//17D
		{1.43f,1.54f},
		//17C
		{1.55f,1.66f},
		//17B
		{1.67f,1.78f},
		//17A
		{1.79f,1.9f},
		//16D
		{1.91f,2.02f},
		//16C
		{2.03f,2.14f},
		//16B
		{2.15f,2.29f},
		//16A
		{2.3f,2.44f},
		//15D
		{2.45f,2.59f},
		//15C
		{2.6f,2.74f},
		//15B
		{2.74f,2.89f},
		//15A
		{2.9f,3.04f},
		//14D
		{3.05f,3.19f},
		//14C
		{3.2f,3.34f},
		//14B
		{3.35f,3.49f},
		//14A
		{3.5f,3.69f},
		//13D
		{3.7f,3.89f},
		//13C
		{3.9f,4.09f},
		//13B
		{4.1f,4.39f},
		//13A
		{4.4f,4.69f},
		//12D
		{4.7f,4.99f},
		//12C
		{5f,5.49f},
		//12B
		{5.5f,5.99f},
		//12A
		{6f,9f}
	};
	
	
	/// <summary>
	/// Indexed by band number minus one; both conversion methods at the end of the class read this
	/// one table.
	/// </summary>
	private int[] _CalsaTroToDartsLiveRating = new int[]{
		/*N50 */ 1 , 
		/*E49 */ 1 , 
		/*W48 */ 1 , 
		/*C47 */ 2 , 
		/*C46 */ 3 , 
		/*CC45*/ 4 , 
		/*CC44*/ 4 , 
		/*CCC43*/ 5,
		/*CCC42*/ 6,
		/*B41*/ 6,
		/*B40*/7,
		/*BB39*/ 8,
		/*BB38*/ 9,
		/*BBB37*/ 10,
		/*BBB36*/ 10,
		/*A35*/ 11,
		/*A34*/ 12,
		/*A33*/ 13,
		/*AA32*/ 13,
		/*AA31*/ 14,
		/*AA30*/ 15,
		/*AAA29*/ 15, 
		/*AAA28*/ 16, 
		/*AAA27*/ 17, 
		/*S26*/ 18, 
		/*S25*/ 18, 
		/*SS24*/ 18, 
		/*SSS23*/ 18
	};
	#endregion

	//等級數量 1~28D
	private int maxRank = 28;

	//設定資料總表
	private List<RankListData> rankList = new List<RankListData>();
	/// <summary>
	/// Filled by init in step with rankList, so one index means the same band in all three lists.
	/// </summary>
	private List<PPD_ListData> _PPD_List = new List<PPD_ListData>();
	private List<MPR_ListData> _MPR_List = new List<MPR_ListData>();

	/// <summary>
	/// Appends one entry per band to each list. Lookups read only indexes 0 to 27, so a second call
	/// adds entries that are never read, and without any call the lookups throw on the empty lists.
	/// </summary>
	public void init () {
		for (int i=0; i<maxRank; i++) {
			rankList.Add(new RankListData() { rankDataCode = rankCode[i]});
			_PPD_List.Add(new PPD_ListData() { rankDataMinPPD = _PPD_Array[i,0] , rankDataMaxPPD = _PPD_Array[i,1]});
			_MPR_List.Add(new MPR_ListData() { rankDataMinMPR = _MPR_Array[i,0] , rankDataMaxMPR = _MPR_Array[i,1]});
		}
	}

	public string _PPD_getRank(float _PPD) {
		int rank = 0;
		float percent = 0f;

		// (maxRank/2)-1 is 13: values above the min of index 13 start the scan there, since no
		// lower band can hold them, and lower values scan from index 0.
		if(_PPD > _PPD_List[(maxRank/2)-1].rankDataMinPPD) {
			rank = (maxRank/2)-1;
		}
		// A value in a gap between two bounds joins the band below it, and a value past the table
		// joins the last band.
		for (int i=rank; i<maxRank; i++) {
			// On a bound shared by two bands, such as 19.24 ending index 7 and starting index 8,
			// the lower band wins.
			if (_PPD >= _PPD_List[i].rankDataMinPPD && (_PPD <= _PPD_List[i].rankDataMaxPPD || i == maxRank-1 || _PPD < _PPD_List[i+1].rankDataMinPPD)) {
				rank = i;
				break;
			}
		}
		// Example: 20.0 matches index 8 (19.24 to 20.54), so the fraction is 0.76 / 1.30 ≈ 0.585.
		// Values past the band's max or in a gap above it are capped at 1.
		float maxppd_minppd = _PPD_List[rank].rankDataMaxPPD-_PPD_List[rank].rankDataMinPPD;
		float ppd_minppd = _PPD-_PPD_List[rank].rankDataMinPPD;
		percent = Mathf.Min(ppd_minppd/maxppd_minppd, 1f);
		
		// A full fraction and the last band both show the plain band number. For example, 32.48
		// sits in the gap after index 17, its fraction caps at 1, and it is reported as band 18
		// with no fraction.
		if(percent == 1 || rank+1 == 28)
			percent = 0;
		
		// Rounding through "0.00" and parsing back drops trailing zeros when the float becomes
		// text again: 9.5846 gives "CCC9.58" and 9.0 gives "CCC9".
		return rankList[rank].rankDataCode+float.Parse((rank+1+percent).ToString("0.00"));
	}
	
	/// <summary>
	/// Same lookup as _PPD_getRank against the _MPR_List bounds. Example: 2.0 matches index 8 (1.91
	/// to 2.02), the fraction is 0.09 / 0.11 ≈ 0.818, and the result is "CCC9.82".
	/// </summary>
	public string _MPR_getRank(float _MPR) {
		int rank = 0;
		float percent = 0f;
		//取中間值 MPR 加快parser 
		if(_MPR > _MPR_List[(maxRank/2)-1].rankDataMinMPR) {
			rank = (maxRank/2)-1;
		}
		for (int i=rank; i<maxRank; i++) {
			if (_MPR >= _MPR_List[i].rankDataMinMPR && (_MPR <= _MPR_List[i].rankDataMaxMPR || i == maxRank-1 || _MPR < _MPR_List[i+1].rankDataMinMPR)) {
				rank = i;
				break;
			}
		}
		float maxmpr_minmpr = _MPR_List[rank].rankDataMaxMPR-_MPR_List[rank].rankDataMinMPR;
		float mpr_minmpr = _MPR-_MPR_List[rank].rankDataMinMPR;
		percent = Mathf.Min(mpr_minmpr/maxmpr_minmpr, 1f);
		
		if(percent == 1 || rank+1 == 28)
			percent = 0;

		return rankList[rank].rankDataCode+float.Parse((rank+1+percent).ToString("0.00"));
	}
	
	/// <summary>
	/// Takes a 1-based band number and returns the midpoint of that band's bounds; for example, 9
	/// gives (19.24 + 20.54) / 2 = 19.89. Numbers outside 1 to 28 give 0.
	/// </summary>
	public float RatingToPPD(int rating) {
		rating = rating - 1;
		float ppd = 0;
		if(rating >= 0 && rating < 28){
			ppd = (_PPD_Array[rating,0]+_PPD_Array[rating,1])/2;
		}
		return ppd;
	}

	/// <summary>
	/// Same as RatingToPPD for the _MPR_Array bounds; 9 gives (1.91 + 2.02) / 2 = 1.965.
	/// </summary>
	public float RatingToMPR(int rating) {
		rating = rating - 1;
		float mpr = 0;
		if(rating >= 0 && rating < 28){
			mpr = (_MPR_Array[rating,0]+_MPR_Array[rating,1])/2;
		}
		return mpr;
	}

	/// <summary>
	/// Averages the numeric parts of rank labels and labels the result with the code for its band.
	/// Null or empty input gives "N0", and a single entry is returned unchanged without parsing.
	/// </summary>
	public string GetAverageRating(string[] p_Score) {

		float totalScore = 0;
		float elementCount = 0;

		if(p_Score == null || p_Score.Length < 1) {
			return "N0";
		}
		if(p_Score.Length == 1) {
			return p_Score[0];
		}

		for (int i=0; i<p_Score.Length; i++) {
			// Null and empty entries are skipped and not counted, so they do not pull the average
			// down.
			if(!string.IsNullOrEmpty(p_Score[i])) {
				elementCount++;
				string cutstr;
				string patten = @"[sW]";
				string Numpatten = @"[a-zA-Z]";
				Regex rsW = new Regex(patten);
				Regex rNum = new Regex(Numpatten);
				// Together the two replacements leave only the non-letter characters, so "CCC9.58"
				// becomes "9.58" for float.Parse. Text that is still not a number makes
				// float.Parse throw.
				cutstr = rNum.Replace(rsW.Replace(p_Score[i], string.Empty), string.Empty);
				totalScore += float.Parse(cutstr);
			}
		}

		float AverageScore = totalScore / elementCount;
		// Example: "CCC9.58" and "A17" sum to 26.58 over 2 entries, giving 13.29, which truncates
		// to index 12 and yields "BB13.29". Unlike the get-rank methods, this keeps two decimals.
		string averageRating = rankCode[Mathf.Max(0, (int)(totalScore/elementCount-1))]+AverageScore.ToString("0.00");
		return averageRating;
	}

	/// <summary>
	/// Returns the numeric part of a label the same way GetAverageRating does; for example,
	/// "BB13.29" gives 13.29.
	/// </summary>
	public float GetRatingScore(string ratingstr) {
		float ratingScore = 0;
		string patten = @"[sW]";
		string Numpatten = @"[a-zA-Z]";
		Regex rsW = new Regex(patten);
		Regex rNum = new Regex(Numpatten);
		string cutstr = rNum.Replace(rsW.Replace(ratingstr, string.Empty), string.Empty);
		ratingScore = float.Parse(cutstr);
		return ratingScore;
	}

	/// <summary>
	/// Truncates to the band number and returns its code; for example, 13.29 gives index 12, "BB".
	/// Values below 2 give index 0, and values of 29 or more index past the array and throw.
	/// </summary>
	public string GetRatingString(float p_ratingNumber) {
		return rankCode[Mathf.Max(0, (int)p_ratingNumber-1)];
	}
	
	/// <summary>
	/// Takes a band number from 1 to 28 and returns its entry in the conversion table; 0 or less,
	/// or above 28, is out of range and throws.
	/// </summary>
	public int CalsaTroToDartsLiveRating(int p_ratingNumber){
		return _CalsaTroToDartsLiveRating[p_ratingNumber-1];
	}
	public int CalsaTroToLorreNiaRating(int p_ratingNumber){
		return _CalsaTroToDartsLiveRating[p_ratingNumber-1];
	}
}
