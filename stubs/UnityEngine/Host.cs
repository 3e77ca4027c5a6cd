// Stand-in for the Unity player loop. Host is not a Unity API: it is the one class the host program
// (the example, the tests) uses to build scenes, register levels, step frames and feed input.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        internal class Invocation
        {
            public string method;
            public float at;
            public float rate;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        private static readonly Dictionary<string, Action> levels = new Dictionary<string, Action>();
        private static readonly List<string> levelOrder = new List<string>();
        private static readonly List<Component> deferred = new List<Component>();
        private static readonly Dictionary<(Type, string), MethodInfo[]> methodCache = new Dictionary<(Type, string), MethodInfo[]>();
        private static int deferring;
        private static string pendingLevel;
        internal static readonly List<Action> pendingInput = new List<Action>();

        /// <summary>Set when the scripts call Application.Quit.</summary>
        public static bool QuitRequested;

        /// <summary>What PlayerPrefs holds, for the host to show.</summary>
        public static IReadOnlyDictionary<string, object> Prefs
        {
            get { return PlayerPrefs.store; }
        }

        /// <summary>Raised with the level's name once a level has been loaded.</summary>
        public static event Action<string> LevelLoaded;

        /// <summary>Runs a scene builder: Awake and OnEnable of what it makes run once it returns.</summary>
        public static void Build(Action build)
        {
            deferring++;
            try
            {
                build();
            }
            finally
            {
                deferring--;
            }
            if (deferring == 0)
            {
                Component[] queued = deferred.ToArray();
                deferred.Clear();
                foreach (Component c in queued)
                {
                    Awaken(c);
                }
            }
        }

        public static void RegisterLevel(string name, Action build)
        {
            if (!levels.ContainsKey(name))
            {
                levelOrder.Add(name);
            }
            levels[name] = build;
        }

        /// <summary>Takes an object and its children out of the scene: it is only cloned.</summary>
        public static void MarkPrefab(GameObject go)
        {
            foreach (Transform t in go.GetComponentsInChildren<Transform>(true))
            {
                t.gameObject.prefab = true;
            }
        }

        public static void SetScreen(int width, int height)
        {
            Screen.w = width;
            Screen.h = height;
        }

        public static void PointerDown(Vector3 screen)
        {
            pendingInput.Add(() => { Input.mousePosition = screen; Input.held = true; Input.down = true; });
        }

        public static void PointerMove(Vector3 screen)
        {
            pendingInput.Add(() => { Input.mousePosition = screen; });
        }

        public static void PointerUp(Vector3 screen)
        {
            pendingInput.Add(() => { Input.mousePosition = screen; Input.held = false; Input.up = true; });
        }

        public static void Key(KeyCode key)
        {
            pendingInput.Add(() => Input.keys.Add(key));
        }

        /// <summary>Sends OnApplicationPause to every live script, as the phone does.</summary>
        public static void Pause(bool paused)
        {
            foreach (MonoBehaviour mb in LiveBehaviours())
            {
                Call(mb, "OnApplicationPause", paused);
            }
        }

        public static void Seconds(float seconds)
        {
            Step(Mathf.CeilToInt(seconds * 60f - 0.001f));
        }

        public static void Step(int frames = 1)
        {
            for (int i = 0; i < frames && !QuitRequested; i++)
            {
                Frame();
            }
        }

        private static void Frame()
        {
            Time.frameCount++;
            if (pendingInput.Count > 0)
            {
                pendingInput[0]();
                pendingInput.RemoveAt(0);
            }
            foreach (MonoBehaviour mb in LiveBehaviours())
            {
                if (mb.enabled && mb.awoken && !mb.started && mb.owner.live)
                {
                    mb.started = true;
                    Call(mb, "Start");
                }
            }
            foreach (MonoBehaviour mb in LiveBehaviours())
            {
                if (mb.enabled && mb.started && mb.owner.live)
                {
                    // FixedUpdate runs exactly once per frame here, right before one physics step,
                    // while Unity runs it zero or more times per frame on its fixed timestep.
                    Call(mb, "FixedUpdate");
                }
            }
            Physics.Step();
            foreach (MonoBehaviour mb in LiveBehaviours())
            {
                if (mb.enabled && mb.started && mb.owner.live)
                {
                    Call(mb, "Update");
                }
            }
            foreach (MonoBehaviour mb in LiveBehaviours())
            {
                foreach (Coroutine co in mb.coroutines.ToArray())
                {
                    if (mb.owner.live && mb.coroutines.Contains(co) && Ready(co))
                    {
                        Advance(co);
                    }
                }
                foreach (Invocation inv in mb.invocations.ToArray())
                {
                    if (mb.owner.live && mb.invocations.Contains(inv) && inv.at <= Time.time + 0.0001f)
                    {
                        if (inv.rate > 0)
                        {
                            inv.at += inv.rate;
                        }
                        else
                        {
                            mb.invocations.Remove(inv);
                        }
                        Call(mb, inv.method);
                    }
                }
            }
            // LateUpdate is never called here, while Unity calls it each frame after Update and
            // the coroutine resumes.
            AudioSource.Settle();
            Renderer.UpdateVisibility();
            FlushDestroys();
            if (pendingLevel != null)
            {
                string level = pendingLevel;
                pendingLevel = null;
                SwitchLevel(level);
            }
            Input.down = false;
            Input.up = false;
            Input.keys.Clear();
        }

        internal static void LoadLevel(string name)
        {
            if (!levels.ContainsKey(name))
            {
                Debug.Log("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            pendingLevel = name;
        }

        private static void SwitchLevel(string name)
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (!go.destroyed && go.transform.parent == null && !go.keep)
                {
                    DestroyNow(go);
                }
            }
            Application.loadedLevelName = name;
            Build(levels[name]);
            foreach (MonoBehaviour mb in LiveBehaviours())
            {
                // The index passed is the level's place in registration order, while Unity passes
                // the scene's build index.
                Call(mb, "OnLevelWasLoaded", levelOrder.IndexOf(name));
            }
            LevelLoaded?.Invoke(name);
        }

        private static void FlushDestroys()
        {
            while (destroyQueue.Count > 0)
            {
                Object[] queued = destroyQueue.ToArray();
                destroyQueue.Clear();
                foreach (Object o in queued)
                {
                    DestroyNow(o);
                }
            }
        }

        private static void DestroyNow(Object o)
        {
            if (o.destroyed)
            {
                return;
            }
            if (o is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToArray())
                {
                    DestroyNow(child.gameObject);
                }
                bool wasLive = go.live;
                foreach (Component c in go.components.ToArray())
                {
                    Retire(c, wasLive);
                }
                go.destroyed = true;
                if (go.transform.parent != null)
                {
                    go.transform.parent.children.Remove(go.transform);
                }
                objects.Remove(go);
            }
            else if (o is Component c && !(o is Transform))
            {
                Retire(c, c.owner.live);
                c.owner.components.Remove(c);
            }
        }

        private static void Retire(Component c, bool wasLive)
        {
            if (c is MonoBehaviour mb)
            {
                if (wasLive && mb.enabled && mb.awoken)
                {
                    Call(mb, "OnDisable");
                }
                if (mb.awoken)
                {
                    Call(mb, "OnDestroy");
                }
                mb.coroutines.Clear();
                mb.invocations.Clear();
            }
            c.destroyed = true;
        }

        internal static IEnumerable<MonoBehaviour> LiveBehaviours()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject go in objects)
            {
                if (go.live)
                {
                    list.AddRange(go.components.OfType<MonoBehaviour>());
                }
            }
            return list;
        }

        internal static T AddRaw<T>(GameObject go) where T : Component
        {
            T c = (T)Activator.CreateInstance(typeof(T), true);
            c.owner = go;
            go.components.Add(c);
            return c;
        }

        internal static void Awaken(Component c)
        {
            if (deferring > 0)
            {
                deferred.Add(c);
                return;
            }
            if (c is MonoBehaviour mb && !mb.awoken && !mb.destroyed && mb.owner.live)
            {
                mb.awoken = true;
                Call(mb, "Awake");
                if (mb.enabled && mb.owner.live)
                {
                    Call(mb, "OnEnable");
                }
            }
        }

        internal static void Wake(GameObject go)
        {
            foreach (MonoBehaviour mb in go.GetComponentsInChildren<MonoBehaviour>(true))
            {
                if (!mb.owner.live)
                {
                    continue;
                }
                if (!mb.awoken)
                {
                    Awaken(mb);
                }
                else if (mb.enabled)
                {
                    Call(mb, "OnEnable");
                }
            }
        }

        internal static void Sleep(GameObject go)
        {
            foreach (MonoBehaviour mb in go.GetComponentsInChildren<MonoBehaviour>(true))
            {
                if (mb.awoken && mb.enabled)
                {
                    Call(mb, "OnDisable");
                }
                mb.coroutines.Clear();
            }
        }

        internal static void Collect<T>(Transform t, bool includeInactive, List<T> found)
        {
            if (!includeInactive && !t.gameObject.activeInHierarchy)
            {
                return;
            }
            foreach (Component c in t.gameObject.components)
            {
                if (c is T item && !c.destroyed)
                {
                    found.Add(item);
                }
            }
            foreach (Transform child in t.children.ToArray())
            {
                Collect(child, includeInactive, found);
            }
        }

        internal static string PathOf(GameObject go)
        {
            return go.transform.parent == null ? "/" + go.name : PathOf(go.transform.parent.gameObject) + "/" + go.name;
        }

        private static MethodInfo[] Methods(Type type, string name)
        {
            if (!methodCache.TryGetValue((type, name), out MethodInfo[] found))
            {
                List<MethodInfo> list = new List<MethodInfo>();
                for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    list.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(m => m.Name == name && !list.Any(o => o.GetBaseDefinition() == m.GetBaseDefinition())));
                }
                found = list.ToArray();
                methodCache[(type, name)] = found;
            }
            return found;
        }

        /// <summary>Calls an engine message on one script, quietly when it has no such method.</summary>
        internal static void Call(MonoBehaviour mb, string name, params object[] args)
        {
            foreach (MethodInfo m in Methods(mb.GetType(), name))
            {
                int n = m.GetParameters().Length;
                if (n == args.Length || n == 0)
                {
                    Invoke(mb, m, n == 0 ? null : args);
                    return;
                }
            }
        }

        internal static void Send(GameObject go, string name, bool hasArg, object value)
        {
            if (!go.activeInHierarchy)
            {
                return;
            }
            bool found = false;
            foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToArray())
            {
                MethodInfo[] methods = Methods(mb.GetType(), name);
                if (methods.Length == 0)
                {
                    continue;
                }
                found = true;
                MethodInfo withArg = hasArg ? methods.FirstOrDefault(m => m.GetParameters().Length == 1 && Accepts(m.GetParameters()[0].ParameterType, value)) : null;
                MethodInfo none = methods.FirstOrDefault(m => m.GetParameters().Length == 0);
                if (withArg != null)
                {
                    Invoke(mb, withArg, new[] { value });
                }
                else if (none != null)
                {
                    Invoke(mb, none, null);
                }
                else
                {
                    int given = hasArg ? 1 : 0;
                    Debug.LogError("Failed to call function " + name + " of class " + mb.GetType().Name + "\nCalling function " + name + " with "
                        + (given == 0 ? "no parameters" : "1 parameter") + " but the function requires " + methods.Min(m => m.GetParameters().Length) + ".");
                }
            }
            if (!found)
            {
                Debug.LogError("SendMessage " + name + " has no receiver!");
            }
        }

        private static bool Accepts(Type type, object value)
        {
            return value == null ? !type.IsValueType : type.IsInstanceOfType(value);
        }

        private static void Invoke(MonoBehaviour mb, MethodInfo m, object[] args)
        {
            try
            {
                object result = m.Invoke(mb, args);
                if (result is IEnumerator routine && m.ReturnType == typeof(IEnumerator))
                {
                    mb.StartCoroutine(routine);
                }
            }
            catch (TargetInvocationException e)
            {
                Exception inner = e.InnerException ?? e;
                Debug.LogError(inner.GetType().Name + ": " + inner.Message + "\n" + inner.StackTrace?.Split('\n').FirstOrDefault()?.Trim());
            }
        }

        private static bool Ready(Coroutine co)
        {
            if (co.frame >= Time.frameCount)
            {
                return false;
            }
            switch (co.current)
            {
                case WaitForSeconds w:
                    return Time.time >= co.waitUntil - 0.0001f;
                case WWW www:
                    return www.isDone;
                case Coroutine inner:
                    return inner.done;
                default:
                    return true;
            }
        }

        internal static void Advance(Coroutine co)
        {
            try
            {
                while (co.stack.Count > 0)
                {
                    IEnumerator it = co.stack.Peek();
                    if (!it.MoveNext())
                    {
                        co.stack.Pop();
                        continue;
                    }
                    if (it.Current is IEnumerator nested)
                    {
                        co.stack.Push(nested);
                        continue;
                    }
                    co.current = it.Current;
                    co.frame = Time.frameCount;
                    if (co.current is WaitForSeconds w)
                    {
                        co.waitUntil = Time.time + w.seconds;
                    }
                    return;
                }
            }
            catch (Exception e)
            {
                Debug.LogError(e.GetType().Name + ": " + e.Message);
                co.stack.Clear();
            }
            co.done = true;
            co.owner.coroutines.Remove(co);
        }

        internal static GameObject Clone(GameObject original)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            List<(Component, Component)> pairs = new List<(Component, Component)>();
            GameObject root = CloneTree(original, null, map, pairs);
            root.name = original.name + "(Clone)";
            foreach ((Component src, Component dst) in pairs)
            {
                for (Type t = src.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        // Only public, writable, non-delegate fields are copied, and values that
                        // are not engine objects, such as instances of a nested class, are shared
                        // by reference, while Unity also copies private fields marked
                        // SerializeField and copies serializable nested classes by value.
                        if (f.IsPublic && !typeof(Delegate).IsAssignableFrom(f.FieldType) && !f.IsInitOnly)
                        {
                            f.SetValue(dst, Remap(f.GetValue(src), map));
                        }
                    }
                }
            }
            Wake(root);
            return root;
        }

        private static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
        {
            GameObject dst = new GameObject(src.name);
            dst.layer = src.layer;
            dst.tag = src.tag;
            dst.prefab = true;
            if (!src.activeSelf)
            {
                dst.SetActive(false);
            }
            Transform st = src.transform;
            Transform dt = dst.transform;
            dt.localPosition = st.localPosition;
            dt.euler = st.euler;
            dt.localScale = st.localScale;
            if (parent != null)
            {
                dt.Attach(parent);
            }
            map[src] = dst;
            map[st] = dt;
            foreach (Component c in src.components)
            {
                if (c is Transform || c.destroyed)
                {
                    continue;
                }
                Component d = (Component)Activator.CreateInstance(c.GetType(), true);
                d.owner = dst;
                dst.components.Add(d);
                if (c is Behaviour b && !b.enabled)
                {
                    ((Behaviour)d).enabled = false;
                }
                map[c] = d;
                pairs.Add((c, d));
            }
            foreach (Transform child in st.children)
            {
                CloneTree(child.gameObject, dt, map, pairs);
            }
            if (parent == null)
            {
                foreach (Transform t in dst.GetComponentsInChildren<Transform>(true))
                {
                    t.gameObject.prefab = false;
                }
            }
            return dst;
        }

        private static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o)
            {
                return map.TryGetValue(o, out Object mapped) ? mapped : o;
            }
            if (value is Array array)
            {
                Array copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++)
                {
                    copy.SetValue(Remap(copy.GetValue(i), map), i);
                }
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list)
                {
                    copy.Add(Remap(item, map));
                }
                return copy;
            }
            return value;
        }

        internal static float Wrap(float angle)
        {
            angle %= 360f;
            if (angle < 0f)
            {
                angle += 360f;
            }
            return angle >= 359.9999f ? 0f : angle;
        }

        internal static float Div(float a, float b)
        {
            return Mathf.Abs(b) < 1e-8f ? 0f : a / b;
        }

        internal static bool SameRotation(Quaternion a, Quaternion b)
        {
            return Mathf.Abs(a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w) > 0.999999f;
        }
    }
}
