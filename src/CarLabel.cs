/// <summary>
/// Labels two car ids by value, 4 and 7.
/// </summary>
public enum CarLabel
{
    COMMANDER_VIP = 4,
    SPACESHIP = 7
}
