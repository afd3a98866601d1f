using UnityEngine;

public class UIDailyMissionForm : UIPopupForm
{
    protected override void OnShow()
    {
        UpdateInfo();
    }

    protected override void OnButton(GameObject obj)
    {
        switch (obj.name)
        {
            case "Reward0":
            case "Reward1":
            case "Reward2":
            case "Reward3":
                TakeReward(obj.name[6] - '0');
                break;
        }
    }

    /// <summary>
    /// The first activeness reward whose point CurrentActivess has reached and whose bit in
    /// DailyActiveness (taken rewards, on top of SALT) is clear; -1 when there is none.
    /// </summary>
    public static int CheckReward()
    {
        for (int i = 0; i < DailyMissionManager.Instance.ActivenessPoint.Length; i++)
        {
            if (IsReached(i) && !IsRewardTaken(i))
                return i;
        }
        return -1;
    }

    /// <summary>
    /// Grants DailyMissionManager.MissionReward[index] once its point is reached, and marks it taken.
    /// </summary>
    private void TakeReward(int index)
    {
        if (!IsReached(index) || IsRewardTaken(index))
        {
            return;
        }
        PlayerData.UpdateDailyActiveness(PlayerData.DailyActiveness + (1 << index));
        DailyMissionManager.DailyMissionReward[] rewards = DailyMissionManager.Instance.MissionReward[index].dmr;
        for (int i = 0; i < rewards.Length; i++)
        {
            UIDailyRewardForm.GetReward(rewards[i].RewardType, rewards[i].RewardAmount);
        }
        UpdateInfo();
        MainUIMediator.UpdateTopBar();
        if (UISelectCarForm.Instance != null && UISelectCarForm.Instance.gameObject.activeInHierarchy)
        {
            UISelectCarForm.Instance.UpdateDailyActivenessDot();
        }
    }

    /// <summary>
    /// Mission0..8: Describe and Progress ("done/target"); Activeness; Reward0..3/Label: the point,
    /// then "GET" when it can be taken or "TAKEN".
    /// </summary>
    private void UpdateInfo()
    {
        DailyMissionManager missions = DailyMissionManager.Instance;
        for (int i = 0; i < missions.MissionArr.Count; i++)
        {
            Transform item = transform.Find("Mission" + i);
            item.Find("Describe").GetComponent<UILabel>().text = missions.MissionArr[i].Describe;
            item.Find("Progress").GetComponent<UILabel>().text = (PlayerData.DailyMissionProgressArr[i] - PlayerData.SALT) + "/" + missions.MissionArr[i].TargetNum;
        }
        transform.Find("Activeness").GetComponent<UILabel>().text = (PlayerData.CurrentActivess - PlayerData.SALT).ToString();
        for (int i = 0; i < missions.ActivenessPoint.Length; i++)
        {
            string state = IsRewardTaken(i) ? " TAKEN" : (IsReached(i) ? " GET" : "");
            transform.Find("Reward" + i + "/Label").GetComponent<UILabel>().text = missions.ActivenessPoint[i] + state;
        }
    }

    private static bool IsReached(int index)
    {
        return PlayerData.CurrentActivess - PlayerData.SALT >= DailyMissionManager.Instance.ActivenessPoint[index];
    }

    private static bool IsRewardTaken(int index)
    {
        return ((PlayerData.DailyActiveness - PlayerData.SALT) >> index & 1) == 1;
    }
}
