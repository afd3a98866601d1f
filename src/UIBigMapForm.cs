using UnityEngine;
using NorvaDex.Patterns;

/// <summary>
/// The level map: its LevelButtons open the ready popup of their level, Back returns to the
/// main form; the top bar is the garage's.
/// </summary>
public class UIBigMapForm : UIPopupForm
{
    public static UIBigMapForm Instance = null;
    public static bool HasActive = false;

    private UITopBar TopBar;
    private LevelButton[] LevelButtons;

    void Awake()
    {
        Instance = this;
    }

    protected override void OnShow()
    {
        if (LevelButtons == null)
        {
            TopBar = trans.Find("TopBar").GetComponent<UITopBar>();
            LevelButtons = trans.GetComponentsInChildren<LevelButton>(true);
        }
        // Start finds the button's parts once, then draws its lock and stars.
        for (int i = 0; i < LevelButtons.Length; i++)
        {
            LevelButtons[i].Start();
        }
        UpdateTopBar();
        SetTimeBarActive(!PlayerData.IsInfinitePower && PlayerData.Power < GameConfig.MAX_POWER);
        UpdateTimeBar((!PlayerData.IsVip ? GameConfig.POWER_INTERVAL_TIME : GameConfig.POWER_INTERVAL_TIME_VIP) - PlayerData.PowerRemaindertSecends);
        trans.Find("Activity/Dot").gameObject.SetActive(HasActive);
        UpdateGiftCenterButtDot();
    }

    public override void OnClick(GameObject obj)
    {
        if (IsDelay || !MainUIMediator.isCurrentTransform(trans))
            return;
        switch (obj.name)
        {
            case "Back":
                Back();
                break;
            case "AddLife":
                Global.getFreePower();
                break;
            case "BuyCoin":
                Global.getFreeGold();
                break;
            case "TimeReward":
                Facade.Instance.SendNotification((int)U3DNotice.U3DTimeRewardForm);
                break;
            case "GiftCenter":
                Facade.Instance.SendNotification((int)U3DNotice.U3DGiftCenterForm);
                break;
        }
    }

    private void Update()
    {
        if (IsEscape())
        {
            Back();
        }
    }

    private void Back()
    {
        PlayHideAnimation();
    }

    public override void HideAnimationeEnd()
    {
        IsDelay = false;
        Hide();
        Facade.Instance.SendNotification((int)U3DNotice.U3DMainForm);
    }

    /// <summary>
    /// A level that its button shows locked is refused with a tip; another is chosen and its
    /// ready popup opens.
    /// </summary>
    public void PressLevelButton(int levelId)
    {
        if (IsDelay || !MainUIMediator.isCurrentTransform(trans))
            return;
        if (PlayerData.IsLevelLocked(levelId) || Player.CurrentLevel < levelId)
        {
            TipsManager.AddTip("Locked!");
            return;
        }
        Player.ChoseLevelId = levelId;
        Game.gameMode = Game.GameMode.Level;
        Facade.Instance.SendNotification((int)U3DNotice.U3DReadyForm);
    }

    public void UpdateTopBar()
    {
        if (TopBar != null)
        {
            TopBar.UpdateTopBar();
        }
    }

    public void UpdateTimeBar(int time)
    {
        if (TopBar != null)
        {
            TopBar.UpdatTime(time);
        }
    }

    public void SetTimeBarActive(bool isShow)
    {
        if (TopBar != null)
        {
            TopBar.SetTimeBarActive(isShow);
        }
    }

    /// <summary>
    /// Grants the next reward of TIME_REWARD_LIST once TIME_REWARD_TIME of it has passed: the
    /// seconds counted before (TimeRewardInterval) and those since TimeRewardGetTimePoint of this
    /// run. Each day has TIME_REWARD_TIME.Length of them.
    /// </summary>
    public void GetTimeReward()
    {
        int progress = PlayerData.TimeRewardProgress - PlayerData.SALT;
        int now = (int)Time.realtimeSinceStartup;
        int passed = PlayerData.TimeRewardInterval - PlayerData.SALT + now - (PlayerData.TimeRewardGetTimePoint - PlayerData.SALT);
        if (progress >= GameConfig.TIME_REWARD_TIME.Length || passed < GameConfig.TIME_REWARD_TIME[progress] - PlayerData.SALT)
            return;
        for (int i = 0; i < GameConfig.TIME_REWARD_LIST.GetLength(1); i++)
        {
            UIDailyRewardForm.GetReward((GameConfig.DailyRewardType)GameConfig.TIME_REWARD_LIST[progress, i, 0], GameConfig.TIME_REWARD_LIST[progress, i, 1] - PlayerData.SALT);
        }
        PlayerData.UpateteTimeRewardProgress(PlayerData.TimeRewardProgress + 1);
        PlayerData.UpdateTimeRewardInterval(PlayerData.SALT);
        PlayerData.UpdateTimeRewardGetTimePoint(now + PlayerData.SALT);
        UpdateTopBar();
        PlayerData.SaveData();
    }

    /// <summary>
    /// The gift centre's dot shows while mail rewards wait.
    /// </summary>
    public void UpdateGiftCenterButtDot()
    {
        if (trans != null)
        {
            trans.Find("GiftCenter/Dot").gameObject.SetActive(PlayerData.GetMailRewardCount() > 0);
        }
    }
}
