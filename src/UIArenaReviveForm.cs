using UnityEngine;
using NorvaDex.Patterns;

public class UIArenaReviveForm : UIPopupForm
{
    private bool IsRevive;

    protected override void OnShow()
    {
        IsRevive = false;
    }

    protected override void OnButton(GameObject obj)
    {
        switch (obj.name)
        {
            case "Revive":
                Pay(NorvaDex.Constant.Billing.BILLING_ARENA_REVIVE);
                break;
        }
    }

    public override void HideAnimationeEnd()
    {
        base.HideAnimationeEnd();
        // Declined, the arena race is lost.
        if (IsRevive)
        {
            UIGameForm.Instance.Revive();
        }
        else
        {
            Facade.Instance.SendNotification(NorvaDex.Constant.NotificationName.ARENA_GAME_FAILED);
        }
    }

    /// <summary>
    /// The revive is paid: the form closes and the race goes on.
    /// </summary>
    public void reviveSuccess()
    {
        IsRevive = true;
        PlayHideAnimation();
    }
}
