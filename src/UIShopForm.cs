using UnityEngine;
using NorvaDex.Patterns;

public class UIShopForm : BasePopupUI
{
    public override void Show()
    {
        base.Show();
        if (trans == null)
        {
            trans = transform;
            AddAnimatorControlerList(trans);
        }
        UpdateBillingButton();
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
            case "RolesGift":
                if (RiseSdk.Instance.IsPayEnabled())
                {
                    RiseSdk.Instance.Pay(GameConfig.BILLING_ROLESS_GIFT);
                }
                break;
            case "Vip":
                if (RiseSdk.Instance.IsPayEnabled())
                {
                    RiseSdk.Instance.Pay(GameConfig.BILLING_VIP);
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
    /// RolesGift stays while a driver of 1..3 is locked, Vip while the player is not VIP.
    /// </summary>
    public void UpdateBillingButton()
    {
        transform.Find("RolesGift").gameObject.SetActive(PlayerData.IsRoleLocked(1) || PlayerData.IsRoleLocked(2) || PlayerData.IsRoleLocked(3));
        transform.Find("Vip").gameObject.SetActive(!PlayerData.IsVip);
    }
}
