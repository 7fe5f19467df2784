/*
 * Labels a dropdown of round choices with a game name, and maps round numbers to and from options
 * by the digits in each option's text; GetValue gives the raw index, GetRoundValue the parsed
 * number.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


public class NewMenu2D_Setting_Round_SecondItem : MonoBehaviour
{
    [SerializeField]
    private Text gameName;

    [SerializeField]
    private Dropdown dropdown;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void SetGameName(string p_gameName) {
        gameName.text = p_gameName;
    }

    public int GetValue()
    {
        return dropdown.value;
    }

    public void SetValue(int p_round)
    {
        // Round 0 always selects option 0 without parsing any option text.
        if (p_round == 0)
        {
            dropdown.value = 0;
            return;
        }
        int m_index = 0;
        // Option 0 is never parsed here, and a round that matches no option also falls back to
        // index 0.
        for(int j = 1; j < dropdown.options.Count; j++)
        {
            string m_text = dropdown.options[j].text;
            // Non-digits are stripped, so "10 Rounds" parses as 10; option text with no digits
            // makes int.Parse throw.
            if (p_round == int.Parse(System.Text.RegularExpressions.Regex.Replace(m_text, "[^0-9]", "")))
            {
                m_index = j;
                break;
            }
        }
        dropdown.value = m_index;
    }

    public int GetRoundValue()
    {
        int m_realValue = 0;
        string m_text =dropdown.options[dropdown.value].text;
        // The same digit stripping applies to whichever option is selected, including option 0.
        m_realValue=int.Parse(System.Text.RegularExpressions.Regex.Replace(m_text, "[^0-9]", ""));
        return m_realValue;
        
    }


}
