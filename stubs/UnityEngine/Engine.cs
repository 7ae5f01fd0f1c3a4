// Stand-in for Unity's player: the scene's objects, the messages found by name, coroutines and
// Invoke, Destroy at the end of the frame, Instantiate, the frame loop at 60 frames a second, and
// the command reader that stands in for the phone's screen and touch.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.UI;
using UnityEngine.Events;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameTime = 1f / 60f;

        /// <summary>Where the speaker, Debug.Log and `look` write.</summary>
        public static TextWriter Out = Console.Out;

        /// <summary>The scene's own lines for `look` (obstacles, coins).</summary>
        public static Action<TextWriter> OnLook;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Collider2D> colliders = new List<Collider2D>();
        internal static readonly List<Rigidbody2D> bodies = new List<Rigidbody2D>();
        static readonly List<Object> pendingDestroy = new List<Object>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        static int suspended;
        static int frame;
        static double fixedTime;
        internal static bool loading;

        class Routine { public MonoBehaviour owner; public string name; public IEnumerator body; public int frame; public double scaled, real; public bool stopped; }
        class Invocation { public MonoBehaviour owner; public string name; public double due; }

        /// <summary>Builds a scene: messages wait until it is built, then Awake and OnEnable run.</summary>
        public static void Load(Action build)
        {
            loading = true;
            suspended++;
            try { build(); }
            finally { suspended--; }
            foreach (GameObject prefab in Resources.assets.Values.OfType<GameObject>())
                MakeAsset(prefab);
            foreach (GameObject root in Roots())
                Refresh(root);
            loading = false;
        }

        /// <summary>Destroys the whole scene and forgets time, assets and tweens.</summary>
        public static void Reset()
        {
            foreach (GameObject root in Roots())
                Kill(root);
            objects.Clear(); behaviours.Clear(); colliders.Clear(); bodies.Clear();
            pendingDestroy.Clear(); routines.Clear(); invokes.Clear();
            Resources.assets.Clear();
            DG.Tweening.DOTween.tweens.Clear();
            Time.timeScale = 1; Time.scaledTime = 0; Time.realTime = 0; fixedTime = 0; frame = 0;
            Input.mouseDown = Input.overGui = false;
        }

        static List<GameObject> Roots() { return objects.Where(g => g.transform.parent == null && !g.isAsset && !g.destroyed).ToList(); }

        internal static void Register(GameObject go)
        {
            objects.Add(go);
            if (suspended == 0)
                Refresh(go);
        }

        internal static void Track(Component c)
        {
            if (c is MonoBehaviour m) behaviours.Add(m);
            if (c is Collider2D col) colliders.Add(col);
            if (c is Rigidbody2D rb) bodies.Add(rb);
        }

        internal static void MakeAsset(GameObject go)
        {
            go.isAsset = true;
            objects.Remove(go);
            behaviours.RemoveAll(b => b.gameObject == go);
            colliders.RemoveAll(b => b.gameObject == go);
            bodies.RemoveAll(b => b.gameObject == go);
            foreach (Transform child in go.transform.children)
                MakeAsset(child.gameObject);
        }

        // ---- activation and messages

        internal static void Refresh(GameObject go)
        {
            if (suspended > 0 || go.isAsset || go.destroyed)
                return;
            bool now = go.activeInHierarchy;
            if (now != go.wasActive)
            {
                go.wasActive = now;
                foreach (Component c in go.components.ToArray())
                {
                    if (c is MonoBehaviour m)
                    {
                        if (now) Wake(m);
                        else Sleep(m);
                    }
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
                Refresh(child.gameObject);
        }

        internal static void Wake(MonoBehaviour m)
        {
            if (m.destroyed || !m.gameObject.wasActive)
                return;
            if (!m.awoken)
            {
                m.awoken = true;
                Send(m, "Awake");
            }
            if (m.enabledValue && !m.onEnableCalled && m.gameObject.wasActive)
            {
                m.onEnableCalled = true;
                Send(m, "OnEnable");
            }
        }

        internal static void Sleep(MonoBehaviour m)
        {
            if (m.onEnableCalled)
            {
                m.onEnableCalled = false;
                Send(m, "OnDisable");
            }
            StopRoutines(m, null);
        }

        /// <summary>The method of that name on the most-derived type that declares one, any access.</summary>
        static MethodInfo Find(Type type, string name, int args)
        {
            var key = (type, name, args);
            if (methods.TryGetValue(key, out MethodInfo found))
                return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(mi => mi.Name == name && mi.GetParameters().Length == args);
            methods[key] = found;
            return found;
        }

        /// <summary>Calls a message; an exception in it is logged and the frame goes on.</summary>
        internal static object Send(MonoBehaviour m, string name, params object[] args)
        {
            MethodInfo method = Find(m.GetType(), name, args.Length);
            if (method == null)
                return null;
            try { return method.Invoke(m, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            return null;
        }

        internal static void SendToObject(GameObject go, string name, object arg)
        {
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour m && !m.destroyed)
                    Send(m, name, arg);
        }

        static void Each(string name)
        {
            foreach (MonoBehaviour m in behaviours.ToArray())
                if (!m.destroyed && m.started && m.enabledValue && m.gameObject.wasActive && Find(m.GetType(), name, 0) != null)
                    Send(m, name);
        }

        // ---- coroutines and Invoke

        internal static Coroutine StartRoutine(MonoBehaviour owner, string name, IEnumerator body)
        {
            // On an inactive object this returns null without a message, while Unity logs an error
            // for that case.
            if (owner.destroyed || body == null || !owner.gameObject.wasActive)
                return null;
            var r = new Routine { owner = owner, name = name, body = body };
            if (Advance(r))
                routines.Add(r);
            return new Coroutine();
        }

        static bool Advance(Routine r)
        {
            try
            {
                if (!r.body.MoveNext())
                    return false;
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                return false;
            }
            r.frame = frame + 1;
            // Only WaitForSeconds and WaitForSecondsRealtime delay a routine past the next frame.
            // Anything else it yields resumes it on the next frame. That includes the Coroutine
            // handed back by a nested StartCoroutine, whereas Unity waits for the nested routine
            // to finish.
            r.scaled = r.body.Current is WaitForSeconds w ? Time.scaledTime + w.seconds : 0;
            r.real = r.body.Current is WaitForSecondsRealtime wr ? Time.realTime + wr.seconds : 0;
            return true;
        }

        internal static void StopRoutines(MonoBehaviour owner, string name)
        {
            foreach (Routine r in routines.Where(r => r.owner == owner && (name == null || r.name == name)))
                r.stopped = true;
            routines.RemoveAll(r => r.stopped);
        }

        internal static void AddInvoke(MonoBehaviour owner, string name, float delay)
        {
            if (!owner.destroyed)
                invokes.Add(new Invocation { owner = owner, name = name, due = Time.scaledTime + delay });
        }

        internal static void CancelInvokes(MonoBehaviour owner, string name)
        {
            invokes.RemoveAll(i => i.owner == owner && i.name == name);
        }

        static void RunRoutines()
        {
            foreach (Routine r in routines.ToArray())
            {
                if (r.stopped)
                    continue;
                if (frame >= r.frame && Time.scaledTime >= r.scaled && Time.realTime >= r.real && !Advance(r))
                    r.stopped = true;
            }
            routines.RemoveAll(r => r.stopped);
        }

        static void RunInvokes()
        {
            foreach (Invocation i in invokes.Where(i => i.due <= Time.scaledTime).OrderBy(i => i.due).ToList())
            {
                if (!invokes.Remove(i) || i.owner.destroyed)
                    continue;
                Send(i.owner, i.name);
            }
        }

        // ---- Destroy and Instantiate

        internal static void Destroy(Object obj)
        {
            if (!ReferenceEquals(obj, null) && !obj.destroyed)
                pendingDestroy.Add(obj);
        }

        static void Kill(GameObject go)
        {
            if (go.wasActive)
            {
                go.wasActive = false;
                foreach (Component c in go.components.ToArray())
                    if (c is MonoBehaviour m) Sleep(m);
            }
            foreach (Transform child in go.transform.children.ToArray())
                Kill(child.gameObject);
            go.destroyed = true;
            foreach (Component c in go.components)
                c.destroyed = true;
        }

        static void FinishDestroy()
        {
            foreach (Object obj in pendingDestroy.ToArray())
            {
                GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
                if (go == null)
                    continue;
                if (obj is GameObject)
                {
                    Kill(go);
                    if (go.transform.parent != null)
                        go.transform.parent.children.Remove(go.transform);
                }
                else if (obj is Component c)
                {
                    if (c is MonoBehaviour m) Sleep(m);
                    c.destroyed = true;
                    go.components.Remove(c);
                }
            }
            pendingDestroy.Clear();
            objects.RemoveAll(g => g.destroyed);
            behaviours.RemoveAll(b => b.destroyed);
            colliders.RemoveAll(b => b.destroyed);
            bodies.RemoveAll(b => b.destroyed);
        }

        static bool IsSerialized(FieldInfo f)
        {
            if (f.IsStatic || f.IsDefined(typeof(NonSerializedAttribute), false))
                return false;
            if (f.DeclaringType.Assembly == typeof(Engine).Assembly)
                return f.DeclaringType != typeof(Component) && f.DeclaringType != typeof(MonoBehaviour) && f.DeclaringType != typeof(Transform);
            // Any public or [SerializeField] field counts here, whatever its type. Unity also
            // skips field types it cannot serialize, such as Dictionary. A field like that keeps
            // its value through Map unchanged, so a copy here shares the source's instance.
            return f.IsPublic || f.IsDefined(typeof(SerializeField), false);
        }

        static IEnumerable<FieldInfo> Fields(Type type)
        {
            for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (IsSerialized(f))
                        yield return f;
        }

        static bool IsList(Type t) { return t.IsArray || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)); }

        /// <summary>Serialized lists and arrays are never null, as Unity's serializer gives them.</summary>
        internal static void FillEmptyLists(Component c)
        {
            foreach (FieldInfo f in Fields(c.GetType()))
                if (IsList(f.FieldType) && f.GetValue(c) == null)
                    f.SetValue(c, f.FieldType.IsArray ? Array.CreateInstance(f.FieldType.GetElementType(), 0) : Activator.CreateInstance(f.FieldType));
        }

        /// <summary>Copies a hierarchy with its serialized fields; references into it point at the copy.</summary>
        internal static Dictionary<Object, Object> Copy(GameObject source, Action<Transform> place)
        {
            var map = new Dictionary<Object, Object>();
            suspended++;
            GameObject copy;
            try
            {
                copy = CopyObject(source, map);
                copy.name = source.name + "(Clone)";
                if (place != null)
                    place(copy.transform);
                foreach (KeyValuePair<Object, Object> pair in map.ToList())
                {
                    if (!(pair.Key is Component from))
                        continue;
                    foreach (FieldInfo f in Fields(from.GetType()))
                        f.SetValue(pair.Value, Map(f.GetValue(from), f.FieldType, map));
                }
            }
            finally { suspended--; }
            Refresh(copy);
            return map;
        }

        static GameObject CopyObject(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
            copy.tag = source.tag;
            copy.layer = source.layer;
            copy.activeSelfValue = source.activeSelfValue;
            copy.transform.localPositionValue = source.transform.localPositionValue;
            copy.transform.localAngle = source.transform.localAngle;
            copy.transform.localScaleValue = source.transform.localScaleValue;
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component c in source.components.Where(c => !(c is Transform)))
            {
                var made = (Component)Activator.CreateInstance(c.GetType(), true);
                made.owner = copy;
                copy.components.Add(made);
                Track(made);
                map[c] = made;
            }
            foreach (Transform child in source.transform.children)
                CopyObject(child.gameObject, map).transform.SetParentKeepingLocal(copy.transform);
            return copy;
        }

        static object Map(object value, Type type, Dictionary<Object, Object> map)
        {
            if (value is Object o)
                return map.TryGetValue(o, out Object mapped) ? mapped : o;
            if (value is UnityEvent e)
                return e.Copy(target => target is Object t && map.TryGetValue(t, out Object m) ? m : target);
            if (value == null && IsList(type))
                value = type.IsArray ? Array.CreateInstance(type.GetElementType(), 0) : Activator.CreateInstance(type);
            if (value is Array array)
            {
                Array made = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                    made.SetValue(Map(array.GetValue(i), type.GetElementType(), map), i);
                return made;
            }
            if (value is IList list && IsList(type))
            {
                var made = (IList)Activator.CreateInstance(type);
                foreach (object item in list)
                    made.Add(Map(item, type.GetGenericArguments()[0], map));
                return made;
            }
            return value;
        }

        // ---- the frame loop

        /// <summary>One frame: FixedUpdate steps due, Update, coroutines and Invokes, tweens, LateUpdate, destroys.</summary>
        public static void Frame()
        {
            frame++;
            Time.realTime += FrameTime;
            // Both clocks move by exactly a 60th of a second each frame, however long the frame
            // really took, unlike Unity's clocks, which follow elapsed time.
            Time.scaledTime += FrameTime * (double)Time.timeScale;
            foreach (MonoBehaviour m in behaviours.ToArray())
            {
                if (!m.started && !m.destroyed && m.awoken && m.enabledValue && m.gameObject.wasActive)
                {
                    m.started = true;
                    if (Send(m, "Start") is IEnumerator body)
                        StartRoutine(m, "Start", body);
                }
            }
            for (int steps = 0; Time.scaledTime - fixedTime >= Physics2D.Step && steps < 8; steps++)
            {
                fixedTime += Physics2D.Step;
                Each("FixedUpdate");
                Physics2D.Simulate();
            }
            if (Time.scaledTime - fixedTime >= Physics2D.Step)
                fixedTime = Time.scaledTime;
            Each("Update");
            RunRoutines();
            RunInvokes();
            DG.Tweening.DOTween.Update(FrameTime);
            Each("LateUpdate");
            FinishDestroy();
            Input.mouseDown = Input.overGui = false;
        }

        /// <summary>Runs frames for that many seconds of unscaled time.</summary>
        public static void Wait(float seconds)
        {
            for (int i = (int)Math.Round(seconds / FrameTime); i > 0; i--)
                Frame();
        }

        public static void Tap()
        {
            Input.mouseDown = true;
            Frame();
        }

        /// <summary>Presses the active, interactable button of that name; false when there is none.</summary>
        public static bool Click(string name)
        {
            Button button = objects.Where(g => g.name == name && g.wasActive && !g.destroyed)
                .Select(g => g.GetComponent<Button>())
                .FirstOrDefault(b => b != null && b.enabled && b.interactable);
            if (button == null)
                return false;
            Input.mouseDown = Input.overGui = true;
            button.onClick.Invoke();
            Frame();
            return true;
        }

        public static void ApplicationPause(bool paused)
        {
            foreach (MonoBehaviour m in behaviours.ToArray())
                if (!m.destroyed && m.gameObject.wasActive)
                    Send(m, "OnApplicationPause", paused);
        }

        /// <summary>Prints the screen: the UI's active Texts and Buttons, the bird, the scene's own lines.</summary>
        public static void Look()
        {
            foreach (GameObject root in Roots())
                LookAt(root);
            GameObject bird = GameObject.FindGameObjectWithTag("Player");
            if (bird != null)
            {
                Transform t = bird.transform;
                Animator animator = bird.GetComponent<Animator>();
                Out.WriteLine(string.Format(CultureInfo.InvariantCulture, "bird: position ({0:F2}, {1:F2}) rotation {2:F0} scale {3:F2} layer {4} skin {5}",
                    t.position.x, t.position.y, Mathf.Repeat(t.rotation.eulerAngles.z, 360), t.localScale.x, LayerMask.LayerToName(bird.layer),
                    animator != null && animator.runtimeAnimatorController != null ? animator.runtimeAnimatorController.name : "none"));
            }
            if (OnLook != null)
                OnLook(Out);
            Out.WriteLine("time scale " + Time.timeScale.ToString(CultureInfo.InvariantCulture));
        }

        static void LookAt(GameObject go)
        {
            if (!go.wasActive)
                return;
            Button button = go.GetComponent<Button>();
            if (button != null && button.enabled)
                Out.WriteLine("[" + go.name + "]" + (button.interactable ? "" : " (not interactable)"));
            Text text = go.GetComponent<Text>();
            if (text != null && text.enabled && !string.IsNullOrEmpty(text.text))
                Out.WriteLine(go.name + ": " + text.text);
            foreach (Transform child in go.transform.children.ToArray())
                LookAt(child.gameObject);
        }

        /// <summary>Runs one typed command; false when it is `quit`.</summary>
        public static bool Command(string line)
        {
            string[] parts = line.Trim().Split(new[] { ' ' }, 2);
            string arg = parts.Length > 1 ? parts[1].Trim() : string.Empty;
            switch (parts[0])
            {
                case "":
                    break;
                case "tap":
                    Tap();
                    break;
                case "click":
                    if (!Click(arg))
                        Out.WriteLine("There is no active, interactable button named \"" + arg + "\".");
                    break;
                case "wait":
                    float seconds;
                    if (float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
                        Wait(seconds);
                    else
                        Out.WriteLine("wait takes seconds, such as: wait 1.5");
                    break;
                case "look":
                    Look();
                    break;
                case "background":
                case "foreground":
                    ApplicationPause(parts[0] == "background");
                    Frame();
                    break;
                case "quit":
                    return false;
                default:
                    Out.WriteLine("Commands: tap, click NAME, wait SECONDS, look, background, foreground, quit");
                    break;
            }
            return true;
        }

        /// <summary>Reads commands to the end of input or `quit`; PlayerPrefs are saved on quitting, as Unity does.</summary>
        public static void Run(TextReader input, bool echo)
        {
            string line;
            while ((line = input.ReadLine()) != null)
            {
                if (echo)
                    Out.WriteLine("> " + line);
                if (!Command(line))
                    break;
            }
            PlayerPrefs.Save();
        }
    }

    public static class Time
    {
        internal static double scaledTime, realTime;
        public static float timeScale = 1;
        /// <summary>
        /// Always a 60th of a second times timeScale, inside FixedUpdate too, where Unity gives the
        /// fixed step instead.
        /// </summary>
        public static float deltaTime { get { return Engine.FrameTime * timeScale; } }
    }

    public static class Input
    {
        internal static bool mouseDown, overGui;
        public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed starting values rather than the device's screen. SetResolution only overwrites
        /// them and ignores fullscreen.
        /// </summary>
        public static int width = 1080, height = 1920;
        public static void SetResolution(int width, int height, bool fullscreen) { Screen.width = width; Screen.height = height; }
    }

    public static class Random
    {
        static System.Random random = new System.Random();
        public static void InitState(int seed) { random = new System.Random(seed); }
        public static int Range(int min, int max) { return max <= min ? min : random.Next(min, max); }
        /// <summary>
        /// The result never reaches max, because NextDouble stays below 1, while Unity's float
        /// Range can return max. For Range(0f, 1f) the values run up to just under 1.
        /// </summary>
        public static float Range(float min, float max) { return min + (float)random.NextDouble() * (max - min); }
    }

    public static class Debug
    {
        public static void Log(object message) { Engine.Out.WriteLine(message); }
        public static void LogWarning(object message) { Engine.Out.WriteLine("warning: " + message); }
        public static void LogException(Exception e) { Engine.Out.WriteLine("exception: " + e); }
    }

    public enum RuntimePlatform { Android }

    public static class Application
    {
        /// <summary>This stands in for Unity's Android player.</summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        /// <summary>
        /// Only prints the URL, where Unity opens it.
        /// </summary>
        public static void OpenURL(string url) { Engine.Out.WriteLine("open " + url); }
    }

    public static class SystemInfo
    {
        /// <summary>
        /// The machine's name in lower case, not the per-device identifier Unity gives, so every
        /// run on one machine gets the same value.
        /// </summary>
        public static string deviceUniqueIdentifier { get { return Environment.MachineName.ToLowerInvariant(); } }
    }

    /// <summary>The project's tag and layer settings.</summary>
    public static class TagManager
    {
        public static readonly List<string> tags = new List<string>();
        public static readonly string[] layers = new string[32];
    }

    public struct LayerMask
    {
        public static int NameToLayer(string name) { return Array.IndexOf(TagManager.layers, name); }
        public static string LayerToName(int layer) { return layer >= 0 && layer < 32 ? TagManager.layers[layer] ?? string.Empty : string.Empty; }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }
        public string text { get; private set; }
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        /// <summary>Puts an asset under a name; a GameObject becomes a prefab that gets no messages
        /// (once the scene that builds it is built).</summary>
        public static void Register(string name, Object asset)
        {
            assets[name] = asset;
            if (asset is GameObject go && !Engine.loading)
                Engine.MakeAsset(go);
        }

        public static T Load<T>(string path) where T : Object
        {
            return assets.TryGetValue(path, out Object asset) ? asset as T : null;
        }
    }

    public class YieldInstruction { }

    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitForSecondsRealtime : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSecondsRealtime(float time) { seconds = time; }
    }
}
