/// <summary>
/// A popup form that adds nothing to the inherited UIPopupForm behaviour.
/// </summary>
public class UIArenaRewardForm : UIPopupForm
{
}
