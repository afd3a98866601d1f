public class UIEndlessReadyForm : UIPopupForm
{
}
