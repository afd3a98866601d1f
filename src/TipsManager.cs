using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Short messages over the UI, on /PopupUI/Anchor/TipsManager. Tips wait in a queue (also while
/// the object is inactive) and are shown one at a time on the label under this object.
/// </summary>
public class TipsManager : MonoBehaviour
{
    public enum TipType
    {
        TipCoins,
        TipRoles,
        TipCars,
        TipEndlessRadar,
        TipEndlessStartSprint,
        TipEndlessComboLastTime,
        TipEndlessScoreAddition,
        TipPetFoodMerlang,
        TipPetFood2,
        TipPetFood3,
        TipPetFood4,
        TipUpgradePet,
        FacebookTips
    }

    /// <summary>
    /// Seconds each tip stays on screen.
    /// </summary>
    public float ShowTime = 1.5f;

    private static Queue<string> tips = new Queue<string>();
    private static float timeLeft;
    private UILabel label;

    public static void AddTip(string text)
    {
        tips.Enqueue(text);
    }

    /// <summary>
    /// A reward tip: value is the amount, or the car, driver or pet id.
    /// </summary>
    public static void AddTip(TipType type, int value)
    {
        string text;
        switch (type)
        {
            case TipType.TipCoins:
                text = "+" + value + " " + GameConfig.DAILY_REWARD_TYPE_DESCRIBE[(int)GameConfig.DailyRewardType.Coins];
                break;
            case TipType.TipRoles:
                text = "You got " + GameConfig.ROLES_NAME[value] + "!";
                break;
            case TipType.TipCars:
                text = "You got " + DTCarsData.Instance.carsData[value].Name + "!";
                break;
            case TipType.TipEndlessRadar:
                text = "+" + value + " " + GameConfig.DAILY_REWARD_TYPE_DESCRIBE[(int)GameConfig.DailyRewardType.EndlessRadars];
                break;
            case TipType.TipEndlessStartSprint:
                text = "+" + value + " " + GameConfig.DAILY_REWARD_TYPE_DESCRIBE[(int)GameConfig.DailyRewardType.EndlessStartSprints];
                break;
            case TipType.TipEndlessComboLastTime:
                text = "+" + value + " " + GameConfig.DAILY_REWARD_TYPE_DESCRIBE[(int)GameConfig.DailyRewardType.EndlessComboLastTimes];
                break;
            case TipType.TipEndlessScoreAddition:
                text = "+" + value + " " + GameConfig.DAILY_REWARD_TYPE_DESCRIBE[(int)GameConfig.DailyRewardType.EndlessScoreAddition];
                break;
            case TipType.TipUpgradePet:
                text = "Your pet leveled up!";
                break;
            case TipType.FacebookTips:
                text = "Not enough coins! Share on Facebook to get more.";
                break;
            default:
                text = "+" + value + " Pet food " + (type - TipType.TipPetFoodMerlang + 1);
                break;
        }
        AddTip(text);
    }

    /// <summary>
    /// Drops the waiting tips and takes the one on screen away (before a scene change).
    /// </summary>
    public static void StopShowTips()
    {
        tips.Clear();
        timeLeft = 0f;
    }

    void Update()
    {
        if (label == null)
        {
            label = GetComponentInChildren<UILabel>(true);
        }
        if (timeLeft > 0f)
        {
            timeLeft -= Time.deltaTime;
            if (timeLeft > 0f)
            {
                return;
            }
        }
        if (tips.Count > 0)
        {
            label.text = tips.Dequeue();
            label.gameObject.SetActive(true);
            timeLeft = ShowTime;
        }
        else if (label.gameObject.activeSelf)
        {
            label.gameObject.SetActive(false);
        }
    }
}
