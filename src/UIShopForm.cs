using UnityEngine;

public class UIShopForm : UIPopupForm
{
    protected override void OnShow()
    {
        UpdateBillingButton();
    }

    protected override void OnButton(GameObject obj)
    {
        switch (obj.name)
        {
            case "RolesGift":
                Pay(GameConfig.BILLING_ROLESS_GIFT);
                break;
            case "Vip":
                Pay(GameConfig.BILLING_VIP);
                break;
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
