// Stand-in of the Unity engine's player loop: the host's side (scenes, frames, input, prefabs), messages sent by
// reflection, coroutines, Instantiate, Destroy and scene loads (plain, for running the game's scripts outside Unity).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// In this stub the Coroutine handle holds nothing and is not tied to its routine, unlike
    /// Unity, where yielding a Coroutine makes the caller wait until that coroutine ends; here
    /// yielding it resumes the caller one frame later, as step 5 does for any yielded value other
    /// than WaitUntil.
    /// </summary>
    public sealed class Coroutine { }

    public sealed class WaitUntil
    {
        internal readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
    }

    public static class Engine
    {
        /// <summary>Exceptions thrown in messages, coroutines and events, as "Class.Method: message".</summary>
        public static readonly List<string> Errors = new List<string>();
        /// <summary>Frames run since the last Reset.</summary>
        public static int Frames { get; private set; }
        /// <summary>Live scene objects (not prefabs, not destroyed), active or not, in creation order.</summary>
        public static IEnumerable<GameObject> Objects => objects.Where(g => !g.gone).ToArray();

        internal static readonly List<GameObject> objects = new List<GameObject>(), prefabs = new List<GameObject>();
        internal static readonly List<Component> comps = new List<Component>(); // of scene objects, in creation order
        static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        internal static int loaded = -1, pending = -1;
        static bool building, inFrame;
        static readonly List<Component> built = new List<Component>();

        internal static bool mouse, mouseHeld, mouseDown, mouseUp;
        internal static Vector3 mousePosition;
        static readonly HashSet<KeyCode> keysPressed = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

        static readonly List<Object> doomed = new List<Object>();
        static readonly List<(Object obj, float left)> timed = new List<(Object, float)>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly List<(Animator animator, Animator.Event ev, float left)> animatorEvents = new List<(Animator, Animator.Event, float)>();

        sealed class Routine
        {
            public MonoBehaviour owner; public IEnumerator it; public string where; public int frame; public bool done;
        }

        // ---- host API -----------------------------------------------------------------------------

        public static void Reset()
        {
            foreach (GameObject g in objects.Concat(prefabs).ToArray()) Kill(g);
            objects.Clear(); prefabs.Clear(); comps.Clear(); scenes.Clear(); built.Clear();
            loaded = pending = -1; building = false; Frames = 0;
            Time.timeScale = 1f;
            mouse = mouseHeld = mouseDown = mouseUp = false; mousePosition = default;
            keysPressed.Clear(); keysDown.Clear();
            routines.Clear(); animatorEvents.Clear(); doomed.Clear(); timed.Clear();
            Physics2D.contacts.Clear();
            PlayerPrefs.values = null;
            // Reset fixes the screen at 1080 by 1920 pixels, whereas in Unity Screen.width and
            // Screen.height report the actual display or window.
            Screen.width = 1080; Screen.height = 1920;
            Advertisements.Advertisement.initialized = false;
            Errors.Clear();
        }

        public static void AddScene(string name, Action build) => scenes.Add((name, build));

        public static void Run(float seconds)
        {
            // At 50 frames per simulated second, rounded: Run(0.5f) runs 25 frames and Run(0.01f)
            // runs 1.
            for (int i = (int)Math.Round(seconds * 50f); i > 0; i--) Frame();
        }

        public static void SetMouse(bool down, Vector2 pixels)
        {
            mouse = down;
            mousePosition = pixels;
        }

        public static void PressKey(KeyCode key) => keysPressed.Add(key);

        public static void SendPause(bool paused) => Broadcast("OnApplicationPause", paused);
        public static void SendQuit() => Broadcast("OnApplicationQuit");

        /// <summary>A template that is not in the scene: it and the objects parented under it get no messages.</summary>
        public static GameObject MakePrefab(string name)
        {
            var g = new GameObject(name);
            ToPrefab(g);
            return g;
        }

        // ---- the frame ------------------------------------------------------------------------------

        public static void Frame()
        {
            inFrame = true;
            try
            {
                // 1. scene load (the first frame loads scene 0 when nothing was asked for)
                if (pending < 0 && loaded < 0 && scenes.Count > 0) pending = 0;
                if (pending >= 0) LoadNow();
                mouseDown = mouse && !mouseHeld; mouseUp = !mouse && mouseHeld; mouseHeld = mouse;
                keysDown.Clear(); keysDown.UnionWith(keysPressed); keysPressed.Clear();

                // 2. Start (also for behaviours made during this step)
                for (int i = 0; i < comps.Count; i++)
                    if (comps[i] is MonoBehaviour b && b.live && !b.started && b.enabled && !b.gone && !b.go.dying)
                    {
                        b.started = true;
                        Send(b, "Start");
                    }

                // 3. FixedUpdate and physics
                if (Time.timeScale > 0f)
                {
                    EachStarted("FixedUpdate");
                    Physics2D.Step(Time.deltaTime);
                }

                // 4. Update
                EachStarted("Update");

                // 5. coroutines
                int n = routines.Count;
                for (int i = 0; i < n; i++)
                {
                    Routine r = routines[i];
                    if (r.done) continue;
                    if (r.owner.gone || r.owner.go.dying || !Live(r.owner.go)) { r.done = true; continue; }
                    if (r.frame >= Frames) continue;
                    // Only WaitUntil is checked here; any other yielded value, such as a
                    // WaitForSeconds or a nested IEnumerator, resumes the routine on the next
                    // frame, unlike Unity, which waits out the delay or the nested coroutine
                    // first.
                    if (r.it.Current is WaitUntil w)
                    {
                        bool ready;
                        try { ready = w.predicate(); }
                        catch (Exception e) { r.done = true; Report(r.where, e); continue; }
                        if (!ready) continue;
                    }
                    Step(r);
                }
                routines.RemoveAll(r => r.done);

                // 6. animator events asked for in this frame (and those they ask for); those of a clip with a
                // length once that much scaled time has passed
                var later = new List<(Animator, Animator.Event, float)>();
                for (int i = 0; i < animatorEvents.Count && i < 100000; i++)
                {
                    var (animator, ev, left) = animatorEvents[i];
                    if (left > 1e-4f && (left -= Time.deltaTime) > 1e-4f) { later.Add((animator, ev, left)); continue; }
                    if (animator.gone || !animator.enabled || !Live(animator.go)) continue;
                    if (ev.action != null)
                    {
                        try { ev.action(); }
                        catch (Exception e) { Report(ev.action.Method.DeclaringType?.Name + "." + ev.action.Method.Name, e); }
                    }
                    else if (!SendAll(animator.go, ev.method))
                        Console.Error.WriteLine("AnimationEvent '" + ev.method + "' on '" + animator.name + "' has no receiver");
                }
                animatorEvents.Clear();
                animatorEvents.AddRange(later);

                // 7. destroyed objects go
                for (int i = 0; i < timed.Count; i++)
                {
                    var (obj, left) = timed[i];
                    left -= Time.deltaTime;
                    if (left <= 1e-4f) { MarkDying(obj); doomed.Add(obj); timed.RemoveAt(i--); }
                    else timed[i] = (obj, left);
                }
                Physics2D.Leave();
                foreach (Object o in doomed) Kill(o);
                doomed.Clear();
                Purge();
            }
            finally
            {
                inFrame = false;
                Frames++;
            }
        }

        static void EachStarted(string message)
        {
            int n = comps.Count;
            for (int i = 0; i < n; i++)
                if (comps[i] is MonoBehaviour b && b.started && b.live && b.enabled && !b.gone) Send(b, message);
        }

        static void Broadcast(string message, params object[] args)
        {
            foreach (Component c in comps.ToArray())
                if (c is MonoBehaviour b && b.live && b.enabled && !b.gone) Send(b, message, args);
        }

        static void LoadNow()
        {
            int index = pending;
            pending = -1;
            foreach (GameObject g in objects.ToArray())
            {
                GameObject root = g;
                while (root.transform.parent != null) root = root.transform.parent.gameObject;
                if (!root.kept) Kill(g);
            }
            Purge();
            loaded = index;
            building = true;
            built.Clear();
            try { scenes[index].build(); }
            finally { building = false; }
            foreach (Component c in built.ToArray()) Activate(c);
            built.Clear();
        }

        internal static void RequestLoad(int index, string what)
        {
            if (index < 0 || index >= scenes.Count) Fail("SceneManager.LoadScene", "Scene '" + what + "' couldn't be loaded because it has not been added to the build settings");
            else pending = index;
        }

        internal static int SceneIndex(string name) => scenes.FindIndex(s => s.name == name);
        internal static string SceneName(int index) => index >= 0 && index < scenes.Count ? scenes[index].name : null;

        // ---- objects, activation, destruction ---------------------------------------------------------------

        internal static bool Live(GameObject g) => !g.gone && !g.prefab && g.activeInHierarchy;

        internal static void Attach(GameObject g, Component c)
        {
            c.go = g;
            g.components.Add(c);
            if (!g.prefab) comps.Add(c);
        }

        internal static void Added(Component c)
        {
            if (building) built.Add(c);
            else Activate(c);
        }

        /// <summary>Awake (once) and OnEnable for a behaviour whose object is active in the hierarchy.</summary>
        internal static void Activate(Component c)
        {
            if (!(c is MonoBehaviour b) || b.live || b.gone || !Live(b.go)) return;
            if (!b.awoken)
            {
                b.awoken = true;
                Send(b, "Awake");
                if (b.gone || !Live(b.go)) return;
            }
            b.live = true;
            Send(b, "OnEnable");
        }

        /// <summary>After an activity change: wakes what became active, stops what became inactive.</summary>
        internal static void Refresh(GameObject g)
        {
            if (building || g.prefab || g.gone) return;
            var list = new List<Component>();
            Collect(g.transform, list);
            foreach (Component c in list)
                if (c is MonoBehaviour b && !b.gone)
                {
                    if (Live(b.go)) Activate(b);
                    else if (b.live) { b.live = false; StopRoutines(b); }
                }
        }

        static void Collect(Transform t, List<Component> list)
        {
            list.AddRange(t.gameObject.components);
            foreach (Transform child in t.children.ToArray()) Collect(child, list);
        }

        internal static void Reparented(Transform t)
        {
            if (t.parent != null && t.parent.gameObject.prefab) ToPrefab(t.gameObject);
            else Refresh(t.gameObject);
        }

        static void ToPrefab(GameObject g)
        {
            if (g.prefab) return;
            g.prefab = true;
            RemoveRef(objects, g);
            prefabs.Add(g);
            foreach (Component c in g.components)
            {
                RemoveRef(comps, c);
                if (c is MonoBehaviour b) { b.live = false; StopRoutines(b); }
            }
            foreach (Transform child in g.transform.children) ToPrefab(child.gameObject);
        }

        internal static void Destroy(Object obj, float t)
        {
            if (!Object.Alive(obj)) return;
            if (t > 0f) { timed.Add((obj, t)); return; }
            MarkDying(obj);
            doomed.Add(obj);
        }

        static void MarkDying(Object obj)
        {
            if (!(obj is GameObject g) || g.gone) return;
            g.dying = true;
            foreach (Transform child in g.transform.children) MarkDying(child.gameObject);
        }

        /// <summary>Destroys at once: the object then compares equal to null.</summary>
        static void Kill(Object obj)
        {
            if (!Object.Alive(obj)) return;
            if (obj is GameObject g)
            {
                g.gone = g.dying = true;
                foreach (Transform child in g.transform.children.ToArray()) Kill(child.gameObject);
                foreach (Component c in g.components) Gone(c);
                Transform parent = g.transform.parent;
                if (parent != null && !parent.gone) RemoveRef(parent.children, g.transform);
            }
            else if (obj is Component c)
            {
                // Destroying a Transform is silently ignored in this stub; in Unity it is refused
                // with an error logged.
                if (c is Transform) return; // a transform goes only with its object
                Gone(c);
                RemoveRef(c.go.components, c);
            }
            else obj.gone = true;
        }

        static void Gone(Component c)
        {
            c.gone = true;
            if (c is MonoBehaviour b) { b.live = false; StopRoutines(b); }
        }

        // By reference: destroyed objects all compare equal to null.
        internal static void RemoveRef<T>(List<T> list, T item) where T : class
        {
            int i = list.FindIndex(x => ReferenceEquals(x, item));
            if (i >= 0) list.RemoveAt(i);
        }

        static void Purge()
        {
            objects.RemoveAll(g => g.gone);
            comps.RemoveAll(c => c.gone);
        }

        // ---- messages --------------------------------------------------------------------------------

        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        /// <summary>The method of that name (public or private, also inherited) taking args or nothing.</summary>
        static MethodInfo FindMethod(Type type, string name, int args)
        {
            if (methods.TryGetValue((type, name, args), out MethodInfo found)) return found;
            MethodInfo none = null;
            for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition) continue;
                    int count = m.GetParameters().Length;
                    if (count == args) { found = m; break; }
                    if (count == 0 && none == null) none = m;
                }
            return methods[(type, name, args)] = found ?? none;
        }

        internal static bool Send(MonoBehaviour b, string message, params object[] args)
        {
            MethodInfo m = FindMethod(b.GetType(), message, args.Length);
            if (m == null) return false;
            try { m.Invoke(b, m.GetParameters().Length == 0 ? null : args); }
            catch (TargetInvocationException e) { Report(m.DeclaringType.Name + "." + m.Name, e.InnerException); }
            return true;
        }

        /// <summary>Like SendMessage: the method on every behaviour of the object.</summary>
        internal static bool SendAll(GameObject g, string message, params object[] args)
        {
            bool any = false;
            foreach (Component c in g.components.ToArray())
                if (c is MonoBehaviour b && !b.gone) any |= Send(b, message, args);
            return any;
        }

        internal static void Report(string where, Exception e)
        {
            string line = where + ": " + e.Message;
            Errors.Add(line);
            Console.Error.WriteLine(line + " (" + e.GetType().Name + ")");
        }

        internal static void Fail(string where, string message)
        {
            Errors.Add(where + ": " + message);
            Console.Error.WriteLine(where + ": " + message);
        }

        // ---- coroutines ------------------------------------------------------------------------------

        internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator it)
        {
            if (it == null) return null;
            if (owner.gone || !Live(owner.go))
            {
                Console.Error.WriteLine("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Type type = it.GetType();
            string method = type.Name.StartsWith("<") ? type.Name.Substring(1, type.Name.IndexOf('>') - 1) : type.Name;
            var r = new Routine { owner = owner, it = it, where = (type.DeclaringType ?? owner.GetType()).Name + "." + method };
            routines.Add(r);
            Step(r);
            return new Coroutine();
        }

        static void Step(Routine r)
        {
            r.frame = inFrame ? Frames : Frames - 1; // resumes in the next frame's step 5
            try { if (!r.it.MoveNext()) r.done = true; }
            catch (Exception e) { r.done = true; Report(r.where, e); }
        }

        internal static void StopRoutines(MonoBehaviour b)
        {
            foreach (Routine r in routines) if (r.owner == (object)b) r.done = true;
        }

        // ---- animator events -------------------------------------------------------------------------

        internal static void Queue(Animator animator, Animator.Event ev, float length) => animatorEvents.Add((animator, ev, length));

        // ---- Instantiate -----------------------------------------------------------------------------

        internal static T Copy<T>(T original, Transform parent, bool place, Vector3 position, Quaternion rotation) where T : Object
        {
            if (!Object.Alive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null) throw new ArgumentException("Only GameObjects and components can be instantiated here.");

            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<(Component from, Component to)>();
            GameObject root = Clone(source, parent, map, pairs);
            root.name = source.name + "(Clone)";
            Transform t = root.transform;
            if (place) { t.position = position; t.rotation = rotation; }
            else if (parent == null) { t.localPosition = source.transform.position; }

            foreach (var (from, to) in pairs)
            {
                // This copies every instance field, private and non-serialized ones included, and
                // anything other than Unity objects, one-dimensional arrays, List<T> and
                // UnityEvents is shared by reference, such as a Dictionary. Unity's Instantiate
                // copies only serialized fields and leaves the others at their field initializer
                // values.
                for (Type type = from.GetType(); type != typeof(MonoBehaviour) && type != typeof(Behaviour) && type != typeof(Component); type = type.BaseType)
                    foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        f.SetValue(to, Map(f.GetValue(from), map));
                if (from is Behaviour b) ((Behaviour)to).enabled = b.enabled;
                to.Copied();
            }
            if (building) built.AddRange(pairs.Select(p => p.to));
            else foreach (var (_, to) in pairs) Activate(to);
            return (T)map[original];
        }

        static GameObject Clone(GameObject source, Transform parent, Dictionary<object, object> map, List<(Component, Component)> pairs)
        {
            var g = new GameObject(source.name) { tag = source.tag };
            g.selfActive = source.selfActive;
            map[source] = g;
            map[source.transform] = g.transform;
            Transform from = source.transform, to = g.transform;
            to.localPosition = from.localPosition; to.euler = from.euler; to.localScale = from.localScale;
            ((RectTransform)to).sizeDelta = ((RectTransform)from).sizeDelta;
            to.Link(parent);
            if (parent != null && parent.gameObject.prefab) ToPrefab(g);
            foreach (Component c in source.components)
            {
                if (c is Transform || c.gone) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                Attach(g, copy);
                map[c] = copy;
                pairs.Add((c, copy));
            }
            foreach (Transform child in from.children) Clone(child.gameObject, to, map, pairs);
            return g;
        }

        /// <summary>References into the copied hierarchy point into the copy; arrays and lists are copied.</summary>
        static object Map(object value, Dictionary<object, object> map)
        {
            switch (value)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out object copy) ? copy : o;
                case Array a when a.Rank == 1:
                    var array = (Array)a.Clone();
                    for (int i = 0; i < array.Length; i++) array.SetValue(Map(a.GetValue(i), map), i);
                    return array;
                case Events.UnityEventBase e: return e.Copy();
                case IList list when value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>):
                    var newList = (IList)Activator.CreateInstance(value.GetType());
                    foreach (object item in list) newList.Add(Map(item, map));
                    return newList;
                default: return value;
            }
        }
    }
}
