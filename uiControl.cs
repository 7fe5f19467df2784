/*
 * Drives the online menu scene's text meshes and textures. It shows the selected game's name and
 * its card-coin and V-coin prices, the live coin balance, the local and opponent profile fields,
 * and the paged list of online players. Start fills the localized gameNameKey before
 * setGameName(0) reads it, so that order must hold. goLeftGame and goRightGame wrap totalgame and
 * redraw, while ListLeft, ListRight and ListReset adjust onlineMenuSystem.page and then call its
 * playerList. Every object is reached through GameObject.Find by scene path, so renaming or moving
 * scene objects breaks these methods.
 */
using UnityEngine;

public class uiControl : MonoBehaviour {
    public string playerlist;
    public string vpoint;
    public string nickname;
    public string rank;
    public string area;
    public string cardcoin;
    public string vcoin;
    /// <summary>
    /// setShowPlayer reads index 1 for players in a game and index 0 for everyone else.
    /// </summary>
    public Texture[] PlayerStu = new Texture[13];
    /// <summary>
    /// Seven names indexed by totalgame, but gameNameKey holds six, so i = 6 gets an empty subtitle
    /// and the default prices of 0 in setGameName.
    /// </summary>
    public string[] gamename = new string[7] { "501", "Cricket", "Count Up", "Sniper", "TicTacToe", "701", "SHANGAI" };
    /// <summary>
    /// Index into gamename; goLeftGame and goRightGame keep it in 0..gamename.Length-1 by wrapping.
    /// </summary>
    public int totalgame;
    public string[] servername = new string[4] { "Match Point Qualifiers", "Dream Challenge", "T.I.P Challenge", "LegendTour 2015-1st Quarter" };
    public int totalserver;
    /// <summary>
    /// Start shows it only when GameParams reports IsBusiness, and Update writes the balance into
    /// its child at index 2.
    /// </summary>
    public GameObject CoinContainer;
    public string areaBtn;
    public string rankBtn;
    public string backBtn;
    public string startBtn;
    public int howManyPlayer = 0;

    /// <summary>
    /// Localized subtitles built by GameNameKeyInit; setGameName reads its Length, so it must be
    /// filled before the first setGameName call.
    /// </summary>
    private string[] gameNameKey;
    /// <summary>
    /// Last balance written to the coin label; it starts at 0, so a balance of 0 is not drawn until
    /// it changes.
    /// </summary>
    private int Nowcoin = 0;

    /// <summary>
    /// Fetches six localized names from I2 ScriptLocalization, in the same order as the first six
    /// entries of gamename.
    /// </summary>
    void GameNameKeyInit()
    {
        gameNameKey = new string[6]; 
        gameNameKey[0] = I2.Loc.ScriptLocalization.Get("Menu2D_Game501");
        gameNameKey[1] = I2.Loc.ScriptLocalization.Get("Menu2D_Cricket");
        gameNameKey[2] = I2.Loc.ScriptLocalization.Get("Menu2D_CountUp");
        gameNameKey[3] = I2.Loc.ScriptLocalization.Get("Menu2D_Sniper");
        gameNameKey[4] = I2.Loc.ScriptLocalization.Get("Menu2D_TicTacToe");
        gameNameKey[5] = I2.Loc.ScriptLocalization.Get("Menu2D_Game701");
    }

    void Start() {
        GameNameKeyInit();
        setUiTitle();
			setGameName(0);
			setServerName(0);

            // The dbrank renderer is shown only under ChineseSimplified and hidden for every other
            // language.
            if (I2.Loc.LocalizationManager.CurrentLanguage == "ChineseSimplified")
                GameObject.Find("/playerset/localPlayer/dbrank").GetComponent<MeshRenderer>().enabled = true;
            else
                GameObject.Find("/playerset/localPlayer/dbrank").GetComponent<MeshRenderer>().enabled = false;
            
            // 金幣對局才顯示 預設關閉
            CoinContainer.SetActive(GameParams.GetInstance().IsBusiness);


            // When coming back to the online menu, asks onlineMenuSystem to refresh the V-point
            // display through ReflashVPoint.
            if (onlineMenuSystem.instance.backOnlineMenu)
                onlineMenuSystem.instance.ReflashVPoint();            
    }

	public void setUiTitle(){
	}

	public void setServerName(int i){
	}

	public void goLeftServer(){
	}

	public void goRightServer(){
	}

	/// <summary>
	/// i picks the game. Prices come from PriceForm.getMonry_int with a per-game code, taking
	/// element 1 as card coin and element 2 as V coin; for example, i = 1 (Cricket) reads code 202.
	/// An i outside gamename throws at the first line.
	/// </summary>
	public void setGameName(int i){
        GameObject.Find("/btn/gameName/GameObject").GetComponent<TextMesh>().text = ((string)gamename[i]).ToString();
        // This guard is needed because gameNameKey is one entry shorter than gamename.
        GameObject.Find("/btn/gameName/Txt").GetComponent<TextMesh>().text = (i < gameNameKey.Length) ? gameNameKey[i] : string.Empty;
        int _cardCoin = 0;
        int _vCoin = 0;
		switch(i){
		case 0:
			_cardCoin = PriceForm.getMonry_int(101)[1];
			_vCoin = PriceForm.getMonry_int(101)[2];
			break;
		case 1:
            _cardCoin = PriceForm.getMonry_int(202)[1];
            _vCoin = PriceForm.getMonry_int(202)[2];
			break;
		case 2:
			_cardCoin = PriceForm.getMonry_int(301)[1];
			_vCoin = PriceForm.getMonry_int(301)[2];
			break;
		case 3:
			_cardCoin = PriceForm.getMonry_int(603)[1];
			_vCoin = PriceForm.getMonry_int(603)[2];
			break;
		case 4:
			_cardCoin = PriceForm.getMonry_int(403)[1];
			_vCoin = PriceForm.getMonry_int(403)[2];
			break;
		case 5:
			_cardCoin = PriceForm.getMonry_int(203)[1];
			_vCoin = PriceForm.getMonry_int(203)[2];
			break;
        // Any other index leaves both prices at 0, which are then shown as "0" and "0/".
        default:
            break;
        }
        setCardCoin(_cardCoin);
        setVCoin(_vCoin);
	}

	/// <summary>
	/// Steps back with wraparound: from 0 it moves to gamename.Length-1, which is 6 with the
	/// default array.
	/// </summary>
	public void goLeftGame(){
		totalgame -= 1;
		if(totalgame < 0){
			totalgame = gamename.Length -1;
		}
		this.setGameName(totalgame);
	}

	/// <summary>
	/// Steps forward with wraparound: from 6, the last default index, it returns to 0.
	/// </summary>
	public void goRightGame(){
		totalgame += 1;
		if(totalgame >= gamename.Length){
			totalgame = 0;
		}
		this.setGameName(totalgame);
	}
	
    /// <summary>
    /// The value 100000 is displayed as N/A; any other value is printed as a plain number.
    /// </summary>
    public void setCardCoin(int i) {
        if (i == 100000)
            GameObject.Find("ui").transform.Find("coin_bg/cardCoin").GetComponent<TextMesh>().text = "N/A";
        else
            GameObject.Find("ui").transform.Find("coin_bg/cardCoin").GetComponent<TextMesh>().text = ((int)i).ToString();

    }
	
	
	/// <summary>
	/// Same 100000 rule as setCardCoin, but numbers get a trailing slash, so 30 shows as "30/".
	/// </summary>
	public void setVCoin(int i){
        if (i == 100000)
            GameObject.Find("ui").transform.Find("coin_bg/vCoin").GetComponent<TextMesh>().text = "N/A";
        else
            GameObject.Find("ui").transform.Find("coin_bg/vCoin").GetComponent<TextMesh>().text = ((int)i).ToString() + "/";
    }
	
	// Online About //
	void Update(){
		// Polls Money.Get every frame, and the label is rewritten only when the balance differs
		// from Nowcoin.
		int CurrentCoin = Money.Get();
		// 沒有改變就不動作 //
		if ( CurrentCoin != Nowcoin ){
			Nowcoin = Money.Get();
			CoinContainer.transform.GetChild (2).GetComponent<TextMesh>().text = Nowcoin.ToString();
		}
	}
	
	
	// 本地玩家資料 //
	public void setLocalNickName(string info0,string info1,string info2,int info3,string photoUrl,string info4){
        // Fills the local player's card: info0 is the name, info1 the rank, info2 the area and
        // info3 the V point. info4 goes to dbrank only under ChineseSimplified; otherwise dbrank
        // gets a single space. An empty photoUrl loads the Resources texture p5, and any other
        // value hands the photo material to PhotoObject.Init.
        if (I2.Loc.LocalizationManager.CurrentLanguage == "ChineseSimplified")
        {
            GameObject.Find("/playerset/localPlayer/nickName").GetComponent<TextMesh>().text = ((string)info0).ToString();
            GameObject.Find("/playerset/localPlayer/rank").GetComponent<TextMesh>().text = info1.ToString();
            GameObject.Find("/playerset/localPlayer/area").GetComponent<TextMesh>().text = (string)info2;
            GameObject.Find("/playerset/localPlayer/vPoint").GetComponent<TextMesh>().text = ((int)info3).ToString();
            GameObject.Find("/playerset/localPlayer/dbrank").GetComponent<TextMesh>().text = ((string)info4).ToString();

            Texture tmp_tex = GameObject.Find("/ui/photo1").GetComponent<Renderer>().material.mainTexture;
            if (photoUrl != string.Empty)
            {
                PhotoObject.Init(photoUrl, GameObject.Find("/ui/photo1").GetComponent<Renderer>().material);
            }
            else
            {
                GameObject.Find("/ui/photo1").GetComponent<Renderer>().material.mainTexture = Resources.Load("p5") as Texture;
            }
        }
        else
        {
            GameObject.Find("/playerset/localPlayer/nickName").GetComponent<TextMesh>().text = ((string)info0).ToString();
            GameObject.Find("/playerset/localPlayer/rank").GetComponent<TextMesh>().text = info1.ToString();
            GameObject.Find("/playerset/localPlayer/area").GetComponent<TextMesh>().text = (string)info2;
            GameObject.Find("/playerset/localPlayer/vPoint").GetComponent<TextMesh>().text = ((int)info3).ToString();
            GameObject.Find("/playerset/localPlayer/dbrank").GetComponent<TextMesh>().text = " ";

            Texture tmp_tex = GameObject.Find("/ui/photo1").GetComponent<Renderer>().material.mainTexture;
            if (photoUrl != string.Empty)
            {
                PhotoObject.Init(photoUrl, GameObject.Find("/ui/photo1").GetComponent<Renderer>().material);
            }
            else
            {
                GameObject.Find("/ui/photo1").GetComponent<Renderer>().material.mainTexture = Resources.Load("p5") as Texture;
            }
        }
	}
	
	// 網路對戰玩家資料 //
	public void setOnlineNickName(string info0,string info1,string info2,int info3,int info4){
        // Same fields for the opponent, except that info4 is an int shown as dbrank only under
        // ChineseSimplified and cleared otherwise. No photo is set here.
        if (I2.Loc.LocalizationManager.CurrentLanguage == "ChineseSimplified")
        {
            GameObject.Find("/playerset/onlinePlayer/nickName").GetComponent<TextMesh>().text = ((string)info0).ToString();
            GameObject.Find("/playerset/onlinePlayer/rank").GetComponent<TextMesh>().text = ((string)info1).ToString();
            GameObject.Find("/playerset/onlinePlayer/area").GetComponent<TextMesh>().text = ((string)info2).ToString();
            GameObject.Find("/playerset/onlinePlayer/vPoint").GetComponent<TextMesh>().text = ((int)info3).ToString();
            GameObject.Find("/playerset/onlinePlayer/dbrank").GetComponent<TextMesh>().text = ((int)info4).ToString();
        }
        else
        {
            GameObject.Find("/playerset/onlinePlayer/nickName").GetComponent<TextMesh>().text = ((string)info0).ToString();
            GameObject.Find("/playerset/onlinePlayer/rank").GetComponent<TextMesh>().text = ((string)info1).ToString();
            GameObject.Find("/playerset/onlinePlayer/area").GetComponent<TextMesh>().text = ((string)info2).ToString();
            GameObject.Find("/playerset/onlinePlayer/vPoint").GetComponent<TextMesh>().text = ((int)info3).ToString();
            GameObject.Find("/playerset/onlinePlayer/dbrank").GetComponent<TextMesh>().text = string.Empty;
        }
        
	}

    /// <summary>
    /// i is the list slot. Child i of /playerset/list is activated and the object named playNameBtn
    /// plus i is filled, so child order and names must match; for example, i = 2 activates the
    /// third child and writes into playNameBtn2.
    /// </summary>
    public void setShowPlayer(int i, Player __player) {
		if(!GameObject.Find ("/playerset/list").transform.GetChild(i).gameObject.activeSelf){
			GameObject.Find ("/playerset/list").transform.GetChild(i).gameObject.SetActive(true);
		}

		GameObject.Find ("/playerset/list/playNameBtn"+i).GetComponent<playerMenuControl>().Player = __player;
		GameObject.Find ("/playerset/list/playNameBtn"+i+"/playName").GetComponent<TextMesh>().text = __player.name;
		GameObject.Find ("/playerset/list/playNameBtn"+i+"/ranking").GetComponent<TextMesh>().text = __player.rank;

		// A player in a game gets PlayerStu[1] and a visible select marker; everyone else gets
		// PlayerStu[0] with the marker hidden.
		if(__player.inGame){
            GameObject.Find ("/playerset/list/playNameBtn"+i+"/player_status").GetComponent<Renderer>().material.mainTexture = PlayerStu[1];
            GameObject.Find ("/playerset/list/playNameBtn" + i + "/select").GetComponent<Renderer>().enabled = true;
        }
		else{
			GameObject.Find ("/playerset/list/playNameBtn"+i+"/player_status").GetComponent<Renderer>().material.mainTexture = PlayerStu[0];
            GameObject.Find ("/playerset/list/playNameBtn" + i + "/select").GetComponent<Renderer>().enabled = false;
        }
            
		
        ShowCountryFlag(i, __player.zone);
        // Both flags are strings compared with "1", so any other value, including null, picks "C"
        // and texture J01. The paths contain leading spaces that must match the scene exactly.
        GameObject.Find("/playerset/list/playNameBtn" + i + "/player_ machine/ machine_text").GetComponent<TextMesh>().text = (__player.isHomeDarts == "1") ? "H" : "C";
        GameObject.Find("/playerset/list/playNameBtn" + i + "/player_ machine").GetComponent<Renderer>().material.mainTexture = (__player.isSteelBoard == "1") ? (Resources.Load("Texture/NewMenu2D/Online_ui/3 Page/J02") as Texture) : (Resources.Load("Texture/NewMenu2D/Online_ui/3 Page/J01") as Texture);


	}

    // 制定玩家國家旗幟
    private void ShowCountryFlag(int p_PlayerNumber, string p_zone)
    {
        // Applies the zone's texture from GameParams.GetLocationTexture to the slot's areaplane
        // renderer.
        Texture flagTex = GameParams.GetLocationTexture(p_zone);        
        Renderer countryFlag = GameObject.Find("/playerset/list/playNameBtn" + p_PlayerNumber + "/areaplane").GetComponent<Renderer>();

        countryFlag.material.mainTexture = flagTex;
    }

	/// <summary>
	/// Decrements the page, re-enables the right button's collider, and clamps the page at 0 before
	/// rebuilding. For example, page 0 becomes -1 and is then reset to 0.
	/// </summary>
	public void ListLeft(){
		GameObject.Find ("/OnlineMenu").GetComponent<onlineMenuSystem>().page--;

		GameObject.Find("/btn/listRightBtn").GetComponent<BoxCollider>().enabled = true; // 開啟右邊按鈕 //
		if(GameObject.Find ("/OnlineMenu").GetComponent<onlineMenuSystem>().page < 0){
			GameObject.Find ("/OnlineMenu").GetComponent<onlineMenuSystem>().page = 0;
		}
		
		GameObject.Find ("/OnlineMenu").GetComponent<onlineMenuSystem>().playerList();
	}
	
	
	/// <summary>
	/// Increments the page, then clamps it when the new page would start past the last player, at
	/// four players per page. With 9 players, going from page 2 to 3 gives 4*4-9 = 7, which is at
	/// least 4, so the page becomes floor(8/4) = 2. Going from page 1 to 2 gives 3*4-9 = 3, so page
	/// 2 is kept.
	/// </summary>
	public void ListRight(){
		GameObject.Find ("/OnlineMenu").GetComponent<onlineMenuSystem>().page ++;
		if( (GameObject.Find ("/OnlineMenu").GetComponent<onlineMenuSystem>().page + 1) * 4 - OnlinePlayer.List().Count >= 4){
			GameObject.Find ("/OnlineMenu").GetComponent<onlineMenuSystem>().page = Mathf.FloorToInt( (OnlinePlayer.List().Count - 1) / 4f );
		}
		GameObject.Find ("/OnlineMenu").GetComponent<onlineMenuSystem>().playerList();

	}
	
	/// <summary>
	/// Sets the page directly with no clamping, re-enables the right button, then rebuilds the
	/// list.
	/// </summary>
	public void ListReset(int p_page){  // 重設換頁資訊 //
		GameObject.Find ("/OnlineMenu").GetComponent<onlineMenuSystem>().page = p_page;
		GameObject.Find("/btn/listRightBtn").GetComponent<BoxCollider>().enabled = true; // 開啟右邊按鈕 //
		GameObject.Find ("/OnlineMenu").GetComponent<onlineMenuSystem>().playerList();
	}
	
}
