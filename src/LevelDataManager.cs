/*
 * Loads level definitions from the Resources text asset Data_EN/LevelData with LitJson into 关卡.
 * Each level becomes one LevelData holding its boss flag and exactly three LevelMission entries.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;
using System;

[Serializable]
public class LevelDataManager {
	/// <summary>
	/// 一个关卡的数据
	/// </summary>
	[Serializable]
	public struct LevelData {
		#region Member Variable
		public bool IsBossLevel;
		public LevelMission[] 关卡任务;
		#endregion
	}

	public List<LevelData> 关卡 = new List<LevelData>();

	#region Method
	public void ReadLevelData() {
		// Clearing first lets ReadLevelData be called again without duplicating levels.
		关卡.Clear();
		
		JsonData json = JsonMapper.ToObject<JsonData>(Resources.Load<TextAsset>("Data_EN/LevelData").text);
		int TotalLevel = (int)json["LevelAmount"];

		// Levels are keyed Level0 to Level{LevelAmount-1}, each with Mission0 to Mission2.
		// IsBossLevel is stored as an integer, and only 1 means true.
		for (int i = 0; i < TotalLevel; i++) {
			JsonData levelData = json["Level" + i];
			LevelData level = new LevelData();
			level.IsBossLevel = (int)levelData["IsBossLevel"] == 1;
			
			level.关卡任务 = new LevelMission[3];
			for (int j = 0; j < 3; j++) {
				JsonData missionData = levelData["Mission" + j];
				LevelMission mission = new LevelMission();
				// Type is stored as the enum's integer value, so 2 maps to Distance.
				mission.Type = (LevelMission.MissionType)((int)missionData["Type"]);
				mission.LimitTime = (int)missionData["LimitTime"];
				mission.Target = (int)missionData["Target"];
				mission.Reward = (int)missionData["Reward"];
				mission.Describe = (string)missionData["Describe"];
				mission.ClipDescribe = (string)missionData["ClipDescribe"];

				level.关卡任务[j] = mission;
			}
			关卡.Add(level);
		}
	}
	#endregion
}
