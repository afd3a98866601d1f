/*
 * xUnit tests drive the game's notification facade, daily missions, coin counting, stamina growth,
 * recommendations, Spine and role sounds, the tips queue, form show and hide animations and guide
 * steps. The constructor resets the engine host before each test and clears what lives on
 * singletons and statics: named mediators, pending recommendations and the tips queue. Time only
 * moves through EngineHost.RunFrames and RunSeconds, so every timing assertion sits between two
 * such calls. Played audio is read back from EngineHost.AudioLog. Counters are written and read as
 * SALT plus the real amount.
 */
using System;
using System.Collections.Generic;
using NorvaDex.Interfaces;
using NorvaDex.Patterns;
using UnityEngine;
using Xunit;
using Recommend = RecommendManager.RecommendType;

// Notifications, daily missions, stamina, recommendations, sounds, tips, guide and form animations.
public class CoreTests
{
    /// <summary>
    /// A counter of n is stored as SALT + n, so SALT alone means zero; for example, SALT + 3000
    /// coins is 3000 coins.
    /// </summary>
    const int SALT = PlayerData.SALT;

    /// <summary>
    /// Records the name of each notification it receives and the last body, counts OnRegister
    /// calls, and reports whatever interest list Listen gave it.
    /// </summary>
    class Probe : Mediator
    {
        public List<int> got = new List<int>();
        public object body;
        public int registered;
        public int[] interests;
        public override void OnRegister() { registered++; }
        public override IList<int> ListNotificationInterests() { return interests; }
        public override void HandleNotification(INotification n) { got.Add(n.Name); body = n.Body; }
    }

    /// <summary>
    /// A second type, so its MediatorName differs from Probe's and both can be registered at once;
    /// the constructor removes both names.
    /// </summary>
    class Probe2 : Probe
    {
    }

    /// <summary>
    /// A bare BaseUI that counts completed entrance and exit animations, so the tests can check
    /// that each callback comes exactly once.
    /// </summary>
    class ProbeForm : BaseUI
    {
        public int shown, hidden;
        public override void OnClick(GameObject obj) { }
        public override void ShowAnimationEnd() { base.ShowAnimationEnd(); shown++; }
        /// <summary>
        /// The count is taken before Hide, and the form test checks that this Hide leaves the
        /// object inactive.
        /// </summary>
        public override void HideAnimationeEnd() { hidden++; Hide(); }
        public void Open()
        {
            Show();
            // The AnimatorControler children are collected only on the first Open, so opening
            // again does not add them a second time.
            if (trans == null)
            {
                trans = transform;
                AddAnimatorControlerList(trans);
            }
            PlayShowAnimation();
        }
    }

    public CoreTests()
    {
        EngineHost.Reset();
        string[] names = { "MainUIMediator", "GameUIMediator", "Probe", "Probe2" };
        // Mediators live on the Facade singleton and outlast a test, so any that an earlier test
        // registered are removed by name.
        foreach (string n in names) Facade.Instance.RemoveMediator(n);
        // Flushes a recommendation that an earlier test left waiting, so it cannot reach a probe
        // registered here.
        RecommendManager.SendNotifications();
        TipsManager.StopShowTips();
    }

    static Probe Listen(Probe p, params int[] names)
    {
        // The interests are stored before registration, and the same probe is returned so that
        // tests can keep a handle on it.
        p.interests = names;
        Facade.Instance.RegisterMediator(p);
        return p;
    }

    /// <summary>
    /// Returns the label rather than the manager, because the tests judge tips only by the label's
    /// text and active state.
    /// </summary>
    static UILabel MakeTips()
    {
        GameObject tips = new GameObject("TipsManager");
        GameObject label = new GameObject("Label");
        label.transform.parent = tips.transform;
        tips.AddComponent<TipsManager>();
        return label.AddComponent<UILabel>();
    }

    static AudioClip Clip(string name)
    {
        // A one-second mono clip: 44100 samples at 44100 Hz, not streamed.
        return AudioClip.Create(name, 44100, 1, 44100, false);
    }

    static void MakeAudio()
    {
        GameObject go = new GameObject("AudioPlayer");
        // The object stays inactive while the clip arrays are filled. In Unity, a component added
        // to an inactive object does not wake until the object is activated, so its clips are
        // already set when it does.
        go.SetActive(false);
        AudioPlayer a = go.AddComponent<AudioPlayer>();
        a.musicClips = new AudioClip[] { Clip("bgm"), Clip("win") };
        a.soundClips = new AudioClip[] { Clip("ding") };
        go.SetActive(true);
    }

    [Fact]
    public void NotificationReachesOnlyTheMediatorsThatListItUntilRemoved()
    {
        // Probe a listens to 1 and to U3DBuyCoinsForm, while b listens only to U3DBuyCoinsForm.
        Probe a = Listen(new Probe(), 1, (int)U3DNotice.U3DBuyCoinsForm);
        Probe b = Listen(new Probe2(), (int)U3DNotice.U3DBuyCoinsForm);
        Assert.Equal(1, a.registered);
        Assert.NotEqual(a.MediatorName, b.MediatorName);

        ((INotifier)Facade.Instance).SendNotification(1, 7);
        Assert.Equal(7, a.body);
        // The assertions below hold only if getFreeGold sends U3DBuyCoinsForm, which reaches both
        // probes.
        Global.getFreeGold();
        Assert.Equal(new[] { 1, (int)U3DNotice.U3DBuyCoinsForm }, a.got);
        Assert.Equal(new[] { (int)U3DNotice.U3DBuyCoinsForm }, b.got);

        Facade.Instance.RemoveMediator(a.MediatorName);
        Assert.False(Facade.Instance.HasMediator("Probe"));
        Facade.Instance.SendNotification((int)U3DNotice.U3DBuyCoinsForm);
        // a stays at 2 after removal, while b gains the notification sent after a was removed.
        Assert.Equal(2, a.got.Count);
        Assert.Equal(2, b.got.Count);
    }

    [Fact]
    public void DailyMissionSavesProgressAndCompletesOnceWithATip()
    {
        UILabel label = MakeTips();
        // Progress and activeness both start at zero, which is SALT.
        PlayerData.DailyMissionProgressArr[0] = SALT;
        PlayerData.CurrentActivess = SALT;
        DailyMissionManager m = DailyMissionManager.Instance;

        // The first step is saved to PlayerPrefs at once but earns no activeness, since the
        // mission is not yet complete.
        m.UpdateMission(0, SALT + 1);
        Assert.Equal(SALT + 1, PlayerPrefs.GetInt("daily_mission_progress_arr0"));
        Assert.Equal(SALT, PlayerData.CurrentActivess);

        m.UpdateMission(0, SALT + 5);
        m.UpdateMission(0, SALT + 9);
        // The report of 9 is cut down to TargetNum, and the mission's Activeness is added only
        // once, on completion.
        Assert.Equal(SALT + m.MissionArr[0].TargetNum, PlayerData.DailyMissionProgressArr[0]);
        Assert.Equal(SALT + m.MissionArr[0].Activeness, PlayerData.CurrentActivess);
        EngineHost.RunFrames(1);
        // The completion tip appears one frame later, and the label is hidden again within 2 s.
        Assert.Equal(m.MissionArr[0].Describe + ",complete!", label.text);
        EngineHost.RunSeconds(2f);
        Assert.False(label.gameObject.activeSelf);
    }

    [Fact]
    public void CoinsGainedAndSpentAdvanceTheCoinMissions()
    {
        int get = (int)DailyMissions.GetCoin, use = (int)DailyMissions.UseCoin;
        PlayerData.Coins = SALT;
        PlayerData.DailyMissionProgressArr[get] = SALT;
        PlayerData.DailyMissionProgressArr[use] = SALT;
        PlayerData.CurrentActivess = SALT;

        // Worked through: 0 to 3000 is a gain of 3000; 3000 to 1000 spends 2000; 1000 to 3000
        // gains 2000 more, bringing the gained total to 5000.
        PlayerData.UpdateCoins(SALT + 3000);
        PlayerData.UpdateCoins(SALT + 1000);
        Assert.Equal(SALT + 3000, PlayerData.DailyMissionProgressArr[get]);
        Assert.Equal(SALT + 2000, PlayerData.DailyMissionProgressArr[use]);
        Assert.Equal(SALT + 1000, PlayerPrefs.GetInt("coins"));

        PlayerData.UpdateCoins(SALT + 3000);
        Assert.Equal(SALT + 5000, PlayerData.DailyMissionProgressArr[get]);
        // Reaching 5000 coins gained completes that mission and adds its 20 activeness.
        Assert.Equal(SALT + 20, PlayerData.CurrentActivess);
    }

    [Fact]
    public void StaminaGrowsOnePowerAnIntervalUpToTheCapAndCountsClosedTime()
    {
        PlayerData.IsInfinitePower = false;
        PlayerData.IsVip = false;
        PlayerData.Power = GameConfig.MAX_POWER - 2;
        PlayerData.PowerRemaindertSecends = SALT;
        PlayerData.LastUpdatePowerTime = DateTime.Now.Ticks;
        // While frames run, TimeTriger is what adds power over time.
        new GameObject("Timer").AddComponent<TimeTriger>();

        // Nothing arrives at 595 s, but one power has arrived by 605 s. With power at MAX_POWER,
        // the remainder goes back to SALT rather than keep counting.
        EngineHost.RunSeconds(595f);
        Assert.Equal(GameConfig.MAX_POWER - 2, PlayerData.Power);
        EngineHost.RunSeconds(10f);
        Assert.Equal(GameConfig.MAX_POWER - 1, PlayerData.Power);
        EngineHost.RunSeconds(1300f);
        Assert.Equal(GameConfig.MAX_POWER, PlayerData.Power);
        Assert.Equal(SALT, PlayerData.PowerRemaindertSecends);

        // 100 s gathered, then 25 minutes closed: two powers and 400 s toward the third
        PlayerData.Power = SALT + 10;
        PlayerData.PowerRemaindertSecends = SALT + 100;
        // The last update is set 1500 s in the past. Adding the 100 s already gathered gives 1600
        // s, which is 2 × 600 + 400: two powers and 400 s carried over.
        PlayerData.LastUpdatePowerTime = DateTime.Now.Ticks - 1500 * TimeSpan.TicksPerSecond;
        Player.GetInstance().InitInterval();
        Assert.Equal(SALT + 12, PlayerPrefs.GetInt("power"));
        Assert.Equal(SALT + 400, PlayerPrefs.GetInt("power_remainder_secends"));

        // VIP: one power every 300 s
        PlayerData.IsVip = true;
        // The 400 s carried over plus 500 s elapsed make 900 s. At 300 s per VIP power that is 3
        // powers, so SALT + 12 becomes SALT + 15.
        PlayerData.LastUpdatePowerTime = DateTime.Now.Ticks - 500 * TimeSpan.TicksPerSecond;
        Player.GetInstance().InitInterval();
        Assert.Equal(SALT + 15, PlayerData.Power);
    }

    [Fact]
    public void RecommendationsFollowGuideLevelsAndLocks()
    {
        Probe p = Listen(new Probe(), 12, 34);
        PlayerCar.carTrialedIdx = 0;
        PlayerData.LevelData[4, 0] = PlayerData.LEVEL_UNLOCK;
        PlayerData.IsGuiding = true;
        // During the guide, Recommend refuses at once. With level [4,0] locked, it queues nothing
        // either, so neither case reaches the probe.
        Assert.False(RecommendManager.Recommend(12));
        RecommendManager.SendNotifications();
        PlayerData.IsGuiding = false;
        PlayerData.LevelData[4, 0] = PlayerData.LEVEL_LOCKED;
        RecommendManager.Recommend(12);
        RecommendManager.SendNotifications();
        Assert.Empty(p.got);
        // otherwise the notification waits for SendNotifications, which sends it once
        PlayerData.LevelData[4, 0] = PlayerData.LEVEL_UNLOCK;
        RecommendManager.Recommend(12);
        RecommendManager.SendNotifications();
        // The second SendNotifications finds the queue empty, so 12 arrives once.
        RecommendManager.SendNotifications();
        Assert.Equal(new[] { 12 }, p.got);

        // Every role and car is owned (SALT, not LEVEL_LOCKED), so there is nothing to offer on
        // revive.
        for (int i = 0; i < 5; i++) PlayerData.RolesData[i] = SALT;
        for (int i = 0; i < 9; i++) PlayerData.CarsData[i, 0] = SALT;
        Assert.Equal(Recommend.None, RecommendManager.GetReviveRecommend());
        PlayerData.RolesData[2] = PlayerData.LEVEL_LOCKED;
        PlayerData.CarsData[5, 0] = PlayerData.LEVEL_LOCKED;
        PlayerData.CarsData[4, 0] = PlayerData.LEVEL_LOCKED; // the VIP car is never offered here
        // The pick is random, so it is drawn 20 times; the only candidates must be the locked role
        // 2 and the locked non-VIP car 5.
        for (int i = 0; i < 20; i++)
        {
            Recommend r = RecommendManager.GetReviveRecommend();
            Assert.True(r == Recommend.Role2 || r == Recommend.Car5, r.ToString());
        }

        bool called = false;
        PlayerData.LevelData[3, 0] = PlayerData.LEVEL_LOCKED;
        // With level [3,0] locked, TestDrive calls the callback at once, does not enter test-drive
        // mode and sends no new notification.
        RecommendManager.TestDrive(2, delegate { called = true; });
        Assert.True(called);
        Assert.False(RecommendManager.IsTestDrive);
        Assert.Single(p.got);
    }

    [Fact]
    public void SpineAnimationStartsAndItsSoundsPlayAfterTheirDelays()
    {
        MakeAudio();
        SpineControler s = new GameObject("Spine").AddComponent<SpineControler>();
        SpineControler.AnimationList go1 = new SpineControler.AnimationList();
        go1.spineAnimationName = "go1";
        go1.soundList = new List<SpineControler.SoundList>();
        SpineControler.SoundList ding = new SpineControler.SoundList();
        ding.SoundName = "ding";
        ding.DelayTime = 0.5f;
        SpineControler.SoundList win = new SpineControler.SoundList();
        win.SoundName = "win";
        win.DelayTime = 1f;
        win.isMusic = true;
        go1.soundList.Add(ding);
        go1.soundList.Add(win);
        s.soundAniamtionList.Add(go1);

        // ding waits 0.5 s and win 1 s after Play: nothing by 0.4 s, ding by 0.6 s, and win by 1.1
        // s.
        s.Play(0, "go1", false);
        Assert.Equal("go1", s.SpineAnimation.state.GetCurrent(0).Animation.Name);
        EngineHost.RunSeconds(0.4f);
        Assert.Empty(EngineHost.AudioLog);
        EngineHost.RunSeconds(0.2f);
        Assert.Equal(new[] { "ding" }, EngineHost.AudioLog);
        EngineHost.RunSeconds(0.5f);
        Assert.Equal(new[] { "ding", "win" }, EngineHost.AudioLog);

        // AddAnimation finds music by its index in soundNames: it must play that track
        AudioPlayer.instance.playMusic("bgm");
        // The queued go1 becomes the Next of track 0. Its sounds play again after the same delays,
        // with win played as music even though bgm was the track just set.
        s.AddAnimation(0, "go1", false, 0f);
        EngineHost.RunSeconds(1.1f);
        Assert.Equal(new[] { "ding", "win", "bgm", "ding", "win" }, EngineHost.AudioLog);
        Assert.Equal("go1", s.SpineAnimation.state.GetCurrent(0).Next.Animation.Name);
    }

    [Fact]
    public void RoleAnimationEventsPlayKnownSoundsMutedWhenSoundIsOff()
    {
        MakeAudio();
        GameObject body = new GameObject("Body");
        // The component type is looked up by name in the game assembly.
        body.AddComponent(typeof(PlayerData).Assembly.GetType("RolesAnimationEvent"));
        body.SendMessage("播放音效", "ding");
        // An unknown clip name plays nothing and leaves no entry in the log.
        body.SendMessage("播放音效", "none");
        body.SendMessage("播放音乐", "win");
        AudioPlayer.instance.updateSoundState(false);
        // With sound off, the event still plays, but it is logged as muted.
        body.SendMessage("播放音效", "ding");
        Assert.Equal(new[] { "ding", "win", "ding (muted)" }, EngineHost.AudioLog);
    }

    [Fact]
    public void TipsShowInOrderOneAtATime()
    {
        UILabel label = MakeTips();
        TipsManager.AddTip("first");
        TipsManager.AddTip(TipsManager.TipType.TipCoins, 500);
        // The tip type three past TipPetFoodMerlang is written as "Pet food 4".
        TipsManager.AddTip((TipsManager.TipType)((int)TipsManager.TipType.TipPetFoodMerlang + 3), 5);
        EngineHost.RunFrames(1);
        Assert.Equal("first", label.text);
        // Each tip stays up longer than 1.3 s but less than 1.6 s before the next one replaces it.
        EngineHost.RunSeconds(1.3f);
        Assert.Equal("first", label.text);
        EngineHost.RunSeconds(0.3f);
        Assert.Equal("+500 Coins", label.text);
        EngineHost.RunSeconds(1.5f);
        Assert.Equal("+5 Pet food 4", label.text);
        EngineHost.RunSeconds(1.6f);
        Assert.False(label.gameObject.activeSelf);

        TipsManager.AddTip("a");
        TipsManager.AddTip("b");
        EngineHost.RunFrames(1);
        // Stopping hides the label and drops "b": after 2 s the text is still "a".
        TipsManager.StopShowTips();
        EngineHost.RunFrames(1);
        Assert.False(label.gameObject.activeSelf);
        EngineHost.RunSeconds(2f);
        Assert.Equal("a", label.text);
    }

    [Fact]
    public void FormAnimationsCallTheFormBackOnceEachWay()
    {
        GameObject go = new GameObject("ProbeForm");
        ProbeForm f = go.AddComponent<ProbeForm>();
        float[] delays = { 0.2f, 0.1f, 0.5f, 0.3f };
        // Only two pieces are made, Piece0 and Piece2. Each takes its entrance and exit delay as a
        // pair from delays.
        for (int i = 0; i < 4; i += 2)
        {
            GameObject piece = new GameObject("Piece" + i);
            piece.transform.parent = go.transform;
            AnimatorControler a = piece.AddComponent<AnimatorControler>();
            a.进场动画延时 = delays[i];
            a.出场动画延时 = delays[i + 1];
        }
        // The form is hidden first, so that Open's Show is a real change of state.
        f.Hide();
        f.Open();
        // ShowAnimationEnd comes once, after the longer entrance delay of 0.5 s, not once for each
        // piece: it has not come at 0.3 s but has by 0.6 s.
        EngineHost.RunSeconds(0.3f);
        Assert.Equal(0, f.shown);
        EngineHost.RunSeconds(0.3f);
        Assert.Equal(1, f.shown);
        Assert.False(f.IsDelay);

        // shown again while on screen: the entrance again, not the exit
        f.Open();
        EngineHost.RunSeconds(0.7f);
        Assert.Equal(2, f.shown);

        // The exit waits for the longer exit delay, 0.3 s: it has not finished at 0.2 s but has by
        // 0.4 s, and it leaves shown unchanged.
        f.PlayHideAnimation();
        EngineHost.RunSeconds(0.2f);
        Assert.Equal(0, f.hidden);
        EngineHost.RunSeconds(0.2f);
        Assert.Equal(1, f.hidden);
        Assert.False(go.activeSelf);
        Assert.Equal(2, f.shown);
    }

    [Fact]
    public void GuideStepIsPendingUntilShownAndShowsUntilItsFormIsHidden()
    {
        GameObject go = new GameObject("ProbeForm");
        ProbeForm f = go.AddComponent<ProbeForm>();
        // A true GuideId entry marks step 52 as waiting, yet CheckGuide reports it only while
        // IsGuiding is set.
        PlayerData.GuideId[52] = true;
        PlayerData.IsGuiding = false;
        Assert.False(GuideManager.Instance.CheckGuide(52));
        PlayerData.IsGuiding = true;
        Assert.True(GuideManager.Instance.CheckGuide(52));

        GuideManager.Instance.ShowGuide(52, f);
        Assert.False(GuideManager.Instance.CheckGuide(52));
        // Showing the step marks it done in PlayerPrefs, so CheckGuide turns false.
        Assert.Equal(PlayerData.VARIATE_FAlSE, PlayerPrefs.GetInt("guide_id52"));
        Assert.True(GuideManager.Instance.IsShowGuide);
        f.Hide();
        Assert.False(GuideManager.Instance.IsShowGuide);
        f.Open();                               // the step is over once its form was hidden
        Assert.False(GuideManager.Instance.IsShowGuide);
    }
}
