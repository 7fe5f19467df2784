/*
 * Keeps one lazily created theme object that picks the current holiday and maps it to a texture
 * path for the cricket big-mark images. GetBigMarksPath asks CheckHoliday for the holiday and
 * switches on it. CheckHoliday returns NEW_YEAR when automatic mode is off, and the stored holiday
 * otherwise.
 */
using UnityEngine;

public class AutoThemePlugin : MonoBehaviour {
	/// <summary>
	/// Set by GetInstance on first use. Unity's overloaded null check treats a destroyed instance
	/// as null, so a fresh object is created in that case.
	/// </summary>
	private static AutoThemePlugin instance;

	private bool isAuto = true;
	/// <summary>
	/// Left unassigned in this class, so it holds Holiday's zero value until something sets it.
	/// </summary>
	private Holiday defaultHoliday;

	public static AutoThemePlugin GetInstance ()
	{
		if (instance == null) 
		{ 
			instance = new GameObject ("AutoThemePlugin (Clone)").AddComponent<AutoThemePlugin> ();
		}
		return instance;
	}

	public string GetBigMarksPath ()
	{
		switch (CheckHoliday()) {
		case Holiday.HELLOWEEN:
			return "Texture/Games/Cricket/BigMarks/Helloween";
		case Holiday.MERRY_CHRISTMAS:
			return "Texture/Games/Cricket/BigMarks/merryChristmas";
		case Holiday.NEW_YEAR:
			return "Texture/Games/Cricket/BigMarks/newYear";
		case Holiday.NORMAL:
			return "Texture/Games/Cricket/BigMarks/normal";
		case Holiday.SUPER_V:
			return "Texture/Games/Cricket/BigMarks/superV";
		case Holiday.VALENTINE:
			return "Texture/Games/Cricket/BigMarks/valentine";
		case Holiday.Easter:
			return "Texture/Games/Cricket/BigMarks/Easter";
		case Holiday.MotherDay:
			return "Texture/Games/Cricket/BigMarks/MotherDay";
		case Holiday.Tanabata:
			return "Texture/Games/Cricket/BigMarks/Tanabata";
		case Holiday.dragon:
			return "Texture/Games/Cricket/BigMarks/Dragon";
		case Holiday.HELLOWEEN_Special:
			return "Texture/Games/Cricket/BigMarks/HELLOWEEN_Special";
		case Holiday.Fox:
			return "Texture/Games/Cricket/BigMarks/Fox";
		case Holiday.Thanksgiving:
			return "Texture/Games/Cricket/BigMarks/Thanksgiving";
		
		case Holiday.MERRY_CHRISTMAS_2017:
			return "Texture/Games/Cricket/BigMarks/MERRY_CHRISTMAS_2017";
		case Holiday.Elite:
			return "Texture/Games/Cricket/BigMarks/Elite";
		case Holiday.Elite_Special:
			return "Texture/Games/Cricket/BigMarks/Elite_Special";
		
		//2018
		case Holiday.Easter_2018:
			return "Texture/Games/Cricket/BigMarks/Easter_2018";
		case Holiday.MotherDay_2018:
			return "Texture/Games/Cricket/BigMarks/MotherDay_2018";
		
		// Any other Holiday value falls back to the same path as NORMAL.
		default:
			return "Texture/Games/Cricket/BigMarks/normal";
		}
	}

	public Holiday CheckHoliday ()
	{
		// With isAuto false the theme is pinned to NEW_YEAR whatever defaultHoliday holds; isAuto
		// starts true.
		if (!isAuto) 
		{
			return Holiday.NEW_YEAR;
		}
		return defaultHoliday;
	}
}
