/*
 * Runs the revive popup shown after the player fails a run. It offers a paid or free revive, a
 * Close that ends the run, and an "Up" button tied to one recommendation. Show caches child
 * transforms once, then Init picks Recommend and displays its model, labels and coin price.
 * ShowAnimationEnd turns on the camera for that model and may start guide 50 or 52. OnClick and
 * Escape set IsRevive before the hide animation. HideAnimationeEnd then removes the model and
 * either revives the game or runs ShowFailed. Recommend is read by every stage after Init, so each
 * stage must handle the same set of values.
 */
using UnityEngine;
using NorvaDex.Interfaces;
using NorvaDex.Patterns;

public class UIReviveForm : BasePopupUI {

    public Transform CarsAndRoles;
    [SerializeField]
    public Camera CarsCam;
    [SerializeField]
    public Camera RolesCam;

    /// <summary>
    /// Set by other code before Show; it makes Continue free and hides the coin price, and Continue
    /// clears it, so it covers a single revive.
    /// </summary>
    [HideInInspector]
    public bool IsVipRevive;

    /// <summary>
    /// Set to true by Continue and to false by Close or Escape, just before the hide animation;
    /// HideAnimationeEnd reads it to choose between UIGameForm.Revive and ShowFailed.
    /// </summary>
    private bool IsRevive;

    private Transform AstronautAndUFO;

    private Transform RolesGift;
    private Transform Up;
    private Transform Continue;
    /// <summary>
    /// Chosen in Init, then read by ShowAnimationEnd for the camera, by OnClick for the Up action
    /// and by HideAnimationeEnd for the model to remove.
    /// </summary>
    private RecommendManager.RecommendType Recommend;
    private Transform CoinsRevive;
    private UILabel CoinsReviveCost;
    /// <summary>
    /// True only after ShowAnimationEnd has shown guide 52; it lets Continue revive with no coin
    /// check.
    /// </summary>
    private bool IsGuideRevive;
    private UILabel TitleLabel;

    public override void Show() {
        base.Show();

        // Child lookups run on the first Show only, and later shows reuse the cached transforms.
        // Init still runs on every show, because the recommendation and price depend on the
        // current state.
        if (trans == null) {
            trans = transform;

            AstronautAndUFO = trans.Find("AstronautAndUFO");
            RolesGift = trans.Find("RolesGift");
            Up = trans.Find("Up");
            Continue = trans.Find("Continue");
            CoinsRevive = trans.Find("Continue/Continue/Coins");
            CoinsReviveCost = CoinsRevive.Find("Num").GetComponent<UILabel>();
            TitleLabel = trans.Find("ReadyBG/ReadyBG2/Label").GetComponent<UILabel>();

            AddAnimatorControlerList (trans);
        }

        Init ();
        PlayShowAnimation ();
    }

    public override void ShowAnimationEnd()
    {
        base.ShowAnimationEnd ();

        Game.gc ();

        // Turns on the camera for the model Init showed: RolesCam for roles, and CarsCam for cars,
        // including None and UpgradeCar, which show the player's chosen car. AstronautAndUFO,
        // RolesGift, Vip and Car4 turn on no camera.
        switch (Recommend) {
        case RecommendManager.RecommendType.Role1:
        case RecommendManager.RecommendType.Role2:
        case RecommendManager.RecommendType.Role3:
                RolesCam.gameObject.SetActive (true);
                break;
        case RecommendManager.RecommendType.None:
        case RecommendManager.RecommendType.UpgradeCar:
        case RecommendManager.RecommendType.Car1:
        case RecommendManager.RecommendType.Car2:
        case RecommendManager.RecommendType.Car3:
        case RecommendManager.RecommendType.Car5:
        case RecommendManager.RecommendType.Car6:
        case RecommendManager.RecommendType.Car8:
                CarsCam.gameObject.SetActive (true);
                break;
        }

        // Guide 50 takes priority when both 51 and 50 pass. Only the guide 52 branch sets
        // IsGuideRevive.
        if (GuideManager.Instance.CheckGuide(51) && GuideManager.Instance.CheckGuide(50)) {
            GuideManager.Instance.ShowGuide(50, this);
        } else if (GuideManager.Instance.CheckGuide (52)) {
            GuideManager.Instance.ShowGuide(52, this);
            IsGuideRevive = true;
        }
    }

    public void Init()
    {
        // Cleared on each show so a guide revive from an earlier show cannot make Continue free
        // now.
        IsGuideRevive = false;

        // Both promotion objects start hidden, and the switch below turns on at most one of them.
        AstronautAndUFO.gameObject.SetActive(false);

        RolesGift.gameObject.SetActive(false);

        // This uses the same guide tests as ShowAnimationEnd, where guide 50 goes before 52, so
        // the coin price is hidden exactly when Continue will not charge.
        bool isReviveFree = IsVipRevive || (GuideManager.Instance.CheckGuide (52) && !(GuideManager.Instance.CheckGuide (51) && GuideManager.Instance.CheckGuide (50)));
        CoinsRevive.gameObject.SetActive(!isReviveFree);

        if(!IsVipRevive)
        {
            // The price text is written only for a paid revive, and 5000 matches the amount
            // Continue checks; for a VIP revive the coin group is already hidden.
            CoinsReviveCost.text = 5000.ToString();
        }

        // Worked cases: if CanUpgrade is true, the code goes to the fallback below with Recommend
        // UpgradeCar and the dot shown. If CanUpgrade is false and guides 51 and 50 both pass, it
        // also falls back, with the dot hidden. Only when CanUpgrade is false and 51 or 50 fails
        // is RecommendManager asked.
        if (!UIUpgradeCarForm.CanUpgrade ()) {

            if (!GuideManager.Instance.CheckGuide (51) || !GuideManager.Instance.CheckGuide (50)) {
                Up.Find ("Up/Dot").gameObject.SetActive (false);
                // This is the default button text. UpgradeCar and Car4 keep it and leave
                // TitleLabel as it was, while the other cases override the title or label.
                Up.Find ("Up/Label").GetComponent<UILabel> ().text = "BUY NOW";
                Recommend = RecommendManager.GetReviveRecommend ();
                switch (Recommend) {
                    case RecommendManager.RecommendType.UpgradeCar:
                    case RecommendManager.RecommendType.Car4:
                        break;
                    // None gets the same text and car as the upgrade fallback, and OnClick handles
                    // None like UpgradeCar by opening the upgrade popup.
                    case RecommendManager.RecommendType.None:
                        Up.Find ("Up/Label").GetComponent<UILabel> ().text = "BECOME STRONGER";
                        TitleLabel.text = "Upgrade";
                        Up.Find ("Up/Dot").gameObject.SetActive (false);
                        GameUIMediator.ShowCar (Player.ChoseCarId);
                        break;
                    case RecommendManager.RecommendType.AstronautAndUFO:
                        AstronautAndUFO.gameObject.SetActive (true);
                        TitleLabel.text = "RECOMMEND SUIT";
                        break;
                    case RecommendManager.RecommendType.RolesGift:
                        RolesGift.gameObject.SetActive (true);
                        TitleLabel.text = "RECOMMEND ROLE";
                        break;
                    case RecommendManager.RecommendType.Vip:
                        TitleLabel.text = "VIP";
                        break;
                    case RecommendManager.RecommendType.Role1:
                        GameUIMediator.ShowRole (1);
                        TitleLabel.text = "RECOMMEND ROLE";
                        break;
                    case RecommendManager.RecommendType.Role2:
                        GameUIMediator.ShowRole (2);
                        TitleLabel.text = "RECOMMEND ROLE";
                        break;
                    case RecommendManager.RecommendType.Role3:
                        GameUIMediator.ShowRole (3);
                        TitleLabel.text = "RECOMMEND ROLE";
                        break;
                    case RecommendManager.RecommendType.Car1:
                        GameUIMediator.ShowCar (1);
                        TitleLabel.text = "RECOMMEND VEHICLE";
                        break;
                    case RecommendManager.RecommendType.Car2:
                        GameUIMediator.ShowCar (2);
                        TitleLabel.text = "RECOMMEND VEHICLE";
                        break;
                    case RecommendManager.RecommendType.Car3:
                        GameUIMediator.ShowCar (3);
                        TitleLabel.text = "RECOMMEND VEHICLE";
                        break;
                    case RecommendManager.RecommendType.Car5:
                        GameUIMediator.ShowCar (5);
                        TitleLabel.text = "RECOMMEND VEHICLE";
                        break;
                    case RecommendManager.RecommendType.Car6:
                        GameUIMediator.ShowCar (6);
                        TitleLabel.text = "RECOMMEND VEHICLE";
                        break;
                    case RecommendManager.RecommendType.Car8:
                        GameUIMediator.ShowCar (8);
                        TitleLabel.text = "RECOMMEND VEHICLE";
                        break;
                }
                // Returning here keeps the fallback below from overwriting the recommender's
                // choice with UpgradeCar.
                return;
            }
        }

        // Fallback reached when an upgrade is possible or guides 51 and 50 are both pending: it
        // offers an upgrade and shows the chosen car.
        Recommend = RecommendManager.RecommendType.UpgradeCar;
        Up.Find ("Up/Label").GetComponent<UILabel> ().text = "BECOME STRONGER";
        TitleLabel.text = "Upgrade";
        Up.Find ("Up/Dot").gameObject.SetActive (UIUpgradeCarForm.CanUpgrade());
        GameUIMediator.ShowCar (Player.ChoseCarId);
    }

    public override void Hide ()
    {
        // Both cameras are turned off whatever Recommend is, so a camera turned on by
        // ShowAnimationEnd cannot stay on after the form is hidden.
        CarsCam.gameObject.SetActive (false);
        RolesCam.gameObject.SetActive (false);

        base.Hide ();
    }

    public override void OnClick(GameObject obj)
    {
        // While IsDelay is set, every button on this form is ignored.
        if (IsDelay) 
            return;
        switch (obj.name) {
        case "Up":
                    // None and UpgradeCar open the upgrade form. Each other recommendation starts
                    // a purchase with its own product index, and only when payments are enabled;
                    // otherwise the click does nothing. Car4 does nothing.
                    switch (Recommend) {
                        case RecommendManager.RecommendType.Car4:
                            break;
                        case RecommendManager.RecommendType.None:
                        case RecommendManager.RecommendType.UpgradeCar:
                            // The form is hidden directly, without PlayHideAnimation, before the
                            // upgrade popup is requested.
                            Hide();
                            Facade.Instance.SendNotification(NorvaDex.Constant.NotificationName.POPUP_UPGRADECAR);
                            break;
                        case RecommendManager.RecommendType.AstronautAndUFO:
                            if (RiseSdk.Instance.IsPayEnabled())
                            {
                                RiseSdk.Instance.Pay(3);
                            }
                            break;
                        case RecommendManager.RecommendType.RolesGift:
                            if (RiseSdk.Instance.IsPayEnabled())
                            {
                                RiseSdk.Instance.Pay(2);
                            }
                            break;
                        case RecommendManager.RecommendType.Vip:
                            if (RiseSdk.Instance.IsPayEnabled())
                            {
                                RiseSdk.Instance.Pay(4);
                            }
                            break;
                        case RecommendManager.RecommendType.Role1:
                            if (RiseSdk.Instance.IsPayEnabled())
                            {
                                RiseSdk.Instance.Pay(10);
                            }
                            break;
                        case RecommendManager.RecommendType.Role2:
                            if (RiseSdk.Instance.IsPayEnabled())
                            {
                                RiseSdk.Instance.Pay(11);
                            }
                            break;
                        case RecommendManager.RecommendType.Role3:
                            if (RiseSdk.Instance.IsPayEnabled())
                            {
                                RiseSdk.Instance.Pay(12);
                            }
                            break;
                        case RecommendManager.RecommendType.Car1:
                            if (RiseSdk.Instance.IsPayEnabled())
                            {
                                RiseSdk.Instance.Pay(5);
                            }
                            break;
                        case RecommendManager.RecommendType.Car2:
                            if(RiseSdk.Instance.IsPayEnabled())
                            {
                                RiseSdk.Instance.Pay(6);
                            }
                            break;
                        case RecommendManager.RecommendType.Car3:
                            if (RiseSdk.Instance.IsPayEnabled())
                            {
                                RiseSdk.Instance.Pay(7);
                            }
                            break;
                        case RecommendManager.RecommendType.Car5:
                            if (RiseSdk.Instance.IsPayEnabled())
                            {
                                RiseSdk.Instance.Pay(8);
                            }
                            break;
                        case RecommendManager.RecommendType.Car6:
                            if (RiseSdk.Instance.IsPayEnabled())
                            {
                                RiseSdk.Instance.Pay(9);
                            }
                            break;
                        case RecommendManager.RecommendType.Car8:
                            if (RiseSdk.Instance.IsPayEnabled())
                            {
                                RiseSdk.Instance.Pay(22);
                            }
                            break;
                    }
                    break;
            case "Close":
                // Close records a failure, and ShowFailed runs only once the hide animation has
                // ended.
                IsRevive = false;
                PlayHideAnimation();
                break;
            case "Continue":
                // The checks run in this order: guide, VIP, coins. If both a guide revive and a
                // VIP revive apply, the guide branch wins and IsVipRevive stays set. A VIP revive
                // clears the flag. The coin branch needs at least 5000 and also sets
                // UIGameForm.IsRevived. With too few coins, the popup stays open and getFreeGold
                // is called instead.
                if (IsGuideRevive) {
                    IsRevive = true;
                    PlayHideAnimation ();
                } else if (IsVipRevive)
                {
                    IsVipRevive = false;
                    IsRevive = true;
                    PlayHideAnimation();
                }
                else if (PlayerData.IsCoinsEnough(5000))
                {
                    IsRevive = true;
                    UIGameForm.Instance.IsRevived = true;
                    PlayHideAnimation();
                }   
                else
                {
                    Global.getFreeGold();
              
                }
               
                break;
        }
    }

    private void ShowFailed()
    {
        // When ItemBoxAmount is above PlayerData.SALT, the turn-card popup replaces the
        // mode-specific failure. Modes not listed below send nothing.
        if (UIGameForm.Instance.ItemBoxAmount > PlayerData.SALT) {
            Facade.Instance.SendNotification (NorvaDex.Constant.NotificationName.POPUP_TURNCARD);
        } else {
            switch (Game.gameMode) {
            // Rand falls through to the same handling as Level.
            case Game.GameMode.Rand:
            case Game.GameMode.Level:
                    // In Level mode, the failure notification is sent only if no gift form was
                    // shown.
                    if (!UIGameForm.Instance.ShowGiftForm (NorvaDex.Constant.NotificationName.GAME_OVER)) {
                        Facade.Instance.SendNotification (NorvaDex.Constant.NotificationName.GAME_OVER);
                    }
                    break;
            case Game.GameMode.Endless:
                Facade.Instance.SendNotification (NorvaDex.Constant.NotificationName.POPUP_EN_COMPLETE);
                break;
            case Game.GameMode.Arena:
                Facade.Instance.SendNotification (NorvaDex.Constant.NotificationName.ARENA_GAME_FAILED);
                break;
            }
        }
        
    }

    public override void HideAnimationeEnd()
    {
        // Removes what Init showed: the same role or car id passed to ShowRole or ShowCar,
        // together with its camera. None and UpgradeCar read Player.ChoseCarId again, so it must
        // not change while the popup is open.
        switch (Recommend) {
            case RecommendManager.RecommendType.Role1:
                GameUIMediator.HideRole (1);
                RolesCam.gameObject.SetActive (false);
                break;
            case RecommendManager.RecommendType.Role2:
                GameUIMediator.HideRole (2);
                RolesCam.gameObject.SetActive (false);
                break;
            case RecommendManager.RecommendType.Role3:
                GameUIMediator.HideRole (3);
                RolesCam.gameObject.SetActive (false);
                break;
            case RecommendManager.RecommendType.None:
            case RecommendManager.RecommendType.UpgradeCar:
                GameUIMediator.HideCar (Player.ChoseCarId);
                CarsCam.gameObject.SetActive (false);
                break;
            case RecommendManager.RecommendType.Car1:
                GameUIMediator.HideCar (1);
                CarsCam.gameObject.SetActive (false);
                break;
            case RecommendManager.RecommendType.Car2:
                    GameUIMediator.HideCar (2);
                    CarsCam.gameObject.SetActive (false);
                    break;
            case RecommendManager.RecommendType.Car3:
                    GameUIMediator.HideCar (3);
                    CarsCam.gameObject.SetActive (false);
                    break;
            case RecommendManager.RecommendType.Car5:
                    GameUIMediator.HideCar (5);
                    CarsCam.gameObject.SetActive (false);
                    break;
            case RecommendManager.RecommendType.Car6:
                    GameUIMediator.HideCar (6);
                    CarsCam.gameObject.SetActive (false);
                    break;
            case RecommendManager.RecommendType.Car8:
                    GameUIMediator.HideCar (8);
                    CarsCam.gameObject.SetActive (false);
                    break;
        }

        // The form is hidden and the popup closed before the revive or failure step, so anything
        // that step opens comes after this popup has closed.
        Hide();
        GameUIMediator.ClosePopupUI(trans);
        if (IsRevive)
        {
            UIGameForm.Instance.Revive();
        }
        else
        {
            ShowFailed();
        }
    }

    public void DoBillingSuccess()
    {
        // Hides the Up button so the purchased item cannot be bought again from this popup, then
        // saves the player data.
        Up.gameObject.SetActive(false);

        PlayerData.SaveData();
    }

    public void DoBillingFailed()
    {
    }

    private void Update()
    {
        // escapeFrame is a static shared with UIPopupForm. Writing the current frame number into
        // it below makes any other popup that checks it in the same frame skip this key press.
        if (Input.GetKeyDown(KeyCode.Escape) && UIPopupForm.escapeFrame != Time.frameCount && GameUIMediator.isCurrentTransform(trans))
        {
            // Escape acts like Close on the popup on top, once per press, but is ignored during
            // the click delay or while a guide is up.
            if (!IsDelay && !GuideManager.Instance.IsShowGuide)
            {
                UIPopupForm.escapeFrame = Time.frameCount;
                IsRevive = false;
                PlayHideAnimation();
            }
        }
    }
}
