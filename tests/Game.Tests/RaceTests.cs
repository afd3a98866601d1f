using NorvaDex.Patterns;
using UnityEngine;
using Xunit;

// The race scene Game_EN: the car on the road, the HUD, and the popups of GameUIMediator.
public class RaceTests
{
    const int SALT = PlayerData.SALT;
    const string UI = SceneFixture.UI, POP = SceneFixture.POP, HUD = UI + "UIGameForm/";

    public RaceTests()
    {
        SceneFixture.Start();
        PlayerData.UpdateIsGuiding(false);
    }

    // The race of that mode and level, loaded as U3DGame loads it.
    internal static void Race(Game.GameMode mode, int level)
    {
        Game.gameMode = mode;
        Player.ChoseLevelId = level;
        Facade.Instance.SendNotification((int)U3DNotice.U3DGame);
        Raced();
    }

    private static void Raced()
    {
        SceneFixture.RunUntil(delegate { return Facade.Instance.HasMediator("GameUIMediator") && PlayerCar.isReady; }, 60);
    }

    private static float Driven()
    {
        return Game.distance + PlayerCar.curSplineDis;
    }

    [Fact]
    public void TheCarDrivesAlongTheRoadAndTheDistanceGrows()
    {
        Race(Game.GameMode.Level, 0);
        EngineHost.RunSeconds(12f);
        Assert.InRange(Driven(), 115f, 125f);
        Assert.Equal(PlayerCar.instance.getCurScene(), GameObject.Find("/Game/Scene1").GetComponent<Scene>());
        Assert.InRange(PlayerCar.instance.trans.position.z, 115f, 125f);
        Assert.Equal(((int)Driven()) + "m", SceneFixture.Text(HUD + "Distance"));
        Assert.InRange(UIGameForm.Instance.GameTime - SALT, 11, 12);
    }

    [Fact]
    public void ALevelIsPlayedInTheModeOfItsMissions()
    {
        Game.gameMode = Game.GameMode.Rand;
        Player.ChoseLevelId = 3;                // a prop race
        Game.readData();
        Assert.Equal(Game.GameMode.Level, Game.gameMode);
        Assert.True(Game.propRacing);
        Player.ChoseLevelId = 6;                // catch the enemy
        Game.readData();
        Assert.Equal(Game.GameMode.Rand, Game.gameMode);
        Assert.False(Game.propRacing);
        Game.gameMode = Game.GameMode.Endless;
        Game.readData();
        Assert.Equal(Game.GameMode.Endless, Game.gameMode);
    }

    [Theory]
    [InlineData(Game.GameMode.Level, 0, "UIPauseForm")]
    [InlineData(Game.GameMode.Level, 6, "UIPauseForm")]    // a catch level, played in Rand mode
    [InlineData(Game.GameMode.Endless, 0, "UIEndlessPauseForm")]
    [InlineData(Game.GameMode.Arena, 0, "UIArenaPauseForm")]
    public void PauseShowsTheFormOfTheModeAndStopsTheRace(Game.GameMode mode, int level, string form)
    {
        Race(mode, level);
        EngineHost.RunSeconds(1f);
        SceneFixture.Tap(HUD + "Pause");
        Assert.True(SceneFixture.Shown(POP + form));
        float driven = Driven();
        EngineHost.RunSeconds(2f);
        Assert.Equal(driven, Driven());
        SceneFixture.Tap(POP + form + "/Close", 60);
        Assert.False(SceneFixture.Shown(POP + form));
        Assert.True(Driven() > driven);
    }

    [Fact]
    public void ALevelStartedOnTheMapIsRacedAndItsStarsShowOnTheMap()
    {
        int coins = PlayerData.Coins;
        SceneFixture.Tap(UI + "UIMainForm/Start", 60);
        SceneFixture.Tap(UI + "UISelectCarForm/GoToMap", 30);
        SceneFixture.Tap(UI + "UIBigMapForm/Levels/Level0", 5);
        SceneFixture.Tap(POP + "UIReadyForm/Start", 1);
        Raced();
        Transform popups = GameObject.Find(POP).transform;
        Assert.Null(popups.Find("UIEndlessPauseForm"));
        Assert.Null(popups.Find("UIArenaReviveForm"));
        Assert.NotNull(popups.Find("UIPauseForm"));
        SceneFixture.RunUntil(delegate { return SceneFixture.Shown(POP + "UIVictoryForm"); }, 2000);
        // Drive 200 m and within 130 s are done (bits 0 and 2); 10 coins are not.
        Assert.Equal(SALT + 5, PlayerData.LevelData[0, PlayerData.LEVEL_DATA_STATE]);
        int done = PlayerData.LevelData[0, PlayerData.LEVEL_DATA_STATE] - SALT, reward = 0;
        for (int i = 0; i < 3; i++) if ((done >> i & 1) == 1) reward += LevelMissionManager.GetInstace().GetLevelMission(0, i).Reward;
        Assert.True(reward > 0);                // the coins of the missions done
        Assert.Equal(coins + reward, PlayerData.Coins);
        SceneFixture.Tap(POP + "UIVictoryForm/Close", 120);
        string level = UI + "UIBigMapForm/Levels/Level";
        Assert.True(SceneFixture.Shown(level + "0/Star/Star2"));
        Assert.Equal(Color.black, GameObject.Find(level + "0/Star/Star3").GetComponent<UISprite>().color);
        Assert.False(SceneFixture.Shown(level + "1/Lock"));
        Assert.True(SceneFixture.Shown(level + "2/Lock"));
    }

    [Fact]
    public void ATimeOutOffersARevivePaidWithCoins()
    {
        PlayerData.UpdateCoins(SALT + 6000);
        Race(Game.GameMode.Level, 0);
        UIGameForm.Instance.GameTime = SALT + 150;
        EngineHost.RunSeconds(1.5f);
        Assert.True(SceneFixture.Shown(POP + "UIReviveForm"));
        Assert.True(PlayerCar.failed);
        float driven = Driven();
        SceneFixture.Tap(POP + "UIReviveForm/Continue");
        Assert.False(SceneFixture.Shown(POP + "UIReviveForm"));
        Assert.Equal(SALT + 1000, PlayerData.Coins);
        EngineHost.RunSeconds(2f);
        Assert.True(Driven() > driven + 15f);
        Assert.False(SceneFixture.Shown(POP + "UIReviveForm"));
    }

    [Theory]
    [InlineData(Game.GameMode.Level, 0, "UIReviveForm", "UIFailedForm")]
    [InlineData(Game.GameMode.Level, 6, "UIReviveForm", "UIFailedForm")]
    [InlineData(Game.GameMode.Endless, 0, "UIReviveForm", "UIEndlessCompleteForm")]
    [InlineData(Game.GameMode.Arena, 0, "UIArenaReviveForm", "UIArenaFailedForm")]
    public void OutOfGasADeclinedReviveEndsTheRace(Game.GameMode mode, int level, string revive, string end)
    {
        Race(mode, level);
        EngineHost.RunSeconds(3f);
        PlayerCar.instance.gas = 0.01f;
        EngineHost.RunFrames(5);
        Assert.True(SceneFixture.Shown(POP + revive));
        SceneFixture.Tap(POP + revive + "/Close");
        Assert.True(SceneFixture.Shown(POP + end));
    }

    [Fact]
    public void ADeclinedReviveRecommendsAtItsRateAndTheRecommendsCloseEndsTheRace()
    {
        PlayerData.UpdateLevels(4, PlayerData.LEVEL_DATA_STATE, PlayerData.LEVEL_UNLOCK);
        Race(Game.GameMode.Level, 0);
        PlayerCar.instance.gas = 0.01f;
        EngineHost.RunFrames(5);
        UnityEngine.Random.InitState(1);        // its draw (0.25) is under RECOMMEND_RATE
        SceneFixture.Tap(POP + "UIReviveForm/Close");
        Assert.True(SceneFixture.Shown(POP + "UIRecommendForm"));
        Assert.False(SceneFixture.Shown(POP + "UIFailedForm"));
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
        SceneFixture.Tap(POP + "UIReviveForm/Continue", 5);
        Assert.True(GameUIMediator.isCurrentTransform(GameObject.Find(POP + "UIBuyCoinsForm").transform));
        SceneFixture.Tap(POP + "UIBuyCoinsForm/Close", 5);
        Assert.False(SceneFixture.Shown(POP + "UIBuyCoinsForm"));
        Assert.True(SceneFixture.Shown(POP + "UIReviveForm"));
        Assert.True(PlayerCar.failed);
    }

    [Fact]
    public void TheReviveFormsOfferIsAnsweredUnpaidUnlessPaid()
    {
        Race(Game.GameMode.Level, 0);           // no coins for an upgrade: a locked car or driver is offered
        PlayerCar.instance.gas = 0.01f;
        EngineHost.RunFrames(5);
        int owned = PlayerData.UnlockedCars() + PlayerData.UnlockedRoles();
        SceneFixture.Tap(POP + "UIReviveForm/Up/Up", 5);
        Assert.True(SceneFixture.Shown(POP + "UIReviveForm/Up"));
        Assert.Equal(owned, PlayerData.UnlockedCars() + PlayerData.UnlockedRoles());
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
        PlayerData.UpdateLevels(3, PlayerData.LEVEL_DATA_STATE, PlayerData.LEVEL_UNLOCK);
        Race(Game.GameMode.Level, 0);
        bool back = false;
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
        EngineHost.PayNextPurchase();
        SceneFixture.Tap(POP + "UIArenaReviveForm/Revive", 5);
        Assert.False(SceneFixture.Shown(POP + "UIArenaReviveForm"));
        Assert.False(PlayerCar.failed);
        Assert.True(PlayerCar.instance.gas > PlayerCar.instance.maxGas - 1f);
    }

    [Fact]
    public void ATowerDefencePropIsAddedOnlyWhenItsBillingIsPaid()
    {
        Race(Game.GameMode.Level, 0);
        int missiles = PlayerData.TowerDefanceMissile, shields = PlayerData.TowerDefanceSheild;
        Facade.Instance.SendNotification(NorvaDex.Constant.NotificationName.POPUP_BUY_SHIELD);
        SceneFixture.Tap(POP + "UIBuyTFPropsForm/Buy", 5);
        Assert.Equal(shields, PlayerData.TowerDefanceSheild);
        EngineHost.PayNextPurchase();
        SceneFixture.Tap(POP + "UIBuyTFPropsForm/Buy", 5);
        Assert.Equal(shields + 1, PlayerData.TowerDefanceSheild);
        Assert.Equal(missiles, PlayerData.TowerDefanceMissile);
        Assert.False(SceneFixture.Shown(POP + "UIBuyTFPropsForm"));
    }
}
