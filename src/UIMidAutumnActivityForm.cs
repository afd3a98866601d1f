/// <summary>
/// Plain UIPopupForm: Close and Escape hide it with no extra logic.
/// </summary>
public class UIMidAutumnActivityForm : UIPopupForm
{
}
