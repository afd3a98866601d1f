/*
 * Tests the race scene by loading a race and then driving it with frames, taps and direct changes
 * to its static state. They cover pausing, finishing a level, timeouts, running out of gas, the
 * revive, recommend and purchase popups, and the endless run. Each test starts from a fresh engine
 * through the constructor and SceneFixture.Start. It then either calls Race or taps through the
 * menus to reach a race. Stored player numbers such as coins, game time, level state, power and
 * mission progress are compared with PlayerData.SALT added, so expected values are written as SALT
 * plus the plain amount. Progress is read through Driven.
 */
using NorvaDex.Patterns;
using UnityEngine;
using Xunit;

// The race scene Game_EN: the car on the road, the HUD, and the popups of GameUIMediator.
public class RaceTests
{
    const int SALT = PlayerData.SALT;
    /// <summary>
    /// HUD is the path of the in-race form under the game UI anchor, so HUD + "Pause" names its
    /// pause button.
    /// </summary>
    const string UI = SceneFixture.UI, POP = SceneFixture.POP, HUD = UI + "UIGameForm/";

    /// <summary>
    /// xUnit builds a new instance for each test, so every test begins at the main form with the
    /// guide off; the one test that needs the guide turns it back on.
    /// </summary>
    public RaceTests()
    {
        SceneFixture.Start();
        PlayerData.UpdateIsGuiding(false);
    }

    // The race of that mode and level, loaded as U3DGame loads it.
    internal static void Race(Game.GameMode mode, int level)
    {
        // Mode and level go into statics before the notification, so the race it starts is of that
        // mode and level.
        Game.gameMode = mode;
        Player.ChoseLevelId = level;
        Facade.Instance.SendNotification((int)U3DNotice.U3DGame);
        Raced();
    }

    private static void Raced()
    {
        // Both conditions are needed: the mediator alone can be up before the player's car is
        // ready. Past 60 frames, RunUntil fails the test with "timed out".
        SceneFixture.RunUntil(delegate { return Facade.Instance.HasMediator("GameUIMediator") && PlayerCar.isReady; }, 60);
    }

    private static float Driven()
    {
        // Distance of the scenes already passed plus the distance along the current spline; for
        // example 120 and 3.5 give 123.5.
        return Game.distance + PlayerCar.curSplineDis;
    }

    [Theory]
    [InlineData(Game.GameMode.Level, "UIPauseForm")]
    [InlineData(Game.GameMode.Endless, "UIEndlessPauseForm")]
    [InlineData(Game.GameMode.Arena, "UIArenaPauseForm")]
    public void PauseShowsTheFormOfTheModeAndStopsTheRace(Game.GameMode mode, string form)
    {
        Race(mode, 0);
        // One second of driving first, so there is a distance to compare while paused.
        EngineHost.RunSeconds(1f);
        SceneFixture.Tap(HUD + "Pause");
        Assert.True(SceneFixture.Shown(POP + form));
        float driven = Driven();
        // The HUD shows whole metres by truncation: a distance of 23.7 reads "23m". The car's z
        // matches the distance to three decimal places.
        Assert.Equal(((int)driven) + "m", SceneFixture.Text(HUD + "Distance"));
        Assert.Equal(driven, PlayerCar.instance.trans.position.z, 3);
        // Two seconds in pause must leave the distance exactly as it was.
        EngineHost.RunSeconds(2f);
        Assert.Equal(driven, Driven());
        // Sixty frames after the tap give the race time to resume before the distance is compared.
        SceneFixture.Tap(POP + form + "/Close", 60);
        Assert.False(SceneFixture.Shown(POP + form));
        Assert.True(Driven() > driven);
    }

    [Fact]
    public void ALevelStartedOnTheMapIsRacedAndItsStarsShowOnTheMap()
    {
        int coins = PlayerData.Coins;
        // The player's path to a level: main form, car select, map, level 0, ready form.
        SceneFixture.Tap(UI + "UIMainForm/Start", 60);
        SceneFixture.Tap(UI + "UISelectCarForm/GoToMap", 30);
        SceneFixture.Tap(UI + "UIBigMapForm/Levels/Level0", 5);
        SceneFixture.Tap(POP + "UIReadyForm/Start", 1);
        Raced();
        // Only the pause form of level mode is built; the endless and arena forms are absent.
        Transform popups = GameObject.Find(POP).transform;
        Assert.Null(popups.Find("UIEndlessPauseForm"));
        Assert.Null(popups.Find("UIArenaReviveForm"));
        Assert.NotNull(popups.Find("UIPauseForm"));
        SceneFixture.RunUntil(delegate { return SceneFixture.Shown(POP + "UIVictoryForm"); }, 2000);
        // The three missions are done by driving to the end (bits 0 to 2).
        Assert.Equal(SALT + 7, PlayerData.LevelData[0, PlayerData.LEVEL_DATA_STATE]);
        // The expected coins are the sum of the rewards of level 0's three missions, added to the
        // count taken before the race.
        int reward = 0;
        for (int i = 0; i < 3; i++) reward += LevelMissionManager.GetInstace().GetLevelMission(0, i).Reward;
        Assert.Equal(coins + reward, PlayerData.Coins);     // the coins of the missions done
        SceneFixture.Tap(POP + "UIVictoryForm/Close", 120);
        string level = UI + "UIBigMapForm/Levels/Level";
        // Back on the map, level 0's third star is white, level 1 has lost its lock and level 2
        // keeps its lock.
        Assert.Equal(Color.white, GameObject.Find(level + "0/Star/Star3").GetComponent<UISprite>().color);
        Assert.False(SceneFixture.Shown(level + "1/Lock"));
        Assert.True(SceneFixture.Shown(level + "2/Lock"));
    }

    [Fact]
    public void ATimeOutOffersARevivePaidWithCoinsAndALaterGuidedOneIsFree()
    {
        PlayerData.UpdateCoins(SALT + 6000);
        PlayerData.UpdateIsGuiding(true);       // a new player: guide 50 on the first revive, 52 (free) on the next
        Race(Game.GameMode.Level, 0);
        // Setting the game time directly makes the level time out within 1.5 seconds, as the next
        // asserts show.
        UIGameForm.Instance.GameTime = SALT + 150;
        EngineHost.RunSeconds(1.5f);
        Assert.True(SceneFixture.Shown(POP + "UIReviveForm"));
        Assert.True(PlayerCar.failed);
        Assert.True(SceneFixture.Shown(POP + "UIReviveForm/Continue/Continue/Coins"));      // guide 50 goes first: this one is paid
        float driven = Driven();
        SceneFixture.Tap(POP + "UIReviveForm/Continue");
        Assert.False(SceneFixture.Shown(POP + "UIReviveForm"));
        // Worked numbers: SALT + 6000 less the revive's price leaves SALT + 1000, so this revive
        // cost 5000 coins.
        Assert.Equal(SALT + 1000, PlayerData.Coins);
        EngineHost.RunSeconds(2f);
        // After the revive the car moves again: more than 15 m in two seconds.
        Assert.True(Driven() > driven + 15f);
        Assert.False(SceneFixture.Shown(POP + "UIReviveForm"));
        // The same timeout a second time brings the revive form back, now without a coin price.
        UIGameForm.Instance.GameTime = SALT + 150;
        EngineHost.RunSeconds(1.5f);
        Assert.False(SceneFixture.Shown(POP + "UIReviveForm/Continue/Continue/Coins"));
        SceneFixture.Tap(POP + "UIReviveForm/Continue");
        Assert.False(PlayerCar.failed);
        Assert.Equal(SALT + 1000, PlayerData.Coins);
        Assert.False(PlayerData.IsGuiding);     // the free revive was the guide's last step
        // The test then goes home from the pause form and back to the garage to see the platform
        // after the guide has ended.
        SceneFixture.Tap(HUD + "Pause");
        SceneFixture.Tap(POP + "UIPauseForm/Home", 120);
        SceneFixture.Tap(UI + "UIBigMapForm/Back", 60);
        SceneFixture.Tap(UI + "UIMainForm/Start", 60);
        Assert.True(SceneFixture.Shown("/CarsAndRoles/Platform/Pets/Egg") || SceneFixture.Shown("/CarsAndRoles/Platform/Pets/Pet0"));
    }

    [Fact]
    public void ALevelRacedPastItsTimeLimitFailsAndItsRetryRacesItAgain()
    {
        int level = 10;                         // a limit the new player's car misses
        Race(Game.GameMode.Level, level);
        // The test runs at most 3600 frames, waiting for the level's own time limit.
        SceneFixture.RunUntil(delegate { return SceneFixture.Shown(POP + "UIReviveForm"); }, 60 * 60);
        // The game time stops one past the limit: a limit of 90 would leave SALT + 91.
        Assert.Equal(LevelMissionManager.GetInstace().GetLevelMission(level, 0).LimitTime + 1, UIGameForm.Instance.GameTime - SALT);
        Assert.True(Driven() < 300f);
        SceneFixture.Tap(POP + "UIReviveForm/Close");
        // Retry gets one frame. The test then waits for the old GameUIMediator to go, because
        // otherwise Raced would see it and return before the new race is loaded.
        SceneFixture.Tap(POP + "UIFailedForm/Retry", 1);
        SceneFixture.RunUntil(delegate { return !Facade.Instance.HasMediator("GameUIMediator"); }, 60);
        Raced();
        Assert.False(PlayerCar.failed || SceneFixture.Shown(POP + "UIFailedForm"));
        Assert.Equal(level, Player.ChoseLevelId);
    }

    [Theory]
    [InlineData(Game.GameMode.Level, "UIReviveForm", "UIFailedForm")]
    [InlineData(Game.GameMode.Arena, "UIArenaReviveForm", "UIArenaFailedForm")]
    public void OutOfGasADeclinedReviveEndsTheRace(Game.GameMode mode, string revive, string end)
    {
        Race(mode, 0);
        // The race runs for three seconds, then gas 0.01 runs out within five frames.
        EngineHost.RunSeconds(3f);
        PlayerCar.instance.gas = 0.01f;
        EngineHost.RunFrames(5);
        Assert.True(SceneFixture.Shown(POP + revive));
        SceneFixture.Tap(POP + revive + "/Close");
        Assert.True(SceneFixture.Shown(POP + end));
    }

    [Fact]
    public void AnEndlessRunFromTheMainFormGoesUntilTheGasIsOutAndMovesTheEndlessMissions()
    {
        int onceDis = (int)DailyMissionManager.DailyMissionType.DMT_EndlessOnceDis;
        int totalDis = (int)DailyMissionManager.DailyMissionType.DMT_EndlessTotalDis;
        int onceScore = (int)DailyMissionManager.DailyMissionType.DMT_EndlessOnceScore;
        // Progress starts at 5 for the once-distance mission and 10 for the total, to tell a
        // replaced value from an added one.
        PlayerData.UpdateDailyMissionProgress(onceDis, SALT + 5);
        PlayerData.UpdateDailyMissionProgress(totalDis, SALT + 10);
        int power = PlayerData.Power;
        SceneFixture.Tap(UI + "UIMainForm/Endless", 5);
        SceneFixture.Tap(POP + "UIEndlessReadyForm/Start", 1);
        Raced();
        // Starting the run takes GameConfig.ENDLESS_USE_POWER from the power.
        Assert.Equal(power - GameConfig.ENDLESS_USE_POWER + SALT, PlayerData.Power);
        float road = 0f;
        // The road length is the sum of every loaded scene's spline. Driving 5 m past it shows
        // that the scenes are reused ahead of the car.
        foreach (Scene scene in GameObject.Find("/Game").transform.GetComponentsInChildren<Scene>()) road += scene.spline.Length;
        SceneFixture.RunUntil(delegate { return Driven() > road + 5f; }, 60 * 60);      // the endless road has no end
        PlayerCar.instance.gas = 0.01f;
        EngineHost.RunSeconds(1f);
        Assert.True(SceneFixture.Shown(POP + "UIReviveForm"));
        // The distance is read in whole metres, and the score with its SALT, before the revive is
        // declined.
        int metres = (int)Driven(), score = UIGameForm.Instance.GameScore;
        SceneFixture.Tap(POP + "UIReviveForm/Close");
        // The complete form shows the score without SALT, and it is also the best, since it is
        // stored as EndlessBestScore.
        Assert.Equal((score - SALT).ToString(), SceneFixture.Text(POP + "UIEndlessCompleteForm/Score"));
        Assert.Equal((score - SALT).ToString(), SceneFixture.Text(POP + "UIEndlessCompleteForm/Best"));
        Assert.Equal(score, PlayerData.EndlessBestScore);
        // Progress stops at a mission's target (plus SALT).
        DailyMissionManager.DailyMission[] missions = DailyMissionManager.Instance.MissionArr.ToArray();
        // The once mission takes this run's metres, not 5 plus them, while the total adds to its
        // 10. Worked: 800 m against a target of 500 gives SALT + 500.
        Assert.Equal(System.Math.Min(SALT + metres, missions[onceDis].TargetNum + SALT), PlayerData.DailyMissionProgressArr[onceDis]);
        Assert.Equal(System.Math.Min(SALT + 10 + metres, missions[totalDis].TargetNum + SALT), PlayerData.DailyMissionProgressArr[totalDis]);
        Assert.Equal(System.Math.Min(score, missions[onceScore].TargetNum + SALT), PlayerData.DailyMissionProgressArr[onceScore]);
    }

    [Fact]
    public void ADeclinedReviveRecommendsAtItsRateAndTheRecommendsCloseEndsTheRace()
    {
        // Level 4 is given the unlocked state before the race, the setup in which the declined
        // revive leads to the recommend form.
        PlayerData.UpdateLevels(4, PlayerData.LEVEL_DATA_STATE, PlayerData.LEVEL_UNLOCK);
        Race(Game.GameMode.Level, 0);
        PlayerCar.instance.gas = 0.01f;
        EngineHost.RunFrames(5);
        UnityEngine.Random.InitState(1);        // its draw (0.25) is under RECOMMEND_RATE
        SceneFixture.Tap(POP + "UIReviveForm/Close");
        Assert.True(SceneFixture.Shown(POP + "UIRecommendForm"));
        Assert.False(SceneFixture.Shown(POP + "UIFailedForm"));
        // The wait of two seconds lets the recommend form accept taps.
        EngineHost.RunSeconds(2f);
        SceneFixture.Tap(POP + "UIRecommendForm/Close", 5);
        Assert.False(SceneFixture.Shown(POP + "UIRecommendForm"));
        Assert.True(SceneFixture.Shown(POP + "UIFailedForm"));
    }

    [Fact]
    public void ContinueWithTooFewCoinsOffersCoinsOverTheReviveForm()
    {
        Race(Game.GameMode.Level, 0);
        PlayerCar.instance.gas = 0.01f;
        EngineHost.RunFrames(5);
        // Continue with the starting coins cannot pay, so the coin offer opens and becomes the
        // current popup.
        SceneFixture.Tap(POP + "UIReviveForm/Continue", 5);
        Assert.True(GameUIMediator.isCurrentTransform(GameObject.Find(POP + "UIBuyCoinsForm").transform));
        EngineHost.PressKey(KeyCode.Escape);     // Escape closes only the offer on top
        EngineHost.RunFrames(40);
        Assert.False(SceneFixture.Shown(POP + "UIBuyCoinsForm"));
        Assert.True(SceneFixture.Shown(POP + "UIReviveForm"));
        Assert.True(PlayerCar.failed);
    }

    [Fact]
    public void TheReviveFormsOfferIsAnsweredUnpaidUnlessPaid()
    {
        Race(Game.GameMode.Level, 0);           // no coins for an upgrade: a locked car or driver is offered
        // A fixed seed fixes which locked car or driver the form offers.
        Random.InitState(1);
        PlayerCar.instance.gas = 0.01f;
        EngineHost.RunFrames(5);
        int owned = PlayerData.UnlockedCars() + PlayerData.UnlockedRoles();
        // Unpaid, the tap leaves the offer up and the count of owned cars and drivers unchanged.
        SceneFixture.Tap(POP + "UIReviveForm/Up/Up", 5);
        Assert.True(SceneFixture.Shown(POP + "UIReviveForm/Up"));
        Assert.Equal(owned, PlayerData.UnlockedCars() + PlayerData.UnlockedRoles());
        // Only the next purchase is paid, so the second tap buys exactly one car or driver.
        EngineHost.PayNextPurchase();
        SceneFixture.Tap(POP + "UIReviveForm/Up/Up", 5);
        Assert.False(SceneFixture.Shown(POP + "UIReviveForm/Up"));
        Assert.Equal(owned + 1, PlayerData.UnlockedCars() + PlayerData.UnlockedRoles());
        Assert.True(SceneFixture.Shown(POP + "UIReviveForm"));
    }

    [Fact]
    public void TheUpgradePopupOpensOverTheReviveFormAndGoesBackToIt()
    {
        PlayerData.UpdateCoins(SALT + 6000);    // an upgrade is in reach: the revive form offers it
        Race(Game.GameMode.Level, 0);
        PlayerCar.instance.gas = 0.01f;
        EngineHost.RunFrames(5);
        // The upgrade popup replaces the revive form and shows the player's car 0 on the platform.
        SceneFixture.Tap(POP + "UIReviveForm/Up/Up", 5);
        Assert.False(SceneFixture.Shown(POP + "UIReviveForm"));
        Assert.True(SceneFixture.Shown(POP + "UIUpgradeCarForm"));
        Assert.True(SceneFixture.Shown("/CarsAndRoles/Platform/Cars/PlayerCar0"));
        SceneFixture.Tap(POP + "UIUpgradeCarForm/Close", 5);
        Assert.False(SceneFixture.Shown(POP + "UIUpgradeCarForm"));
        Assert.True(SceneFixture.Shown(POP + "UIReviveForm"));
    }

    [Fact]
    public void ATestDriveShowsTheRecommendPopupAndCallsBackOnClose()
    {
        // Level 3 is given the unlocked state before the test drive.
        PlayerData.UpdateLevels(3, PlayerData.LEVEL_DATA_STATE, PlayerData.LEVEL_UNLOCK);
        Race(Game.GameMode.Level, 0);
        bool back = false;
        // The test drive of car 2 takes a callback, which the close below must run.
        RecommendManager.TestDrive(2, delegate { back = true; });
        EngineHost.RunFrames(5);
        Assert.Equal(DTCarsData.Instance.carsData[2].Name, SceneFixture.Text(POP + "UIRecommendForm/Cars/CarName"));
        Assert.True(SceneFixture.Shown("/CarsAndRoles/Platform/Cars/PlayerCar2"));
        EngineHost.RunSeconds(2f);              // taps wait two seconds after it shows
        SceneFixture.Tap(POP + "UIRecommendForm/Close", 5);
        Assert.True(back);
        Assert.False(SceneFixture.Shown(POP + "UIRecommendForm"));
    }

    [Fact]
    public void APaidArenaReviveGoesOnWithAFullTank()
    {
        Race(Game.GameMode.Arena, 0);
        PlayerCar.instance.gas = 0.01f;
        EngineHost.RunFrames(5);
        // The purchase is paid before the tap, so the arena revive goes through.
        EngineHost.PayNextPurchase();
        SceneFixture.Tap(POP + "UIArenaReviveForm/Revive", 5);
        Assert.False(SceneFixture.Shown(POP + "UIArenaReviveForm"));
        Assert.False(PlayerCar.failed);
        // The revive refills the tank to within 1 of maxGas.
        Assert.True(PlayerCar.instance.gas > PlayerCar.instance.maxGas - 1f);
    }

    [Fact]
    public void ATowerDefencePropIsAddedOnlyWhenItsBillingIsPaid()
    {
        Race(Game.GameMode.Level, 0);
        int missiles = PlayerData.TowerDefanceMissile, shields = PlayerData.TowerDefanceSheild;
        // The notification opens the shield offer directly, without any button.
        Facade.Instance.SendNotification(NorvaDex.Constant.NotificationName.POPUP_BUY_SHIELD);
        // An unpaid Buy leaves the shields as they were and the form open.
        SceneFixture.Tap(POP + "UIBuyTFPropsForm/Buy", 5);
        Assert.Equal(shields, PlayerData.TowerDefanceSheild);
        EngineHost.PayNextPurchase();
        SceneFixture.Tap(POP + "UIBuyTFPropsForm/Buy", 5);
        Assert.Equal(shields + 1, PlayerData.TowerDefanceSheild);
        // The shield purchase adds no missile, and the form closes after the paid buy.
        Assert.Equal(missiles, PlayerData.TowerDefanceMissile);
        Assert.False(SceneFixture.Shown(POP + "UIBuyTFPropsForm"));
    }
}
