// Stand-in for Unity's player loop: runs the script messages (Awake, OnEnable, Start, Update,
// LateUpdate, FixedUpdate, OnDisable, OnDestroy) by reflection, coroutines, Invoke timers, delayed
// Destroy, scene unloading and Instantiate's deep copy; plus Time, Coroutine and the yield
// instructions. Tests drive it with Player.Step / RunFor / RunUntil and clear it with Player.Reset.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; internal set; }
        /// <summary>
        /// Counts real seconds from the first use of Player in this process, not reset by
        /// Player.Reset, plus the seconds given to Player.Suspend.
        /// </summary>
        public static float realtimeSinceStartup { get { return (float)(Player.clock.Elapsed.TotalSeconds + Player.suspended); } }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    // Checked once a frame after Update until keepWaiting turns false.
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public void Reset() { }
    }

    public class AsyncOperation : YieldInstruction
    {
        /// <summary>
        /// Only isDone is given here; Unity's AsyncOperation also has progress,
        /// allowSceneActivation, priority and a completed event.
        /// </summary>
        public bool isDone { get; internal set; }
    }

    // A running coroutine: a stack of nested enumerators and what the top one waits for.
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour Owner;
        internal readonly Stack<IEnumerator> Stack = new Stack<IEnumerator>();
        internal object Waiting;
        internal float WakeTime;
        internal int YieldFrame;
        internal bool Done;
    }

    public static class Player
    {
        internal static readonly Stopwatch clock = Stopwatch.StartNew();
        internal static readonly List<GameObject> Objects = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Timer> timers = new List<Timer>();
        static readonly List<Object> pendingDestroy = new List<Object>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        static float fixedAccumulator;
        static bool initialized, sceneUnloadPending;

        public static bool QuitRequested { get; internal set; }

        sealed class Timer
        {
            public MonoBehaviour Owner;
            public string Method;
            public float At;
            public Action Action;
        }

        // Runs loadScene (which creates a scene's objects); the first time, then calls the
        // [RuntimeInitializeOnLoadMethod] methods, as Unity does after the first scene is loaded.
        public static void Initialize(Action loadScene = null)
        {
            loadScene?.Invoke();
            if (initialized) return;
            initialized = true;
            // Every [RuntimeInitializeOnLoadMethod] method in this assembly runs after loadScene,
            // whatever load type its attribute names, unlike Unity, which runs the BeforeSceneLoad
            // ones before the scene loads; methods in other assemblies are not found.
            foreach (Type t in typeof(Player).Assembly.GetTypes())
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.IsDefined(typeof(RuntimeInitializeOnLoadMethodAttribute))) Call(null, m, null);
        }

        // Destroys every object and forgets every coroutine and timer; time starts again at zero.
        public static void Reset()
        {
            foreach (GameObject go in Objects.ToArray()) if (go && go.transform.parent == null) DestroyNow(go);
            Objects.Clear();
            behaviours.Clear();
            coroutines.Clear();
            timers.Clear();
            pendingDestroy.Clear();
            sceneUnloadPending = false;
            Time.time = Time.deltaTime = Time.unscaledDeltaTime = 0f;
            Time.frameCount = 0;
            Time.timeScale = 1f;
            fixedAccumulator = 0f;
            QuitRequested = false;
            Input.Clear();
        }

        // One frame of dt seconds (unscaled).
        public static void Step(float dt = 1f / 60f)
        {
            Time.unscaledDeltaTime = dt;
            // Unity clamps Time.deltaTime to Time.maximumDeltaTime; this stub takes any dt as
            // given.
            Time.deltaTime = dt * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.frameCount++;

            fixedAccumulator += Time.deltaTime;
            // The catch-up is capped at 10 fixed steps a frame, and a leftover still above one
            // step is dropped: with dt 0.5, timeScale 1 and fixedDeltaTime 0.02, ten FixedUpdates
            // run and the remaining 0.3 is zeroed.
            for (int n = 0; fixedAccumulator >= Time.fixedDeltaTime && n < 10; n++)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                // Time.deltaTime and Time.time keep the frame's values inside FixedUpdate here,
                // unlike Unity, which gives fixedDeltaTime and the fixed step's time there; a
                // script added since the last frame also gets FixedUpdate before its Start, which
                // is sent only further down, while Unity sends Start before the first FixedUpdate.
                ForEachLive(b => Send(b, "FixedUpdate"));
                Physics.SendTriggers();
            }
            if (fixedAccumulator > Time.fixedDeltaTime) fixedAccumulator = 0f;

            ForEachLive(SendStart);
            ForEachLive(b => { SendStart(b); Send(b, "Update"); });
            RunTimers();
            ResumeCoroutines(c => !(c.Waiting is WaitForEndOfFrame) && c.YieldFrame < Time.frameCount);
            ForEachLive(b => { SendStart(b); Send(b, "LateUpdate"); });
            // The cameras draw; an enabled camera's scripts get OnRenderImage(a temporary texture holding the
            // frame, released after the call, as in Unity; the camera's target texture, null for the screen).
            foreach (Camera cam in Object.FindObjectsOfType(typeof(Camera)))
                foreach (Component c in cam.gameObject.components.ToArray())
                    if (cam.enabled && c is MonoBehaviour b && b.started && b.onEnabled && FindMethod(b.GetType(), "OnRenderImage", 2) is MethodInfo m)
                    {
                        RenderTexture frame = RenderTexture.GetTemporary(Screen.width, Screen.height, 24);
                        Call(b, m, new object[] { frame, cam.targetTexture });
                        RenderTexture.ReleaseTemporary(frame);
                    }
            ResumeCoroutines(c => c.Waiting is WaitForEndOfFrame);
            if (sceneUnloadPending) UnloadScene();
            FlushDestroys();
            Input.EndFrame();
        }

        // Steps simulated time without waiting for the clock.
        public static void RunFor(float seconds, float dt = 1f / 60f)
        {
            Initialize();
            for (float t = 0f; t < seconds && !QuitRequested; t += dt) Step(dt);
        }

        // Steps frames at the target frame rate (60 if unset) of real time until the condition
        // holds, Application.Quit() is called or the limit passes. Returns the condition.
        public static bool RunUntil(Func<bool> condition, float limitSeconds)
        {
            Initialize();
            var watch = Stopwatch.StartNew();
            double last = 0;
            while (!condition() && !QuitRequested && watch.Elapsed.TotalSeconds < limitSeconds)
            {
                Thread.Sleep(1000 / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 60));
                double now = watch.Elapsed.TotalSeconds;
                Step((float)Math.Min(now - last, 0.1));
                last = now;
            }
            return condition();
        }

        // The host's focus and pause changes (the player leaving or coming back to the game), sent
        // to every live script as OnApplicationFocus(bool) / OnApplicationPause(bool).
        public static void ApplicationFocus(bool focus) { ForEachLive(b => CallByName(b, "OnApplicationFocus", focus)); }
        public static void ApplicationPause(bool pause) { ForEachLive(b => CallByName(b, "OnApplicationPause", pause)); }

        // Real time that passes while the game is in the background (Time.realtimeSinceStartup).
        public static void Suspend(float seconds) { suspended += seconds; }
        internal static double suspended;

        // Runs the loop until Application.Quit() or the time limit (real seconds).
        public static void Run(float limitSeconds) { RunUntil(() => false, limitSeconds); }

        static void ForEachLive(Action<MonoBehaviour> action)
        {
            foreach (MonoBehaviour b in behaviours.ToArray())
                if (!b.isDestroyed && b.onEnabled && b.go.activeNow) action(b);
        }

        // Once, before the script's first Update or LateUpdate (also for one created mid-frame).
        static void SendStart(MonoBehaviour b)
        {
            if (b.started) return;
            b.started = true;
            MethodInfo m = FindMethod(b.GetType(), "Start", 0);
            if (m == null) return;
            object r = Call(b, m, null);
            if (r is IEnumerator e) StartCoroutine(b, e);
        }

        // ---- messages ----

        // The script's own method of that name, private ones and base classes' ones included.
        static MethodInfo FindMethod(Type type, string name, int args)
        {
            var key = (type, name, args);
            if (methods.TryGetValue(key, out MethodInfo found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length == args) { found = m; break; }
            methods[key] = found;
            return found;
        }

        // An exception in a script is logged and the loop goes on, as in Unity.
        static object Call(object target, MethodInfo m, object[] args)
        {
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            catch (ArgumentException e) { Debug.LogException(e); }
            return null;
        }

        static void Send(MonoBehaviour b, string message)
        {
            MethodInfo m = FindMethod(b.GetType(), message, 0);
            if (m != null) Call(b, m, null);
        }

        // SendMessage: a method of that name taking the value given, or no argument.
        internal static bool CallByName(MonoBehaviour b, string name, object value)
        {
            MethodInfo m = FindMethod(b.GetType(), name, 1);
            if (m != null) { Call(b, m, new[] { value }); return true; }
            m = FindMethod(b.GetType(), name, 0);
            if (m == null) return false;
            Call(b, m, null);
            return true;
        }

        // ---- activation ----

        internal static void Attach(MonoBehaviour b)
        {
            behaviours.Add(b);
            if (b.go.activeNow) Activate(b);
        }

        static void Activate(MonoBehaviour b)
        {
            if (!b.awoken) { b.awoken = true; Send(b, "Awake"); }
            if (b.enabled && !b.onEnabled && !b.isDestroyed && b.go.activeNow) { b.onEnabled = true; Send(b, "OnEnable"); }
        }

        static void Deactivate(MonoBehaviour b)
        {
            if (!b.onEnabled) return;
            b.onEnabled = false;
            Send(b, "OnDisable");
        }

        internal static void RefreshEnabled(MonoBehaviour b)
        {
            if (!b.go.activeNow || b.isDestroyed) return;
            if (b.enabled) Activate(b); else Deactivate(b);
        }

        // Sends Awake/OnEnable or OnDisable to the scripts whose object changed activeInHierarchy;
        // deactivation stops the object's coroutines.
        internal static void RefreshActive(GameObject go)
        {
            if (go.isAsset || go.isDestroyed) return;
            bool now = go.activeInHierarchy;
            if (now != go.activeNow)
            {
                go.activeNow = now;
                foreach (Component c in go.components.ToArray())
                    if (c is MonoBehaviour b) { if (now) Activate(b); else Deactivate(b); }
                if (!now) StopCoroutines(c => c.Owner.go == go);
            }
            foreach (Transform child in go.transform.children.ToArray()) RefreshActive(child.gameObject);
        }

        // ---- destroy ----

        internal static void ScheduleDestroy(Object obj)
        {
            if (!pendingDestroy.Contains(obj)) pendingDestroy.Add(obj);
        }

        static void FlushDestroys()
        {
            while (pendingDestroy.Count > 0)
            {
                Object[] list = pendingDestroy.ToArray();
                pendingDestroy.Clear();
                foreach (Object o in list) DestroyNow(o);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj == null) return;
            if (obj is GameObject go)
            {
                if (go.activeNow) { go.activeSelfFlag = false; RefreshActive(go); }
                DestroyTree(go);
                go.transform.parentT?.children.Remove(go.transform);
                go.transform.parentT = null;
            }
            else if (obj is Transform) Debug.LogError("Destroying the transform component is not permitted.");
            else if (obj is Component c)
            {
                if (c is MonoBehaviour b) { Deactivate(b); if (b.awoken) Send(b, "OnDestroy"); Forget(b); }
                c.go.components.Remove(c);
                c.isDestroyed = true;
            }
            else obj.isDestroyed = true;
        }

        static void DestroyTree(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour b && b.awoken) Send(b, "OnDestroy");
            foreach (Transform child in go.transform.children.ToArray()) DestroyTree(child.gameObject);
            foreach (Component c in go.components)
            {
                c.isDestroyed = true;
                if (c is MonoBehaviour b) Forget(b);
            }
            go.isDestroyed = true;
            Objects.Remove(go);
        }

        static void Forget(MonoBehaviour b)
        {
            behaviours.Remove(b);
            StopCoroutines(c => c.Owner == b);
            timers.RemoveAll(t => t.Owner == b);
        }

        // SceneManager.LoadScene: at the end of the frame, destroys the objects not kept with DontDestroyOnLoad.
        internal static void LoadSceneAtEndOfFrame() { sceneUnloadPending = true; }

        static void UnloadScene()
        {
            sceneUnloadPending = false;
            foreach (GameObject go in Objects.ToArray())
                if (go && go.transform.parent == null && !go.dontDestroyOnLoad) DestroyNow(go);
            UnityEngine.SceneManagement.SceneManager.LevelObjects?.Invoke();
        }

        // ---- coroutines ----

        // Runs the routine up to its first wait at once, as Unity does.
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return null;
            if (!owner.go.activeNow)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { Owner = owner };
            co.Stack.Push(routine);
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutines(Predicate<Coroutine> match)
        {
            foreach (Coroutine c in coroutines.FindAll(match)) c.Done = true;
            coroutines.RemoveAll(c => c.Done);
        }

        static void ResumeCoroutines(Predicate<Coroutine> phase)
        {
            foreach (Coroutine co in coroutines.ToArray())
                if (!co.Done && phase(co) && Ready(co)) Advance(co);
            coroutines.RemoveAll(c => c.Done);
        }

        static bool Ready(Coroutine co)
        {
            switch (co.Waiting)
            {
                case WaitForSeconds _: return Time.time >= co.WakeTime;
                case Coroutine inner: return inner.Done;
                case AsyncOperation op: return op.isDone;
                case CustomYieldInstruction c: return !c.keepWaiting;
                default: return true;
            }
        }

        // Runs the coroutine up to its next wait. A yielded IEnumerator runs nested in it.
        static void Advance(Coroutine co)
        {
            while (!co.Done)
            {
                IEnumerator top = co.Stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); more = false; co.Stack.Clear(); }
                if (!more)
                {
                    if (co.Stack.Count > 0) co.Stack.Pop();
                    if (co.Stack.Count > 0) continue;
                    // A coroutine waiting for this one goes on in the same frame, as in Unity.
                    co.Done = true;
                    foreach (Coroutine waiter in coroutines.ToArray())
                        if (waiter.Waiting == co && !waiter.Done) Advance(waiter);
                    return;
                }
                object y = top.Current;
                if (y is IEnumerator nested && !(y is CustomYieldInstruction)) { co.Stack.Push(nested); continue; }
                co.Waiting = y;
                co.YieldFrame = Time.frameCount;
                if (y is WaitForSeconds w) co.WakeTime = Time.time + w.seconds;
                if (y is Coroutine inner && inner.Done) continue;
                return;
            }
        }

        // ---- Invoke and delayed Destroy ----

        internal static void AddTimer(MonoBehaviour owner, string method, float delay, Action action)
        {
            timers.Add(new Timer { Owner = owner, Method = method, At = Time.time + delay, Action = action });
        }

        internal static void CancelTimers(MonoBehaviour owner, string method)
        {
            timers.RemoveAll(t => t.Owner == owner && t.Method == method);
        }

        static void RunTimers()
        {
            foreach (Timer t in timers.ToArray())
            {
                if (Time.time < t.At || !timers.Remove(t)) continue;
                if (t.Action != null) { t.Action(); continue; }
                MethodInfo m = FindMethod(t.Owner.GetType(), t.Method, 0);
                if (m != null) Call(t.Owner, m, null);
                else Debug.LogError("Trying to Invoke method: " + t.Owner.GetType().Name + "." + t.Method + " couldn't be called.");
            }
        }

        // ---- Instantiate ----

        // Copies a GameObject with its children and components (fields copied; references to
        // objects inside the copied tree point at their copies), or any other object by its fields.
        internal static Object Clone(Object original)
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
            {
                Object copy = original.ShallowCopy();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<Object, Object>();
            GameObject root = CopyTree(source, map);
            root.name = source.name + "(Clone)";
            foreach (Object o in map.Values)
                if (o is Component c && !(c is Transform)) Remap(c, map);
            RegisterBehaviours(root);
            RefreshActive(root);
            return map[original];
        }

        static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name) { tag = src.tag, layer = src.layer };
            go.activeSelfFlag = src.activeSelfFlag;
            go.activeNow = false;
            map[src] = go;
            Transform st = src.transform;
            if (st is RectTransform srt)
            {
                go.UseRectTransform();
                var rt = (RectTransform)go.transform;
                rt.anchorMin = srt.anchorMin; rt.anchorMax = srt.anchorMax; rt.sizeDelta = srt.sizeDelta; rt.pivot = srt.pivot;
            }
            Transform t = go.transform;
            t.localPosition = st.localPosition; t.localRotation = st.localRotation; t.localScale = st.localScale;
            map[st] = t;
            foreach (Component c in src.components)
            {
                if (c is Transform) continue;
                var copy = (Component)c.ShallowCopy();
                copy.gameObject = go;
                if (copy is MonoBehaviour b) b.awoken = b.started = b.onEnabled = false;
                go.components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in st.children)
            {
                GameObject cc = CopyTree(child.gameObject, map);
                cc.transform.parentT = t;
                t.children.Add(cc.transform);
            }
            return go;
        }

        // Arrays, lists, sets and dictionaries are copied so that the copy does not share them.
        static void Remap(object target, Dictionary<Object, Object> map)
        {
            for (Type type = target.GetType(); type != null && type != typeof(Component); type = type.BaseType)
                foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.FieldType.IsValueType) continue;
                    object v = f.GetValue(target);
                    if (v is Object o) { if (map.TryGetValue(o, out Object copy)) f.SetValue(target, copy); }
                    else if (v is Array arr && arr.Rank == 1)
                    {
                        var na = (Array)arr.Clone();
                        for (int i = 0; i < na.Length; i++) if (na.GetValue(i) is Object e && map.TryGetValue(e, out Object ce)) na.SetValue(ce, i);
                        f.SetValue(target, na);
                    }
                    else if (v is IList list && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
                    {
                        var nl = (IList)Activator.CreateInstance(v.GetType(), list);
                        for (int i = 0; i < nl.Count; i++) if (nl[i] is Object e && map.TryGetValue(e, out Object ce)) nl[i] = ce;
                        f.SetValue(target, nl);
                    }
                    else if (v != null && v.GetType().IsGenericType && (v.GetType().GetGenericTypeDefinition() == typeof(Dictionary<,>) || v.GetType().GetGenericTypeDefinition() == typeof(HashSet<>)))
                        f.SetValue(target, Activator.CreateInstance(v.GetType(), v));
                }
        }

        static void RegisterBehaviours(GameObject go)
        {
            foreach (Component c in go.components) if (c is MonoBehaviour b) behaviours.Add(b);
            foreach (Transform child in go.transform.children) RegisterBehaviours(child.gameObject);
        }
    }
}
