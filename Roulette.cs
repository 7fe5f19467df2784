/// <summary>
/// Rounds of the Roulette dart game (menuEvent).
/// </summary>
public enum Roulette
{
    Round10 = 10
}
