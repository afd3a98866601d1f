/// <summary>
/// No own code; UIPopupForm handles its show, Close and Escape hide.
/// </summary>
public class UIStarRewardForm : UIPopupForm
{
}
