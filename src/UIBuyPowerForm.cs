/*
 * Buy spends the coin cost for power: short of coins, the free-gold offer opens instead; otherwise
 * coins drop, MainUIMediator grants the power and the popup hides.
 */
using UnityEngine;

public class UIBuyPowerForm : UIPopupForm
{
    protected override void OnButton(GameObject obj)
    {
        switch (obj.name)
        {
            case "Buy":
                if (!PlayerData.IsCoinsEnough(GameConfig.MAX_POWER_COST_COINS - PlayerData.SALT))
                {
                    Global.getFreeGold();
                    return;
                }
                PlayerData.UpdateCoins(PlayerData.Coins - GameConfig.MAX_POWER_COST_COINS + PlayerData.SALT);
                MainUIMediator.getPower();
                PlayHideAnimation();
                break;
        }
    }
}
