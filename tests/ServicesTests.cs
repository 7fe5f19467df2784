using System.Collections;
using System.IO;
using MileRia.Assets.Script.Init.Network;
using UnityEngine;
using Xunit;

public class ServicesTests
{
    static void NewDir(string name, bool initScene = true)
    {
        // The folder from NewFolder goes to the engine before LoadData reads the settings, so each
        // test starts from an empty settings folder.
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
        // Steps the coroutine to its end on the spot, and whatever it yields is ignored, so the
        // test sees only its final effects.
        while (routine.MoveNext()) { }
    }

    // GoWhichGame sends a game to its scene by its category: a Freeze 01 game, not an 01 game, plays in the OI scene.
    [Fact]
    public void AFreezeGameGoesToTheOIScene()
    {
        NewDir("darts_categories");
        GameParams.GetInstance().IsBusiness = false;
        PlayerInfoPool.customEffectJson[0] = "{}";
        Game.Type = GameType.Freeze_701;
        Game.MaxPlayer = 1;
        Game.Player = new PlayerObject[] { new PlayerObject(Game.MaxRound, PlayerType.Human, "P1") };
        GoWhichGame.GoEnterGame();
        Assert.Equal(SceneMenu.OI, Loading.SceneIndex);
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
            // Each token is 64 copies of one letter (all 'a', then 'b', then 'c'), so every
            // member's game token is distinct.
            tokens[i] = new string((char)('a' + i), 64);
            // The rank is sent as {"2": i+5}, so member 1 has rank "6" under key "2"; no logo
            // field is sent.
            string reply = "{\"token\":\"web-token-" + i + "\",\"game_token\":\"" + tokens[i] + "\",\"card_type\":\"crd.mbr\","
                + "\"card_login\":{\"account\":\"acc" + i + "\",\"nickname\":\"Nick" + i + "\",\"member_id\":\"10" + i + "\","
                + "\"is_locked\":\"false\",\"rank\":{\"2\":\"" + (i + 5) + "\"},\"fx\":{}}}";
            Run(member.AddMember(reply, "card" + i, null));
        }

        Assert.Equal(3, PlayerInfoPool.playerAmount);
        Assert.Equal("Nick1", PlayerInfoPool.GetInfo(1, "nickname"));
        Assert.Equal("6", PlayerInfoPool.GetInfo(1, "rank", "2"));
        // A field the reply never had reads as an empty string, and so does index 3, which is past
        // the three members.
        Assert.Equal("", PlayerInfoPool.GetInfo(1, "logo"));
        Assert.Equal("", PlayerInfoPool.GetInfo(3, "nickname"));
        // Lookup goes by the token after APICore.ToJavaToken, not by the raw game_token; the third
        // member sits at index 2.
        Assert.Equal(2, PlayerInfoPool.GetIndexByToken(APICore.ToJavaToken(tokens[2])));

        // Removing index 1 brings the count to two: the member at index 2 moves down to index 1
        // with its nickname, member id, account and web token all moved together, and index 0
        // keeps its entry.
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
}
