/// <summary>
/// A won arena race: as a lost one, it keeps the best arena score and Close leaves the race.
/// </summary>
public class UIArenaSucceedForm : UIArenaFailedForm
{
}
