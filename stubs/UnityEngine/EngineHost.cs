// Stand-in for the Unity engine: the player loop that the host drives (scenes, frames, messages, invokes, coroutines, destroys).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Frames advance only when the host calls Step, with whatever time step it passes, rather than
    /// on a real clock as in Unity; starts, updates, coroutines, invokes and pending destroys all
    /// run inside that call.
    /// </summary>
    public static class EngineHost
    {
        sealed class Invocation
        {
            public MonoBehaviour owner;
            public string name;
            public MethodInfo method;
            public double due;
            public float rate;
            public bool cancelled;
        }

        internal const double Epsilon = 1e-5;
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        static readonly List<MonoBehaviour> scripts = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<(Object obj, double due)> destroys = new List<(Object, double)>();
        internal static double scaledTime, unscaledTime;
        internal static float deltaTime, unscaledDeltaTime, timeScale = 1f;
        internal static int frameCount;
        internal static string activeScene = "";
        internal static Touch[] touches = new Touch[0];
        static Touch? nextTouch;
        static bool building, inFrame, quitPending;
        static string pendingScene;
        static AsyncOperation pendingLoad;

        public static Action<string> Log = Console.WriteLine;
        public static event Action FrameUpdate;
        public static bool QuitRequested { get; private set; }

        public static void RegisterScene(string name, Action build) { scenes[name] = build; }

        // From the host: at once, or at the start of the next frame when called during a frame.
        public static void LoadScene(string name)
        {
            if (inFrame || building) RequestScene(name);
            else LoadNow(name);
        }

        // From a script (Application.LoadLevel): at the start of the next frame.
        internal static AsyncOperation RequestScene(string name)
        {
            if (!scenes.ContainsKey(name))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
                return null;
            }
            pendingScene = name;
            return pendingLoad = new AsyncOperation();
        }

        internal static bool HasScene(string name) => scenes.ContainsKey(name);

        static void LoadNow(string name)
        {
            if (!scenes.TryGetValue(name, out Action build))
            {
                RequestScene(name);
                return;
            }
            foreach (GameObject go in objects.ToArray())
                if (!go.destroyed && go.transform.parentT == null && !go.keep) DestroyNow(go);
            activeScene = name;
            building = true;
            try { build(); }
            finally { building = false; }
            foreach (Component c in components.ToArray())
                if (c is Behaviour b) Refresh(b);
        }

        public static void Step(float dt)
        {
            // The step is used as given, rounded to six decimals, with no cap like Unity's
            // Time.maximumDeltaTime; a negative step counts as zero.
            double d = Math.Round(Math.Max(0.0, dt), 6);
            inFrame = true;
            try
            {
                frameCount++;
                unscaledDeltaTime = (float)d;
                unscaledTime += d;
                deltaTime = (float)(d * timeScale);
                scaledTime += d * timeScale;
                if (pendingScene != null)
                {
                    string name = pendingScene;
                    AsyncOperation op = pendingLoad;
                    pendingScene = null;
                    pendingLoad = null;
                    LoadNow(name);
                    op.isDone = true;
                }
                for (int pass = 0; pass < 10 && RunStarts(); pass++) { }
                Physics2D.Simulate();
                // A touch set by SetTouch lasts one frame and only ever has phase Began, whereas
                // Unity follows a touch through Moved, Stationary and Ended.
                if (nextTouch.HasValue) touches = new[] { nextTouch.Value };
                nextTouch = null;
                foreach (MonoBehaviour s in scripts.ToArray()) if (s.started && s.running && !s.destroyed) Run(s.update);
                RunCoroutines(false);
                RunInvokes();
                foreach (MonoBehaviour s in scripts.ToArray()) if (s.started && s.running && !s.destroyed) Run(s.lateUpdate);
                if (FrameUpdate != null)
                    foreach (Action a in FrameUpdate.GetInvocationList()) Run(a);
                RunCoroutines(true);
                // Pending destroys run after the end-of-frame coroutines here, whereas Unity
                // removes objects destroyed this frame before rendering, so its WaitForEndOfFrame
                // code no longer sees them.
                foreach (var d2 in destroys.ToArray())
                    if (d2.due <= scaledTime + Epsilon)
                    {
                        destroys.Remove(d2);
                        DestroyNow(d2.obj);
                    }
                touches = new Touch[0];
                if (quitPending) Quit();
            }
            finally { inFrame = false; }
        }

        static void Run(Action a)
        {
            if (a == null) return;
            try { a(); }
            catch (Exception e) { Debug.LogException(e); }
        }

        static bool RunStarts()
        {
            bool any = false;
            foreach (MonoBehaviour s in scripts.ToArray())
            {
                if (s.started || !s.running || s.destroyed) continue;
                s.started = any = true;
                Messages.Send(s, "Start");
            }
            return any;
        }

        public static void Quit()
        {
            quitPending = false;
            foreach (MonoBehaviour s in scripts.ToArray())
                if (!s.destroyed && s.awoken && s.gameObject.activeInHierarchy) Messages.Send(s, "OnApplicationQuit");
            PlayerPrefs.Save();
            QuitRequested = true;
        }

        // Application.Quit: at the end of the current frame.
        internal static void RequestQuit()
        {
            if (inFrame) quitPending = true;
            else Quit();
        }

        public static void Pause(bool paused)
        {
            foreach (MonoBehaviour s in scripts.ToArray())
                if (!s.destroyed && s.awoken && s.gameObject.activeInHierarchy) Messages.Send(s, "OnApplicationPause", paused, true);
        }

        public static void SetTouch(Vector2 screenPos)
        {
            nextTouch = new Touch { position = screenPos, phase = TouchPhase.Began, fingerId = 0 };
        }

        // Everything goes at once without messages; the clock, time scale and settings start over.
        public static void Reset()
        {
            // The old scene's scripts are disabled and destroyed first, so they let go of static events.
            foreach (GameObject go in objects.ToArray()) if (go.transform.parent == null && !go.destroyed) DestroyTree(go);
            foreach (GameObject go in objects) go.destroyed = true;
            foreach (Component c in components) c.destroyed = true;
            objects.Clear();
            components.Clear();
            scripts.Clear();
            coroutines.Clear();
            invokes.Clear();
            destroys.Clear();
            Physics2D.contacts.Clear();
            scaledTime = unscaledTime = 0;
            deltaTime = unscaledDeltaTime = 0f;
            timeScale = 1f;
            frameCount = 0;
            activeScene = "";
            touches = new Touch[0];
            nextTouch = null;
            building = inFrame = quitPending = false;
            pendingScene = null;
            pendingLoad = null;
            QuitRequested = false;
            Application.targetFrameRate = -1;
            PlayerPrefs.Drop();
        }

        internal static void Write(string line) => Log?.Invoke(line);

        internal static void Register(Component c)
        {
            components.Add(c);
            if (c is MonoBehaviour s) scripts.Add(s);
        }

        // Brings a behaviour's Awake/OnEnable/OnDisable up to date with its object's state (deferred while a scene builds).
        internal static void Refresh(Behaviour b)
        {
            if (building || b.destroyed) return;
            GameObject go = b.gameObject;
            var s = b as MonoBehaviour;
            if (!b.awoken && go.activeInHierarchy)
            {
                b.awoken = true;
                if (s != null)
                {
                    s.update = Messages.Hook(s, "Update");
                    s.lateUpdate = Messages.Hook(s, "LateUpdate");
                    Messages.Send(s, "Awake");
                }
            }
            bool on = b.awoken && b.enabledFlag && !b.destroyed && go.activeInHierarchy;
            if (on && !b.running)
            {
                b.running = true;
                if (s != null) Messages.Send(s, "OnEnable");
            }
            else if (!on && b.running)
            {
                b.running = false;
                if (s != null) Messages.Send(s, "OnDisable");
            }
            if (s != null && !go.activeInHierarchy) StopCoroutines(c => c.owner == s);
        }

        internal static void RefreshTree(GameObject go)
        {
            if (building || go.destroyed) return;
            foreach (Component c in go.components.ToArray())
                if (c is Behaviour b) Refresh(b);
            foreach (Transform child in go.transform.children.ToArray())
                RefreshTree(child.gameObject);
        }

        internal static void SendMessage(GameObject go, string name, object value, bool withArg)
        {
            bool found = false;
            // Scripts on an inactive object still receive the message here, whereas Unity sends
            // none to inactive objects.
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour s && !s.destroyed) found |= Messages.Send(s, name, value, withArg);
            if (!found) Debug.LogError("SendMessage " + name + " has no receiver!");
        }

        internal static void AddInvoke(MonoBehaviour owner, string name, float time, float rate)
        {
            MethodInfo m = Messages.Find(owner.GetType(), name, 0);
            if (m == null || m.GetParameters().Length != 0)
            {
                Debug.LogError("Trying to Invoke method: " + owner.GetType().Name + "." + name + " couldn't be called.");
                return;
            }
            invokes.Add(new Invocation { owner = owner, name = name, method = m, due = scaledTime + time, rate = rate });
        }

        internal static void CancelInvoke(MonoBehaviour owner, string name)
        {
            foreach (Invocation i in invokes)
                if (i.owner == owner && (name == null || i.name == name)) i.cancelled = true;
        }

        internal static bool IsInvoking(MonoBehaviour owner, string name) =>
            invokes.Any(i => !i.cancelled && i.owner == owner && (name == null || i.name == name));

        // Due invokes in order of due time; they run on inactive objects too, as in Unity.
        static void RunInvokes()
        {
            foreach (Invocation i in invokes.Where(i => !i.cancelled && i.due <= scaledTime + Epsilon).OrderBy(i => i.due).ToArray())
            {
                if (i.cancelled) continue;
                if (i.owner.destroyed) { i.cancelled = true; continue; }
                if (i.rate > 0f) i.due += i.rate;
                else i.cancelled = true;
                Messages.Call(i.owner, i.method, null);
            }
            invokes.RemoveAll(i => i.cancelled);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, System.Collections.IEnumerator routine, string method)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine(owner, routine, method);
            coroutines.Add(c);
            c.Advance();
            return c;
        }

        internal static void StopCoroutines(Func<Coroutine, bool> which)
        {
            foreach (Coroutine c in coroutines)
                if (!c.done && which(c)) c.done = true;
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.owner.destroyed) c.done = true;
                if (!c.done && c.Ready(endOfFrame)) c.Advance();
            }
            coroutines.RemoveAll(c => c.done);
        }

        internal static void ScheduleDestroy(Object obj, float t) => destroys.Add((obj, scaledTime + t));

        internal static void DestroyNow(Object obj)
        {
            if (!Object.Alive(obj)) return;
            if (obj is GameObject go)
            {
                go.transform.parentT?.children.Remove(go.transform);
                DestroyTree(go);
            }
            else if (obj is Transform)
                Debug.LogError("Destroying the transform component is not allowed.");
            else if (obj is Component c)
            {
                DestroyComponent(c);
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
            objects.RemoveAll(g => g.destroyed);
            components.RemoveAll(x => x.destroyed);
            scripts.RemoveAll(x => x.destroyed);
        }

        static void DestroyTree(GameObject go)
        {
            foreach (Component c in go.components.ToArray()) DestroyComponent(c);
            foreach (Transform child in go.transform.children.ToArray()) DestroyTree(child.gameObject);
            go.destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            if (c.destroyed) return;
            if (c is MonoBehaviour s)
            {
                if (s.running)
                {
                    s.running = false;
                    Messages.Send(s, "OnDisable");
                }
                if (s.awoken) Messages.Send(s, "OnDestroy");
            }
            c.destroyed = true;
        }
    }
}
