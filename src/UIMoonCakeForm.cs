/// <summary>
/// Adds nothing to UIPopupForm, which handles showing, Close and Escape.
/// </summary>
public class UIMoonCakeForm : UIPopupForm
{
}
