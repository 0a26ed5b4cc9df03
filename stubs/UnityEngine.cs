// Stand-in for the Unity engine: the members that the game's scripts call, and Engine, the frame
// loop that a host drives in Unity's place. Nothing is drawn or heard: art and sound are blank
// placeholders.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using Newtonsoft.Json;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }
        internal bool destroyed;

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null) || a.destroyed, bNull = ReferenceEquals(b, null) || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => this == other as Object;
        public override int GetHashCode() => base.GetHashCode();

        /// <summary>
        /// Only a GameObject can be cloned here; any other Object throws an invalid cast, where
        /// Unity's Instantiate also clones components and assets.
        /// </summary>
        public static Object Instantiate(Object original) => Engine.Clone((GameObject)original);
        public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original);
        /// <summary>
        /// Destroying a component throws an invalid cast here; Unity removes just that component.
        /// </summary>
        public static void Destroy(Object obj) => Engine.destroyQueue.Add((GameObject)obj);
        public static void DontDestroyOnLoad(Object obj) => ((GameObject)obj).keep = true;
        public static T[] FindObjectsOfType<T>() => Engine.Active().SelectMany(go => go.GetComponents<T>()).ToArray();
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool keep;
        public bool activeSelf { get; internal set; } = true;
        public Transform transform { get; internal set; }
        public bool activeInHierarchy => activeSelf && (transform.parent == null ? Engine.roots.Contains(this) : transform.parent.gameObject.activeInHierarchy);

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            // Every object gets a RectTransform, where Unity gives a plain Transform outside UI.
            transform = (Transform)AddComponent(typeof(RectTransform));
            Engine.roots.Add(this);
        }

        public Component AddComponent(Type type)
        {
            // Unity runs Awake and OnEnable inside AddComponent on an active object; here they
            // wait for the next Step, SetActive or Instantiate.
            Component c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            return c;
        }
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public T GetComponent<T>() => GetComponents<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();
        /// <summary>
        /// Inactive descendants are searched too, where Unity's default skips them.
        /// </summary>
        public T GetComponentInChildren<T>() => Engine.Tree(this).Select(go => go.GetComponent<T>()).FirstOrDefault(c => c != null);

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            activeSelf = value;
            if (was && !activeInHierarchy)
                Engine.Disable(this);
            else if (!was && activeInHierarchy)
                Engine.Wake(this);
        }

        /// <summary>
        /// Matches the exact name only; Unity's Find also takes slash-separated paths.
        /// </summary>
        public static GameObject Find(string name) => Engine.Active().FirstOrDefault(go => go.name == name);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        /// <summary>
        /// By default copies fields shallowly, private ones included, so a list is shared with the
        /// original; Unity copies only serialized fields, each into its own copy.
        /// </summary>
        internal virtual Component Copy() => (Component)MemberwiseClone();
    }

    public class Transform : Component, IEnumerable
    {
        internal List<Transform> children = new List<Transform>();
        public Transform parent { get; private set; }
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Quaternion localRotation;
        public int childCount => children.Count;
        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + localPosition;
            // Sums local positions up the parents, ignoring their rotation and scale, which
            // Unity's world position applies.
            set => localPosition = parent == null ? value : value - parent.position;
        }

        public Transform GetChild(int index) => children[index];
        /// <summary>
        /// Looks only at direct children by exact name; Unity's Transform.Find also follows
        /// slash-separated paths.
        /// </summary>
        public Transform Find(string name) => children.FirstOrDefault(c => c.name == name);
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
        public void Rotate(Vector3 axis, float angle) => localRotation.eulerAngles += axis * angle;

        public void SetParent(Transform newParent)
        {
            if (parent == null)
                Engine.roots.Remove(gameObject);
            else
                parent.children.Remove(this);
            parent = newParent;
            if (parent == null)
                Engine.roots.Add(gameObject);
            else
                parent.children.Add(this);
        }

        internal override Component Copy()
        {
            Transform copy = (Transform)base.Copy();
            copy.parent = null;
            copy.children = new List<Transform>();
            return copy;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, enabledCalled, started;

        /// <summary>
        /// A name with no matching parameterless method does nothing here, where Unity logs an
        /// error.
        /// </summary>
        public void Invoke(string methodName, float time) => Engine.invokes.Add((this, methodName, Time.time + time));
        public void CancelInvoke(string methodName) => Engine.invokes.RemoveAll(i => i.target == this && i.method == methodName);
    }

    public class Renderer : Component
    {
        public string sortingLayerName;
        public int sortingOrder;
    }

    public class Sprite : Object { }
    public class AudioClip : Object { }
    public class TextAsset : Object
    {
        public string text;
    }

    /// <summary>Plays nothing aloud: sound is a device that is not here.</summary>
    public class AudioSource : Component
    {
        public AudioClip clip;
        public bool loop;
        public void Play() { }
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float f) => new Vector3(a.x * f, a.y * f, a.z * f);
    }

    /// <summary>Kept as Euler angles: the game only turns objects about one axis at a time.</summary>
    public struct Quaternion
    {
        public Vector3 eulerAngles;
        public static Quaternion Euler(float x, float y, float z) => new Quaternion { eulerAngles = new Vector3(x, y, z) };
    }

    public static class Mathf
    {
        public static int Min(int a, int b) => Math.Min(a, b);
    }

    public static class Random
    {
        private static System.Random random = new System.Random();
        public static void InitState(int seed) => random = new System.Random(seed);
        public static int Range(int min, int max) => random.Next(min, max);
        /// <summary>
        /// The maximum is never returned here, though Unity's float Range includes it.
        /// </summary>
        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        /// <summary>The data folder: GAME_DATA_PATH, else "data" beside the program.</summary>
        public static string persistentDataPath => Environment.GetEnvironmentVariable("GAME_DATA_PATH") ?? Path.Combine(AppContext.BaseDirectory, "data");
        /// <summary>GAME_OFFLINE=1 takes the connection away.</summary>
        public static NetworkReachability internetReachability =>
            Environment.GetEnvironmentVariable("GAME_OFFLINE") == "1" ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork;
    }

    public static class PlayerPrefs
    {
        private static Dictionary<string, int> prefs;
        private static string FilePath => Path.Combine(Application.persistentDataPath, "prefs.json");
        private static Dictionary<string, int> Prefs => prefs ??= File.Exists(FilePath)
            ? JsonConvert.DeserializeObject<Dictionary<string, int>>(File.ReadAllText(FilePath)) : new Dictionary<string, int>();

        public static bool HasKey(string key) => Prefs.ContainsKey(key);
        public static int GetInt(string key, int defaultValue = 0) => Prefs.TryGetValue(key, out int value) ? value : defaultValue;
        public static void SetInt(string key, int value)
        {
            Prefs[key] = value;
            Directory.CreateDirectory(Application.persistentDataPath);
            // Each SetInt writes the whole file at once, where Unity holds changes until
            // PlayerPrefs.Save or quit.
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(prefs));
        }
        internal static void Forget() => prefs = null;
    }

    public static class Resources
    {
        private static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

        /// <summary>For the host: keeps a built object out of the scene as the prefab at this path.</summary>
        public static void Add(string path, GameObject prefab)
        {
            Engine.roots.Remove(prefab);
            prefabs[path] = prefab;
        }

        public static T Load<T>(string path) where T : Object
        {
            if (prefabs.TryGetValue(path, out GameObject prefab))
                return prefab as T;
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
            if (File.Exists(file))
                return new TextAsset { name = path, text = File.ReadAllText(file) } as T;
            if (typeof(T) == typeof(Object) || typeof(T) == typeof(GameObject) || typeof(T) == typeof(TextAsset))
                return null;
            // Other types with no file get a blank placeholder named after the path, so a missing
            // sprite or clip is never null here, unlike Unity, which returns null.
            T placeholder = (T)Activator.CreateInstance(typeof(T));
            placeholder.name = path;
            return placeholder;
        }
    }

    /// <summary>
    /// The frame loop in Unity's place: objects in the open scene, their messages in Unity's order,
    /// Invoke, Destroy at the end of the frame, and scene loads through the host's builder.
    /// </summary>
    public static class Engine
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<GameObject> destroyQueue = new List<GameObject>();
        internal static readonly List<(MonoBehaviour target, string method, float time)> invokes = new List<(MonoBehaviour, string, float)>();
        internal static string sceneToLoad;
        /// <summary>The host builds the named scene's objects.</summary>
        public static Action<string> buildScene;
        /// <summary>Runs once a frame, after Update (the tween library's hook).</summary>
        public static event Action onFrame;

        public static IEnumerable<GameObject> Roots => roots.ToList();

        public static void Step(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            foreach (GameObject root in roots.ToList())
                Wake(root);
            foreach (MonoBehaviour mb in Behaviours())
            {
                if (!mb.started && mb.gameObject.activeInHierarchy && !mb.destroyed)
                {
                    mb.started = true;
                    Send(mb, "Start");
                }
            }
            foreach (MonoBehaviour mb in Behaviours())
            {
                if (mb.started && mb.gameObject.activeInHierarchy && !mb.destroyed)
                    Send(mb, "Update");
            }
            foreach (var due in invokes.Where(i => i.time <= Time.time).OrderBy(i => i.time).ToList())
            {
                invokes.Remove(due);
                if (!due.target.destroyed)
                    Send(due.target, due.method);
            }
            onFrame?.Invoke();
            foreach (GameObject go in destroyQueue.ToList())
                DestroyNow(go);
            destroyQueue.Clear();
            if (sceneToLoad != null)
            {
                string scene = sceneToLoad;
                sceneToLoad = null;
                foreach (GameObject root in roots.Where(r => !r.keep).ToList())
                    DestroyNow(root);
                buildScene(scene);
                Debug.Log("Scene " + scene + " loaded");
                foreach (GameObject root in roots.ToList())
                    Wake(root);
            }
        }

        /// <summary>Ends every object, kept ones too, and starts the clock and the saved prefs anew.</summary>
        public static void Reset()
        {
            foreach (GameObject root in roots.ToList())
                DestroyNow(root);
            destroyQueue.Clear();
            invokes.Clear();
            sceneToLoad = null;
            Time.time = 0;
            PlayerPrefs.Forget();
        }

        internal static IEnumerable<GameObject> Tree(GameObject go) =>
            new[] { go }.Concat(go.transform.children.ToList().SelectMany(c => Tree(c.gameObject)));

        internal static IEnumerable<GameObject> Active() => roots.Where(r => r.activeSelf).ToList().SelectMany(ActiveTree);

        private static IEnumerable<GameObject> ActiveTree(GameObject go) =>
            new[] { go }.Concat(go.transform.children.Where(c => c.gameObject.activeSelf).ToList().SelectMany(c => ActiveTree(c.gameObject)));

        private static List<MonoBehaviour> Behaviours() => Active().SelectMany(go => go.GetComponents<MonoBehaviour>()).ToList();

        internal static void Wake(GameObject go)
        {
            foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
            {
                if (!go.activeInHierarchy || mb.destroyed)
                    return;
                if (!mb.awoken)
                {
                    mb.awoken = true;
                    Send(mb, "Awake");
                }
                if (!mb.enabledCalled && go.activeInHierarchy)
                {
                    mb.enabledCalled = true;
                    Send(mb, "OnEnable");
                }
            }
            foreach (Transform child in go.transform.children.ToList())
            {
                if (go.activeInHierarchy)
                    Wake(child.gameObject);
            }
        }

        internal static void Disable(GameObject go)
        {
            foreach (GameObject item in Tree(go))
            {
                foreach (MonoBehaviour mb in item.GetComponents<MonoBehaviour>().Where(m => m.enabledCalled))
                {
                    mb.enabledCalled = false;
                    Send(mb, "OnDisable");
                }
            }
        }

        private static void DestroyNow(GameObject go)
        {
            if (go.destroyed)
                return;
            Disable(go);
            foreach (GameObject item in Tree(go).ToList())
            {
                foreach (MonoBehaviour mb in item.GetComponents<MonoBehaviour>().Where(m => m.awoken))
                    Send(mb, "OnDestroy");
                item.destroyed = true;
                item.components.ForEach(c => c.destroyed = true);
            }
            go.transform.SetParent(null);
            roots.Remove(go);
        }

        internal static GameObject Clone(GameObject original)
        {
            GameObject copy = CloneTree(original);
            Wake(copy);
            return copy;
        }

        private static GameObject CloneTree(GameObject original)
        {
            // The clone keeps the exact name, where Unity appends (Clone).
            GameObject copy = new GameObject(original.name);
            copy.components.Clear();
            foreach (Component c in original.components)
            {
                Component cc = c.Copy();
                cc.gameObject = copy;
                copy.components.Add(cc);
            }
            copy.activeSelf = original.activeSelf;
            copy.transform = (Transform)copy.components[0];
            foreach (Transform child in original.transform.children)
                CloneTree(child.gameObject).transform.SetParent(copy.transform);
            return copy;
        }

        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        private static void Send(MonoBehaviour mb, string message)
        {
            Type type = mb.GetType();
            if (!methods.TryGetValue((type, message), out MethodInfo method))
                methods[(type, message)] = method = type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            try
            {
                method?.Invoke(mb, null);
            }
            catch (TargetInvocationException e)
            {
                // The script's exception leaves Step with its original stack trace; Unity logs
                // such exceptions and goes on with the frame.
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Loads at the end of the frame, as Unity does.</summary>
        public static void LoadScene(string sceneName) => Engine.sceneToLoad = sceneName;
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        private readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void RemoveAllListeners() => listeners.Clear();
        public void Invoke() => listeners.ToList().ForEach(l => l());
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public Vector2 delta;
    }

    public interface IPointerClickHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public interface IDragHandler
    {
        void OnDrag(PointerEventData eventData);
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.EventSystems;
    using UnityEngine.Events;

    public class Text : Component
    {
        public string text = "";
    }

    public class Image : Component
    {
        public Sprite sprite;
        public bool enabled = true;
    }

    public class Slider : Component
    {
        private float current;
        /// <summary>
        /// Clamps to a fixed 0 to 1, with no minValue or maxValue as Unity's Slider has.
        /// </summary>
        public float value { get => current; set => current = Math.Clamp(value, 0f, 1f); }
    }

    public class Button : Component, IPointerClickHandler
    {
        public UnityEvent onClick = new UnityEvent();
        public bool interactable = true;

        public void OnPointerClick(PointerEventData eventData)
        {
            // Only interactable is checked; Unity's Button also ignores clicks while it is
            // inactive.
            if (interactable)
                onClick.Invoke();
        }

        internal override Component Copy()
        {
            Button copy = (Button)base.Copy();
            copy.onClick = new UnityEvent();
            return copy;
        }
    }
}
