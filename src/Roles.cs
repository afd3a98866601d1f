/// <summary>
/// One member, PoliceMen, fixed at zero; no other roles declared.
/// </summary>
public enum Roles
{
    PoliceMen = 0
}
