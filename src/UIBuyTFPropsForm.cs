using UnityEngine;
using NorvaDex.Patterns;

public class UIBuyTFPropsForm : BasePopupUI
{
    public enum TFPropsType
    {
        Missile,
        Sheild
    }

    public TFPropsType PropsType;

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
            case "Buy":
                if (RiseSdk.Instance.IsPayEnabled())
                {
                    RiseSdk.Instance.Pay(PropsType == TFPropsType.Missile ? NorvaDex.Constant.Billing.BILLING_TFPROPS_SIXTY : NorvaDex.Constant.Billing.BILLING_TFPROPS_THIRTY);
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
    /// One more of the prop that was bought, then the form closes.
    /// </summary>
    public void BuyTFPropsSuccess()
    {
        if (PropsType == TFPropsType.Missile)
        {
            PlayerData.UpdateTowerDefanceMissile(PlayerData.TowerDefanceMissile + 1);
        }
        else
        {
            PlayerData.UpdateTowerDefanceSheild(PlayerData.TowerDefanceSheild + 1);
        }
        PlayHideAnimation();
    }
}
