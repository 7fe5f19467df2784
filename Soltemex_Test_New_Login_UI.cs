/*
 * Fills the card-login panel with a player's photo and text details. CardLoginControl must hold at
 * least ten entries: entry 0 takes the photo as a RawImage texture, entries 1-4 take name, points,
 * rank and country as Text, and entry 9 takes the rating name; entries 5-8 are left untouched.
 */
using UnityEngine;




using UnityEngine.UI;
public class Soltemex_Test_New_Login_UI : MonoBehaviour {

	public GameObject[] CardLoginControl;
	// Use this for initialization
	void Start () {
		                             



	}
	// Update is called once per frame
	void Update () 
	{
		

	}


	public void Soltemex_Information(Texture PlayerPhoto,
		string PlayerName,
		string PlayerVpoint,
		string PlayerRank,
		string PlayerCountry,
		string PlayerRattingName)
	{
        // The rating name shows only when the current language is ChineseSimplified; in any other
        // language entry 9 gets a single space.
        if (I2.Loc.LocalizationManager.CurrentLanguage == "ChineseSimplified") {
            CardLoginControl[0].GetComponent<RawImage>().texture = PlayerPhoto;
            CardLoginControl[1].GetComponent<Text>().text = PlayerName.ToString();
            CardLoginControl[2].GetComponent<Text>().text = PlayerVpoint.ToString();
            CardLoginControl[3].GetComponent<Text>().text = PlayerRank.ToString();
            CardLoginControl[4].GetComponent<Text>().text = PlayerCountry.ToString();
            CardLoginControl[9].GetComponent<Text>().text = PlayerRattingName.ToString();
        }
        else {
            CardLoginControl[0].GetComponent<RawImage>().texture = PlayerPhoto;
            CardLoginControl[1].GetComponent<Text>().text = PlayerName.ToString();
            CardLoginControl[2].GetComponent<Text>().text = PlayerVpoint.ToString();
            CardLoginControl[3].GetComponent<Text>().text = PlayerRank.ToString();
            CardLoginControl[4].GetComponent<Text>().text = PlayerCountry.ToString();
            CardLoginControl[9].GetComponent<Text>().text = " ";
        }
    }
}
