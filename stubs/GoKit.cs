// Stand-in for GoKit (a tween library): Go.to tweens a target's Vector3 properties (localPosition,
// localEulerAngles) linearly, advanced each frame by a runner GameObject kept across scene loads.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Only localPosition and localEulerAngles can be set here, with no ease, delay or loop options;
/// GoKit's GoTweenConfig offers many more properties and settings.
/// </summary>
public class GoTweenConfig
{
    internal readonly List<string> names = new List<string>();
    internal readonly List<Vector3> ends = new List<Vector3>();
    internal readonly List<bool> relative = new List<bool>();

    public GoTweenConfig localPosition(Vector3 endValue, bool isRelative = false) { return Add("localPosition", endValue, isRelative); }
    public GoTweenConfig localEulerAngles(Vector3 endValue, bool isRelative = false) { return Add("localEulerAngles", endValue, isRelative); }

    private GoTweenConfig Add(string name, Vector3 endValue, bool isRelative)
    {
        names.Add(name);
        ends.Add(endValue);
        relative.Add(isRelative);
        return this;
    }
}

public class GoTween
{
    internal object target;
    internal float duration;
    internal GoTweenConfig config;
    private float elapsed;
    private PropertyInfo[] props;
    private Vector3[] starts;
    private Action<GoTween> onComplete;

    public void setOnCompleteHandler(Action<GoTween> onComplete) { this.onComplete = onComplete; }

    // True when the tween is over (finished, or its target destroyed).
    internal bool Tick(float dt)
    {
        UnityEngine.Object unityTarget = target as UnityEngine.Object;
        if (!ReferenceEquals(unityTarget, null) && unityTarget == null) return true;
        int n = config.names.Count;
        if (props == null)
        {
            props = new PropertyInfo[n];
            starts = new Vector3[n];
            for (int i = 0; i < n; i++)
            {
                props[i] = target.GetType().GetProperty(config.names[i]);
                starts[i] = (Vector3)props[i].GetValue(target, null);
            }
        }
        elapsed += dt;
        float f = duration > 0f ? Mathf.Clamp01(elapsed / duration) : 1f;
        for (int i = 0; i < n; i++)
        {
            Vector3 end = config.relative[i] ? starts[i] + config.ends[i] : config.ends[i];
            props[i].SetValue(target, Vector3.LerpUnclamped(starts[i], end, f), null);
        }
        if (f < 1f) return false;
        if (onComplete != null) onComplete(this);
        return true;
    }
}

public class Go : MonoBehaviour
{
    private static Go s_Instance;
    private readonly List<GoTween> tweens = new List<GoTween>();

    private static Go Runner
    {
        get
        {
            if (s_Instance == null)
            {
                GameObject go = new GameObject("GoKit");
                DontDestroyOnLoad(go);
                s_Instance = go.AddComponent<Go>();
            }
            return s_Instance;
        }
    }

    public static GoTween to(object target, float duration, GoTweenConfig config)
    {
        GoTween t = new GoTween();
        t.target = target;
        t.duration = duration;
        t.config = config;
        Runner.tweens.Add(t);
        return t;
    }

    public static void killAllTweensWithTarget(object target)
    {
        if (s_Instance != null) s_Instance.tweens.RemoveAll(delegate (GoTween t) { return t.target == target; });
    }

    private void Update()
    {
        foreach (GoTween t in tweens.ToArray())
        {
            if (tweens.Contains(t) && t.Tick(Time.deltaTime)) tweens.Remove(t);
        }
    }
}
