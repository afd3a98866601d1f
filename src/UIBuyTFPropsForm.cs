/*
 * Sells one tower defence prop, chosen by PropsType, through billing; on success BuyTFPropsSuccess
 * adds one to the matching stored count and hides the form.
 */
using UnityEngine;

public class UIBuyTFPropsForm : UIPopupForm
{
    public enum TFPropsType
    {
        Missile,
        Sheild
    }

    public TFPropsType PropsType;

    protected override void OnButton(GameObject obj)
    {
        switch (obj.name)
        {
            case "Buy":
                // Missile uses the sixty billing; the other type, Sheild, uses the thirty.
                Pay(PropsType == TFPropsType.Missile ? NorvaDex.Constant.Billing.BILLING_TFPROPS_SIXTY : NorvaDex.Constant.Billing.BILLING_TFPROPS_THIRTY);
                break;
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
