using System;
using System.IO;
using UnityEngine;

// The example that does the engine's part: it registers the scenes, loads Loading_EN as the player would, then
// reads commands from standard input (see Commands). `--prefs FILE` names the file PlayerPrefs are kept in.
public static class Program
{
    public static int Main(string[] args)
    {
        string prefs = "prefs.json";
        for (int i = 0; i + 1 < args.Length; i++)
        {
            if (args[i] == "--prefs") prefs = args[i + 1];
        }
        EngineHost.PrefsFile = Path.GetFullPath(prefs);
        Scenes.RegisterAll();
        EngineHost.LoadScene(GameConfig.SCENE_LOADING);
        EngineHost.RunFrames(2);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            try
            {
                if (!Commands.Execute(line, Console.Out)) break;
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("Exception: " + e);
            }
        }
        PlayerPrefs.Save();
        return 0;
    }
}
