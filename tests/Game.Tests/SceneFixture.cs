using System;
using NorvaDex.Patterns;
using UnityEngine;
using Xunit;

// Starts the game as the player does: a fresh engine (and the game's statics as a new run has them), the host's
// scenes, Loading_EN, then frames until the main form is up. prefsFile: the PlayerPrefs file of a run, if any.
public static class SceneFixture
{
    public const string UI = "/GameUI/Anchor/", POP = "/PopupUI/Anchor/";

    public static void Start(string prefsFile = null)
    {
        EngineHost.Reset();
        Facade.Instance.RemoveMediator("MainUIMediator");
        Facade.Instance.RemoveMediator("GameUIMediator");
        PlayerData.IsInit = false;
        UILoadingForm.LoadFormId = 7;
        UILoadingForm.LoadSceneName = GameConfig.SCENE_MAIN_UI;
        UISelectCarForm.CurrentSelectMode = UISelectCarForm.SelectMode.ModeRoles;
        RecommendManager.IsRecommend = RecommendManager.IsTestDrive = false;
        TipsManager.StopShowTips();
        EngineHost.PrefsFile = prefsFile;
        Scenes.RegisterAll();
        EngineHost.LoadScene(GameConfig.SCENE_LOADING);
        RunUntil(delegate { return Facade.Instance.HasMediator("MainUIMediator") && Shown(UI + "UIMainForm"); }, 60);
    }

    public static void RunUntil(Func<bool> done, int maxFrames)
    {
        for (int i = 0; !done(); i++)
        {
            Assert.True(i < maxFrames, "timed out");
            EngineHost.RunFrames(1);
        }
    }

    public static bool Shown(string path)
    {
        return GameObject.Find(path) != null;
    }

    // A tap, then frames for the screen to settle (the garage's camera moves take half a second).
    public static void Tap(string path, int frames = 40)
    {
        Assert.True(Commands.Click(path), path);
        EngineHost.RunFrames(frames);
    }

    public static string Text(string path)
    {
        return GameObject.Find(path).GetComponent<UILabel>().text;
    }

    // Runs until that tip is on screen (tips show one after another).
    public static void SeeTip(string text)
    {
        RunUntil(delegate { return Shown(POP + "TipsManager/Label") && Text(POP + "TipsManager/Label") == text; }, 900);
    }
}
