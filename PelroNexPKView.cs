/*
 * Drives the versus-mode result screen: it switches among the win-count, final-round and
 * game-selection panels, records the chosen next game and signals the game to start. Awake fills
 * button labels with localized text; Start clears and rewires the button listeners and preselects
 * the 01 game. The panel methods only toggle objects, while match flow such as counting games,
 * changing players, rematch and returning to the menu is handed to CalsaTroPKSystem. Entering a
 * game is signalled by writing GAME_READY into Message.Recv.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class PelroNexPKView : MonoBehaviour
{
    public CalsaTroPKSystem _CalsaTroPKSystem;

    public GameObject lastScoreScreen;
    public Transform winCount_btnEnter, finalRound_btnEnter, SelectGame_btnEnter;
    public Transform winCount, FinalRound, SelectGame;
    public Transform btnBack;
    public Transform btnChangePlayer;
    public Transform btnGame01;
    public Transform btnCricket200;
    public Transform btnCountUp;
    public Transform imgSelect;
    public Transform txtGameName;
    public Transform m_btnExit;
    public Transform m_btnLast;
    /// <summary>
    /// These defaults are replaced in Awake by localized labels for continue, change player, start
    /// game and game menu.
    /// </summary>
    private string[] txtbtnEnterString = { "確認", "切換玩家", "開始遊戲", "回到選單" };
    private string strTitleVsMode = string.Empty;
    private string strSelectGame = string.Empty;
    /// <summary>
    /// True while the last-score screenshot panel is shown.
    /// </summary>
    public bool isResultImageOpen;
    // Use this for initialization
    void Awake()
    {
        strTitleVsMode = I2.Loc.ScriptLocalization.Get("Menu_TxtTitleVsMode");
        strSelectGame = I2.Loc.ScriptLocalization.Get("MultiGame_SelectGame");

        txtbtnEnterString[0] = I2.Loc.ScriptLocalization.Get("MultiGame_Continue");
        txtbtnEnterString[1] = I2.Loc.ScriptLocalization.Get("MultiGame_ChangePlayer");
        txtbtnEnterString[2] = I2.Loc.ScriptLocalization.Get("Login_BtnGameStart");
        txtbtnEnterString[3] = I2.Loc.ScriptLocalization.Get("MultiGame_GameMenu");

        winCount_btnEnter.GetChild(0).transform.GetComponent<Text>().text = txtbtnEnterString[0].ToString();
        finalRound_btnEnter.GetChild(0).transform.GetComponent<Text>().text = txtbtnEnterString[0].ToString();
        btnChangePlayer.GetChild(0).transform.GetComponent<Text>().text = txtbtnEnterString[1].ToString();
        SelectGame_btnEnter.GetChild(0).transform.GetComponent<Text>().text = txtbtnEnterString[2].ToString();

    }

    // Use this for initialization
    void Start()
    {
        // Listeners are cleared before being added so each button gets one runtime handler;
        // RemoveAllListeners leaves Inspector-assigned listeners in place.
        removeAllOnClick();
        initAllBtnOnClick();
        // Preselects the 01 game without playing the click sound.
        selectGame01();
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Adds rather than replaces listeners, so calling it again without removeAllOnClick makes a
    /// click fire its handler twice.
    /// </summary>
    public void initAllBtnOnClick() {
        winCount_btnEnter.GetComponent<Button>().onClick.AddListener(inGameSence);
        // The final-round confirm opens game selection, while the other two confirm buttons start
        // the game.
        finalRound_btnEnter.GetComponent<Button>().onClick.AddListener(openBtnSelectGame);
        SelectGame_btnEnter.GetComponent<Button>().onClick.AddListener(inGameSence);

        btnBack.GetComponent<Button>().onClick.AddListener(btnBackEvent);
        btnChangePlayer.GetComponent<Button>().onClick.AddListener(btnChangePlayerEvent);

        btnGame01.GetComponent<Button>().onClick.AddListener(selectGame01Event);
        btnCricket200.GetComponent<Button>().onClick.AddListener(selectCricket200Event);
        btnCountUp.GetComponent<Button>().onClick.AddListener(selectCountUpEvent);

    }

    public void removeAllOnClick() {
        winCount_btnEnter.GetComponent<Button>().onClick.RemoveAllListeners();
        SelectGame_btnEnter.GetComponent<Button>().onClick.RemoveAllListeners();
        finalRound_btnEnter.GetComponent<Button>().onClick.RemoveAllListeners();

        btnChangePlayer.GetComponent<Button>().onClick.RemoveAllListeners();
        btnBack.GetComponent<Button>().onClick.RemoveAllListeners();

        btnGame01.GetComponent<Button>().onClick.RemoveAllListeners();
        btnCricket200.GetComponent<Button>().onClick.RemoveAllListeners();
        btnCountUp.GetComponent<Button>().onClick.RemoveAllListeners();

    }

    /// <summary>
    /// Shows the win-count panel with its own confirm button; openLastView uses the same layout but
    /// rewires that button.
    /// </summary>
    public void openTextHyphen() {
        txtGameName.transform.GetComponent<Text>().text = strTitleVsMode;
        winCount.gameObject.SetActive(true);
        winCount_btnEnter.gameObject.SetActive(true);
        FinalRound.gameObject.SetActive(false);
        SelectGame.gameObject.SetActive(false);
    }

    public void openFinalRoundView() {
        txtGameName.transform.GetComponent<Text>().text = strTitleVsMode;
        winCount.gameObject.SetActive(true);
        // The win-count panel stays visible but its confirm button is hidden, leaving the
        // final-round panel's button to continue.
        winCount_btnEnter.gameObject.SetActive(false);
        FinalRound.gameObject.SetActive(true);
        SelectGame.gameObject.SetActive(false);
    }

    public void openBtnSelectGame() {
        Game.PlayAudio("Ok");

        // In round 1 or after game over, CalsaTroPKSystem takes over game counting instead of the
        // selection panel being shown.
        if (GamePK.CynoNixPKGameNowRound == 1 || GamePK.CalsaTroCode == GamePK.CalsaTroPKenum.GAMEOVER)
        {
            _CalsaTroPKSystem.inGameCount();
        }
        else
        {
            Debug.Log("Game: "+ GameType.MULTIGAME.ToString()+GamePK.MatchType.ToString());
            if (Game.Type == GameType.MULTIGAME)
            {
                // For CUT, CICKET and BOBBLE match types in multi-game mode the choice is made
                // automatically: BOBBLE picks cricket, the others pick 01, and the game starts at
                // once without waiting for input.
                if (GamePK.MatchType == GamePK.GameBaseMode.MODE_CUT || GamePK.MatchType == GamePK.GameBaseMode.MODE_CICKET || GamePK.MatchType == GamePK.GameBaseMode.MODE_BOBBLE)
                {
                    winCount.gameObject.SetActive(false);
                    winCount_btnEnter.gameObject.SetActive(false);
                    FinalRound.gameObject.SetActive(false);
                    SelectGame.gameObject.SetActive(true);
                    if (GamePK.MatchType == GamePK.GameBaseMode.MODE_BOBBLE)
                    {
                        selectCricket200();
                    }
                    else
                    {
                        selectGame01();
                    }
                    inGameSence();
                    return;
                }
            }
            // Other cases enter the manual selection state and wait for a game button and
            // SelectGame_btnEnter.
            GamePK.CalsaTroCode = GamePK.CalsaTroPKenum.GAMEOVER_SELECT_GAME;
            txtGameName.transform.GetComponent<Text>().text = strSelectGame;
            winCount.gameObject.SetActive(false);
            winCount_btnEnter.gameObject.SetActive(false);
            FinalRound.gameObject.SetActive(false);
            SelectGame.gameObject.SetActive(true);
        }
    }

    public void openLastView() {
        txtGameName.transform.GetComponent<Text>().text = strTitleVsMode;
        winCount.gameObject.SetActive(true);
        winCount_btnEnter.gameObject.SetActive(true);
        FinalRound.gameObject.SetActive(false);
        SelectGame.gameObject.SetActive(false);

        winCount_btnEnter.GetChild(0).transform.GetComponent<Text>().text = I2.Loc.ScriptLocalization.Get("GameOver_btn");
        // After this the confirm button returns to the menu instead of continuing; inMenu then
        // clears all listeners, and only initAllBtnOnClick restores the continue behaviour.
        winCount_btnEnter.GetComponent<Button>().onClick.RemoveAllListeners();
        winCount_btnEnter.GetComponent<Button>().onClick.AddListener(inMenu);
    }

    public void selectGame01()
    {
        // Any other Game01MaxScore value leaves the button label unchanged.
        if (GamePK.Game01MaxScore == GamePK.Game01MaxScoreEnum.GAME01_301)
        {
            btnGame01.GetChild(0).GetComponent<Text>().text = "301";
        }
        else if (GamePK.Game01MaxScore == GamePK.Game01MaxScoreEnum.GAME01_501)
        {
            btnGame01.GetChild(0).GetComponent<Text>().text = "501";
        }
        else if (GamePK.Game01MaxScore == GamePK.Game01MaxScoreEnum.GAME01_701)
        {
            btnGame01.GetChild(0).GetComponent<Text>().text = "701";
        }
        float imgSelectPositionX, imgSelectPositionY;
        float imgSelectPositionZ = 0f;
        imgSelectPositionX = 0f;
		// The highlight moves to the button's world y with x and z fixed at 0, so it lines up with
		// the button only vertically.
		imgSelectPositionY = btnGame01.GetComponent<RectTransform>().position.y;
        imgSelectPositionZ = 0f;
		imgSelect.position = new Vector3(imgSelectPositionX, imgSelectPositionY, imgSelectPositionZ);
        // selectGame holds 1 for 01, 2 for cricket and 3 for count-up, matching the three select
        // methods.
        GamePK.selectGame = 1;
    }

    public void selectCricket200()
    {
        Game.PlayAudio("Ok");
        float imgSelectPositionX, imgSelectPositionY;
        float imgSelectPositionZ = 0f;
        imgSelectPositionX = 0f;
		imgSelectPositionY = btnCricket200.GetComponent<RectTransform>().position.y;
        imgSelectPositionZ = 0f;
		imgSelect.position = new Vector3(imgSelectPositionX, imgSelectPositionY, imgSelectPositionZ);
        GamePK.selectGame = 2;
    }

    public void selectCountUp()
    {
        Game.PlayAudio("Ok");
        float imgSelectPositionX, imgSelectPositionY;
        float imgSelectPositionZ = 0f;
        imgSelectPositionX = 0f;
		imgSelectPositionY = btnCountUp.GetComponent<RectTransform>().position.y;
		imgSelectPositionZ = 0f;
		imgSelect.position = new Vector3(imgSelectPositionX, imgSelectPositionY, imgSelectPositionZ);
        GamePK.selectGame = 3;

    }

	public void inGameSence  ()
	{
        Game.PlayAudio("Ok");
        // The message type is stored as a byte in the shared Message.Recv field.
        Message.Recv = (byte)Message.MessageType.GAME_READY;
	}

    public void inMenu()
    {
        // Clearing listeners first means no button on this view reacts after leaving for the menu
        // until listeners are added again.
        removeAllOnClick();
		Game.PlayAudio ("Ok");
        _CalsaTroPKSystem.inMenu();
    }

    public void btnBackEvent() {
        Game.PlayAudio("Ok");
        // Goes back from game selection to the final-round view.
        openFinalRoundView();
    }

    public void btnChangePlayerEvent() {
		Game.PlayAudio ("Ok");
		_CalsaTroPKSystem.ChangePlayerIconAndText();
    }

    public void selectGame01Event() {
        Game.PlayAudio("Ok");
        selectGame01();
    }

    public void selectCricket200Event()
    {
        Game.PlayAudio("Ok");
        selectCricket200();
    }

    public void selectCountUpEvent()
    {
        Game.PlayAudio("Ok");
        selectCountUp();
    }

    public void OnRematch()
    {
        // Calls a static method, so it does not depend on the _CalsaTroPKSystem reference.
        CalsaTroPKSystem.OnRematch();
    }

    public void onBtnBackLast() {
        // The RawImage found under lastScoreScreen shows the screenshot kept in
        // GameOverSystem.lastPrintScreenTexture.
        lastScoreScreen.GetComponentInChildren<RawImage>().texture = GameOverSystem.lastPrintScreenTexture;
        lastScoreScreen.SetActive(true);
        isResultImageOpen = true;
    }

    public void closeResultImage()
    {
        lastScoreScreen.SetActive(false);
        isResultImageOpen = false;
    }
}
