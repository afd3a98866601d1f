using UnityEngine;

public class UIUpgradeCarForm : UIPopupForm
{
    protected override void OnShow()
    {
        UpdateInfo();
    }

    protected override void OnButton(GameObject obj)
    {
        switch (obj.name)
        {
            case "Upgrade":
                Upgrade((DTCarsData.CarsAbility)System.Enum.Parse(typeof(DTCarsData.CarsAbility), obj.transform.parent.name));
                break;
            case "UpgradeMax":
                Pay(GameConfig.BILLING_UPGRADE_MAX);
                break;
        }
    }

    /// <summary>
    /// True when some ability of the chosen car is below its max and its next level costs no more
    /// than the coins at hand.
    /// </summary>
    public static bool CanUpgrade()
    {
        if (PlayerData.IsCarLocked(Player.ChoseCarId))
            return false;
        for (int i = 0; i < 4; i++)
        {
            DTCarsData.CarsAbility ability = (DTCarsData.CarsAbility)i;
            if (!PlayerData.IsCarUpgradeMax(Player.ChoseCarId, ability)
                && PlayerData.IsCoinsEnough(PlayerData.GetUpgradeCarCost(Player.ChoseCarId, ability)))
                return true;
        }
        return false;
    }

    /// <summary>
    /// Raises the chosen car's four abilities to their max (after billing 13).
    /// </summary>
    public void UpgradeMax()
    {
        for (int i = 0; i < 4; i++)
        {
            PlayerData.UpdateCarsData(Player.ChoseCarId, i, DTCarsData.Instance.carsData[Player.ChoseCarId].MaxLevel[i] + PlayerData.SALT);
        }
        Upgraded();
    }

    /// <summary>
    /// One level more for the coins of the next level; refused at max, and short of coins it opens
    /// the coin offer.
    /// </summary>
    private void Upgrade(DTCarsData.CarsAbility ability)
    {
        if (PlayerData.IsCarUpgradeMax(Player.ChoseCarId, ability))
        {
            TipsManager.AddTip("Max level!");
            return;
        }
        int cost = PlayerData.GetUpgradeCarCost(Player.ChoseCarId, ability);
        if (!PlayerData.IsCoinsEnough(cost))
        {
            Global.getFreeGold();
            return;
        }
        PlayerData.UpdateCoins(PlayerData.Coins - cost);
        PlayerData.UpdateCarsData(Player.ChoseCarId, (int)ability, PlayerData.CarsData[Player.ChoseCarId, (int)ability] + 1);
        DailyMissionManager.Instance.UpdateMission((int)DailyMissionManager.DailyMissionType.DMT_UpgradeCarsOrItems,
            PlayerData.DailyMissionProgressArr[(int)DailyMissionManager.DailyMissionType.DMT_UpgradeCarsOrItems] + 1);
        Upgraded();
    }

    private void Upgraded()
    {
        UpdateInfo();
        if (InMainUI())
        {
            MainUIMediator.UpdateTopBar();
            if (UISelectCarForm.Instance != null && UISelectCarForm.Instance.gameObject.activeInHierarchy)
            {
                UISelectCarForm.Instance.UpdateCarsInfo();
            }
        }
    }

    /// <summary>
    /// Each ability's Level ("level/max") and Cost of the next level ("MAX" at the top).
    /// </summary>
    private void UpdateInfo()
    {
        for (int i = 0; i < 4; i++)
        {
            DTCarsData.CarsAbility ability = (DTCarsData.CarsAbility)i;
            Transform item = transform.Find(ability.ToString());
            item.Find("Level").GetComponent<UILabel>().text = PlayerData.GetCarAbilityLevel(Player.ChoseCarId, i) + "/" + DTCarsData.Instance.carsData[Player.ChoseCarId].MaxLevel[i];
            item.Find("Cost").GetComponent<UILabel>().text = PlayerData.IsCarUpgradeMax(Player.ChoseCarId, ability) ? "MAX" : PlayerData.GetUpgradeCarCost(Player.ChoseCarId, ability).ToString();
        }
    }
}
