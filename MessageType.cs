/// <summary>
/// Codes that on-screen buttons post to Message.Recv for the game systems: the take-back key (up)
/// and the next-player key (OK).
/// </summary>
public enum MessageType
{
    MESSAGE_RETURN_DART = 83,
    MESSAGE_MOUSE_DOWN = 87
}
