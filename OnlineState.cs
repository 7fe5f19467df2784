/// <summary>
/// State of the online (TCP) match connection. Online tests State > 0 for a live session:
/// the states before a connection are 0 or below, every state of a session is above 0.
/// </summary>
public enum OnlineState
{
    Disconnected = -1,
    Null = 0,
    Connected,
    // The files name one state in several ways: in the list, free to invite or be invited...
    Welcome = Connected, Playerlist = Connected, IN_LIST = Connected,
    // ...an invite sent, waiting for the answer; an invite received, waiting for this machine's answer.
    Starting, Invite = Starting, INVITED = Starting,
    Inviting, Response = Inviting,
    Quickstart,
    Receptionist,
    Room,
    Waiting,
    Game,
    Online,
    Offline,
    OFFLINE = Offline,
    QuitGame,
    ZeroPlayer
}
