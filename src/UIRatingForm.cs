/// <summary>
/// Uses UIPopupForm as is: show animation, then Close or Escape hide it.
/// </summary>
public class UIRatingForm : UIPopupForm
{
}
