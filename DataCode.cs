/// <summary>
/// Keys of the open-match setup screen (OpenGameSystem), as the codes that Message.Recv gives:
/// right and left choose, up and down go back, OK starts. Modify only redraws the game list.
/// </summary>
public enum DataCode
{
    Modify = -2,
    PlayerBackA = 83,
    PlayerBackB = 84,
    PlayerLeft = 85,
    PlayerRight = 86,
    OK = 87
}
