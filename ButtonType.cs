/// <summary>
/// Key codes of the board and its body keys, as Message.Recv gives them (see Message).
/// </summary>
public enum ButtonType
{
    Key_Up = 83,
    Key_Down = 84,
    Key_LEFT = 85,
    Key_OK = 87,
    Key_F1 = 89,
    Key_F2 = 90
}
