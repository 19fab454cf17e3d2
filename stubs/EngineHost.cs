// Stand-in for the Unity engine's core: the host side. EngineHost plays the engine's part for a
// program or test (scenes built in code, prefabs, frames, input) and runs the messages, coroutines,
// destroys and level loads of the core.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineHost
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
        internal static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        static readonly List<MonoBehaviour> pendingStart = new List<MonoBehaviour>();
        static readonly List<Coroutine> routines = new List<Coroutine>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static List<Action> queued = new List<Action>();
        internal static int hold, frame, fixedStep, loadedLevel, pendingLevel = -1;
        static double now, fixedNow;

        public static string PrefsPath = "zr.prefs";
        // Exceptions thrown by messages and coroutines: logged and kept; the frame goes on.
        public static readonly List<Exception> Errors = new List<Exception>();
        public static event Action OnReset;

        /// <summary>
        /// No OnApplicationQuit is sent here, unlike Unity, which sends it to behaviours before the
        /// OnDisable and OnDestroy of quitting.
        /// </summary>
        public static void Reset()
        {
            // As when the application quits: every object goes, with OnDisable and OnDestroy.
            foreach (var go in objects.ToArray())
                if (!go.destroyed && go.transform.parentT == null) Kill(go);
            foreach (var c in routines) c.done = true;
            objects.Clear(); behaviours.Clear(); pendingStart.Clear(); routines.Clear(); pendingDestroy.Clear();
            scenes.Clear(); resources.Clear(); queued.Clear(); Errors.Clear();
            hold = frame = fixedStep = loadedLevel = 0;
            pendingLevel = -1;
            now = fixedNow = 0;
            Time.time = Time.deltaTime = 0;
            Time.fixedDeltaTime = 0.02f;
            Input.Clear();
            OnReset?.Invoke();
        }

        public static void AddScene(int index, Action build) { scenes[index] = build; }
        // The host's first load: as in the engine, the first scene gets no OnLevelWasLoaded.
        public static void LoadScene(int index) { Load(index, false); }

        // An asset: never found, updated or awoken; its children are assets too.
        public static GameObject Prefab(string name)
        {
            var go = new GameObject(name);
            go.asset = true;
            go.live = false;
            return go;
        }

        public static void RegisterResource(string path, Object asset) { resources[path] = asset; }
        public static void NextFrame(Action a) { queued.Add(a); }
        public static void Seed(int seed) { Random.Seed(seed); }

        public static void SetAxis(string name, float v) { Input.axes[name] = v; }
        public static void SetButton(string name, bool held) { if (held) Input.held.Add(name); else Input.held.Remove(name); }
        public static void ButtonUp(string name) { Input.ups.Add(name); }
        public static void KeyUp(KeyCode key) { Input.keysUp.Add(key); }
        public static void SetMouse(Vector3 pos, bool held) { Input.mousePosition = pos; Input.mouseHeld = held; }

        public static void Run(float seconds)
        {
            double end = now + seconds;
            while (now + 1e-6 < end) Frame();
        }

        public static void Frame()
        {
            const float dt = 1f / 60f;
            frame++;
            now += dt;
            Time.time = (float)now;
            Time.deltaTime = dt;
            var actions = queued;
            queued = new List<Action>();
            foreach (var a in actions) Guard(a);
            RunStarts();
            float fdt = Time.fixedDeltaTime;
            while (fixedNow + fdt <= now + 1e-6)
            {
                fixedNow += fdt;
                Time.time = (float)fixedNow;
                Time.deltaTime = fdt;
                Each("FixedUpdate");
                Guard(() => Physics.Simulate(fdt));
                fixedStep++;
                foreach (var c in routines.ToArray())
                    if (!c.done && c.wait is WaitForFixedUpdate && c.fixedStep < fixedStep) Step(c);
            }
            Time.time = (float)now;
            Time.deltaTime = dt;
            RunStarts();
            Each("Update");
            foreach (var c in routines.ToArray()) if (!c.done && Due(c)) Step(c);
            Each("LateUpdate");
            GUI.BeginFrame();
            // OnGUI runs once per frame here, unlike Unity, which calls it for at least a layout
            // event and a repaint event each frame.
            Each("OnGUI");
            var due = pendingDestroy.ToArray();
            pendingDestroy.Clear();
            foreach (var o in due) DestroyNow(o);
            if (pendingLevel >= 0)
            {
                int n = pendingLevel;
                pendingLevel = -1;
                Load(n);
            }
            Input.EndFrame();
        }

        static void Guard(Action a)
        {
            try { a(); } catch (Exception e) { Report(e); }
        }

        static void Report(Exception e)
        {
            if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
            Errors.Add(e);
            Debug.LogError(e);
        }

        internal static MethodInfo FindMethod(Type type, string name, int min, int max)
        {
            for (var t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (var x in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (x.Name == name && x.GetParameters().Length >= min && x.GetParameters().Length <= max && !x.IsGenericMethodDefinition) return x;
            return null;
        }

        static MethodInfo Method(Type type, string name)
        {
            MethodInfo m;
            if (!methods.TryGetValue((type, name), out m)) methods[(type, name)] = m = FindMethod(type, name, 0, 1);
            return m;
        }

        // A returned IEnumerator runs as a coroutine.
        internal static void Send(MonoBehaviour mb, string name, object arg)
        {
            var m = Method(mb.GetType(), name);
            if (m == null) return;
            try
            {
                var ps = m.GetParameters();
                object[] args = null;
                if (ps.Length == 1)
                    args = new[] { arg ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) };
                if (m.Invoke(mb, args) is IEnumerator routine) StartRoutine(mb, routine);
            }
            catch (Exception e) { Report(e); }
        }

        static void Each(string name)
        {
            foreach (var mb in behaviours.ToArray())
                if (mb.started && mb.on && !mb.destroyed) Send(mb, name, null);
        }

        internal static void Wake(MonoBehaviour mb)
        {
            if (hold > 0 || mb.destroyed || !mb.go.live) return;
            if (!mb.awake)
            {
                mb.awake = true;
                Send(mb, "Awake", null);
            }
            On(mb);
            if (!mb.started && !mb.queued && !mb.destroyed)
            {
                mb.queued = true;
                pendingStart.Add(mb);
            }
        }

        internal static void On(MonoBehaviour mb)
        {
            if (mb.on || !mb.enabledFlag || !mb.awake || mb.destroyed || !mb.go.live) return;
            mb.on = true;
            Send(mb, "OnEnable", null);
        }

        internal static void Off(MonoBehaviour mb)
        {
            if (!mb.on) return;
            mb.on = false;
            Send(mb, "OnDisable", null);
        }

        // Brings the messages of go's tree in line with its active state.
        internal static void Sync(GameObject go)
        {
            if (hold > 0 || go.destroyed) return;
            bool active = go.activeInHierarchy, was = go.live;
            go.live = active;
            foreach (var c in go.comps.ToArray())
                if (c is MonoBehaviour mb)
                {
                    if (active) Wake(mb);
                    else if (was) { Off(mb); StopRoutines(mb); }
                }
            foreach (var t in go.transform.children.ToArray()) Sync(t.gameObject);
        }

        static void RunStarts()
        {
            for (bool again = true; again;)
            {
                again = false;
                foreach (var mb in pendingStart.ToArray())
                {
                    if (mb.destroyed) pendingStart.Remove(mb);
                    if (mb.destroyed || !mb.on) continue;
                    pendingStart.Remove(mb);
                    mb.started = again = true;
                    Send(mb, "Start", null);
                }
            }
        }

        internal static Coroutine StartRoutine(MonoBehaviour mb, IEnumerator routine)
        {
            if (!mb.go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + mb.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = mb, routine = routine };
            routines.Add(c);
            Step(c);
            return c;
        }

        internal static void StopRoutines(MonoBehaviour mb)
        {
            routines.RemoveAll(c => { if (c.owner != mb) return false; c.done = true; return true; });
        }

        static bool Due(Coroutine c)
        {
            if (c.frame >= frame) return false;
            if (c.wait is WaitForSeconds) return now + 1e-5 >= c.until;
            return !(c.wait is WaitForFixedUpdate);
        }

        static void Step(Coroutine c)
        {
            bool more;
            try { more = c.routine.MoveNext(); } catch (Exception e) { Report(e); more = false; }
            if (c.done) return;
            if (!more)
            {
                c.done = true;
                routines.Remove(c);
                return;
            }
            c.wait = c.routine.Current;
            c.frame = frame;
            c.fixedStep = fixedStep;
            if (c.wait is WaitForSeconds s) c.until = now + s.seconds;
        }

        internal static void DestroyNow(Object o)
        {
            // Destroying a Transform is silently ignored here, unlike Unity, which logs an error
            // and leaves the Transform in place.
            if (o.destroyed || o is Transform) return;
            if (o is GameObject go)
            {
                go.transform.Detach();
                Kill(go);
            }
            else if (o is Component c)
            {
                KillComponent(c);
                c.go.comps.Remove(c);
            }
        }

        static void Kill(GameObject go)
        {
            foreach (var c in go.comps.ToArray()) KillComponent(c);
            foreach (var t in go.transform.children.ToArray()) Kill(t.gameObject);
            go.destroyed = true;
            objects.Remove(go);
        }

        static void KillComponent(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                Off(mb);
                StopRoutines(mb);
                if (mb.awake) Send(mb, "OnDestroy", null);
                behaviours.Remove(mb);
            }
            c.destroyed = true;
        }

        // Awake and OnEnable are held until the builder is done, as when the engine loads a scene.
        static void Load(int n, bool message = true)
        {
            Action build;
            if (!scenes.TryGetValue(n, out build))
            {
                Debug.LogError("Level " + n + " couldn't be loaded: it is not in the build.");
                return;
            }
            foreach (var go in objects.ToArray())
                if (!go.destroyed && go.transform.parentT == null && !go.asset && !go.keep) DestroyNow(go);
            loadedLevel = n;
            hold++;
            try { build(); }
            finally { hold--; }
            foreach (var go in objects.ToArray()) if (go.transform.parentT == null) Sync(go);
            if (message)
                foreach (var mb in behaviours.ToArray())
                    if (!mb.destroyed && mb.go.live) Send(mb, "OnLevelWasLoaded", n);
        }
    }
}
