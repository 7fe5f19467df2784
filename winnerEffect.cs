/*
 * Plays the winner announcement: showEff sets the winner's name and picture, then starts six
 * iTween value tweens on this object. Each tween calls the method named by its onupdate string
 * with the interpolated value, and that method sets the alpha of one image or of the name text.
 * The backdrop, plane, head mask, head, bar and name therefore fade in on staggered delays.
 */
using System.Collections;
using UnityEngine;

public class winnerEffect : MonoBehaviour
{
    public Transform BG;
    public Transform WinnerPlane;
    public Transform MaskHeadPic;
    public Transform HeadPic;
    public Transform WinnerBar;
    public Transform PlayerName;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
    }

    public void showEff(string NameForWin,Sprite WinPlayerPic)
    {
        // The backdrop darkens to 0.658 alpha starting after 0.5 s; the plane follows at 0.7 s and
        // the mask, head and name at 0.9 s, each over one second.
        Hashtable hash1 = iTween.Hash(
                "from", 0f,
                "to", 0.658f,
                "time", 1f,
                "delay", 0.5f,
                "onupdate", "BlackBGColor",
                "easetype", "easeInBack");
        iTween.ValueTo(this.gameObject, hash1);
        Hashtable hash2 = iTween.Hash(
                "from", 0f,
                "to", 0.78f,
                "time", 1f,
                "delay", 0.7f,
                "onupdate", "WinPlaneMove",
                "easetype", "easeInBack");
        iTween.ValueTo(this.gameObject, hash2);
        Hashtable hash3 = iTween.Hash(
                "from", 0f,
                "to", 1f,
                "time", 1f,
                "delay", 0.9f,
                "onupdate", "PlayerPicMaskMove",
                "easetype", "easeInBack");
        iTween.ValueTo(this.gameObject, hash3);
        Hashtable hash4 = iTween.Hash(
                "from", 0f,
                "to", 1f,
                "time", 1f,
                "delay", 0.9f,
                "onupdate", "PlayerPicMove",
                "easetype", "easeInBack");
        iTween.ValueTo(this.gameObject, hash4);
        // The bar tween loops ping-pong over 0.3 s from 0.8 s on, so the bar keeps blinking after
        // the others settle.
        Hashtable hash5 = iTween.Hash(
                "from", 0f,
                "to", 1f,
                "time", 0.3f,
                "delay", 0.8f,
                "onupdate", "WinnerBarMove",
                "easetype", "easeInBack",
                "loopType", "pingPong");
        iTween.ValueTo(this.gameObject, hash5);
        Hashtable hash6 = iTween.Hash(
                "from", 0f,
                "to", 1f,
                "time", 1f,
                "delay", 0.9f,
                "onupdate", "WinnerNameMove",
                "easetype", "easeInBack");
        iTween.ValueTo(this.gameObject, hash6);
        // Name and picture are assigned immediately, before any of the delayed fades begin.
        WinnerNameCtrl(NameForWin);
        ChangeHead(WinPlayerPic);
    }
    /// <summary>
    /// iTween finds these callbacks by the onupdate strings above, so renaming one breaks its fade
    /// without a compile error.
    /// </summary>
    public void BlackBGColor(float newValue)
    {
        // The Vector4 converts to a Color as r, g, b, a, so only alpha varies: black here, a white
        // tint in the others.
        BG.GetComponent<UnityEngine.UI.Image>().color = new Vector4(0, 0, 0, newValue);
    }
    public void WinPlaneMove(float newValue)
    {
        WinnerPlane.GetComponent<UnityEngine.UI.Image>().color = new Vector4(1, 1, 1, newValue);
    }
    public void PlayerPicMaskMove(float newValue)
    {
        MaskHeadPic.GetComponent<UnityEngine.UI.Image>().color = new Vector4(1, 1, 1, newValue);
    }
    public void PlayerPicMove(float newValue)
    {
        HeadPic.GetComponent<UnityEngine.UI.Image>().color = new Vector4(1, 1, 1, newValue);
    }
    public void WinnerBarMove(float newValue)
    {
        WinnerBar.GetComponent<UnityEngine.UI.Image>().color = new Vector4(1, 1, 1, newValue);
    }
    public void WinnerNameMove(float newValue)
    {
        PlayerName.GetComponent<UnityEngine.UI.Text>().color = new Vector4(1, 1, 1, newValue);
    }
    public void ChangeHead(Sprite PicPlayer)
    {
        HeadPic.GetComponent<UnityEngine.UI.Image>().sprite = PicPlayer;
    }
    public void WinnerNameCtrl(string Name)
    {
        PlayerName.GetComponent<UnityEngine.UI.Text>().text = Name;
    }
}
