/*
 * Holds every level's three missions, built once from LevelDataManager when the singleton is first
 * requested, and answers lookups by level and mission index. CurrentMission follows
 * Player.ChoseLevelId, so IsCurrentMissionComplete always tests the chosen level. That check reads
 * live counters from UIGameForm, Game and PlayerCar. It subtracts PlayerData.SALT from the time
 * and from most UIGameForm counters before comparing them with the mission values.
 */
using System.Collections.Generic;

/// <summary>
/// 级关卡目标管理器
/// </summary>
public class LevelMissionManager
{
    #region Member Variable
    private static LevelMissionManager Instacne = null;

    private List<LevelMission[]> AllMissions = new List<LevelMission[]>();
    /// <summary>
    /// Boss flags are kept in the same index order as AllMissions.
    /// </summary>
    public List<bool> IsBossLevelList = new List<bool>();

    private LevelMission[] CurrentMission
    {
        get
        {
            // Throws if ChoseLevelId is outside 0 to LevelAmount-1.
            return AllMissions[Player.ChoseLevelId];
        }
    }
    public int LevelAmount
    {
        get
        {
            return AllMissions.Count;
        }
    }
    #endregion

    #region Method
    public static LevelMissionManager GetInstace()
    {
        // The first call triggers the JSON read in the constructor, and later calls reuse that
        // instance.
        if (Instacne == null)
        {
            Instacne = new LevelMissionManager();
        }

        return Instacne;
    }

    /// <summary>
    /// Copies each level's boss flag and mission array in order, so index i in both lists is level
    /// i. The constructor is public, so each new instance reads the file again.
    /// </summary>
    public LevelMissionManager() 
    {
		LevelDataManager LevelDataManager = new LevelDataManager();
		LevelDataManager.ReadLevelData();

		AllMissions.Clear();
		for (int i = 0; i < LevelDataManager.关卡.Count; i++) {
			IsBossLevelList.Add(LevelDataManager.关卡[i].IsBossLevel);
			AllMissions.Add(LevelDataManager.关卡[i].关卡任务);
		}
    }

    public LevelMission[] GetLevelMission(int levelId)
    {
        return AllMissions[levelId];
    }

    public LevelMission GetLevelMission(int levelId, int missionId)
    {
        return AllMissions[levelId][missionId];
    }

    public LevelMission GetCurrentMission(int missionid)
    {
        return CurrentMission[missionid];
    }

    //判断关卡目标
    public bool IsCurrentMissionComplete(int missionid)
    {
        //计时 特判
        if (UIGameForm.Instance != null && CurrentMission[missionid].LimitTime > 0 && UIGameForm.Instance.GameTime - PlayerData.SALT > CurrentMission[missionid].LimitTime)
        {
            // A timeout is reached once GameTime minus SALT exceeds a positive LimitTime, for
            // example a limit of 60 with an adjusted time of 61; a limit of 0 or less means
            // untimed. Only a timeout on mission 0 calls ShowFailed, and other missions just
            // report incomplete.
            if (missionid == 0)
            {
                UIGameForm.Instance.ShowFailed();
            }
            return false;
        }

        int target = CurrentMission[missionid].Target;

        switch (CurrentMission[missionid].Type)
        {
            case LevelMission.MissionType.Score:                                                // 达成xxx分
                // For example, a Target of 5000 and GameScore minus SALT of 5200 gives true.
                return (UIGameForm.Instance.GameScore - PlayerData.SALT >= target);
            case LevelMission.MissionType.Time:                                                // 时间胜利
                // Time missions pass whenever the time-limit check above has not already failed
                // them.
                return true;
            case LevelMission.MissionType.Distance:                                            // 行驶超过多少米
                // Adds Game.distance to PlayerCar.curSplineDis; neither value is offset by SALT.
                return Game.distance + PlayerCar.curSplineDis >= target;
            case LevelMission.MissionType.DestroyCarNum:                                            // 撞翻几辆车
                return (UIGameForm.Instance.DestroyCar - PlayerData.SALT >= target);
            case LevelMission.MissionType.BrushPastNum:                                            // 超车次数
                return (UIGameForm.Instance.BrushPast - PlayerData.SALT >= target);
            case LevelMission.MissionType.StuntNum:                                                // 完成几次特技
                return (UIGameForm.Instance.Stunt - PlayerData.SALT >= target);
            case LevelMission.MissionType.ComboNum:                                                // 完成几次连锁
                return (UIGameForm.Instance.Combo - PlayerData.SALT >= target);
            case LevelMission.MissionType.MaxComboNum:                                                // 最高连锁
                return (UIGameForm.Instance.MaxCombo - PlayerData.SALT >= target);
            case LevelMission.MissionType.KillBoss:                                                // 击败boss
                // KillBoss and CatchEnemy ignore Target and return the form's flag directly.
                return UIGameForm.Instance.KillBoss;
            case LevelMission.MissionType.CollectCoins:                                            // 收集几个金币
                return (UIGameForm.Instance.GameCoins - PlayerData.SALT >= target);
            case LevelMission.MissionType.CollectMedal:                                                // 收集几枚奖章
                return (UIGameForm.Instance.CollectMedals - PlayerData.SALT >= target);
            case LevelMission.MissionType.CollectKey:                                            // 获得几把钥匙
                return (UIGameForm.Instance.CollectKeys - PlayerData.SALT >= target);
            case LevelMission.MissionType.CatchEnemy:                                            // 抓住几个敌人
                return UIGameForm.Instance.CatchEnemy;
            case LevelMission.MissionType.PropRace:                                                // 通关条件为名次进入前N名
                // A lower rank is better: with a Target of 3, rank 2 passes and rank 4 fails. The
                // rank is not offset by SALT.
                return (UIGameForm.Instance.PropRaceRank <= target);
            case LevelMission.MissionType.TowerDefense:                                                // 最后保护的防护罩需要剩下几格
                // Passes while the hurt count stays at or below Target, so a Target of 2 with 3
                // hits fails.
                return (PlayerCar.defenseHurtCount <= target);
        }

        // Reached only for a Type value outside the listed cases.
        return false;
    }
    #endregion
}
