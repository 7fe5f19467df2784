/// <summary>
/// The two teams of a league match, as LeagueView numbers them.
/// </summary>
public static class Team
{
    public const int Host = 0;
    public const int Guest = 1;
}
