/// <summary>
/// Rounds of the Snipers dart game (menuEvent).
/// </summary>
public enum Snipers
{
    Round8 = 8
}
