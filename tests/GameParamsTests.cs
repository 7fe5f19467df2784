using Xunit;

public class GameParamsTests
{
    // The menu and the server's codes meet in GameParams: a game code gives the game's name and rounds.
    [Fact]
    public void GameCodesGiveNamesAndRounds()
    {
        UnityStandIn.Engine.Reset(TestData.NewFolder());

        Assert.Equal("301", GameParams.GetGameName(201));
        Assert.Equal("Freeze 501", GameParams.GetGameName(212));
        Assert.Equal("Standard Cricket", GameParams.GetGameName(301));
        Assert.Equal("301", GameParams.GetGameName(702));
        Assert.Equal("Unknown", GameParams.GetGameName(999));
        // a menu's own spelling of a mode names the same game as its code
        Assert.Equal(GameParams.GetGameName(402), GameParams.GetGameName(GameType.OnlinePK_Bermuda));

        GameParams p = GameParams.GetInstance();
        Assert.Equal(10, p.GetGameRound(GameType.Game211)); // Freeze 301 plays the rounds of 301
        Assert.Equal(13, p.GetGameRound(GameType.Game402));
        Assert.Equal(25, p.GetGameRound((GameType)803));
        Assert.Equal(0, p.GetGameRound(GameType.Game001));
    }
}
