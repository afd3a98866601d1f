/*
 * Holds the daily mission definitions, per-row reward sets and activeness thresholds, read from
 * the DailyMissionData JSON resource on first access to Instance. UpdateMission compares a
 * mission's new progress value, which carries PlayerData.SALT, against that mission's TargetNum.
 * On completion it adds the mission's Activeness through PlayerData and shows a tip.
 */
using UnityEngine;
using LitJson;
using System.Collections.Generic;

[System.Serializable]
public class DailyMissionManager {

	static DailyMissionManager _Instance;
	public static DailyMissionManager Instance{
		get{
			if(_Instance==null){
				_Instance = new DailyMissionManager();
				_Instance.ReadData();
			}
			return _Instance;
		}
	}

	public List<DailyMission> MissionArr = new List<DailyMission>(); 
	public List<DMR> MissionReward = new List<DMR>(); 
	/// <summary>
	/// The four-slot default is replaced by the ActivenessPoint array from the file, whatever its
	/// length.
	/// </summary>
	public int[] ActivenessPoint = new int[4]; 

    [System.Serializable]
    public enum DailyMissionType{
        DMT_PassLevelTime,
        DMT_GetCoins,
        DMT_EndlessOnceDis,
        DMT_UpgradeCarsOrItems,
        DMT_UseCoins,
        DMT_EndlessTotalDis,
        DMT_Lottery,
        DMT_EndlessOnceScore,
        DMT_DoLotteryTen
    }
    [System.Serializable]
    public struct DailyMission
    {
        public DailyMissionType DMType;
        public int TargetNum;
        public int Activeness;
        public string Describe;
    }

    /// <summary>
    /// Wraps an array so each MissionReward entry keeps one row of rewards.
    /// </summary>
    [System.Serializable]
    public struct DMR{
        public DailyMissionReward[] dmr;
    }

    [System.Serializable]
    public struct DailyMissionReward
    {
        public GameConfig.DailyRewardType RewardType;
        public int RewardAmount;
    }

	public void ReadData()
	{
		JsonData DailyData = JsonMapper.ToObject<JsonData>(Resources.Load<TextAsset>("Data_EN/" + "DailyMissionData").text);

		//先清除旧数据，防止重复添加
		MissionArr.Clear();
		JsonData JD = DailyData["MissionArr"];
		DailyMission mission;
		for(int gg=0;gg<JD.Count;gg++){
			// The JSON holds enum values as integers, which are cast to DailyMissionType.
			mission.DMType = (DailyMissionType)(int)JD[gg]["DMType"];
			mission.TargetNum = (int)JD[gg]["TargetNum"];
			mission.Activeness = (int)JD[gg]["Activeness"];
			mission.Describe = (string)JD[gg]["Describe"];
			// DailyMission is a struct, so Add stores a copy and reusing mission for the next row is harmless.
			MissionArr.Add(mission);
		}

		MissionReward.Clear();
		JD = DailyData["MissionReward"];
		// Each row's length sets its reward count, so rows may differ in size.
		for(int gg=0;gg<JD.Count;gg++){
			JsonData rewardRow = JD[gg];
			DMR rewardSet;
			rewardSet.dmr = new DailyMissionReward[rewardRow.Count];
			for(int ggg=0;ggg<rewardRow.Count;ggg++){
				DailyMissionReward reward;
				reward.RewardType = (GameConfig.DailyRewardType)(int)rewardRow[ggg]["RewardType"];
				reward.RewardAmount = (int)rewardRow[ggg]["RewardAmount"];
				rewardSet.dmr[ggg] = reward;
			}
			MissionReward.Add(rewardSet);
		}

		ActivenessPoint = JsonMapper.ToObject<int[]>((DailyData["ActivenessPoint"]).ToJson());
	}

    /// <summary>
    /// missionid indexes both MissionArr and PlayerData.DailyMissionProgressArr, in the order the
    /// file lists missions.
    /// </summary>
    public void UpdateMission(int missionid,int value,float tipsdelay = 0){
        // A stored value exactly equal to the salted target marks completion, so later calls
        // change nothing.
        if(PlayerData.DailyMissionProgressArr[missionid] == MissionArr[missionid].TargetNum+PlayerData.SALT){
            return;
        }
        // value is compared with PlayerData.SALT added to TargetNum. With TargetNum 5, 9531 is saved as
        // progress. 9532 or more completes the mission, stores 9532 and grants activeness once.
        if(value < MissionArr[missionid].TargetNum + PlayerData.SALT){
            PlayerData.UpdateDailyMissionProgress(missionid,value);
        }else{
            // Activeness is added to the running total before progress is saved; the tip text is
            // the mission's Describe with a suffix.
            PlayerData.UpdateCurrentActiveness(PlayerData.CurrentActivess + MissionArr[missionid].Activeness);
            PlayerData.UpdateDailyMissionProgress(missionid,MissionArr[missionid].TargetNum +PlayerData.SALT);
            TipsManager.AddTip (MissionArr[missionid].Describe+",complete!");
        }
    }
}
