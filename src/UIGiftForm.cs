using UnityEngine;

public class UIGiftForm : UIPopupForm
{
    protected override void OnButton(GameObject obj)
    {
        switch (obj.name)
        {
            case "DoBilling":
                Pay(GameConfig.BILLING_NEW_GUY_GIFT);
                break;
        }
    }

    /// <summary>
    /// Paid: the mediator granted the gift; the offer closes.
    /// </summary>
    public void DoBillingSuccess()
    {
        HideIfActive();
    }

    /// <summary>
    /// Not paid: the offer closes, as the roles gift does.
    /// </summary>
    public void DoBillingFailed()
    {
        HideIfActive();
    }
}
