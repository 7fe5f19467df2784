/*
 * Row for one leg of a game, showing the game name, a numbered leg label, and whether the leg is
 * single or double play as set through SetData.
 */
using UnityEngine;
using UnityEngine.UI;

public class League_GameInformation_Leg : MonoBehaviour {

    [SerializeField]
    Text gameName;

    [SerializeField]
    RawImage icon;

    [SerializeField]
    Text legText;

    [SerializeField]
    GameObject singleObj;
    [SerializeField]
    GameObject doubleObj;

    void Start()
    {
        // Sibling index 0 gives "[01]" and index 1 gives "[02]".
        legText.text = "[0" + (transform.GetSiblingIndex() + 1) + "]";
    }


    void Update()
    {

    }

    public void SetData(string p_gameName, string p_setting_in, string p_setting_out, int p_playerCount)
    {
        gameName.text = p_gameName;
        // Only counts of 1 and 2 change the indicator; any other count leaves whichever one was
        // shown before.
        if(p_playerCount == 1)
        {
            singleObj.SetActive(true);
            doubleObj.SetActive(false);
        }
        else if(p_playerCount == 2)
        {
            singleObj.SetActive(false);
            doubleObj.SetActive(true);
        }
    }
}
