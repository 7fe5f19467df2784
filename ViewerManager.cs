/*
 * Builds the active game's view at startup. Start resolves the game type (PK mode uses the type
 * from GamePK) and maps it to a prefab name with a position offset. It then loads that prefab from
 * Resources/Prefabs/Games, hands it the shared buttons, conversation system and DataPush, parents
 * it under gamesContainer and activates it. The created object is kept in currentGame so
 * DestroyGame can remove it, and the static manager field exposes the instance set in Awake.
 */
using UnityEngine;
using UnityEngine.UI;
public class ViewerManager : MonoBehaviour {
    public static ViewerManager manager;

	public Image background;

    public Texture[] changePlayerImages = new Texture[4];

	public GameObject[] games;
	public GameObject c_gametips;
	public GameObject gamesContainer;
	public OnlineConversationsSystem onlineConversationsSystem;
    public UnityEngine.UI.Button returnDartButton;
    public UnityEngine.UI.Button gameLeftButton;
    public UnityEngine.UI.Button removeDartsFinishedButton;
    public UnityEngine.UI.Button redButton;
    public SettingPanelGroup settingPanel;

    public Transform rusEff;
    public Transform rusEffLinux;
    private GameObject currentGame;


    private void Awake()
    {
        // The static reference is overwritten by each Awake, so the last ViewerManager to wake
        // wins.
        manager = this;
    }

    void Start()
	{
		GameType _gameType = Game.Type;
		//激战模式
		if (Game.Type == GameType.GAME_PK)
		{
			_gameType = GamePK.Type;
		}

		object[] gameInfo = GetGameNameByGameType(_gameType);
		if (gameInfo == null)
		{
			// An unmapped game type is fatal: GetGameNameByGameType returns null and Start throws
			// instead of showing an empty screen.
			throw new UnityException("not have this gameInfo! maybe forget to add it to Dictionary?");
		}
		// Offsets are stored boxed as int, so they are unboxed with (int) before converting to the
		// float parameters; a boxed float there would make the cast throw.
		GameObject _gameObject = CreateGameByName (gameInfo [0] as string, (int)gameInfo [1], (int)gameInfo [2]);
        
		
		SetGameExtraView(_gameType, _gameObject);

		// Activation comes last, after the fields are wired and the Russian effect transforms are
		// set.
		_gameObject.SetActive(true);
	}



    public void DestroyGame(){
        if (currentGame != null){
            Destroy(currentGame);   
        }
    }

	private void SetGameExtraView(GameType gametype, GameObject game){
        switch (gametype){
            case GameType.GAME_503:
                // Only the GAME_503 view gets extra wiring, and its prefab must carry a
                // ViewerRussian component.
                game.GetComponent<ViewerRussian>().rusEff = rusEff;
                game.GetComponent<ViewerRussian>().rusEffLinux = rusEffLinux;
                break;
        }
	}

	/// <summary>
	/// Returns name, x offset and y offset. All the grouped GAME_201 to GAME_217 cases share the OI
	/// prefab, and unknown types return null.
	/// </summary>
	private object[] GetGameNameByGameType(GameType gametype){
		switch (gametype) {		
			case GameType.GAME_511:
				return new object[]{"ShootOut", 0, 0};

			case GameType.GAME_802:
				return new object[]{"Bull_Practice", 0, 0};
			case GameType.GAME_801:
				return new object[]{"Double_Practice", 0, 0};
			case GameType.GAME_803:
				return new object[]{"Triple_Practice", 0, 0};


			case GameType.GAME_504:
                return new object[]{"FightingSeven", -1, -58};
			case GameType.GAME_512:
                return new object[]{"SuperBartender", -1, -58};

			case GameType.GAME_602:
				return new object[]{"Archery", 0, 0};
			case GameType.GAME_603:
				return new object[]{"Sniper", 0, 0};
			case GameType.GAME_401:
				return new object[]{"Hunter301", -3, -2};
			case GameType.GAME_406:
				return new object[]{"Hunter701", -3, -2};
			case GameType.GAME_503:
				return new object[]{"Russian", 0, -64};
			case GameType.GAME_402:
				return new object[]{"Bermuda", 0, -1};

			case GameType.GAME_601:
				return new object[]{"HorseRace", 0, 0};
			case GameType.GAME_509:
				return new object[]{"Boxing", 0, 0};
			case GameType.GAME_502:
				return new object[]{"BigBull", 0, 0};
			case GameType.GAME_510:
				return new object[]{"RPG", 0, 0};
			case GameType.GAME_403:
				return new object[]{"TicTac", 0, 0};

			case GameType.GAME_501:
				return new object[]{"Hitordrink", 0, 0};

			case GameType.GAME_101:
				return new object[]{"CountUp", 0, 0};
			case GameType.GAME_310:
				return new object[]{"CricketCountUp", 0, 0};

			case GameType.GAME_201:
            case GameType.GAME_202:
            case GameType.GAME_203:
            case GameType.GAME_204:
            case GameType.GAME_205:
            case GameType.GAME_206:
            case GameType.GAME_207:
            case GameType.GAME_211:
            case GameType.GAME_212:
            case GameType.GAME_213:
            case GameType.GAME_214:
            case GameType.GAME_215:
            case GameType.GAME_216:
            case GameType.GAME_217:
				return new object[]{"OI", 0, 0};

            

			default:
				return null;


		}
	}

	private GameObject CreateGameByName(string name, float offsetX, float offsetY){
		GameObject _objectPrefab = Resources.Load("Prefabs/Games/" + name) as GameObject;
		if (_objectPrefab == null)
		{
			throw new UnityException ("not have this game! please check name!");
		}
		GameObject _object = Instantiate (_objectPrefab) as GameObject;
		// The prefab root must carry gameSystem; its buttons and DataPush are assigned here before
		// the object is placed.
		gameSystem gamesystem = _object.GetComponent<gameSystem> ();
		gamesystem.onlineConversationsSystem = onlineConversationsSystem;
        gamesystem.returnDartButton = returnDartButton;
        gamesystem.gameLeftButton = gameLeftButton;
        gamesystem.removeDartsFinishedButton = removeDartsFinishedButton;
        gamesystem.redButton = redButton;
		gamesystem._DataPush = GetComponent<DataPush> ();

		
		_object.transform.SetParent (gamesContainer.transform);
		// SetParent keeps the world transform by default, so local position and scale are reset
		// afterwards to put the view at the offset at scale 1.
		_object.GetComponent<RectTransform> ().localPosition = new Vector3 (offsetX, offsetY, 0);
		_object.GetComponent<RectTransform> ().localScale = new Vector3 (1, 1, 1);

        return currentGame = _object;
	}


    public void DisplayRemoveDarts(bool active){
        if (active){
           
            // Shows the remove-dart tips with both flags false; c_gametips needs a GameTips
            // component.
            c_gametips.GetComponent<GameTips>().ShowRemoveDartTips(false, false);
        }else {
            c_gametips.GetComponent<GameTips>().HideRemoveDartTips();
        }
    }

}
