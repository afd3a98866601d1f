// Stand-in for GoKitLite (a small tween library): tweens of a transform's local position or rotation, or of a
// float property, advanced each frame by GoKitLite.instance (a GameObject kept across scene loads).
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Prime31.GoKitLite
{
    // Tweens a public float property, read and written by reflection.
    public class FloatTweenPropertyLite
    {
        private readonly object target;
        private readonly PropertyInfo property;
        private readonly float endValue;
        private readonly bool isRelative;
        private float from;
        private float to;

        public FloatTweenPropertyLite(object target, string propertyName, float endValue, bool isRelative = false)
        {
            this.target = target;
            property = target.GetType().GetProperty(propertyName);
            this.endValue = endValue;
            this.isRelative = isRelative;
        }

        internal void prepareForUse()
        {
            from = (float)property.GetValue(target, null);
            to = isRelative ? from + endValue : endValue;
        }

        internal void tick(float easedTime) { property.SetValue(target, from + (to - from) * easedTime, null); }
    }

    // Each ease maps the time t (0 to d) to the share of the change done.
    public static class GoKitLiteEasing
    {
        /// <summary>
        /// Only Linear.EaseNone and Bounce.EaseOut exist here; GoKitLite's easing class also has
        /// many other families, such as quadratic, cubic and elastic.
        /// </summary>
        public static class Linear
        {
            public static float EaseNone(float t, float d) { return d > 0f ? t / d : 1f; }
        }

        public static class Bounce
        {
            public static float EaseOut(float t, float d)
            {
                t = d > 0f ? t / d : 1f;
                if (t < 1f / 2.75f) return 7.5625f * t * t;
                if (t < 2f / 2.75f)
                {
                    t -= 1.5f / 2.75f;
                    return 7.5625f * t * t + 0.75f;
                }
                if (t < 2.5f / 2.75f)
                {
                    t -= 2.25f / 2.75f;
                    return 7.5625f * t * t + 0.9375f;
                }
                t -= 2.625f / 2.75f;
                return 7.5625f * t * t + 0.984375f;
            }
        }
    }

    public class GoKitLite : MonoBehaviour
    {
        public class Tween
        {
            internal Transform transform;
            internal FloatTweenPropertyLite property;
            internal bool rotation;
            internal bool isRelative;
            internal Vector3 target;
            internal float duration;
            internal float delay;
            internal Func<float, float, float> ease;
            private float elapsed;
            private bool started;
            private Vector3 startPosition;
            private Quaternion startRotation;
            private Vector3 startEulers;
            private Action<Transform> onComplete;

            public Tween setCompletionHandler(Action<Transform> onComplete)
            {
                this.onComplete = onComplete;
                return this;
            }

            // True when the tween is over (finished, or its transform destroyed).
            internal bool Tick(float dt)
            {
                if (!ReferenceEquals(transform, null) && transform == null) return true;
                if (delay > 0f)
                {
                    delay -= dt;
                    if (delay > 0f) return false;
                    dt = -delay;
                }
                if (!started)
                {
                    started = true;
                    if (property != null) property.prepareForUse();
                    else if (rotation)
                    {
                        startRotation = transform.localRotation;
                        startEulers = transform.localEulerAngles;
                    }
                    else startPosition = transform.localPosition;
                }
                elapsed += dt;
                float e = ease(Math.Min(elapsed, duration), duration);
                if (property != null) property.tick(e);
                else if (rotation && isRelative) transform.localEulerAngles = startEulers + target * e;
                else if (rotation) transform.localRotation = Quaternion.Slerp(startRotation, Quaternion.Euler(target), e);
                else transform.localPosition = Vector3.LerpUnclamped(startPosition, isRelative ? startPosition + target : target, e);
                if (elapsed < duration) return false;
                if (onComplete != null) onComplete(transform);
                return true;
            }
        }

        private static GoKitLite s_Instance;
        private readonly List<Tween> tweens = new List<Tween>();

        public static GoKitLite instance
        {
            get
            {
                if (s_Instance == null)
                {
                    GameObject go = new GameObject("GoKitLite");
                    DontDestroyOnLoad(go);
                    s_Instance = go.AddComponent<GoKitLite>();
                }
                return s_Instance;
            }
        }

        private void Update()
        {
            foreach (Tween t in tweens.ToArray())
            {
                if (t.Tick(Time.deltaTime)) tweens.Remove(t);
            }
        }

        private Tween Add(Transform trans, FloatTweenPropertyLite property, float duration, float delay, Func<float, float, float> easeFunction)
        {
            Tween t = new Tween();
            t.transform = trans;
            t.property = property;
            t.duration = duration;
            t.delay = delay;
            t.ease = easeFunction != null ? easeFunction : GoKitLiteEasing.Linear.EaseNone;
            tweens.Add(t);
            return t;
        }

        /// <summary>
        /// Only float properties, local position and local rotation can be tweened here; GoKitLite
        /// also has tweens of scale and world position.
        /// </summary>
        public Tween propertyTween(FloatTweenPropertyLite propertyTween, float duration, float delay = 0, Func<float, float, float> easeFunction = null)
        {
            return Add(null, propertyTween, duration, delay, easeFunction);
        }

        public Tween localPositionTo(Transform trans, float duration, Vector3 targetPosition, float delay = 0, Func<float, float, float> easeFunction = null, bool isRelativeTween = false)
        {
            Tween t = Add(trans, null, duration, delay, easeFunction);
            t.target = targetPosition;
            t.isRelative = isRelativeTween;
            return t;
        }

        // Jumps to the given position at once, then tweens back to where the transform was.
        public Tween localPositionFrom(Transform trans, float duration, Vector3 targetPosition, float delay = 0, Func<float, float, float> easeFunction = null, bool isRelativeTween = false)
        {
            Vector3 back = trans.localPosition;
            trans.localPosition = isRelativeTween ? back + targetPosition : targetPosition;
            return localPositionTo(trans, duration, back, delay, easeFunction, false);
        }

        public Tween localRotationTo(Transform trans, float duration, Vector3 targetEulers, float delay = 0, Func<float, float, float> easeFunction = null, bool isRelativeTween = false)
        {
            Tween t = localPositionTo(trans, duration, targetEulers, delay, easeFunction, isRelativeTween);
            t.rotation = true;
            return t;
        }
    }
}
