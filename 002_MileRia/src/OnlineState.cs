/// <summary>
/// State of the online (TCP) match connection. Online tests State > 0 for a live session:
/// the states before a connection are 0 or below, every state of a session is above 0.
/// </summary>
public enum OnlineState
{
    Disconnected = -1,
    Null = 0,
    Connected,
    Welcome,
    Playerlist,
    IN_LIST,
    Invite,
    Inviting,
    INVITED,
    Response,
    Quickstart,
    Receptionist,
    Room,
    Starting,
    Waiting,
    Game,
    Online,
    Offline,
    OFFLINE = Offline,
    QuitGame,
    ZeroPlayer
}
