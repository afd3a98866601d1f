using System;
using System.Collections.Generic;
using UnityEngine;

// Registers the scene builders, and the small helpers they build objects with.
public static class Scenes
{
    // The names of the scene roots the builders made, for `show`.
    public static readonly List<string> Roots = new List<string>();

    public static void RegisterAll()
    {
        EngineHost.RegisterScene(GameConfig.SCENE_LOADING, LoadingScene.Build);
        EngineHost.RegisterScene(GameConfig.SCENE_MAIN_UI, UIScene.Build);
        GameScene.Register();
    }

    public static Transform Root(string name)
    {
        if (!Roots.Contains(name)) Roots.Add(name);
        return new GameObject(name).transform;
    }

    // The object at path under parent ("a/b/c"), made where missing.
    public static Transform Child(Transform parent, string path)
    {
        Transform t = parent;
        foreach (string part in path.Split('/'))
        {
            Transform next = t.Find(part);
            if (next == null)
            {
                next = new GameObject(part).transform;
                next.SetParent(t, false);
            }
            t = next;
        }
        return t;
    }

    // The objects at each path under parent; a path ending in ":label", ":sprite" or ":slider" gets that widget.
    public static void Make(Transform parent, params string[] paths)
    {
        foreach (string entry in paths)
        {
            string[] parts = entry.Split(':');
            GameObject go = Child(parent, parts[0]).gameObject;
            if (parts.Length == 1) continue;
            if (parts[1] == "label") go.AddComponent<UILabel>();
            else if (parts[1] == "sprite") go.AddComponent<UISprite>();
            else go.AddComponent<UISlider>();
        }
    }

    public static T Add<T>(Transform parent, string path) where T : Component
    {
        return Child(parent, path).gameObject.AddComponent<T>();
    }

    // A component of the game's by its class name (some are not public).
    public static Component Add(Transform t, string className)
    {
        Type type = typeof(BaseUI).Assembly.GetType(className);
        return t.gameObject.AddComponent(type);
    }

    public static UILabel Label(Transform parent, string path, string text)
    {
        UILabel label = Add<UILabel>(parent, path);
        label.text = text;
        return label;
    }

    public static Transform Off(Transform t)
    {
        t.gameObject.SetActive(false);
        return t;
    }

    public static Transform Place(Transform t, float x, float y, float z, float pitch, float yaw)
    {
        t.localPosition = new Vector3(x, y, z);
        t.localEulerAngles = new Vector3(pitch, yaw, 0f);
        return t;
    }
}
