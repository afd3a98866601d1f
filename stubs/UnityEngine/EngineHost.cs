// Stand-in for the Unity engine (UnityEngine): the members that only the host and the tests use to drive the
// engine (the player and the device do this in Unity). Nothing else in stubs/ offers host-only members.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class EngineHost
    {
        internal static bool payNext;

        // A fresh start: every object gone; registrations, time, input, prefs, audio log, SDK listeners and pending
        // work cleared.
        public static void Reset()
        {
            Engine.Reset();
            PlayerPrefs.store.Clear();
            PlayerPrefs.file = null;
            AudioSource.log.Clear();
            payNext = false;
            RiseSdkListener.Clear();
        }

        public static void RegisterScene(string name, Action build) { Engine.scenes[name] = build; }

        // The prefab's root leaves the scene and becomes an asset; Resources.Load<T>(path) returns it.
        public static void RegisterPrefab(string path, Object prefab)
        {
            Engine.MakeAsset(prefab);
            Engine.prefabs[path] = prefab;
        }

        public static void LoadScene(string name)
        {
            if (!Engine.scenes.ContainsKey(name)) throw new ArgumentException("No scene registered as " + name);
            Engine.LoadNow(name, false);
        }

        public static void RunFrames(int n)
        {
            for (int i = 0; i < n; i++) Engine.Frame();
        }

        public static void RunSeconds(float seconds)
        {
            double end = Time.timeAsDouble + seconds - 1e-6;
            while (Time.timeAsDouble < end) Engine.Frame();
        }

        // PlayerPrefs.Save writes to this file; an existing one is read at once.
        public static string PrefsFile
        {
            set
            {
                PlayerPrefs.file = value;
                if (!string.IsNullOrEmpty(value) && File.Exists(value)) PlayerPrefs.Load();
            }
        }

        public static Vector3 MousePosition { set { Input.mouse = value; } }
        public static void SetMouseButton(int button, bool down) { Input.SetMouseButton(button, down); }
        public static void PressKey(KeyCode key) { Input.PressKey(key); }
        public static void SetAxis(string axisName, float value) { Input.SetAxis(axisName, value); }

        public static void SetScreenSize(int width, int height)
        {
            Screen.width = width;
            Screen.height = height;
        }

        public static List<string> AudioLog { get { return AudioSource.log; } }

        // The next RiseSdk.Pay answers paid; only a test's own call sets it.
        public static void PayNextPurchase() { payNext = true; }
    }
}
