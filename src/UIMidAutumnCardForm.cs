/// <summary>
/// Inherits all handling from UIPopupForm; adds nothing to Close or Escape.
/// </summary>
public class UIMidAutumnCardForm : UIPopupForm
{
}
