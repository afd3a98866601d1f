/*
 * Loads lottery settings from the Resources text asset Data/LotteryData via LitJson. It reads
 * TableAmount, a TableRate integer array, and one Table per entry holding reward types, values and
 * rates.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;
using System;

public class LotteryDataManger : MonoBehaviour
{
    #region Define
    [Serializable]
    public struct Table
    {
        public UILotteryForm.LotteryResultType[] RewardType;
        public int[] RewardValue;
        public int[] RewardRate;
    }
    #endregion

    public int TableAmount;
    public int[] TableRate;

    public List<Table> Tables = new List<Table>();

    #region Method
    public void ReadLotteryData() {
		Tables.Clear();
        
        JsonData json = JsonMapper.ToObject<JsonData>(Resources.Load<TextAsset>("Data/LotteryData").text);

        TableAmount = (int)json["TableAmount"];
        
		// Table is a struct, so each Add stores a copy. Every iteration assigns new arrays, so the
		// stored tables share no arrays.
		Table table = new Table();

		TableRate = JsonMapper.ToObject<int[]>(json["TableRate"].ToJson());

        for (int i = 0; i < TableAmount; i++) {
            // Table keys are 1-based, from Table1 to Table{TableAmount}.
            JsonData tableData = json["Table" + (i + 1)];

			string[] RewardTypes = JsonMapper.ToObject<string[]>(tableData["RewardType"].ToJson());
			table.RewardType = new UILotteryForm.LotteryResultType[RewardTypes.Length];
			// Reward types are stored as names that must match LotteryResultType members, and
			// Enum.Parse throws on an unknown name.
			for (int j = 0; j < RewardTypes.Length; j++)
				table.RewardType[j] = (UILotteryForm.LotteryResultType)System.Enum.Parse(typeof(UILotteryForm.LotteryResultType), RewardTypes[j]);
	
			table.RewardValue = JsonMapper.ToObject<int[]>(tableData["RewardValue"].ToJson());

			table.RewardRate = JsonMapper.ToObject<int[]>(tableData["RewardRate"].ToJson());

            Tables.Add(table);
        }
    }

    #endregion
}
