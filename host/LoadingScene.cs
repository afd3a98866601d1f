using System;
using UnityEngine;

// Loading_EN, the first scene: the loading form with the loader beside it, and the audio player, under a root
// that the form keeps across loads.
public static class LoadingScene
{
    public static void Build()
    {
        Transform root = Scenes.Root("LoadingRoot");
        root.gameObject.AddComponent<UIPanel>();
        Transform cam = Scenes.Child(root, "LoadingCam");
        cam.gameObject.AddComponent<Camera>();
        Transform form = Scenes.Child(cam, "UILoadingForm");
        form.gameObject.AddComponent<UILoadingForm>();
        form.gameObject.AddComponent<AsyncLoader>();
        Scenes.Label(form, "Label", "Loading...");
        Audio(root, new string[] { "选择人物" }, "che1", "che2", "che3", "che4", "che5", "che6", "che7", "che8", "che9");
    }

    // Clips are made inactive-first so that the player's Awake finds them.
    public static AudioPlayer Audio(Transform parent, string[] music, params string[] sounds)
    {
        Transform t = Scenes.Off(Scenes.Child(parent, "AudioPlayer"));
        AudioPlayer player = t.gameObject.AddComponent<AudioPlayer>();
        player.musicClips = Array.ConvertAll(music, Sound);
        player.soundClips = Array.ConvertAll(sounds, Sound);
        t.gameObject.SetActive(true);
        return player;
    }

    public static AudioClip Sound(string name)
    {
        return AudioClip.Create(name, 44100, 1, 44100, false);
    }
}
