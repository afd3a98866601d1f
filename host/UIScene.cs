using UnityEngine;

// UI_EN: the garage, map and main form under /GameUI/Anchor, the popups under /PopupUI/Anchor, the garage's
// camera and models. Objects, components and references only; art is left blank.
public static class UIScene
{
    public static readonly string[] Popups = {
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
        Buttons(main, "Start", "Rank", "Arena", "Endless");
        Scenes.Off(Scenes.Label(main, "Notice", "").transform);

        Transform popupUI = Scenes.Root("PopupUI");
        popupUI.gameObject.AddComponent<UIPanel>();
        Transform popups = Scenes.Child(popupUI, "Anchor");
        // The mediator turns the tips on after the player's data is read; the stamina clock wakes with them.
        Transform tips = Scenes.Off(Scenes.Child(popups, "TipsManager"));
        tips.gameObject.AddComponent<TipsManager>();
        tips.gameObject.AddComponent<TimeTriger>();
        Scenes.Off(Scenes.Label(tips, "Label", "").transform);
        foreach (string name in Popups) Scenes.Add(Scenes.Child(popups, name), name);
        Ready(popups.Find("UIReadyForm"));
        Recommend(popups.Find("UIRecommendForm").GetComponent<UIRecommendForm>());
        foreach (string name in Popups) PopupContents.Fill(popups.Find(name));
    }

    public static void Buttons(Transform parent, params string[] paths)
    {
        foreach (string path in paths) Scenes.Child(parent, path);
    }

    // Coins (with BuyCoin), power (with AddLife) and the time to the next power.
    public static void TopBar(Transform form)
    {
        Transform bar = Scenes.Child(form, "TopBar");
        bar.gameObject.AddComponent<UITopBar>();
        Scenes.Add<UISprite>(bar, "CoinBar/Coin");
        Scenes.Label(bar, "CoinBar/Label", "");
        Scenes.Label(bar, "PowerBar/Label", "");
        Scenes.Label(bar, "TimeBar/Label", "");
        Buttons(bar, "CoinBar/BuyCoin", "PowerBar/AddLife");
    }

    private static void BigMap(Transform map)
    {
        TopBar(map);
        Buttons(map, "Back", "TimeReward", "GiftCenter/Dot", "Activity/Dot");
        for (int i = 0; i < (int)Level.Count; i++)
        {
            LevelButton button = Scenes.Add<LevelButton>(map, "Levels/Level" + i);
            button.LevelId = i;
            Transform t = button.transform;
            Buttons(t, "Lock");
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
        foreach (string path in new string[] { "Unlock/Label", "Unlock/OthersLock/LockedInfo", "Unlock/OthersLock/CoinsLabel",
            "Unlock/OthersLock/ChristmasTreeLabel", "UpgradeCar/Label", "CarsInfo/CarName", "CarsInfo/CarSkill",
            "RolesInfo/Name", "RolesInfo/Describe", "RolesInfo/Ability" })
        {
            Scenes.Label(t, path, "");
        }
        Scenes.Add<UISprite>(t, "CarsInfo/CarQuality");
        foreach (string ability in new string[] { "SprintTime", "Speed", "Gas", "Attack" })
        {
            Scenes.Add<UISlider>(t, "CarsInfo/" + ability + "/Slider");
        }
        for (int i = 1; i <= 5; i++) Scenes.Child(t, "CarsInfo/Life/Life" + i);
        Buttons(t, "Common/PetsInfo", "Common/StartChose", "LeftArrow", "RightArrow", "UpgradeCar/Dot", "ChoseRole",
            "ChoseCars", "ChoseRoles", "Start", "Lottery/Dot", "Activity/Dot", "Sign", "Gift", "DailyActiveness/Dot",
            "Back", "Shop", "Vip", "GoToMap", "RolesGift", "GiftCenter", "Facebook_Login");
    }

    private static void Ready(Transform form)
    {
        for (int i = 0; i < 3; i++)
        {
            Scenes.Label(form, "Mission" + i + "/Describe", "");
            Scenes.Child(form, "Mission" + i + "/Done");
        }
        Scenes.Child(form, "Start");
    }

    // The cameras the recommend popup turns on with its model (its children come from PopupContents).
    public static void Recommend(UIRecommendForm form)
    {
        form.CarsCamera = Scenes.Off(Scenes.Root("RecommendCarsCamera")).gameObject.AddComponent<Camera>();
        form.RolesCamera = Scenes.Off(Scenes.Root("RecommendRolesCamera")).gameObject.AddComponent<Camera>();
    }
}
