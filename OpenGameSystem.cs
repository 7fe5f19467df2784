/*
 * Runs a three-step open-match setup screen from the remote input codes read each frame: team or
 * solo, then three or five legs, then one of seven game types. Step picks which GameStep panel is
 * shown and which handler gets the input, while GameMOD, GameLeg and gameSelected carry the
 * choices forward. Confirming a game fills the shared Game and GamePK match state, players
 * included, and loads the match scene; Back returns to step 0 or, from step 0, to the menu.
 */
using UnityEngine;
using UnityEngine.UI;
using ZXing;
using ZXing.Common;
using I2.Loc;

public class OpenGameSystem : MonoBehaviour
{

    public Sprite gameBG;
    public Transform LegText3;
    public Transform LegText5;
    public Transform BtnText;
	/// <summary>
	/// Panels indexed by Step; changeOpenGame touches entries 0 to 3 and activates GameStep[Step],
	/// so Step must stay within 0..3.
	/// </summary>
	public Transform[] GameStep=new Transform[5];
    public int Step;
    public int GameMOD =-1;
    public int GameLeg =-1;
	/// <summary>
	/// Index of the highlighted game button, kept within 1..7 by moveSelectGame and reset to 4
	/// whenever a leg count is chosen.
	/// </summary>
	protected int gameSelected = 4;

    void Awake () {
        Step = 0;
        GameMOD = -1;
	}

    void Start () {
        GameStep [0].gameObject.SetActive (true);
        GameStep [1].gameObject.SetActive (false);
        GameStep [2].gameObject.SetActive (false);
        GameStep [3].gameObject.SetActive (false);
        LegText3.GetComponent<Text> ().text = ScriptLocalization.Get("MultiGame_SelectGame");
        LegText5.GetComponent<Text> ().text = ScriptLocalization.Get("MultiGame_SelectGame");
        BtnText.GetComponent<Text>().text = ScriptLocalization.Get("Login_BtnReturn");
    }

    void Update () {
        // Message.Recv is read every frame and cast to DataCode; moveAction ignores any code other
        // than the five it handles.
        moveAction((DataCode)Message.Recv);
	}

    void moveAction(DataCode action){
		if (action != DataCode.PlayerRight && action != DataCode.PlayerLeft && action != DataCode.PlayerBackB && action != DataCode.PlayerBackA && action != DataCode.OK)
			return;
		
        // Steps 2 and 3 differ only in the panel shown (three legs versus five), so both share the
        // game picker; any other Step value falls back.
        switch(Step){
            case 0:                                                          moveSelectPlayerNumber(action);            break;
            case 1:                                                                  moveSelectLegs(action);                break;
            case 2:
            case 3:                                                             moveSelectGame(action);                 break;
            default:                                                                     stepBack();                            break;
        }
    }

    void moveSelectPlayerNumber(DataCode action){
        switch(action){
            // Right picks GameMOD 1 (solo, two players) and left GameMOD 2 (teams, four players);
            // stepAdd then moves to step 1.
            case DataCode.PlayerRight:
                stepAdd(1);
                break;
            case DataCode.PlayerLeft:
                stepAdd(2);
                break;

            case DataCode.PlayerBackA:
            case DataCode.PlayerBackB:
                stepBack();
                break;
        }
    }

    void moveSelectLegs(DataCode action){
        switch(action){
            case DataCode.PlayerRight:
                gameSelected = 4;
                stepLeg3();
                // Modify changes no selection but repaints the buttons, so the default game 4
                // shows highlighted on the newly opened panel.
                moveSelectGame(DataCode.Modify);
                break;

            case DataCode.PlayerLeft:
                gameSelected = 4;
                stepLeg5();
                moveSelectGame(DataCode.Modify);
                break;

            case DataCode.PlayerBackA:
            case DataCode.PlayerBackB:
                stepBack();
                break;
        }
    }

    void moveSelectGame(DataCode action){    
		bool isCheckColor = false;
		switch(action){
			case DataCode.PlayerRight:	gameSelected--;	isCheckColor = true;	break;
			case DataCode.PlayerLeft:	gameSelected++;	isCheckColor = true;	break;
			case DataCode.PlayerBackA:	case DataCode.PlayerBackB: 
				stepBack();	
				break;
			case DataCode.OK:			inGame(gameSelected);	
				break;
			case DataCode.Modify:		isCheckColor = true;	break;
		}

        int minLimit, maxLimit;
		Button buttonTemp = null;
        // Button GameObject names indexed by game number; entry 0 is never looked up because the
        // loop starts at minLimit 1.
        string[] Conditionstring = {"NULL = 0","301","501","301_cricket","501_cricket","701_cricket","cricket","701"};

        if (GameLeg == 3)       {   minLimit = 1;          maxLimit = 7;  }
        else                    {   minLimit = 1;          maxLimit = 7;  }

		// Wraps at both ends: from 1, right gives 0, which becomes 7; from 7, left gives 8, which
		// becomes 1.
		if (gameSelected < minLimit)
			gameSelected = maxLimit;
		if (gameSelected > maxLimit) 
			gameSelected = minLimit;

		if (isCheckColor) {
			// minLimit doubles as the loop counter, walking every button 1..7 and giving only the
			// selected one its highlighted colour.
			for (; minLimit <= maxLimit; minLimit++) {
				buttonTemp = GameObject.Find(Conditionstring[minLimit]).GetComponent<Button> ();
				if (minLimit == gameSelected)
					buttonTemp.image.color = buttonTemp.colors.highlightedColor;
				else
					buttonTemp.image.color = buttonTemp.colors.normalColor;
			}
		}
    }

	public void changeOpenGame(){
		GameStep[0].gameObject.SetActive(false);
		GameStep[1].gameObject.SetActive(false);
		GameStep[2].gameObject.SetActive(false);
		GameStep[3].gameObject.SetActive(false);
		// All four panels are hidden first so only the panel for Step stays visible.
		GameStep[Step].gameObject.SetActive (true);
	}
	public void stepAdd(int i){
        Game.PlayAudio("Ok");
		Step++;
		GameMOD = i;
        changeOpenGame();
    }
    public void stepBack(){
        Game.PlayAudio("Ok");
        // Back from any later step jumps straight to step 0 rather than one step back; GameMOD and
        // GameLeg keep their values until chosen again.
        if (Step == 0)  Game.LoadLevel(SceneMenu.Menu);
        else            { Step =0;  changeOpenGame(); }
    }
    public void stepLeg3(){
        Game.PlayAudio("Ok");
        Step = 2;
        GameLeg = 3;
        changeOpenGame();
    }
    public void stepLeg5(){
        Game.PlayAudio("Ok");
        Step = 3;
        GameLeg = 5;
        changeOpenGame();
    }

    public void inGame(int gametype){
        Game.PlayAudio("Ok");

        bool isTeam = false;
        int legSet = 3;

        // Only GameMOD 2 sets isTeam, which makes startOpenMatch create four players instead of
        // two.
        if (GameMOD == 1)              isTeam = false;
        else if (GameMOD ==2)         { isTeam = true;     Game.IsTeam =true;}

        // Game numbers follow the Conditionstring button order; a value outside 1..7 leaves
        // cricket301.
        GameType gameSelcet = GameType.cricket301;
        switch(gametype){
            case 1:                            gameSelcet = GameType.x01_block301;     break;
            case 2:                            gameSelcet = GameType.x01_block501;     break;
            case 3:                            gameSelcet = GameType.cricket301;       break;
            case 4:                            gameSelcet = GameType.cricket501;       break;
            case 5:                            gameSelcet = GameType.cricket701;       break;
            case 6:                            gameSelcet = GameType.cricket;          break;
            case 7:                            gameSelcet = GameType.x01_block701;     break;
        }

        Debug.Log("[open game]:"+GameMOD.ToString()+","+GameLeg.ToString()+","+gameSelcet.ToString());
        startOpenMatch(isTeam,GameLeg, gameSelcet);
    }

    public void startOpenMatch(bool isteam, int round, GameType game)
    {
        // The match itself runs as CalsaTroPK; the chosen game type is stored in GamePK.MatchType
        // further down.
        Game.Type = GameType.CalsaTroPK;
        if (GamePK.CynoNixPKGameNowRound != 0)
            GamePK.CynoNixPKGameNowRound = 0;

        //設定比賽局數
        GamePK.CynoNixPKGameMaxRound = round;

        //玩三局贏兩局
        if (round == 3)
            GamePK.winMax = 2;
        else if (round == 5)
            GamePK.winMax = 3;
        Debug.Log("[1winmax:]" + GamePK.winMax.ToString());

        // Each leg gets one winner slot per side, sized by round and later filled with -1; a round
        // other than 3 or 5 leaves winMax at its previous value.
        GamePK.CalsaTroWinnerFlag1 = new int[round];
        GamePK.CalsaTroWinnerFlag2 = new int[round];

        //設定比賽類型
        if (game == GameType.x01_block301 || game == GameType.cricket301)
        {
            // Bare cricket falls into the 701 branch below along with the 701 games.
            Game.MaxRound = 8;
            Game.MaxScore = 301;
            GamePK.Game01MaxScore = GamePK.Game01MaxScoreEnum.Score_301;
        }
        else if (game == GameType.x01_block501 || game == GameType.cricket501)
        {
            Game.MaxRound = 15;
            Game.MaxScore = 501;
            GamePK.Game01MaxScore = GamePK.Game01MaxScoreEnum.Score_501;
        }
        else if (game == GameType.cricket701 || game == GameType.x01_block701 || game == GameType.cricket)
        {
            Game.MaxRound = 15;
            Game.MaxScore = 701;
            GamePK.Game01MaxScore = GamePK.Game01MaxScoreEnum.Score_701;
        }
        // Whatever the branch above set, MaxRound ends at 15 for every game type, and that value
        // sizes each PlayerObject below.
        Game.MaxRound = 15;


        GamePK.MatchType = game;
        if (isteam == true)
            Game.MaxPlayer = 4;
        else
            Game.MaxPlayer = 2;

        //設定玩家資訊
        Game.Player = new PlayerObject[Game.MaxPlayer];
        GamePK.Player = new PlayerObject[Game.MaxPlayer];
        GamePK.CalsaTroCode = GamePK.CalsaTroPKenum.CalsatroMatch;
        for (int i = 0; i < Game.MaxPlayer; i++)
        {
            // A slot takes the pool's member when the pool is non-empty and that index has a
            // member_id; otherwise it gets a default name and picture.
            if (PlayerInfoPool.playerAmount != 0 && PlayerInfoPool.GetInfo(i, "member_id") != string.Empty)
            {
                Game.Player[i] = new PlayerObject(Game.MaxRound, PlayerType.WithName, PlayerInfoPool.GetInfo(i, "nickname"));
                Game.Player[i].id = PlayerInfoPool.GetInfo(i, "member_id");

                GamePK.Player[i] = new PlayerObject(Game.MaxRound, PlayerType.WithName, PlayerInfoPool.GetInfo(i, "nickname"));
                GamePK.Player[i].id = PlayerInfoPool.GetInfo(i, "member_id");

                PhotoObject.Init(PlayerInfoPool.GetInfo(i, "logo"), Game.Player[i].photoMaterial);
            }
            else
            {
                Game.Player[i] = new PlayerObject(Game.MaxRound, PlayerType.WithName,"Player "+ (i+1).ToString());

                GamePK.Player[i] = new PlayerObject(Game.MaxRound, PlayerType.WithName, "Player " + (i + 1).ToString());

                // Default pictures count down from p5: slot 0 loads p5, slot 1 p4, and with four
                // players slot 3 loads p2.
                Game.Player[i].photoMaterial.mainTexture=(Texture)Resources.Load("p" + (5-(i)).ToString());
               

                GamePK.Player[i].photoMaterial.mainTexture = (Texture)Resources.Load("p" + (5 - (i)).ToString());
            }
        }

        // Marks every leg as undecided with -1 on both sides before the match scene loads.
        for (int i = 0; i < GamePK.CynoNixPKGameMaxRound; i++)
        {
            for (int j = 0; j < 2; j++)
            {
                GamePK.CalsaTroWinnerFlag1[i] = -1;
                GamePK.CalsaTroWinnerFlag2[i] = -1;
            }
        }

        Game.LoadLevel(SceneMenu.CalsaTroPK);
    }
}
