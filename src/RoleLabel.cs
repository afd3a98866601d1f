/// <summary>
/// One member, ALIEN, fixed at the value four; nothing else.
/// </summary>
public enum RoleLabel
{
    ALIEN = 4
}
