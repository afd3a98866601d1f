using UnityEngine;

public class UIBuyCoinsForm : UIPopupForm
{
    protected override void OnButton(GameObject obj)
    {
        switch (obj.name)
        {
            case "Coins":
                Pay(GameConfig.BILLING_150K_COINS);
                break;
            case "Coin20000":
                Pay(GameConfig.BILLING_20K_COINS);
                break;
            case "Coin80000":
                Pay(GameConfig.BILLING_80K_COINS);
                break;
        }
    }

    /// <summary>
    /// Paid: the mediator added the coins; the top bar shows them and the offer closes.
    /// </summary>
    public void BuyCoinsSuccess()
    {
        if (InMainUI())
        {
            MainUIMediator.UpdateTopBar();
        }
        HideIfActive();
    }
}
