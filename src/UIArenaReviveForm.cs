using UnityEngine;
using NorvaDex.Patterns;

public class UIArenaReviveForm : BasePopupUI
{
    private bool IsRevive;

    public override void Show()
    {
        base.Show();
        if (trans == null)
        {
            trans = transform;
            AddAnimatorControlerList(trans);
        }
        IsRevive = false;
        PlayShowAnimation();
    }

    public override void OnClick(GameObject obj)
    {
        if (IsDelay)
            return;
        switch (obj.name)
        {
            case "Close":
                PlayHideAnimation();
                break;
            case "Revive":
                if (RiseSdk.Instance.IsPayEnabled())
                {
                    RiseSdk.Instance.Pay(NorvaDex.Constant.Billing.BILLING_ARENA_REVIVE);
                }
                break;
        }
    }

    public override void HideAnimationeEnd()
    {
        Hide();
        if (MainUIMediator.Instance != null && Facade.Instance.HasMediator(MainUIMediator.Instance.MediatorName))
        {
            MainUIMediator.ClosePopupUI(trans);
        }
        else
        {
            GameUIMediator.ClosePopupUI(trans);
        }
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
