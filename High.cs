/// <summary>
/// Rounds of the High dart game (menuEvent).
/// </summary>
public enum High
{
    Round8 = 8
}
