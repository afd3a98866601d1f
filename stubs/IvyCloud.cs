// Stand-in for IvyCloud (the game's cloud server): it answers on the next frame from the folder named by the
// environment variable IVYCLOUD_DIR (leaderboard_<name>.json, a JSON array of {"n","s"}; notice.txt). Without the
// folder or the file it answers null, as a server that can't be reached.
using System;
using System.IO;
using UnityEngine;

public class IvyCloud
{
    private static readonly IvyCloud s_Instance = new IvyCloud();

    public static IvyCloud Instance { get { return s_Instance; } }

    private static string Folder()
    {
        string dir = Environment.GetEnvironmentVariable("IVYCLOUD_DIR");
        return !string.IsNullOrEmpty(dir) && Directory.Exists(dir) ? dir : null;
    }

    private static string ReadFile(string name)
    {
        string dir = Folder();
        if (dir == null) return null;
        string file = Path.Combine(dir, name);
        return File.Exists(file) ? File.ReadAllText(file) : null;
    }

    private static void Answer(Action<string> callback, string result)
    {
        Engine.AnswerNextFrame(delegate { if (callback != null) callback(result); });
    }

    // The entries from start, count of them at most, as JSON text.
    public void RequestCloudLeaderBoardsData(string leaderBoardId, int start, int count, Action<string> callback)
    {
        string text = ReadFile("leaderboard_" + leaderBoardId + ".json");
        string result = null;
        if (text != null)
        {
            try
            {
                LitJson.JsonData all = LitJson.JsonMapper.ToObject(text);
                LitJson.JsonData page = new LitJson.JsonData();
                page.SetJsonType(LitJson.JsonType.Array);
                for (int i = Math.Max(0, start); i < all.Count && i < start + count; i++) page.Add(all[i]);
                result = page.ToJson();
            }
            catch (Exception e)
            {
                Debug.LogError("IvyCloud: bad leaderboard file: " + e.Message);
            }
        }
        Answer(callback, result);
    }

    public void GetNotice(Action<string> callback) { Answer(callback, ReadFile("notice.txt")); }

    public void VerifyCloudMail(string mailId, Action<string> callback) { Answer(callback, Folder() != null ? "1" : null); }
}
