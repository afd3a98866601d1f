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
    private static void Race(Game.GameMode mode, int level)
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

    [Theory]
    [InlineData(Game.GameMode.Level, "UIPauseForm")]
    [InlineData(Game.GameMode.Endless, "UIEndlessPauseForm")]
    [InlineData(Game.GameMode.Arena, "UIArenaPauseForm")]
    public void PauseShowsTheFormOfTheModeAndStopsTheRace(Game.GameMode mode, string form)
    {
        Race(mode, 0);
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
    [InlineData(Game.GameMode.Level, "UIReviveForm", "UIFailedForm")]
    [InlineData(Game.GameMode.Endless, "UIReviveForm", "UIEndlessCompleteForm")]
    [InlineData(Game.GameMode.Arena, "UIArenaReviveForm", "UIArenaFailedForm")]
    public void OutOfGasADeclinedReviveEndsTheRace(Game.GameMode mode, string revive, string end)
    {
        Race(mode, 0);
        EngineHost.RunSeconds(3f);
        PlayerCar.instance.gas = 0.01f;
        EngineHost.RunFrames(5);
        Assert.True(SceneFixture.Shown(POP + revive));
        SceneFixture.Tap(POP + revive + "/Close");
        Assert.True(SceneFixture.Shown(POP + end));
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
}
