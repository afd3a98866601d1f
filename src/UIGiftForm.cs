using UnityEngine;
using NorvaDex.Patterns;

public class UIGiftForm : BasePopupUI
{
    public override void Show()
    {
        base.Show();
        if (trans == null)
        {
            trans = transform;
            AddAnimatorControlerList(trans);
        }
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
            case "DoBilling":
                if (RiseSdk.Instance.IsPayEnabled())
                {
                    RiseSdk.Instance.Pay(GameConfig.BILLING_NEW_GUY_GIFT);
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
    }

    /// <summary>
    /// Paid: the mediator granted the gift; the offer closes.
    /// </summary>
    public void DoBillingSuccess()
    {
        if (gameObject.activeInHierarchy)
        {
            PlayHideAnimation();
        }
    }

    /// <summary>
    /// Not paid: the offer closes, as the roles gift does.
    /// </summary>
    public void DoBillingFailed()
    {
        if (gameObject.activeInHierarchy)
        {
            PlayHideAnimation();
        }
    }
}
