public class UITimeRewardForm : UIPopupForm
{
}
