/// <summary>
/// Rounds of the Bermuda dart game (menuEvent).
/// </summary>
public enum Bermuda
{
    Round13 = 13
}
