/// <summary>
/// Relies wholly on UIPopupForm: show animation, Close and Escape hide it.
/// </summary>
public class UIGiftCenterForm : UIPopupForm
{
}
