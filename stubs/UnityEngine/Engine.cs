// Stand-in for Unity's player loop and its static services (Time, scenes, PlayerPrefs, Input, Screen,
// Application): the host registers the scenes and runs the frames. Unity itself can't be had here.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Tests")]
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Host")]

namespace UnityEngine
{
    public static class Engine
    {
        public static float step = 1f / 30f;
        public static Action<string> Report = _ => { };
        public static bool quitting;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        private static readonly List<(MonoBehaviour owner, Action run, float due)> _timers = new List<(MonoBehaviour, Action, float)>();
        private static readonly List<GameObject> _doomed = new List<GameObject>();
        private static readonly List<(string name, Action build)> _scenes = new List<(string, Action)>();
        private static readonly Dictionary<(Type, string, int), MethodInfo> _methods = new Dictionary<(Type, string, int), MethodInfo>();
        private static int _next = -1;
        private static bool _building;
        internal static Scene active;

        public static IReadOnlyList<GameObject> Objects => objects;

        public static void AddScene(string name, Action build)
        {
            _scenes.Add((name, build));
        }

        /// <summary>
        /// A fresh engine: every object gone, no scenes, timers, prefs or time.
        /// </summary>
        public static void Reset()
        {
            foreach (var g in objects.ToList())
            {
                Kill(g);
            }
            _timers.Clear();
            _doomed.Clear();
            _scenes.Clear();
            _next = -1;
            quitting = false;
            Time.timeScale = 1f;
            Time.time = 0f;
            Screen.sleepTimeout = SleepTimeout.SystemSetting;
            AudioListener.volume = 1f;
            Audio.AudioMixerSnapshot.current = null;
            PlayerPrefs.DeleteAll();
        }

        public static void Frame()
        {
            // Every frame advances by the fixed step times timeScale, unlike Unity, where
            // deltaTime is the measured length of the last frame.
            Time.deltaTime = step * Time.timeScale;
            Time.time += Time.deltaTime;
            Run(timers: true);
            Input.pressed = null;
            if (_next >= 0)
            {
                Load(_next);
                // The frame that loads a scene also runs the new scene's first frame.
                Run(timers: false);
            }
        }

        private static void Run(bool timers)
        {
            StartPending();
            // Only Start, Update, LateUpdate and due timers run in a frame here; FixedUpdate,
            // which Unity calls on its own fixed-time loop, is never called.
            Each("Update");
            foreach (var timer in timers ? _timers.Where(t => t.due <= Time.time).OrderBy(t => t.due).ToList() : new())
            {
                if (_timers.Remove(timer))
                {
                    timer.run();
                }
            }
            Each("LateUpdate");
            foreach (var g in _doomed.ToList())
            {
                Kill(g);
            }
            _doomed.Clear();
        }

        /// <summary>
        /// Start, once, for each live component that has not had it, those added meanwhile too.
        /// </summary>
        private static void StartPending()
        {
            for (int i = 0; i < components.Count; i++)
            {
                var c = components[i];
                if (c.live && !c.started)
                {
                    c.started = true;
                    Call(c, "Start");
                }
            }
        }

        private static void Each(string message)
        {
            foreach (var c in components.ToArray())
            {
                if (c.live && c.started)
                {
                    Call(c, message);
                }
            }
        }

        private static void Load(int index)
        {
            _next = -1;
            foreach (var g in objects.Where(g => g.transform.parent == null && !g.kept).ToList())
            {
                Kill(g);
            }
            active = new Scene { buildIndex = index, name = _scenes[index].name };
            Report("scene loaded: " + active.name);
            _building = true;
            _scenes[index].build();
            _building = false;
            Refresh(objects.ToArray());
        }

        internal static void RequestLoad(int index)
        {
            // The index is not checked here, so one outside the scene list makes Load throw on the
            // next Frame, where Unity logs an error and loads nothing.
            _next = index;
        }

        internal static void RequestLoad(string name)
        {
            int index = _scenes.FindIndex(s => s.name == name);
            if (index < 0)
            {
                Report("error: scene '" + name + "' is not in the build list");
            }
            else
            {
                _next = index;
            }
        }

        /// <summary>
        /// Calls a lifecycle or message method by name, private ones too, as Unity does. An exception in a
        /// script is reported and the frame goes on.
        /// </summary>
        internal static void Call(Component c, string method, params object[] args)
        {
            var key = (c.GetType(), method, args.Length);
            if (!_methods.TryGetValue(key, out var info))
            {
                info = _methods[key] = c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .FirstOrDefault(m => m.Name == method && m.GetParameters().Length == args.Length);
            }
            try
            {
                info?.Invoke(c, BindingFlags.DoNotWrapExceptions, null, args, null);
            }
            catch (Exception e)
            {
                Report("error: " + c.GetType().Name + "." + method + " on " + c.gameObject.name + ": " + e.Message);
            }
        }

        internal static IEnumerable<GameObject> Tree(GameObject root)
        {
            return new[] { root }.Concat(root.transform.children.ToList().SelectMany(t => Tree(t.gameObject)));
        }

        internal static void Refresh(GameObject root)
        {
            Refresh(Tree(root).ToArray());
        }

        /// <summary>
        /// Brings each component in step with its object's activity: Awake at its first activation,
        /// then OnEnable; OnDisable when it goes inactive. Nothing wakes while a scene or a copy is built.
        /// </summary>
        private static void Refresh(GameObject[] gameObjects)
        {
            foreach (var g in gameObjects)
            {
                foreach (var c in g.components.ToArray())
                {
                    bool on = !_building && !g.gone && g.activeInHierarchy;
                    if (on && !c.live)
                    {
                        if (!c.awoken)
                        {
                            c.awoken = true;
                            Call(c, "Awake");
                            if (c.live || !g.activeInHierarchy || g.gone)
                            {
                                continue;
                            }
                        }
                        c.live = true;
                        Call(c, "OnEnable");
                    }
                    else if (!on && c.live)
                    {
                        c.live = false;
                        Call(c, "OnDisable");
                    }
                }
            }
        }

        internal static void After(MonoBehaviour owner, Action run, float time)
        {
            _timers.Add((owner, run, Time.time + time));
        }

        internal static void Cancel(MonoBehaviour owner)
        {
            _timers.RemoveAll(t => ReferenceEquals(t.owner, owner));
        }

        internal static void Destroy(GameObject gameObject, float t)
        {
            if (t > 0f)
            {
                After(null, () => _doomed.Add(gameObject), t);
            }
            else
            {
                _doomed.Add(gameObject);
            }
        }

        private static void Kill(GameObject root)
        {
            if (root.gone)
            {
                return;
            }
            var tree = Tree(root).ToList();
            foreach (var c in tree.SelectMany(g => g.components).ToList())
            {
                if (c.live)
                {
                    c.live = false;
                    Call(c, "OnDisable");
                }
                if (c.awoken)
                {
                    Call(c, "OnDestroy");
                }
            }
            root.transform.parent?.children.Remove(root.transform);
            foreach (var g in tree)
            {
                g.gone = true;
                objects.Remove(g);
                components.RemoveAll(c => c.go == g);
                _timers.RemoveAll(t => t.owner is not null && t.owner.go == g);
            }
        }

        /// <summary>
        /// A deep copy with its children and components, whose references to objects inside the
        /// original point to the copy's own.
        /// </summary>
        internal static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var map = new Dictionary<Object, Object>();
            bool building = _building;
            _building = true;
            var copy = Copy(original, null, map);
            foreach (var pair in map.Where(p => p.Key is Component))
            {
                for (var type = pair.Key.GetType(); type != typeof(Component); type = type.BaseType)
                {
                    // Every instance field is copied, private ones without SerializeField too,
                    // unlike Unity, whose copy carries only serialized fields and leaves the rest
                    // as a new component has them.
                    foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        // The copy's own parent and children are set by Copy.
                        if (type != typeof(Transform) || field.Name != "_parent" && field.Name != "children")
                        {
                            field.SetValue(pair.Value, Remap(field.GetValue(pair.Key), map));
                        }
                    }
                }
            }
            copy.transform.localPosition = position;
            copy.transform.rotation = rotation;
            _building = building;
            Refresh(copy);
            return copy;
        }

        private static GameObject Copy(GameObject original, Transform parent, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(original.name, original.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
            copy.tag = original.tag;
            copy.activeSelf = original.activeSelf;
            copy.transform.parent = parent;
            map[original] = copy;
            map[original.transform] = copy.transform;
            foreach (var c in original.components.Skip(1))
            {
                map[c] = copy.AddComponent(c.GetType());
            }
            foreach (var child in original.transform.children.ToList())
            {
                Copy(child.gameObject, copy.transform, map);
            }
            return copy;
        }

        private static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o && map.TryGetValue(o, out var mapped))
            {
                return mapped;
            }
            if (value is Object[] array)
            {
                var copy = (Object[])array.Clone();
                for (int i = 0; i < copy.Length; i++)
                {
                    copy[i] = (Object)Remap(copy[i], map);
                }
                return copy;
            }
            return value;
        }
    }

    public static class Time
    {
        public static float timeScale = 1f;
        public static float deltaTime;
        public static float time;
    }

    public static class Application
    {
        public static void LoadLevel(int index)
        {
            Engine.RequestLoad(index);
        }

        public static void LoadLevel(string name)
        {
            Engine.RequestLoad(name);
        }

        public static void OpenURL(string url)
        {
            Engine.Report("opened URL: " + url);
        }

        public static void Quit()
        {
            // Setting the flag and reporting is all that happens; frames go on for as long as the
            // host calls Frame, unlike Unity, where Quit ends the player.
            Engine.quitting = true;
            Engine.Report("quit");
        }
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Prefs live only in memory and vanish with the process or Reset, unlike Unity, which
        /// stores them on disk.
        /// </summary>
        private static readonly SortedDictionary<string, object> _prefs = new SortedDictionary<string, object>();

        public static IEnumerable<KeyValuePair<string, object>> All => _prefs;

        public static int GetInt(string key, int defaultValue = 0)
        {
            return _prefs.TryGetValue(key, out var value) && value is int i ? i : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            _prefs[key] = value;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return _prefs.TryGetValue(key, out var value) && value is string s ? s : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            _prefs[key] = value;
        }

        public static bool HasKey(string key)
        {
            return _prefs.ContainsKey(key);
        }

        public static void DeleteAll()
        {
            _prefs.Clear();
        }
    }

    public enum KeyCode
    {
        Escape
    }

    public static class Input
    {
        /// <summary>
        /// The key the host pressed for the next frame.
        /// </summary>
        public static KeyCode? pressed;

        public static bool GetKeyDown(KeyCode key)
        {
            // At most one key can be down in a frame here, the one the host set, while Unity
            // reports every key pressed in that frame.
            return pressed == key;
        }
    }

    public static class Screen
    {
        /// <summary>
        /// A fixed size, unlike Unity, where these give the real screen or window size in pixels.
        /// </summary>
        public static int width = 1920;
        public static int height = 1080;
        public static int sleepTimeout = SleepTimeout.SystemSetting;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
        public string name;
    }

    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex)
        {
            Engine.RequestLoad(sceneBuildIndex);
        }

        public static void LoadScene(string sceneName)
        {
            Engine.RequestLoad(sceneName);
        }

        public static Scene GetActiveScene()
        {
            return Engine.active;
        }
    }
}
