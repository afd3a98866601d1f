/*
 * Drives the car-and-role selection screen. On the first Show it binds its child widgets once;
 * after that, UpdateMode rebuilds the visible widgets, the camera tween and the unlock labels for
 * the static CurrentSelectMode, which keeps its value between openings. Clicks (OnClick), raycasts
 * into the 3D scene and swipes (Update, TouchAngleInput) change the mode or step Player.ChoseCarId
 * and Player.ChoseRoleId, and each step ends in UpdateMode. The inherited IsDelay flag blocks
 * input while a camera tween or a login is running; tween completion handlers, login handlers or a
 * timer clear it. Start either goes to the map or sets PrepareToMap and opens a purchase path,
 * which CheckCar and CheckRole resume later; leaving plays the hide animation, and
 * HideAnimationeEnd then sends the notification kept in FormId.
 */
using Prime31.GoKitLite;
using NorvaDex.Interfaces;
using NorvaDex.Patterns;
using UnityEngine;
using System;
using System.Collections.Generic;

public class UISelectCarForm : BasePopupUI
{
	/// <summary>
	/// Root of the selection camera. Its child transforms named Init, Common, ChoseCars and
	/// ChoseRoles are the poses the camera is placed at or tweened to.
	/// </summary>
	public Transform CARCamera;
	/// <summary>
	/// These scene roots and the camera are switched on in Show and off in Hide as a group.
	/// </summary>
	public Transform CarsAndRoles;
	public Transform House;
	/// <summary>
	/// Static, so the chosen mode survives closing and reopening the form; it starts at ModeRoles.
	/// None is the common scene, where the car, role or pet is picked by a raycast in Update.
	/// </summary>
	[HideInInspector]
	public static UISelectCarForm.SelectMode CurrentSelectMode = UISelectCarForm.SelectMode.ModeRoles;
	/// <summary>
	/// Assigned in Start; whichever instance ran Start last is the one held here.
	/// </summary>
	public static UISelectCarForm Instance = null;
	/// <summary>
	/// Durations of the camera tweens into the Common, ChoseCars and ChoseRoles poses in
	/// UpdateMode.
	/// </summary>
	public float CommonTime = 0.5f;
	public float ChoseCarsTime = 0.5f;
	public float ChoseRolesTime = 0.5f;
	[HideInInspector]
	public bool IsLoadFromGame = false;
	/// <summary>
	/// Static flag that Init copies onto the dot of the Activity button.
	/// </summary>
	public static bool HasActive = false;
	/// <summary>
	/// Set by DoBilling when Start is pressed while the car or role is locked. CheckCar and
	/// CheckRole act only while it is true; Init and GoToMap clear it.
	/// </summary>
	[HideInInspector]
	public bool PrepareToMap = false;
	/// <summary>
	/// Coin icon position in this form's local space: the sum of the TopBar, CoinBar and Coin local
	/// offsets, computed once in Show.
	/// </summary>
	[HideInInspector]
	public Vector3 CoinsPos;
	private Camera _CARCamera;
	/// <summary>
	/// Raycast result reused by the scene pick in Update.
	/// </summary>
	private RaycastHit hit = default(RaycastHit);
	private UITopBar TopBar;
	private UILabel UnlockCostLabel;
	private Transform Unlock;
	private Transform UpgradeCar;
	/// <summary>
	/// True from a press until a swipe fires or the button is released, so one press flips at most
	/// once.
	/// </summary>
	private bool ActiveInput = false;
	/// <summary>
	/// Start point of the current swipe; after a flip it moves to the pointer's current position.
	/// </summary>
	private Vector3 CurrentPos;
	private Transform CarsInfo;
	private UILabel CarName;
	private UISprite CarQuality;
	private UILabel CarSkill;
	private UISlider SprintTimeSlider;
	private UISlider SpeedSlider;
	private UISlider GasSlider;
	private UISlider AttackSlider;
	private Transform LeftArrow;
	private Transform RightArrow;
	private Transform Common;
	private Transform RolesInfo;
	private Transform ChoseRole;
	private UILabel RoleName;
	private UILabel RoleDescribe;
	private UILabel RoleAbility;
	/// <summary>
	/// Notification id sent by HideAnimationeEnd; both Back and GoToMap set it before playing the
	/// hide animation.
	/// </summary>
	private int FormId;
	private Transform ChoseCars;
	private Transform ChoseRoles;
	private Transform StartBtn;
	private Transform PetsInfo;
	private GameObject LotteryDot;
	private GameObject LotteryButt;
	private GameObject ActivityButt;
	private GameObject SignButt;
	private GameObject GiftButt;
	private Transform ActivenessButt;
	private GameObject ActivenessButtDot;
	private Transform DailyActivenessDot;
	/// <summary>
	/// Five life icons; UpdateCarsInfo shows only the first N of them, where N is the car's Life
	/// value.
	/// </summary>
	private Transform[] LifeList;
	/// <summary>
	/// Suffix of the next action clip, cycling 1, 2, 3 in StandAniOver.
	/// </summary>
	private int RoleAnimationIndex = 1;
	/// <summary>
	/// Random wait of 3 to 5 seconds, set in DoPoseOver, before StandAniOver switches from the
	/// stand clip to an action clip.
	/// </summary>
	private float RoleAnimationInterval;
	private float LastTimePlayRoleAnimation;
	private UILabel LockedInfo;
	private UILabel CoinsLabel;
	private UILabel ChristmasTreeLabel;

	/// <summary>
	/// Selects the panel UpdateMode builds: ModeCars and ModeRoles show the browse arrows and
	/// Start, while None shows the common scene and its side buttons.
	/// </summary>
	public enum SelectMode
	{
		ModeCars,
		ModeRoles,
		None
	}

	/// <summary>
	/// Registers the static Instance. IsLoadFromGame is reset here and nowhere else in this class.
	/// </summary>
	private void Start()
	{
		UISelectCarForm.Instance = this;
		this.IsLoadFromGame = false;
	}

	/// <summary>
	/// The failure and cancel handlers release the input lock and drop the result subscription, so
	/// the next login attempt starts with a single handler attached.
	/// </summary>
	private void FacebookLoginFailureEvent(string obj)
	{
		Debug.Log("FacebookLoginFailureEvent:" + obj);
		this.IsDelay = false;
		RiseSdkListener.OnSNSEvent -= new Action<bool, int, int>(this.FacebookLoginResult);
	}

	/// <summary>
	/// Reached through RiseSdkListener.OnSNSEvent after the Facebook_Login click subscribes it. It
	/// unsubscribes itself, so it runs once per attempt.
	/// </summary>
	private void FacebookLoginResult(bool success, int eventType, int extra)
	{
		Debug.Log(string.Concat(new object[]
		{
			"FacebookLoginResult: ",
			success,
			", eventType: ",
			eventType
		}));
		this.IsDelay = false;
		RiseSdkListener.OnSNSEvent -= new Action<bool, int, int>(this.FacebookLoginResult);
		// Only a successful login unlocks role 1.
		if (!success)
		{
			return;
		}
		PlayerData.UnlockRole(1);
		TipsManager.AddTip(TipsManager.TipType.TipRoles, 1);
		// After role 1 is unlocked, UpdateMode redraws the labels and CheckRole continues a
		// pending Start if PrepareToMap is set.
		this.UpdateMode();
		this.CheckRole();
	}

	private void FacebookLoginCancelEvent(string obj)
	{
		Debug.Log("FacebookLoginCancelEvent:" + obj);
		this.IsDelay = false;
		RiseSdkListener.OnSNSEvent -= new Action<bool, int, int>(this.FacebookLoginResult);
	}

	public override void Show()
	{
		base.Show();
		this.CarsAndRoles.gameObject.SetActive(true);
		this.CARCamera.gameObject.SetActive(true);
		this.House.gameObject.SetActive(true);
		// A null trans marks the form as not yet bound. The block finds each widget by its child
		// path once; a renamed child makes Find return null, and the GetComponent call that
		// follows then throws.
		if (this.trans == null)
		{
			this.trans = base.transform;
			this._CARCamera = this.CARCamera.GetComponent<Camera>();
			this.CARCamera.localPosition = this.CARCamera.Find("Init").localPosition;
			this.CARCamera.localEulerAngles = this.CARCamera.Find("Init").localEulerAngles;
			this.TopBar = this.trans.Find("TopBar").GetComponent<UITopBar>();
			// Three nested local offsets are added up to give the coin icon's position in this
			// form's space.
			this.CoinsPos = this.TopBar.transform.localPosition + this.TopBar.transform.Find("CoinBar").localPosition + this.TopBar.transform.Find("CoinBar/Coin").localPosition;
			this.Unlock = this.trans.Find("Unlock");
			this.UnlockCostLabel = this.Unlock.Find("Label").GetComponent<UILabel>();
			this.Common = this.trans.Find("Common");
			this.PetsInfo = this.Common.Find("PetsInfo");
			this.LeftArrow = this.trans.Find("LeftArrow");
			this.RightArrow = this.trans.Find("RightArrow");
			this.UpgradeCar = this.trans.Find("UpgradeCar");
			this.CarsInfo = this.trans.Find("CarsInfo");
			this.CarName = this.CarsInfo.Find("CarName").GetComponent<UILabel>();
			this.CarQuality = this.CarsInfo.Find("CarQuality").GetComponent<UISprite>();
			this.CarSkill = this.CarsInfo.Find("CarSkill").GetComponent<UILabel>();
			this.SprintTimeSlider = this.CarsInfo.Find("SprintTime/Slider").GetComponent<UISlider>();
			this.SpeedSlider = this.CarsInfo.Find("Speed/Slider").GetComponent<UISlider>();
			this.GasSlider = this.CarsInfo.Find("Gas/Slider").GetComponent<UISlider>();
			this.AttackSlider = this.CarsInfo.Find("Attack/Slider").GetComponent<UISlider>();
			this.RolesInfo = this.trans.Find("RolesInfo");
			this.ChoseRole = this.trans.Find("ChoseRole");
			this.RoleName = this.RolesInfo.Find("Name").GetComponent<UILabel>();
			this.RoleDescribe = this.RolesInfo.Find("Describe").GetComponent<UILabel>();
			this.RoleAbility = this.RolesInfo.Find("Ability").GetComponent<UILabel>();
			this.ChoseCars = this.trans.Find("ChoseCars");
			this.ChoseRoles = this.trans.Find("ChoseRoles");
			this.StartBtn = this.trans.Find("Start");
			this.LotteryButt = this.trans.Find("Lottery").gameObject;
			this.LotteryDot = this.trans.Find("Lottery/Dot").gameObject;
			this.ActivityButt = this.trans.Find("Activity").gameObject;
			this.SignButt = this.trans.Find("Sign").gameObject;
			this.GiftButt = this.trans.Find("Gift").gameObject;
			this.ActivenessButt = this.trans.Find("DailyActiveness");
			this.ActivenessButtDot = this.ActivityButt.transform.Find("Dot").gameObject;
			this.DailyActivenessDot = this.ActivenessButt.Find("Dot");
			// The children are named Life1 to Life5 under CarsInfo/Life, hence i + 1.
			this.LifeList = new Transform[5];
			for (int i = 0; i < 5; i++)
			{
				this.LifeList[i] = this.CarsInfo.Find("Life/Life" + (i + 1));
			}
			this.LockedInfo = this.Unlock.Find("OthersLock/LockedInfo").GetComponent<UILabel>();
			this.CoinsLabel = this.Unlock.Find("OthersLock/CoinsLabel").GetComponent<UILabel>();
			this.ChristmasTreeLabel = this.Unlock.Find("OthersLock/ChristmasTreeLabel").GetComponent<UILabel>();
			this.AddAnimatorControlerList(this.trans);
		}
		// This order is required: the widgets must be bound above before UpdateTopBar, Init and
		// UpdateMode use them.
		this.UpdateTopBar();
		this.Init();
		this.PlayShowAnimation();
		AudioPlayer.instance.playMusic("选择人物");
	}

	/// <summary>
	/// Collects the ids of locked cars and stores one at random in Player.ChoseCarId; if none are
	/// locked, the choice is left unchanged. For locked {2, 5, 8}, the integer Random.Range(0, 3)
	/// returns an index from 0 to 2.
	/// </summary>
	private void RecommendCar()
	{
		List<int> list = new List<int>();
		for (int i = 0; i < DTCarsData.Instance.CarsAmount; i++)
		{
			if (PlayerData.IsCarLocked(i))
			{
				list.Add(i);
			}
		}
		if (list.Count > 0)
		{
			Player.ChoseCarId = list[UnityEngine.Random.Range(0, list.Count)];
		}
	}

	/// <summary>
	/// Same as RecommendCar, but over role ids 0 to 4 and storing into Player.ChoseRoleId.
	/// </summary>
	private void RecommendRole()
	{
		List<int> list = new List<int>();
		for (int i = 0; i < 5; i++)
		{
			if (PlayerData.IsRoleLocked(i))
			{
				list.Add(i);
			}
		}
		if (list.Count > 0)
		{
			Player.ChoseRoleId = list[UnityEngine.Random.Range(0, list.Count)];
		}
	}

	/// <summary>
	/// Resets the camera to the Init pose and shows the selected car, role and pet models. It then
	/// refreshes the power timer and the free-lottery flag and rebuilds the panel through
	/// UpdateMode.
	/// </summary>
	private void Init()
	{
		this.PrepareToMap = false;
		this.CARCamera.localEulerAngles = this.CARCamera.Find("Init").localEulerAngles;
		this.CARCamera.localPosition = this.CARCamera.Find("Init").localPosition;
		MainUIMediator.ShowCar(Player.ChoseCarId);
		MainUIMediator.ShowRole(Player.ChoseRoleId);
		// While GuideManager.CheckGuide(41) is true, the pet model is not shown and PetsInfo is
		// hidden.
		if (!GuideManager.Instance.CheckGuide(41))
		{
			MainUIMediator.ShowPet(Player.ChosePetId);
			this.PetsInfo.gameObject.SetActive(true);
		}
		else
		{
			this.PetsInfo.gameObject.SetActive(false);
		}
		// The timer bar shows only when power is finite and below MAX_POWER. VIP players get the
		// fixed VIP interval; others get the remaining seconds of the current interval.
		this.SetTimeBarActive(!PlayerData.IsInfinitePower && PlayerData.Power < GameConfig.MAX_POWER);
		this.UpdateTimeBar((!PlayerData.IsVip) ? (GameConfig.POWER_INTERVAL_TIME - PlayerData.PowerRemaindertSecends) : GameConfig.POWER_INTERVAL_TIME_VIP);
		this.UpdateMode();
		this.UpdateCarsInfo();
		// DateTime ticks are 100 ns, so dividing by 10,000,000 gives seconds, and 21600 seconds is
		// 6 hours. The free lottery is flagged once that much time has passed since
		// LotteryFreeTime, with the SALT term included.
		if ((DateTime.Now.Ticks - PlayerData.LotteryFreeTime + PlayerData.SALT) / 10000000L >= 21600L)
		{
			UILotteryForm.IsFreeLottery = true;
		}
		else
		{
			UILotteryForm.IsFreeLottery = false;
		}
		this.UpdateDailyActivenessDot();
		this.ActivenessButtDot.SetActive(UISelectCarForm.HasActive);
		this.UpdateGiftCenterButtDot();
	}

	private void ShowCarsInfo(float delay = 0f)
	{
	}

	/// <summary>
	/// Returns to the None scene; UpdateMode then tweens the camera to the Common pose and restores
	/// the side buttons.
	/// </summary>
	private void HideCarsInfo()
	{
		CurrentSelectMode = UISelectCarForm.SelectMode.None;
		this.UpdateMode();
	}

	private void ShowRolesInfo(float delay = 0f)
	{
	}

	private void HideRolesInfo()
	{
		CurrentSelectMode = UISelectCarForm.SelectMode.None;
		this.UpdateMode();
	}

	/// <summary>
	/// Everything is read from DTCarsData for Player.ChoseCarId, so that id must be a valid index
	/// there. With Life 3, icons 0 to 2 are shown and icons 3 and 4 are hidden.
	/// </summary>
	public void UpdateCarsInfo()
	{
		this.CarName.text = DTCarsData.Instance.carsData[Player.ChoseCarId].Name;
		this.CarQuality.spriteName = GameConfig.CARS_QUALITY_SPRITE[DTCarsData.Instance.GetCarQuality(Player.ChoseCarId)];
		this.CarSkill.text = DTCarsData.Instance.carsData[Player.ChoseCarId].CarSkill;
		this.SprintTimeSlider.value = DTCarsData.Instance.GetAbilityValue(Player.ChoseCarId, DTCarsData.CarsAbility.SprintTime);
		this.SpeedSlider.value = DTCarsData.Instance.GetAbilityValue(Player.ChoseCarId, DTCarsData.CarsAbility.Speed);
		this.GasSlider.value = DTCarsData.Instance.GetAbilityValue(Player.ChoseCarId, DTCarsData.CarsAbility.Gas);
		this.AttackSlider.value = DTCarsData.Instance.GetAbilityValue(Player.ChoseCarId, DTCarsData.CarsAbility.Attack);
		for (int i = 0; i < 5; i++)
		{
			this.LifeList[i].gameObject.SetActive(i < DTCarsData.Instance.carsData[Player.ChoseCarId].Life);
		}
	}

	/// <summary>
	/// The "$$" placeholder becomes the role's value plus "%", so 10 becomes "10%". For
	/// ScoreAndCoinsAddition, descriptions 0 and 1 are both filled with that same value, one per
	/// line; other kinds use the description indexed by the enum value. Both forms start with the
	/// quality text.
	/// </summary>
	private void UpdateRolesInfo()
	{
		this.RoleName.text = GameConfig.ROLES_NAME[Player.ChoseRoleId];
		this.RoleDescribe.text = GameConfig.ROLES_DESCRIBE[Player.ChoseRoleId];
		this.RoleAbility.text = (GameConfig.ROLES_ADDITION[Player.ChoseRoleId] != GameConfig.AddtionType.ScoreAndCoinsAddition) ? (GameConfig.ADDTION_QUALITY[GameConfig.ROLES_ADDITION_QUALITY_ID[Player.ChoseRoleId]] + GameConfig.ADDTION_DESCRIBE[(int)GameConfig.ROLES_ADDITION[Player.ChoseRoleId]].Replace("$$", GameConfig.ROLES_ADDITION_DATA[Player.ChoseRoleId] + "%")) : (GameConfig.ADDTION_QUALITY[GameConfig.ROLES_ADDITION_QUALITY_ID[Player.ChoseRoleId]] + GameConfig.ADDTION_DESCRIBE[0].Replace("$$", GameConfig.ROLES_ADDITION_DATA[Player.ChoseRoleId] + "%") + "\n" + GameConfig.ADDTION_DESCRIBE[1].Replace("$$", GameConfig.ROLES_ADDITION_DATA[Player.ChoseRoleId] + "%"));
	}

	/// <summary>
	/// IsDelay is set first, and only the rotation tween's completion handler clears it, so input
	/// stays blocked until the camera arrives. The switch only collects label texts;
	/// UpdateUnlockInfo applies them once at the end.
	/// </summary>
	public void UpdateMode()
	{
		this.IsDelay = true;
		string cost = string.Empty;
		string coins = string.Empty;
		string lockedinfo = string.Empty;
		string christmasinfo = string.Empty;
		switch (CurrentSelectMode)
		{
		// Common scene: the pet is shown, the browse controls are hidden, and the side buttons are
		// shown. Gift appears only until the new-player gift has been bought.
		case UISelectCarForm.SelectMode.None:
			MainUIMediator.ShowPet(Player.ChosePetId);
			this.PetsInfo.gameObject.SetActive(true);
			this.StartBtn.gameObject.SetActive(false);
			this.ChoseRoles.gameObject.SetActive(false);
			this.ChoseCars.gameObject.SetActive(false);
			this.RolesInfo.gameObject.SetActive(false);
			this.ChoseRole.gameObject.SetActive(false);
			this.LeftArrow.gameObject.SetActive(false);
			this.RightArrow.gameObject.SetActive(false);
			this.Unlock.gameObject.SetActive(false);
			this.UpgradeCar.gameObject.SetActive(false);
			this.CarsInfo.gameObject.SetActive(false);
			this.Common.gameObject.SetActive(true);
			this.LotteryButt.SetActive(false);
			this.SignButt.SetActive(true);
			this.ActivityButt.SetActive(true);
			this.GiftButt.SetActive(!PlayerData.IsBuyNewGuyGift);
			this.ActivenessButt.gameObject.SetActive(true);
			// The position and rotation tweens use the same duration and the same fourth argument,
			// so they finish together.
			GoKitLite.instance.localPositionTo(this.CARCamera, this.CommonTime, this.CARCamera.Find("Common").localPosition, 0.2f, new Func<float, float, float>(GoKitLiteEasing.Linear.EaseNone), false);
			GoKitLite.instance.localRotationTo(this.CARCamera, this.CommonTime, this.CARCamera.Find("Common").localEulerAngles, 0.2f, new Func<float, float, float>(GoKitLiteEasing.Linear.EaseNone), false).setCompletionHandler(delegate(Transform t)
			{
				this.IsDelay = false;
			});
			break;
		case UISelectCarForm.SelectMode.ModeCars:
			MainUIMediator.HidePet(Player.ChosePetId);
			// The car's sound plays only when MainUIMediator reports this form as the current one.
			if (MainUIMediator.isCurrentTransform(this.trans))
			{
				// The sound name is built from the id: car 0 plays "che1". ChangerCars stops the
				// same name before it changes the id.
				AudioPlayer.instance.playSound("che" + (Player.ChoseCarId + 1));
			}
			GoKitLite.instance.localPositionTo(this.CARCamera, this.ChoseCarsTime, this.CARCamera.Find("ChoseCars").localPosition, 0f, new Func<float, float, float>(GoKitLiteEasing.Linear.EaseNone), false);
			GoKitLite.instance.localRotationTo(this.CARCamera, this.ChoseCarsTime, this.CARCamera.Find("ChoseCars").localEulerAngles, 0f, new Func<float, float, float>(GoKitLiteEasing.Linear.EaseNone), false).setCompletionHandler(delegate(Transform t)
			{
				this.IsDelay = false;
			});
			this.StartBtn.gameObject.SetActive(true);
			// The switch-to-roles button is shown, and its animators replayed, only when it was
			// hidden, so repeated UpdateMode calls while browsing cars do not restart its
			// animation.
			if (!this.ChoseRoles.gameObject.activeSelf)
			{
				this.ChoseRoles.gameObject.SetActive(true);
				AnimatorControler[] animators = this.ChoseRoles.GetComponentsInChildren<AnimatorControler>();
				for (int i = 0; i < animators.Length; i++)
				{
					animators[i].Show();
				}
			}
			this.ChoseCars.gameObject.SetActive(false);
			this.RolesInfo.gameObject.SetActive(false);
			this.ChoseRole.gameObject.SetActive(false);
			this.LeftArrow.gameObject.SetActive(true);
			this.RightArrow.gameObject.SetActive(true);
			this.CarsInfo.gameObject.SetActive(true);
			this.Common.gameObject.SetActive(false);
			this.LotteryButt.SetActive(true);
			this.SignButt.SetActive(false);
			this.ActivityButt.SetActive(false);
			this.GiftButt.SetActive(false);
			this.ActivenessButt.gameObject.SetActive(false);
			this.UpdateCarsInfo();
			// A locked car shows the Unlock panel with its price. An unlocked car is saved as the
			// last chosen car, and that saved id is what Hide restores.
			if (PlayerData.IsCarLocked(Player.ChoseCarId))
			{
				this.Unlock.gameObject.SetActive(true);
				this.UpgradeCar.gameObject.SetActive(false);
				int choseCarId = Player.ChoseCarId;
				// Cars 1 and 4 to 7 show a coin price. Cars 2 and 3 also show a free-unlock hint.
				// Car 8 shows owned over needed Christmas trees. Any other id, such as 0, leaves
				// every text empty. Stored amounts have PlayerData.SALT subtracted before display.
				switch (choseCarId)
				{
				case 1:
				case 4:
				case 5:
				case 6:
				case 7:
					coins = (GameConfig.UnlockCarsCost[Player.ChoseCarId, 1] - PlayerData.SALT).ToString();
					break;
				case 2:
					lockedinfo = "Unlock free at LV20";
					coins = (GameConfig.UnlockCarsCost[Player.ChoseCarId, 1] - PlayerData.SALT).ToString();
					break;
				case 3:
					lockedinfo = "Unlock free at 7th-Day";
					coins = (GameConfig.UnlockCarsCost[Player.ChoseCarId, 1] - PlayerData.SALT).ToString();
					break;
				case 8:
					christmasinfo = (PlayerData.ChristmasTree - PlayerData.SALT) + "/" + (GameConfig.UnlockCarsCost[Player.ChoseCarId, 1] - PlayerData.SALT);
					break;
				}
			}
			else
			{
				// The id is stored with SALT added; Hide subtracts SALT when it reads the id back.
				PlayerData.UpdateLastChoseCarId(Player.ChoseCarId + PlayerData.SALT);
				this.Unlock.gameObject.SetActive(false);
				this.UpgradeCar.gameObject.SetActive(true);
				// The label reads UPGRADE while any of the four abilities is below its maximum,
				// and MAX only when all four are maxed.
				if (!PlayerData.IsCarUpgradeMax(Player.ChoseCarId, DTCarsData.CarsAbility.Gas) || !PlayerData.IsCarUpgradeMax(Player.ChoseCarId, DTCarsData.CarsAbility.SprintTime) || !PlayerData.IsCarUpgradeMax(Player.ChoseCarId, DTCarsData.CarsAbility.Speed) || !PlayerData.IsCarUpgradeMax(Player.ChoseCarId, DTCarsData.CarsAbility.Attack))
				{
					this.UpgradeCar.Find("Label").GetComponent<UILabel>().text = "UPGRADE";
				}
				else
				{
					this.UpgradeCar.Find("Label").GetComponent<UILabel>().text = "MAX";
				}
				this.UpgradeCar.Find("Dot").gameObject.SetActive(UIUpgradeCarForm.CanUpgrade());
			}
			break;
		case UISelectCarForm.SelectMode.ModeRoles:
			MainUIMediator.HidePet(Player.ChosePetId);
			GoKitLite.instance.localPositionTo(this.CARCamera, this.ChoseRolesTime, this.CARCamera.Find("ChoseRoles").localPosition, 0f, new Func<float, float, float>(GoKitLiteEasing.Linear.EaseNone), false);
			GoKitLite.instance.localRotationTo(this.CARCamera, this.ChoseRolesTime, this.CARCamera.Find("ChoseRoles").localEulerAngles, 0f, new Func<float, float, float>(GoKitLiteEasing.Linear.EaseNone), false).setCompletionHandler(delegate(Transform t)
			{
				this.IsDelay = false;
			});
			this.UpdateRolesInfo();
			this.StartBtn.gameObject.SetActive(true);
			this.ChoseRoles.gameObject.SetActive(false);
			// Mirrors the car branch: the switch-to-cars button is shown, and its animators
			// replayed, only when it was hidden.
			if (!this.ChoseCars.gameObject.activeSelf)
			{
				this.ChoseCars.gameObject.SetActive(true);
				AnimatorControler[] animators = this.ChoseCars.GetComponentsInChildren<AnimatorControler>();
				for (int j = 0; j < animators.Length; j++)
				{
					animators[j].Show();
				}
			}
			this.RolesInfo.gameObject.SetActive(true);
			this.ChoseRole.gameObject.SetActive(false);
			this.LeftArrow.gameObject.SetActive(true);
			this.RightArrow.gameObject.SetActive(true);
			this.UpgradeCar.gameObject.SetActive(false);
			this.CarsInfo.gameObject.SetActive(false);
			this.Common.gameObject.SetActive(false);
			this.LotteryButt.SetActive(true);
			this.SignButt.SetActive(false);
			this.ActivityButt.SetActive(false);
			this.GiftButt.SetActive(false);
			this.ActivenessButt.gameObject.SetActive(false);
			// The parts are joined as strings, so role 0 with index 2 plays "DongZuo_12".
			MainUIMediator.Instance.RolesModleList[Player.ChoseRoleId].Find("Body").GetComponent<Animation>().CrossFade("DongZuo_" + (Player.ChoseRoleId + 1) + this.RoleAnimationIndex);
			if (PlayerData.IsRoleLocked(Player.ChoseRoleId))
			{
				this.Unlock.gameObject.SetActive(true);
				int choseRoleId = Player.ChoseRoleId;
				// Roles 1, 3 and 4 show a coin price. Role 2 also shows a level hint. Role 5 shows
				// the Christmas tree count. Role 0 shows no text.
				switch (choseRoleId)
				{
				case 1:
				case 3:
				case 4:
					coins = (GameConfig.UnlockRolesCost[Player.ChoseRoleId, 1] - PlayerData.SALT).ToString();
					break;
				case 2:
					coins = (GameConfig.UnlockRolesCost[Player.ChoseRoleId, 1] - PlayerData.SALT).ToString();
					lockedinfo = "Unlock free at LV30";
					break;
				case 5:
					christmasinfo = (PlayerData.ChristmasTree - PlayerData.SALT) + "/" + (GameConfig.UnlockRolesCost[Player.ChoseRoleId, 1] - PlayerData.SALT);
					break;
				}
			}
			else
			{
				this.Unlock.gameObject.SetActive(false);
				// Stored with SALT added, as for cars, so Hide can restore this role.
				PlayerData.UpdateLastChoseRoleId(Player.ChoseRoleId + PlayerData.SALT);
			}
			break;
		}
		this.UpdateUnlockInfo(cost, coins, lockedinfo, christmasinfo);
	}

	/// <summary>
	/// Each label is shown, with its text, only when its string is non-empty; otherwise it is
	/// hidden, so text from an earlier mode never lingers.
	/// </summary>
	private void UpdateUnlockInfo(string cost, string coins, string lockedinfo, string christmasinfo)
	{
		if (cost == string.Empty)
		{
			this.UnlockCostLabel.gameObject.SetActive(false);
		}
		else
		{
			this.UnlockCostLabel.gameObject.SetActive(true);
			this.UnlockCostLabel.text = cost;
		}
		if (coins == string.Empty)
		{
			this.CoinsLabel.gameObject.SetActive(false);
		}
		else
		{
			this.CoinsLabel.gameObject.SetActive(true);
			this.CoinsLabel.text = coins;
		}
		if (lockedinfo == string.Empty)
		{
			this.LockedInfo.gameObject.SetActive(false);
		}
		else
		{
			this.LockedInfo.gameObject.SetActive(true);
			this.LockedInfo.text = lockedinfo;
		}
		if (christmasinfo == string.Empty)
		{
			this.ChristmasTreeLabel.gameObject.SetActive(false);
		}
		else
		{
			this.ChristmasTreeLabel.gameObject.SetActive(true);
			this.ChristmasTreeLabel.text = christmasinfo;
		}
	}

	/// <summary>
	/// The models are hidden while the ids still point at them. The ids are then reverted to the
	/// last unlocked choices that UpdateMode saved, so a locked car or role being browsed is not
	/// kept.
	/// </summary>
	public override void Hide()
	{
		MainUIMediator.HideCar(Player.ChoseCarId);
		MainUIMediator.HideRole(Player.ChoseRoleId);
		Player.ChoseRoleId = PlayerData.LastChoseRoleId - PlayerData.SALT;
		Player.ChoseCarId = PlayerData.LastChoseCarId - PlayerData.SALT;
		this.CarsAndRoles.gameObject.SetActive(false);
		this.CARCamera.gameObject.SetActive(false);
		this.House.gameObject.SetActive(false);
		base.Hide();
	}

	/// <summary>
	/// Ignores clicks while IsDelay is set or while another form is on top, then dispatches on the
	/// clicked object's name.
	/// </summary>
	public override void OnClick(GameObject obj)
	{
		if (this.IsDelay || !MainUIMediator.isCurrentTransform(this.trans))
		{
			return;
		}
		string name = obj.name;
		switch (name)
		{
		case "Back":
			this.Back();
			break;
		case "AddLife":
			Global.getFreePower();
			break;
		case "BuyCoin":
			Global.getFreeGold();
			break;
		default:
			switch (name)
			{
			case "Activity":
				TipsManager.AddTip("Coming Soon!");
				break;
			default:
				// LeftArrow and RightArrow step the current list by -1 or +1 and do nothing in
				// None. Start calls DoBilling and goes to the map only when it returns false.
				// StartChose and ChoseRoles switch to roles, and ChoseCars switches to cars.
				if (name != null)
				{
					if (!(name == "LeftArrow"))
					{
						if (!(name == "RightArrow"))
						{
							if (!(name == "Start"))
							{
								if (!(name == "UpgradeCar"))
								{
									if (!(name == "Unlock"))
									{
										if (!(name == "StartChose"))
										{
											if (!(name == "ChoseRoles"))
											{
												if (!(name == "ChoseCars"))
												{
													if (name == "Lottery")
													{
														// The lottery is refused with a tip while level 1 is
														// locked.
														if (PlayerData.IsLevelLocked(1))
														{
															TipsManager.AddTip("Locked!");
														}
														else
														{
															((INotifier)Facade.Instance).SendNotification((int)U3DNotice.U3DLotteryForm);
														}
													}
												}
												else
												{
													CurrentSelectMode = UISelectCarForm.SelectMode.ModeCars;
													this.ShowCarsInfo(0.5f);
													this.UpdateMode();
												}
											}
											else
											{
												CurrentSelectMode = UISelectCarForm.SelectMode.ModeRoles;
												this.ShowRolesInfo(0.5f);
												this.UpdateMode();
											}
										}
										else
										{
											CurrentSelectMode = UISelectCarForm.SelectMode.ModeRoles;
											this.ShowRolesInfo(0.5f);
											this.UpdateMode();
										}
									}
									else
									{
										this.UnLock(CurrentSelectMode);
									}
								}
								else
								{
									((INotifier)Facade.Instance).SendNotification((int)U3DNotice.U3DUpgradeCarForm);
								}
							}
							else if (!this.DoBilling())
							{
								this.GoToMap();
							}
						}
						else
						{
							UISelectCarForm.SelectMode currentSelectMode = CurrentSelectMode;
							if (currentSelectMode != UISelectCarForm.SelectMode.ModeCars)
							{
								if (currentSelectMode == UISelectCarForm.SelectMode.ModeRoles)
								{
									this.ChangeRoles(1);
								}
							}
							else
							{
								this.ChangerCars(1);
							}
						}
					}
					else
					{
						UISelectCarForm.SelectMode currentSelectMode = CurrentSelectMode;
						if (currentSelectMode != UISelectCarForm.SelectMode.ModeCars)
						{
							if (currentSelectMode == UISelectCarForm.SelectMode.ModeRoles)
							{
								this.ChangeRoles(-1);
							}
						}
						else
						{
							this.ChangerCars(-1);
						}
					}
				}
				break;
			case "Shop":
				((INotifier)Facade.Instance).SendNotification((int)U3DNotice.U3DShopForm);
				break;
			case "Vip":
				((INotifier)Facade.Instance).SendNotification((int)U3DNotice.U3DVipForm);
				break;
			case "Sign":
				((INotifier)Facade.Instance).SendNotification((int)U3DNotice.U3DDailyRewardForm);
				break;
			case "Gift":
				((INotifier)Facade.Instance).SendNotification((int)U3DNotice.U3DGiftForm);
				break;
			case "GoToMap":
				this.GoToMap();
				break;
			case "DailyActiveness":
				((INotifier)Facade.Instance).SendNotification((int)U3DNotice.U3DDailyMissionForm);
				break;
			case "RolesGift":
				((INotifier)Facade.Instance).SendNotification((int)U3DNotice.U3DRolesGiftForm);
				break;
			case "GiftCenter":
				((INotifier)Facade.Instance).SendNotification((int)U3DNotice.U3DGiftCenterForm);
				break;
			case "Facebook_Login":
				// With no network, a tip is shown and no login is attempted.
				if (Application.internetReachability == NetworkReachability.NotReachable)
				{
					TipsManager.AddTip(GameConfig.CONNECT_SERVER_FAILED_STR[1]);
				}
				else
				{
					// Removing before adding keeps one subscription even after repeated taps.
					// IsDelay stays set until the result, failure or cancel handler, or the
					// 10-second timer, clears it.
					RiseSdkListener.OnSNSEvent -= new Action<bool, int, int>(this.FacebookLoginResult);
					RiseSdkListener.OnSNSEvent += new Action<bool, int, int>(this.FacebookLoginResult);
					this.IsDelay = true;
					RiseSdk.Instance.Login();
					base.StartCoroutine(DelayTime.DelayToDo(delegate
					{
						this.IsDelay = false;
					}, 10f));
				}
				break;
			}
			break;
		}
	}

	/// <summary>
	/// Stops the old car's sound before the id changes, because the sound name comes from the id.
	/// The formula reduces to (id + change + 9) % 9, which wraps without going negative: id 0 with
	/// -1 gives 8, and id 8 with +1 gives 0.
	/// </summary>
	private void ChangerCars(int change)
	{
		AudioPlayer.instance.stopSound("che" + (Player.ChoseCarId + 1));
		Player.ChoseCarId = (Player.ChoseCarId + change + 9536 - 9527) % 9;
		MainUIMediator.ShowCar(Player.ChoseCarId);
		// Tweens the newly shown model from Vector3.up over 0.5 seconds with a bounce ease.
		GoKitLite.instance.localPositionFrom(MainUIMediator.Instance.CarsModleList[Player.ChoseCarId], 0.5f, Vector3.up, 0f, new Func<float, float, float>(GoKitLiteEasing.Bounce.EaseOut), false);
		this.UpdateMode();
		this.ShowCarsInfo(0f);
	}

	private void ChangeRoles(int change)
	{
		AudioPlayer.instance.stopLastSounds();
		// Reduces to (id + change + 5) % 5, which wraps over roles 0 to 4: id 0 with -1 gives 4,
		// and id 4 with +1 gives 0.
		Player.ChoseRoleId = (Player.ChoseRoleId + change + 9532 - 9527) % 5;
		MainUIMediator.ShowRole(Player.ChoseRoleId);
		this.UpdateMode();
		this.ShowRolesInfo(0f);
	}

	/// <summary>
	/// Column 0 of the cost table picks the payment kind and column 1 holds the amount. Kind 0
	/// spends coins, and kind 5 spends Christmas trees. Kind 3 either sends a notification or
	/// starts an SDK payment for the amount. Any other kind does nothing. The data is saved at the
	/// end in every case.
	/// </summary>
	private void UnLock(UISelectCarForm.SelectMode selectmode)
	{
		switch (selectmode)
		{
		case UISelectCarForm.SelectMode.ModeCars:
		{
			int num = GameConfig.UnlockCarsCost[Player.ChoseCarId, 0];
			if (num != 0)
			{
				if (num != 3)
				{
					if (num == 5)
					{
						// With enough trees the car is unlocked directly: UpdateMode redraws,
						// CheckCar continues a pending Start, and the top bar refreshes. When
						// short, only car 8 falls back to an SDK payment, and only when payment is
						// enabled.
						if (PlayerData.ChristmasTree >= GameConfig.UnlockCarsCost[Player.ChoseCarId, 1])
						{
							PlayerData.UpdateChristmasTree(PlayerData.ChristmasTree - GameConfig.UnlockCarsCost[Player.ChoseCarId, 1] + 9527);
							PlayerData.UnlockCar(Player.ChoseCarId);
							TipsManager.AddTip(TipsManager.TipType.TipCars, Player.ChoseCarId);
							this.UpdateMode();
							this.CheckCar();
							MainUIMediator.UpdateTopBar();
						}
						else if (Player.ChoseCarId == 8 && RiseSdk.Instance.IsPayEnabled())
						{
							RiseSdk.Instance.Pay(22);
						}
					}
				}
				else if (GameConfig.UnlockCarsCost[Player.ChoseCarId, 1] == 4)
				{
					((INotifier)Facade.Instance).SendNotification(15);
				}
				else if (GameConfig.UnlockCarsCost[Player.ChoseCarId, 1] == 3)
				{
					((INotifier)Facade.Instance).SendNotification(30);
				}
				else if (RiseSdk.Instance.IsPayEnabled())
				{
					RiseSdk.Instance.Pay(GameConfig.UnlockCarsCost[Player.ChoseCarId, 1]);
				}
			}
			else if (PlayerData.IsCoinsEnough(GameConfig.UnlockCarsCost[Player.ChoseCarId, 1] - 9527))
			{
				PlayerData.UpdateCoins(PlayerData.Coins - GameConfig.UnlockCarsCost[Player.ChoseCarId, 1] + 9527);
				PlayerData.UnlockCar(Player.ChoseCarId);
				TipsManager.AddTip(TipsManager.TipType.TipCars, Player.ChoseCarId);
				this.UpdateMode();
				this.CheckCar();
				MainUIMediator.UpdateTopBar();
			}
			else if (PlayerData.GetFreeCoinTimes < 19526)
			{
				Global.getFreeGold();
			}
			else
			{
				TipsManager.AddTip(TipsManager.TipType.FacebookTips, 0);
			}
			break;
		}
		case UISelectCarForm.SelectMode.ModeRoles:
		{
			int num = GameConfig.UnlockRolesCost[Player.ChoseRoleId, 0];
			if (num != 0)
			{
				if (num != 3)
				{
					if (num == 5)
					{
						// Same Christmas tree path as for cars. When short, only role 5 falls back
						// to an SDK payment.
						if (PlayerData.ChristmasTree >= GameConfig.UnlockRolesCost[Player.ChoseRoleId, 1])
						{
							PlayerData.UpdateChristmasTree(PlayerData.ChristmasTree - GameConfig.UnlockRolesCost[Player.ChoseRoleId, 1] + 9527);
							PlayerData.UnlockRole(Player.ChoseRoleId);
							TipsManager.AddTip(TipsManager.TipType.TipRoles, Player.ChoseRoleId);
							this.UpdateMode();
							this.CheckRole();
							MainUIMediator.UpdateTopBar();
						}
						else if (RiseSdk.Instance.IsPayEnabled() && Player.ChoseRoleId == 5)
						{
							RiseSdk.Instance.Pay(21);
						}
					}
				}
				else if (GameConfig.UnlockRolesCost[Player.ChoseRoleId, 1] == 3)
				{
					((INotifier)Facade.Instance).SendNotification(30);
				}
				else if (RiseSdk.Instance.IsPayEnabled())
				{
					RiseSdk.Instance.Pay(GameConfig.UnlockRolesCost[Player.ChoseRoleId, 1]);
				}
			}
			else if (PlayerData.IsCoinsEnough(GameConfig.UnlockRolesCost[Player.ChoseRoleId, 1] - 9527))
			{
				PlayerData.UpdateCoins(PlayerData.Coins - GameConfig.UnlockRolesCost[Player.ChoseRoleId, 1] + 9527);
				PlayerData.UnlockRole(Player.ChoseRoleId);
				TipsManager.AddTip(TipsManager.TipType.TipRoles, Player.ChoseRoleId);
				this.UpdateMode();
				this.CheckRole();
				MainUIMediator.UpdateTopBar();
			}
			else if (PlayerData.GetFreeCoinTimes < 19526)
			{
				Global.getFreeGold();
			}
			else
			{
				TipsManager.AddTip(TipsManager.TipType.FacebookTips, 0);
			}
			break;
		}
		}
		PlayerData.SaveData();
	}

	/// <summary>
	/// Public hooks for an unlock that finished elsewhere. Success redraws and saves; success and
	/// failure both call CheckCar so a pending Start can continue.
	/// </summary>
	public void UnlockCarsSuccess()
	{
		this.UpdateMode();
		this.CheckCar();
		PlayerData.SaveData();
	}

	public void UnlockCarsFailed()
	{
		this.CheckCar();
	}

	public void UnlockRolesSuccess()
	{
		this.UpdateMode();
		this.CheckRole();
		PlayerData.SaveData();
	}

	public void UnlockRolesFailed()
	{
		this.CheckRole();
	}

	/// <summary>
	/// Acts only after DoBilling set PrepareToMap. In role mode, or in car mode with the role
	/// unlocked, it goes to the map; otherwise it opens the role unlock. For example, Start in car
	/// mode with both locked opens the car first, and after that unlock this call turns to the
	/// role.
	/// </summary>
	public void CheckCar()
	{
		if (this.PrepareToMap)
		{
			if (CurrentSelectMode == UISelectCarForm.SelectMode.ModeRoles || (CurrentSelectMode == UISelectCarForm.SelectMode.ModeCars && !PlayerData.IsRoleLocked(Player.ChoseRoleId)))
			{
				this.GoToMap();
			}
			else if (PlayerData.IsRoleLocked(Player.ChoseRoleId))
			{
				this.UnLock(UISelectCarForm.SelectMode.ModeRoles);
			}
		}
	}

	/// <summary>
	/// Mirror of CheckCar with cars and roles swapped.
	/// </summary>
	public void CheckRole()
	{
		if (this.PrepareToMap)
		{
			if (CurrentSelectMode == UISelectCarForm.SelectMode.ModeCars || (CurrentSelectMode == UISelectCarForm.SelectMode.ModeRoles && !PlayerData.IsCarLocked(Player.ChoseCarId)))
			{
				this.GoToMap();
			}
			else if (PlayerData.IsCarLocked(Player.ChoseCarId))
			{
				this.UnLock(UISelectCarForm.SelectMode.ModeCars);
			}
		}
	}

	/// <summary>
	/// Clearing PrepareToMap stops later unlock callbacks from starting the trip a second time.
	/// </summary>
	public void GoToMap()
	{
		this.PrepareToMap = false;
		this.FormId = (int)U3DNotice.U3DSelectCarForm;
		this.PlayHideAnimation();
	}

	/// <summary>
	/// TopBar is null until the first Show, so any call before then is skipped; UpdateTimeBar and
	/// SetTimeBarActive use the same guard.
	/// </summary>
	public void UpdateTopBar()
	{
		if (this.TopBar != null)
		{
			this.TopBar.UpdateTopBar();
			this.CheckLotteryDot();
			this.CheckShopDot();
		}
		// The Gift button is refreshed only in None, because the other modes keep it hidden.
		if (this.trans != null && CurrentSelectMode == UISelectCarForm.SelectMode.None)
		{
			this.GiftButt.SetActive(!PlayerData.IsBuyNewGuyGift);
		}
	}

	public void UpdateTimeBar(int time)
	{
		if (this.TopBar != null)
		{
			this.TopBar.UpdatTime(time);
		}
	}

	public void SetTimeBarActive(bool isShow)
	{
		if (this.TopBar != null)
		{
			this.TopBar.SetTimeBarActive(isShow);
		}
	}

	/// <summary>
	/// Each frame, while unlocked and on top: Escape goes back unless a guide is showing, and
	/// swipes are checked. In None, a click also casts a ray from the selection camera; colliders
	/// named Cars or Roles switch the mode, and Pets opens the lottery.
	/// </summary>
	private void Update()
	{
		if (!this.IsDelay && MainUIMediator.isCurrentTransform(this.trans))
		{
			if (Input.GetKeyDown(KeyCode.Escape) && !GuideManager.Instance.IsShowGuide)
			{
				this.Back();
			}
			this.TouchAngleInput();
			if (Input.GetMouseButtonDown(0) && CurrentSelectMode == UISelectCarForm.SelectMode.None)
			{
				Ray ray = this._CARCamera.ScreenPointToRay(Input.mousePosition);
				if (Physics.Raycast(ray, out this.hit))
				{
					if (this.hit.collider.name.Equals("Cars"))
					{
						CurrentSelectMode = UISelectCarForm.SelectMode.ModeCars;
						this.ShowCarsInfo(0f);
						this.UpdateMode();
					}
					else if (this.hit.collider.name.Equals("Roles"))
					{
						CurrentSelectMode = UISelectCarForm.SelectMode.ModeRoles;
						this.ShowRolesInfo(0f);
						this.UpdateMode();
					}
					else if (this.hit.collider.name.Equals("Pets"))
					{
						((INotifier)Facade.Instance).SendNotification((int)U3DNotice.U3DLotteryForm);
					}
				}
			}
		}
	}

	/// <summary>
	/// A drag of more than 50 px sideways with the angle within ±45 degrees flips the list.
	/// Dragging right calls FlipLeft (the previous item), and dragging left calls FlipRight (the
	/// next one). Pressing at (100,200) and moving to (170,210) gives dx 70, so it calls FlipLeft
	/// if the angle is in range. Drags of more than 50 px up or down use the sign of dx to pick the
	/// direction.
	/// </summary>
	private void TouchAngleInput()
	{
		if (Input.GetMouseButtonDown(0))
		{
			this.CurrentPos = Input.mousePosition;
			this.ActiveInput = true;
		}
		if (Input.GetMouseButton(0) && this.ActiveInput)
		{
			float angle = CalculateAngle.getAngle(this.CurrentPos, Input.mousePosition);
			if (Input.mousePosition.x - this.CurrentPos.x > 50f)
			{
				if (angle < 45f && angle > -45f)
				{
					this.FlipLeft();
					this.ActiveInput = false;
				}
			}
			else if (Input.mousePosition.x - this.CurrentPos.x < -50f)
			{
				if (angle < 45f && angle > -45f)
				{
					this.FlipRight();
					this.ActiveInput = false;
				}
			}
			else if (Input.mousePosition.y - this.CurrentPos.y > 50f)
			{
				if (Input.mousePosition.x - this.CurrentPos.x > 0f)
				{
					if (angle <= 45f && angle >= -45f)
					{
						this.FlipLeft();
						this.ActiveInput = false;
					}
				}
				else if (Input.mousePosition.x - this.CurrentPos.x < 0f && angle >= -45f)
				{
					this.FlipRight();
					this.ActiveInput = false;
				}
			}
			else if (Input.mousePosition.y - this.CurrentPos.y < -50f)
			{
				if (Input.mousePosition.x - this.CurrentPos.x > 0f)
				{
					if (angle >= -45f)
					{
						this.FlipLeft();
						this.ActiveInput = false;
					}
				}
				else if (Input.mousePosition.x - this.CurrentPos.x < 0f && angle <= 45f)
				{
					this.FlipRight();
					this.ActiveInput = false;
				}
			}
			// After a flip, the start point moves to the pointer, and ActiveInput stays false
			// until the next press.
			if (!this.ActiveInput)
			{
				this.CurrentPos = Input.mousePosition;
			}
		}
		if (Input.GetMouseButtonUp(0))
		{
			this.ActiveInput = false;
		}
	}

	/// <summary>
	/// FlipLeft and FlipRight step the list of the current mode and do nothing in None.
	/// </summary>
	public void FlipLeft()
	{
		switch (CurrentSelectMode)
		{
		case UISelectCarForm.SelectMode.ModeCars:
			this.ChangerCars(-1);
			break;
		case UISelectCarForm.SelectMode.ModeRoles:
			this.ChangeRoles(-1);
			break;
		}
	}

	public void FlipRight()
	{
		switch (CurrentSelectMode)
		{
		case UISelectCarForm.SelectMode.ModeCars:
			this.ChangerCars(1);
			break;
		case UISelectCarForm.SelectMode.ModeRoles:
			this.ChangeRoles(1);
			break;
		}
	}

	/// <summary>
	/// Picks a wait of 3 to 5 seconds, records the current time and plays the stand clip, e.g.
	/// "ZhanLi_1" for role 0.
	/// </summary>
	public void DoPoseOver()
	{
		this.RoleAnimationInterval = UnityEngine.Random.Range(3f, 5f);
		this.LastTimePlayRoleAnimation = Time.timeSinceLevelLoad;
		MainUIMediator.Instance.RolesModleList[Player.ChoseRoleId].Find("Body").GetComponent<Animation>().Play("ZhanLi_" + (Player.ChoseRoleId + 1));
	}

	/// <summary>
	/// Once the wait has passed, plays the next action clip, with the index going 1 to 2 to 3 and
	/// back to 1; otherwise it crossfades to the stand clip. The wait is reset only in DoPoseOver.
	/// </summary>
	public void StandAniOver()
	{
		if (Time.timeSinceLevelLoad > this.LastTimePlayRoleAnimation + this.RoleAnimationInterval)
		{
			this.RoleAnimationIndex = ((this.RoleAnimationIndex = this.RoleAnimationIndex + 1) <= 3) ? this.RoleAnimationIndex : 1;
			MainUIMediator.Instance.RolesModleList[Player.ChoseRoleId].Find("Body").GetComponent<Animation>().Play("DongZuo_" + (Player.ChoseRoleId + 1) + this.RoleAnimationIndex);
		}
		else
		{
			MainUIMediator.Instance.RolesModleList[Player.ChoseRoleId].Find("Body").GetComponent<Animation>().CrossFade("ZhanLi_" + (Player.ChoseRoleId + 1));
		}
	}

	/// <summary>
	/// Releases the input lock and hides the form, which reverts the ids, then sends the
	/// notification stored in FormId.
	/// </summary>
	public override void HideAnimationeEnd()
	{
		this.IsDelay = false;
		this.Hide();
		((INotifier)Facade.Instance).SendNotification(this.FormId);
	}

	/// <summary>
	/// Returns true when Start must not go to the map yet. The current mode's item is checked
	/// first, then the other; the first locked one sets PrepareToMap and opens its purchase path.
	/// In None it returns true, so Start does nothing there.
	/// </summary>
	private bool DoBilling()
	{
		switch (CurrentSelectMode)
		{
		case UISelectCarForm.SelectMode.ModeCars:
			if (PlayerData.IsCarLocked(Player.ChoseCarId))
			{
				this.PrepareToMap = true;
				this.CheckBilling(UISelectCarForm.SelectMode.ModeCars);
				return true;
			}
			if (PlayerData.IsRoleLocked(Player.ChoseRoleId))
			{
				this.PrepareToMap = true;
				this.CheckBilling(UISelectCarForm.SelectMode.ModeRoles);
				return true;
			}
			return false;
		case UISelectCarForm.SelectMode.ModeRoles:
			if (PlayerData.IsRoleLocked(Player.ChoseRoleId))
			{
				this.PrepareToMap = true;
				this.CheckBilling(UISelectCarForm.SelectMode.ModeRoles);
				return true;
			}
			if (PlayerData.IsCarLocked(Player.ChoseCarId))
			{
				this.PrepareToMap = true;
				this.CheckBilling(UISelectCarForm.SelectMode.ModeCars);
				return true;
			}
			return false;
		}
		return true;
	}

	/// <summary>
	/// For most ids it sets RecommendManager.CurrentRecommend and sends notification 34. Cars 4 and
	/// 7 and role 4 send 15 or 30 without setting a recommendation. Ids with no case, such as car 0
	/// or role 0, send nothing.
	/// </summary>
	private void CheckBilling(UISelectCarForm.SelectMode mode)
	{
		switch (mode)
		{
		case UISelectCarForm.SelectMode.ModeCars:
			switch (Player.ChoseCarId)
			{
			case 1:
				RecommendManager.CurrentRecommend = RecommendManager.RecommendType.Car1;
				((INotifier)Facade.Instance).SendNotification(34);
				break;
			case 2:
				RecommendManager.CurrentRecommend = RecommendManager.RecommendType.Car2;
				((INotifier)Facade.Instance).SendNotification(34);
				break;
			case 3:
				RecommendManager.CurrentRecommend = RecommendManager.RecommendType.Car3;
				((INotifier)Facade.Instance).SendNotification(34);
				break;
			case 4:
				((INotifier)Facade.Instance).SendNotification(15);
				break;
			case 5:
				RecommendManager.CurrentRecommend = RecommendManager.RecommendType.Car5;
				((INotifier)Facade.Instance).SendNotification(34);
				break;
			case 6:
				RecommendManager.CurrentRecommend = RecommendManager.RecommendType.Car6;
				((INotifier)Facade.Instance).SendNotification(34);
				break;
			case 7:
				((INotifier)Facade.Instance).SendNotification(30);
				break;
			case 8:
				RecommendManager.CurrentRecommend = RecommendManager.RecommendType.Car8;
				((INotifier)Facade.Instance).SendNotification(34);
				break;
			}
			break;
		case UISelectCarForm.SelectMode.ModeRoles:
			switch (Player.ChoseRoleId)
			{
			case 1:
				RecommendManager.CurrentRecommend = RecommendManager.RecommendType.Role1;
				((INotifier)Facade.Instance).SendNotification(34);
				break;
			case 2:
				RecommendManager.CurrentRecommend = RecommendManager.RecommendType.Role2;
				((INotifier)Facade.Instance).SendNotification(34);
				break;
			case 3:
				RecommendManager.CurrentRecommend = RecommendManager.RecommendType.Role3;
				((INotifier)Facade.Instance).SendNotification(34);
				break;
			case 4:
				((INotifier)Facade.Instance).SendNotification(30);
				break;
			}
			break;
		}
	}

	public void CheckLotteryDot()
	{
		// The dot shows when any one holds: a free lottery, a VIP lottery, pet cards above SALT,
		// or IsCoinsEnough(5000).
		this.LotteryDot.SetActive(UILotteryForm.IsFreeLottery || PlayerData.IsVipLottery || PlayerData.PetLotteryCards > PlayerData.SALT || PlayerData.IsCoinsEnough(5000));
	}

	public void CheckShopDot()
	{
	}

	public void UpdateDailyActivenessDot()
	{
		// The dot shows whenever UIDailyMissionForm.CheckReward returns a value above -1.
		this.DailyActivenessDot.gameObject.SetActive(UIDailyMissionForm.CheckReward() > -1);
	}

	public void HideRolesGiftButt()
	{
	}

	public void UpdateGiftCenterButtDot()
	{
	}

	/// <summary>
	/// Plays the hide animation; HideAnimationeEnd then hides the form and sends FormId.
	/// </summary>
	private void Back()
	{
		this.FormId = (int)U3DNotice.U3DSelectCarForm;
		this.PlayHideAnimation();
	}
}
