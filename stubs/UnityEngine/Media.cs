// Stand-in for the Unity engine (UnityEngine): legacy Animation with named clips whose events reach the
// object's scripts at their times (with their stringParameter), and a plain audio stand-in that records each clip
// played in EngineHost.AudioLog.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum WrapMode
    {
        Once = 1,
        Clamp = 1,
        Loop = 2,
        PingPong = 4
    }

    public sealed class AnimationEvent
    {
        public float time;
        public string functionName;
        public string stringParameter = "";
    }

    public sealed class AnimationClip : Object
    {
        private readonly List<AnimationEvent> m_Events = new List<AnimationEvent>();

        public float length { get; set; }
        public WrapMode wrapMode { get; set; }
        internal AnimationEvent[] events { get { return m_Events.ToArray(); } }

        public void AddEvent(AnimationEvent evt)
        {
            m_Events.Add(evt);
            m_Events.Sort(delegate (AnimationEvent a, AnimationEvent b) { return a.time.CompareTo(b.time); });
        }
    }

    public sealed class AnimationState
    {
        internal bool playing;
        internal int generation;
        internal double m_Time;
        internal AnimationClip clip;
    }

    public class Animation : Behaviour
    {
        [Serializable]
        private class ClipSlot
        {
            public string name;
            public AnimationClip clip;
        }

        [SerializeField] private List<ClipSlot> m_Clips = new List<ClipSlot>();
        [NonSerialized] private Dictionary<string, AnimationState> m_States;

        private Dictionary<string, AnimationState> States
        {
            get
            {
                if (m_States == null)
                {
                    m_States = new Dictionary<string, AnimationState>();
                    foreach (ClipSlot s in m_Clips) AddState(s);
                }
                return m_States;
            }
        }

        private void AddState(ClipSlot s)
        {
            AnimationState st = new AnimationState();
            st.clip = s.clip;
            m_States[s.name] = st;
        }

        public void AddClip(AnimationClip clip, string newName)
        {
            ClipSlot s = new ClipSlot();
            s.name = newName;
            s.clip = clip;
            m_Clips.Add(s);
            if (m_States != null) AddState(s);
        }

        // null for a clip this object doesn't have.
        public AnimationState this[string name]
        {
            get
            {
                AnimationState s;
                return name != null && States.TryGetValue(name, out s) ? s : null;
            }
        }

        // Starts the clip from its beginning and stops the others.
        public bool Play(string animation)
        {
            AnimationState st = this[animation];
            if (st == null) return false;
            Stop();
            st.playing = true;
            return true;
        }

        // No blending here: the clip takes over at once, or goes on if it is already playing.
        public bool CrossFade(string animation)
        {
            AnimationState st = this[animation];
            return st != null && (st.playing || Play(animation));
        }

        public void Stop()
        {
            foreach (AnimationState s in States.Values) Halt(s);
        }

        private static void Halt(AnimationState s)
        {
            s.playing = false;
            s.m_Time = 0;
            s.generation++;
        }

        public bool IsPlaying(string name)
        {
            AnimationState s = this[name];
            return s != null && s.playing;
        }

        // Moves each playing clip on; events between the old and new time are sent, and a clip that
        // doesn't loop stops at its end.
        internal void Advance(float dt)
        {
            foreach (AnimationState s in new List<AnimationState>(States.Values))
            {
                if (!s.playing) continue;
                int gen = s.generation;
                double from = s.m_Time, to = from + dt, len = s.clip.length;
                bool loop = s.clip.wrapMode == WrapMode.Loop || s.clip.wrapMode == WrapMode.PingPong;
                if (loop && len > 0)
                {
                    while (to >= len)
                    {
                        if (!Fire(s, from, len, false, gen)) break;
                        from = 0;
                        to -= len;
                    }
                    if (s.generation != gen) continue;
                    s.m_Time = to;
                    Fire(s, from, to, false, gen);
                }
                else if (to >= len)
                {
                    s.m_Time = len;
                    if (Fire(s, from, len, from < len || len == 0, gen)) Halt(s);
                }
                else
                {
                    s.m_Time = to;
                    Fire(s, from, to, false, gen);
                }
            }
        }

        // False once an event has restarted or stopped the clip.
        private bool Fire(AnimationState s, double from, double to, bool includeEnd, int gen)
        {
            foreach (AnimationEvent e in s.clip.events)
            {
                if (e.time < from || e.time > to || (e.time == to && !includeEnd)) continue;
                // A method with a string parameter gets the event's stringParameter, as in Unity.
                Engine.Send(gameObject, e.functionName, delegate (Type p)
                {
                    return p == typeof(string) ? new object[] { e.stringParameter } : null;
                });
                if (s.generation != gen || !s.playing) return false;
            }
            return true;
        }
    }

    public sealed class AudioClip : Object
    {
        internal float length;

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            AudioClip c = new AudioClip();
            c.name = name;
            c.length = frequency > 0 ? (float)lengthSamples / frequency : 0f;
            return c;
        }
    }

    public class AudioSource : Behaviour
    {
        internal static readonly List<string> log = new List<string>();

        [SerializeField] private AudioClip m_Clip;
        [SerializeField] private bool m_Mute;
        [SerializeField] private bool m_Loop;
        private bool playing;
        private float started;

        public AudioClip clip { get { return m_Clip; } set { m_Clip = value; } }
        public bool mute { get { return m_Mute; } set { m_Mute = value; } }
        public bool loop { get { return m_Loop; } set { m_Loop = value; } }

        // A clip plays for its length in real time, or for ever when looping.
        public bool isPlaying
        {
            get { return playing && m_Clip != null && (m_Loop || Time.realtimeSinceStartup - started < m_Clip.length); }
        }

        // Each clip played goes into EngineHost.AudioLog, marked when muted.
        public void Play()
        {
            if (m_Clip == null) return;
            if (!enabled || !gameObject.activeInHierarchy)
            {
                Debug.LogWarning("Can not play a disabled audio source");
                return;
            }
            log.Add(m_Mute ? m_Clip.name + " (muted)" : m_Clip.name);
            playing = true;
            started = Time.realtimeSinceStartup;
        }

        public void Stop() { playing = false; }
    }
}
