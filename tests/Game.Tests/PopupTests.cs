/*
 * Opens popups of the UI scene by sending their U3DNotice through the Facade, clicks their buttons
 * by path and checks PlayerData and the labels. The constructor starts the scene, and xUnit builds
 * one instance per test, so every test begins from a fresh start. PlayerData stores its counts
 * offset by SALT, which SetCoins adds, and purchases go through only after
 * EngineHost.PayNextPurchase. AssertGrants checks lottery results against the form's
 * LotteryDataManger tables and against the coins and pet food they add.
 */
using System;
using System.IO;
using NorvaDex.Patterns;
using UnityEngine;
using Xunit;

// The popups of the UI scene: upgrade, lottery, arena, rank, daily missions, sign-in and the buy forms.
public class PopupTests
{
    const int SALT = PlayerData.SALT;

    public PopupTests()
    {
        SceneFixture.Start();
    }

    static Transform Open(U3DNotice notice, string form)
    {
        // The form is looked up right after the notification with no frame run, and
        // GameObject.Find sees only active objects, so the popup must be shown at once.
        Facade.Instance.SendNotification((int)notice);
        return GameObject.Find(SceneFixture.POP + form).transform;
    }

    static void Click(Transform form, string path)
    {
        // Click must report that it reached the button, and a false return fails the test.
        Assert.True(Commands.Click(form.Find(path).gameObject));
    }

    static string Text(Transform form, string path)
    {
        return form.Find(path).GetComponent<UILabel>().text;
    }

    static void SetCoins(int coins)
    {
        // The value is stored plus SALT, as PlayerData keeps it, so 0 coins is stored as SALT.
        PlayerData.UpdateCoins(SALT + coins);
    }

    [Fact]
    public void UpgradeSpendsTheCostUpToMax()
    {
        Transform form = Open(U3DNotice.U3DUpgradeCarForm, "UIUpgradeCarForm");
        Assert.Equal("0/5", Text(form, "Speed/Level"));
        Assert.Equal("250", Text(form, "Speed/Cost"));   // 1000 / 2 - 250 at level 0
        // One short of 250: there is no upgrade, no coins are taken, and the coins offer opens.
        SetCoins(249);
        Click(form, "Speed/Upgrade");
        Assert.Equal(SALT, PlayerData.CarsData[0, 1]);
        Assert.Equal(SALT + 249, PlayerData.Coins);
        Transform offer = GameObject.Find(SceneFixture.POP + "UIBuyCoinsForm").transform;   // short: the coin offer
        Click(offer, "Close");
        SetCoins(250);
        Click(form, "Speed/Upgrade");
        // At 250 the level rises to 1, the coins fall to 0 and the next cost reads 1000.
        Assert.Equal(SALT + 1, PlayerData.CarsData[0, 1]);
        Assert.Equal(SALT, PlayerData.Coins);
        Assert.Equal("1000", Text(form, "Speed/Cost"));

        EngineHost.PayNextPurchase();
        // UpgradeMax is a purchase, so it is paid first, and two frames later all four abilities
        // are at max.
        Click(form, "UpgradeMax");
        EngineHost.RunFrames(2);
        for (int i = 0; i < 4; i++) Assert.True(PlayerData.IsCarUpgradeMax(0, (DTCarsData.CarsAbility)i));
        Assert.Equal("MAX", Text(form, "Gas/Cost"));
        SetCoins(100000);
        // At max the upgrade does nothing even with 100000 coins: gas stays at 5 and no coins are
        // spent.
        Click(form, "Gas/Upgrade");
        Assert.Equal(SALT + 5, PlayerData.CarsData[0, 2]);
        Assert.Equal(SALT + 100000, PlayerData.Coins);
    }

    // Each line of Result ("Coins x500") is a reward of one of the form's lottery tables, and the coins (from coins)
    // and pet food (from food) have grown by those lines.
    static void AssertGrants(Transform form, int coins, int[] food)
    {
        // One slot per reward type: index 0 holds coins and 1 to 4 the four pet foods, as the
        // checks below read them.
        int[] got = new int[5];
        foreach (string line in Text(form, "Result").Split('\n'))
        {
            // A line such as "Coins x500" splits into the type name and 500; Enum.Parse throws on
            // a name that is not a LotteryResultType.
            string[] r = line.Split(new string[] { " x" }, StringSplitOptions.None);
            UILotteryForm.LotteryResultType type = (UILotteryForm.LotteryResultType)Enum.Parse(typeof(UILotteryForm.LotteryResultType), r[0]);
            int value = int.Parse(r[1]);
            // The line must match a reward of that type and value in one of the tables.
            Assert.Contains(form.GetComponent<LotteryDataManger>().Tables, delegate (LotteryDataManger.Table t)
            {
                int i = Array.IndexOf(t.RewardType, type);
                return i >= 0 && t.RewardValue[i] == value;
            });
            got[(int)type] += value;
        }
        // With coins 0 and a draw of Coins x500, the expected total is SALT + 500.
        Assert.Equal(SALT + coins + got[0], PlayerData.Coins);
        for (int i = 0; i < 4; i++) Assert.Equal(food[i] + got[i + 1], PlayerData.PetsFood[i]);
    }

    [Fact]
    public void DrawsFollowTheTables()
    {
        Transform form = Open(U3DNotice.U3DLotteryForm, "UILotteryForm");
        foreach (int seed in new int[] { 1, 2, 4 })   // coins; pet food 0 at the edge; table 2's food 3
        {
            int[] food = (int[])PlayerData.PetsFood.Clone();
            // Each round makes the draw free and zeroes the coins, so the result alone changes
            // them.
            UILotteryForm.IsFreeLottery = true;
            SetCoins(0);
            // A fixed seed fixes which rewards the draw gives.
            UnityEngine.Random.InitState(seed);
            Click(form, "Once");
            AssertGrants(form, 0, food);
        }
    }

    [Fact]
    public void TenDrawsCostTheLotteryCost()
    {
        Transform form = Open(U3DNotice.U3DLotteryForm, "UILotteryForm");
        int[] food = (int[])PlayerData.PetsFood.Clone();
        // Coins are expected to equal only what was drawn, so the ten draws cost exactly the 5000.
        SetCoins(5000);
        UnityEngine.Random.InitState(7);
        Click(form, "Ten");
        AssertGrants(form, 0, food);
        Assert.Equal(10, Text(form, "Result").Split('\n').Length);
    }

    [Fact]
    public void FreeDrawOnlyOncePerInterval()
    {
        // U3DStartGame sets IsFreeLottery from the stored free time.
        Facade.Instance.SendNotification((int)U3DNotice.U3DStartGame);   // the garage reads the free time
        Assert.True(UILotteryForm.IsFreeLottery);
        Transform form = Open(U3DNotice.U3DLotteryForm, "UILotteryForm");
        Assert.Equal("FREE", Text(form, "Once/Label"));
        // This uses the free draw, so the next Once costs 500.
        Click(form, "Once");
        int[] food = (int[])PlayerData.PetsFood.Clone();
        SetCoins(500);
        UnityEngine.Random.InitState(5);
        Click(form, "Once");
        AssertGrants(form, 0, food);                                     // the 500 went on it
        // After the free draw, the next U3DStartGame turns the flag off.
        Facade.Instance.SendNotification((int)U3DNotice.U3DStartGame);
        Assert.False(UILotteryForm.IsFreeLottery);
        // Moving the stored free time back 21600 s, six hours (plus SALT, as it is stored), makes
        // the next check free again.
        PlayerData.UpdateLotteryFreeTime(DateTime.Now.Ticks - 21600L * TimeSpan.TicksPerSecond + SALT);
        Facade.Instance.SendNotification((int)U3DNotice.U3DStartGame);
        Assert.True(UILotteryForm.IsFreeLottery);
    }

    [Fact]
    public void ArenaOpponentsAreKeptAndARefreshCostsCoins()
    {
        Transform form = Open(U3DNotice.U3DArenaMatchForm, "UIArenaMatcheForm");
        // The opponents are made when the form opens, kept in PlayerData and saved to PlayerPrefs.
        ArenaPlayer[] kept = PlayerData.ArenaPlayers;
        Assert.NotEqual("", kept[2].Name);
        Assert.Equal(kept[0].Name, Text(form, "Player0/Name"));
        Assert.Equal(kept[1].Name, PlayerPrefs.GetString("arena_players1name"));
        Click(form, "Close");
        Open(U3DNotice.U3DArenaMatchForm, "UIArenaMatcheForm");
        // Reopening keeps the same array instance rather than drawing new opponents.
        Assert.Same(kept, PlayerData.ArenaPlayers);

        SetCoins(999);
        // 999 coins is short of the 1000 a refresh costs, so the array is unchanged.
        Click(form, "Refresh");
        Assert.Same(kept, PlayerData.ArenaPlayers);
        SetCoins(1000);
        Click(form, "Refresh");
        // At 1000 the refresh makes a new array, spends all 1000 coins and relabels the form.
        Assert.NotSame(kept, PlayerData.ArenaPlayers);
        Assert.Equal(SALT, PlayerData.Coins);
        Assert.Equal(PlayerData.ArenaPlayers[0].Name, Text(form, "Player0/Name"));
    }

    [Fact]
    public void RankListShowsTheCloudEntries()
    {
        string old = Environment.GetEnvironmentVariable("IVYCLOUD_DIR");
        // A unique folder holds two leaderboard entries; IVYCLOUD_DIR points the rank form at it
        // and is restored, and the folder deleted, even if the form fails.
        string dir = Path.Combine(Path.GetTempPath(), "popups-cloud-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        File.WriteAllText(Path.Combine(dir, "leaderboard_endless.json"), "[{\"n\":\"Ann\",\"s\":300},{\"n\":\"Bob\",\"s\":200}]");
        Environment.SetEnvironmentVariable("IVYCLOUD_DIR", dir);
        try
        {
            Facade.Instance.SendNotification((int)U3DNotice.U3DRankForm);
            // Two frames let the list fill before it is read.
            EngineHost.RunFrames(2);
            Transform form = GameObject.Find(SceneFixture.POP + "UIRankForm").transform;
            // Each entry shows its rank, its name, two spaces and its score, in the order of the
            // file.
            Assert.Equal("1. Ann  300\n2. Bob  200", Text(form, "List"));
        }
        finally
        {
            Environment.SetEnvironmentVariable("IVYCLOUD_DIR", old);
            Directory.Delete(dir, true);
        }
    }

    [Fact]
    public void ActivenessRewardIsTakenOnce()
    {
        PlayerData.UpdateCurrentActiveness(SALT + 60);     // points 30, 60, 100, 150
        // Before the form opens, CheckReward reports 0; after reward 0 is taken it reports 1.
        Assert.Equal(0, UIDailyMissionForm.CheckReward());
        Transform form = Open(U3DNotice.U3DDailyMissionForm, "UIDailyMissionForm");
        Assert.Equal("30 GET", Text(form, "Reward0/Label"));
        SetCoins(0);
        // Reward2 needs 100 points and only 60 are held, so this click gives nothing; Reward0, at
        // 30 points, gives 2000 coins.
        Click(form, "Reward2");
        Click(form, "Reward0");
        Assert.Equal(SALT + 2000, PlayerData.Coins);
        Assert.Equal(1, UIDailyMissionForm.CheckReward());
        // A second click on a reward already taken gives nothing, and its label turns to TAKEN.
        Click(form, "Reward0");
        Assert.Equal(SALT + 2000, PlayerData.Coins);
        Assert.Equal("30 TAKEN", Text(form, "Reward0/Label"));
    }

    [Fact]
    public void SignInRewardOnceADay()
    {
        Transform form = Open(U3DNotice.U3DDailyRewardForm, "UIDailyRewardForm");
        Assert.Equal("Coins x500", Text(form, "Reward"));
        SetCoins(0);
        Click(form, "Sign");
        // A second click on the same day gives nothing, so the 500 coins come only once.
        Click(form, "Sign");
        Assert.Equal(SALT + 500, PlayerData.Coins);
        Assert.Equal("SIGNED", Text(form, "Sign/Label"));
        PlayerData.UpdateLastSignDay(PlayerData.LastSignDay - 1);   // a day later: the first week's pet
        Click(form, "Sign");
        // The next day's sign-in hatches pet 1 and moves the progress to 2.
        Assert.True(PlayerData.IsPetHatch[1]);
        Assert.Equal(SALT + 2, PlayerData.DailyRewardProgress);
    }

    [Fact]
    public void TimeRewardIsGivenWhenDueAndThenWaitsItsNextTime()
    {
        Transform form = Open(U3DNotice.U3DTimeRewardForm, "UITimeRewardForm");
        SetCoins(0);
        PlayerData.UpdateTimeRewardInterval(GameConfig.TIME_REWARD_TIME[0]);   // the first one's wait is over
        Click(form, "Get");
        // The first reward's coins are granted and the progress moves to 1; a second Get straight
        // after gives nothing, since the next wait has begun.
        Assert.Equal(GameConfig.TIME_REWARD_LIST[0, 0, 1], PlayerData.Coins);
        Assert.Equal(SALT + 1, PlayerData.TimeRewardProgress);
        Click(form, "Get");
        Assert.Equal(GameConfig.TIME_REWARD_LIST[0, 0, 1], PlayerData.Coins);
        Assert.Equal(SALT + 1, PlayerData.TimeRewardProgress);
    }

    [Fact]
    public void BuyButtonPaysOnlyWhenPaid()
    {
        Transform form = Open(U3DNotice.U3DBuyCoinsForm, "UIBuyCoinsForm");
        SetCoins(0);
        // Unpaid, the coins stay at 0 even after two frames.
        Click(form, "Coin20000");
        EngineHost.RunFrames(2);
        Assert.Equal(SALT, PlayerData.Coins);
        EngineHost.PayNextPurchase();
        // Paid, the 20000 coins arrive and the form closes itself.
        Click(form, "Coin20000");
        EngineHost.RunFrames(2);
        Assert.Equal(SALT + 20000, PlayerData.Coins);
        Assert.False(form.gameObject.activeSelf);
    }
}
