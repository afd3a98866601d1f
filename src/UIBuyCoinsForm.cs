using UnityEngine;
using NorvaDex.Patterns;

public class UIBuyCoinsForm : BasePopupUI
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
            case "Coins":
                if (RiseSdk.Instance.IsPayEnabled())
                {
                    RiseSdk.Instance.Pay(GameConfig.BILLING_150K_COINS);
                }
                break;
            case "Coin20000":
                if (RiseSdk.Instance.IsPayEnabled())
                {
                    RiseSdk.Instance.Pay(GameConfig.BILLING_20K_COINS);
                }
                break;
            case "Coin80000":
                if (RiseSdk.Instance.IsPayEnabled())
                {
                    RiseSdk.Instance.Pay(GameConfig.BILLING_80K_COINS);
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
    /// Paid: the mediator added the coins; the top bar shows them and the offer closes.
    /// </summary>
    public void BuyCoinsSuccess()
    {
        if (MainUIMediator.Instance != null && Facade.Instance.HasMediator(MainUIMediator.Instance.MediatorName))
        {
            MainUIMediator.UpdateTopBar();
        }
        if (gameObject.activeInHierarchy)
        {
            PlayHideAnimation();
        }
    }
}
