/*
 * Walks the menu flow of the UI scene through the SceneFixture helpers: Start loads the scene, Tap
 * presses a button by its path, Shown and Text read what is on screen, and Current asks
 * MainUIMediator whether a form is the current one. The tests cover the start, browsing and
 * unlocking cars and drivers in the garage, the recommend and gift purchases, popup stacking with
 * Close and Escape, the map and the ready popup, and progress saved to a per-test prefs file.
 * PlayerData keeps its counts offset by SALT, so assertions add SALT, while labels show the plain
 * value: coins stored as SALT + 10000 read "10000". Purchases go through only after
 * EngineHost.PayNextPurchase.
 */
using System;
using System.IO;
using NorvaDex.Patterns;
using UnityEngine;
using Xunit;
using static SceneFixture;

// The start, the garage, the map and the ready popup, through the host's UI_EN scene and MainUIMediator.
public class GarageTests : IDisposable
{
    const int SALT = PlayerData.SALT;
    const string GARAGE = UI + "UISelectCarForm/";
    /// <summary>
    /// Each test instance gets a new path. Only tests that pass it to Start read or write the file,
    /// and File.Delete in Dispose does not throw when the file was never created.
    /// </summary>
    readonly string prefs = Path.Combine(Path.GetTempPath(), "garage-" + Guid.NewGuid() + ".json");

    public void Dispose()
    {
        File.Delete(prefs);
    }

    static void Garage()
    {
        Start();
        // The garage opens from the main form's Start button, and the tests that use this helper
        // begin there.
        Tap(UI + "UIMainForm/Start", 60);
    }

    static void Swipe(float dx)
    {
        // A one-frame drag from (600, 300), then the release, then 40 more frames before the
        // caller checks the result.
        EngineHost.MousePosition = new Vector3(600f, 300f, 0f);
        EngineHost.SetMouseButton(0, true);
        EngineHost.RunFrames(1);
        EngineHost.MousePosition = new Vector3(600f + dx, 300f, 0f);
        EngineHost.RunFrames(1);
        EngineHost.SetMouseButton(0, false);
        EngineHost.RunFrames(40);
    }

    static bool Current(string path)
    {
        // GameObject.Find returns only active objects, so the form must be shown, or .transform
        // throws on null.
        return MainUIMediator.isCurrentTransform(GameObject.Find(path).transform);
    }

    [Fact]
    public void TheStartLoadsTheUISceneAndShowsTheMainForm()
    {
        Start();
        Assert.True(Facade.Instance.HasMediator("MainUIMediator"));
        // The audio player under LoadingRoot stays shown while the loading form under the same
        // root is hidden.
        Assert.True(Shown("/LoadingRoot/AudioPlayer"));
        Assert.False(Shown("/LoadingRoot/LoadingCam/UILoadingForm"));
        Assert.False(Shown(UI + "UISelectCarForm") || Shown(UI + "UIBigMapForm") || Shown(POP + "UIReadyForm"));
        Assert.True(Current(UI + "UIMainForm"));
    }

    [Fact]
    public void StartOpensTheGarageWithCarZeroAndDriverZero()
    {
        Garage();
        Assert.False(Shown(UI + "UIMainForm"));
        Assert.True(Shown("/CarsAndRoles/Platform/Cars/PlayerCar0") && Shown("/CarsAndRoles/Platform/Roles/Man0/Body"));
        Assert.False(Shown("/CarsAndRoles/Platform/Cars/PlayerCar1") || Shown("/CarsAndRoles/Platform/Roles/Man1"));
        Assert.Equal(GameConfig.ROLES_NAME[0], Text(GARAGE + "RolesInfo/Name"));
        // AudioLog records the clips played, and opening the garage plays this one.
        Assert.Contains("选择人物", EngineHost.AudioLog);
        // The driver's body is already playing this animation clip when the garage opens.
        Assert.True(GameObject.Find("/CarsAndRoles/Platform/Roles/Man0/Body").GetComponent<Animation>().IsPlaying("DongZuo_11"));
    }

    [Fact]
    public void ArrowsAndSwipesBrowseCarsAndDriversWithTheirData()
    {
        Garage();
        // ChoseCars points the arrows at the cars; ChoseRoles below switches them to the drivers.
        Tap(GARAGE + "ChoseCars");
        Tap(GARAGE + "RightArrow");
        DTCarsData data = DTCarsData.Instance;
        Assert.Equal(data.carsData[1].Name, Text(GARAGE + "CarsInfo/CarName"));
        // The speed slider shows the same value that DTCarsData computes for car 1.
        Assert.Equal(data.GetAbilityValue(1, DTCarsData.CarsAbility.Speed), GameObject.Find(GARAGE + "CarsInfo/Speed/Slider").GetComponent<UISlider>().value);
        Assert.True(Shown("/CarsAndRoles/Platform/Cars/PlayerCar1"));
        Assert.Contains("che2", EngineHost.AudioLog);
        Swipe(100f);
        // Swiping does not change the chosen car, which stays 0.
        Assert.Equal(0, Player.ChoseCarId);
        Tap(GARAGE + "LeftArrow");
        Assert.Equal(data.carsData[8].Name, Text(GARAGE + "CarsInfo/CarName"));
        Swipe(-100f);
        Assert.Equal(0, Player.ChoseCarId);
        Tap(GARAGE + "ChoseRoles");
        Tap(GARAGE + "LeftArrow");
        // From driver 0 the left arrow wraps round to driver 4, the last one; the leftward swipe
        // below goes forward and wraps back to 0.
        Assert.Equal(GameConfig.ROLES_NAME[4], Text(GARAGE + "RolesInfo/Name"));
        Assert.True(Shown("/CarsAndRoles/Platform/Roles/Man4"));
        Swipe(-100f);
        Assert.Equal(GameConfig.ROLES_NAME[0], Text(GARAGE + "RolesInfo/Name"));
    }

    [Fact]
    public void UnlockSpendsCoinsOrOffersCoinsWhenTooFew()
    {
        Garage();
        // With 50000 coins, car 1 costs 40000 and leaves 10000, which is too few for car 2.
        PlayerData.UpdateCoins(SALT + 50000);
        Tap(GARAGE + "ChoseCars");
        Tap(GARAGE + "RightArrow");
        Assert.Equal("40000", Text(GARAGE + "Unlock/OthersLock/CoinsLabel"));
        Tap(GARAGE + "Unlock");
        Assert.False(PlayerData.IsCarLocked(1));
        Assert.Equal("10000", Text(GARAGE + "TopBar/CoinBar/Label"));
        Assert.False(Shown(GARAGE + "Unlock"));
        SeeTip("You got " + DTCarsData.Instance.carsData[1].Name + "!");
        Tap(GARAGE + "RightArrow");
        Tap(GARAGE + "Unlock");
        // Car 2 stays locked and the 10000 coins are untouched; the coins offer opens instead.
        Assert.True(PlayerData.IsCarLocked(2));
        Assert.Equal(SALT + 10000, PlayerData.Coins);
        Assert.True(Shown(POP + "UIBuyCoinsForm"));
    }

    [Fact]
    public void StartWithALockedCarRecommendsItAndCloseGoesOnWithTheLastUnlockedCar()
    {
        Garage();
        Tap(GARAGE + "ChoseCars");
        Tap(GARAGE + "RightArrow");
        // Start on a locked car opens the recommend popup rather than the map.
        Tap(GARAGE + "Start", 2);
        Assert.True(Shown(POP + "UIRecommendForm"));
        Assert.Equal(DTCarsData.Instance.carsData[1].Name, Text(POP + "UIRecommendForm/Cars/CarName"));
        Assert.True(Shown("/RecommendCarsCamera") && Shown("/CarsAndRoles/Platform/Cars/PlayerCar1"));
        // Close removes the recommend popup, its camera and the garage, then goes on to the map
        // with car 0 chosen.
        Tap(POP + "UIRecommendForm/Close", 2);
        Assert.False(Shown(POP + "UIRecommendForm") || Shown("/RecommendCarsCamera") || Shown(UI + "UISelectCarForm"));
        Assert.True(Current(UI + "UIBigMapForm"));
        Assert.Equal(0, Player.ChoseCarId);
    }

    [Fact]
    public void TheRecommendedCarsGetPaysForItUnpaidThenPaid()
    {
        Garage();
        Tap(GARAGE + "ChoseCars");
        // Round 0 taps Get without paying and round 1 taps it after PayNextPurchase, so car 1
        // stays locked only in round 0.
        for (int paid = 0; paid < 2; paid++)
        {
            Tap(GARAGE + "RightArrow");
            Tap(GARAGE + "Start", 2);
            EngineHost.RunSeconds(2f);                 // taps wait two seconds after it shows
            // PayNextPurchase is armed just before Get, the purchase it must apply to.
            if (paid == 1) EngineHost.PayNextPurchase();
            Tap(POP + "UIRecommendForm/Get", 5);
            Assert.False(Shown(POP + "UIRecommendForm"));
            Assert.Equal(paid == 0, PlayerData.IsCarLocked(1));
            // Either way the flow ends on the map; Back and then the main form's Start return to
            // the garage for the next round, where RightArrow shows car 1 again.
            Tap(UI + "UIBigMapForm/Back", 60);
            Tap(UI + "UIMainForm/Start", 60);
        }
    }

    [Fact]
    public void AFailedSignInLeavesDriverOneLockedAndTheRolesGiftPaysUnpaidThenPaidUnlocksDriversOneToThree()
    {
        Garage();
        // The sign-in fails, so driver 1 stays locked.
        Tap(GARAGE + "Facebook_Login", 2);      // the sign-in stand-in answers failure
        Assert.True(PlayerData.IsRoleLocked(1));
        Tap(GARAGE + "RolesGift", 2);
        Tap(POP + "UIRolesGiftForm/DoBilling", 2);
        // Unpaid, drivers 1 and 3 stay locked and the gift popup stays on top.
        Assert.True(PlayerData.IsRoleLocked(1) && PlayerData.IsRoleLocked(3));
        Assert.True(Current(POP + "UIRolesGiftForm"));
        // Closing the gift popup hands back to the garage.
        Tap(POP + "UIRolesGiftForm/Close", 2);
        Assert.False(Shown(POP + "UIRolesGiftForm"));
        Assert.True(Current(UI + "UISelectCarForm"));
        Tap(GARAGE + "RolesGift", 2);
        EngineHost.PayNextPurchase();
        Tap(POP + "UIRolesGiftForm/DoBilling", 2);
        // Once paid, drivers 1 to 3 unlock while driver 4 stays locked, the gift popup closes
        // itself and the garage is current again.
        for (int i = 1; i <= 3; i++) Assert.False(PlayerData.IsRoleLocked(i));
        Assert.True(PlayerData.IsRoleLocked(4));
        // CostMoney rises from SALT by COSTMONEY_29.
        Assert.Equal(SALT + GameConfig.COSTMONEY_29, PlayerData.CostMoney);
        Assert.False(Shown(POP + "UIRolesGiftForm"));
        Assert.True(Current(UI + "UISelectCarForm"));
    }

    [Fact]
    public void APopupClosedOverAnotherHandsBackToTheOneBelow()
    {
        Start();
        // Endless opens UIEndlessReadyForm, and the notification then opens the time reward popup
        // over it.
        Tap(UI + "UIMainForm/Endless", 2);
        Facade.Instance.SendNotification((int)U3DNotice.U3DTimeRewardForm);
        EngineHost.RunFrames(2);
        Assert.True(Current(POP + "UITimeRewardForm"));
        // A tap on the main form under two popups does nothing: the main form stays shown instead
        // of giving way to the garage.
        Tap(UI + "UIMainForm/Start", 2);
        Assert.True(Shown(UI + "UIMainForm"));
        // Closing the top popup makes the one below current, and closing that one returns to the
        // main form.
        Tap(POP + "UITimeRewardForm/Close", 2);
        Assert.True(Current(POP + "UIEndlessReadyForm"));
        Tap(POP + "UIEndlessReadyForm/Close", 2);
        Assert.False(Shown(POP + "UIEndlessReadyForm"));
        Assert.True(Current(UI + "UIMainForm"));
    }

    [Fact]
    public void EscapeDoesWhatCloseDoesOnThePopupOnTopOnly()
    {
        Garage();
        Tap(GARAGE + "GoToMap", 30);
        Tap(UI + "UIBigMapForm/TopBar/PowerBar/AddLife", 2);
        Tap(POP + "UIBuyPowerForm/Buy", 2);     // no coins: the coins offer opens over it
        Assert.True(Current(POP + "UIBuyCoinsForm"));
        // The first Escape closes only the coins offer on top; the second closes the power popup
        // and leaves the map current.
        EngineHost.PressKey(KeyCode.Escape);
        EngineHost.RunFrames(2);
        Assert.True(Current(POP + "UIBuyPowerForm"));
        EngineHost.PressKey(KeyCode.Escape);
        EngineHost.RunFrames(2);
        Assert.False(Shown(POP + "UIBuyPowerForm"));
        Assert.True(Current(UI + "UIBigMapForm"));
    }

    [Fact]
    public void TheOverviewButtonsTurnTheGarageToItsOverviewWhereATapOnThePetsOpensTheLottery()
    {
        Garage();
        // HideRolesInfo switches the garage to its overview, SelectMode None, which shows the pets
        // info and hides the drivers panel and the ChoseCars button.
        Tap(GARAGE + "RolesInfo/HideRolesInfo", 60);
        Assert.Equal(UISelectCarForm.SelectMode.None, UISelectCarForm.CurrentSelectMode);
        Assert.True(Shown(GARAGE + "Common/PetsInfo"));
        Assert.False(Shown(GARAGE + "RolesInfo") || Shown(GARAGE + "ChoseCars"));
        // StartChose returns to choosing, so the same check can be made from the cars panel.
        Tap(GARAGE + "Common/StartChose");
        Tap(GARAGE + "ChoseCars");
        Tap(GARAGE + "CarsInfo/HideCarsInfo", 60);
        Assert.True(Shown(GARAGE + "Common/PetsInfo"));
        Assert.False(Shown(GARAGE + "CarsInfo"));
        // The Pets box straight ahead of the camera's Common pose, 4 to the right and 10 away.
        EngineHost.MousePosition = new Vector3(889f, 360f, 0f);
        // 889 is 640 plus about 249 px, that is 4 / 10 of 360 / tan 30°, the offset a 60 degree
        // vertical field of view gives on a 720 px screen. A press and a release in consecutive
        // frames with no move make a tap on that box.
        EngineHost.SetMouseButton(0, true);
        EngineHost.RunFrames(1);
        EngineHost.SetMouseButton(0, false);
        EngineHost.RunFrames(1);
        Assert.True(Current(POP + "UILotteryForm"));
    }

    [Fact]
    public void TheMapShowsLocksAndStarsAndALevelOpensItsReadyPopup()
    {
        Garage();
        // Level 0 holds two stars and level 1 is only unlocked.
        PlayerData.UpdateLevels(0, PlayerData.LEVEL_DATA_STATE, PlayerData.LEVEL_STAR_2_T2);
        PlayerData.UpdateLevels(1, PlayerData.LEVEL_DATA_STATE, PlayerData.LEVEL_UNLOCK);
        Player.CurrentLevel = 1;
        Tap(GARAGE + "GoToMap", 2);
        string map = UI + "UIBigMapForm/Levels/Level";
        // Open levels 0 and 1 show no lock and level 1 shows no stars, while level 2, past the
        // current level, stays locked.
        Assert.False(Shown(map + "0/Lock") || Shown(map + "1/Lock") || Shown(map + "1/Star"));
        Assert.True(Shown(map + "2/Lock") && Shown(map + "0/LevelNum"));
        // Earned stars keep white's blue channel; star 3, which was not earned, has blue 0.
        Assert.Equal(Color.white.b, GameObject.Find(map + "0/Star/Star2").GetComponent<UISprite>().color.b);
        Assert.Equal(0f, GameObject.Find(map + "0/Star/Star3").GetComponent<UISprite>().color.b);
        Tap(UI + "UIBigMapForm/Back", 60);     // Back leads to the main form, whose Start opens the garage
        Assert.True(Current(UI + "UIMainForm"));
        Tap(UI + "UIMainForm/Start", 60);
        Tap(GARAGE + "GoToMap", 2);
        // A tap on locked level 2 opens no ready popup.
        Tap(map + "2", 2);
        Assert.False(Shown(POP + "UIReadyForm"));
        Tap(map + "1", 2);
        Assert.Equal(1, Player.ChoseLevelId);
        Assert.Equal(LevelMissionManager.GetInstace().GetLevelMission(1, 2).Describe, Text(POP + "UIReadyForm/Mission2/Describe"));
        // 4 power is one short of the 5 a start costs, so nothing is spent and the power offer
        // opens.
        PlayerData.UpdatePower(SALT + 4);
        Tap(POP + "UIReadyForm/Start", 2);
        Assert.Equal(SALT + 4, PlayerData.Power);
        Assert.True(Current(POP + "UIBuyPowerForm"));      // the power-out offer
        Tap(POP + "UIBuyPowerForm/Close", 2);
        Assert.True(Current(POP + "UIReadyForm"));
        // With 30 power the start spends 5, leaving 25, removes MainUIMediator and loads the game
        // scene.
        PlayerData.UpdatePower(SALT + 30);
        Tap(POP + "UIReadyForm/Start", 2);
        Assert.Equal(SALT + 25, PlayerData.Power);
        Assert.False(Facade.Instance.HasMediator("MainUIMediator"));
        Assert.Equal(GameConfig.SCENE_GAME, UILoadingForm.LoadSceneName);
    }

    [Fact]
    public void AFirstStartSeedsTheProgressAndASecondStartReadsItBack()
    {
        // The cloud folder sits beside the prefs path, and IVYCLOUD_DIR points Start at it for the
        // leaderboard file.
        string old = Environment.GetEnvironmentVariable("IVYCLOUD_DIR"), cloud = prefs + ".cloud";
        Directory.CreateDirectory(cloud);
        File.WriteAllText(Path.Combine(cloud, "leaderboard_endless.json"), "[{\"n\":\"Ann\",\"s\":300}]");
        Environment.SetEnvironmentVariable("IVYCLOUD_DIR", cloud);
        try
        {
            // The variable is restored (removed again if it was null) and the folder is deleted
            // even when Start throws.
            Start(prefs);
            EngineHost.RunFrames(1);
        }
        finally
        {
            Environment.SetEnvironmentVariable("IVYCLOUD_DIR", old);
            Directory.Delete(cloud, true);
        }
        // A first start seeds level 0 open with the rest locked, 30 power, 5 of the first pet
        // food, and car and driver 0 chosen and unlocked.
        Assert.True(PlayerData.IsFirstStart);
        Assert.Equal(SALT + 300, PlayerData.EndlessBestScore);     // the cloud's best, kept plus SALT
        Assert.False(PlayerData.IsLevelLocked(0));
        Assert.True(PlayerData.IsLevelLocked(1));
        Assert.Equal(SALT + 30, PlayerData.Power);
        Assert.Equal(SALT + 5, PlayerData.PetsFood[0]);
        Assert.True(Player.ChoseCarId == 0 && Player.ChoseRoleId == 0);
        Assert.False(PlayerData.IsCarLocked(0) || PlayerData.IsRoleLocked(0));
        PlayerData.UpdateCoins(SALT + 1234);
        PlayerData.UnlockCar(1);
        // Every level gets state SALT + 7 before SaveData writes the prefs file.
        for (int i = 0; i < (int)Level.Count; i++) PlayerData.UpdateLevels(i, PlayerData.LEVEL_DATA_STATE, SALT + 7);
        PlayerData.SaveData();
        // A second Start on the same file reads it back instead of seeding.
        Start(prefs);
        Assert.False(PlayerData.IsFirstStart);
        Assert.Equal((int)Level.Count - 1, Player.CurrentLevel);   // every level won: all stay open
        Assert.Equal(SALT + 1234, PlayerData.Coins);
        // Car 1, bought before the save, stays unlocked, and car 2 stays locked.
        Assert.False(PlayerData.IsCarLocked(1));
        Assert.True(PlayerData.IsCarLocked(2));
    }

    [Fact]
    public void DailyProgressLastsTheDayAndResetsOnANewDay()
    {
        // Progress saved on one day is still there after a restart on the same day.
        Start(prefs);
        PlayerData.UpdateDailyMissionProgress(0, SALT + 3);
        PlayerData.UpateteTimeRewardProgress(SALT + 2);
        PlayerData.SaveData();
        Start(prefs);
        Assert.Equal(SALT + 3, PlayerData.DailyMissionProgressArr[0]);
        Assert.Equal(SALT + 2, PlayerData.TimeRewardProgress);
        double today = PlayerData.TimeRewardLastDay;
        // Moving the last day back by one makes the next Start see a new day.
        PlayerData.UpdateTimeRewardLastDay(today - 1);
        PlayerData.UpdateBigMapGiftAmount(SALT);
        PlayerData.SaveData();
        Start(prefs);
        // The new day zeroes the daily mission and time reward progress, adds 3 to the map gift
        // amount (SALT becomes SALT + 3) and sets the last day back to today.
        Assert.Equal(SALT, PlayerData.DailyMissionProgressArr[0]);
        Assert.Equal(SALT, PlayerData.TimeRewardProgress);
        Assert.Equal(SALT + 3, PlayerData.BigMapGiftAmount);
        Assert.Equal(today, PlayerData.TimeRewardLastDay);
    }

    [Fact]
    public void TimeAtFullPowerIsNotCountedOnceAPowerIsSpent()
    {
        Garage();
        // Power is full, so the hour since the last power update must not turn into regained power
        // once a start spends 5.
        PlayerData.UpdateLastUpdatePowerTime(DateTime.Now.Ticks - TimeSpan.TicksPerHour);
        Tap(GARAGE + "GoToMap", 30);
        Tap(UI + "UIBigMapForm/Levels/Level0", 5);
        Tap(POP + "UIReadyForm/Start", 1);
        // Waits, up to 60, for the game UI and the car to be ready before pausing.
        RunUntil(delegate { return Facade.Instance.HasMediator("GameUIMediator") && PlayerCar.isReady; }, 60);
        Tap(UI + "UIGameForm/Pause");
        Tap(POP + "UIPauseForm/Home", 120);
        // 30 minus the 5 spent leaves 25, and the hour at full power adds nothing.
        Assert.Equal("25", Text(UI + "UIBigMapForm/TopBar/PowerBar/Label"));
    }
}
