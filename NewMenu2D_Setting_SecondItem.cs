/*
 * A menu entry with a title, a button label and a background image; callers set both texts and
 * mark the entry as selected or not by tinting the image.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


public class NewMenu2D_Setting_SecondItem : MonoBehaviour
{
    [SerializeField]
    private Text titleText;

    [SerializeField]
    private Text btnText;

    [SerializeField]
    private Image image;
 
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void SetTitleText(string p_title)
    {
        titleText.text = p_title;
    }

    public void SetBtnText(string p_btnText)
    {
        btnText.text = p_btnText;
    }

    /// <summary>
    /// Selected entries are tinted cyan, and ShowUnSelect resets them to white.
    /// </summary>
    public void ShowSelect()
    {
        image.color = Color.cyan;
    }

    public void ShowUnSelect()
    {
        image.color = Color.white;
    }
    

}
