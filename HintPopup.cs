/*
 * Shows a popup with the round number, a player name and a player picture, driven by an Animator.
 * Start takes its label and image from fixed child positions and parks the "End" state at its last
 * frame. DisplayRoundTurn first resets the previous popup and then replays "Start" with new
 * content. OnAniEnd passes animation events on to subscribers.
 */
using UnityEngine;
using UnityEngine.UI;

public class HintPopup : MonoBehaviour
{
    public Text txtRound;
    public Text txtName;
    public RawImage image;
    public Animator hintPopup;
    public Animator lastDisplay;

    void Start()
    {
        // Child 0 is the round label, child 1 the name label, and child 1's first child the image;
        // these replace any references set in the inspector.
        txtRound = hintPopup.transform.GetChild(0).GetComponent<Text>();
        image = hintPopup.transform.GetChild(1).GetChild(0).GetComponent<RawImage>();
        txtName = hintPopup.transform.GetChild(1).GetComponent<Text>();
        hintPopup.Play("End", 0, 1.0f);
    }

    public void DisplayRoundTurn(int currentPlayer, int round, string name)
    {
        EndLastAnimation();
        hintPopup.Play("Start");
        txtRound.text = round.ToString();
        txtName.text = name;
        image.texture = ViewerManager.manager.changePlayerImages[currentPlayer];
    }

    public delegate void AniEvent();
    public event AniEvent OnAniEndEvent;
    public void OnAniEnd()
    {
        if (OnAniEndEvent != null) {
            OnAniEndEvent();
        }
    }

    public void EndLastAnimation()
    {
        if(lastDisplay != null)
        {
            lastDisplay.Play("End", 0, 0);
        }
    }
}
