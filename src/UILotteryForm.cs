/*
 * Runs lottery draws, one or ten at a time. OnButton settles the price first: a free single draw
 * clears the flag and stores the time, otherwise coins pay, and a lack of coins ends without a
 * draw or goes to billing. Each Draw picks a weighted table and a weighted reward in it, grants it
 * to PlayerData with a tip and returns a text line; the lines go to the Result label and a daily
 * mission counter rises. The lottery data is read once, on the first draw.
 */
using System;
using UnityEngine;

public class UILotteryForm : UIPopupForm
{
    // The reward kinds of Data/LotteryData ("RewardType" holds these names).
    public enum LotteryResultType
    {
        Coins,
        /// <summary>
        /// The PetFood members must stay consecutive after PetFood0: Draw subtracts PetFood0 to get
        /// a food index from 0 to 3.
        /// </summary>
        PetFood0,
        PetFood1,
        PetFood2,
        PetFood3
    }

    // The egg's Animation clips: [0] idle, [1] break, [2] hatching.
    public static string[] EGG_ANIMTION_STRING = new string[] { "EggIdle", "EggBreak", "EggHatch" };
    /// <summary>
    /// While true, a single draw is free and the Once button reads "FREE".
    /// </summary>
    public static bool IsFreeLottery = false;

    /// <summary>
    /// A single paid draw costs a tenth of the ten draws.
    /// </summary>
    private const int ONCE_COST = (GameConfig.LOTTERY_COST - PlayerData.SALT) / 10;

    /// <summary>
    /// Read lazily by Draw from the component on this object.
    /// </summary>
    private LotteryDataManger lotteryData;

    protected override void OnShow()
    {
        UpdateOnceButton();
    }

    protected override void OnButton(GameObject obj)
    {
        switch (obj.name)
        {
            case "Once":
                if (IsFreeLottery)
                {
                    IsFreeLottery = false;
                    // The free draw's time is stored as ticks plus SALT.
                    PlayerData.UpdateLotteryFreeTime(DateTime.Now.Ticks + PlayerData.SALT);
                }
                else if (PlayerData.IsCoinsEnough(ONCE_COST))
                {
                    PlayerData.UpdateCoins(PlayerData.Coins - ONCE_COST);
                }
                else
                {
                    Global.getFreeGold();
                    // Not enough coins: the free-gold offer is opened and no draw happens.
                    return;
                }
                DoLotteryOnce();
                break;
            case "Ten":
                if (PlayerData.IsCoinsEnough(GameConfig.LOTTERY_COST - PlayerData.SALT))
                {
                    // Takes LOTTERY_COST minus SALT from coins, written with the signs spread out.
                    PlayerData.UpdateCoins(PlayerData.Coins - GameConfig.LOTTERY_COST + PlayerData.SALT);
                    DoLotteryTen();
                }
                else
                {
                    Pay(GameConfig.BILLING_LOTTERY_TEN);
                }
                break;
        }
    }

    /// <summary>
    /// One draw, already paid for: shown on Result.
    /// </summary>
    public void DoLotteryOnce()
    {
        ShowResult(Draw());
        DailyMissionManager.Instance.UpdateMission((int)DailyMissionManager.DailyMissionType.DMT_Lottery,
            PlayerData.DailyMissionProgressArr[(int)DailyMissionManager.DailyMissionType.DMT_Lottery] + 1);
    }

    /// <summary>
    /// Ten draws, already paid for (coins, or billing 14 through the mediator).
    /// </summary>
    public void DoLotteryTen()
    {
        string result = Draw();
        for (int i = 1; i < 10; i++)
        {
            // The first draw is already in result, so nine more make ten lines.
            result += "\n" + Draw();
        }
        ShowResult(result);
        DailyMissionManager.Instance.UpdateMission((int)DailyMissionManager.DailyMissionType.DMT_DoLotteryTen,
            PlayerData.DailyMissionProgressArr[(int)DailyMissionManager.DailyMissionType.DMT_DoLotteryTen] + 1);
    }

    /// <summary>
    /// Draws a table by TableRate, then a reward of it by RewardRate, and grants it.
    /// </summary>
    private string Draw()
    {
        if (lotteryData == null)
        {
            lotteryData = GetComponent<LotteryDataManger>();
            lotteryData.ReadLotteryData();
        }
        LotteryDataManger.Table table = lotteryData.Tables[RandomIndex(lotteryData.TableRate)];
        int index = RandomIndex(table.RewardRate);
        int value = table.RewardValue[index];
        if (table.RewardType[index] == LotteryResultType.Coins)
        {
            PlayerData.UpdateCoins(PlayerData.Coins + value);
            TipsManager.AddTip(TipsManager.TipType.TipCoins, value);
        }
        else
        {
            // E.g. PetFood2 minus PetFood0 gives food index 2, used both for the stored food and
            // as an offset from TipPetFoodMerlang.
            int food = table.RewardType[index] - LotteryResultType.PetFood0;
            PlayerData.UpdatePetsFood(food, PlayerData.PetsFood[food] + value);
            TipsManager.AddTip(TipsManager.TipType.TipPetFoodMerlang + food, value);
        }
        // The enum name gives the text, e.g. "Coins x50".
        return table.RewardType[index] + " x" + value;
    }

    /// <summary>
    /// An index drawn with the weights given.
    /// </summary>
    private static int RandomIndex(int[] rates)
    {
        int total = 0;
        for (int i = 0; i < rates.Length; i++)
        {
            total += rates[i];
        }
        int r = UnityEngine.Random.Range(0, total);
        // Walks the weights: with {5, 3, 2} the total is 10; r = 6 is not below 5, becomes 1, and
        // is below 3, so index 1 is returned.
        for (int i = 0; i < rates.Length - 1; i++)
        {
            if (r < rates[i])
            {
                return i;
            }
            r -= rates[i];
        }
        // Whatever remains falls to the last index, so its weight needs no check.
        return rates.Length - 1;
    }

    private void ShowResult(string result)
    {
        transform.Find("Result").GetComponent<UILabel>().text = result;
        UpdateOnceButton();
        // The top bar is only redrawn in the UI scene.
        if (InMainUI())
        {
            MainUIMediator.UpdateTopBar();
        }
    }

    private void UpdateOnceButton()
    {
        transform.Find("Once/Label").GetComponent<UILabel>().text = IsFreeLottery ? "FREE" : ONCE_COST.ToString();
    }
}
