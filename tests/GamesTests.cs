using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Engine = UnityStandIn.Engine;
using static TestData;

// The main games in their own scenes (OI, Cricket, GameOver, CalsaTroPK, FinalTotalScore). The test
// boots the Init scene, builds each scene's objects when the code loads it (what the scripts find),
// and throws darts through Message.Recv with the codes keyboard gives: n single, 20+n treble,
// 40+n outer single, 60+n double, 81 bull, 82 double bull, 0 miss; 83 up, 84 down, 87 OK.
public class GamesTests
{
    const int Up = 83, Down = 84, OK = 87;

    // ---- 1. An 01 game ----

    [Fact]
    public void Game301TakesEachDartOffBustsBackAndChecksOut()
    {
        Boot(GameType.Game201, 301, "A", "B");
        Load(SceneMenu.OI);
        Darts(40, 40, 40);                      // A: 180, 121 left
        Assert.Equal("121", Txt("/UI/MainScore"));
        Next();
        Darts(20, 19);                          // B: 20 and a wrong 19...
        Assert.Equal("262", Txt("/UI/MainScore"));
        Message.Recv = Up;                      // ...taken back: the score before it returns
        Engine.Step(5);
        Assert.Equal("281", Txt("/UI/MainScore"));
        Darts(20, 0);                           // a miss is the third dart
        Assert.Equal(new[] { 20, 20, 0 }, Game.Player[1].getData(0).Select(d => d[1] * d[2]).ToArray());
        Next();
        Darts(40, 40, 5);                       // A: 121 - 120 - 5 < 0, bust: the turn counts nothing
        Assert.Equal("121", Txt("/UI/MainScore"));
        Assert.Equal(180, Game.Player[0].getTotalScore(0, 1));
        Next();
        Darts(0, 0, 0);
        Next();
        Darts(40, 39, 62);                      // A: 60 + 57 + D2 = 121, checkout
        ToResults();
        Assert.Equal(new[] { 0, 1 }, new[] { Game.Player[0].rank, Game.Player[1].rank });
        Assert.Equal(0, Game.PlayerWinnerId);
        Assert.Equal(301, Game.Player[0].getTotalScore(0, Game.MaxRound - 1));
        Assert.Equal(1, Game.Player[0].getEffCount()[EffectType.Ton80]);
        NoErrors();
    }

    // ---- 2. Team play and Freeze ----

    [Fact]
    public void TeamsShareOneScoreAndAFrozenPlayerCannotCheckOut()
    {
        // 2v2: OISystem seats the sides in turn (A C B D); A and B count one score.
        Boot(GameType.Game201, 301, "A", "B", "C", "D");
        Game.IsTeam = true;
        Load(SceneMenu.OI);
        Assert.Equal(new[] { "A", "C", "B", "D" }, Game.Player.Select(p => p.name).ToArray());
        Darts(40, 40, 40);
        Next();
        Darts(20);
        Next();
        Darts(40, 39);                          // B takes 117 off the side's 121
        Assert.Equal("4", Txt("/UI/MainScore"));
        Assert.Equal("4", GameObject.Find("/MainCamera/GameSence/PlayerList/0/Score").GetComponent<TextMesh>().text);
        Darts(4);
        ToResults();
        Assert.Equal(0, Game.PlayerWinnerId % 2);
        NoErrors();

        // A team medley's 01 leg keeps the seats that the match gave.
        Boot(GameType.Medley_301, 301, "A", "B", "C", "D");
        Game.IsTeam = true;
        Load(SceneMenu.OI);
        Assert.Equal(new[] { "A", "B", "C", "D" }, Game.Player.Select(p => p.name).ToArray());
        NoErrors();

        // Freeze: the sides are A+B and C+D; a player whose partner has more left than the other
        // side together is frozen, and a frozen checkout busts.
        Boot(GameType.FREEZE301, 301, "A", "B", "C", "D");
        Load(SceneMenu.OI);
        foreach (int[] turn in new[] { new[] { 40, 40, 40 }, new[] { 40, 40, 40 }, new[] { 0, 0, 0 }, new[] { 40, 40, 40 } })
        {
            Darts(turn);
            Next();
        }
        Assert.Equal(new[] { "422", "242" }, new[] { Txt("/MainCamera/Freeze_Scores/0"), Txt("/MainCamera/Freeze_Scores/1") });
        Assert.True(GameObject.Find("/MainCamera/freezeTip").activeSelf);
        Darts(40, 40, 1);
        Assert.Equal(180, Game.Player[0].getTotalScore(0, 1));
        Assert.Equal("121", Txt("/UI/MainScore"));
        NoErrors();
    }

    // ---- 3. Cricket ----

    [Fact]
    public void CricketMarksCloseNumbersAndPointsGoAsTheVariantSays()
    {
        foreach (GameType type in new[] { GameType.CR01, GameType.Cricket_cutthroat })
        {
            Boot(type, 0, "A", "B");
            Load(SceneMenu.Cricket);
            Darts(40, 40, 39);                  // A: T20 closes 20 and scores 3 x 20, T19 closes 19
            Assert.Equal(9, Game.Player[0].getMPR(0, 3));
            Assert.Equal("9", Txt("/UI/CPlayerMPR"));
            // Standard: the points are A's; cut-throat: they go to B, who has 20 open.
            string[] points = type == GameType.CR01 ? new[] { "60", "0" } : new[] { "0", "60" };
            Assert.Equal(points, new[] { Txt("/UI/Players/Player1/Score"), Txt("/UI/Players/Player2/Score") });
            foreach (int[] turn in new[] { new[] { 40, 1, 1 }, new[] { 20, 38, 37 }, new[] { 1, 1, 1 }, new[] { 36, 35, 82 }, new[] { 1, 1, 1 } })
            {
                Next();                         // B closes 20; then A's 20 scores nothing
                Darts(turn);
            }
            Assert.Equal(points, new[] { Txt("/UI/Players/Player1/Score"), Txt("/UI/Players/Player2/Score") });
            Next();
            Darts(81);                          // the bull closes A's last number: A wins
            ToResults();
            Assert.Equal(0, Game.PlayerWinnerId);
            Assert.Equal(new[] { 0, 1 }, new[] { Game.Player[0].rank, Game.Player[1].rank });
            Engine.Step(120);
            Enter();                            // the results screen shows; Enter leaves to the menu
            Assert.Equal(SceneMenu.NewMenu2D, Loading.SceneIndex);
            NoErrors();
        }
    }

    // A take-back at the start of a turn takes off the cut-throat points of the dart before it.
    [Fact]
    public void CutThroatTakeBackAcrossATurnTakesOffItsPoints()
    {
        Boot(GameType.Cricket_cutthroat, 0, "A", "B");
        Load(SceneMenu.Cricket);
        Darts(1, 1, 1);
        Next();
        Darts(1, 38, 38);                       // B: T18 closes 18, the next T18 gives A 54
        Assert.Equal("54", Txt("/UI/Players/Player1/Score"));
        Next();
        Message.Recv = Up;                      // back to B's last dart
        Engine.Step(5);
        Assert.Equal("0", Txt("/UI/Players/Player1/Score"));
        NoErrors();
    }

    // ---- 4. The robot ----

    [Fact]
    public void TheRobotThrowsItsDartsInItsTurn()
    {
        foreach (var (type, scene) in new[] { (GameType.Game201, SceneMenu.OI), (GameType.CR01, SceneMenu.Cricket) })
        {
            Boot(type, 301, "A", "Robot");
            Game.Player[1] = new PlayerObject(Game.MaxRound, PlayerType.Robot, "Robot") { robotRank = 28 };
            Game.Player[1].photoMaterial.mainTexture = new Texture2D(4, 4);
            Load(scene);
            Darts(1, 1, 1);
            Next();
            Engine.Step(600);                   // it aims, throws three darts and takes them out
            int[][] darts = Game.Player[1].getData(0);
            Assert.All(darts, d => Assert.InRange(d[0], 0, 82));
            Assert.Contains(darts, d => d[0] > 0);
            Assert.Equal("A", Txt(scene == SceneMenu.OI ? "/UI/CPlayerName" : "/view/playername"));   // A's turn again
            Assert.NotNull(GameObject.Find("/UI/RobotHitTip(Clone)"));
            NoErrors();
        }
    }

    // ---- 5. The results screen ----

    [Fact]
    public void ResultsRankThePlayersShowTheirAwardsAndEnterLeavesToTheMenu()
    {
        Boot(GameType.Game201, 301, "A", "B");
        Load(SceneMenu.OI);
        Darts(40, 40, 40);
        Next();
        Darts(82, 81, 82);                      // B: three bulls, a hat trick
        Next();
        Darts(40, 39, 62);                      // A checks out
        ToResults();
        Engine.Step(90);
        Assert.Equal("A", Mesh("/playermod"));
        Assert.Equal(new[] { "A", "0", "1" }, new[] { Mesh("/peaple1/player"), Mesh("/peaple1/scoreall"), Mesh("/peaple1/1234") });
        Assert.Equal(new[] { "B", "151", "2" }, new[] { Mesh("/peaple2/player"), Mesh("/peaple2/scoreall"), Mesh("/peaple2/1234") });
        Assert.Equal("LowTon x 1\nTon80 x 1\n", Mesh("/peaple1/bonus"));
        Assert.Equal("Bull x 1\nD-Bull x 2\nHatTrick x 1\n", Mesh("/peaple2/bonus"));
        // The 2D panels show the same: names, ranks (which GameOver reads back) and awards.
        Assert.Equal(new[] { "A", "1", "B", "2" }, new[] { Txt("/GameOver2D/Players/P1/NickName"), Txt("/GameOver2D/Players/P1/Rating"), Txt("/GameOver2D/Players/P2/NickName"), Txt("/GameOver2D/Players/P2/Rating") });
        Assert.Equal("LowTon x 1\nTon80 x 1\n", Txt("/GameOver2D/Players/P1/AwardText"));
        Engine.Step(90);
        Message.Recv = OK;
        Engine.Step(5);
        Assert.Equal(SceneMenu.NewMenu2D, Loading.SceneIndex);
        NoErrors();
    }

    // ---- 6. A match: best of three legs, 301, Cricket and the final leg's 301 ----

    [Fact]
    public void MatchRunsItsLegsCountsTheWinsAndRematchesFromTheFinalScore()
    {
        Boot(GameType.CalsaTroOther6to17, 301);
        CalsaTroPKSystem.startOpenMatch(false, 3, (int)GameType.CalsaTroPK704v4);
        Engine.Step(30);
        Enter();                                // leg 1: 301 in the OI scene
        Assert.Equal("OI", ActiveScene());
        Engine.Step(90);
        FirstPlayerChecksOut();
        Engine.Step(120);
        Enter();                                // the results go back to the match
        // The leg's winner changes sides: the loser throws first in the next leg.
        Assert.Equal(new[] { "Player 2", "0", "Player 1", "1" }, Board());
        Enter();                                // leg 2: Cricket
        Assert.Equal("Cricket", ActiveScene());
        Engine.Step(90);
        foreach (int[] turn in new[] { new[] { 40, 39, 38 }, new[] { 1, 1, 1 }, new[] { 37, 36, 35 }, new[] { 1, 1, 1 } })
        {
            Darts(turn);
            Next();
        }
        Darts(82, 81);                          // Player 2 closes every number
        ToResults();
        Engine.Step(120);
        Enter();
        Assert.Equal(new[] { "Player 1", "1", "Player 2", "1" }, Board());
        Enter();                                // one leg each: OK ends the toss, opens the final leg's
        Enter();                                // chooser and starts the 01 game chosen first
        Enter();
        Assert.Equal("OI", ActiveScene());
        Engine.Step(90);
        FirstPlayerChecksOut();
        Engine.Step(120);
        Enter();
        Assert.Equal(new[] { true, false, true }, Game.Player.Single(p => p.name == "Player 1").winRound.Take(3).ToArray());
        Enter();                                // two legs won: the match ends on the final score
        Assert.Equal("FinalTotalScore", ActiveScene());
        Assert.Equal(new[] { "301", "Cricket", "301" }, new[] { Txt("/FinalTotalScore/Title/Game0"), Txt("/FinalTotalScore/Title/Game1"), Txt("/FinalTotalScore/Title/Game2") });
        // Both panels, each with its legs' ratings (PPD or MPR rank) and their average.
        Assert.Equal(new[] { "Player 1", "28", "1", "28", "AA19.00" }, new[] { "Name", "1", "2", "3", "AverageRating" }.Select(c => Txt("/FinalTotalScore/FTSPlayer/1/" + c)));
        Assert.Equal(new[] { "Player 2", "1.1", "28", "1.1", "B10.07" }, new[] { "Name", "1", "2", "3", "AverageRating" }.Select(c => Txt("/FinalTotalScore/FTSPlayer/2/" + c)));
        Message.Recv = Down;                    // rematch: the same match again
        Engine.Step(30);
        Assert.Equal("CalsaTroPK", ActiveScene());
        Assert.Equal((GameType.CalsaTroPK704v4, 3, 1, 0, 0), (GamePK.MatchType, GamePK.CynoNixPKGameMaxRound, GamePK.CynoNixPKGameNowRound, GamePK.getTeamWinCount1(), GamePK.getTeamWinCount2()));
        Assert.Equal(new[] { "Player 1", "Player 2" }, Game.Player.Select(p => p.name).OrderBy(n => n).ToArray());
        NoErrors();
    }

    // The next leg starts with no awards: a take-back there takes off none of the leg before's (Player 1's
    // Ton80 of leg 1 was on the same round and dart).
    [Fact]
    public void ATakeBackInTheNextLegLeavesNoAwardBelowNothing()
    {
        Boot(GameType.CalsaTroOther6to17, 301);
        CalsaTroPKSystem.startOpenMatch(false, 3, (int)GameType.CalsaTroPK704v4);
        Engine.Step(30);
        Enter();                                // leg 1: 301, Player 1's 180 in the first round
        Engine.Step(90);
        FirstPlayerChecksOut();
        Engine.Step(120);
        Enter();
        Enter();                                // leg 2: Cricket, Player 2 first
        Engine.Step(90);
        Darts(1, 1, 1);
        Next();
        Darts(1, 1, 1);                         // Player 1's first round: its third dart taken back
        Message.Recv = Up;
        Engine.Step(5);
        Assert.Equal(new int[14], Game.Player.Single(p => p.name == "Player 1").getEffCount());
        NoErrors();
    }

    // ---- 7. A guest seat's record ----

    // A 301 of a member and a guest: OISystem uploads the member's record by id and the guest's as member "9";
    // the server keeps the member's and puts the guest's on no member (there are members enough for a 9).
    [Fact]
    public void AGuestSeatsRecordIsKeptForNoMember()
    {
        while ((ServerTests.Admin("data")["members"]?.AsArray().Count ?? 0) < 9) ServerTests.NewMember("M", ServerTests.Uid());
        string card = ServerTests.Uid(), id = ServerTests.NewMember("Ann", card)["member_id"].ToString();
        Boot(GameType.Game201, 301, "Ann", "Guest");
        Game.Player[0].token = ServerTests.Token(card);
        Game.Player[0].id = id;
        int others = Records(m => m != id);
        Load(SceneMenu.OI);
        FirstPlayerChecksOut();
        for (int i = 0; i < 500 && Records(m => m == id) == 0; i++) System.Threading.Thread.Sleep(10);
        Assert.Equal(1, Records(m => m == id));
        Assert.Equal(others, Records(m => m != id));
        NoErrors();
    }

    static int Records(Func<string, bool> member) => ServerTests.Admin("data")["records"]?.AsArray().Count(r => member(r["member_id"].ToString())) ?? 0;

    // ---- 8. The lottery ----

    // The results screen draws the members' prizes from the server (API.GetLottery): the prize that it keeps for
    // this machine is shown with its picture; at the next game's results none is left and none is shown.
    [Fact]
    public void TheResultsScreenShowsThePrizeThatTheServerKeepsForTheMachine()
    {
        string card = ServerTests.Uid(), prize = "Cap " + card;
        ServerTests.NewMember("Ann", card);
        ServerTests.Admin("lottery", "{\"mac\":\"" + Game.GetMachine() + "\",\"item_name\":\"" + prize + "\",\"image\":\"" + card + ".png\",\"type\":\"1\",\"prize_level_id\":\"1\"}");
        foreach (bool kept in new[] { true, false })
        {
            Boot(GameType.Game201, 301, "Ann", "B");
            Game.Player[0].token = ServerTests.Token(card);
            Engine.Build(() => Engine.AddPrefab("Prefabs/Object/EffectAudio", new GameObject("EffectAudio", typeof(AudioSource)))); // the draw's sounds
            Load(SceneMenu.OI);
            FirstPlayerChecksOut();
            Engine.Step(30);
            GameOverSystem results = GameObject.Find("/motion").GetComponent<GameOverSystem>();
            FieldInfo answer = typeof(GameOverSystem).GetField("bounsJson", BindingFlags.Instance | BindingFlags.NonPublic);
            Transform item = GameObject.Find("/motion/bounsItemObj").transform;
            for (int i = 0; i < 1500 && (kept ? !item.gameObject.activeSelf : answer.GetValue(results) == null); i++)
            {
                Engine.Step();
                System.Threading.Thread.Sleep(4);
            }
            if (!kept) Engine.Step(150); // past the screen's look for a prize
            Assert.Equal(kept, item.gameObject.activeSelf);
            if (kept) Assert.Equal((prize, new Vector2(500, 500)), (item.Find("ItemName").GetComponent<Text>().text, item.Find("ItemIcon").GetComponent<RectTransform>().sizeDelta));
        }
        NoErrors();
    }

    // A team match's rematch from the final score keeps its two sides of two.
    [Fact]
    public void ATeamMatchRematchesWithItsTeams()
    {
        Boot(GameType.CalsaTroOther6to17, 301);
        Game.IsTeam = true;                     // as the Open Match page sets it
        CalsaTroPKSystem.startOpenMatch(true, 3, (int)GameType.x01_block301);
        Engine.Step(30);
        // Two legs of 301: one side throws 180, then its second player checks out (in leg 2 the other side starts).
        foreach (int[][] turns in new[] { new[] { new[] { 40, 40, 40 }, new[] { 1, 1, 1 } }, new[] { new[] { 1, 1, 1 }, new[] { 40, 40, 40 }, new[] { 1, 1, 1 } } })
        {
            Enter();
            Engine.Step(90);
            foreach (int[] turn in turns) { Darts(turn); Next(); }
            Darts(40, 39, 62);
            ToResults();
            Engine.Step(120);
            Enter();
        }
        Enter();
        Assert.Equal("FinalTotalScore", ActiveScene());
        Message.Recv = Down;                    // rematch
        Engine.Step(30);
        Assert.Equal(("CalsaTroPK", true, 4), (ActiveScene(), Game.IsTeam, Game.Player.Length));
        NoErrors();
    }

    // ---- helpers: the run ----

    void Boot(GameType type, int maxScore, params string[] names)
    {
        Engine.Reset(TestData.NewFolder());
        Engine.SetScenes(SceneMenu.sceneName);
        Engine.SceneLoaded = BuildScene;
        Engine.Build(Program.BuildInitScene);
        Engine.Step(10);                        // initSystem boots and loads the menu
        Game.Type = type;
        Game.MaxScore = maxScore;
        Game.MaxPlayer = names.Length;
        Game.IsTeam = Game.IsLeague = Game.Online_Robot = false;
        Game.Player = new PlayerObject[4];
        for (int i = 0; i < names.Length; i++)
        {
            Game.Player[i] = new PlayerObject(Game.MaxRound, PlayerType.Player, names[i]);
            Game.Player[i].photoMaterial.mainTexture = new Texture2D(4, 4);
        }
    }

    static void Load(int scene)
    {
        Game.LoadLevel(scene);
        Engine.Step(90);                        // the scene loads, the round and player tips pass
    }

    // Each dart lands after the board's hit block; a miss after its longer block.
    internal static void Darts(params int[] codes)
    {
        foreach (int code in codes)
        {
            Engine.Step(code == 0 ? 60 : 25);
            Message.Recv = code;
            Engine.Step(2);
        }
    }

    // The winner shows, then the results screen is loaded (through the Loading scene).
    static void ToResults()
    {
        Engine.LoadedScenes.Clear();
        for (int i = 0; i < 600 && !Engine.LoadedScenes.Contains("Loading"); i++) Engine.Step();
        Assert.Equal(SceneMenu.GameOver, Loading.SceneIndex);
    }

    // A 301 that the first player checks out in two turns (180, then 60 + 57 + D2), the other throwing 3; then the results.
    static void FirstPlayerChecksOut()
    {
        Darts(40, 40, 40);
        Next();
        Darts(1, 1, 1);
        Next();
        Darts(40, 39, 62);
        ToResults();
    }

    static string[] Board() => new[] { Txt("/view/team1/TxtName"), Txt("/view/WinCount/TxtScore0"), Txt("/view/team2/TxtName"), Txt("/view/WinCount/TxtScore1") };

    static void Enter()
    {
        Message.Recv = OK;
        Engine.Step(30);
    }

    static string ActiveScene() => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;

    // OK ends the turn; the next one starts after the tips and the start delay.
    static void Next()
    {
        Engine.Step(10);
        Message.Recv = OK;
        Engine.Step(90);
    }

    static void NoErrors() => Assert.True(Engine.Exceptions.Count == 0, string.Join("\n----\n", Engine.Exceptions));

    static string Mesh(string path) => GameObject.Find(path).GetComponent<TextMesh>().text;

    static string Txt(string path) => GameObject.Find(path).GetComponent<Text>().text;

    // ---- helpers: the scenes (what the scripts find) ----

    void BuildScene(string name)
    {
        switch (name)
        {
            case "Loading": new GameObject("Loading").AddComponent<Loading>(); break;
            case "OI": OIScene(); break;
            case "Cricket": CricketScene(); break;
            case "GameOver": GameOverScene(); break;
            case "CalsaTroPK": MatchScene(); break;
            case "FinalTotalScore": Add<FinalTotalScoreView>("FinalTotalScore"); At("FinalTotalScore/FTSPlayer/[0-3]/Name", "FinalTotalScore/FTSPlayer/[0-3]/[1-7]",
                "FinalTotalScore/FTSPlayer/[0-3]/AverageRating", "FinalTotalScore/Title/Score", "FinalTotalScore/Title/Name", "FinalTotalScore/Title/Game[0-6]/[0-1]",
                "FinalTotalScore/Title/AverageRating"); break;
        }
    }

    static void GameScene()
    {
        // The prefabs the game scenes load: the players' backgrounds (blank) and the robot's aim board.
        At("DynamicBackground_2D");
        for (int i = 0; i < 4; i++) Engine.AddPrefab("Prefabs/Background/" + AutoThemePlugin.GetInstance().CheckHoliday() + "/" + i, new GameObject("Background"));
        RobotHitTip tip = Add<RobotHitTip>("RobotHitTip");
        foreach (Transform zone in At("RobotHitTip/zone/[0-81]")) zone.gameObject.AddComponent<UTweenColor>();
        Engine.AddPrefab("Prefabs/Object/RobotHitTip", tip.gameObject);
        Add<WebCamTest>("WebCamera");
        Add<DartFly>("DartFlyEff");
        At("Earth/Earth", "Earth/[1-3]");
        Add<Earth>("Earth");
        At("UI/CPlayerRating", "UI/WebCamFrame", "UI/settingBtn/ReturnBtn");
        foreach (Transform t in At("UI/dartsScore/DartWhirl[0-2]")) Fill(t.gameObject.AddComponent<DartWhirl>());
    }

    internal static void OIScene()
    {
        GameScene();
        At("MainCamera/GameSence/PlayerList/[0-3]/Score", "MainCamera/GameSence/PlayerList/[0-3]/Name", "MainCamera/GameSence/PlayerList/[0-3]/PlayImage",
            "MainCamera/GameSence/PlayerList/[0-3]/Black", "MainCamera/GameSence/MainFrame/Frame/Round/Current",
            "UI/PPD/PPDtext", "UI/Round/RoundText[1-2]", "UI/GameTitle", "UI/CPlayerName", "UI/HistoryRound/Round[0-4]", "UI/HistoryRound/Score[0-4]",
            "UI/FreezeFrame/Frame", "roundPlane/roundNumber", "roundPlane/roundTxt", "roundPlane/FinalRoundNumber");
        Add<TextToTextTextture>("UI/MainScore");
        Transform cam = At("MainCamera")[0];
        Fill(cam.gameObject.AddComponent<CustomBG>());
        Fill(At(cam, "m_gametips")[0].gameObject.AddComponent<GameTips>());   // started before the game that shows its tips
        OISystem oi = cam.gameObject.AddComponent<OISystem>();
        Fill(oi);
        At(cam, "m_EndDartTipsTransform/Text", "OpenButton/Text", "CloseButton/Text", "teamView/[0-3]", "freezingEffect_Behine/[0-2]", "freezingEffect_front/[0-2]",
            "m_WinnerShow/Image", "m_WinnerShow/Frame", "m_WinnerShow/Name", "m_WinnerShow/ReturnBtn", "LastDartsObj/0/[0-2]",
            "scoreBar/[0-7]/Black", "scoreBar/[0-7]/Name", "scoreBar/[0-7]/Score");
        oi.Setting.SetActive(false);
        foreach (Transform t in At(cam, "Freeze_Scores/[0-1]")) t.GetComponent<Text>().text = "0";   // read (as numbers) before the game first sets them
        oi.WebCamLocal.AddComponent<LocalCamera>();
        Fill(oi.bustBanner.AddComponent<BustBannerEffect>());
        Conversations(oi.onlineConversationsSystem.transform);
    }

    internal static void CricketScene()
    {
        GameScene();
        At("UI/Players/Player[1-4]/Image", "UI/Players/Player[1-4]/Name", "UI/Players/Player[1-4]/Score", "UI/Players/Player[1-4]/Black",
            "UI/CPlayerMPR", "UI/CPlayerMPRTitle", "UI/CRoundTitle", "UI/CRound", "UI/TotalRound", "UI/GameName", "UI/History/Round[0-4]",
            "UI/History/Score[0-4]/Mark[0-2]", "UI/ZoneStatus/P[1-4]/zone[0-6]");
        Transform view = At("view")[0];
        Fill(view.gameObject.AddComponent<CustomBG>());
        Fill(At(view, "m_gametips")[0].gameObject.AddComponent<GameTips>());
        At(view, "numberUI/[0-7]");
        Fill(view.gameObject.AddComponent<Cricket>());
        cricketSystem cs = view.gameObject.AddComponent<cricketSystem>();
        Fill(cs);
        At(view, "teamView/[0-3]", "m_WinnerShow/Image", "m_WinnerShow/Frame", "m_WinnerShow/Name", "m_WinnerShow/ReturnBtn",
            "scoreBar/[0-7]/Image", "scoreBar/[0-7]/Frame", "scoreBar/[0-7]/Name", "scoreBar/[0-7]/Score");
        cs.m_GameSetting.SetActive(false);
        cs.WebCamLocal.AddComponent<LocalCamera>();
        Conversations(cs.onlineConversationsSystem.transform);
    }

    internal static void GameOverScene()
    {
        At("GameOver2D/PointText", "GameOver2D/Players/P[1-4]/NickName", "GameOver2D/Players/P[1-4]/Rating", "GameOver2D/Players/P[1-4]/Flag",
            "GameOver2D/Players/P[1-4]/Frame0", "GameOver2D/Players/P[1-4]/Panel/UserPic", "GameOver2D/Players/P[1-4]/Color", "GameOver2D/Players/P[1-4]/AwardText",
            "GameOver2D/Players/WinnerShow/Eff0", "GameOver2D/Players/WinnerShow/WinnerImg", "playermod",
            "peaple[1-4]/player", "peaple[1-4]/scoreall", "peaple[1-4]/scoreround", "peaple[1-4]/bonus", "peaple[1-4]/1234");
        Add<WinnerEff>("GameOver2D/Players/WinnerShow");
        Transform motion = At("motion")[0];
        motion.gameObject.AddComponent<AudioSource>();
        motion.gameObject.AddComponent<GameOverType>();
        Fill(motion.gameObject.AddComponent<GameOver>());
        At(motion, "teamView/[0-1]", "bounsMovie/DynamicMenuBackground_Linux", "bounsMovie/DynamicMenuBackground_Phone", "bounsMovie/ViseoManager");
        // the prize panel (shut) and the movie before it
        At(motion, "bounsItemObj/ItemIcon", "bounsItemObj/PlayerIconMask/PlayerIcon", "bounsItemObj/ItemName", "bounsItemObj/PlayerName", "bounsItemObj/ItemType", "bounsItemObj/ItemTypeIcon");
        At(motion, "bounsItemObj")[0].gameObject.AddComponent<UTweenScale>();
        At(motion, "bounsItemObj")[0].gameObject.SetActive(false);
        MoviePlay movie = At(motion, "bounsMovie/DynamicMenuBackground_Phone")[0].gameObject.AddComponent<MoviePlay>();
        movie.videoManger = At(motion, "bounsMovie/ViseoManager")[0];
        Fill(movie);
        Fill(motion.gameObject.AddComponent<GameOverSystem>());
    }

    internal static void MatchScene()
    {
        At("view/team[1-2]/TxtName", "view/team[1-2]/Icon", "view/WinCount/TxtScore[0-1]");
        Add<PelroNexPKScore>("view");
        At("TossCoin/seats/[0-5]/Name", "TossCoin/seats/[0-5]/Rank", "TossCoin/seats/[0-5]/Nation", "TossCoin/seats/[0-5]/Photo", "TossCoin/seats/[0-5]/First");
        Add<TossCoin>("TossCoin");
        Transform pk = At("PK", "PK/winCount_btnEnter/Text", "PK/FinalRound/finalRound_btnEnter/Text", "PK/SelectGame_btnEnter/Text", "PK/btnChangePlayer/Text", "PK/btnGame01/Text")[0];
        CalsaTroPKSystem system = pk.gameObject.AddComponent<CalsaTroPKSystem>();
        PelroNexPKView view = pk.gameObject.AddComponent<PelroNexPKView>();
        view.finalRound_btnEnter = At(pk, "FinalRound/finalRound_btnEnter")[0];   // the final round's panel holds its button
        system._PelroNexPKView = view;
        view._CalsaTroPKSystem = system;
        Fill(system);
        Fill(view);
    }

    internal static void Conversations(Transform t)
    {
        At(t, "OnlineConversationsUI/BG", "OnlineConversationsUI/Title", "OnlineConversationsUI/Description", "OnlineConversationsUI/ConversationsGroup/Conversations_[1-7]/Select",
            "OnlineConversationsUI/ConversationsGroup/Conversations_[1-7]/Text", "OnlineConversationsUI/ConversationsGroup/CloseBack/Select", "ReceiveOnlineConversationsUI/Text");
    }
}
