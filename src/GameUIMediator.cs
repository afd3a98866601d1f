/*
 * Runs the in-game popup UI in response to mediator notifications. OnRegister looks up the popup
 * and game forms under fixed scene paths and hides them. It then destroys the forms that the
 * current game mode or the player's purchases make unreachable. HandleNotification shows a form
 * and pushes its transform onto the shared static PopupUIList, whose last entry isCurrentTransform
 * treats as the form in front. Billing results go to PaymentSuccess or PaymentFailed, which grant
 * rewards through PlayerData and notify whichever form is on top. The static helpers reach the
 * registered object through Instance, so OnRegister must run before they are called.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using NorvaDex.Patterns;
using NorvaDex.Interfaces;
using Prime31.GoKitLite;

/// <summary>
/// One registration is expected at a time: OnRegister overwrites Instance and clears the static
/// popup stack, so a second registration takes over both.
/// </summary>
public class GameUIMediator : Mediator
{
		/// <summary>
		/// Set only in OnRegister. ShowCar, HideCar, ShowRole, HideRole, ShowWhiteMask and
		/// isCurrentTransform read it directly, so they need a registered mediator. getNewGuyGift,
		/// getTFProps and getArenaRevive test it for null first.
		/// </summary>
		public static GameUIMediator Instance = null;
    /// <summary>
    /// Stack of open popups, with the last element as the topmost form. HandleNotification appends
    /// after each Show and ClosePopupUI removes entries. The field is static, so it outlives a
    /// mediator and must be cleared on registration. Showing the same form twice adds two entries,
    /// and List.Remove in ClosePopupUI drops only the first one.
    /// </summary>
    private static List<Transform> PopupUIList = new List<Transform>();
		/// <summary>
		/// Parent of every popup form; LoadScene deactivates it while the next scene loads.
		/// </summary>
		private Transform PopUpUIRoot;
		/// <summary>
		/// Parent of the in-game HUD form and WhiteMask; LoadScene deactivates it as well.
		/// </summary>
		private Transform GameUIRoot;
		private UIPauseForm pauseForm;
		private UIVictoryForm victoryForm;
		private UIReviveForm reviveForm;
		private UIFailedForm failedForm;
		private UIEndlessCompleteForm endlessCompleteForm;
		private UIEndlessPauseForm endlessPauseForm;
		/// <summary>
		/// One sprite serves two uses: ShowWhiteMask fades its alpha, and ShowBlackMask recolours
		/// it to a near-black opaque cover.
		/// </summary>
		private UISprite WhiteMask;
		private UIUpgradeCarForm upgradeCarForm;
		private UIRolesGiftForm rolesGiftForm;
		private UIAstronautAndUFOForm astronautAndUFOForm;
		private UIBuyCoinsForm buyCoinsForm;
		private UIVipForm vipForm;
		private UIRecommendForm recommendForm;
		private UIStarRewardForm starRewardForm;
		private UIGiftForm giftForm;
		private UILoadingForm loadingForm;
		private UIRankForm rankForm;
		private UIBuyTFPropsForm buyTFPropsForm;
		private UIArenaReviveForm arenaReviveForm;
		private UIArenaSucceedForm arenaSucceedForm;
		private UIArenaFailedForm arenaFailedForm;
		private UIArenaPauseForm arenaPauseForm;		
		private UIGameForm gameForm;
		private UITurnCardForm turnCardForm;
		private UIRatingForm ratingForm;

		/// <summary>
		/// Car preview models under the revive form's Platform/Cars, indexed by car id 0 to 8.
		/// InitModle fills the array.
		/// </summary>
		private Transform[] CarsModleList;
		/// <summary>
		/// Role preview models under Platform/Roles, indexed by role id 0 to 4.
		/// </summary>
		private Transform[] RolesModleList;

		/// <summary>
		/// Lookups, hiding, destruction and model setup run in this order. Destroy calls use form
		/// references that the lookups must already have filled, and InitModle needs reviveForm.
		/// </summary>
		public override void OnRegister ()
		{
				Instance = this;

				// Applies the saved sound and music switches before any form can play audio.
				AudioPlayer.instance.updateSoundState(PlayerData.IsSoundOn);
				AudioPlayer.instance.updateMusicState(PlayerData.IsMusicOn);
        // Empties the stack left by the previous scene's mediator, because the list is static and
        // survives scene loads.
        PopupUIList.Clear();

				// The loading form sits under a separate LoadingRoot that LoadScene leaves active.
				// It is hidden now and shown again only by LoadScene.
				loadingForm = GameObject.Find ("/LoadingRoot/LoadingCam/UILoadingForm").GetComponent<UILoadingForm> ();           
				loadingForm.Hide ();

				/// PopUpUI
				// the root all of the popupui gameobject
				PopUpUIRoot = GameObject.Find ("/PopupUI/Anchor").transform;
				// Transform.Find returns null for a missing child, so each lookup below throws on
				// GetComponent if the scene lacks that name.
				PopUpUIRoot.Find("TipsManager").gameObject.SetActive(true);
				pauseForm = PopUpUIRoot.Find ("UIPauseForm").GetComponent<UIPauseForm> ();
				victoryForm = PopUpUIRoot.Find ("UIVictoryForm").GetComponent<UIVictoryForm> ();
				reviveForm = PopUpUIRoot.Find ("UIReviveForm").GetComponent<UIReviveForm> ();
				failedForm = PopUpUIRoot.Find ("UIFailedForm").GetComponent<UIFailedForm> ();
        endlessCompleteForm = PopUpUIRoot.Find("UIEndlessCompleteForm").GetComponent<UIEndlessCompleteForm>();
				endlessPauseForm = PopUpUIRoot.Find ("UIEndlessPauseForm").GetComponent<UIEndlessPauseForm> ();
				upgradeCarForm = PopUpUIRoot.Find ("UIUpgradeCarForm").GetComponent<UIUpgradeCarForm> ();
				rolesGiftForm = PopUpUIRoot.Find ("UIRolesGiftForm").GetComponent<UIRolesGiftForm> ();
				astronautAndUFOForm = PopUpUIRoot.Find ("UIAstronautAndUFOForm").GetComponent<UIAstronautAndUFOForm> ();
				buyCoinsForm = PopUpUIRoot.Find ("UIBuyCoinsForm").GetComponent<UIBuyCoinsForm> ();
				vipForm = PopUpUIRoot.Find ("UIVipForm").GetComponent<UIVipForm> ();
				recommendForm = PopUpUIRoot.Find ("UIRecommendForm").GetComponent<UIRecommendForm> ();
				starRewardForm = PopUpUIRoot.Find("UIStarRewardForm").GetComponent<UIStarRewardForm>();
				giftForm = PopUpUIRoot.Find("UIGiftForm").GetComponent<UIGiftForm>();
				rankForm = PopUpUIRoot.Find ("UIRankForm").GetComponent<UIRankForm> ();
				buyTFPropsForm = PopUpUIRoot.Find ("UIBuyTFPropsForm").GetComponent<UIBuyTFPropsForm> ();
				arenaReviveForm = PopUpUIRoot.Find ("UIArenaReviveForm").GetComponent<UIArenaReviveForm> ();
				arenaSucceedForm = PopUpUIRoot.Find ("UIArenaSucceedForm").GetComponent<UIArenaSucceedForm> ();
				arenaFailedForm = PopUpUIRoot.Find ("UIArenaFailedForm").GetComponent<UIArenaFailedForm> ();
				arenaPauseForm = PopUpUIRoot.Find ("UIArenaPauseForm").GetComponent<UIArenaPauseForm> ();
				turnCardForm = PopUpUIRoot.Find ("UITurnCardForm").GetComponent<UITurnCardForm> ();
						// The rating form is hidden right after lookup, and the mode switch below
						// never destroys it, so it exists in every mode.
						ratingForm = PopUpUIRoot.Find("UIRatingForm").GetComponent<UIRatingForm> ();
						ratingForm.Hide();
				/// GameUI
				// the root all of the gameui gameobject
				GameUIRoot = GameObject.Find ("/GameUI/Anchor").transform;
				// isCurrentTransform uses this form's enabled flag when no popup is on the stack.
				gameForm = GameUIRoot.Find("UIGameForm").GetComponent<UIGameForm>();
				WhiteMask = GameUIRoot.Find ("WhiteMask").GetComponent<UISprite> ();

				pauseForm.Hide ();
				victoryForm.Hide ();
				reviveForm.Hide ();
				// The VIP flag is copied once at registration. A VIP purchase during play does not
				// update this field here.
				reviveForm.IsVipRevive = PlayerData.IsVip;
				failedForm.Hide ();
				endlessPauseForm.Hide ();
				endlessCompleteForm.Hide ();
				upgradeCarForm.Hide ();
				rolesGiftForm.Hide ();
				astronautAndUFOForm.Hide ();
				buyCoinsForm.Hide ();
				vipForm.Hide ();
				recommendForm.Hide ();
				starRewardForm.Hide();
				giftForm.Hide();
				rankForm.Hide ();
				buyTFPropsForm.Hide ();
				arenaReviveForm.Hide ();
				arenaSucceedForm.Hide ();
				arenaFailedForm.Hide ();
				arenaPauseForm.Hide ();
				turnCardForm.Hide ();

				//养虎为患亦或亡羊补牢，销毁不需要的gameObject
				switch (Game.gameMode) {
				// Random and level runs share one form set. They drop the rank, endless, arena and
				// star reward forms and keep pause, victory, failed and turn-card.
				case Game.GameMode.Rand:
				case Game.GameMode.Level:
						UnityEngine.Object.Destroy (rankForm.gameObject);
						UnityEngine.Object.Destroy (endlessCompleteForm.gameObject);
						UnityEngine.Object.Destroy (endlessPauseForm.gameObject);
						UnityEngine.Object.Destroy (arenaPauseForm.gameObject);
						UnityEngine.Object.Destroy (arenaReviveForm.gameObject);
						UnityEngine.Object.Destroy (arenaSucceedForm.gameObject);
						UnityEngine.Object.Destroy (arenaFailedForm.gameObject);
						UnityEngine.Object.Destroy(starRewardForm.gameObject);
						break;
				// Endless keeps its own pause and complete forms plus rank and star reward, and
				// drops the level and arena result forms.
				case Game.GameMode.Endless:
						UnityEngine.Object.Destroy (victoryForm.gameObject);
						UnityEngine.Object.Destroy (failedForm.gameObject);
						UnityEngine.Object.Destroy (pauseForm.gameObject);
						UnityEngine.Object.Destroy (turnCardForm.gameObject);
						UnityEngine.Object.Destroy (arenaReviveForm.gameObject);
						UnityEngine.Object.Destroy (arenaSucceedForm.gameObject);
						UnityEngine.Object.Destroy (arenaFailedForm.gameObject);
						UnityEngine.Object.Destroy (arenaPauseForm.gameObject);
						break;
				// Arena keeps only the four arena forms among the mode-specific ones.
				case Game.GameMode.Arena:
						UnityEngine.Object.Destroy (victoryForm.gameObject);
						UnityEngine.Object.Destroy (failedForm.gameObject);
						UnityEngine.Object.Destroy (pauseForm.gameObject);
						UnityEngine.Object.Destroy (turnCardForm.gameObject);
						UnityEngine.Object.Destroy (rankForm.gameObject);
						UnityEngine.Object.Destroy (endlessCompleteForm.gameObject);
						UnityEngine.Object.Destroy (endlessPauseForm.gameObject);
						UnityEngine.Object.Destroy(starRewardForm.gameObject);
				break;
				}

				// A VIP has no use for the VIP offer, so it is removed for the whole scene.
				if (PlayerData.IsVip) {
						UnityEngine.Object.Destroy (vipForm.gameObject);
				}
				if (PlayerData.IsBuyNewGuyGift) {
						UnityEngine.Object.Destroy(giftForm.gameObject);
				}
				// The astronaut offer goes only when both car 7 and role 4 are unlocked. These are
				// the two items BILLING_ROLE_CAR_FOUR grants. If either is still locked, the form
				// stays.
				if (!PlayerData.IsCarLocked (7) && !PlayerData.IsRoleLocked (4)) {
						UnityEngine.Object.Destroy (astronautAndUFOForm.gameObject);
				}

				InitModle ();
		}

		/// <summary>
		/// Caches the preview models by the names Man0 to Man4 and PlayerCar0 to PlayerCar8, and
		/// hides each one along with their container. ShowCar and ShowRole call it again if an
		/// array is still null.
		/// </summary>
		private void InitModle ()
		{
				reviveForm.CarsAndRoles.gameObject.SetActive (false);
				Transform RolesRoot = reviveForm.CarsAndRoles.Find ("Platform/Roles");
				// The length 5 fixes valid role ids at 0 to 4. ShowRole with another id leaves
				// every role hidden, and HideRole with one throws IndexOutOfRangeException.
				RolesModleList = new Transform[5];
				for (int i = 0; i < RolesModleList.Length; i++) {
						RolesModleList [i] = RolesRoot.Find ("Man" + i);
						RolesModleList [i].gameObject.SetActive (false);
				}

				Transform CarsRoot = reviveForm.CarsAndRoles.Find ("Platform/Cars");
				// The length 9 fixes valid car ids at 0 to 8. The same out-of-range behaviour as
				// for roles applies in ShowCar and HideCar.
				CarsModleList = new Transform[9];
				for (int i = 0; i < CarsModleList.Length; i++) {
						CarsModleList [i] = CarsRoot.Find ("PlayerCar" + i);
						CarsModleList [i].gameObject.SetActive (false);
				}
		}

		/// <summary>
		/// HandleNotification has cases that are not in this list, such as BILLING_SUCCESSED_MAINUI
		/// and UPDATE_SOUND_STATE, but those cases do nothing. ROLE_WARNING and START_FROM_BEGINING
		/// are listed but match no case, so they pass through the switch untouched.
		/// </summary>
		public override IList<int> ListNotificationInterests ()
		{
				List<int> list = new List<int> ();
				list.Add (NorvaDex.Constant.NotificationName.GAME_REVIVE);
				list.Add (NorvaDex.Constant.NotificationName.GAME_PAUSE);
				list.Add (NorvaDex.Constant.NotificationName.GAME_FINISH);
				list.Add (NorvaDex.Constant.NotificationName.GAME_OVER);
				list.Add (NorvaDex.Constant.NotificationName.RELOAD_SCENE);
				list.Add (NorvaDex.Constant.NotificationName.LOAD_MAIN_UI_SCENE);
				list.Add (NorvaDex.Constant.NotificationName.LOAD_GAME_UI_SCENE);
				list.Add (NorvaDex.Constant.NotificationName.LOAD_EN_GAME_UI_SCENE);
				list.Add (NorvaDex.Constant.NotificationName.ROLE_WARNING);
				list.Add (NorvaDex.Constant.NotificationName.SHOW_UPGRADE_PANEL);
				list.Add (NorvaDex.Constant.NotificationName.POPUP_EN_COMPLETE);
				list.Add (NorvaDex.Constant.NotificationName.UPLOAD_ENDLESS_SCORE);
				list.Add (NorvaDex.Constant.NotificationName.POPUP_RECOMMEND);
				list.Add (NorvaDex.Constant.NotificationName.POPUP_STARREWARD);
				list.Add (NorvaDex.Constant.NotificationName.POPUP_GIFT);
				list.Add (NorvaDex.Constant.NotificationName.UPDATE_PAID_STATE);
				list.Add (NorvaDex.Constant.NotificationName.BILLING_SUCCESSED);
				list.Add (NorvaDex.Constant.NotificationName.BILLING_FAILED);
				list.Add (NorvaDex.Constant.NotificationName.START_FROM_BEGINING);
				list.Add (NorvaDex.Constant.NotificationName.UPDATE_START_FROM_BEGINING);
				list.Add (NorvaDex.Constant.NotificationName.POPUP_BUY_MISSLE);
				list.Add (NorvaDex.Constant.NotificationName.POPUP_BUY_SHIELD);
				list.Add (NorvaDex.Constant.NotificationName.ARENA_GAME_FINISHED);
				list.Add (NorvaDex.Constant.NotificationName.ARENA_GAME_FAILED);
				list.Add (NorvaDex.Constant.NotificationName.ARENA_GAME_REVIVE);
				list.Add (NorvaDex.Constant.NotificationName.AREMA_PAUSE);
				list.Add (NorvaDex.Constant.NotificationName.POPUP_BUY_COINS);
				list.Add (NorvaDex.Constant.NotificationName.POPUP_VIP);
				list.Add (NorvaDex.Constant.NotificationName.POPUP_UPGRADECAR);
				list.Add (NorvaDex.Constant.NotificationName.POPUP_TURNCARD);
				list.Add (NorvaDex.Constant.NotificationName.POPUP_RATING_FORM);
				return list;
    }

    /// <summary>
    /// Most cases follow one pattern: Show the form, then push its transform, so isCurrentTransform
    /// and ClosePopupUI treat it as the front popup.
    /// </summary>
    public override void HandleNotification(INotification notification)
    {
        switch (notification.Name)
        {
            case NorvaDex.Constant.NotificationName.BILLING_SUCCESSED:
                // The billing id travels in Body as a boxed int; a body of any other type makes
                // the cast throw InvalidCastException.
                PaymentSuccess((int)notification.Body);
                break;
            case NorvaDex.Constant.NotificationName.BILLING_FAILED:
                PaymentFailed((int)notification.Body);
                break;
            case NorvaDex.Constant.NotificationName.BILLING_SUCCESSED_MAINUI:
            case NorvaDex.Constant.NotificationName.BILLING_FAILED_MAINUI:
            case NorvaDex.Constant.NotificationName.UPDATE_PAID_STATE:
            case NorvaDex.Constant.NotificationName.UPDATE_SOUND_STATE:
            case NorvaDex.Constant.NotificationName.UPDATE_MUSIC_STATE:
            case NorvaDex.Constant.NotificationName.UPDATE_START_FROM_BEGINING:
                break;
            case NorvaDex.Constant.NotificationName.POPUP_RATING_FORM:
                ratingForm.Show ();
                PopupUIList.Add (ratingForm.trans);
                break;
            case NorvaDex.Constant.NotificationName.LOAD_EN_GAME_UI_SCENE:
                // This case passes its own notification constant as the loading form id. The two
                // cases below both pass the same literal id.
                LoadScene(GameConfig.SCENE_MAIN_UI, NorvaDex.Constant.NotificationName.LOAD_EN_GAME_UI_SCENE);
                break;
            case NorvaDex.Constant.NotificationName.LOAD_GAME_UI_SCENE:
                LoadScene(GameConfig.SCENE_MAIN_UI, 122);
                break;
            case NorvaDex.Constant.NotificationName.LOAD_MAIN_UI_SCENE:
                LoadScene(GameConfig.SCENE_MAIN_UI, 122);
                break;
            case NorvaDex.Constant.NotificationName.RELOAD_SCENE:
                // Reloads the game scene itself, passing the notification constant as the loading
                // form id.
                LoadScene(GameConfig.SCENE_GAME, NorvaDex.Constant.NotificationName.RELOAD_SCENE);
                break;
            case NorvaDex.Constant.NotificationName.POPUP_VIP:
                // POPUP_VIP and SHOW_UPGRADE_PANEL close their form rather than open it.
                // ClosePopupUI drops it from the stack and re-shows the form underneath.
                ClosePopupUI(vipForm.trans);
                break;
            case NorvaDex.Constant.NotificationName.SHOW_UPGRADE_PANEL:
                ClosePopupUI(upgradeCarForm.trans);
                break;
            case NorvaDex.Constant.NotificationName.AREMA_PAUSE:
                arenaPauseForm.Show();
                PopupUIList.Add(arenaPauseForm.trans);
                break;
            case NorvaDex.Constant.NotificationName.POPUP_BUY_COINS:
                buyCoinsForm.Show();
                PopupUIList.Add(buyCoinsForm.trans);
                break;
            case NorvaDex.Constant.NotificationName.POPUP_BUY_MISSLE:
                // One form sells both props. PropsType must be set before Show so the form opens
                // in the right mode. The enum member Sheild is used as it stands.
                buyTFPropsForm.PropsType = UIBuyTFPropsForm.TFPropsType.Missile;
                buyTFPropsForm.Show();
                PopupUIList.Add(buyTFPropsForm.trans);
                break;
            case NorvaDex.Constant.NotificationName.POPUP_BUY_SHIELD:
                buyTFPropsForm.PropsType = UIBuyTFPropsForm.TFPropsType.Sheild;
                buyTFPropsForm.Show();
                PopupUIList.Add(buyTFPropsForm.trans);
                break;
            case NorvaDex.Constant.NotificationName.ARENA_GAME_FAILED:
                arenaFailedForm.Show();
                PopupUIList.Add(arenaFailedForm.trans);
                break;
            case NorvaDex.Constant.NotificationName.ARENA_GAME_REVIVE:
                arenaReviveForm.Show();
                PopupUIList.Add(arenaReviveForm.trans);
                break;
            case NorvaDex.Constant.NotificationName.ARENA_GAME_FINISHED:
                arenaSucceedForm.Show();
                PopupUIList.Add(arenaSucceedForm.trans);
                break;
            case NorvaDex.Constant.NotificationName.GAME_PAUSE:
                // Each pause or result path resets the player car's flash material before the form
                // appears.
                PlayerCar.instance.resetFlashMaterial();
                // The form picked for each mode matches the set OnRegister kept for that mode, so
                // no destroyed form is shown.
                switch (Game.gameMode)
                {
                    case Game.GameMode.Rand:
                    case Game.GameMode.Level:
                        pauseForm.Show();
                        PopupUIList.Add(pauseForm.trans);
                        break;
                    case Game.GameMode.Endless:
                        endlessPauseForm.Show();
                        PopupUIList.Add(endlessPauseForm.trans);
                        break;
                    case Game.GameMode.Arena:
                        arenaPauseForm.Show();
                        PopupUIList.Add(arenaPauseForm.trans);
                        break;
                }
                break;
            case NorvaDex.Constant.NotificationName.GAME_FINISH:
                PlayerCar.instance.resetFlashMaterial();
                // A repeated GAME_FINISH while the victory form is already up returns early.
                // Without this check, mission 0 would be credited twice and the form pushed twice.
                if (victoryForm.gameObject.activeInHierarchy) 
                    return;
            
                // Daily mission 0 advances by one from its stored progress each time a run is
                // finished.
                DailyMissionManager.Instance.UpdateMission(0, PlayerData.DailyMissionProgressArr[0] + 1);
                victoryForm.Show();
                PopupUIList.Add(victoryForm.trans);
                break;
            case NorvaDex.Constant.NotificationName.GAME_REVIVE:
                PlayerCar.instance.resetFlashMaterial();
                reviveForm.Show();
                PopupUIList.Add(reviveForm.trans);
                break;
            case NorvaDex.Constant.NotificationName.GAME_OVER:
                PlayerCar.instance.resetFlashMaterial();
                failedForm.Show();
                PopupUIList.Add(failedForm.trans);
                break;
            case NorvaDex.Constant.NotificationName.POPUP_EN_COMPLETE:
                // Metres are the whole-run distance plus the position on the current spline,
                // truncated. For example, 1200.7 + 35.6 gives 1236.
                UpdateEndlessMissions((int)(Game.distance + PlayerCar.curSplineDis), UIGameForm.Instance.GameScore);
                endlessCompleteForm.Show();
                PopupUIList.Add(endlessCompleteForm.trans);
                break;
            case NorvaDex.Constant.NotificationName.POPUP_UPGRADECAR:
                upgradeCarForm.Show();
                // The upgrade form borrows the revive form's preview platform, so ShowCar switches
                // that container on with the chosen car.
                ShowCar(Player.ChoseCarId);
                PopupUIList.Add(upgradeCarForm.trans);
                break;
						case NorvaDex.Constant.NotificationName.POPUP_RECOMMEND:
                recommendForm.Show();
                PopupUIList.Add(recommendForm.trans);
							break;
						case NorvaDex.Constant.NotificationName.POPUP_STARREWARD:
							starRewardForm.Show();
							PopupUIList.Add(starRewardForm.trans);
							break;
						case NorvaDex.Constant.NotificationName.POPUP_GIFT:
							giftForm.Show();
							PopupUIList.Add(giftForm.trans);
							break;
            case NorvaDex.Constant.NotificationName.UPLOAD_ENDLESS_SCORE:
                // The response is logged and IsDelay is cleared whatever arrives. A null json
                // leaves the complete form as it is. Otherwise the complete form is hidden but
                // stays on the stack, so the rank form is pushed above it.
                Action<string> onLeaderboardData = (string json) =>
                {
                    Debug.LogError("RequestCloudLeaderBoardsData: " + json);
                    endlessCompleteForm.IsDelay = false;
                    if (json == null)
                        return;

                    endlessCompleteForm.Hide();
                    rankForm.setRankInfo(json);
                    rankForm.Show();
                    PopupUIList.Add(rankForm.trans);
                };
                // Asks for 20 entries of the endless board starting at rank 0. IsDelay is set true
                // after the request call and cleared by the callback above.
                IvyCloud.Instance.RequestCloudLeaderBoardsData("endless", 0, 20, onLeaderboardData);
                endlessCompleteForm.IsDelay = true;
                break;
            case NorvaDex.Constant.NotificationName.POPUP_TURNCARD:
                turnCardForm.Show();
                // The rating prompt appears only for an unrated player replaying a reached level,
                // and only at levels 4, 9, 19 and 39. For example, with ChoseLevelId 9,
                // CurrentLevel 12 and IsRate false, the rating form shows, the turn card hides,
                // and the stack gets the rating form then the turn card.
                if (!PlayerData.IsRate && Player.ChoseLevelId <= Player.CurrentLevel) {
                    if (Player.ChoseLevelId == 4 || Player.ChoseLevelId == 9 || Player.ChoseLevelId == 19 || Player.ChoseLevelId == 39) {
										ratingForm.Show ();
										PopupUIList.Add (ratingForm.trans);
                    turnCardForm.Hide ();
                    }
                }
                // The turn card is pushed in every case, so it ends up on top of the stack even
                // when the rating prompt has hidden it.
                PopupUIList.Add(turnCardForm.trans);
                break;
        }
    }

    /// <summary>
    /// The end of an endless run moves its three daily missions: the best metres of one run, the
    /// metres of all runs and the best score of one run (progress and score are kept plus 9527).
    /// </summary>
    private static void UpdateEndlessMissions(int metres, int score)
    {
        // The mission type enum values double as indexes into PlayerData.DailyMissionProgressArr.
        int onceDis = (int)DailyMissionManager.DailyMissionType.DMT_EndlessOnceDis;
        int totalDis = (int)DailyMissionManager.DailyMissionType.DMT_EndlessTotalDis;
        int onceScore = (int)DailyMissionManager.DailyMissionType.DMT_EndlessOnceScore;
        int[] progress = PlayerData.DailyMissionProgressArr;
        // The one-run distance and the score keep the larger of stored and new values, and the
        // total adds the new metres. For example, a stored total of 500 and a 1236 m run gives
        // 1736. Only the one-run distance adds PlayerData.SALT here.
        DailyMissionManager.Instance.UpdateMission(onceDis, Mathf.Max(progress[onceDis], PlayerData.SALT + metres));
        DailyMissionManager.Instance.UpdateMission(totalDis, progress[totalDis] + metres);
        DailyMissionManager.Instance.UpdateMission(onceScore, Mathf.Max(progress[onceScore], score));
    }

    /// <summary>
    /// Turns on the shared preview container and activates only the model whose index equals carId.
    /// The rest are switched off, so at most one car is visible.
    /// </summary>
    public static void ShowCar(int carId)
    {
        Instance.reviveForm.CarsAndRoles.gameObject.SetActive(true);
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
    /// Hides the container and the single given model. Other models keep whatever state ShowCar
    /// left them in.
    /// </summary>
    public static void HideCar(int carId)
    {
        Instance.reviveForm.CarsAndRoles.gameObject.SetActive(false);
        if (Instance.CarsModleList != null)
            Instance.CarsModleList[carId].gameObject.SetActive(false);
    }

    /// <summary>
    /// Role counterpart of ShowCar, over the five role models.
    /// </summary>
    public static void ShowRole(int roleId)
    {
        Instance.reviveForm.CarsAndRoles.gameObject.SetActive(true);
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
    /// Role counterpart of HideCar. A roleId outside 0 to 4 throws once the array exists.
    /// </summary>
    public static void HideRole(int roleId)
    {
        Instance.reviveForm.CarsAndRoles.gameObject.SetActive(false);
        if (Instance.RolesModleList != null)
            Instance.RolesModleList[roleId].gameObject.SetActive(false);
    }

    /// <summary>
    /// The fade runs in two stages: fade in to alpha 1 over showtime after showdelay, run onCovered
    /// at full cover, then fade out over hidetime after hidedelay and run onUncovered once the mask is
    /// off. Either action may be null.
    /// </summary>
    public static void ShowWhiteMask(float showtime, float showdelay, Action onCovered, float hidetime, float hidedelay, Action onUncovered)
    {
        // The alpha is reset to 0 so every fade starts from transparent. The sprite's color is
        // left as it is, including any change made by ShowBlackMask.
        Instance.WhiteMask.gameObject.SetActive(true);
        Instance.WhiteMask.alpha = 0;
        GoKitLite.instance.propertyTween(new FloatTweenPropertyLite(Instance.WhiteMask, "alpha", 1), showtime, showdelay, delegate(float elapsed, float duration)
        {
            // Linear easing, so alpha rises evenly over showtime.
            return GoKitLiteEasing.Linear.EaseNone(elapsed, duration);
        }).setCompletionHandler(delegate(Transform obj)
        {
            // Pins alpha at exactly 1 before onCovered runs. The fade-out tween is created only
            // here, so it always starts after onCovered returns.
            Instance.WhiteMask.alpha = 1;
            if (onCovered != null)
            {
                onCovered();
            }
            GoKitLite.instance.propertyTween(new FloatTweenPropertyLite(Instance.WhiteMask, "alpha", 0), hidetime, hidedelay, delegate(float elapsed, float duration)
            {
                return GoKitLiteEasing.Linear.EaseNone(elapsed, duration);
            }).setCompletionHandler(delegate(Transform childobj)
            {
                // The mask object is deactivated before onUncovered runs, so the callback sees it
                // already off.
                Instance.WhiteMask.gameObject.SetActive(false);
                if (onUncovered != null)
                {
                    onUncovered();
                }
            });
        });
    }

    /// <summary>
    /// The order matters. The screen is covered and data saved first. Then the mediator is removed
    /// from the facade so no later notification reaches it mid-load. Finally the static scene name
    /// and form id are set before StartLoad.
    /// </summary>
    private void LoadScene(string scenename, int loadformid = 7)
    {
        ShowBlackMask();
				PlayerData.SaveData();
        Facade.Instance.RemoveMediator(MediatorName);
        UILoadingForm.LoadSceneName = scenename;
        UILoadingForm.LoadFormId = loadformid;
        // Both UI roots are turned off so only the loading form stays visible during the load.
        PopUpUIRoot.gameObject.SetActive(false);
        GameUIRoot.gameObject.SetActive(false);
        loadingForm.Show();
        loadingForm.StartLoad();
        TipsManager.StopShowTips();
        PlayerCar.instance.resetFlashMaterial ();
    }

    /// <summary>
    /// Reuses WhiteMask as an instant opaque cover, using an almost black color with no tween.
    /// Nothing in this code fades it away again.
    /// </summary>
    private void ShowBlackMask()
    {
        Instance.WhiteMask.gameObject.SetActive(true);
        Instance.WhiteMask.color = new Color(0.01f, 0, 0, 1);
    }


    /// <summary>
    /// Grants the purchase named by the billing id, then notifies the form on top of the stack.
    /// Every id, matched or not, then goes to MainUIMediator.CheckBilling and is saved.
    /// </summary>
    private void PaymentSuccess(int billing)
    {
        switch (billing)
        {
            case NorvaDex.Constant.Billing.BILLING_COINS_TEN:
                // For example, 3500 coins before this purchase become 23500. The tip shows the
                // added amount, not the total.
                PlayerData.UpdateCoins(PlayerData.Coins + 20000);
                TipsManager.AddTip(TipsManager.TipType.TipCoins, 20000);
                // The two smaller coin packs notify the buy-coins form whenever it is active. The
                // larger pack further down requires it to be on top of the stack.
                if (buyCoinsForm.gameObject.activeInHierarchy)
                {
                    buyCoinsForm.BuyCoinsSuccess();
                }
                break;
            case NorvaDex.Constant.Billing.BILLING_COINS_TWENTY:
                PlayerData.UpdateCoins(PlayerData.Coins + 80000);
                TipsManager.AddTip(TipsManager.TipType.TipCoins, 80000);
                if (buyCoinsForm.gameObject.activeInHierarchy)
                {
                    buyCoinsForm.BuyCoinsSuccess();
                }
                break;
            case NorvaDex.Constant.Billing.BILLING_ARENA_REVIVE:
                getArenaRevive();
                break;
            case NorvaDex.Constant.Billing.BILLING_TFPROPS_SIXTY:
                getTFProps();
                break;
            case NorvaDex.Constant.Billing.BILLING_TFPROPS_THIRTY:
                getTFProps();
                break;
            case NorvaDex.Constant.Billing.BILLING_COINS_ONE_HUNDRED:
                PlayerData.UpdateCoins(PlayerData.Coins + 220000);
                TipsManager.AddTip(TipsManager.TipType.TipCoins, 220000);
                // The buy-coins form is told of success only when it is the top popup, which also
                // means the star reward form is not.
                if (!isCurrentTransform(starRewardForm.trans)
                    && isCurrentTransform(buyCoinsForm.trans)){
                    buyCoinsForm.BuyCoinsSuccess();
                }
                break;
            case NorvaDex.Constant.Billing.BILLING_NEWGUYGIFT:
                getNewGuyGift();
                break;
            case NorvaDex.Constant.Billing.BILLING_ROLES_GIFT:
                int counter = 0;
                // Unlocks roles 1 to 3, skipping any already owned, with one tip per role actually
                // unlocked.
                for(int i = 1; i < 4; i++)
                {
                    if(PlayerData.IsRoleLocked(i))
                    {
                        PlayerData.UnlockRole(i);
                        TipsManager.AddTip(TipsManager.TipType.TipRoles, i);
                        counter ++;
                    }
                }
                // Only the top form is notified, with the revive form checked before the roles
                // gift form.
                if (isCurrentTransform(reviveForm.trans))
                {
                    reviveForm.DoBillingSuccess();
                }
                else if (isCurrentTransform(rolesGiftForm.trans))
                {
                    rolesGiftForm.DoBillingSuccess();
                }
                break;

            case NorvaDex.Constant.Billing.BILLING_ROLE_CAR_FOUR:
                // Grants role 4 and car 7 together. These are the two items whose ownership makes
                // OnRegister drop the astronaut offer.
                PlayerData.UnlockRole(4);
                PlayerData.UnlockCar(7);
                TipsManager.AddTip(TipsManager.TipType.TipRoles, 4);
                TipsManager.AddTip(TipsManager.TipType.TipCars, 7);
                if (astronautAndUFOForm.gameObject.activeInHierarchy)
                {
                    astronautAndUFOForm.DoBillingSuccess();
                }

                if (isCurrentTransform(reviveForm.trans))
                {
                    reviveForm.DoBillingSuccess();
                }
                else if (isCurrentTransform(astronautAndUFOForm.trans))
                {
                    astronautAndUFOForm.DoBillingSuccess();
                }
                else if (isCurrentTransform(recommendForm.trans))
                {
                    recommendForm.DoBillingSuccess();
                }
                break;
            case NorvaDex.Constant.Billing.BILLING_VIP:
                // The VIP purchase grants VIP status, car 4, 100000 coins, and 5 each of radars
                // and start sprints, with one tip for each reward.
                PlayerData.UpdateIsVip(true);
                PlayerData.UnlockCar(4);
                PlayerData.UpdateCoins(PlayerData.Coins + 100000);
                PlayerData.UpdateEndlessRadars(PlayerData.EndlessRadars + 5);
                PlayerData.UpdateEndlessStartSprints(PlayerData.EndlessStartSprints + 5);
                TipsManager.AddTip(TipsManager.TipType.TipCars, 4);
                TipsManager.AddTip(TipsManager.TipType.TipCoins, 100000);
                TipsManager.AddTip(TipsManager.TipType.TipEndlessRadar, 5);
                TipsManager.AddTip(TipsManager.TipType.TipEndlessStartSprint, 5);
				PlayerData.UpdateChallengeTimesVIP(9530);
                if (isCurrentTransform(reviveForm.trans))
                {
                    reviveForm.DoBillingSuccess();
                }
                else if (isCurrentTransform(vipForm.trans))
                {
                    vipForm.DoBillingSuccess();
                }
                else if (isCurrentTransform(recommendForm.trans))
                {
                    recommendForm.DoBillingSuccess();
                }
                break;
            // The car billing ids map to car ids 1, 2, 3, 5, 6 and 8. Cars 4 and 7 come only from
            // the VIP and role-and-car purchases above.
            case NorvaDex.Constant.Billing.BILLING_TWO:
                UnlockCar(1);
                break;
            case NorvaDex.Constant.Billing.BILLING_THREE:
                UnlockCar(2);
                break;
            case NorvaDex.Constant.Billing.BILLING_FOUR:
                UnlockCar(3);
                break;
            case NorvaDex.Constant.Billing.BILLING_FIVE:
                UnlockCar(5);
                break;
            case NorvaDex.Constant.Billing.BILLING_SIX:
                UnlockCar(6);
                break;
		    case NorvaDex.Constant.Billing.BILLING_NINE:
				UnlockCar(8);
                break;
            // The role billing ids map to role ids 1, 2, 3 and 5.
            case NorvaDex.Constant.Billing.BILLING_COMMON_SEVEN:
                UnlockRole(1);
                break;
            case NorvaDex.Constant.Billing.BILLING_COMMON_EIGHT:
                UnlockRole(2);
                break;
            case NorvaDex.Constant.Billing.BILLING_COMMON_NINE:
                UnlockRole(3);
                break;
            case NorvaDex.Constant.Billing.BILLING_ROLE_FIVE:
                UnlockRole(5);
                break;
            case NorvaDex.Constant.Billing.BILLING_UPGRADE_MAX:
                upgradeCarForm.UpgradeMax();
                break;
        }
				// Runs for every billing id, including those the switch does not match.
				MainUIMediator.CheckBilling (billing);
				PlayerData.SaveData ();
    }

    /// <summary>
    /// The bought car also becomes the chosen car, so the unlock and the tip both use
    /// Player.ChoseCarId. Then the revive or recommend form is notified if it is on top.
    /// </summary>
    private void UnlockCar(int carid)
    {
        Player.ChoseCarId = carid;
        PlayerData.UnlockCar(Player.ChoseCarId);
        TipsManager.AddTip(TipsManager.TipType.TipCars, Player.ChoseCarId);
        if (isCurrentTransform(reviveForm.trans))
        {
            reviveForm.DoBillingSuccess();
        }
        else if (isCurrentTransform(recommendForm.trans))
        {
            recommendForm.DoBillingSuccess();
        }
    }

    /// <summary>
    /// Role counterpart of UnlockCar: it makes the bought role the chosen one before unlocking it.
    /// </summary>
    private void UnlockRole(int roleid)
    {
        Player.ChoseRoleId = roleid;
        PlayerData.UnlockRole(Player.ChoseRoleId);
        TipsManager.AddTip(TipsManager.TipType.TipRoles, Player.ChoseRoleId);
        if (isCurrentTransform(reviveForm.trans))
        {
            reviveForm.DoBillingSuccess();
        }
        else if (isCurrentTransform(recommendForm.trans))
        {
            recommendForm.DoBillingSuccess();
        }
    }

    /// <summary>
    /// Grants nothing; it only tells the relevant form that the purchase failed. Ids not listed,
    /// such as the smaller coin packs, props, arena revive and upgrade max, produce no UI response.
    /// </summary>
    private void PaymentFailed(int billing)
    {
        switch (billing)
        {
            // Both ids report failure to the gift form directly, without checking which popup is
            // on top.
            case NorvaDex.Constant.Billing.BILLING_COINS_ONE_HUNDRED:
            case NorvaDex.Constant.Billing.BILLING_NEWGUYGIFT:
                giftForm.DoBillingFailed();
                break;
            case NorvaDex.Constant.Billing.BILLING_ROLES_GIFT:
                if (isCurrentTransform(reviveForm.trans))
                {
                    reviveForm.DoBillingFailed();
                }
                else if (isCurrentTransform(rolesGiftForm.trans))
                {
                    rolesGiftForm.DoBillingFailed();
                }
                break;
            case NorvaDex.Constant.Billing.BILLING_ROLE_CAR_FOUR:
                if (isCurrentTransform(reviveForm.trans))
                {
                    reviveForm.DoBillingFailed();
                }
                else if (isCurrentTransform(astronautAndUFOForm.trans))
                {
                    astronautAndUFOForm.DoBillingFailed();
                }
                break;
            case NorvaDex.Constant.Billing.BILLING_VIP:
                if (isCurrentTransform(reviveForm.trans))
                {
                    reviveForm.DoBillingFailed();
                }
                else if (isCurrentTransform(vipForm.trans))
                {
                    vipForm.DoBillingFailed();
                }
                break;
            case NorvaDex.Constant.Billing.BILLING_TWO:
            case NorvaDex.Constant.Billing.BILLING_THREE:
            case NorvaDex.Constant.Billing.BILLING_FOUR:
            case NorvaDex.Constant.Billing.BILLING_FIVE:
            case NorvaDex.Constant.Billing.BILLING_SIX:
            case NorvaDex.Constant.Billing.BILLING_COMMON_SEVEN:
            case NorvaDex.Constant.Billing.BILLING_COMMON_EIGHT:
            case NorvaDex.Constant.Billing.BILLING_COMMON_NINE:
            				if (isCurrentTransform(reviveForm.trans))
                {
                    reviveForm.DoBillingFailed();
                }
                else if (isCurrentTransform(recommendForm.trans))
                {
                    recommendForm.DoBillingFailed();
                }
                break;
        }

    }

    /// <summary>
    /// A null transform returns false. With an empty stack, only the enabled HUD form counts as
    /// current, matched by name. Otherwise the last entry must equal trans. For example, with the
    /// stack [revive, buyCoins], buyCoins is current and revive is not.
    /// </summary>
    public static bool isCurrentTransform(Transform trans)
    {
        if (trans == null)
            return false;
        if (PopupUIList.Count == 0)
        		return Instance.gameForm.enabled && trans.name.Equals("UIGameForm");
        return PopupUIList[PopupUIList.Count - 1].Equals(trans);
		}

    /// <summary>
    /// Removes the first occurrence of trans without hiding it. It then re-shows the new top only
    /// if that form is one of the six named below. For example, closing upgradeCar over [victory,
    /// upgradeCar] calls victoryForm.Show. A trans not on the stack still triggers the re-show.
    /// </summary>
    public static void ClosePopupUI(Transform trans)
    {
        PopupUIList.Remove(trans);
        if (PopupUIList.Count > 0)
        {
            switch (PopupUIList[PopupUIList.Count - 1].name)
            {
                case "UIReviveForm":
                    Instance.reviveForm.Show();
                    break;
                case "UIFailedForm":
                    Instance.failedForm.Show();
                    break;

                case "UIVictoryForm":
                    Instance.victoryForm.Show();
                    break;

                case "UIUpgradeCarForm":
                    Instance.upgradeCarForm.Show();
                    break;
                case "UIEndlessCompleteForm":
                    Instance.endlessCompleteForm.Show();
                    break;
                case "UITurnCardForm" :
                    Instance.turnCardForm.Show();
                    break;
            }
        }
    }

    /// <summary>
    /// Runs at most once, because IsBuyNewGuyGift is set before the rewards. It needs a live gift
    /// form, and under Unity's null check a form destroyed by OnRegister counts as null.
    /// </summary>
    public static void getNewGuyGift()
    {
        if(!PlayerData.IsBuyNewGuyGift && Instance != null && Instance.giftForm != null)
        {
            PlayerData.UpdateIsBuyNewGuyGift(true);
            PlayerData.UpdateCoins(PlayerData.Coins + 10000);
            PlayerData.UpdateEndlessRadars(PlayerData.EndlessRadars + 3);
            PlayerData.UpdateEndlessStartSprints(PlayerData.EndlessStartSprints + 3);
            PlayerData.UpdateEndlessComboLastTimes(PlayerData.EndlessComboLastTimes + 3);
            PlayerData.UpdateEndlessScoreAddition(PlayerData.EndlessScoreAddition + 3);
            // The tips mirror the grants above: 10000 coins and 3 of each endless item.
            TipsManager.AddTip(TipsManager.TipType.TipCoins, 10000);
            TipsManager.AddTip(TipsManager.TipType.TipEndlessComboLastTime, 3);
            TipsManager.AddTip(TipsManager.TipType.TipEndlessRadar, 3);
            TipsManager.AddTip(TipsManager.TipType.TipEndlessStartSprint, 3);
            TipsManager.AddTip(TipsManager.TipType.TipEndlessScoreAddition, 3);
            if(Instance.giftForm.gameObject.activeInHierarchy)
            {
                Instance.giftForm.DoBillingSuccess();
            }
        }
    }
    /// <summary>
    /// Does nothing when no mediator is registered or the props form is missing or destroyed.
    /// </summary>
    public static void getTFProps()
    {
        if (Instance != null && Instance.buyTFPropsForm != null)
        {
            Instance.buyTFPropsForm.BuyTFPropsSuccess();
        }
    }
    /// <summary>
    /// Same guard as getTFProps, here for the arena revive form.
    /// </summary>
    public static void getArenaRevive()
    {
        if (Instance != null && Instance.arenaReviveForm != null)
        {
            Instance.arenaReviveForm.reviveSuccess();
        }
    }
}
