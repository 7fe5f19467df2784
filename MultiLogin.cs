/// <summary>
/// Login seats: PlayerMax is their number.
/// </summary>
public enum MultiLogin
{
    PlayerMax = 4
}
