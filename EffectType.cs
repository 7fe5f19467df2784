/*
 * Numbers the effect kinds so each value indexes effectPostString: Bull 0 gives "Bull" and Mark9
 * 13 gives "Mark9".
 */
using UnityEngine;

public static class EffectType {

	/// <summary>
	/// Null is -1 and has no string, so it must be checked before indexing effectPostString.
	/// </summary>
	public static int Null = -1;
	public static int Bull = 0;
	public static int DBull = 1;
	public static int HatTrick = 2;
	public static int LowTon = 3;
	public static int HighTon = 4;
	public static int ThreeInABed = 5;
	public static int ThreeInTheBlack = 6;
	public static int Ton80 = 7;
	public static int WhiteHorse = 8;
	public static int Mark5 = 9;
	public static int Mark6 = 10;
	public static int Mark7 = 11;
	public static int Mark8 = 12;
	public static int Mark9 = 13;

	public static string[] effectPostString = new string[14]
	{
		"Bull",
		"DBull",
		"HatTrick",
		"LowTon",
		"HighTon",
		"ThreeInABed",
		"ThreeInTheBlack",
		"Ton80",
		"WhiteHorse",
		"Mark5",
		"Mark6",
		"Mark7",
		"Mark8",
		"Mark9"
	};
}
