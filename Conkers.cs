/// <summary>
/// Rounds of the Conkers dart game (menuEvent).
/// </summary>
public enum Conkers
{
    Round10 = 10
}
