/*
 * Shows one of six loading-screen images, picked at random each time the object is enabled. It
 * also points the title's I2 localization term at the matching text. For one of the picks it hides
 * the icon and title and shows three separate text images instead, and then it resizes every text
 * image to its native size.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class RandomBackgound : MonoBehaviour{
	public Image txtTitle;
	public Image txt01;
	public Image txt02;
	public Image txt03;
	public Image icon;

	private string[] spriteNames = new string[]{"Tech00_EN","Tech01_EN","Tech02_EN","Tech03_EN","Tech04_EN","Tech05_EN"};

	void OnEnable(){
		I2.Loc.LocalizationManager.UpdateSources ();
		// The integer Random.Range excludes its maximum, so rnd runs from 0 to 5 and can reach all
		// six sprite names.
		int rnd = UnityEngine.Random.Range (0, 6);
		GetComponent<Image> ().sprite = Resources.Load<Sprite> ("Tech/"+spriteNames[rnd]);

		Debug.Log (rnd);
		// Each case sets a title term. Case 4 is the only one that switches to the three text
		// images, and case 5 uses the term Loading_Pic7.
		switch (rnd) {
		case 0:
			txtTitle.GetComponent<I2.Loc.Localize>().SetTerm("Loading_Pic0");
			DisplayTxt (false);
			break;
		case 1:
			txtTitle.GetComponent<I2.Loc.Localize>().SetTerm("Loading_Pic1");
			DisplayTxt (false);
			break;
		case 2:
			txtTitle.GetComponent<I2.Loc.Localize>().SetTerm("Loading_Pic2");
			DisplayTxt (false);
			break;
		case 3:
			txtTitle.GetComponent<I2.Loc.Localize>().SetTerm("Loading_Pic3");
			DisplayTxt (false);
			break;
		case 4:
			txtTitle.GetComponent<I2.Loc.Localize>().SetTerm("Loading_Pic4");
			DisplayTxt (true);
			break;
		case 5:
			txtTitle.GetComponent<I2.Loc.Localize>().SetTerm("Loading_Pic7");
			DisplayTxt (false);
			break;
		}
		// Runs after the term is set, so each image takes the native size of the sprite it holds
		// at that point.
		txtTitle.SetNativeSize ();
		txt01.SetNativeSize ();
		txt02.SetNativeSize ();
		txt03.SetNativeSize ();
	}

	/// <summary>
	/// true shows txt01 to txt03 and hides the icon and title; false does the reverse.
	/// </summary>
	private void DisplayTxt(bool enable){
		icon.enabled = !enable;
		txtTitle.enabled = !enable;
		txt01.enabled = enable;
		txt02.enabled = enable;
		txt03.enabled = enable;
	}
}
