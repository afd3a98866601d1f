// Stand-in for the Unity engine (UnityEngine): objects, game objects, components and behaviours.
// The frame loop that drives them is in Engine.cs; the host and tests drive it through EngineHost.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        private string m_Name = "";
        internal bool destroyed;
        internal bool destroyQueued;

        public virtual string name { get { return m_Name; } set { m_Name = value; } }

        // A destroyed object compares equal to null, as in Unity.
        internal static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

        public static implicit operator bool(Object exists) { return !IsNull(exists); }
        public static bool operator ==(Object x, Object y)
        {
            bool xn = IsNull(x), yn = IsNull(y);
            if (xn || yn) return xn && yn;
            return ReferenceEquals(x, y);
        }
        public static bool operator !=(Object x, Object y) { return !(x == y); }
        /// <summary>
        /// Compares references only, so a destroyed object is not Equals to null here, while
        /// Unity's Equals follows the same null rule as ==.
        /// </summary>
        public override bool Equals(object other) { return ReferenceEquals(this, other); }
        public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        // The object goes at the end of the current frame.
        public static void Destroy(Object obj) { Engine.QueueDestroy(obj); }

        public static T Instantiate<T>(T original) where T : Object { return (T)Engine.Clone(original); }

        /// <summary>
        /// Only a GameObject target is marked, and then its whole root; a Component passed here is
        /// ignored, while Unity keeps that component's GameObject too.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject;
            if (go != null) go.transform.root.gameObject.keptOnLoad = true;
        }
    }

    public class Component : Object
    {
        internal GameObject m_GameObject;
        internal bool awoken;

        public GameObject gameObject { get { return m_GameObject; } }
        public Transform transform { get { return m_GameObject.transform; } }
        public override string name { get { return m_GameObject.name; } set { m_GameObject.name = value; } }

        public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }
        public T[] GetComponents<T>() { return m_GameObject.GetComponents<T>(); }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            T[] all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return m_GameObject.GetComponentsInChildren<T>(includeInactive); }
    }

    public class Behaviour : Component
    {
        [SerializeField] private bool m_Enabled = true;
        internal bool live;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                Engine.UpdateEnabled(this);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
        public void StopAllCoroutines() { Engine.StopCoroutines(this); }

        public void InvokeRepeating(string methodName, float time, float repeatRate) { Engine.AddInvoke(this, methodName, time, repeatRate); }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        private readonly Transform m_Transform;
        private bool m_Active = true;
        internal bool isAsset;
        internal bool keptOnLoad;

        // Created active at the scene root.
        public GameObject(string name)
        {
            this.name = name;
            m_Transform = new Transform();
            m_Transform.m_GameObject = this;
            components.Add(m_Transform);
            Engine.roots.Add(this);
        }

        public Transform transform { get { return m_Transform; } }
        /// <summary>
        /// Any string is accepted here, while Unity throws when a tag that is not defined is
        /// assigned.
        /// </summary>
        public string tag = "Untagged";
        public int layer;

        public bool activeSelf { get { return m_Active; } }
        public bool activeInHierarchy
        {
            get
            {
                if (!m_Active || destroyed) return false;
                Transform p = m_Transform.parent;
                return p != null ? p.gameObject.activeInHierarchy : !isAsset;
            }
        }

        public void SetActive(bool value)
        {
            if (m_Active == value) return;
            m_Active = value;
            Engine.Refresh(this);
        }

        // "/A/B" starts at a root; "A/B" or "B" matches anywhere. Active objects only.
        public static GameObject Find(string name)
        {
            bool fromRoot = name.StartsWith("/");
            string[] parts = name.Trim('/').Split(new char[] { '/' }, 2);
            List<GameObject> all = new List<GameObject>();
            foreach (GameObject r in Engine.roots.ToArray())
            {
                if (fromRoot) all.Add(r);
                else Engine.Collect(r, all);
            }
            foreach (GameObject go in all)
            {
                if (go.name != parts[0] || !go.activeInHierarchy) continue;
                Transform t = parts.Length > 1 ? go.transform.Find(parts[1]) : go.transform;
                if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
            }
            return null;
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type componentType) { return Engine.AddComponent(this, componentType); }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T && !c.destroyed) return (T)(object)c;
            }
            return default(T);
        }

        internal Component GetComponent(Type type)
        {
            foreach (Component c in components)
            {
                if (type.IsInstanceOfType(c) && !c.destroyed) return c;
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> list = new List<T>();
            foreach (Component c in components)
            {
                if (c is T && !c.destroyed) list.Add((T)(object)c);
            }
            return list.ToArray();
        }

        internal T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> list = new List<T>();
            if (includeInactive || Engine.ActiveInTree(this)) CollectComponents(this, includeInactive, list);
            return list.ToArray();
        }

        private static void CollectComponents<T>(GameObject go, bool includeInactive, List<T> list)
        {
            list.AddRange(go.GetComponents<T>());
            foreach (Transform child in go.transform.children)
            {
                if (includeInactive || child.gameObject.activeSelf) CollectComponents(child.gameObject, includeInactive, list);
            }
        }

        internal T GetComponentInParent<T>()
        {
            for (Transform t = m_Transform; t != null; t = t.parent)
            {
                T c = t.gameObject.GetComponent<T>();
                if (c != null && Engine.ActiveInTree(t.gameObject)) return c;
            }
            return default(T);
        }

        // Calls the method of that name on each MonoBehaviour here; a one-parameter method gets value.
        public void SendMessage(string methodName)
        {
            if (activeInHierarchy) Engine.Send(this, methodName, null);
        }

        public void SendMessage(string methodName, object value)
        {
            if (!activeInHierarchy) return;
            Engine.Send(this, methodName, delegate (Type p) { return value == null || p.IsInstanceOfType(value) ? new object[] { value } : null; });
        }
    }

    public sealed class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    // Done at the end of the frame that loads its scene.
    public class AsyncOperation
    {
        /// <summary>
        /// This stub gives no public isDone or progress, both of which Unity's AsyncOperation has.
        /// </summary>
        internal bool done;
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool done;
        internal int waitFrame;
        internal double resumeAt;
        internal object waitingFor;
    }
}
