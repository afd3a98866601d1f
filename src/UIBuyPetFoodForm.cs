using UnityEngine;
using NorvaDex.Patterns;

public class UIBuyPetFoodForm : BasePopupUI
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
                    RiseSdk.Instance.Pay(GameConfig.BILLING_PETS_FOOD);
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
    /// Paid: the mediator added the pet food; the offer closes.
    /// </summary>
    public void BuyCoinsSuccess()
    {
        if (gameObject.activeInHierarchy)
        {
            PlayHideAnimation();
        }
    }
}
