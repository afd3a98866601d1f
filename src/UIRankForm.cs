public class UIRankForm : UIPopupForm
{
    /// <summary>
    /// The cloud's leaderboard, a JSON array of {"n": name, "s": score}, one line an entry on List.
    /// </summary>
    public void setRankInfo(string json)
    {
        LitJson.JsonData entries = LitJson.JsonMapper.ToObject<LitJson.JsonData>(json);
        string text = "";
        for (int i = 0; i < entries.Count; i++)
        {
            text += (i + 1) + ". " + (string)entries[i]["n"] + "  " + (int)entries[i]["s"] + "\n";
        }
        transform.Find("List").GetComponent<UILabel>().text = text.TrimEnd('\n');
    }
}
