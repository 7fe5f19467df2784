/// <summary>
/// Rounds of the Chase dart game (menuEvent).
/// </summary>
public enum Chase
{
    Round10 = 10
}
