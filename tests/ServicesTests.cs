using System.Collections;
using System.IO;
using MileRia.Assets.Script.Init.Network;
using UnityEngine;
using Xunit;

public class ServicesTests
{
    static void NewDir(string name, bool initScene = true)
    {
        UnityStandIn.Engine.Reset(TestData.NewFolder());
        UnityStandIn.Engine.SetScenes(SceneMenu.sceneName);
        GameSettingDatas.GetInstance().LoadData();
        if (initScene)
        {
            UnityStandIn.Engine.Build(Program.BuildInitScene); // the popups; nothing is stepped
        }
    }

    static void Run(IEnumerator routine)
    {
        while (routine.MoveNext()) { }
    }

    // A round as the game systems record it (PlayerObject.setData per dart) and score it
    // (getData -> EffectObject -> addEffCount); the award plays through the queue and ends.
    [Fact]
    public void RoundDartsGiveTheirAward()
    {
        NewDir("darts_effects", false);
        Game.Type = GameType.type_501;
        Game.MaxRound = 5;
        PlayerObject player = new PlayerObject(Game.MaxRound, PlayerType.Human, "P1");
        Game.Player = new PlayerObject[] { player };
        int[][] rounds = {
            new[] { 39, 39, 39 }, // three in the treble 19
            new[] { 82, 81, 82 }, // three bulls
            new[] { 40, 40, 40 }, // 180
            new[] { 20, 5, 1 },   // ordinary
        };
        for (int r = 0; r < rounds.Length; r++)
        {
            for (int d = 0; d < 3; d++)
            {
                player.setData(r, d, rounds[r][d]);
            }
        }

        Assert.Equal(EffectObject.effectCode.ThreeInABed, EffectObject.getEffectCode(player.getData(0)));
        Assert.Equal(EffectObject.effectCode.HatTrick, EffectObject.getEffectCode(player.getData(1)));
        Assert.Equal(EffectObject.effectCode.Ton80, EffectObject.getEffectCode(player.getData(2)));
        Assert.Equal(EffectObject.effectCode.Null, EffectObject.getEffectCode(player.getData(3)));

        player.setData(4, 0, 82); // one dart in: a double bull shows at once
        Assert.Equal(EffectObject.effectCode.DBull, EffectObject.getEffectCode(player.getData(4)));

        player.addEffCount((int)EffectObject.getEffectCode(player.getData(2)), 2, 2);
        Assert.Equal(1, player.getEffCount()[EffectType.Ton80]);

        EffectObject.Play(0, player.getData(2));
        Assert.True(EffectObject.IsPlaying);
        UnityStandIn.Engine.Step(30 * 5);
        Assert.False(EffectObject.IsPlaying);
        EffectObject.Play(0, player.getData(3));
        Assert.False(EffectObject.IsPlaying);
    }

    // The menus' game types fall in their categories, and GoWhichGame sends each to its scene.
    [Fact]
    public void MenuGameTypesFallInTheirCategories()
    {
        NewDir("darts_categories");
        GameParams.GetInstance().IsBusiness = false;
        PlayerInfoPool.ClearAll();
        PlayerInfoPool.customEffectJson[0] = "{}";
        var cases = new (GameType type, bool is01, bool freeze, bool cricket, bool countUp, int scene)[] {
            (GameType.type_501, true, false, false, false, SceneMenu.OI),      // 01 games page
            (GameType.Freeze_701, false, true, false, false, SceneMenu.OI),    // Freeze (third page)
            (GameType.CR01, false, false, true, false, SceneMenu.Cricket),     // cricket page
            (GameType.OnlinePK_CountUP, false, false, false, true, SceneMenu.GameManager), // practice page
            (GameType._SHOOTOUT, false, false, false, false, SceneMenu.GameManager),       // fun zone
        };
        foreach (var c in cases)
        {
            Game.Type = c.type;
            Assert.Equal(c.is01, EffectObject.Is01Game());
            Assert.Equal(c.freeze, EffectObject.IsFreezeGame());
            Assert.Equal(c.cricket, EffectObject.IsCricketGame());
            Assert.Equal(c.countUp, EffectObject.IsCountUpGame());

            Game.MaxPlayer = 1;
            Game.Player = new PlayerObject[] { new PlayerObject(Game.MaxRound, PlayerType.Human, "P1") };
            GoWhichGame.GoEnterGame();
            Assert.Equal(c.scene, Loading.SceneIndex);
        }
    }

    // Members logged in by card (NewMenu2D_Member.AddMember with the server's reply) are found by
    // GetInfo and GetIndexByToken; logging one out keeps the others' entries together.
    [Fact]
    public void MembersOnThisMachineStayInStep()
    {
        NewDir("darts_members");
        PlayerInfoPool.ClearAll();
        NewMenu2D_Member member = new GameObject("Member").AddComponent<NewMenu2D_Member>();
        member.m_platertags = new GameObject[0];
        member.m_login = new GameObject("login");
        member.m_info = new GameObject("info");
        member.m_currenttag = 4;
        string[] tokens = new string[3];
        for (int i = 0; i < 3; i++)
        {
            tokens[i] = new string((char)('a' + i), 64);
            string reply = "{\"token\":\"web-token-" + i + "\",\"game_token\":\"" + tokens[i] + "\",\"card_type\":\"crd.mbr\","
                + "\"card_login\":{\"account\":\"acc" + i + "\",\"nickname\":\"Nick" + i + "\",\"member_id\":\"10" + i + "\","
                + "\"is_locked\":\"false\",\"rank\":{\"2\":\"" + (i + 5) + "\"},\"fx\":{}}}";
            Run(member.AddMember(reply, "card" + i, null));
        }

        Assert.Equal(3, PlayerInfoPool.playerAmount);
        Assert.Equal("Nick1", PlayerInfoPool.GetInfo(1, "nickname"));
        Assert.Equal("6", PlayerInfoPool.GetInfo(1, "rank", "2"));
        Assert.Equal("", PlayerInfoPool.GetInfo(1, "logo"));
        Assert.Equal("", PlayerInfoPool.GetInfo(3, "nickname"));
        Assert.Equal(2, PlayerInfoPool.GetIndexByToken(APICore.ToJavaToken(tokens[2])));

        member.MemberLogout(1);

        Assert.Equal(2, PlayerInfoPool.playerAmount);
        Assert.Equal(-1, PlayerInfoPool.GetIndexByToken(APICore.ToJavaToken(tokens[1])));
        int last = PlayerInfoPool.GetIndexByToken(APICore.ToJavaToken(tokens[2]));
        Assert.Equal(1, last);
        Assert.Equal("Nick2", PlayerInfoPool.GetInfo(last, "nickname"));
        Assert.Equal("102", PlayerInfoPool.GetInfo(last, "member_id"));
        Assert.Equal("acc2", PlayerInfoPool.loginedAccounts[last]);
        Assert.Equal("web-token-2", PlayerInfoPool.webtokens[last]);
        Assert.Equal("Nick0", PlayerInfoPool.GetInfo(0, "nickname"));
    }

    // The cards seated for a game are kept (as cardPlayerSystem saves them when the game starts);
    // GoWhichGame's way back to the card login asks for a rematch, which gives the same cards back.
    [Fact]
    public void RematchGivesTheSeatedCardsBack()
    {
        NewDir("darts_rematch");
        string[] seated = { "CARD000001", null, "CARD000003", null };
        RematchPlugin.GetInstance().SavePlayerCards(seated);
        seated[0] = "CARD999999"; // the card login reuses its array

        GameParams.GetInstance().IsBusiness = true;
        try
        {
            Game.Type = GameType.type_501;
            Game.MaxPlayer = 2;
            Game.Player = new PlayerObject[] { new PlayerObject(10, PlayerType.Human, "P1"), new PlayerObject(10, PlayerType.Human, "P2") };
            GoWhichGame.GoEnterGame();
        }
        finally
        {
            GameParams.GetInstance().IsBusiness = false;
        }

        Assert.Equal(SceneMenu.CardLogin, Loading.SceneIndex);
        Assert.True(RematchPlugin.GetInstance().GetIsRematch());
        Assert.Equal(new[] { "CARD000001", null, "CARD000003", null }, RematchPlugin.GetInstance().GetSavedPlayerCards());
    }
}
