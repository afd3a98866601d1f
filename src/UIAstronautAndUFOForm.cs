using UnityEngine;

public class UIAstronautAndUFOForm : UIPopupForm
{
    protected override void OnButton(GameObject obj)
    {
        switch (obj.name)
        {
            case "DoBilling":
                Pay(GameConfig.BILLING_ASTRONAUT_AND_UFO);
                break;
        }
    }

    /// <summary>
    /// Paid: the mediator unlocked the astronaut and the UFO; the offer closes.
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
