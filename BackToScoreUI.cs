/*
 * Toggles this object's Image and Button so the back-to-score control responds only while the
 * coin-toss background is inactive.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class BackToScoreUI : MonoBehaviour
{
    public static BackToScoreUI instance = null;
    public static bool isBackToGameOver = false;
    public CalsaTroPKSystem _CalsaTroPKSystem;

    public GameObject tossCoinBGOnj;

    private Image image;
    private Button button;
    private bool isAddEvent = false;
    private int data;

    void Awake()
    {
        // Awake overwrites the static reference, so it points at the most recently created
        // instance.
        instance = this;
        image = gameObject.GetComponent<Image>();
        button = gameObject.GetComponent<Button>();

    }

    void Start()
    {
        // Starts hidden; Update opens it on the first frame the coin-toss background is inactive.
        image.enabled = false;
        button.enabled = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (!tossCoinBGOnj.activeSelf && isAddEvent == false)
        {
            BackToScoreInterfaceBtn(true);

        }
        if (tossCoinBGOnj.activeSelf && isAddEvent == true)
        {
            BackToScoreInterfaceBtn(false);
        }
    }

    private void BackToScoreInterfaceBtn(bool p_isOpen)
    {
        // In round 1 neither the flag nor the components change, so Update calls this again every
        // frame until the round number changes.
        if (GamePK.CynoNixPKGameNowRound != 1)
        {
            isAddEvent = p_isOpen;
        }
        else
        {
            return;
        }

        image.enabled = p_isOpen;  //控制該介面判定是否要有反映
        button.enabled = p_isOpen;
    }

    void OnDestroy()
    {
    }
}
