using UnityEngine;
using NorvaDex.Patterns;

public class UIBuyPowerForm : BasePopupUI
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
}
