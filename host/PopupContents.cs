/*
 * Gives each popup form the children, widgets and extra components its code looks up, chosen by
 * the form object's name. Both scene builders pass every popup through Fill right after creating
 * it. Every form gets a Close child first, and a name with no case below, such as UIVictoryForm,
 * ends up with Close alone. Paths go through Scenes.Make, which creates each missing level of a
 * slash path and adds a UILabel, UISprite or UISlider for a ":label", ":sprite" or ":slider"
 * suffix.
 */
using UnityEngine;

// The children, labels, buttons and components that the popup forms of both scenes look up; the scene builders
// call Fill on every popup's GameObject after creating it (paths as Scenes.Make takes them).
public static class PopupContents
{
    public static void Fill(Transform form)
    {
        Scenes.Make(form, "Close");
        // The match is on the object's name, which both builders set to the form's class name.
        switch (form.name)
        {
            case "UIReadyForm":
                Scenes.Make(form, "Start");
                // Mission0 to Mission2 each get a Describe label and a Done marker.
                for (int i = 0; i < 3; i++)
                {
                    Scenes.Make(form, "Mission" + i + "/Describe:label", "Mission" + i + "/Done");
                }
                break;
            case "UIEndlessReadyForm":
                Scenes.Make(form, "Start");
                break;
            // The three pause forms share a single Home button.
            case "UIPauseForm":
            case "UIEndlessPauseForm":
            case "UIArenaPauseForm":
                Scenes.Make(form, "Home");
                break;
            case "UIFailedForm":
                Scenes.Make(form, "Retry");
                break;
            case "UIEndlessCompleteForm":
                Scenes.Make(form, "Rank", "Score:label", "Best:label");
                break;
            case "UIArenaReviveForm":
                Scenes.Make(form, "Revive");
                break;
            case "UIReviveForm":
                // Doubled names such as Up/Up make a child named like its parent, with the label
                // inside the inner one.
                Scenes.Make(form, "AstronautAndUFO", "RolesGift", "Up/Up/Label:label", "Up/Up/Dot",
                    "Continue/Continue/Coins/Num:label", "ReadyBG/ReadyBG2/Label:label");
                break;
            case "UIUpgradeCarForm":
                Scenes.Make(form, "UpgradeMax");
                // One group is made for each CarsAbility member, named after it and in declaration
                // order, so a new member in the enum adds a group here.
                foreach (string ability in System.Enum.GetNames(typeof(DTCarsData.CarsAbility)))
                {
                    Scenes.Make(form, ability + "/Level:label", ability + "/Cost:label", ability + "/Upgrade");
                }
                break;
            case "UILotteryForm":
                Scenes.Make(form, "Once/Label:label", "Ten", "Result:label");
                // The lottery's data manager sits on the form object itself.
                form.gameObject.AddComponent<LotteryDataManger>();
                break;
            case "UIArenaMatcheForm":
                Scenes.Make(form, "Refresh", "Fight");
                // Player0 up to one below ARENA_PLAYERS_NUM, each with name, ranking and score
                // labels.
                for (int i = 0; i < GameConfig.ARENA_PLAYERS_NUM; i++)
                {
                    Scenes.Make(form, "Player" + i + "/Name:label", "Player" + i + "/Ranking:label", "Player" + i + "/Score:label");
                }
                break;
            case "UIRankForm":
                Scenes.Make(form, "List:label");
                break;
            case "UIDailyMissionForm":
                Scenes.Make(form, "Activeness:label");
                // The mission rows follow the length of PlayerData.DailyMissionProgressArr at the
                // time Fill runs; the four reward labels below are a fixed count.
                for (int i = 0; i < PlayerData.DailyMissionProgressArr.Length; i++)
                {
                    Scenes.Make(form, "Mission" + i + "/Describe:label", "Mission" + i + "/Progress:label");
                }
                for (int i = 0; i < 4; i++)
                {
                    Scenes.Make(form, "Reward" + i + "/Label:label");
                }
                break;
            case "UIDailyRewardForm":
                Scenes.Make(form, "Day:label", "Reward:label", "Sign/Label:label");
                break;
            case "UIShopForm":
                Scenes.Make(form, "RolesGift", "Vip");
                break;
            case "UIBuyCoinsForm":
                Scenes.Make(form, "Coins", "Coin20000", "Coin80000");
                break;
            case "UIBuyPowerForm":
            case "UIBuyTFPropsForm":
                Scenes.Make(form, "Buy");
                break;
            case "UITimeRewardForm":
                Scenes.Make(form, "Get");
                break;
            // These five forms share one DoBilling button.
            case "UIVipForm":
            case "UIGiftForm":
            case "UIAstronautAndUFOForm":
            case "UIBuyPetFoodForm":
            case "UIRolesGiftForm":
                Scenes.Make(form, "DoBilling");
                break;
            case "UIRecommendForm":
                Scenes.Make(form, "ReadyBG/ReadyBG2/Label:label", "Suggestion:label", "CostBG/Cost:label", "Roles/RolesName:label",
                    "Roles/CoinsAddition/CoinsAddition/Board/Addition:label",
                    "Roles/ScoreAddition/ScoreAddition/Board/Addition:label", "Cars/CarName:label", "Cars/CarQuality:sprite",
                    "Cars/GSS/CarSkill:label", "Cars/GSS/SprintTime/Slider:slider", "Cars/GSS/Speed/Slider:slider",
                    "Cars/GSS/Gas/Slider:slider", "Cars/GSS/Attack/Slider:slider", "Continue", "Get");
                // Life1 to Life5 are plain objects with no widget.
                for (int i = 1; i <= 5; i++)
                {
                    Scenes.Make(form, "Cars/Life/Life" + i);
                }
                break;
        }
    }
}
