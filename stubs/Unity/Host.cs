// Stand-in for the Unity engine (UnityEngine): the player loop, messages, Instantiate and Destroy,
// assets and scene loads, plus the host-side calls with which a start or a test plays the player.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class UnityHost
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<(Object obj, float at)> doomed = new List<(Object, float)>();
        static readonly List<Coroutine> routines = new List<Coroutine>();
        internal static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
        /// <summary>Scene builders by name; LoadScene of a name not here loads an empty scene.</summary>
        public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        /// <summary>Exceptions thrown by scripts' messages, logged and kept, as Unity goes on after them.</summary>
        public static readonly List<Exception> errors = new List<Exception>();
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        internal static string sceneName = "", nextScene;
        static float fixedLeft;

        /// <summary>Drops every object, asset, scene and pending work: a fresh player.</summary>
        public static void Reset()
        {
            objects.Clear(); doomed.Clear(); routines.Clear(); resources.Clear(); scenes.Clear();
            errors.Clear(); keys.Clear(); sceneName = ""; nextScene = null; fixedLeft = 0;
            Time.time = 0; Time.deltaTime = 0; Screen.width = Screen.height = 0;
        }

        /// <summary>A prefab: an asset outside the scene, loadable by Resources.Load(path) when a path is given.</summary>
        public static GameObject Prefab(string name, string path = null, params Type[] types)
        {
            var g = new GameObject(name, types.Where(typeof(Transform).IsAssignableFrom).ToArray()) { asset = true, on = false };
            foreach (var t in types.Where(t => !typeof(Transform).IsAssignableFrom(t))) g.AddComponent(t);
            if (path != null) resources[path] = g;
            return g;
        }

        /// <summary>Sets a field as the inspector does, private [SerializeField] ones too.</summary>
        public static void Inspect(object target, string field, object value) =>
            Fields(target.GetType()).First(f => f.Name == field).SetValue(target, value);

        public static void RunLoadMethods(Assembly assembly)
        {
            // Every such method runs here at once, whatever its load type. In Unity, the default
            // type, AfterSceneLoad, runs only after the first scene has loaded and its objects
            // have woken.
            foreach (var m in assembly.GetTypes().SelectMany(t => t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)))
                if (m.IsDefined(typeof(RuntimeInitializeOnLoadMethodAttribute))) m.Invoke(null, null);
        }

        /// <summary>The key is down for the next frame.</summary>
        public static void Press(KeyCode key) => keys.Add(key);

        /// <summary>A contact between two colliders: trigger messages when either is a trigger, else collision ones.</summary>
        public static void Touch(Collider a, Collider b, string phase = "Enter")
        {
            bool trigger = a.isTrigger || b.isTrigger;
            foreach (var (me, other) in new[] { (a, b), (b, a) })
                if (me.gameObject.Running)
                    me.gameObject.SendMessage((trigger ? "OnTrigger" : "OnCollision") + phase, trigger ? other : (object)new Collision(other));
        }

        /// <summary>Sends a message to every behaviour of every active object in the scene.</summary>
        public static void Broadcast(string message, params object[] args)
        {
            foreach (var mb in Behaviours()) Call(mb, message, args);
        }

        /// <summary>The scene's active objects, parents before children, leaving out hidden ones.</summary>
        public static List<GameObject> Scene() => objects.Where(g => g.transform.parent == null && g.Running && g.hideFlags == HideFlags.None)
            .SelectMany(g => g.transform.Walk(false)).Select(t => t.gameObject).ToList();

        /// <summary>Runs frames of dt for the given time.</summary>
        public static void Run(float seconds, float dt = 1 / 60f)
        {
            for (int i = (int)MathF.Ceiling(seconds / dt - 1e-3f); i > 0; i--) Step(dt);
        }

        /// <summary>One frame: pending Starts, fixed steps, Update, coroutines, LateUpdate, destroys and scene loads.</summary>
        public static void Step(float dt = 1 / 60f)
        {
            Time.time += dt;
            for (var todo = Behaviours().Where(b => !b.started).ToList(); todo.Count > 0; todo = Behaviours().Where(b => !b.started).ToList())
                foreach (var mb in todo) if (!mb.started && mb.gameObject.Running && !mb.destroyed) { mb.started = true; Call(mb, "Start"); }
            Time.deltaTime = Time.fixedDeltaTime;
            for (fixedLeft += dt; fixedLeft >= Time.fixedDeltaTime - 1e-5f; fixedLeft -= Time.fixedDeltaTime)
            {
                Every("FixedUpdate");
                foreach (var rb in objects.Where(g => g.Running).SelectMany(g => g.components.OfType<Rigidbody>()).ToList())
                    rb.Move(Time.fixedDeltaTime);
            }
            Time.deltaTime = dt;
            Every("Update");
            foreach (var co in routines.ToList()) Resume(co);
            Every("LateUpdate");
            foreach (var d in doomed.Where(d => d.at <= Time.time + 1e-5f).ToList()) { doomed.Remove(d); Kill(d.obj); }
            if (nextScene != null) LoadNow();
            keys.Clear();
        }

        static IEnumerable<MonoBehaviour> Behaviours() =>
            objects.Where(g => g.Running).SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(b => b.enabled).ToList();

        static void Every(string message)
        {
            foreach (var mb in Behaviours()) if (mb.started && mb.enabled && mb.gameObject.Running && !mb.destroyed) Call(mb, message);
        }

        static readonly Dictionary<(Type, string), MethodInfo[]> methods = new Dictionary<(Type, string), MethodInfo[]>();
        /// <summary>The instance methods of that name, whatever their visibility, down to the base classes.</summary>
        public static MethodInfo[] Methods(Type type, string name)
        {
            if (!methods.TryGetValue((type, name), out var found))
            {
                var list = new List<MethodInfo>();
                for (var t = type; t != null && t != typeof(Behaviour); t = t.BaseType)
                    list.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Where(m => m.Name == name));
                methods[(type, name)] = found = list.ToArray();
            }
            return found;
        }

        internal static bool Fits(MethodInfo m, object[] args)
        {
            var ps = m.GetParameters();
            return ps.Length == args.Length && ps.Zip(args, (p, a) => a == null ? !p.ParameterType.IsValueType : p.ParameterType.IsInstanceOfType(a)).All(x => x);
        }

        /// <summary>Calls a message by name as Unity does: a method without parameters is called without the argument.</summary>
        public static void Call(MonoBehaviour target, string name, params object[] args)
        {
            var all = Methods(target.GetType(), name);
            var m = all.FirstOrDefault(x => Fits(x, args)) ?? all.FirstOrDefault(x => x.GetParameters().Length == 0);
            if (m != null) Invoke(target, m, m.GetParameters().Length == 0 ? new object[0] : args);
        }

        public static object Invoke(object target, MethodInfo m, object[] args)
        {
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e)
            {
                errors.Add(e.InnerException);
                Console.Error.WriteLine(e.InnerException);
                return null;
            }
        }

        internal static void Wake(MonoBehaviour mb)
        {
            if (!mb.awoke) { mb.awoke = true; Call(mb, "Awake"); }
            if (mb.enabled && mb.gameObject.on && !mb.destroyed) Call(mb, "OnEnable");
        }

        /// <summary>Sends Awake/OnEnable or OnDisable where an object's activity in the scene has changed.</summary>
        internal static void Sync(GameObject g)
        {
            bool now = g.Running;
            if (now != g.on)
            {
                g.on = now;
                foreach (var mb in g.components.OfType<MonoBehaviour>().ToList())
                    if (now) Wake(mb);
                    else if (mb.enabled && mb.awoke) Call(mb, "OnDisable");
            }
            foreach (var c in g.transform.children.ToList()) Sync(c.gameObject);
        }

        internal static Coroutine Run(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { owner = owner };
            co.stack.Push(routine);
            routines.Add(co);
            Resume(co);
            return co;
        }

        static void Resume(Coroutine co)
        {
            if (co.owner.destroyed || !co.owner.gameObject.Running) { routines.Remove(co); return; }
            if (Time.time + 1e-5f < co.until) return;
            while (co.stack.Count > 0)
            {
                var it = co.stack.Peek();
                bool more;
                try { more = it.MoveNext(); }
                catch (Exception e) { errors.Add(e); Console.Error.WriteLine(e); routines.Remove(co); return; }
                if (!more) { co.stack.Pop(); continue; }
                // Only a nested IEnumerator and WaitForSeconds are waited on here. Any other
                // yielded value, including a Coroutine returned by StartCoroutine, resumes on the
                // next frame. Unity waits for such a coroutine to finish.
                if (it.Current is IEnumerator inner) { co.stack.Push(inner); continue; }
                if (it.Current is WaitForSeconds w) co.until = Time.time + w.seconds;
                return;
            }
            routines.Remove(co);
        }

        internal static void Doom(Object obj, float t)
        {
            if (obj is null) return;
            doomed.Add((obj, Time.time + t));
        }

        static void Kill(Object obj)
        {
            if (obj is null || obj.destroyed) return;
            if (obj is GameObject g)
            {
                foreach (Transform c in g.transform.children.ToList()) Kill(c.gameObject);
                foreach (var mb in g.components.OfType<MonoBehaviour>().ToList())
                {
                    if (g.on && mb.enabled) Call(mb, "OnDisable");
                    if (mb.awoke) Call(mb, "OnDestroy");
                }
                g.on = false;
                g.transform.parent?.children.Remove(g.transform);
                foreach (var c in g.components) c.destroyed = true;
                g.destroyed = true;
                objects.Remove(g);
            }
            else if (obj is Component c && !(c is Transform))
            {
                if (c is MonoBehaviour mb && c.gameObject.on)
                {
                    if (mb.enabled) Call(mb, "OnDisable");
                    Call(mb, "OnDestroy");
                }
                c.gameObject.components.Remove(c);
                c.destroyed = true;
            }
        }

        static void LoadNow()
        {
            string name = nextScene;
            nextScene = null;
            foreach (var g in objects.Where(g => g.transform.parent == null && !g.asset && !g.keep).ToList()) Kill(g);
            doomed.RemoveAll(d => d.obj.destroyed);
            sceneName = name;
            // A name with no builder leaves the old objects gone and an empty scene. Unity instead
            // logs an error and keeps the current scene.
            if (scenes.TryGetValue(name, out var build)) build();
        }

        static IEnumerable<System.Reflection.FieldInfo> Fields(Type type)
        {
            for (var t = type; t != typeof(Component); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    yield return f;
        }

        /// <summary>Instantiate: clones the hierarchy and its components' serialized fields, pointing
        /// references inside the original at the clone's own parts; Awake/OnEnable follow, Start waits.</summary>
        internal static T Clone<T>(T original, Vector3? position, Quaternion rotation) where T : Object
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            var src = original as GameObject ?? ((Component)(object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            var copy = Copy(src, map);
            copy.name = src.name + "(Clone)";
            foreach (var (from, to) in map.Where(p => p.Key is Component && !(p.Key is Transform)).ToList())
                foreach (var f in Fields(from.GetType()))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute)) || !(f.IsPublic || f.IsDefined(typeof(SerializeField)) || f.DeclaringType.Assembly == typeof(Object).Assembly)) continue;
                    object v = f.GetValue(from);
                    if (v is Object o && !(o is null) && map.TryGetValue(o, out var mine)) v = mine;
                    // The value is set as it stands, so an array, list or plain serializable
                    // object is shared by the original and the clone. Unity's serializer gives the
                    // clone its own copy.
                    f.SetValue(to, v);
                }
            if (position.HasValue) { copy.transform.localPosition = position.Value; copy.transform.localRotation = rotation; }
            copy.asset = false;
            Sync(copy);
            return (T)map[original];
        }

        static GameObject Copy(GameObject src, Dictionary<Object, Object> map)
        {
            var g = new GameObject(src.name, src.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0])
            { tag = src.tag, layer = src.layer, self = src.self, asset = true, on = false };
            map[src] = g;
            map[src.transform] = g.transform;
            g.transform.localPosition = src.transform.localPosition;
            g.transform.localRotation = src.transform.localRotation;
            g.transform.localScale = src.transform.localScale;
            foreach (var c in src.components.Where(c => !(c is Transform)))
            {
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.gameObject = g;
                g.components.Add(n);
                map[c] = n;
            }
            foreach (Transform child in src.transform)
            {
                var cg = Copy(child.gameObject, map);
                cg.asset = false;
                cg.transform.SetParent(g.transform, false);
            }
            return g;
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        /// <summary>
        /// Only these keys exist in this stub. Unity's KeyCode also has arrows, digits, function
        /// keys and more, so parsing such a name fails here.
        /// </summary>
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z
    }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) => UnityHost.keys.Contains(key);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
        public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);
        /// <summary>
        /// DrawRay draws nothing here. Unity shows the line in the Scene view for duration seconds.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
    }

    public static class Screen
    {
        public static int width, height, refreshRate;
        public static bool fullScreen;
        public static void SetResolution(int width, int height, bool fullscreen, int preferredRefreshRate)
        {
            Screen.width = width; Screen.height = height; fullScreen = fullscreen; refreshRate = preferredRefreshRate;
        }
    }

    public static class Resources
    {
        public static Object Load(string path) => UnityHost.resources.TryGetValue(path, out var o) ? o : null;
    }

    public static class LayerMask
    {
        static readonly string[] builtIn = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI" };
        /// <summary>
        /// Only Unity's built-in layer names resolve in this stub. A layer defined in the project's
        /// settings gives -1 here, where Unity gives its index.
        /// </summary>
        public static int NameToLayer(string layerName) => layerName == null ? -1 : Array.IndexOf(builtIn, layerName);
    }

    public class Camera : Behaviour
    {
        /// <summary>
        /// This stub finds the camera by tag alone. Unity's Camera.main takes the first enabled
        /// camera tagged MainCamera.
        /// </summary>
        public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene { public string name; }

    public static class SceneManager
    {
        /// <summary>At the end of the frame the scene's objects go and the named scene comes.</summary>
        public static void LoadScene(string sceneName) => UnityHost.nextScene = sceneName;
        public static Scene GetActiveScene() => new Scene { name = UnityHost.sceneName };
    }
}
