using UnityEngine;
using Xunit;
using Ability = DTCarsData.CarsAbility;

// The data readers, against the data files under src/Resources.
public class DataTests
{
    const int SALT = PlayerData.SALT;

    public DataTests()
    {
        EngineHost.Reset();
    }

    [Fact]
    public void CarsDataGivesAbilitiesSplineSpeedAndUpgradeCost()
    {
        DTCarsData d = DTCarsData.Instance;
        Assert.Equal(9, d.CarsAmount);
        // at a level: the base plus the addition of that level; attack adds a percentage of its base
        Assert.Equal(100.0, d.GetAbility(0, 0, Ability.Speed), 3);
        Assert.Equal(100.0 + 15, d.GetAbility(0, 3, Ability.Speed), 3);
        Assert.Equal(100.0 + 15, d.GetAbility(0, 3, Ability.Gas), 3);
        Assert.Equal(3.0 + 0.6, d.GetAbility(0, 3, Ability.SprintTime), 3);
        Assert.Equal(80.0 * 1.15, d.GetAbility(0, 3, Ability.Attack), 3);

        // the stored level of car 2 (1-based "Car3" in the file), as a ratio to the maximum
        PlayerData.UnlockCar(2);
        PlayerData.UpdateCarsData(2, (int)Ability.Speed, SALT + 2);
        PlayerData.UpdateCarsData(2, (int)Ability.Attack, SALT + 6);
        Assert.Equal((120.0 + 10) / 250, d.GetAbilityValue(2, Ability.Speed), 4);
        Assert.Equal(4.0 / 10, d.GetAbilityValue(2, Ability.SprintTime), 4);
        Assert.Equal(100.0 * 1.3 / 225, d.GetAbilityValue(2, Ability.Attack), 4);
        Assert.Equal(11.0 * 1.04, d.GetSlineSpeed(2), 3);

        // 2^(level-1) x base + (2^(level-1) - 1) x 500, at the car's own level (car 2 is chosen)
        Assert.Equal(2 * 2000 + 500, d.GetAbbilityUpgradeCost(2, Ability.Speed));
        Assert.Equal(1000 / 2 - 500 / 2, d.GetAbbilityUpgradeCost(0, Ability.Speed));
        Assert.Equal(32 * 2000 + 31 * 500, PlayerData.GetUpgradeCarCost(2, Ability.Attack));
        Assert.False(PlayerData.IsCarUpgradeMax(2, Ability.Speed));
        Assert.True(PlayerData.IsCarUpgradeMax(2, Ability.Attack));
    }

    [Fact]
    public void LevelDataHasBossFlagsAndThreeMissionsPerLevel()
    {
        LevelMissionManager m = new LevelMissionManager();
        // one level for each of the map's levels, each with a boss flag and three missions of known types
        Assert.Equal((int)Level.Count, m.LevelAmount);
        Assert.Equal(m.LevelAmount, m.IsBossLevelList.Count);
        Assert.Contains(true, m.IsBossLevelList);
        Assert.Contains(false, m.IsBossLevelList);
        for (int i = 0; i < m.LevelAmount; i++)
        {
            Assert.Equal(3, m.GetLevelMission(i).Length);
            foreach (LevelMission mission in m.GetLevelMission(i))
            {
                Assert.True(System.Enum.IsDefined(typeof(LevelMission.MissionType), mission.Type));
            }
        }
    }

    [Fact]
    public void DailyMissionDataReadsMissionsRewardsAndPoints()
    {
        DailyMissionManager m = new DailyMissionManager();
        m.ReadData();
        m.ReadData();
        Assert.Equal(9, m.MissionArr.Count);
        for (int i = 0; i < 9; i++)
        {
            Assert.Equal((DailyMissionManager.DailyMissionType)i, m.MissionArr[i].DMType);
        }
        Assert.Equal(5000, m.MissionArr[4].TargetNum);
        Assert.Equal(30, m.MissionArr[8].Activeness);
        Assert.Equal("Pass 3 levels", m.MissionArr[0].Describe);
        Assert.Equal(4, m.MissionReward.Count);
        Assert.Single(m.MissionReward[0].dmr);
        Assert.Equal(GameConfig.DailyRewardType.EndlessScoreAddition, m.MissionReward[3].dmr[2].RewardType);
        Assert.Equal(8000, m.MissionReward[3].dmr[0].RewardAmount);
        Assert.Equal(new int[] { 30, 60, 100, 150 }, m.ActivenessPoint);
    }

    [Fact]
    public void ArenaSegmentsAndOpponents()
    {
        ArenaManager a = ArenaManager.Instance;
        Assert.Equal(6, a.ArenaDatas.Length);
        Assert.Equal(2, a.ArenaDatas[0].RewardList.Length);
        Assert.Equal(0, a.GetSegment(1));
        Assert.Equal(0, a.GetSegment(10));
        Assert.Equal(1, a.GetSegment(11));
        Assert.Equal(4, a.GetSegment(1000));
        Assert.Equal(5, a.GetSegment(1001));
        Assert.Equal(5, a.GetSegment(0));
        Assert.Equal(5, a.GetSegment(99999));

        // a top-3 rank: the others hold ranks 1 to 3, with 4 in the player's own place
        PlayerData.ArenaRanking = SALT + 2;
        ArenaPlayer[] p = CheckPlayers(a, 0);
        Assert.Equal(1, p[0].Ranking - SALT);
        Assert.Equal(4, p[1].Ranking - SALT);
        Assert.Equal(3, p[2].Ranking - SALT);

        // a rank above 10: better ranks than the player's
        PlayerData.ArenaRanking = SALT + 300;
        CheckPlayers(a, 300);

        // no rank: drawn from the end of the last segment, all in that segment
        PlayerData.ArenaRanking = SALT;
        p = CheckPlayers(a, 3000);
        Assert.True(p[2].Ranking - SALT > 1000);
    }

    // Scores lie in the band of the rank's segment; with below > 0 the ranks fall from below, one player to the next.
    static ArenaPlayer[] CheckPlayers(ArenaManager a, int below)
    {
        ArenaPlayer[] p = a.RandomArenaPlayer();
        Assert.Equal(3, p.Length);
        for (int i = 0; i < p.Length; i++)
        {
            int r = p[i].Ranking - SALT;
            if (below > 0)
            {
                Assert.InRange(r, 1, below - 1);
                below = r;
            }
            ArenaManager.ArenaData s = a.ArenaDatas[a.GetSegment(r)];
            int g = (s.HighestScore - s.LowestScore) / (s.EndRanking - s.StartRanking);
            int top = s.HighestScore - (r - s.StartRanking) * g - g / 2;
            Assert.InRange(p[i].Score - SALT, top, top + g - 1);
            Assert.Equal(s.NeedCarQuality + SALT, p[i].NeedCarQuality);
            Assert.InRange(p[i].AvatarId - SALT, 1, 7);
            Assert.Contains(" ", p[i].Name);
        }
        return p;
    }

    [Fact]
    public void LotteryDataReadsEveryTable()
    {
        LotteryDataManger l = new GameObject("Lottery").AddComponent<LotteryDataManger>();
        l.ReadLotteryData();
        Assert.Equal(2, l.TableAmount);
        Assert.Equal(new int[] { 80, 20 }, l.TableRate);
        Assert.Equal(2, l.Tables.Count);
        Assert.Equal("Coins", l.Tables[0].RewardType[0].ToString());
        Assert.Equal("PetFood3", l.Tables[1].RewardType[4].ToString());
        Assert.Equal(500, l.Tables[0].RewardValue[0]);
        Assert.Equal(3000, l.Tables[1].RewardValue[0]);
        Assert.Equal(new int[] { 40, 15, 15, 15, 15 }, l.Tables[1].RewardRate);
    }

    [Fact]
    public void RankRewardGivesARanksRewardsAndNullPastTheEnd()
    {
        string[] r = RankRewardData.GetRankReward(1);
        Assert.Equal(2, r.Length);
        Assert.Contains("15000", r[0]);
        Assert.Contains("\"Amount\":3", r[1].Replace(" ", ""));
        Assert.Single(RankRewardData.GetRankReward(4));
        Assert.Null(RankRewardData.GetRankReward(5));
        Assert.Null(RankRewardData.GetRankReward(-1));
    }
}
