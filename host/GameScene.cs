using UnityEngine;

// The race scene Game_EN as the game's code looks it up, with blank
// placeholders for the art. /LoadingRoot comes kept from Loading_EN.
public static class GameScene
{
    /// <summary>
    /// Each name serves as the popup's object name, as the class Form adds to it, and as the key
    /// PopupContents.Fill switches on.
    /// </summary>
    private static readonly string[] Popups = {
        "UIPauseForm", "UIVictoryForm", "UIReviveForm", "UIFailedForm", "UIEndlessCompleteForm", "UIEndlessPauseForm",
        "UIUpgradeCarForm", "UIRolesGiftForm", "UIAstronautAndUFOForm", "UIBuyCoinsForm", "UIVipForm", "UIRecommendForm",
        "UIStarRewardForm", "UIGiftForm", "UIRankForm", "UIBuyTFPropsForm", "UIArenaReviveForm", "UIArenaSucceedForm",
        "UIArenaFailedForm", "UIArenaPauseForm", "UITurnCardForm", "UIRatingForm" };

    public static void Register()
    {
        EngineHost.RegisterScene(GameConfig.SCENE_GAME, Build);
        EngineHost.RegisterPrefab("Car_EN/ManNpc_EN", Driver("ManNpc_EN"));
        // Man1_EN to Man4_EN, like the NPC driver, each get a Body child carrying Driver's four
        // looping clips.
        for (int i = 1; i <= 4; i++) EngineHost.RegisterPrefab("Car_EN/Man" + i + "_EN", Driver("Man" + i + "_EN"));
        Transform effect = new GameObject("NpcEffect").transform;
        Scenes.Child(effect, "SpeedEffect");
        Scenes.Child(effect, "ShieldEffect");
        EngineHost.RegisterPrefab("Car_EN/NpcEffect", effect);
        EngineHost.RegisterPrefab("Car_EN/Rocket", new GameObject("Rocket"));
        // The racers' props and effects, a plane's bullet, and the pets that fly with the player's car.
        foreach (Item.ItemType type in new Item.ItemType[] { Item.ItemType.Banana, Item.ItemType.Missile })
        {
            Item prop = new GameObject(type.ToString()).AddComponent<Item>();
            prop.type = type;
            prop.moveSpeed = 30f;   // a released missile's flight
            EngineHost.RegisterPrefab("Props/" + type, prop);
        }
        foreach (string name in new string[] { "AimArrow", "UFO", "BombEffect" }) EngineHost.RegisterPrefab("Props/" + name, new GameObject(name).transform);
        PlaneBullet bullet = new GameObject("PlaneBullet").AddComponent<PlaneBullet>();
        bullet.moveSpeed = 30f;
        EngineHost.RegisterPrefab("Props/PlaneBullet", bullet);
        // Pet0 to Pet5 are each made under a fresh object named Pets; the pet itself, not that
        // parent, is what gets registered.
        for (int i = 0; i < 6; i++) EngineHost.RegisterPrefab("Pet_EN/Pet" + i, Models.Pet(new GameObject("Pets").transform, "Pet" + i));
    }

    private static Transform Driver(string name)
    {
        Transform man = new GameObject(name).transform;
        Models.Animated(Scenes.Child(man, "Body"), Clip("Drive"), Clip("Chijing"), Clip("Huitou"), Clip("Rocket"));
        return man;
    }

    private static AnimationClip Clip(string name)
    {
        // A one-second loop with no event; going through Models.Clip also lists the name, so show
        // can report it playing.
        return Models.Clip(name, 1f, WrapMode.Loop, null, 0f);
    }

    private static void Build()
    {
        Transform popups = Anchor("PopupUI");
        Scenes.Add<UILabel>(Scenes.Add<TipsManager>(popups, "TipsManager").transform, "Label");
        foreach (string name in Popups) PopupContents.Fill(Form(popups, name));
        Transform gameUI = Anchor("GameUI");
        // A ":label" or ":slider" suffix adds that widget, and Mission0/Done makes Done under
        // Mission0's object.
        Scenes.Make(Form(gameUI, "UIGameForm"), "Pause", "TestDrive", "Time:label", "Distance:label", "Gas:slider",
            "EnemyDis:label", "Mission0:label", "Mission0/Done", "Mission1:label", "Mission1/Done", "Mission2:label",
            "Mission2/Done");
        Scenes.Off(Scenes.Add<UISprite>(gameUI, "WhiteMask").transform);

        // The revive form's platform of models, seen by its two cameras (the recommend form's too).
        UIReviveForm revive = popups.Find("UIReviveForm").GetComponent<UIReviveForm>();
        // Built without pets, this platform holds the revive form's two cameras.
        revive.CarsAndRoles = Models.CarsAndRoles(false);
        revive.CarsCam = Cam(revive.CarsAndRoles, "CarsCam");
        revive.RolesCam = Cam(revive.CarsAndRoles, "RolesCam");
        UIRecommendForm recommend = popups.Find("UIRecommendForm").GetComponent<UIRecommendForm>();
        // The recommend form shares those same two switched-off cameras.
        recommend.CarsCamera = revive.CarsCam;
        recommend.RolesCamera = revive.RolesCam;

        // The road: three straight pieces of 100 m, each a spline and a collider on the "Road" layer. The NPC
        // comes after the Game, so that it starts on the player's scene.
        Transform player = Scenes.Root("PlayerCar");
        Scenes.Add<Renderer>(player, "Body").sharedMaterial = new Material();
        Cam(player, "EndCam");
        player.gameObject.AddComponent<PlayerCar>();
        Transform game = Scenes.Root("Game");
        Game race = game.gameObject.AddComponent<Game>();
        // Piece i spans z from i*100 to i*100+100. For i = 1, P0 is at z 100, P1 is at z 200, the
        // box row is at z 150, and the collider centred at z 150 with depth 100 covers that
        // stretch.
        for (int i = 0; i < 3; i++)
        {
            Transform scene = Scenes.Child(game, "Scene" + i);
            Spline spline = Scenes.Add<Spline>(scene, "Spline");
            Scenes.Place(Scenes.Child(spline.transform, "P0"), 0f, 0f, i * 100f, 0f, 0f);
            Scenes.Place(Scenes.Child(spline.transform, "P1"), 0f, 0f, i * 100f + 100f, 0f, 0f);
            Scene piece = scene.gameObject.AddComponent<Scene>();
            piece.spline = spline;
            // In a prop race, a row of prop boxes across the three lanes, halfway along each piece.
            for (int lane = -1; Game.propRacing && lane <= 1; lane++)
            {
                Item box = new GameObject("Box" + (lane + 1)).AddComponent<Item>();
                box.type = Item.ItemType.RandProp;
                box.updateScene(piece);
                box.reset();
                box.transform.position = new Vector3(lane * race.roadWidth, 0f, i * 100f + 50f);
            }
            BoxCollider road = Scenes.Add<BoxCollider>(scene, "Road");
            road.gameObject.layer = LayerMask.NameToLayer("Road");
            // Centred half a metre down with a height of one, the collider's top lies at y = 0,
            // and its 20 m width spans x from -10 to 10.
            road.center = new Vector3(0f, -0.5f, i * 100f + 50f);
            road.size = new Vector3(20f, 1f, 100f);
        }
        Transform npc = Scenes.Root("NpcCar");
        npc.gameObject.AddComponent<Rigidbody>();
        npc.gameObject.AddComponent<BoxCollider>();
        Transform body = Scenes.Child(npc, "Npc");
        Models.Animated(body, Clip("Drive"), Clip("Rocket"));
        foreach (string name in new string[] { "DetectRoad", "UFO", "AimArrow", "Missile" }) Scenes.Child(body, name);
        NpcCar car = npc.gameObject.AddComponent<NpcCar>();
        car.innerCarBody = Scenes.Child(body, "Body");
        car.carTrans = body;
        // Both prefabs come by the paths Register gave them.
        car.effectPrefab = Resources.Load<Transform>("Car_EN/NpcEffect");
        car.rocketPrefab = Resources.Load<GameObject>("Car_EN/Rocket");
        race.npcCars = new NpcCar[] { car };
    }

    private static Transform Anchor(string name)
    {
        Transform root = Scenes.Root(name);
        root.gameObject.AddComponent<UIPanel>();
        // Forms go under the returned Anchor child, below the root that holds the UIPanel.
        return Scenes.Child(root, "Anchor");
    }

    // A form named as its class.
    private static Transform Form(Transform parent, string name)
    {
        Transform form = Scenes.Child(parent, name);
        // The class is looked up by name in the game's assembly, so every name given here must be
        // such a class.
        Scenes.Add(form, name);
        return form;
    }

    private static Camera Cam(Transform parent, string name)
    {
        // The child is switched off before the camera is added, so the camera stays off until its
        // object is turned on.
        return Scenes.Off(Scenes.Child(parent, name)).gameObject.AddComponent<Camera>();
    }
}
