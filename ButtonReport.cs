/*
 * Hooks a Button inside a PageBase so that each click plays the button sound, sends the page a
 * message named after this GameObject with the Button as argument, and logs the click.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonReport : MonoBehaviour 
{
    PageBase page;
    Button self;
	void Start () 
    {
        if(GetComponentInParent<PageBase>()!=null)
        {
            self = GetComponent<Button>();
            this.page = GetComponentInParent<PageBase>();
            self.onClick.AddListener(PageReport);
        }
	}
    public void PageReport()
    {
        UIManager.SOUND_BUTTON.Play();
        this.page.SendMessage(this.name, this.self);
        ETools.DebugMessage(this + "@Clicked!");
    }
}
