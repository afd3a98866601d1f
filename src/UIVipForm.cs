using UnityEngine;

public class UIVipForm : UIPopupForm
{
    protected override void OnButton(GameObject obj)
    {
        switch (obj.name)
        {
            case "DoBilling":
                Pay(GameConfig.BILLING_VIP);
                break;
        }
    }

    /// <summary>
    /// Paid: the mediator granted VIP; the offer closes.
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
