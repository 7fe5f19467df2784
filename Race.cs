/// <summary>
/// Rounds of the Race dart game (menuEvent).
/// </summary>
public enum Race
{
    Round15 = 15
}
