/*
 * Looks up one rank's rewards in the Data/RankReward JSON asset, returning each entry
 * re-serialized as a JSON string, or null when the index is out of range.
 */
using LitJson;
using UnityEngine;
using Logic;

public class RankRewardData
{
    public static string[] GetRankReward(int rankid)
    {
        JsonData jsdata = JsonMapper.ToObject<JsonData>(Resources.Load<TextAsset>("Data/RankReward").text);
        if (rankid < 0 || rankid >= jsdata.Count)
        {
            return null;
        }
        JsonData rankdata = jsdata[rankid];
        string[] rwlist = new string[rankdata.Count];
        for (int i = 0; i < rankdata.Count; i++)
        {
            rwlist[i] = rankdata[i].ToJson();
        }
        return rwlist;
    }
}
