using UnityEngine;

// UI_EN: the garage, map and main form under /GameUI/Anchor, the popups under /PopupUI/Anchor, the garage's
// camera and models. Objects, components and references only; art is left blank.
public static class UIScene
{
    private static readonly string[] Popups = {
        "UIReadyForm", "UIShopForm", "UIDailyRewardForm", "UIUpgradeCarForm", "UIEndlessReadyForm", "UIRankForm",
        "UIVipForm", "UIGiftForm", "UIRolesGiftForm", "UIAstronautAndUFOForm", "UILotteryForm", "UIBuyCoinsForm",
        "UIBuyPowerForm", "UIRecommendForm", "UIEndlessMatchForm", "UITimeRewardForm", "UIDailyMissionForm",
        "UIGiftCenterForm", "UIArenaForm", "UIArenaMatcheForm", "UIArenaRewardForm", "UIBuyPetFoodForm",
        "UIMoonCakeForm", "UIMidAutumnCardForm", "UIMidAutumnActivityForm" };

    public static void Build()
    {
        Transform gameUI = Scenes.Root("GameUI");
        gameUI.gameObject.AddComponent<UIPanel>();
        Transform anchor = Scenes.Child(gameUI, "Anchor");
        Scenes.Off(Scenes.Add<UISprite>(anchor, "WhiteMask").transform);
        BigMap(Scenes.Add<UIBigMapForm>(anchor, "UIBigMapForm").transform);
        Garage(Scenes.Add<UISelectCarForm>(anchor, "UISelectCarForm"));
        Transform main = Scenes.Add<UIMainForm>(anchor, "UIMainForm").transform;
        Scenes.Make(main, "Start", "Rank", "Arena", "Endless");
        Scenes.Off(Scenes.Label(main, "Notice", "").transform);

        Transform popupUI = Scenes.Root("PopupUI");
        popupUI.gameObject.AddComponent<UIPanel>();
        Transform popups = Scenes.Child(popupUI, "Anchor");
        // The mediator turns the tips on after the player's data is read; the stamina clock wakes with them.
        Transform tips = Scenes.Off(Scenes.Child(popups, "TipsManager"));
        tips.gameObject.AddComponent<TipsManager>();
        tips.gameObject.AddComponent<TimeTriger>();
        Scenes.Off(Scenes.Label(tips, "Label", "").transform);
        foreach (string name in Popups) PopupContents.Fill(Scenes.Add(Scenes.Child(popups, name), name).transform);
        Recommend(popups.Find("UIRecommendForm").GetComponent<UIRecommendForm>());
    }

    // Coins (with BuyCoin), power (with AddLife) and the time to the next power.
    private static void TopBar(Transform form)
    {
        Transform bar = Scenes.Child(form, "TopBar");
        bar.gameObject.AddComponent<UITopBar>();
        Scenes.Make(bar, "CoinBar/Coin:sprite", "CoinBar/Label:label", "PowerBar/Label:label", "TimeBar/Label:label",
            "CoinBar/BuyCoin", "PowerBar/AddLife");
    }

    private static void BigMap(Transform map)
    {
        TopBar(map);
        Scenes.Make(map, "Back", "TimeReward", "GiftCenter/Dot", "Activity/Dot");
        for (int i = 0; i < (int)Level.Count; i++)
        {
            LevelButton button = Scenes.Add<LevelButton>(map, "Levels/Level" + i);
            button.LevelId = i;
            Transform t = button.transform;
            Scenes.Make(t, "Lock");
            for (int s = 1; s <= 3; s++) Scenes.Add<UISprite>(t, "Star/Star" + s);
            Scenes.Label(t, "LevelNum", (i + 1).ToString());
        }
    }

    private static void Garage(UISelectCarForm form)
    {
        Transform t = form.transform;
        Transform cam = Scenes.Root("CARCamera");
        cam.gameObject.AddComponent<Camera>();
        // Poses the camera moves between; Common looks at the platform's Cars, Roles and Pets boxes.
        Scenes.Place(cam, 0f, 3f, -14f, 10f, 0f);
        Scenes.Place(Scenes.Child(cam, "Init"), 0f, 3f, -14f, 10f, 0f);
        Scenes.Place(Scenes.Child(cam, "Common"), 0f, 1f, -10f, 0f, 0f);
        Scenes.Place(Scenes.Child(cam, "ChoseCars"), -4f, 1.5f, -6f, 5f, 0f);
        Scenes.Place(Scenes.Child(cam, "ChoseRoles"), 0f, 1.5f, -5f, 5f, 0f);
        form.CARCamera = cam;
        form.CarsAndRoles = Models.CarsAndRoles(true);
        form.House = Scenes.Root("House");
        TopBar(t);
        Scenes.Make(t, "Unlock/Label:label", "Unlock/OthersLock/LockedInfo:label", "Unlock/OthersLock/CoinsLabel:label",
            "Unlock/OthersLock/ChristmasTreeLabel:label", "UpgradeCar/Label:label", "CarsInfo/CarName:label",
            "CarsInfo/CarSkill:label", "RolesInfo/Name:label", "RolesInfo/Describe:label", "RolesInfo/Ability:label",
            "CarsInfo/CarQuality:sprite", "CarsInfo/SprintTime/Slider:slider", "CarsInfo/Speed/Slider:slider",
            "CarsInfo/Gas/Slider:slider", "CarsInfo/Attack/Slider:slider");
        for (int i = 1; i <= 5; i++) Scenes.Child(t, "CarsInfo/Life/Life" + i);
        Scenes.Make(t, "Common/PetsInfo", "Common/StartChose", "LeftArrow", "RightArrow", "UpgradeCar/Dot", "ChoseRole",
            "ChoseCars", "ChoseRoles", "Start", "Lottery/Dot", "Activity/Dot", "Sign", "Gift", "DailyActiveness/Dot",
            "Back", "Shop", "Vip", "GoToMap", "RolesGift", "GiftCenter", "Facebook_Login");
        // NGUI button messages in the drivers' and the cars' view call the form's HideRolesInfo / HideCarsInfo.
        foreach (string info in new string[] { "RolesInfo", "CarsInfo" })
        {
            UIButtonMessage button = Scenes.Add<UIButtonMessage>(t, info + "/Hide" + info);
            button.target = form.gameObject;
            button.functionName = "Hide" + info;
        }
    }

    // The cameras the recommend popup turns on with its model (its children come from PopupContents).
    private static void Recommend(UIRecommendForm form)
    {
        form.CarsCamera = Scenes.Off(Scenes.Root("RecommendCarsCamera")).gameObject.AddComponent<Camera>();
        form.RolesCamera = Scenes.Off(Scenes.Root("RecommendRolesCamera")).gameObject.AddComponent<Camera>();
    }
}
