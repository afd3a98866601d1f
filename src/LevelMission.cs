using System;

[Serializable]
public class LevelMission {
	#region Define
	[Serializable]
	public enum MissionType {
		/// <summary>
		/// These numbers are the "Type" values in the level data file, so existing values must not
		/// be renumbered.
		/// </summary>
		Score = 0,						// 达成xxx分
		Time = 1,						// 时间胜利
		Distance = 2,					// 行驶超过多少米
		DestroyCarNum = 3,				// 撞翻几辆车
		BrushPastNum = 4,				// 超车次数
		StuntNum = 5,					// 完成几次特技
		ComboNum = 6,					// 完成几次连锁
		MaxComboNum = 7,				// 最高连锁
		KillBoss = 8,					// 击败boss
		CollectCoins = 9,				// 收集几个金币
		CollectMedal = 10,				// 收集几枚奖章
		CollectKey = 11,				// 获得几把钥匙
		CatchEnemy = 12,				// 抓住几个敌人
		PropRace = 13,					// 通关条件为名次进入前N名
		TowerDefense = 14				// 最后保护的防护罩需要剩下几格
	};
	#endregion

	#region Member Variable
	public MissionType Type;
	public int LimitTime;
	public int Target;
	public int Reward;
	public string Describe;
	public string ClipDescribe;
	#endregion

	#region Tool
	/// <summary>
	/// Ordered like MissionType, one entry per value. Adding or reordering a type means editing
	/// this array in step.
	/// </summary>
	public static readonly string[] MISSION_TYPE_SPRITE_NAME = new string[] {
		"fengshushouji",								// Score
		"",												// Time
		"daodazhongdian",								// Distance
		"",												// DestroyCarNum
		"",												// BrushPastNum
		"tiaoyue",										// StuntNum
		"combo",										// ComboNum
		"",												// MaxComboNum
		"boss",											// KillBoss
		"jinbishouji",									// CollectCoins
		"jiangzhangshouji",								// CollectMedal
		"",												// CollectKey
		"mianhuatang",									// CatchEnemy
		"daodazhongdian",								// PropRace
		"daodazhongdian"								// TowerDefense
	};
	#endregion
}
