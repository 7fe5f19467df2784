/// <summary>
/// Key codes of the board keypad as Message.Recv gives them (see Message): up, down, left, right, OK.
/// </summary>
public static class Key
{
    public const int NumEnterEnter = 83;
    public const int NumMinusMinus = 84;
    public const int LeftLeft = 85;
    public const int RightRight = 86;
    public const int PlayOnePlayOne = 87;
}
