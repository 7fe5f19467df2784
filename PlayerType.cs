/// <summary>
/// Kind of seat. Each file names the kinds its own way; the names of one kind share its value
/// (cricketSystem, OISystem and Online switch on them). -1 is no kind (PlayerLogin_SelectPlayerItem).
/// </summary>
public enum PlayerType
{
    // a player at this board
    Player = 0, Human = 0, User = 0, USER = 0, Local = 0, LOCAL = 0, LOCAL_PLAYER = 0, Login = 0,
    WithName = 0, GUEST = 0, Jungle = 0, Online_Player = 0,
    // the opponent at the other end of an online game
    Online = 1, Offline_Player = 1, WEB_PLAYER = 1,
    // the computer
    Robot = 2, AI = 2, CPU = 2, ONLINE_PLAYER = 2,
    // the computer that takes the seat of an online opponent who dropped
    OnlineComputer = 3, Online_Robot = 3, OFFLINE_ROBOT = 3
}
