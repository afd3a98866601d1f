using UnityEngine;

public class UIBuyPetFoodForm : UIPopupForm
{
    protected override void OnButton(GameObject obj)
    {
        switch (obj.name)
        {
            case "DoBilling":
                Pay(GameConfig.BILLING_PETS_FOOD);
                break;
        }
    }

    /// <summary>
    /// Paid: the mediator added the pet food; the offer closes.
    /// </summary>
    public void BuyCoinsSuccess()
    {
        HideIfActive();
    }
}
