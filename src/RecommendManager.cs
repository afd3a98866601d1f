/*
 * Picks what to offer the player (the new-player gift or a still-locked role or car) and tracks a
 * test-drive session through static state. Recommend(int) checks its gates, rolls the chance, and
 * keeps the notification id so SendNotifications can fire it later, once, and reset it.
 * CurrentRecommend is shared: Recommend writes it after a successful roll, and TestDrive writes it
 * from a car id. TestDrive stores a callback that CloseTestDrive runs, so TestDrive must come
 * first.
 */
using System.Collections.Generic;
using UnityEngine;
using Logic;
using NorvaDex.Patterns;

public class RecommendManager
{
    /// <summary>
    /// Result of the last Recommend(int) that passed its gates; SendNotifications sets it back to
    /// false.
    /// </summary>
    public static bool IsRecommend = false;
    /// <summary>
    /// -1 means nothing is pending. Recommend(int) stores an id only after its gates pass, even
    /// when the roll then fails, so SendNotifications still sends it.
    /// </summary>
    private static int Noti = -1;
    public const float RECOMMEND_RATE = 0.33f;
    public static RecommendType CurrentRecommend = RecommendType.None;

    public static bool IsTestDrive = false;
    public static System.Action TestDriveCallBack;

    /// <summary>
    /// At RECOMMEND_RATE picks what GetRecommend offers; false when the rate is missed or nothing
    /// is left to recommend.
    /// </summary>
    public static bool Recommend()
    {
        // Random.Range(0f, 1f) returns values from 0 to 1; only values below 0.33 go on, so about
        // one call in three reaches GetRecommend, which can still return None.
        if (Random.Range(0f, 1f) >= RECOMMEND_RATE)
        {
            return false;
        }
        CurrentRecommend = GetRecommend();
        return CurrentRecommend != RecommendType.None;
    }

    public static bool Recommend(int noti)
    {
        if (PlayerData.IsGuiding || PlayerData.IsLevelLocked(4))
        {
            return false;
        }

        // Any trialed car index above zero blocks recommendations.
        if(PlayerCar.carTrialedIdx > 0)
        {
            return false;
        }

        IsRecommend = Recommend();
        Noti = noti;
        return IsRecommend;
    }

    public static void SendNotifications()
    {
        IsRecommend = false;

        // Sending resets Noti to -1, so a repeated call sends nothing until Recommend(int) stores
        // a new id.
        if (Noti > -1)
        {
            Facade.Instance.SendNotification(Noti);
            Noti = -1;
        }
    }

    /// <summary>
    /// Uses the same role and car pool as GetRecommend, without NewGuyGift, after
    /// CheckHighPriority. The int Random.Range excludes its max, so with Role2 and Car5 locked the
    /// list is [Role2, Car5] and Range(0, 2) picks index 0 or 1.
    /// </summary>
    public static RecommendType GetReviveRecommend()
    {
        List<RecommendType> recommendList = new List<RecommendType>();
        RecommendType highType = CheckHighPriority();
        if (highType != RecommendType.None)
        {
            return highType;
        }
        if (PlayerData.IsRoleLocked(1))
        {
            recommendList.Add(RecommendType.Role1);
        }
        if (PlayerData.IsRoleLocked(2))
        {
            recommendList.Add(RecommendType.Role2);
        }
        if (PlayerData.IsRoleLocked(3))
        {
            recommendList.Add(RecommendType.Role3);
        }
        if (PlayerData.IsCarLocked(1))
        {
            recommendList.Add(RecommendType.Car1);
        }
        if (PlayerData.IsCarLocked(2))
        {
            recommendList.Add(RecommendType.Car2);
        }
        if (PlayerData.IsCarLocked(3))
        {
            recommendList.Add(RecommendType.Car3);
        }
        if (PlayerData.IsCarLocked(5))
        {
            recommendList.Add(RecommendType.Car5);
        }
        if (PlayerData.IsCarLocked(6))
        {
            recommendList.Add(RecommendType.Car6);
        }
        if (PlayerData.IsCarLocked(8))
        {
            recommendList.Add(RecommendType.Car8);
        }

        if (recommendList.Count > 0)
        {
            return recommendList[Random.Range(0, recommendList.Count)];
        }

        return RecommendType.None;
    }

    /// <summary>
    /// Returns a random entry from its list when the list has any entries, otherwise None;
    /// GetReviveRecommend returns any non-None result before it builds its own pool.
    /// </summary>
    private static RecommendType CheckHighPriority()
    {
        List<RecommendType> highRecommendList = new List<RecommendType>();
        if (highRecommendList.Count > 0)
        {
            return highRecommendList[Random.Range(0, highRecommendList.Count)];
        }
        return RecommendType.None;
    }
    private static RecommendType GetRecommend()
    {
        List<RecommendType> recommendList = new List<RecommendType>();
        // The gift is a candidate only while it has not been bought.
        if (!PlayerData.IsBuyNewGuyGift)
        {
            recommendList.Add(RecommendType.NewGuyGift);
        }
        if (PlayerData.IsRoleLocked(1))
        {
            recommendList.Add(RecommendType.Role1);
        }
        if (PlayerData.IsRoleLocked(2))
        {
            recommendList.Add(RecommendType.Role2);
        }
        if (PlayerData.IsRoleLocked(3))
        {
            recommendList.Add(RecommendType.Role3);
        }
        if (PlayerData.IsCarLocked(1))
        {
            recommendList.Add(RecommendType.Car1);
        }
        if (PlayerData.IsCarLocked(2))
        {
            recommendList.Add(RecommendType.Car2);
        }
        if (PlayerData.IsCarLocked(3))
        {
            recommendList.Add(RecommendType.Car3);
        }
        if (PlayerData.IsCarLocked(5))
        {
            recommendList.Add(RecommendType.Car5);
        }
        if (PlayerData.IsCarLocked(6))
        {
            recommendList.Add(RecommendType.Car6);
        }
        if (PlayerData.IsCarLocked(8))
        {
            recommendList.Add(RecommendType.Car8);
        }

        if (recommendList.Count > 0)
        {
            return recommendList[Random.Range(0, recommendList.Count)];
        }

        return RecommendType.None;
    }

    /// <summary>
    /// The flag and callback are stored before the level check, so CloseTestDrive can run the
    /// callback at once when level 3 is locked. Ids 1 to 8 map to Car1 to Car8; any other id leaves
    /// CurrentRecommend unchanged, but notification 34 is still sent.
    /// </summary>
    public static void TestDrive(int carid, System.Action callback)
    {
        IsTestDrive = true;
        TestDriveCallBack = callback;

        if (PlayerData.IsLevelLocked(3))
        {
            CloseTestDrive();
            return;
        }

        switch (carid)
        {
            case 1:
                CurrentRecommend = RecommendType.Car1;
                break;
            case 2:
                CurrentRecommend = RecommendType.Car2;
                break;
            case 3:
                CurrentRecommend = RecommendType.Car3;
                break;
            case 4:
                CurrentRecommend = RecommendType.Car4;
                break;
            case 5:
                CurrentRecommend = RecommendType.Car5;
                break;
            case 6:
                CurrentRecommend = RecommendType.Car6;
                break;
            case 7:
                CurrentRecommend = RecommendType.Car7;
                break;
            case 8:
                CurrentRecommend = RecommendType.Car8;
                break;
        }
        Facade.Instance.SendNotification(34);
    }

    /// <summary>
    /// Runs the callback stored by the latest TestDrive call.
    /// </summary>
    public static void CloseTestDrive()
    {
        IsTestDrive = false;
        TestDriveCallBack.Invoke();
    }

    /// <summary>
    /// Members are numbered by position, and NewGuyGift sits between Car7 and Car8, so inserting or
    /// reordering members changes the values of the members after that point.
    /// </summary>
    public enum RecommendType
    {
        None,
        UpgradeCar,
        AstronautAndUFO,
        RolesGift,
        Vip,
        Role1,
        Role2,
        Role3,
        Car1,
        Car2,
        Car3,
        Car4,
        Car5,
        Car6,
        Car7,
        NewGuyGift,
        Car8,
    }
}
