/*
 * Drives the menu scene's interface and its in-app purchases. OnRegister looks up the base screens
 * under GameUI and the popup forms under PopupUI, hides them all, builds the car, role and pet
 * model lists, and then shows one base screen picked by the loading form's id. Facade
 * notifications open popups and append their transforms to the static PopupUIList.
 * isCurrentTransform reads the last entry as the topmost popup, and ClosePopupUI removes an entry
 * and re-shows whatever is now last. Payment results from the SDK come back as billing
 * notifications; PaymentSuccess grants the goods, CheckBilling adds to the recorded spend, and the
 * player data is saved. The static helpers reach the live mediator through Instance, so OnRegister
 * must have run before any of them is called.
 */
using Prime31.GoKitLite;
using NorvaDex.Patterns;
using NorvaDex.Interfaces;
using System.Collections.Generic;
using UnityEngine;

using System;
using LitJson;

/// <summary>
/// A framework Mediator: only the ids returned by ListNotificationInterests are routed to
/// HandleNotification.
/// </summary>
public class MainUIMediator : Mediator
{
    /// <summary>
    /// Assigned at the start of OnRegister. ShowCar, HideCar, ShowRole, HideRole, ShowPet, HidePet,
    /// isCurrentTransform and ClosePopupUI dereference it without a null check, so they need a
    /// registered mediator. UpdateTopBar, UpdateTimeBar, SetTimeBarActive and the reward helpers do
    /// check it.
    /// </summary>
    public static MainUIMediator Instance = null;

    /// <summary>
    /// The last element is the topmost open popup. The list holds popup forms only; the three base
    /// screens (main, big map, select car) are never added to it.
    /// </summary>
    private static List<Transform> PopupUIList = new List<Transform>();  //strack <--pop-<--push

    /// <summary>
    /// Root of the popup forms, found in OnRegister. The U3DGame notification deactivates it before
    /// the game scene loads.
    /// </summary>
    private Transform PopUpUIRoot;
    /// <summary>
    /// Root of the three base screens and of WhiteMask.
    /// </summary>
    private Transform GameUIRoot;

    /// <summary>
    /// Written by the sales-data callback in InitCloud from the "data" field of the reply.
    /// PaymentSuccess passes it to AddMailData for billing ids of 100 or more. While it is null or
    /// empty, AddMailData returns without granting anything.
    /// </summary>
    private static string CloudSaleStr = null;

    private UIReadyForm readyForm;
    private UIShopForm shopForm;
    private UIDailyRewardForm dailyRewardForm;
    private UIUpgradeCarForm upgradeCarForm;
    private UIEndlessReadyForm endlessReadyForm;
    private UIRankForm rankForm;
    private UIVipForm vipForm;
    private UIGiftForm giftForm;
    private UIRolesGiftForm rolesGiftForm;
    private UIAstronautAndUFOForm astronautAndUFOForm;
    private UILotteryForm lotteryForm;
    private UIBuyCoinsForm buyCoinsForm;
    private UIBuyPowerForm buyPowerForm;
    private UIRecommendForm recommendForm;
    private UIEndlessMatchForm endlessMatchForm;
    private UILoadingForm loadingForm;
    private UITimeRewardForm timeRewardForm;
    private UIDailyMissionForm dailyMissionForm;
    private UIGiftCenterForm giftCenterForm;
    private UIArenaMatcheForm arenaMatchForm;
    private UIArenaForm arenaForm;
    private UIArenaRewardForm arenaRewardForm;
    private UIBuyPetFoodForm buyPetFoodForm;
    private UIMoonCakeForm moonCakeForm;
    private UIMidAutumnCardForm midAutumnCardForm;
    private UIMidAutumnActivityForm midAutumnActivityForm;

    private UISelectCarForm selectCarForm;
    private UIBigMapForm bigMapForm;
    private UIMainForm mainForm;

    /// <summary>
    /// Used both for the white fade-out in ShowWhiteMask and, with a near-black colour, for the
    /// fade-in in ShowBlackMask.
    /// </summary>
    private UISprite WhiteMask;

    /// <summary>
    /// Filled by InitModle with 9 entries. Each index equals the numeric suffix of the child name,
    /// so ShowCar(3) shows "PlayerCar3".
    /// </summary>
    public Transform[] CarsModleList;
    /// <summary>
    /// Filled by InitModle with 5 entries, taken from children "Man0" to "Man4".
    /// </summary>
    public Transform[] RolesModleList;
    /// <summary>
    /// Filled by InitModle with 6 entries, taken from children "Pet0" to "Pet5".
    /// </summary>
    public Transform[] PetsModleList;
    public Transform PetEgg;
    /// <summary>
    /// Four materials from the egg mesh hierarchy. ShowPet gives all of them one tint.
    /// Renderer.material returns a per-renderer instance, so the tint does not change the shared
    /// material asset.
    /// </summary>
    private Material[] PetEggMaterial;
    public Animation PetEggAnimation;

    /// <summary>
    /// Indexed by petId in ShowPet. There are six entries, one for each model in PetsModleList. The
    /// custom colours give each channel as a byte over 255; for example 219/255 is about 0.859.
    /// </summary>
    public Color[] PetEggsColor = new Color[]{
        Color.white,
        Color.yellow,
        new Color(255.0f / 255.0f, 219.0f / 255.0f, 174.0f / 255.0f, 255.0f / 255.0f),
        new Color(201.0f / 255.0f, 197.0f / 255.0f, 255.0f / 255.0f, 255.0f / 255.0f),
        new Color(255.0f / 255.0f, 86.0f / 255.0f, 229.0f / 255.0f, 255.0f / 255.0f),
        new Color(255.0f / 255.0f, 107.0f / 255.0f, 107.0f / 255.0f, 255.0f / 255.0f)
    };

    /// <summary>
    /// Reads through to selectCarForm, so it is only usable after OnRegister has assigned that
    /// form.
    /// </summary>
    public Transform CarAndRoles
    {
        get
        {
            return selectCarForm.CarsAndRoles;
        }
    }

    /// <summary>
    /// Subscribed to RiseSdkListener.OnPaymentEvent at the end of OnRegister. A resultCode of 1
    /// sends U3DBillingSucceed and any other code sends U3DBillingFailed. Either way billingId
    /// becomes the notification body, which HandleNotification unboxes back to int.
    /// </summary>
    public static void OnPaymentResult(int resultCode, int billingId)
    {
        if (resultCode == 1)//RESULT_OK
        {
            ((INotifier)Facade.Instance).SendNotification((int)U3DNotice.U3DBillingSucceed, billingId);
        }
        else
        {
            ((INotifier)Facade.Instance).SendNotification((int)U3DNotice.U3DBillingFailed, billingId);
        }
    }

    /// <summary>
    /// Ignores data and sends the same failure notification that OnPaymentResult sends for a non-1
    /// code.
    /// </summary>
    public static void OnPaymentFailed(int billingId, string data)
    {
        ((INotifier)Facade.Instance).SendNotification((int)U3DNotice.U3DBillingFailed, billingId);
    }

    /// <summary>
    /// The order of steps matters. Instance is set first so the static helpers resolve.
    /// PlayerData.Init runs before the audio flags are read from it. Every form is found and hidden
    /// before InitModle, which reads selectCarForm.CarsAndRoles. A base screen is shown only after
    /// all forms exist, and the payment handler is hooked last.
    /// </summary>
    public override void OnRegister()
    {
        Instance = this;
        PlayerData.Init();
        // The list is static and outlives the mediator, which U3DGame removes from the facade.
        // Clearing it here keeps stale transforms from an earlier scene from counting as the top
        // popup.
        PopupUIList.Clear();

        // Applies the saved sound and music switches as soon as PlayerData has been initialised.
        AudioPlayer.instance.updateSoundState(PlayerData.IsSoundOn);
        AudioPlayer.instance.updateMusicState(PlayerData.IsMusicOn);

        //Init LoadingForm
        loadingForm = GameObject.Find("/LoadingRoot/LoadingCam/UILoadingForm").GetComponent<UILoadingForm>();
        loadingForm.Hide();

        GameUIRoot = GameObject.Find("/GameUI/Anchor").transform;

        // Looked up under GameUIRoot by child name. A missing child makes Find return null, and
        // the GetComponent call that follows then throws.
        WhiteMask = GameUIRoot.Find("WhiteMask").GetComponent<UISprite>();
        bigMapForm = GameUIRoot.Find("UIBigMapForm").GetComponent<UIBigMapForm>();
        selectCarForm = GameUIRoot.Find("UISelectCarForm").GetComponent<UISelectCarForm>();
        mainForm = GameUIRoot.Find("UIMainForm").GetComponent<UIMainForm>();

        bigMapForm.Hide();
        selectCarForm.Hide();
        mainForm.Hide();

        PopUpUIRoot = GameObject.Find("/PopupUI/Anchor").transform;
        // Activates the TipsManager child under the popup root.
        PopUpUIRoot.Find("TipsManager").gameObject.SetActive(true);

        // Every popup is found by its child name. ClosePopupUI later picks the form to re-show by
        // comparing the top transform's name with these same strings, and isCurrentTransform
        // matches the base screens the same way. Renaming a child therefore has to be mirrored in
        // those switches.
        readyForm = PopUpUIRoot.Find("UIReadyForm").GetComponent<UIReadyForm>();
        shopForm = PopUpUIRoot.Find("UIShopForm").GetComponent<UIShopForm>();
        dailyRewardForm = PopUpUIRoot.Find("UIDailyRewardForm").GetComponent<UIDailyRewardForm>();
        upgradeCarForm = PopUpUIRoot.Find("UIUpgradeCarForm").GetComponent<UIUpgradeCarForm>();
        endlessReadyForm = PopUpUIRoot.Find("UIEndlessReadyForm").GetComponent<UIEndlessReadyForm>();
        rankForm = PopUpUIRoot.Find("UIRankForm").GetComponent<UIRankForm>();
        vipForm = PopUpUIRoot.Find("UIVipForm").GetComponent<UIVipForm>();
        giftForm = PopUpUIRoot.Find("UIGiftForm").GetComponent<UIGiftForm>();
        rolesGiftForm = PopUpUIRoot.Find("UIRolesGiftForm").GetComponent<UIRolesGiftForm>();
        astronautAndUFOForm = PopUpUIRoot.Find("UIAstronautAndUFOForm").GetComponent<UIAstronautAndUFOForm>();
        lotteryForm = PopUpUIRoot.Find("UILotteryForm").GetComponent<UILotteryForm>();
        buyCoinsForm = PopUpUIRoot.Find("UIBuyCoinsForm").GetComponent<UIBuyCoinsForm>();
        buyPowerForm = PopUpUIRoot.Find("UIBuyPowerForm").GetComponent<UIBuyPowerForm>();
        recommendForm = PopUpUIRoot.Find("UIRecommendForm").GetComponent<UIRecommendForm>();
        endlessMatchForm = PopUpUIRoot.Find("UIEndlessMatchForm").GetComponent<UIEndlessMatchForm>();
        timeRewardForm = PopUpUIRoot.Find("UITimeRewardForm").GetComponent<UITimeRewardForm>();
        dailyMissionForm = PopUpUIRoot.Find("UIDailyMissionForm").GetComponent<UIDailyMissionForm>();
        giftCenterForm = PopUpUIRoot.Find("UIGiftCenterForm").GetComponent<UIGiftCenterForm>();
        arenaForm = PopUpUIRoot.Find("UIArenaForm").GetComponent<UIArenaForm>();
        arenaMatchForm = PopUpUIRoot.Find("UIArenaMatcheForm").GetComponent<UIArenaMatcheForm>();
        arenaRewardForm = PopUpUIRoot.Find("UIArenaRewardForm").GetComponent<UIArenaRewardForm>();
        buyPetFoodForm = PopUpUIRoot.Find("UIBuyPetFoodForm").GetComponent<UIBuyPetFoodForm>();
        moonCakeForm = PopUpUIRoot.Find("UIMoonCakeForm").GetComponent<UIMoonCakeForm>();
        midAutumnCardForm = PopUpUIRoot.Find("UIMidAutumnCardForm").GetComponent<UIMidAutumnCardForm>();
        midAutumnActivityForm = PopUpUIRoot.Find("UIMidAutumnActivityForm").GetComponent<UIMidAutumnActivityForm>();

        // With every popup hidden, only the forms opened through HandleNotification or the
        // InitCloud callbacks become visible, and the popup list starts out empty in step with the
        // screen.
        readyForm.Hide();
        shopForm.Hide();
        dailyRewardForm.Hide();
        upgradeCarForm.Hide();
        endlessReadyForm.Hide();
        rankForm.Hide();
        vipForm.Hide();
        giftForm.Hide();
        rolesGiftForm.Hide();
        astronautAndUFOForm.Hide();
        lotteryForm.Hide();
        buyCoinsForm.Hide();
        buyPowerForm.Hide();
        recommendForm.Hide();
        endlessMatchForm.Hide();
        timeRewardForm.Hide();
        dailyMissionForm.Hide();
        giftCenterForm.Hide();
        arenaForm.Hide();
        arenaMatchForm.Hide();
        arenaRewardForm.Hide();
        buyPetFoodForm.Hide();
        moonCakeForm.Hide();
        midAutumnCardForm.Hide();
        midAutumnActivityForm.Hide();

        // Must come after selectCarForm is assigned, because InitModle reads its CarsAndRoles
        // transform.
        InitModle();

        // Picks the base screen from the id left by the loading form. Ids 7 and 120 show the main
        // form, 121 shows the car-select form marked as loaded from the game, and 122 shows the
        // big map. Any other id leaves all three base screens hidden.
        switch (UILoadingForm.LoadFormId)
        {
            case 7:
            case 120:
                mainForm.Show();
                break;

            case 121:
                selectCarForm.IsLoadFromGame = true;
                selectCarForm.Show();
                break;
            case 122:
                bigMapForm.Show();
                break;
        }
        // Unsubscribing first keeps the static event to one registration when OnRegister runs
        // again after a scene reload. Otherwise each payment would be reported once per
        // registration.
        RiseSdkListener.OnPaymentEvent -= OnPaymentResult;
        RiseSdkListener.OnPaymentEvent += OnPaymentResult;
    }

    /// <summary>
    /// Asks IvyCloud for the notice text and builds the reply handlers for sales, mail and event
    /// data. Each handler refreshes whichever gift-centre badge is on an active screen.
    /// </summary>
    public void InitCloud()
    {
        // A null or empty notice is ignored; any other text is handed to the main form.
        Action<string> get_cloud_news_callback = delegate (string notice)
        {
            Debug.LogError("GetNotice: " + notice);
            if (string.IsNullOrEmpty(notice))
            {
                return;
            }
            else
            {
                mainForm.ShowNotice(notice);
            }
        };
        IvyCloud.Instance.GetNotice(get_cloud_news_callback);

        // On success it marks both map and select-car screens as active, keeps the "data" string
        // for later purchase rewards, and refreshes the gift-centre badge on whichever of those
        // screens is active. A failed reply changes nothing.
        Action<bool, string> get_cloud_sales_data_callback = delegate (bool success, string data)
        {
            if (success == true)
            {
                UISelectCarForm.HasActive = true;
                UIBigMapForm.HasActive = true;
                JsonData saleJsonData = JsonMapper.ToObject<JsonData>(data);
                CloudSaleStr = (string)saleJsonData["data"];
                if (UISelectCarForm.Instance != null && UISelectCarForm.Instance.gameObject.activeInHierarchy)
                {
                    UISelectCarForm.Instance.UpdateGiftCenterButtDot();
                }
                if (UIBigMapForm.Instance != null && UIBigMapForm.Instance.gameObject.activeInHierarchy)
                {
                    UIBigMapForm.Instance.UpdateGiftCenterButtDot();
                }
            }
        };
        // Only a successful save refreshes the badges; a failure is silent.
        Action<bool> save_mail_callback = delegate (bool success)
        {
            if (success == true)
            {
                if (UISelectCarForm.Instance != null && UISelectCarForm.Instance.gameObject.activeInHierarchy)
                {
                    UISelectCarForm.Instance.UpdateGiftCenterButtDot();
                }
                if (UIBigMapForm.Instance != null && UIBigMapForm.Instance.gameObject.activeInHierarchy)
                {
                    UIBigMapForm.Instance.UpdateGiftCenterButtDot();
                }
            }
        };
        // The reply is expected to be an object with an int "total" and a "list" array. For each
        // entry, the "data" string is stored as mail rewards and the entry's "id" is sent for
        // verification. Badges are refreshed only when total is above 0, but a successful reply
        // always saves the player data. A failed reply shows the connection-failure tip.
        Action<bool, string> get_mail_callback = delegate (bool success, string data)
        {
            if (success == true)
            {
                JsonData mailData = JsonMapper.ToObject<JsonData>(data);
                int total = (int)mailData["total"];
                if (total > 0)
                {
                    if (mailData["list"].IsArray)
                    {
                        for (int i = 0; i < mailData["list"].Count; i++)
                        {
                            AddMailData((string)mailData["list"][i]["data"]);

                            // Each verification reply clears the gift centre's delay flag. A
                            // result other than "1" shows the connection-failure tip.
                            IvyCloud.Instance.VerifyCloudMail(mailData["list"][i]["id"].ToString(), delegate (string result)
                            {
                                Debug.LogError("VerifyCloudMail: " + result);
                                giftCenterForm.IsDelay = false;
                                if (!result.Equals("1"))
                                {
                                    TipsManager.AddTip(GameConfig.CONNECT_SERVER_FAILED_STR[1]);
                                }
                            });
                        }
                    }
                    if (UISelectCarForm.Instance != null && UISelectCarForm.Instance.gameObject.activeInHierarchy)
                    {
                        UISelectCarForm.Instance.UpdateGiftCenterButtDot();
                    }
                    if (UIBigMapForm.Instance != null && UIBigMapForm.Instance.gameObject.activeInHierarchy)
                    {
                        UIBigMapForm.Instance.UpdateGiftCenterButtDot();
                    }
                }
                PlayerData.SaveData();
            }
            else
            {
                TipsManager.AddTip(GameConfig.CONNECT_SERVER_FAILED_STR[1]);
            }
        };
        // Clears the gift centre's delay flag whether or not the removal succeeded, and shows the
        // failure tip only on failure.
        System.Action<bool> remove_mail_callback = delegate (bool success)
        {
            giftCenterForm.IsDelay = false;
            if (!success)
            {
                TipsManager.AddTip(GameConfig.CONNECT_SERVER_FAILED_STR[1]);
            }
        };

        // The int argument is not read. While the BridgeLowLight level is locked, only a "Locked!"
        // tip appears. Otherwise the activity form opens and is pushed onto the popup list, just
        // as the U3DMidAutumnActivity notification does.
        Action<int> open_mid_autumn_callback = delegate (int data)
        {
            if (PlayerData.IsLevelLocked((int)GameLevel.BridgeLowLight))
            {
                TipsManager.AddTip("Locked!");
            }
            else
            {
                midAutumnActivityForm.Show();
                PopupUIList.Add(midAutumnActivityForm.trans);
            }
        };
    }

    /// <summary>
    /// Expects maildata to be a JSON array. Each element is re-serialised with ToJson and stored
    /// separately through PlayerData.AddMailReward. Null or empty input returns at once, and a
    /// parsed value that is not an array adds nothing.
    /// </summary>
    private void AddMailData(string maildata)
    {
        if (string.IsNullOrEmpty(maildata))
        {
            return;
        }

        JsonData myMailData = JsonMapper.ToObject<JsonData>(maildata);
        if (myMailData.IsArray)
        {
            for (int j = 0; j < myMailData.Count; j++)
            {
                PlayerData.AddMailReward(myMailData[j].ToJson());
            }
        }
    }

    /// <summary>
    /// Hides the CarsAndRoles platform and every model under it, then fills the model lists by
    /// looking up children whose names carry an index suffix. The egg, its Animation and its four
    /// materials are cached for ShowPet. A missing child would make the following SetActive or
    /// GetComponent call throw.
    /// </summary>
    private void InitModle()
    {
        selectCarForm.CarsAndRoles.gameObject.SetActive(false);

        Transform roles = selectCarForm.CarsAndRoles.Find("Platform/Roles");
        RolesModleList = new Transform[5];
        for (int i = 0; i < RolesModleList.Length; i++)
        {
            RolesModleList[i] = roles.Find("Man" + i);
            RolesModleList[i].gameObject.SetActive(false);
        }

        Transform cars = selectCarForm.CarsAndRoles.Find("Platform/Cars");
        CarsModleList = new Transform[9];
        for (int i = 0; i < CarsModleList.Length; i++)
        {
            CarsModleList[i] = cars.Find("PlayerCar" + i);
            CarsModleList[i].gameObject.SetActive(false);
        }

        Transform pets = selectCarForm.CarsAndRoles.Find("Platform/Pets");
        PetsModleList = new Transform[6];
        for (int i = 0; i < PetsModleList.Length; i++)
        {
            PetsModleList[i] = pets.Find("Pet" + i);
            PetsModleList[i].gameObject.SetActive(false);
        }

        PetEgg = pets.Find("Egg");
        PetEgg.gameObject.SetActive(false);
        PetEggAnimation = PetEgg.Find("Egg/egg").GetComponent<Animation>();
        PetEggMaterial = new Material[4];
        PetEggMaterial[0] = PetEgg.Find("Egg/egg").GetComponent<Renderer>().material;
        PetEggMaterial[1] = PetEgg.Find("Egg/egg/egg02").GetComponent<Renderer>().material;
        PetEggMaterial[2] = PetEgg.Find("Egg/egg/egg02/egg03").GetComponent<Renderer>().material;
        PetEggMaterial[3] = PetEgg.Find("Egg/egg/egg02/egg04").GetComponent<Renderer>().material;
    }

    /// <summary>
    /// Turns the platform on and activates exactly one car, the one at index carId. The null check
    /// re-runs InitModle if the list was never built. For example, carId 2 enables PlayerCar2 and
    /// disables the other eight; a carId outside 0 to 8 leaves every car hidden.
    /// </summary>
    public static void ShowCar(int carId)
    {
        Instance.selectCarForm.CarsAndRoles.gameObject.SetActive(true);

        if (Instance.CarsModleList == null)
        {
            Instance.InitModle();
        }
        for (int i = 0; i < Instance.CarsModleList.Length; i++)
        {
            Instance.CarsModleList[i].gameObject.SetActive(i == carId);
        }
    }

    /// <summary>
    /// The platform stays visible only while the car-select form's own GameObject is active. Called
    /// from any other screen, it hides the platform. Only the car at carId is then switched off, so
    /// carId must be within 0 to 8.
    /// </summary>
    public static void HideCar(int carId)
    {
        if (Instance.selectCarForm.gameObject.activeSelf)
        {
            Instance.selectCarForm.CarsAndRoles.gameObject.SetActive(true);
        }
        else
        {
            Instance.selectCarForm.CarsAndRoles.gameObject.SetActive(false);
        }
        if (Instance.CarsModleList != null)
        {
            Instance.CarsModleList[carId].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Works like ShowCar for roles: the platform is shown and only RolesModleList[roleId] is left
    /// active. A roleId outside 0 to 4 hides all roles.
    /// </summary>
    public static void ShowRole(int roleId)
    {
        Instance.selectCarForm.CarsAndRoles.gameObject.SetActive(true);

        if (Instance.RolesModleList == null)
        {
            Instance.InitModle();
        }
        for (int i = 0; i < Instance.RolesModleList.Length; i++)
        {
            Instance.RolesModleList[i].gameObject.SetActive(i == roleId);
        }
    }

    /// <summary>
    /// Unlike HideCar, this always hides the platform, whichever screen is active. roleId must lie
    /// within 0 to 4.
    /// </summary>
    public static void HideRole(int roleId)
    {
        Instance.selectCarForm.CarsAndRoles.gameObject.SetActive(false);
        if (Instance.RolesModleList != null)
        {
            Instance.RolesModleList[roleId].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// A locked pet is shown as its egg. All four egg materials take PetEggsColor[petId], so petId
    /// must be 0 to 5. The egg animation is entry 2 of EGG_ANIMTION_STRING when the stored hatch
    /// time is above PlayerData.SALT, and entry 0 otherwise. An unlocked pet hides the egg and
    /// activates only its own model. The locked branch does not touch the pet models or the
    /// platform's active state.
    /// </summary>
    public static void ShowPet(int petId)
    {
        if (Instance.PetsModleList == null)
        {
            Instance.InitModle();
        }

        if (PlayerData.IsPetLocked(petId))
        {
            for (int i = 0; i < Instance.PetEggMaterial.Length; i++)
            {
                Instance.PetEggMaterial[i].color = Instance.PetEggsColor[petId];
            }

            Instance.PetEgg.gameObject.SetActive(true);

            if (PlayerData.PetsHatchTime[petId] > PlayerData.SALT)
            {
                Instance.PetEggAnimation.Play(UILotteryForm.EGG_ANIMTION_STRING[2]);
            }
            else
            {
                Instance.PetEggAnimation.Play(UILotteryForm.EGG_ANIMTION_STRING[0]);
            }
        }
        else
        {
            Instance.PetEgg.gameObject.SetActive(false);
            for (int i = 0; i < Instance.PetsModleList.Length; i++)
            {
                Instance.PetsModleList[i].gameObject.SetActive(i == petId);
            }
        }
    }

    /// <summary>
    /// A negative petId, such as -1, does nothing. This lets callers pass an empty selection. Any
    /// other value must be 0 to 5.
    /// </summary>
    public static void HidePet(int petId)
    {
        if (Instance.PetsModleList != null && petId > -1)
        {
            Instance.PetsModleList[petId].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// A reply shorter than 10 characters is treated as a failure code, and anything longer as a
    /// time string. For example "-1" (length 2) takes the failure path. Both paths go to whichever
    /// of the daily-reward and arena-match forms is active.
    /// </summary>
    public void OnHLCGetMSecTimeEvent(string time)
    {
        Debug.LogError("RequestMSecTime: " + time);
        if (time.Length < 10)
        {
            GetHLTimeFailed(time);
        }
        else
        {
            GetHLTimeSuccess(time);
        }
    }

    /// <summary>
    /// Only the ids returned here reach HandleNotification, so a new case added there also needs
    /// its id added to this list.
    /// </summary>
    public override IList<int> ListNotificationInterests()
    {
        List<int> notificationInterests = new List<int>();
        notificationInterests.Add((int)U3DNotice.U3DReadyForm);

        notificationInterests.Add((int)U3DNotice.U3DDailyRewardForm);

        notificationInterests.Add((int)U3DNotice.U3DUpgradeCarForm);

        notificationInterests.Add((int)U3DNotice.U3DShopForm);
        notificationInterests.Add((int)U3DNotice.U3DVipForm);
        notificationInterests.Add((int)U3DNotice.U3DBuyCoinsForm);
        notificationInterests.Add((int)U3DNotice.U3DBuyPowerForm);
        notificationInterests.Add((int)U3DNotice.U3DBillingSucceed);
        notificationInterests.Add((int)U3DNotice.U3DBillingFailed);

        notificationInterests.Add((int)U3DNotice.U3DLotteryForm);

        notificationInterests.Add((int)U3DNotice.U3DRecommendForm);

        notificationInterests.Add((int)U3DNotice.U3DEndlessMatchForm);

        notificationInterests.Add((int)U3DNotice.U3DDailyMissionForm);

        notificationInterests.Add((int)U3DNotice.U3DGiftCenterForm);

        notificationInterests.Add((int)U3DNotice.U3DArenaMatchForm);

        notificationInterests.Add((int)U3DNotice.U3DArenaForm);

        notificationInterests.Add((int)U3DNotice.U3DArenaRewardForm);


        notificationInterests.Add((int)U3DNotice.U3DBuyMoonCakes);
        notificationInterests.Add((int)U3DNotice.U3DMidAutumnActivity);
        notificationInterests.Add((int)U3DNotice.U3DMidAutumnCardForm);



        notificationInterests.Add((int)U3DNotice.U3DMainForm);
        notificationInterests.Add((int)U3DNotice.U3DStartGame);
        notificationInterests.Add((int)U3DNotice.U3DSelectCarForm);

        notificationInterests.Add((int)U3DNotice.U3DGame);
        notificationInterests.Add((int)U3DNotice.U3DGameAfresh);
        notificationInterests.Add((int)U3DNotice.U3DMainUI);

        notificationInterests.Add((int)U3DNotice.U3DEndlessReadyForm);
        notificationInterests.Add((int)U3DNotice.U3DRankForm);
        notificationInterests.Add((int)U3DNotice.U3DGiftForm);
        notificationInterests.Add((int)U3DNotice.U3DRolesGiftForm);
        notificationInterests.Add((int)U3DNotice.U3DUnlockAUForm);

        notificationInterests.Add((int)U3DNotice.U3DTimeRewardForm);
        notificationInterests.Add((int)U3DNotice.U3DTimeRewardOK);
        notificationInterests.Add((int)U3DNotice.U3DGameLevelReward);

        notificationInterests.Add((int)U3DNotice.U3DLotteryOnce);
        notificationInterests.Add((int)U3DNotice.U3DBuyArenaChallenge);
        notificationInterests.Add((int)U3DNotice.U3DBuyPowerOut);
        notificationInterests.Add((int)U3DNotice.U3DBuyPetFood);

        notificationInterests.Add((int)U3DNotice.U3DClosePopVIP);
        notificationInterests.Add((int)U3DNotice.U3DClosePopUpgradeCars);
        notificationInterests.Add((int)U3DNotice.U3DClosePopBuyCoin);
        notificationInterests.Add((int)U3DNotice.U3DClosePopBuyPowerOut);



        return notificationInterests;
    }

    /// <summary>
    /// Most popup cases follow one pattern: show the form, then append its transform to PopupUIList
    /// so it becomes the current popup. Opening a form that is already listed appends a second
    /// entry, and ClosePopupUI removes only the first occurrence. The three base-screen cases
    /// switch screens without touching the list. The ClosePop cases hand the matching transform to
    /// ClosePopupUI.
    /// </summary>
    public override void HandleNotification(INotification notification)
    {
        switch (notification.Name)
        {
            case (int)U3DNotice.U3DReadyForm:
                readyForm.Show();
                PopupUIList.Add(readyForm.trans);
                break;

            case (int)U3DNotice.U3DDailyRewardForm:
                dailyRewardForm.Show();
                PopupUIList.Add(dailyRewardForm.trans);
                break;

            case (int)U3DNotice.U3DUpgradeCarForm:
                upgradeCarForm.Show();
                PopupUIList.Add(upgradeCarForm.trans);
                break;

            case (int)U3DNotice.U3DLotteryForm:
                lotteryForm.Show();
                PopupUIList.Add(lotteryForm.trans);
                break;

            case (int)U3DNotice.U3DRecommendForm:
                recommendForm.Show();
                PopupUIList.Add(recommendForm.trans);
                break;

            case (int)U3DNotice.U3DEndlessMatchForm:
                endlessMatchForm.Show();
                PopupUIList.Add(endlessMatchForm.trans);
                break;

            case (int)U3DNotice.U3DDailyMissionForm:
                dailyMissionForm.Show();
                PopupUIList.Add(dailyMissionForm.trans);
                break;

            case (int)U3DNotice.U3DGiftCenterForm:
                giftCenterForm.Show();
                PopupUIList.Add(giftCenterForm.trans);
                break;

            case (int)U3DNotice.U3DArenaMatchForm:
                arenaMatchForm.Show();
                PopupUIList.Add(arenaMatchForm.trans);
                break;

            case (int)U3DNotice.U3DArenaForm:
                arenaForm.Show();
                PopupUIList.Add(arenaForm.trans);
                break;

            case (int)U3DNotice.U3DArenaRewardForm:
                arenaRewardForm.Show();
                PopupUIList.Add(arenaRewardForm.trans);
                break;

            case (int)U3DNotice.U3DBuyMoonCakes:
                moonCakeForm.Show();
                PopupUIList.Add(moonCakeForm.trans);
                break;

            case (int)U3DNotice.U3DMidAutumnActivity:
                midAutumnActivityForm.Show();
                PopupUIList.Add(midAutumnActivityForm.trans);
                break;

            case (int)U3DNotice.U3DMidAutumnCardForm:
                midAutumnCardForm.Show();
                PopupUIList.Add(midAutumnCardForm.trans);
                break;

            case (int)U3DNotice.U3DShopForm:
                shopForm.Show();
                PopupUIList.Add(shopForm.trans);
                break;

            case (int)U3DNotice.U3DVipForm:
                vipForm.Show();
                PopupUIList.Add(vipForm.trans);
                break;

            case (int)U3DNotice.U3DBuyCoinsForm:
                buyCoinsForm.Show();
                PopupUIList.Add(buyCoinsForm.trans);
                break;

            // Both notice ids open the same buy-power form and push it once.
            case (int)U3DNotice.U3DBuyPowerForm:
            case (int)U3DNotice.U3DBuyPowerOut:
                buyPowerForm.Show();
                PopupUIList.Add(buyPowerForm.trans);
                break;

            case (int)U3DNotice.U3DRolesGiftForm:
                rolesGiftForm.Show();
                PopupUIList.Add(rolesGiftForm.trans);
                break;

            case (int)U3DNotice.U3DUnlockAUForm:
                astronautAndUFOForm.Show();
                PopupUIList.Add(astronautAndUFOForm.trans);
                break;

            case (int)U3DNotice.U3DTimeRewardForm:
                timeRewardForm.Show();
                PopupUIList.Add(timeRewardForm.trans);
                break;

            case (int)U3DNotice.U3DBuyPetFood:
                buyPetFoodForm.Show();
                PopupUIList.Add(buyPetFoodForm.trans);
                break;

            // Base screens are not pushed onto the popup list. The white mask fades out over the
            // switch.
            case (int)U3DNotice.U3DMainForm:
                ShowWhiteMask();
                mainForm.Show();
                break;
            // This case shows the big map, not the car-select form. It also resets PrepareToMap,
            // so a later purchase or popup close does not jump to the map. The white fade is
            // skipped while the BridgeLowLight level is locked.
            case (int)U3DNotice.U3DSelectCarForm:
                selectCarForm.PrepareToMap = false;
                if (!PlayerData.IsLevelLocked((int)GameLevel.BridgeLowLight))
                {
                    ShowWhiteMask();
                }
                bigMapForm.Show();
                break;
            case (int)U3DNotice.U3DStartGame:
                ShowWhiteMask();
                selectCarForm.Show();
                break;
            // Leaving for the game scene. The UI roots are hidden and the black mask fades in,
            // then progress is saved. The mediator is removed from the facade so no more
            // notifications reach it. The game scene name is set and game data is read before the
            // loading form starts loading. Finally tips are stopped.
            case (int)U3DNotice.U3DGame:
                PopUpUIRoot.gameObject.SetActive(false);
                GameUIRoot.gameObject.SetActive(false);
                ShowBlackMask();
                PlayerData.SaveData();
                Facade.Instance.RemoveMediator(MediatorName);
                UILoadingForm.LoadSceneName = GameConfig.SCENE_GAME;
                GameUIRoot.gameObject.SetActive(false);
                Game.readData();
                loadingForm.Show();
                loadingForm.StartLoad();
                TipsManager.StopShowTips();
                break;
            case (int)U3DNotice.U3DMainUI:
                break;
            // The body is the boxed billing id sent by OnPaymentResult or OnPaymentFailed; a body
            // that is not an int would throw on the cast.
            case (int)U3DNotice.U3DBillingSucceed:
                PaymentSuccess((int)notification.Body);
                break;
            case (int)U3DNotice.U3DBillingFailed:
                PaymentFailed((int)notification.Body);
                break;

            case (int)U3DNotice.U3DEndlessReadyForm:
                endlessReadyForm.Show();
                PopupUIList.Add(endlessReadyForm.trans);
                break;

            // Asks for the first 20 entries of the "endless" leaderboard and marks the main form
            // as busy until the reply comes. The reply clears the busy flag. Only a non-null reply
            // fills the rank form, shows it and pushes it onto the popup list.
            case (int)U3DNotice.U3DRankForm:
                Action<string> cloud_leaderboards_data_callback = null;
                cloud_leaderboards_data_callback = delegate (string json)
                {
                    Debug.LogError("RequestCloudLeaderBoardsData: " + json);
                    mainForm.IsDelay = false;
                    if (json != null)
                    {
                        rankForm.setRankInfo(json);
                        rankForm.Show();
                        PopupUIList.Add(rankForm.trans);
                    }
                };
                IvyCloud.Instance.RequestCloudLeaderBoardsData("endless", 0, 20, cloud_leaderboards_data_callback);
                mainForm.IsDelay = true;
                break;

            case (int)U3DNotice.U3DGiftForm:
                giftForm.Show();
                PopupUIList.Add(giftForm.trans);
                break;

            case (int)U3DNotice.U3DClosePopVIP:
                ClosePopupUI(vipForm.trans);
                break;
            case (int)U3DNotice.U3DClosePopUpgradeCars:
                ClosePopupUI(upgradeCarForm.trans);
                break;
            case (int)U3DNotice.U3DClosePopBuyCoin:
                ClosePopupUI(buyCoinsForm.trans);
                break;
            case (int)U3DNotice.U3DClosePopBuyPowerOut:
                ClosePopupUI(buyPowerForm.trans);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Reuses the white mask with an almost-black colour and tweens its alpha from 0.7 up to 1. The
    /// completion handler is empty, so the mask stays up behind the loading form.
    /// </summary>
    private void ShowBlackMask()
    {
        Instance.WhiteMask.gameObject.SetActive(true);
        Instance.WhiteMask.color = new Color(0.01f, 0.0f, 0.0f, 1.0f);
        Instance.WhiteMask.alpha = 0.7f;
        GoKitLite.instance.propertyTween(new FloatTweenPropertyLite(Instance.WhiteMask, "alpha", 1, false), 1, 0.5f, GoKitLiteEasing.Linear.EaseNone).setCompletionHandler(delegate (Transform t)
        {
        });
    }

    /// <summary>
    /// Starts fully opaque and tweens alpha down to 0. The mask's GameObject is switched off when
    /// the tween completes.
    /// </summary>
    public static void ShowWhiteMask()
    {
        Instance.WhiteMask.gameObject.SetActive(true);
        Instance.WhiteMask.alpha = 1;
        GoKitLite.instance.propertyTween(new FloatTweenPropertyLite(Instance.WhiteMask, "alpha", 0, false), 1, 0.3f, GoKitLiteEasing.Linear.EaseNone).setCompletionHandler(delegate (Transform t)
        {
            Instance.WhiteMask.gameObject.SetActive(false);
        });
    }

    /// <summary>
    /// The daily-reward form takes precedence when both forms are active. If neither is active, the
    /// failure code is dropped.
    /// </summary>
    private void GetHLTimeFailed(string failedCode)
    {
        if (dailyRewardForm != null && dailyRewardForm.gameObject.activeInHierarchy)
        {
            dailyRewardForm.GetServerTimeFailed(failedCode);
        }
        else if (arenaMatchForm != null && arenaMatchForm.gameObject.activeInHierarchy)
        {
            arenaMatchForm.GetServerTimeFailed(failedCode);
        }
    }

    /// <summary>
    /// Routes the same way as GetHLTimeFailed; if no listening form is active, the time string is
    /// not used.
    /// </summary>
    private void GetHLTimeSuccess(string timeStr)
    {
        if (dailyRewardForm != null && dailyRewardForm.gameObject.activeInHierarchy)
        {
            dailyRewardForm.GetServerTimeSuccess(timeStr);
        }
        else if (arenaMatchForm != null && arenaMatchForm.gameObject.activeInHierarchy)
        {
            arenaMatchForm.GetServerTimeSuccess(timeStr);
        }
    }

    /// <summary>
    /// Grants the goods for a billing id, then CheckBilling records the spend and the data is
    /// saved. Ids of 100 or more that match no case are treated as offset by 100: the grant
    /// recurses with the id 100 lower and then adds the stored cloud sale rewards. For example 215
    /// recurses to 115 and then to 15, running each level's CheckBilling and save on the way out.
    /// Unmatched ids below 100 grant nothing, but their spend is still checked and the data saved.
    /// </summary>
    private void PaymentSuccess(int billing)
    {
        switch (billing)
        {
            // Unlocks whichever of roles 1 to 3 are still locked, with one tip per role unlocked.
            // Then the roles-gift form is refreshed if it is open, or the shop if that is open
            // instead.
            case (int)BillingId.Level6:
                int unlockCount = 0;
                for (int i = 1; i < 4; i++)
                {
                    if (PlayerData.IsRoleLocked(i))
                    {
                        PlayerData.UnlockRole(i);
                        TipsManager.AddTip(TipsManager.TipType.TipRoles, i);
                        unlockCount++;
                    }
                }

                if (rolesGiftForm.gameObject.activeInHierarchy)
                {
                    rolesGiftForm.DoBillingSuccess();
                }
                else if (shopForm.gameObject.activeInHierarchy)
                {
                    shopForm.UpdateBillingButton();
                }
                break;

            // Grants VIP status, the VIP car, 100000 coins, 5 endless radars and 5 start sprints,
            // each with its own tip, and updates the VIP challenge allowance. If the shop is open,
            // only the shop button and the top bar refresh. Otherwise the VIP form, if shown, is
            // told of the purchase, and the car-select form either re-checks its car when a map
            // transition is pending or redraws its mode.
            case (int)BillingId.VIP:
                PlayerData.UpdateIsVip(true);
                PlayerData.UnlockCar((int)CarLabel.COMMANDER_VIP);
                PlayerData.UpdateCoins(PlayerData.Coins + 100000);
                PlayerData.UpdateEndlessRadars(PlayerData.EndlessRadars + 5);
                PlayerData.UpdateEndlessStartSprints(PlayerData.EndlessStartSprints + 5);
                TipsManager.AddTip(TipsManager.TipType.TipCars, (int)CarLabel.COMMANDER_VIP);
                TipsManager.AddTip(TipsManager.TipType.TipCoins, 100000);
                TipsManager.AddTip(TipsManager.TipType.TipEndlessRadar, 5);
                TipsManager.AddTip(TipsManager.TipType.TipEndlessStartSprint, 5);
                PlayerData.UpdateChallengeTimesVIP(9530);
                TipsManager.AddTip("Congrts!You get 3x Arena challenges.");

                if (shopForm.gameObject.activeInHierarchy)
                {
                    shopForm.UpdateBillingButton();
                    UpdateTopBar();
                }
                else
                {
                    if (vipForm.gameObject.activeInHierarchy)
                    {
                        vipForm.DoBillingSuccess();
                    }
                    if (selectCarForm.PrepareToMap)
                    {
                        selectCarForm.CheckCar();
                    }
                    else if (selectCarForm.gameObject.activeInHierarchy)
                    {
                        selectCarForm.UpdateMode();
                    }
                }
                break;

            // Each car id unlocks the matching car index through UnlockCar. CarVIP maps to index
            // 8, the last entry in CarsModleList.
            case (int)BillingId.Car1:
                UnlockCar(1);
                break;
            case (int)BillingId.Car2:
                UnlockCar(2);
                break;
            case (int)BillingId.Car3:
                UnlockCar(3);
                break;
            case (int)BillingId.Car5:
                UnlockCar(5);
                break;
            case (int)BillingId.Car6:
                UnlockCar(6);
                break;
            case (int)BillingId.CarVIP:
                UnlockCar(8);
                break;

            // Each role id goes through UnlockRole. RoleVIP maps to role index 5.
            case (int)BillingId.Role1:
                UnlockRole(1);
                break;
            case (int)BillingId.Role2:
                UnlockRole(2);
                break;
            case (int)BillingId.Role3:
                UnlockRole(3);
                break;
            case (int)BillingId.RoleVIP:
                UnlockRole(5);
                break;

            // Unlocks the alien role and the spaceship car together. If the player was about to go
            // to the map, the select form continues there; otherwise it redraws its mode when
            // active.
            case (int)BillingId.AstronautAndUFO:           //unlockAU
                PlayerData.UnlockRole((int)RoleLabel.ALIEN);
                PlayerData.UnlockCar((int)CarLabel.SPACESHIP);
                TipsManager.AddTip(TipsManager.TipType.TipRoles, (int)RoleLabel.ALIEN);
                TipsManager.AddTip(TipsManager.TipType.TipCars, (int)CarLabel.SPACESHIP);
                if (astronautAndUFOForm.gameObject.activeInHierarchy)
                {
                    astronautAndUFOForm.DoBillingSuccess();
                }
                if (selectCarForm.PrepareToMap)
                {
                    selectCarForm.GoToMap();
                }
                else if (selectCarForm.gameObject.activeInHierarchy)
                {
                    selectCarForm.UpdateMode();
                }
                break;

            // The upgrade applies only while the upgrade form is the current popup. Otherwise
            // nothing is granted, though CheckBilling still records the spend.
            case (int)BillingId.MaxUpgrade:
                if (isCurrentTransform(upgradeCarForm.trans))
                {
                    upgradeCarForm.UpgradeMax();
                }
                break;

            // Adds 220000 coins. Coin20000 and Coin80000 below follow the same steps with their
            // own amounts.
            case (int)BillingId.Coins:
                PlayerData.UpdateCoins(PlayerData.Coins + 220000);
                TipsManager.AddTip(TipsManager.TipType.TipCoins, 220000);

                if (buyCoinsForm.gameObject.activeInHierarchy)
                {
                    buyCoinsForm.BuyCoinsSuccess();
                }
                break;

            case (int)BillingId.Gift:
                getNewGuyGift();
                break;

            case (int)BillingId.Pet10:
                getPetSlot10();
                break;

            case (int)BillingId.Coin20000:
                PlayerData.UpdateCoins(PlayerData.Coins + 20000);
                TipsManager.AddTip(TipsManager.TipType.TipCoins, 20000);

                if (buyCoinsForm.gameObject.activeInHierarchy)
                {
                    buyCoinsForm.BuyCoinsSuccess();
                }
                break;

            case (int)BillingId.Coin80000:
                PlayerData.UpdateCoins(PlayerData.Coins + 80000);
                TipsManager.AddTip(TipsManager.TipType.TipCoins, 80000);

                if (buyCoinsForm.gameObject.activeInHierarchy)
                {
                    buyCoinsForm.BuyCoinsSuccess();
                }
                break;

            // Adds 5 to every pet food slot. Each tip type is found by offsetting from
            // TipPetFoodMerlang by the slot index, so the TipType enum must list the pet-food tips
            // one after another in PetsFood order.
            case (int)BillingId.BoostAllCars:
                for (int i = 0; i < PlayerData.PetsFood.Length; i++)
                {
                    PlayerData.UpdatePetsFood(i, PlayerData.PetsFood[i] + 5);
                    TipsManager.AddTip((TipsManager.TipType)((int)TipsManager.TipType.TipPetFoodMerlang + i), 5);
                }

                if (buyPetFoodForm.gameObject.activeInHierarchy)
                {
                    buyPetFoodForm.BuyCoinsSuccess();
                }
                break;

            default:
                if (billing - 100 > -1)
                {
                    PaymentSuccess(billing - 100);
                    AddMailData(CloudSaleStr);
                    if (UISelectCarForm.Instance != null && UISelectCarForm.Instance.gameObject.activeInHierarchy)
                    {
                        UISelectCarForm.Instance.UpdateGiftCenterButtDot();
                    }
                    if (UIBigMapForm.Instance != null && UIBigMapForm.Instance.gameObject.activeInHierarchy)
                    {
                        UIBigMapForm.Instance.UpdateGiftCenterButtDot();
                    }
                }
                break;
        }

        // Runs after the grant for every id, matched or not.
        CheckBilling(billing);

        PlayerData.SaveData();
    }

    /// <summary>
    /// Sets Player.ChoseCarId before unlocking, so the bought car also becomes the selected one.
    /// Only the form currently on top is told: the car-select form if it is active and current,
    /// otherwise the recommend form if that is current.
    /// </summary>
    private void UnlockCar(int carid)
    {
        Player.ChoseCarId = carid;
        PlayerData.UnlockCar(Player.ChoseCarId);
        TipsManager.AddTip(TipsManager.TipType.TipCars, Player.ChoseCarId);
        if (selectCarForm.gameObject.activeInHierarchy && isCurrentTransform(selectCarForm.trans))
        {
            selectCarForm.UnlockCarsSuccess();
        }
        else if (recommendForm.trans != null && isCurrentTransform(recommendForm.trans))
        {
            recommendForm.DoBillingSuccess();
        }
    }

    /// <summary>
    /// Works like UnlockCar for roles: the bought role becomes Player.ChoseRoleId, and only the
    /// current form is told of the success.
    /// </summary>
    private void UnlockRole(int roleid)
    {
        Player.ChoseRoleId = roleid;
        PlayerData.UnlockRole(Player.ChoseRoleId);
        TipsManager.AddTip(TipsManager.TipType.TipRoles, Player.ChoseRoleId);
        if (selectCarForm.gameObject.activeInHierarchy && isCurrentTransform(selectCarForm.trans))
        {
            selectCarForm.UnlockRolesSuccess();
        }
        else if (recommendForm.trans != null && isCurrentTransform(recommendForm.trans))
        {
            recommendForm.DoBillingSuccess();
        }
    }

    /// <summary>
    /// Adds a fixed GameConfig amount to PlayerData.CostMoney for each listed billing id. Ids not
    /// listed, such as CarVIP or RoleVIP, add nothing. It is public and static, so callers outside
    /// this mediator can record spend as well.
    /// </summary>
    public static void CheckBilling(int billing)
    {
        switch (billing)
        {
            case (int)BillingId.Gift:
            case (int)BillingId.Level1:
                PlayerData.UpdateCostMoney(PlayerData.CostMoney + GameConfig.COSTMONEY_0_1);
                break;

            case (int)BillingId.Car1:
            case (int)BillingId.Car2:
            case (int)BillingId.Level5:
            case (int)BillingId.Level7:
            case (int)BillingId.Coin20000:
                PlayerData.UpdateCostMoney(PlayerData.CostMoney + GameConfig.COSTMONEY_2);
                break;

            case (int)BillingId.Role2:
                PlayerData.UpdateCostMoney(PlayerData.CostMoney + GameConfig.COSTMONEY_4);
                break;

            case (int)BillingId.Car3:
            case (int)BillingId.Car5:
            case (int)BillingId.Coin80000:
                PlayerData.UpdateCostMoney(PlayerData.CostMoney + GameConfig.COSTMONEY_6);
                break;

            case (int)BillingId.Role1:
            case (int)BillingId.BoostAllCars:
                PlayerData.UpdateCostMoney(PlayerData.CostMoney + GameConfig.COSTMONEY_10);
                break;

            case (int)BillingId.Car6:
                PlayerData.UpdateCostMoney(PlayerData.CostMoney + GameConfig.COSTMONEY_12);
                break;

            case (int)BillingId.Coins:
            case (int)BillingId.Pet10:
                PlayerData.UpdateCostMoney(PlayerData.CostMoney + GameConfig.COSTMONEY_15);
                break;

            case (int)BillingId.AstronautAndUFO:
            case (int)BillingId.VIP:
                PlayerData.UpdateCostMoney(PlayerData.CostMoney + GameConfig.COSTMONEY_18);
                break;

            case (int)BillingId.MaxUpgrade:
                PlayerData.UpdateCostMoney(PlayerData.CostMoney + GameConfig.COSTMONEY_19);
                break;

            case (int)BillingId.Role3:
                PlayerData.UpdateCostMoney(PlayerData.CostMoney + GameConfig.COSTMONEY_20);
                break;

            case (int)BillingId.Level6:
                PlayerData.UpdateCostMoney(PlayerData.CostMoney + GameConfig.COSTMONEY_29);
                break;
        }
    }

    /// <summary>
    /// Only a failed payment with one of the listed ids gets interface feedback. Car and role
    /// failures notify the car-select form when it is active and current, otherwise the recommend
    /// form when that is current. The VIP and astronaut forms are told regardless of whether they
    /// are showing.
    /// </summary>
    private void PaymentFailed(int billing)
    {
        switch (billing)
        {
            case (int)BillingId.Car1:
            case (int)BillingId.Car2:
            case (int)BillingId.Car3:
            case (int)BillingId.Car5:
            case (int)BillingId.Car6:
                if (selectCarForm.gameObject.activeInHierarchy && isCurrentTransform(selectCarForm.trans))
                {
                    selectCarForm.UnlockRolesFailed();
                }
                else if (recommendForm.trans != null && isCurrentTransform(recommendForm.trans))
                {
                    recommendForm.DoBillingFailed();
                }
                break;

            case (int)BillingId.Role1:
            case (int)BillingId.Role2:
            case (int)BillingId.Role3:
                if (selectCarForm.gameObject.activeInHierarchy && isCurrentTransform(selectCarForm.trans))
                {
                    selectCarForm.UnlockRolesFailed();
                }
                else if (isCurrentTransform(recommendForm.trans))
                {
                    recommendForm.DoBillingFailed();
                }
                break;

            case (int)BillingId.VIP:
                vipForm.DoBillingFailed();
                break;

            case (int)BillingId.AstronautAndUFO:
                astronautAndUFOForm.DoBillingFailed();
                break;

            case (int)BillingId.Gift:
                if (giftForm.gameObject.activeInHierarchy)
                {
                    giftForm.DoBillingFailed();
                }
                break;
        }
    }

    /// <summary>
    /// With popups open, the answer is whether trans is the very last entry, compared as a
    /// reference. For example, with [shop, vip] listed only the vip transform is current. With no
    /// popups, a base screen counts as current when its component is enabled and trans has that
    /// screen's name. Enabled is a component flag, separate from whether its GameObject is active.
    /// </summary>
    public static bool isCurrentTransform(Transform trans)
    {
        if (trans == null)
        {
            return false;
        }
        if (PopupUIList.Count == 0)
        {
            return ((Instance.mainForm.enabled && ("UIMainForm").Equals(trans.name)) ||
                    (Instance.bigMapForm.enabled && ("UIBigMapForm").Equals(trans.name)) ||
                    (Instance.selectCarForm.enabled && ("UISelectCarForm").Equals(trans.name)));
        }
        else
        {
            return PopupUIList[PopupUIList.Count - 1].Equals(trans);
        }
    }

    /// <summary>
    /// Removes the first occurrence of trans; a transform that is not in the list leaves the list
    /// unchanged. The closed form is not hidden here. The new top form is re-shown by name, and
    /// only the names in the switch are handled, so for example a VIP or gift-centre form left on
    /// top stays as it is. When the list empties and a map transition is pending, the select form
    /// continues to the map.
    /// </summary>
    public static void ClosePopupUI(Transform trans)
    {
        PopupUIList.Remove(trans);
        if (PopupUIList.Count > 0)
        {
            switch (PopupUIList[PopupUIList.Count - 1].name)
            {
                case "UIReadyForm":
                    Instance.readyForm.Show();
                    break;
                case "UIUpgradeCarForm":
                    Instance.upgradeCarForm.Show();
                    break;
                case "UIDailyRewardForm":
                    Instance.dailyRewardForm.Show();
                    break;
                case "UIShopForm":
                    Instance.shopForm.Show();
                    break;
                case "UILotteryForm":
                    Instance.lotteryForm.Show();
                    break;
                case "UIBuyPowerForm":
                    Instance.buyPowerForm.Show();
                    break;
                case "UIEndlessReadyForm":
                    Instance.endlessReadyForm.Show();
                    break;
                case "UITimeRewardForm":
                    Instance.timeRewardForm.Show();
                    break;

                case "UIArenaRewardForm":
                    Instance.arenaRewardForm.Show();
                    break;

                case "UIArenaForm":
                    Instance.arenaForm.Show();
                    break;

                case "UIArenaMatcheForm":
                    Instance.arenaMatchForm.Show();
                    break;

                case "UIMidAutumnActivityForm":
                    Instance.midAutumnActivityForm.Show();
                    break;

                case "UIMoonCakeForm":
                    Instance.moonCakeForm.Show();
                    break;

            }
        }
        else if (Instance.selectCarForm.PrepareToMap)
        {
            Instance.selectCarForm.GoToMap();
        }
    }

    /// <summary>
    /// Does nothing before registration. Only screens whose component is enabled are refreshed.
    /// </summary>
    public static void UpdateTopBar()
    {
        if (Instance != null)
        {
            if (Instance.bigMapForm != null && Instance.bigMapForm.enabled)
            {
                Instance.bigMapForm.UpdateTopBar();
            }
            if (Instance.selectCarForm != null && Instance.selectCarForm.enabled)
            {
                Instance.selectCarForm.UpdateTopBar();
            }
        }
    }

    /// <summary>
    /// Pushes the time value to the same enabled screens that UpdateTopBar refreshes.
    /// </summary>
    public static void UpdateTimeBar(int time)
    {
        if (Instance != null)
        {
            if (Instance.bigMapForm != null && Instance.bigMapForm.enabled)
            {
                Instance.bigMapForm.UpdateTimeBar(time);
            }
            if (Instance.selectCarForm != null && Instance.selectCarForm.enabled)
            {
                Instance.selectCarForm.UpdateTimeBar(time);
            }
        }
    }

    /// <summary>
    /// Only bigMapForm is null-checked, but both the map and the select form receive the new state.
    /// </summary>
    public static void SetTimeBarActive(bool isShow)
    {
        if (Instance != null)
        {
            if (Instance.bigMapForm != null)
            {
                Instance.bigMapForm.SetTimeBarActive(isShow);
                Instance.selectCarForm.SetTimeBarActive(isShow);
            }
        }
    }

    /// <summary>
    /// A one-time grant, guarded by PlayerData.IsBuyNewGuyGift. It adds 10000 coins and 3 each of
    /// radar, start sprint, combo time and score addition, with a tip for each. Repeated Gift
    /// payments grant nothing more here, although CheckBilling still counts their spend.
    /// </summary>
    public static void getNewGuyGift()
    {
        if (!PlayerData.IsBuyNewGuyGift && Instance != null && Instance.giftForm != null)
        {
            PlayerData.UpdateIsBuyNewGuyGift(true);
            PlayerData.UpdateCoins(PlayerData.Coins + 10000);
            PlayerData.UpdateEndlessRadars(PlayerData.EndlessRadars + 3);
            PlayerData.UpdateEndlessStartSprints(PlayerData.EndlessStartSprints + 3);
            PlayerData.UpdateEndlessComboLastTimes(PlayerData.EndlessComboLastTimes + 3);
            PlayerData.UpdateEndlessScoreAddition(PlayerData.EndlessScoreAddition + 3);
            TipsManager.AddTip(TipsManager.TipType.TipCoins, 10000);
            TipsManager.AddTip(TipsManager.TipType.TipEndlessComboLastTime, 3);
            TipsManager.AddTip(TipsManager.TipType.TipEndlessRadar, 3);
            TipsManager.AddTip(TipsManager.TipType.TipEndlessStartSprint, 3);
            TipsManager.AddTip(TipsManager.TipType.TipEndlessScoreAddition, 3);

            if (Instance.giftForm.gameObject.activeInHierarchy)
            {
                Instance.giftForm.DoBillingSuccess();
            }
        }
    }

    /// <summary>
    /// Forwards the ten-draw purchase to the lottery form; before registration it does nothing.
    /// </summary>
    public static void getPetSlot10()
    {
        if (Instance != null && Instance.lotteryForm != null)
        {
            Instance.lotteryForm.DoLotteryTen();
        }
    }

    /// <summary>
    /// Does the same as getPetSlot10 for the single draw.
    /// </summary>
    public static void getPetSlotOnce()
    {
        if (Instance != null && Instance.lotteryForm != null)
        {
            Instance.lotteryForm.DoLotteryOnce();
        }
    }

    /// <summary>
    /// Sets power to GameConfig.MAX_POWER outright rather than adding to it, then refreshes the top
    /// bars and saves.
    /// </summary>
    public static void getPower()
    {
        PlayerData.UpdatePower(GameConfig.MAX_POWER);
        TipsManager.AddTip("Energy refilled");
        UpdateTopBar();
        PlayerData.SaveData();
    }

    /// <summary>
    /// Hands the timed reward to the big map form, which does the granting; before registration
    /// nothing happens.
    /// </summary>
    public static void getTimeReward()
    {
        if (Instance != null && Instance.bigMapForm != null)
        {
            Instance.bigMapForm.GetTimeReward();
        }
    }
}
