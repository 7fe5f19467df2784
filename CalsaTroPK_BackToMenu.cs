/*
 * Shows its own Image whenever backToScoreUI is active, and while shown it listens to Message.Left
 * so that event leaves the match for the online or offline menu.
 */
using UnityEngine;

public class CalsaTroPK_BackToMenu : MonoBehaviour
{
    public UnityEngine.UI.Image backToScoreUI;
    private bool isAddEventLisnter;

    void Start()
    {
        this.GetComponent<UnityEngine.UI.Image>().enabled = false;
    }

    void Update()
    {
        if (backToScoreUI.IsActive() == true && this.GetComponent<UnityEngine.UI.Image>().IsActive() == false)
        {
            this.GetComponent<UnityEngine.UI.Image>().enabled = true;
            // The flag keeps the handler from being added twice while the image stays visible.
            if (isAddEventLisnter == false)
            {
                isAddEventLisnter = true;
                Message.Left += (BeckToMenu);
            }
        }
        if (backToScoreUI.IsActive() == false && this.GetComponent<UnityEngine.UI.Image>().IsActive() == true)
        {
            this.GetComponent<UnityEngine.UI.Image>().enabled = false;
            if (isAddEventLisnter == true)
            {
                isAddEventLisnter = false;
                Message.Left -= (BeckToMenu);
            }
        }
    }

    public void BeckToMenu()
    {
        Game.PlayAudio(AudioName.Next);
        // Detaches itself before loading; removing a delegate that is not subscribed has no
        // effect, so the later removals in Update and OnDestroy do nothing harmful.
        Message.Left -= BeckToMenu;

        if (Online.IsOnlineGame)
        {
            // Online games mark the session as quit and end it before the online scene loads.
            Online.State = OnlineState.QuitGame;
            Online.GameOver();

            Game.LoadLevel(SceneMenu.Online);
        }
        else
        {
            Game.LoadLevel(SceneMenu.Menu);
            //應該是舊菜單了

        }
    }
    private void OnDestroy()
    {
        Message.Left -= BeckToMenu;
    }
}
