/*
 * Runs the player-selection screen. It creates one slot per Game.MaxPlayer and a list of
 * candidates: logged-in players from PlayerInfoPool, one repeatable default player, and five
 * robots when there are at least two slots. Picking a candidate fills the first empty slot and
 * locks non-repeatable candidates, while clearing a slot unlocks its candidate. The start action,
 * from a button or from Message.Recv, fills one empty slot per call. Only once every slot is
 * filled does it build Game.Player (and GamePK.Player for CalsaTroPK), apply robot effects and
 * load the scene for Game.Type; slots and candidates refer to each other by list index.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine.UI;
using System.IO;
using I2.Loc.SimpleJSON;

public class PlayerLoginSystem : MonoBehaviour
{
    [SerializeField]
    List<PlayerLogin_SelectPlayerItem> selectPlayersItem;

    [SerializeField]
    List<PlayerLogin_OptionalPlayerItem> optionalPlayerItem;

    [SerializeField]
    Transform optionalPlayerGroupTransform;
    [SerializeField]
    Transform selectPlayerGroupTransform;
    [SerializeField]
    Texture[] robotsIcon;
    [SerializeField]
    Texture[] defaultPlayerIcon;

    /// <summary>
    /// Robot names are localization keys, and robotRnak[i] is the rank given to the robot named by
    /// robotName[i], so the two arrays must keep the same length and order.
    /// </summary>
    string[] robotName = { "PlayerLogin_Robot_SS", "PlayerLogin_Robot_S", "PlayerLogin_Robot_A", "PlayerLogin_Robot_B", "PlayerLogin_Robot_C" };
    int[] robotRnak = { 28, 24, 18, 12, 8 };

    /// <summary>
    /// SetPlayerObjectData sets these to the PlayerInfoPool index of the logged-in player in slots
    /// 0 to 3; a slot without a logged-in player leaves its field at its previous value.
    /// </summary>
    public static int abs, abs2, abs3, abs4;

    void Start()
    {
        Init();
    }

    void Init()
    {
        InitSelectPlayersItem();
        InitOptionalPlayersItem();
    }

    void Update()
    {
        // Message.Recv is read every frame; codes 86 and 87 act as the start button and 85 as the
        // back button.
        switch (Message.Recv)
        {
            case 87:
            case 86:
                OnStartGameBtn();
                break;
            case 85:
                OnBackToMenuBtn();
                break;
        }
    }

    void InitSelectPlayersItem()
    {
        // Each slot receives its index here; that index later selects its frame texture and is
        // passed back when the slot is cleared.
        for (int i = 0; i < Game.MaxPlayer; ++i)
        {
            GameObject obj = Instantiate(Resources.Load("Prefabs/Scene/PlayerLogin/SelectPlayer")) as GameObject;
            obj.transform.SetParent(selectPlayerGroupTransform, false);
            selectPlayersItem.Add(obj.GetComponent<PlayerLogin_SelectPlayerItem>());
            selectPlayersItem[i].Init(OnClearPlayerEvent, i);
        }
    }

    void InitOptionalPlayersItem()
    {
        // Candidates are appended in this order, so their list indices run login players first,
        // then the default player, then the robots; numbering and SetDefaultPlayer both depend on
        // that order.
        optionalPlayerItem = new List<PlayerLogin_OptionalPlayerItem>();

        // 創建登入玩家
        CreateLoginPlayer();
        //創建預設玩家
        CreateDefaultPlayer();
        //創建機器人
        CreateRobot();
    }

    void CreateLoginPlayer()
    {
        for (int i = 0; i < PlayerInfoPool.playerCustomstr.Count; ++i)
        {
            // Pool entries with an empty member_id produce no candidate, and neither does any
            // entry when playerAmount is 0.
            if (PlayerInfoPool.playerAmount != 0 && PlayerInfoPool.GetInfo(i, "member_id") != string.Empty)
            {
                // A missing logo gets the p5 resource as a placeholder right away and starts a
                // download; an existing sprite is reused without downloading again.
                if (PlayerInfoPool.logoSprites[i] == null)
                {
                    var p5 = Resources.Load("p5") as Texture2D;
                    var rect = new Rect(0, 0, p5.width, p5.height);
                    PlayerInfoPool.logoSprites[i] = Sprite.Create(p5, rect, new Vector2(0, 0));
                    StartCoroutine(IE_DownloadUserPic(i));
                }
                string name = PlayerInfoPool.GetInfo(i, "nickname");
                // Logged-in players are not repeatable and keep their pool index i as
                // playerinfoOrder.
                CreateOptionalPlayerItem(name, PlayerInfoPool.logoSprites[i].texture, false, PlayerType.Player, i, -1);
            }
        }
    }

    IEnumerator IE_DownloadUserPic(int cplayer)
    {
        WWW picdownload = new WWW(PlayerInfoPool.GetInfo(cplayer, "logo"));
        // Yielding the WWW object waits until the download finishes.
        yield return picdownload;

        Texture2D texture;
        // On an error or a missing texture the p5 resource is used instead, so the cached sprite
        // is replaced either way.
        if (string.IsNullOrEmpty(picdownload.error) && picdownload.texture != null)
        {
            texture = picdownload.texture;
        }
        else
        {
            texture = Resources.Load("p5") as Texture2D;
        }

        Rect textureRect = new Rect(0, 0, texture.width, texture.height);
        PlayerInfoPool.logoSprites[cplayer] = Sprite.Create(texture, textureRect, new Vector2(0, 0));
        // The candidate is looked up by list index cplayer, which equals the pool index when every
        // earlier pool entry produced a candidate.
        optionalPlayerItem[cplayer].ChangeIcon(texture);
    }

    void CreateDefaultPlayer()
    {
        // The default player is repeatable and has playerinfoOrder -1, so it can fill any number
        // of slots and is later treated as a non-logged-in player.
        CreateOptionalPlayerItem(I2.Loc.ScriptLocalization.Get("Game_Player"), defaultPlayerIcon[0], true, PlayerType.Player, -1, -1);
    }

    void CreateRobot()
    {
        // With a single slot, no robots are offered.
        if (Game.MaxPlayer < 2)
        {
            return;
        }
        for (int i = 0; i < 5; ++i)
        {
            // Robots are repeatable and carry their rank, with playerinfoOrder -1.
            CreateOptionalPlayerItem(I2.Loc.ScriptLocalization.Get(robotName[i]), robotsIcon[i], true, PlayerType.Robot, -1, robotRnak[i]);
        }
    }

    void CreateOptionalPlayerItem(string p_name, Texture p_icon, bool p_canRepeat, PlayerType p_playerType, int p_playerinfoOrder, int p_robotRank)
    {
        GameObject obj = Instantiate(Resources.Load("Prefabs/Scene/PlayerLogin/OptionalPlayer")) as GameObject;
        obj.transform.SetParent(optionalPlayerGroupTransform, false);
        optionalPlayerItem.Add(obj.GetComponent<PlayerLogin_OptionalPlayerItem>());
        // numbering is the new item's index in optionalPlayerItem, which callbacks use to find the
        // item again.
        optionalPlayerItem[optionalPlayerItem.Count - 1].Init(p_name, p_icon, p_canRepeat, OnSelectPlayerEvent, optionalPlayerItem.Count - 1, p_playerType, p_playerinfoOrder, p_robotRank);
    }

    void OnSelectPlayerEvent(int p_numbering, string p_name, Texture p_icon, PlayerType p_playerType, int p_playerinfoOrder, int p_robotRank)
    {
        //依序設定資料到玩家List
        for (int i = 0; i < selectPlayersItem.Count; ++i)
        {
            // Only the first empty slot is filled; when every slot is already set, the selection
            // is ignored and the candidate is not locked.
            if (!selectPlayersItem[i].IsSetData())
            {
                //  預設還是有玩家限制ADD
                string p_name2 = p_name;
                var p_icon2 = p_icon;
                // The default player gets its slot number and icon: a pick that lands in slot
                // index 2 becomes the localized name plus "3", with defaultPlayerIcon[2].
                if (p_name == I2.Loc.ScriptLocalization.Get("Game_Player"))
                {
                    p_name2 = I2.Loc.ScriptLocalization.Get("Game_Player") + (i + 1);
                    p_icon2 = defaultPlayerIcon[i];
                }
                // All robots show the same localized label in the slot, whichever rank was picked;
                // the rank itself is still stored.
                if (p_playerType == PlayerType.Robot)
                {
                    p_name2 = I2.Loc.ScriptLocalization.Get("Menu2D_robot");
                }
                selectPlayersItem[i].SetData(p_name2, p_icon2, p_numbering, p_playerType, p_playerinfoOrder, p_robotRank);
                // Locks the candidate unless it is repeatable.
                optionalPlayerItem[p_numbering].Select();
                break;
            }
        }
    }

    void OnClearPlayerEvent(int p_numbering, int p_order)
    {
        // p_order is the slot index, and p_numbering is the candidate index stored in that slot.
        selectPlayersItem[p_order].Reset();
        optionalPlayerItem[p_numbering].Lock(false);
    }

    public void OnBackToMenuBtn()
    {
        Game.LoadLevel(SceneMenu.NewMenu2D);
    }

    public void OnStartGameBtn()
    {
        // Each call either adds one player to the first empty slot or, when all slots are set,
        // starts the game, so repeated presses fill the remaining slots one at a time.
        if (HasNotSetDataPlayer())
        {
            SetDefaultPlayer();
        }
        else
        {
            SetPlayerObjectData();
            SetRobotCustom();
            GoToGame();
        }
    }

    bool HasNotSetDataPlayer()
    {
        // Returns true as soon as one slot has no data; an empty slot list returns false.
        for (int i = 0; i < selectPlayersItem.Count; ++i)
        {
            if (!selectPlayersItem[i].IsSetData())
            {
                return true;
            }
        }
        return false;
    }

    void SetDefaultPlayer()
    {
        //循序(1,2,3,4)加入預設玩家
        for (int i = 0; i < optionalPlayerItem.Count; ++i)
        {
            // The first unlocked candidate is chosen, so logged-in players not yet picked come
            // before the default player, and because the default player never gets locked it fills
            // every later call.
            if (!optionalPlayerItem[i].GetIsLock())
            {
                optionalPlayerItem[i].OnSelectBtn();
                return;
            }
        }
    }

    void SetPlayerObjectData()
    {
        for (int i = 0; i < selectPlayersItem.Count; ++i)
        {
            //玩家程式碼
            if (selectPlayersItem[i].GetPlayerinfoOrder() != -1)
            {
                int a;
                a = selectPlayersItem[i].GetPlayerinfoOrder();

                if (i == 0)
                {
                    abs = selectPlayersItem[i].GetPlayerinfoOrder();

                }
                else if (i == 1)
                {
                    abs2 = selectPlayersItem[i].GetPlayerinfoOrder();

                }
                else if (i == 2)
                {
                    abs3 = selectPlayersItem[i].GetPlayerinfoOrder();

                }
                else if (i == 3)
                {
                    abs4 = selectPlayersItem[i].GetPlayerinfoOrder();
                }



                // The pool index a, not the slot index, picks the nickname, member id, token and
                // custom data.
                Game.Player[i] = new PlayerObject(Game.MaxRound, PlayerType.Player,
                PlayerInfoPool.GetInfo(a, "nickname"));
                Game.Player[i].id = PlayerInfoPool.GetInfo(a, "member_id");
                Game.Player[i].token = PlayerInfoPool.tokens[a];
                Game.Player[i].photoMaterial.mainTexture = selectPlayersItem[i].GetIcon();

                // playerCustomstr holds a JSON object whose "txt" member supplies the nine custom
                // text fields.
                JSONNode spareCustom = JSONNode.Parse(PlayerInfoPool.playerCustomstr[a]);
                if (spareCustom != null)
                {
                    Game.Player[i].customText.bull = spareCustom["txt"]["fx_.txt.bul"];
                    Game.Player[i].customText.Dbull = spareCustom["txt"]["fx_.txt.dbl"];
                    Game.Player[i].customText.lowTon = spareCustom["txt"]["fx_.txt.ltn"];
                    Game.Player[i].customText.highTon = spareCustom["txt"]["fx_.txt.htn"];
                    Game.Player[i].customText.whiteHorse = spareCustom["txt"]["fx_.txt.whs"];
                    Game.Player[i].customText.hatTrick = spareCustom["txt"]["fx_.txt.htk"];
                    Game.Player[i].customText.ton80 = spareCustom["txt"]["fx_.txt.ton"];
                    Game.Player[i].customText.threeInTheBlack = spareCustom["txt"]["fx_.txt.bak"];
                    Game.Player[i].customText.threeInABed = spareCustom["txt"]["fx_.txt.bed"];
                }

                // Ratings come from the "rank" info at sub-keys "2" and "3".
                Game.Player[i].ratingOI = PlayerInfoPool.GetInfo(a, "rank", "2");
                Game.Player[i].ratingCR = PlayerInfoPool.GetInfo(a, "rank", "3");

                //設定客製化                   
                SetCustomFx(i, a);

                // For CalsaTroPK the same player is also built into GamePK.Player; this copy gets
                // no SetCustomFx effects and no order.
                if (Game.Type == GameType.CalsaTroPK)
                {
                    GamePK.Player[i] = new PlayerObject(Game.MaxRound, PlayerType.Player,
                    PlayerInfoPool.GetInfo(a, "nickname"));
                    GamePK.Player[i].id = PlayerInfoPool.GetInfo(a, "member_id");
                    GamePK.Player[i].token = PlayerInfoPool.tokens[a];
                    GamePK.Player[i].photoMaterial.mainTexture = selectPlayersItem[i].GetIcon();
                    if (spareCustom != null)
                    {
                        GamePK.Player[i].customText.bull = spareCustom["txt"]["fx_.txt.bul"];
                        GamePK.Player[i].customText.Dbull = spareCustom["txt"]["fx_.txt.dbl"];
                        GamePK.Player[i].customText.lowTon = spareCustom["txt"]["fx_.txt.ltn"];
                        GamePK.Player[i].customText.highTon = spareCustom["txt"]["fx_.txt.htn"];
                        GamePK.Player[i].customText.whiteHorse = spareCustom["txt"]["fx_.txt.whs"];
                        GamePK.Player[i].customText.hatTrick = spareCustom["txt"]["fx_.txt.htk"];
                        GamePK.Player[i].customText.ton80 = spareCustom["txt"]["fx_.txt.ton"];
                        GamePK.Player[i].customText.threeInTheBlack = spareCustom["txt"]["fx_.txt.bak"];
                        GamePK.Player[i].customText.threeInABed = spareCustom["txt"]["fx_.txt.bed"];
                    }

                    GamePK.Player[i].ratingOI = PlayerInfoPool.GetInfo(a, "rank", "2");
                    GamePK.Player[i].ratingCR = PlayerInfoPool.GetInfo(a, "rank", "3");
                }

            }
            //電腦
            else if (selectPlayersItem[i].GetPlayerType() == PlayerType.Robot)
            {
                // Robots take the slot's displayed name and icon, plus the rank chosen on the
                // candidate.
                Game.Player[i] = new PlayerObject(Game.MaxRound, PlayerType.Robot, selectPlayersItem[i].GetName());
                Game.Player[i].photoMaterial.mainTexture = selectPlayersItem[i].GetIcon();

                Game.Player[i].robotRank = selectPlayersItem[i].GetRobotRank();


                if (Game.Type == GameType.CalsaTroPK)
                {
                    //  機器人

                    GamePK.Player[i] = new PlayerObject(Game.MaxRound, PlayerType.Robot, selectPlayersItem[i].GetName());
                    GamePK.Player[i].photoMaterial.mainTexture = selectPlayersItem[i].GetIcon();
                    GamePK.Player[i].robotRank = selectPlayersItem[i].GetRobotRank();

                }

            }
            //其他玩家
            else
            {
                // The remaining slots hold the default player, built only from the slot's name and
                // icon.
                Game.Player[i] = new PlayerObject(Game.MaxRound, PlayerType.Player, selectPlayersItem[i].GetName());
                Game.Player[i].photoMaterial.mainTexture = selectPlayersItem[i].GetIcon();

                if (Game.Type == GameType.CalsaTroPK)
                {
                    //  非登入玩家
                    GamePK.Player[i] = new PlayerObject(Game.MaxRound, PlayerType.Player, selectPlayersItem[i].GetName());
                    GamePK.Player[i].photoMaterial.mainTexture = selectPlayersItem[i].GetIcon();

                }

            }

            // order is set on Game.Player only, to the slot index.
            Game.Player[i].order = i;
        }
    }

    void SetRobotCustom()
    {
        for (int i = 0; i < selectPlayersItem.Count; ++i)
        {
            if (selectPlayersItem[i].GetPlayerType() == PlayerType.Robot)
            {
                // One random index r is shared by all nine effect arrays, so every array needs at
                // least Custom_Bull.Length entries; Random.Range with ints excludes the upper
                // bound.
                int r = UnityEngine.Random.Range(0, GlobalData.Custom_Bull.Length);

                // In CalsaTroPK the video effects go to GamePK.Player; otherwise they go to
                // Game.Player.
                if (Game.Type == GameType.CalsaTroPK)
                {
                    GamePK.Player[i].SetSpecialEffects(null, "fx_.vid.bul", GlobalData.Custom_Bull[r], "empty");
                    GamePK.Player[i].SetSpecialEffects(null, "fx_.vid.dbl", GlobalData.Custom_DBull[r], "empty");
                    GamePK.Player[i].SetSpecialEffects(null, "fx_.vid.ltn", GlobalData.Custom_LowTon[r], "empty");
                    GamePK.Player[i].SetSpecialEffects(null, "fx_.vid.htk", GlobalData.Custom_HatTrick[r], "empty");
                    GamePK.Player[i].SetSpecialEffects(null, "fx_.vid.htn", GlobalData.Custom_HighTon[r], "empty");
                    GamePK.Player[i].SetSpecialEffects(null, "fx_.vid.ton", GlobalData.Custom_Ton80[r], "empty");
                    GamePK.Player[i].SetSpecialEffects(null, "fx_.vid.whs", GlobalData.Custom_WhiteHorse[r], "empty");
                    GamePK.Player[i].SetSpecialEffects(null, "fx_.vid.bak", GlobalData.Custom_ThreeInTheBlack[r], "empty");
                    GamePK.Player[i].SetSpecialEffects(null, "fx_.vid.bed", GlobalData.Custom_ThreeInTheBed[r], "empty");
                }
                else
                {
                    Game.Player[i].SetSpecialEffects(null, "fx_.vid.bul", GlobalData.Custom_Bull[r], "empty");
                    Game.Player[i].SetSpecialEffects(null, "fx_.vid.dbl", GlobalData.Custom_DBull[r], "empty");
                    Game.Player[i].SetSpecialEffects(null, "fx_.vid.ltn", GlobalData.Custom_LowTon[r], "empty");
                    Game.Player[i].SetSpecialEffects(null, "fx_.vid.htk", GlobalData.Custom_HatTrick[r], "empty");
                    Game.Player[i].SetSpecialEffects(null, "fx_.vid.htn", GlobalData.Custom_HighTon[r], "empty");
                    Game.Player[i].SetSpecialEffects(null, "fx_.vid.ton", GlobalData.Custom_Ton80[r], "empty");
                    Game.Player[i].SetSpecialEffects(null, "fx_.vid.whs", GlobalData.Custom_WhiteHorse[r], "empty");
                    Game.Player[i].SetSpecialEffects(null, "fx_.vid.bak", GlobalData.Custom_ThreeInTheBlack[r], "empty");
                    Game.Player[i].SetSpecialEffects(null, "fx_.vid.bed", GlobalData.Custom_ThreeInTheBed[r], "empty");
                }

                //bg -------------------

                int r2 = UnityEngine.Random.Range(0, GlobalData.Custom_BG.Length);
                // The background is written to Game.Player in both game types, and the same choice
                // is used for all three game backgrounds.
                string sprite = GlobalData.Custom_BG[r2];
                Game.Player[i].customBG.Game01 = sprite;
                Game.Player[i].customBG.Cricket = sprite;
                Game.Player[i].customBG.CountUp = sprite;
                // The dbg flags are true when the chosen background name contains "fx_.dbg".
                bool isdbg = sprite.Contains("fx_.dbg") ? true : false;//dbg = true
                Game.Player[i].customBG.dbg_01 = isdbg;
                Game.Player[i].customBG.dbg_Cricket = isdbg;
                Game.Player[i].customBG.dbg_CountUp = isdbg;
            }
        }
    }

    void GoToGame()
    {
        switch (Game.Type)
        {
            // Each game type maps to a scene; types not listed here, as well as TacticsX_Game,
            // load GameManager.
            case GameType.CalsaTroPK:
                Game.LoadLevel(SceneMenu.CalsaTroPK);
                break;

            case GameType.CountUp:
            case GameType.AdvancedArounds:
            case GameType.SingleKiller:
            case GameType.BobStathum:
            case GameType.AdvancedKiller:
            case GameType.DoubleInDoubleOut:
            case GameType.AdvancedArounds_single:
            case GameType.AdvancedArounds_double:
            case GameType.AdvancedArounds_triple:

            case GameType.DoubleInDoubelOut:
            case GameType.OutStandAllRound:
            case GameType.TheGolden:
            case GameType.SingleInSingleOut:
                //先判斷新舊遊戲介面看狙析找針對這樣寫


                if (DevelopMenu.NewOIGame)
                {
                    // For this group, DevelopMenu.NewOIGame chooses between GameManager and the OI
                    // scene.
                    Game.LoadLevel(SceneMenu.GameManager);
                }
                else
                {
                    Game.LoadLevel(SceneMenu.OI);
                }

                break;

            case GameType.CricketDartGame:
            case GameType.DoubleStrike:
            case GameType.TripleStrike:
            case GameType.TheSueenOfTripleAns:
            case GameType.CutThriatOut:
            case GameType.AmericanC:
            case GameType.Cut_Cricket:
            case GameType.HiddenCricket:
                Game.LoadLevel(SceneMenu.Cricket);
                break;

            case GameType.TacticsX_Game:
                Game.LoadLevel(SceneMenu.GameManager);
                break;
            default:
                Game.LoadLevel(SceneMenu.GameManager);
                break;
        }
    }

    private void SetCustomFx(int p_playernum, int p_playerInfoOrder)
    {
        // customEffectJson is indexed by PlayerInfoPool position, not by slot.
        var json = JSON.Parse(PlayerInfoPool.customEffectJson[p_playerInfoOrder]);
        if (json != null)
        {
            // Each entry in "used" is dispatched by the prefix of its type (video, sound, hit
            // effect or player frame), and other prefixes are ignored. The entry's target, type,
            // fx and addtion fields are passed on unchanged.
            for (var i = 0; i < json["used"].Count; i++)
            {
                string type = json["used"][i]["type"];
                if (type.StartsWith("fx_.vid"))
                {
                    Game.Player[p_playernum].SetSpecialEffects(json["used"][i]["target"], json["used"][i]["type"], json["used"][i]["fx"], json["used"][i]["addtion"]);
                }
                else if (type.StartsWith("fx_.wav"))
                {
                    Game.Player[p_playernum].SetSoundEffect(json["used"][i]["target"], json["used"][i]["type"], json["used"][i]["fx"], json["used"][i]["addtion"]);
                }
                else if (type.StartsWith("fx_.hit"))
                {
                    Game.Player[p_playernum].SetHitEffect(json["used"][i]["target"], json["used"][i]["type"], json["used"][i]["fx"], json["used"][i]["addtion"]);
                }
                else if (type.StartsWith("fx_.plb"))
                {
                    Game.Player[p_playernum].SetPlayerFrame(json["used"][i]["target"], json["used"][i]["type"], json["used"][i]["fx"], json["used"][i]["addtion"]);
                }
            }
        }
    }
}
