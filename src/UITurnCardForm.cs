/// <summary>
/// A popup with no members of its own; UIPopupForm supplies all of its behaviour.
/// </summary>
public class UITurnCardForm : UIPopupForm
{
}
