/// <summary>
/// No members of its own: UIPopupForm gives its Close and Escape handling.
/// </summary>
public class UIEndlessMatchForm : UIPopupForm
{
}
