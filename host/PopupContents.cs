using UnityEngine;

// The children, labels, buttons and components that the popup forms look up; the scene builders call Fill on
// every popup's GameObject after creating it. A path ending in ":label", ":sprite" or ":slider" gets that widget;
// what is there already is kept, so a builder may have made some of it.
public static class PopupContents
{
    public static void Fill(Transform form)
    {
        Make(form, "Close");
        switch (form.name)
        {
            case "UIUpgradeCarForm":
                Make(form, "UpgradeMax");
                foreach (string ability in System.Enum.GetNames(typeof(DTCarsData.CarsAbility)))
                {
                    Make(form, ability + "/Level:label", ability + "/Cost:label", ability + "/Upgrade");
                }
                break;
            case "UILotteryForm":
                Make(form, "Once/Label:label", "Ten", "Result:label");
                form.gameObject.AddComponent<LotteryDataManger>();
                break;
            case "UIArenaMatcheForm":
                Make(form, "Refresh", "Fight");
                for (int i = 0; i < GameConfig.ARENA_PLAYERS_NUM; i++)
                {
                    Make(form, "Player" + i + "/Name:label", "Player" + i + "/Ranking:label", "Player" + i + "/Score:label");
                }
                break;
            case "UIRankForm":
                Make(form, "List:label");
                break;
            case "UIDailyMissionForm":
                Make(form, "Activeness:label");
                for (int i = 0; i < PlayerData.DailyMissionProgressArr.Length; i++)
                {
                    Make(form, "Mission" + i + "/Describe:label", "Mission" + i + "/Progress:label");
                }
                for (int i = 0; i < 4; i++)
                {
                    Make(form, "Reward" + i + "/Label:label");
                }
                break;
            case "UIDailyRewardForm":
                Make(form, "Day:label", "Reward:label", "Sign/Label:label");
                break;
            case "UIShopForm":
                Make(form, "RolesGift", "Vip");
                break;
            case "UIBuyCoinsForm":
                Make(form, "Coins", "Coin20000", "Coin80000");
                break;
            case "UIBuyPowerForm":
                Make(form, "Buy");
                break;
            case "UIVipForm":
            case "UIGiftForm":
            case "UIAstronautAndUFOForm":
            case "UIBuyPetFoodForm":
            case "UIRolesGiftForm":
                Make(form, "DoBilling");
                break;
            case "UIRecommendForm":
                Make(form, "ReadyBG/ReadyBG2/Label:label", "Suggestion:label", "CostBG/Cost:label", "Roles/RolesName:label",
                    "Roles/CoinsAddition/CoinsAddition/Board/Addition:label",
                    "Roles/ScoreAddition/ScoreAddition/Board/Addition:label", "Cars/CarName:label", "Cars/CarQuality:sprite",
                    "Cars/GSS/CarSkill:label", "Cars/GSS/SprintTime/Slider:slider", "Cars/GSS/Speed/Slider:slider",
                    "Cars/GSS/Gas/Slider:slider", "Cars/GSS/Attack/Slider:slider", "Continue", "Get");
                for (int i = 1; i <= 5; i++)
                {
                    Make(form, "Cars/Life/Life" + i);
                }
                break;
        }
    }

    private static void Make(Transform form, params string[] paths)
    {
        foreach (string entry in paths)
        {
            string[] parts = entry.Split(':');
            GameObject go = Scenes.Child(form, parts[0]).gameObject;
            if (parts.Length == 1)
                continue;
            if (parts[1] == "label" && go.GetComponent<UILabel>() == null)
                go.AddComponent<UILabel>();
            else if (parts[1] == "sprite" && go.GetComponent<UISprite>() == null)
                go.AddComponent<UISprite>();
            else if (parts[1] == "slider" && go.GetComponent<UISlider>() == null)
                go.AddComponent<UISlider>();
        }
    }
}
