// Stand-in for the Unity engine (UnityEngine): the frame loop behind the objects. It sends Unity's messages
// (Awake, OnEnable, Start, FixedUpdate, Update, LateUpdate, OnDisable) to enabled behaviours of active objects,
// runs coroutines and invokes, destroys at the end of the frame, clones hierarchies and loads scenes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Engine
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static readonly Dictionary<string, Object> prefabs = new Dictionary<string, Object>();
        private static readonly List<Object> destroyQueue = new List<Object>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<Invocation> invokes = new List<Invocation>();
        private static readonly List<Later> laters = new List<Later>();
        private static readonly List<SceneLoad> loads = new List<SceneLoad>();
        private static readonly Dictionary<Type, Dictionary<string, MethodInfo>> methodCache = new Dictionary<Type, Dictionary<string, MethodInfo>>();
        private static int wakeSuspended;

        private class Invocation
        {
            public MonoBehaviour owner;
            public string method;
            public double due;
            public float rate;
        }

        private class Later
        {
            public int frame;
            public Action action;
        }

        private class SceneLoad
        {
            public string name;
            public bool additive;
            public AsyncOperation op;
        }

        internal static void Reset()
        {
            foreach (GameObject go in roots.ToArray()) Obliterate(go);
            foreach (Object o in prefabs.Values) Obliterate(o);
            roots.Clear();
            scenes.Clear();
            prefabs.Clear();
            destroyQueue.Clear();
            coroutines.Clear();
            invokes.Clear();
            laters.Clear();
            loads.Clear();
            wakeSuspended = 0;
            Time.Reset();
            Input.Reset();
            Random.rng = new System.Random();
            LightmapSettings.lightmaps = null;
        }

        // Gone without messages: Reset's clean slate.
        private static void Obliterate(Object o)
        {
            Component c = o as Component;
            GameObject go = c != null ? c.gameObject : o as GameObject;
            if (go == null)
            {
                o.destroyed = true;
                return;
            }
            go.destroyed = true;
            foreach (Component k in go.components) k.destroyed = true;
            foreach (Transform child in go.transform.children) Obliterate(child.gameObject);
        }

        // ---- messages ----

        // The most derived declaration of that name with the fewest parameters that fit (0, or 1 when allowed).
        internal static MethodInfo FindMethod(Type type, string name, bool allowArg)
        {
            Dictionary<string, MethodInfo> cache;
            if (!methodCache.TryGetValue(type, out cache))
            {
                cache = new Dictionary<string, MethodInfo>();
                methodCache[type] = cache;
            }
            string key = allowArg ? name + "/1" : name;
            MethodInfo found;
            if (cache.TryGetValue(key, out found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (m.Name != name || m.IsGenericMethod) continue;
                    int n = m.GetParameters().Length;
                    if (n == 1 && allowArg) found = m;
                    else if (n == 0 && found == null) found = m;
                }
            }
            cache[key] = found;
            return found;
        }

        internal static object Call(object target, MethodInfo m, object[] args)
        {
            try
            {
                return m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }

        // A Unity message; one that returns an IEnumerator (a coroutine Start) runs as a coroutine.
        internal static void Message(Component c, string name)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb == null) return;
            MethodInfo m = FindMethod(c.GetType(), name, false);
            if (m == null) return;
            IEnumerator routine = Call(c, m, null) as IEnumerator;
            if (routine != null) StartCoroutine(mb, routine);
        }

        // Calls the method of that name on each script of the object. argFor gives the argument for a one-parameter
        // method, by its parameter type (null: it doesn't fit, the method is skipped); argFor null: no argument.
        internal static void Send(GameObject go, string name, Func<Type, object[]> argFor)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (!(c is MonoBehaviour) || c.destroyed) continue;
                MethodInfo m = FindMethod(c.GetType(), name, argFor != null);
                if (m == null) continue;
                ParameterInfo[] ps = m.GetParameters();
                object[] args = ps.Length == 0 ? null : argFor(ps[0].ParameterType);
                if (ps.Length == 0 || args != null) Call(c, m, args);
            }
        }

        // ---- life cycle ----

        internal static Component AddComponent(GameObject go, Type type)
        {
            if (type == typeof(Transform) || type.IsAbstract || !typeof(Component).IsAssignableFrom(type))
            {
                Debug.LogError("AddComponent: cannot add " + type.Name);
                return null;
            }
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                // Only the first type named in RequireComponent is added; Unity's RequireComponent
                // can name up to three types and adds them all.
                if (rc.m_Type0 != null && go.GetComponent(rc.m_Type0) == null) AddComponent(go, rc.m_Type0);
            }
            Component c = (Component)Activator.CreateInstance(type, true);
            c.m_GameObject = go;
            FillLists(c);
            go.components.Add(c);
            Wake(c);
            return c;
        }

        // Unity's serialiser leaves no serialisable list or array field null.
        private static void FillLists(object o)
        {
            for (Type t = o.GetType(); t != typeof(Object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (!IsSerialized(f) || f.GetValue(o) != null) continue;
                    Type ft = f.FieldType;
                    if (ft.IsArray) f.SetValue(o, Array.CreateInstance(ft.GetElementType(), 0));
                    else if (ft.IsGenericType) f.SetValue(o, Activator.CreateInstance(ft));
                }
            }
        }

        // Brings each component of the object and its children in line with its active state.
        internal static void Refresh(GameObject go)
        {
            foreach (Component c in go.components.ToArray()) Wake(c);
            foreach (Transform child in go.transform.children.ToArray()) Refresh(child.gameObject);
        }

        private static void Wake(Component c)
        {
            if (c.destroyed) return;
            bool active = c.gameObject.activeInHierarchy;
            if (active && !c.awoken && wakeSuspended == 0)
            {
                c.awoken = true;
                Message(c, "Awake");
            }
            Behaviour b = c as Behaviour;
            if (b != null) UpdateEnabled(b);
            if (!active && c is MonoBehaviour) StopCoroutines((MonoBehaviour)c);
        }

        internal static void UpdateEnabled(Behaviour b)
        {
            bool live = b.enabled && b.awoken && !b.destroyed && b.gameObject.activeInHierarchy;
            if (live == b.live) return;
            b.live = live;
            Message(b, live ? "OnEnable" : "OnDisable");
        }

        internal static bool ActiveInTree(GameObject go)
        {
            for (Transform t = go.transform; t != null; t = t.parent)
            {
                if (!t.gameObject.activeSelf) return false;
            }
            return true;
        }

        internal static void Collect(GameObject go, List<GameObject> list)
        {
            list.Add(go);
            foreach (Transform child in go.transform.children) Collect(child.gameObject, list);
        }

        // Every live component of type T in the scene, in hierarchy order.
        internal static List<T> Live<T>() where T : Behaviour
        {
            List<GameObject> all = new List<GameObject>();
            foreach (GameObject r in roots) Collect(r, all);
            List<T> list = new List<T>();
            foreach (GameObject go in all)
            {
                foreach (Component c in go.components)
                {
                    T b = c as T;
                    if (b != null && b.live) list.Add(b);
                }
            }
            return list;
        }

        internal static void QueueDestroy(Object obj)
        {
            if (Object.IsNull(obj) || obj.destroyQueued) return;
            if (obj is Transform)
            {
                Debug.LogError("Can't destroy a Transform; destroy its GameObject instead.");
                return;
            }
            obj.destroyQueued = true;
            destroyQueue.Add(obj);
        }

        private static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            GameObject go = o as GameObject;
            Component c = o as Component;
            if (go != null)
            {
                DestroyTree(go);
                Transform p = go.transform.parent;
                if (p != null) p.children.Remove(go.transform);
                else roots.Remove(go);
            }
            else if (c != null)
            {
                DestroyComponent(c);
                c.gameObject.components.Remove(c);
            }
            else o.destroyed = true;
        }

        private static void DestroyTree(GameObject go)
        {
            foreach (Component c in go.components.ToArray()) DestroyComponent(c);
            foreach (Transform child in go.transform.children.ToArray()) DestroyTree(child.gameObject);
            go.destroyed = true;
        }

        private static void DestroyComponent(Component c)
        {
            if (c.destroyed) return;
            Behaviour b = c as Behaviour;
            if (b != null && b.live)
            {
                b.live = false;
                Message(b, "OnDisable");
            }
            if (c is MonoBehaviour) StopCoroutines((MonoBehaviour)c);
            // No OnDestroy message is sent; Unity calls OnDestroy on a destroyed behaviour whose
            // object had been active, after OnDisable.
            c.destroyed = true;
        }

        // ---- cloning ----

        // A copy at the scene root, where the original is in the world.
        internal static Object Clone(Object original)
        {
            GameObject src = original as GameObject;
            // Anything that is neither a GameObject nor a Component fails this cast and throws,
            // whereas Unity's Instantiate also copies other objects such as ScriptableObjects.
            if (src == null) src = ((Component)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            wakeSuspended++;
            GameObject clone;
            try
            {
                clone = CloneTree(src, map);
                clone.name = src.name + "(Clone)";
                clone.transform.m_LocalPosition = src.transform.position;
                clone.transform.m_LocalRotation = src.transform.rotation;
                foreach (KeyValuePair<Object, Object> pair in map)
                {
                    if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map, 0);
                }
            }
            finally
            {
                wakeSuspended--;
            }
            if (wakeSuspended == 0) Refresh(clone);
            return map[original];
        }

        private static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(src.name);
            map[src] = go;
            map[src.transform] = go.transform;
            go.tag = src.tag;
            go.layer = src.layer;
            if (!src.activeSelf) go.SetActive(false);
            go.transform.m_LocalPosition = src.transform.m_LocalPosition;
            go.transform.m_LocalRotation = src.transform.m_LocalRotation;
            go.transform.m_LocalScale = src.transform.m_LocalScale;
            foreach (Component c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                Component k = (Component)Activator.CreateInstance(c.GetType(), true);
                k.m_GameObject = go;
                go.components.Add(k);
                map[c] = k;
            }
            foreach (Transform child in src.transform.children)
            {
                GameObject kid = CloneTree(child.gameObject, map);
                kid.transform.SetParent(go.transform, false);
            }
            return go;
        }

        internal static bool IsSerialized(FieldInfo f)
        {
            if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false)) return false;
            return (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && IsSerializableType(f.FieldType);
        }

        private static bool IsSerializableType(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializableType(t.GetElementType());
            if (t.IsGenericType) return t.GetGenericTypeDefinition() == typeof(List<>) && IsSerializableType(t.GetGenericArguments()[0]);
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsAbstract || t.IsInterface) return false;
            return t.IsDefined(typeof(SerializableAttribute), false) || (t.IsValueType && t.Namespace == "UnityEngine");
        }

        private static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth)
        {
            for (Type t = src.GetType(); t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (IsSerialized(f)) f.SetValue(dst, CloneValue(f.GetValue(src), map, depth + 1));
                }
            }
        }

        // Serialised values are copied; references into the cloned hierarchy point at the clones.
        private static object CloneValue(object v, Dictionary<Object, Object> map, int depth)
        {
            if (v == null) return null;
            Object o = v as Object;
            if (o != null)
            {
                Object m;
                return map.TryGetValue(o, out m) ? m : o;
            }
            Type t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string || (t.IsValueType && t.Namespace == "UnityEngine")) return v;
            if (depth > 10) return null;
            Array a = v as Array;
            if (a != null)
            {
                Array n = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) n.SetValue(CloneValue(a.GetValue(i), map, depth + 1), i);
                return n;
            }
            IList list = v as IList;
            if (list != null)
            {
                IList n = (IList)Activator.CreateInstance(t);
                foreach (object item in list) n.Add(CloneValue(item, map, depth + 1));
                return n;
            }
            object copy = t.IsValueType ? v : Activator.CreateInstance(t, true);
            CopyFields(v, copy, map, depth);
            return copy;
        }

        // ---- scenes and prefabs ----

        internal static void MakeAsset(Object prefab)
        {
            GameObject go = prefab is Component ? ((Component)prefab).gameObject : prefab as GameObject;
            if (go == null) return;
            go = go.transform.root.gameObject;
            go.isAsset = true;
            roots.Remove(go);
            List<GameObject> all = new List<GameObject>();
            Collect(go, all);
            foreach (GameObject g in all)
            {
                foreach (Component c in g.components)
                {
                    Behaviour b = c as Behaviour;
                    if (b != null) b.live = false;
                    if (c is MonoBehaviour) StopCoroutines((MonoBehaviour)c);
                }
            }
        }

        internal static AsyncOperation QueueLoad(string name, bool additive)
        {
            // Scenes are built by delegates registered under a name, not loaded from scene files,
            // so an unregistered name logs an error and returns null.
            if (!scenes.ContainsKey(name))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded: it is not registered.");
                return null;
            }
            SceneLoad load = new SceneLoad();
            load.name = name;
            load.additive = additive;
            load.op = new AsyncOperation();
            loads.Add(load);
            return load.op;
        }

        // Unloads the roots not kept across loads (unless additive), then builds the scene and wakes it.
        internal static void LoadNow(string name, bool additive)
        {
            if (!additive)
            {
                foreach (GameObject go in roots.ToArray())
                {
                    if (!go.keptOnLoad && !go.destroyed) DestroyNow(go);
                }
                Time.levelLoadTime = Time.timeAsDouble;
            }
            wakeSuspended++;
            try
            {
                scenes[name]();
            }
            finally
            {
                wakeSuspended--;
            }
            foreach (GameObject go in roots.ToArray()) Refresh(go);
        }

        internal static void AnswerNextFrame(Action action)
        {
            Later l = new Later();
            l.frame = Time.frameCount;
            l.action = action;
            laters.Add(l);
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return null;
            if (Object.IsNull(owner) || !owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object is inactive.");
                return null;
            }
            Coroutine c = new Coroutine();
            c.owner = owner;
            c.routine = routine;
            coroutines.Add(c);
            Step(c);
            return c;
        }

        private static void Step(Coroutine c)
        {
            bool more;
            try
            {
                more = c.routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                more = false;
            }
            if (c.done) return;
            if (!more)
            {
                c.done = true;
                foreach (Coroutine w in coroutines.ToArray())
                {
                    if (w.waitingFor == c && !w.done && w.waitFrame < Time.frameCount) Step(w);
                }
                return;
            }
            object y = c.routine.Current;
            c.waitFrame = Time.frameCount;
            c.waitingFor = y;
            if (y is WaitForSeconds) c.resumeAt = Time.timeAsDouble + ((WaitForSeconds)y).seconds;
        }

        private static bool Ready(Coroutine c)
        {
            if (Time.frameCount <= c.waitFrame) return false;
            object w = c.waitingFor;
            if (w is WaitForSeconds) return Time.timeAsDouble >= c.resumeAt - 1e-6;
            if (w is AsyncOperation) return ((AsyncOperation)w).done;
            if (w is Coroutine) return ((Coroutine)w).done;
            // Any other yielded value, such as WaitForEndOfFrame or WaitForFixedUpdate, resumes in
            // the coroutine pass of the next frame, after Update; Unity resumes these at the end
            // of the frame and after the next FixedUpdate.
            return true;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine c in coroutines)
            {
                if (c.owner == (object)owner) c.done = true;
            }
        }

        private static void RunCoroutines()
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (!c.done && Ready(c)) Step(c);
            }
            coroutines.RemoveAll(delegate (Coroutine c) { return c.done; });
        }

        // ---- repeating invokes (they go on while the object is inactive, until it is destroyed) ----

        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float rate)
        {
            Invocation i = new Invocation();
            i.owner = owner;
            i.method = method;
            i.due = Time.timeAsDouble + time;
            i.rate = rate;
            invokes.Add(i);
        }

        private static void RunInvokes()
        {
            foreach (Invocation i in invokes.ToArray())
            {
                if (i.owner.destroyed || Time.timeAsDouble < i.due - 1e-6) continue;
                i.due += Math.Max(i.rate, 1e-4f);
                MethodInfo m = FindMethod(i.owner.GetType(), i.method, false);
                if (m != null) Call(i.owner, m, null);
                else Debug.LogError("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.method + " couldn't be called.");
            }
            invokes.RemoveAll(delegate (Invocation i) { return i.owner.destroyed; });
        }

        // ---- the frame ----

        private static void CallAll(string message)
        {
            // Behaviours get the message in hierarchy order, with parents before their children;
            // Unity guarantees no order across objects beyond its script execution order settings.
            foreach (MonoBehaviour mb in Live<MonoBehaviour>())
            {
                if (mb.live && mb.started) Message(mb, message);
            }
        }

        private static void RunStarts()
        {
            foreach (MonoBehaviour mb in Live<MonoBehaviour>())
            {
                if (mb.live && !mb.started)
                {
                    mb.started = true;
                    Message(mb, "Start");
                }
            }
        }

        internal static void Frame()
        {
            Time.BeginFrame();
            foreach (Later l in laters.ToArray())
            {
                if (l.frame >= Time.frameCount) continue;
                laters.Remove(l);
                try
                {
                    l.action();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
            RunStarts();
            while (Time.NextFixedStep())
            {
                CallAll("FixedUpdate");
            }
            Time.EndFixedSteps();
            RunStarts();
            CallAll("Update");
            RunInvokes();
            RunCoroutines();
            foreach (Animation a in Live<Animation>()) a.Advance(Time.deltaTime);
            CallAll("LateUpdate");
            EndOfFrame();
        }

        private static void EndOfFrame()
        {
            while (destroyQueue.Count > 0)
            {
                Object o = destroyQueue[0];
                destroyQueue.RemoveAt(0);
                DestroyNow(o);
            }
            while (loads.Count > 0)
            {
                SceneLoad l = loads[0];
                loads.RemoveAt(0);
                LoadNow(l.name, l.additive);
                l.op.done = true;
            }
            Input.EndFrame();
        }
    }
}
