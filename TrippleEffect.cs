/*
 * Shows a triple effect with a number sprite when a hit's number times point is one of six values,
 * and hides itself through End_Of_Tripple_Effect.
 */
using UnityEngine;
using UnityEngine.UI;

public class TrippleEffect : MonoBehaviour {

	public Image Image_number;
	public GameObject tripple_effect;

	public Sprite[] number_image=new Sprite[6];

	public void Get_Hit_Dart_Info(object args)
	{
		object[] info = (object[])args;

		int number = (int)info [0], point = (int)info [1];

		// Products 45 to 60 in steps of 3 map to sprites 0-5, e.g. number 17 and point 3 give 51
		// and sprite 2; any other product shows nothing.
		switch (number * point) 
		{
		case 45:
			ShowImage (0);
			Show_Tripple_Effect ();
			break;

		case 48:
			ShowImage (1);
			Show_Tripple_Effect ();
			break;

		case 51:
			ShowImage (2);
			Show_Tripple_Effect ();
			break;

		case 54:
			ShowImage (3);
			Show_Tripple_Effect ();
			break;

		case 57:
			ShowImage (4);
			Show_Tripple_Effect ();
			break;

		case 60:
			ShowImage (5);
			Show_Tripple_Effect ();
			break;

		}
	}

	void ShowImage(int number)
	{
		Image_number.sprite = number_image [number];
	}
	void Show_Tripple_Effect()
	{
		this.gameObject.SetActive (true);
	}

	//end of tripple effect
	public void End_Of_Tripple_Effect()
	{
		this.gameObject.SetActive (false);
	}
}
