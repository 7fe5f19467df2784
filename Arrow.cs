/// <summary>
/// Rounds of the Arrow dart game (menuEvent).
/// </summary>
public enum Arrow
{
    Round8 = 8
}
