using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Plays the game's music and sounds from the clips set on it. A sound or music id is an index
/// in soundNames or musicNames. soundNames lists every clip, the music first, so a music track
/// has the same index in both lists.
/// </summary>
public class AudioPlayer : MonoBehaviour
{
    public static AudioPlayer instance;
    public static List<string> soundNames = new List<string>();
    public static List<string> musicNames = new List<string>();

    public AudioClip[] musicClips;
    public AudioClip[] soundClips;

    private List<AudioClip> clips = new List<AudioClip>();
    private AudioSource musicSource;
    private Dictionary<string, AudioSource> soundSources = new Dictionary<string, AudioSource>();
    private List<AudioSource> lastSounds = new List<AudioSource>();
    private bool soundOn = true;

    void Awake()
    {
        instance = this;
        soundNames.Clear();
        musicNames.Clear();
        clips.Clear();
        AddClips(musicClips, true);
        AddClips(soundClips, false);
        musicSource = gameObject.AddComponent<AudioSource>();
        musicSource.loop = true;
    }

    private void AddClips(AudioClip[] list, bool isMusic)
    {
        if (list == null)
        {
            return;
        }
        for (int i = 0; i < list.Length; i++)
        {
            if (isMusic)
            {
                musicNames.Add(list[i].name);
            }
            soundNames.Add(list[i].name);
            clips.Add(list[i]);
        }
    }

    public void playSound(int idx)
    {
        AudioClip clip = clips[idx];
        AudioSource source;
        if (!soundSources.TryGetValue(clip.name, out source))
        {
            source = gameObject.AddComponent<AudioSource>();
            source.clip = clip;
            soundSources[clip.name] = source;
        }
        source.mute = !soundOn;
        source.Play();
        if (!lastSounds.Contains(source))
        {
            lastSounds.Add(source);
        }
    }

    public void playSound(string name)
    {
        int idx = soundNames.IndexOf(name);
        if (idx > -1)
        {
            playSound(idx);
        }
    }

    /// <summary>
    /// Loops the track; the one already playing goes on without a restart.
    /// </summary>
    public void playMusic(int idx)
    {
        if (musicSource.clip == clips[idx] && musicSource.isPlaying)
        {
            return;
        }
        musicSource.clip = clips[idx];
        musicSource.Play();
    }

    public void playMusic(string name)
    {
        int idx = musicNames.IndexOf(name);
        if (idx > -1)
        {
            playMusic(idx);
        }
    }

    public void stopSound(string name)
    {
        AudioSource source;
        if (soundSources.TryGetValue(name, out source))
        {
            source.Stop();
        }
    }

    /// <summary>
    /// Stops the sounds played since the last call.
    /// </summary>
    public void stopLastSounds()
    {
        for (int i = 0; i < lastSounds.Count; i++)
        {
            lastSounds[i].Stop();
        }
        lastSounds.Clear();
    }

    public void updateSoundState(bool on)
    {
        soundOn = on;
        foreach (AudioSource source in soundSources.Values)
        {
            source.mute = !on;
        }
    }

    public void updateMusicState(bool on)
    {
        musicSource.mute = !on;
    }
}
