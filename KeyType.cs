/// <summary>
/// Key codes that on-screen buttons post to Message.Recv: the red button is the OK key.
/// </summary>
public enum KeyType
{
    ledip = 87
}
