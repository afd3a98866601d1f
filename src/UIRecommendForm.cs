/*
 * Shows a popup that recommends one role or car for unlocking, picked by
 * RecommendManager.CurrentRecommend. On its first Show it finds and caches its child widgets, then
 * each Show fills them through Init, plays the show animation and clears IsDelay two seconds
 * later. OnClick and the Escape check in Update do nothing while IsDelay is set. When the show
 * animation ends, ShowModel turns on the matching camera and asks whichever UI mediator is
 * registered to display the 3D model. Close, Continue, Escape and both billing callbacks play the
 * hide animation. HideAnimationeEnd then hides the model through Hide, closes the popup and
 * reports back to RecommendManager.
 */
using UnityEngine;
using NorvaDex.Patterns;

public class UIRecommendForm : BasePopupUI {
	private UILabel TitleLabel;
	private UILabel Suggestion;
	private UILabel Cost;

	/// <summary>
	/// Inspector-assigned cameras; ShowModel turns one on for the current recommendation and Hide
	/// turns the same one off again.
	/// </summary>
	public Camera CarsCamera;
	public Camera RolesCamera;

	private Transform Roles;
	private UILabel RolesName;
	private Transform CoinsAdditionTrans;
	private UILabel CoinsAddition;
	private Transform ScoreAdditionTrans;
	private UILabel ScoreAddition;

	private Transform Cars;
	private UILabel CarName;
	private UISprite CarQuality;
	private UILabel CarSkill;

	private UISlider SprintTimeSlider;
	private UISlider SpeedSlider;
	private UISlider GasSlider;

	/// <summary>
	/// Holds the five life icons Life1 to Life5; InitCars shows as many of them as the car's Life
	/// value.
	/// </summary>
	private Transform[] LifeList;
	private UISlider AttackSlider;

	public static float[] RolesCost = new float[] { 0, 2.99f, 1.99f, 4.99f, 6.99f, 10 };
	public static float[] CarsCost = new float[] { 0, 0.99f, 0.99f, 1.99f, 9.99f, 2.99f, 3.99f, 6.99f, 10 };

	#region 显示 & 隐藏
	/// <summary>
	/// 显示
	/// </summary>
	public override void Show()
	{
		base.Show();
		
		// A null trans means this is the first Show, so the child lookups run only once and are
		// reused after that. Each path must match the prefab hierarchy, or Find returns null and
		// the GetComponent call throws.
		if(trans == null)
		{
			#region 变量初始化
			trans = base.transform;
			TitleLabel = trans.Find("ReadyBG/ReadyBG2/Label").GetComponent<UILabel>();
			Suggestion = trans.Find("Suggestion").GetComponent<UILabel>();
			Cost = trans.Find("CostBG/Cost").GetComponent<UILabel>();
			Roles = trans.Find("Roles");
			RolesName = Roles.Find("RolesName").GetComponent<UILabel>();
			CoinsAdditionTrans = Roles.Find("CoinsAddition");
			// The label is looked up under CoinsAdditionTrans, so the path starts with a nested
			// child that is also named CoinsAddition.
			CoinsAddition = CoinsAdditionTrans.Find("CoinsAddition/Board/Addition").GetComponent<UILabel>();
			ScoreAdditionTrans = Roles.Find("ScoreAddition");
			ScoreAddition = ScoreAdditionTrans.Find("ScoreAddition/Board/Addition").GetComponent<UILabel>();
			
			
			Cars = trans.Find("Cars");
			CarName = Cars.Find("CarName").GetComponent<UILabel>();
			CarQuality = Cars.Find("CarQuality").GetComponent<UISprite>();
			CarSkill = Cars.Find("GSS/CarSkill").GetComponent<UILabel>();
			
			SprintTimeSlider = Cars.Find("GSS/SprintTime/Slider").GetComponent<UISlider>();
			SpeedSlider = Cars.Find("GSS/Speed/Slider").GetComponent<UISlider>();
			GasSlider = Cars.Find("GSS/Gas/Slider").GetComponent<UISlider>();
			
			LifeList = new Transform[5];
			for(int i = 0; i < 5; i++)
			{
				// Builds the names Life1 through Life5 from the zero-based index, so LifeList[0]
				// is Life1.
				LifeList[i] = Cars.Find("Life/Life" + (i + 1));
			}
			AttackSlider = Cars.Find("GSS/Attack/Slider").GetComponent<UISlider>();
			AddAnimatorControlerList(trans);
			#endregion
		}
		// Init runs on every Show, not only the first, so a reused popup shows the current
		// recommendation rather than the previous one.
		Init();
		
		PlayShowAnimation();
		
		// Input stays gated for two seconds after showing; OnClick and Update both check IsDelay
		// before acting.
		DelayInvoke.delayDo(() => {
			IsDelay = false;
		}, 2f);
	}
	
	public override void ShowAnimationEnd()
	{
		base.ShowAnimationEnd();
		Game.gc();
		// The 3D model only appears after the show animation has finished, not during it.
		ShowModel();
	}
	
	public void ShowModel()
	{
		// Each case turns on the role or car camera and sends the id to GameUIMediator when it
		// exists and is registered with Facade, otherwise to MainUIMediator. The id passed matches
		// the enum suffix, for example Car5 shows car 5. NewGuyGift shows no model.
		switch(RecommendManager.CurrentRecommend)
		{
		case RecommendManager.RecommendType.Role1:
			RolesCamera.gameObject.SetActive(true);
			if(GameUIMediator.Instance != null && Facade.Instance.HasMediator(GameUIMediator.Instance.MediatorName)) GameUIMediator.ShowRole(1);
			else MainUIMediator.ShowRole(1);
			break;
		case RecommendManager.RecommendType.Role2:
			RolesCamera.gameObject.SetActive(true);
			if(GameUIMediator.Instance != null && Facade.Instance.HasMediator(GameUIMediator.Instance.MediatorName)) GameUIMediator.ShowRole(2);
			else MainUIMediator.ShowRole(2);
			break;
		case RecommendManager.RecommendType.Role3:
			RolesCamera.gameObject.SetActive(true);
			if(GameUIMediator.Instance != null && Facade.Instance.HasMediator(GameUIMediator.Instance.MediatorName)) GameUIMediator.ShowRole(3);
			else MainUIMediator.ShowRole(3);
			break;
		case RecommendManager.RecommendType.Car1:
			CarsCamera.gameObject.SetActive(true);
			if(GameUIMediator.Instance != null && Facade.Instance.HasMediator(GameUIMediator.Instance.MediatorName)) GameUIMediator.ShowCar(1);
			else MainUIMediator.ShowCar(1);
			break;
		case RecommendManager.RecommendType.Car2:
			CarsCamera.gameObject.SetActive(true);
			if(GameUIMediator.Instance != null && Facade.Instance.HasMediator(GameUIMediator.Instance.MediatorName)) GameUIMediator.ShowCar(2);
			else MainUIMediator.ShowCar(2);
			break;
		case RecommendManager.RecommendType.Car3:
			CarsCamera.gameObject.SetActive(true);
			if(GameUIMediator.Instance != null && Facade.Instance.HasMediator(GameUIMediator.Instance.MediatorName)) GameUIMediator.ShowCar(3);
			else MainUIMediator.ShowCar(3);
			break;
		case RecommendManager.RecommendType.Car5:
			CarsCamera.gameObject.SetActive(true);
			if(GameUIMediator.Instance != null && Facade.Instance.HasMediator(GameUIMediator.Instance.MediatorName)) GameUIMediator.ShowCar(5);
			else MainUIMediator.ShowCar(5);
			break;
		case RecommendManager.RecommendType.Car6:
			CarsCamera.gameObject.SetActive(true);
			if(GameUIMediator.Instance != null && Facade.Instance.HasMediator(GameUIMediator.Instance.MediatorName)) GameUIMediator.ShowCar(6);
			else MainUIMediator.ShowCar(6);
			break;
		case RecommendManager.RecommendType.Car4:
			CarsCamera.gameObject.SetActive(true);
			if(GameUIMediator.Instance != null && Facade.Instance.HasMediator(GameUIMediator.Instance.MediatorName)) GameUIMediator.ShowCar(4);
			else MainUIMediator.ShowCar(4);
			break;
		case RecommendManager.RecommendType.Car7:
			CarsCamera.gameObject.SetActive(true);
			if(GameUIMediator.Instance != null && Facade.Instance.HasMediator(GameUIMediator.Instance.MediatorName)) GameUIMediator.ShowCar(7);
			else MainUIMediator.ShowCar(7);
			break;	
		case RecommendManager.RecommendType.Car8:
			CarsCamera.gameObject.SetActive(true);
			if(GameUIMediator.Instance != null && Facade.Instance.HasMediator(GameUIMediator.Instance.MediatorName)) GameUIMediator.ShowCar(8);
			else MainUIMediator.ShowCar(8);
			break;
		case RecommendManager.RecommendType.NewGuyGift:
			break;
		}	
	}
	
	/// <summary>
	/// Called from InitCars and InitRoles, so the heading always matches the panel that is visible.
	/// </summary>
	private void SetTitle(bool isRole)
	{
		TitleLabel.text = isRole ? "RECOMMEND ROLE" : "RECOMMEND VEHICLE";
	}
	
	/// <summary>
	/// Buttons are told apart by their GameObject name, so renaming a button in the prefab stops it
	/// from working here.
	/// </summary>
	public override void OnClick (GameObject obj)
	{
		if(IsDelay) return;
		
		switch(obj.name)
		{
		case "Close" :
		case "Continue" :
			PlayHideAnimation();
			break;
		// Get starts a payment only when RiseSdk reports that paying is enabled. Car4 and Car7
		// start no payment. The popup stays open after Get; it hides only once DoBillingSuccess or
		// DoBillingFailed runs.
		case "Get" :
			switch(RecommendManager.CurrentRecommend)
			{
			case RecommendManager.RecommendType.Role1 :
				if(RiseSdk.Instance.IsPayEnabled()) RiseSdk.Instance.Pay(GameConfig.BILLING_UNLOCK_ROLE_1);
				break;
			case RecommendManager.RecommendType.Role2 :
				if(RiseSdk.Instance.IsPayEnabled()) RiseSdk.Instance.Pay(GameConfig.BILLING_UNLOCK_ROLE_2);
				break;
			case RecommendManager.RecommendType.Role3 :
				if(RiseSdk.Instance.IsPayEnabled()) RiseSdk.Instance.Pay(GameConfig.BILLING_UNLOCK_ROLE_3);
				break;
			case RecommendManager.RecommendType.Car1 :
				if(RiseSdk.Instance.IsPayEnabled()) RiseSdk.Instance.Pay(GameConfig.BILLING_UNLOCK_CAR_1);
				break;
			case RecommendManager.RecommendType.Car2 :
				if(RiseSdk.Instance.IsPayEnabled()) RiseSdk.Instance.Pay(GameConfig.BILLING_UNLOCK_CAR_2);
				break;
			case RecommendManager.RecommendType.Car3 :
				if(RiseSdk.Instance.IsPayEnabled()) RiseSdk.Instance.Pay(GameConfig.BILLING_UNLOCK_CAR_3);
				break;
			case RecommendManager.RecommendType.Car4 :
				break;
			case RecommendManager.RecommendType.Car5 :
				if(RiseSdk.Instance.IsPayEnabled()) RiseSdk.Instance.Pay(GameConfig.BILLING_UNLOCK_CAR_5);
				break;
			case RecommendManager.RecommendType.Car6 :
				if(RiseSdk.Instance.IsPayEnabled()) RiseSdk.Instance.Pay(GameConfig.BILLING_UNLOCK_CAR_6);
				break;
			case RecommendManager.RecommendType.Car7 :
				break;
			case RecommendManager.RecommendType.NewGuyGift :
				if(RiseSdk.Instance.IsPayEnabled()) RiseSdk.Instance.Pay(GameConfig.BILLING_NEW_GUY_GIFT);
				break;
			case RecommendManager.RecommendType.Car8 :
				if(RiseSdk.Instance.IsPayEnabled()) RiseSdk.Instance.Pay(GameConfig.BILLING_UNLOCK_CAR_8);
				break;
			}
			break;
		}
	}

	/// <summary>
	/// Hide runs first, so the camera and model are turned off before the popup is handed back to a
	/// mediator.
	/// </summary>
	public override void HideAnimationeEnd()
	{
		Hide();
		// When the main-menu mediator is registered and the car selection form has a map trip
		// pending, that trip starts before the popup closes there; otherwise GameUIMediator closes
		// it.
		if(MainUIMediator.Instance != null && Facade.Instance.HasMediator(MainUIMediator.Instance.MediatorName))
		{
			if(UISelectCarForm.Instance && UISelectCarForm.Instance.PrepareToMap) UISelectCarForm.Instance.GoToMap();
			MainUIMediator.ClosePopupUI(trans);
		}
		else GameUIMediator.ClosePopupUI(trans);
		// A test drive takes priority: it is closed and no notifications are sent. If there is no
		// test drive, notifications go out only when IsRecommend is set.
		if(RecommendManager.IsTestDrive) RecommendManager.CloseTestDrive();
		else if(RecommendManager.IsRecommend) RecommendManager.SendNotifications();
	}

	/// <summary>
	/// Both billing outcomes close the popup the same way. Success during a test drive also removes
	/// the test-drive button from the game form.
	/// </summary>
	public void DoBillingSuccess()
	{
		PlayHideAnimation();
		if(RecommendManager.IsTestDrive) UIGameForm.Instance.HideTestDriveButt();
	}

	public void DoBillingFailed()
	{
		PlayHideAnimation();
	}
	#endregion

	#region 隐藏
	public override void Hide()
	{
		base.Hide();
		// Mirrors ShowModel case by case, using the same mediator choice, so every model or camera
		// turned on there is turned off here. A new recommendation type needs a case in both
		// switches.
		switch(RecommendManager.CurrentRecommend)
		{
		case RecommendManager.RecommendType.Role1:
			RolesCamera.gameObject.SetActive(false);
			if(GameUIMediator.Instance != null && Facade.Instance.HasMediator(GameUIMediator.Instance.MediatorName)) GameUIMediator.HideRole(1);
			else MainUIMediator.HideRole(1);
			break;
		case RecommendManager.RecommendType.Role2:
			RolesCamera.gameObject.SetActive(false);
			if(GameUIMediator.Instance != null && Facade.Instance.HasMediator(GameUIMediator.Instance.MediatorName)) GameUIMediator.HideRole(2);
			else MainUIMediator.HideRole(2);
			break;
		case RecommendManager.RecommendType.Role3:
			RolesCamera.gameObject.SetActive(false);
			if(GameUIMediator.Instance != null && Facade.Instance.HasMediator(GameUIMediator.Instance.MediatorName)) GameUIMediator.HideRole(3);
			else MainUIMediator.HideRole(3);
			break;	
		case RecommendManager.RecommendType.Car1:
			CarsCamera.gameObject.SetActive(false);
			if(GameUIMediator.Instance != null && Facade.Instance.HasMediator(GameUIMediator.Instance.MediatorName)) GameUIMediator.HideCar(1);
			else MainUIMediator.HideCar(1);
			break;
		case RecommendManager.RecommendType.Car2:
			CarsCamera.gameObject.SetActive(false);
			if(GameUIMediator.Instance != null && Facade.Instance.HasMediator(GameUIMediator.Instance.MediatorName)) GameUIMediator.HideCar(2);
			else MainUIMediator.HideCar(2);
			break;
		case RecommendManager.RecommendType.Car3:
			CarsCamera.gameObject.SetActive(false);
			if(GameUIMediator.Instance != null && Facade.Instance.HasMediator(GameUIMediator.Instance.MediatorName)) GameUIMediator.HideCar(3);
			else MainUIMediator.HideCar(3);
			break;
		case RecommendManager.RecommendType.Car5:
			CarsCamera.gameObject.SetActive(false);
			if(GameUIMediator.Instance != null && Facade.Instance.HasMediator(GameUIMediator.Instance.MediatorName)) GameUIMediator.HideCar(5);
			else MainUIMediator.HideCar(5);
			break;
		case RecommendManager.RecommendType.Car6:
			CarsCamera.gameObject.SetActive(false);
			if(GameUIMediator.Instance != null && Facade.Instance.HasMediator(GameUIMediator.Instance.MediatorName)) GameUIMediator.HideCar(6);
			else MainUIMediator.HideCar(6);
			break;
		case RecommendManager.RecommendType.Car4:
			CarsCamera.gameObject.SetActive(false);
			if(GameUIMediator.Instance != null && Facade.Instance.HasMediator(GameUIMediator.Instance.MediatorName)) GameUIMediator.HideCar(4);
			else MainUIMediator.HideCar(4);
			break;
		case RecommendManager.RecommendType.Car7:
			CarsCamera.gameObject.SetActive(false);
			if(GameUIMediator.Instance != null && Facade.Instance.HasMediator(GameUIMediator.Instance.MediatorName)) GameUIMediator.HideCar(7);
			else MainUIMediator.HideCar(7);
			break;
		case RecommendManager.RecommendType.Car8:
			CarsCamera.gameObject.SetActive(false);
			if(GameUIMediator.Instance != null && Facade.Instance.HasMediator(GameUIMediator.Instance.MediatorName)) GameUIMediator.HideCar(8);
			else MainUIMediator.HideCar(8);
			break;
		case RecommendManager.RecommendType.NewGuyGift:
			break;
		}
	}
	#endregion

	#region 初始化
	/// <summary>
	/// Maps the recommendation type to the numeric id used by the data tables. NewGuyGift fills
	/// nothing, so the labels and panels keep whatever a previous Show left in them.
	/// </summary>
	private void Init()
	{
		switch(RecommendManager.CurrentRecommend)
		{
		case RecommendManager.RecommendType.Role1 :
			InitRoles(1);
			break;
		case RecommendManager.RecommendType.Role2 :
			InitRoles(2);
			break;
		case RecommendManager.RecommendType.Role3 :
			InitRoles(3);
			break;	
		case RecommendManager.RecommendType.Car1 :	
			InitCars(1);
			break;
		case RecommendManager.RecommendType.Car2 :
			InitCars(2);
			break;
		case RecommendManager.RecommendType.Car3 :
			InitCars(3);
			break;
		case RecommendManager.RecommendType.Car5 :
			InitCars(5);
			break;
		case RecommendManager.RecommendType.Car6 :
			InitCars(6);
			break;
		case RecommendManager.RecommendType.Car4 :
			InitCars(4);
			break;
		case RecommendManager.RecommendType.Car7 :
			InitCars(7);
			break;
		case RecommendManager.RecommendType.Car8 :
			InitCars(8);
			break;
		case RecommendManager.RecommendType.NewGuyGift :
			break;
		}
	}
	
	/// <summary>
	/// Shows the car panel and hides the role panel. The id is used directly as an index into
	/// DTCarsData.carsData and the ability lookups.
	/// </summary>
	private void InitCars(int id)
	{
		SetTitle(false);
		Cars.gameObject.SetActive(true);
		Roles.gameObject.SetActive(false);
		Suggestion.text = DTCarsData.Instance.carsData[id].Suggestion;
		Cost.text = "UNLOCK";
		
		for(int i = 0; i < 5; i++)
		{
			// Icon i is active only when i is below the car's Life value. For example, Life 3
			// turns on Life1 to Life3 and turns off Life4 and Life5; a Life of 5 or more shows all
			// five icons.
			LifeList[i].gameObject.SetActive(i < DTCarsData.Instance.carsData[id].Life);
		}
		CarName.text = DTCarsData.Instance.carsData[id].Name;
		// GetCarQuality returns an index into CARS_QUALITY_SPRITE, and the sprite at that index
		// becomes the quality badge.
		CarQuality.spriteName = GameConfig.CARS_QUALITY_SPRITE[DTCarsData.Instance.GetCarQuality(id)];
		SprintTimeSlider.value = DTCarsData.Instance.GetAbilityValue(id, DTCarsData.CarsAbility.SprintTime);
		SpeedSlider.value = DTCarsData.Instance.GetAbilityValue(id, DTCarsData.CarsAbility.Speed);
		GasSlider.value = DTCarsData.Instance.GetAbilityValue(id, DTCarsData.CarsAbility.Gas);
		CarSkill.text = DTCarsData.Instance.carsData[id].CarSkill;
		AttackSlider.value = DTCarsData.Instance.GetAbilityValue(id, DTCarsData.CarsAbility.Attack);
	}
	
	/// <summary>
	/// Shows the role panel and hides the car panel. The id indexes ROLES_DESCRIBE, ROLES_NAME,
	/// ROLES_ADDITION and ROLES_ADDITION_DATA, so all four arrays must have an entry for every role
	/// id used.
	/// </summary>
	private void InitRoles(int id)
	{
		SetTitle(true);
		Cars.gameObject.SetActive(false);
		Roles.gameObject.SetActive(true);
		Suggestion.text = GameConfig.ROLES_DESCRIBE[id];
		Cost.text = "UNLOCK";
		RolesName.text = GameConfig.ROLES_NAME[id];
		// The addition type decides which bonus boards appear: coins only, score only, or both.
		// With both, the one ROLES_ADDITION_DATA value appears on each board; for example 20 shows
		// "20%" twice. Any other type leaves both boards as they were.
		switch(GameConfig.ROLES_ADDITION[id])
		{
		case GameConfig.AddtionType.CoinsAddition :
			ScoreAdditionTrans.gameObject.SetActive(false);
			CoinsAdditionTrans.gameObject.SetActive(true);
			CoinsAddition.text = GameConfig.ROLES_ADDITION_DATA[id] + "%";
			break;
		case GameConfig.AddtionType.ScoreAddition :
			ScoreAdditionTrans.gameObject.SetActive(true);
			CoinsAdditionTrans.gameObject.SetActive(false);
			ScoreAddition.text = GameConfig.ROLES_ADDITION_DATA[id] + "%";
			break;
		case GameConfig.AddtionType.ScoreAndCoinsAddition :
			ScoreAdditionTrans.gameObject.SetActive(true);
			CoinsAdditionTrans.gameObject.SetActive(true);
			CoinsAddition.text = GameConfig.ROLES_ADDITION_DATA[id] + "%";
			ScoreAddition.text = GameConfig.ROLES_ADDITION_DATA[id] + "%";
			break;
		}
	}
	#endregion
	
	/// <summary>
	/// Escape works like Close, but it is ignored during the delay after showing and while a guide
	/// is on screen.
	/// </summary>
	private void Update()
	{
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			if(IsDelay || GuideManager.Instance.IsShowGuide) return;
			PlayHideAnimation();
		}
	}
}
