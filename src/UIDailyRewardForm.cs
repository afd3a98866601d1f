/*
 * Grants a once-a-day sign-in reward and shows the next one due. Sign compares Today() with
 * PlayerData.LastSignDay, picks a row from RewardTable by DayIndex, stores the day and the new
 * progress, and passes the row to GetReward, which adds the amount to the matching PlayerData
 * counter and posts a tip. GetServerTimeSuccess is a second way in: it keeps its own server day
 * and calls Sign when that day is newer. Stored values carry PlayerData.SALT, so they are taken
 * off before use and added back when stored.
 */
using System;
using UnityEngine;

public class UIDailyRewardForm : UIPopupForm
{
    protected override void OnShow()
    {
        UpdateInfo();
    }

    protected override void OnButton(GameObject obj)
    {
        switch (obj.name)
        {
            case "Sign":
                Sign();
                break;
        }
    }

    public void GetServerTimeFailed(string failedCode)
    {
        TipsManager.AddTip(GameConfig.CONNECT_SERVER_FAILED_STR[1]);
    }

    /// <summary>
    /// The server's time in milliseconds: a new server day signs in.
    /// </summary>
    public void GetServerTimeSuccess(string timeStr)
    {
        // Integer division keeps whole days of the millisecond value, e.g. "172800000" gives 2,
        // then SALT is added; long.Parse throws on text that is not a number.
        int day = (int)(long.Parse(timeStr) / 86400000L) + PlayerData.SALT;
        if (day > PlayerData.HLServer_LastSignDay)
        {
            PlayerData.UpdateHLServerLastSignDay(day);
            // Sign still checks the local day, so a new server day grants nothing if today is
            // already signed.
            Sign();
        }
    }

    /// <summary>
    /// Days since year 1 plus SALT, as PlayerData keeps LastSignDay.
    /// </summary>
    private static double Today()
    {
        // DateTime.Today is midnight, so TotalDays is a whole number and rises by exactly 1 each
        // day.
        return new TimeSpan(DateTime.Today.Ticks).TotalDays + PlayerData.SALT;
    }

    /// <summary>
    /// Rows of {DailyRewardType, amount + SALT}: the first week's table until its last day is taken.
    /// </summary>
    private static int[,] RewardTable()
    {
        return PlayerData.IsGetFirstSevenDayReward ? GameConfig.DAILY_REWARD_DATA : GameConfig.DAILY_REWARD_DATA_FIRST_7_DAY;
    }

    private static int DayIndex()
    {
        // Progress without SALT, wrapped to the cycle length: with a cycle of 7, a progress of
        // SALT + 9 gives index 2, shown as "Day 3".
        return (PlayerData.DailyRewardProgress - PlayerData.SALT) % (GameConfig.DAILY_REWARD_TOTAL_DAYS - PlayerData.SALT);
    }

    /// <summary>
    /// Today's reward, once a day.
    /// </summary>
    private void Sign()
    {
        // LastSignDay equal to today means signed already; nothing is granted or saved.
        if (Today() <= PlayerData.LastSignDay)
        {
            return;
        }
        // The index and table are read before progress rises, so this grant uses the row
        // UpdateInfo has just shown.
        int day = DayIndex();
        int[,] table = RewardTable();
        PlayerData.UpdateLastSignDay(Today());
        PlayerData.UpdateDailyRewardProgress(PlayerData.DailyRewardProgress + 1);
        // Taking the first week's last row switches RewardTable to the regular table from the next
        // sign on.
        if (!PlayerData.IsGetFirstSevenDayReward && day == table.GetLength(0) - 1)
        {
            PlayerData.UpdateIsGetFirstSevenDayReward(true);
        }
        // The table stores amounts plus SALT; GetReward expects the plain amount.
        GetReward((GameConfig.DailyRewardType)table[day, 0], table[day, 1] - PlayerData.SALT);
        UpdateInfo();
        // Coins may have changed, so the top bar is redrawn.
        MainUIMediator.UpdateTopBar();
    }

    /// <summary>
    /// The next reward to take: its Day (1..7) and Reward; Sign/Label: "SIGN", or "SIGNED" for today.
    /// </summary>
    private void UpdateInfo()
    {
        int day = DayIndex();
        int[,] table = RewardTable();
        int amount = table[day, 1] - PlayerData.SALT;
        transform.Find("Day").GetComponent<UILabel>().text = "Day " + (day + 1);
        // A pet or a car has no amount: its name alone.
        transform.Find("Reward").GetComponent<UILabel>().text = GameConfig.DAILY_REWARD_TYPE_DESCRIBE[table[day, 0]] + (amount > 0 ? " x" + amount : "");
        // The button reads "SIGNED" after Sign has stored today, since UpdateInfo runs after that
        // store.
        transform.Find("Sign/Label").GetComponent<UILabel>().text = Today() <= PlayerData.LastSignDay ? "SIGNED" : "SIGN";
    }

    /// <summary>
    /// A reward of GameConfig.DailyRewardType (sign-in and daily missions), with its tip.
    /// </summary>
    public static void GetReward(GameConfig.DailyRewardType type, int amount)
    {
        // amount comes without SALT, so adding it to a salted counter keeps that counter salted;
        // Car3 and Pet1 ignore amount, and grant and tip only while still locked.
        switch (type)
        {
            case GameConfig.DailyRewardType.Coins:
                PlayerData.UpdateCoins(PlayerData.Coins + amount);
                TipsManager.AddTip(TipsManager.TipType.TipCoins, amount);
                break;
            case GameConfig.DailyRewardType.TowerDefanceMissile:
                PlayerData.UpdateTowerDefanceMissile(PlayerData.TowerDefanceMissile + amount);
                TipsManager.AddTip("+" + amount + " " + GameConfig.DAILY_REWARD_TYPE_DESCRIBE[(int)type]);
                break;
            case GameConfig.DailyRewardType.EndlessStartSprints:
                PlayerData.UpdateEndlessStartSprints(PlayerData.EndlessStartSprints + amount);
                TipsManager.AddTip(TipsManager.TipType.TipEndlessStartSprint, amount);
                break;
            case GameConfig.DailyRewardType.EndlessRadars:
                PlayerData.UpdateEndlessRadars(PlayerData.EndlessRadars + amount);
                TipsManager.AddTip(TipsManager.TipType.TipEndlessRadar, amount);
                break;
            case GameConfig.DailyRewardType.EndlessComboLastTimes:
                PlayerData.UpdateEndlessComboLastTimes(PlayerData.EndlessComboLastTimes + amount);
                TipsManager.AddTip(TipsManager.TipType.TipEndlessComboLastTime, amount);
                break;
            case GameConfig.DailyRewardType.EndlessScoreAddition:
                PlayerData.UpdateEndlessScoreAddition(PlayerData.EndlessScoreAddition + amount);
                TipsManager.AddTip(TipsManager.TipType.TipEndlessScoreAddition, amount);
                break;
            case GameConfig.DailyRewardType.Car3:
                if (PlayerData.IsCarLocked(3))
                {
                    PlayerData.UnlockCar(3);
                    TipsManager.AddTip(TipsManager.TipType.TipCars, 3);
                }
                break;
            case GameConfig.DailyRewardType.Pet1:
                if (PlayerData.IsPetLocked(1))
                {
                    PlayerData.UnlockPet(1);
                    TipsManager.AddTip("You got " + GameConfig.DAILY_REWARD_TYPE_DESCRIBE[(int)type] + "!");
                }
                break;
        }
    }
}
