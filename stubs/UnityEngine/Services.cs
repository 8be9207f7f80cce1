// Stand-in for the Unity engine's services: Time, Input (fed by the start), PlayerPrefs (one file in
// the save folder), Application (LinuxPlayer; never WindowsPlayer or Android), Resources (text
// resources, prefabs from the layout manifest, blank placeholders for missing art), SceneManager,
// Debug (to the log), WWW (local files and asset-bundle folders; http through the host map),
// AssetBundle, TextAsset, JsonUtility, LayerMask and UnityEvent.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;

namespace UnityEngine
{
    public static class Time
    {
        static float _timeScale = 1;
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        /// <summary>
        /// This is the summed unscaled frame time, growing by Host.FrameTime each frame; in Unity
        /// it is measured wall-clock time.
        /// </summary>
        public static float realtimeSinceStartup => unscaledTime;
        public static float fixedDeltaTime { get; set; } = Host.FrameTime;
        public static int frameCount { get; private set; }
        public static float timeScale { get { return _timeScale; } set { _timeScale = Math.Max(0, value); } }

        internal static void Reset() { _timeScale = 1; deltaTime = unscaledDeltaTime = time = unscaledTime = 0; frameCount = 0; }
        internal static void Advance()
        {
            frameCount++;
            unscaledDeltaTime = Host.FrameTime;
            unscaledTime += Host.FrameTime;
            deltaTime = Host.FrameTime * _timeScale;
            time += deltaTime;
        }
    }

    public enum KeyCode { None = 0, Escape = 27, Space = 32, Return = 13, Home = 278, Menu = 319 }

    /// <summary>The mouse and keys as the start presses them; a press counts as "down" for one frame.</summary>
    public static class Input
    {
        static readonly List<Action> _queued = new List<Action>();
        static bool _held, _down, _up;
        static readonly HashSet<KeyCode> _keysDown = new HashSet<KeyCode>(), _keysHeld = new HashSet<KeyCode>(), _keysUp = new HashSet<KeyCode>();
        public static Vector3 mousePosition { get; private set; }
        public static int touchCount => 0;
        public static bool anyKeyDown => _down || _keysDown.Count > 0;

        /// <summary>
        /// Only button 0 is ever reported, so buttons 1 and 2 always read false here, while Unity
        /// reports the right and middle buttons.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && _down;
        public static bool GetMouseButton(int button) => button == 0 && _held;
        public static bool GetMouseButtonUp(int button) => button == 0 && _up;
        public static bool GetKeyDown(KeyCode k) => _keysDown.Contains(k);
        public static bool GetKey(KeyCode k) => _keysHeld.Contains(k);
        public static bool GetKeyUp(KeyCode k) => _keysUp.Contains(k);

        /// <summary>For the start: the events take effect at the start of the next frame.</summary>
        public static void PressMouse(Vector3 at) => PressMouse(at, false);
        /// <summary>onUI: the press lands on a UI element (EventSystem.IsPointerOverGameObject).</summary>
        public static void PressMouse(Vector3 at, bool onUI) => _queued.Add(() => { mousePosition = at; _held = _down = true; OnUI = onUI; });
        internal static bool OnUI;
        public static void MoveMouse(Vector3 to) => _queued.Add(() => mousePosition = to);
        public static void ReleaseMouse() => _queued.Add(() => { _held = false; _up = true; });
        public static void PressKey(KeyCode k) => _queued.Add(() => { _keysDown.Add(k); _keysHeld.Add(k); });
        public static void ReleaseKey(KeyCode k) => _queued.Add(() => { _keysHeld.Remove(k); _keysUp.Add(k); });

        internal static void Reset() { _queued.Clear(); _held = _down = _up = OnUI = false; _keysDown.Clear(); _keysHeld.Clear(); _keysUp.Clear(); mousePosition = Vector3.zero; }
        internal static void BeginFrame()
        {
            foreach (Action a in _queued.ToList()) a();
            _queued.Clear();
        }
        internal static void EndFrame() { _down = _up = false; _keysDown.Clear(); _keysUp.Clear(); }
    }

    /// <summary>Keys kept in prefs.json in the save folder, written on every change.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> _values = new Dictionary<string, string>();
        static string FilePath => Path.Combine(Host.SaveDir, "prefs.json");

        internal static void Load()
        {
            _values = File.Exists(FilePath)
                ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath))
                : new Dictionary<string, string>();
        }
        /// <summary>
        /// Each change is written to prefs.json at once; Unity keeps changes in memory until Save
        /// is called or the application quits normally.
        /// </summary>
        static void Set(string key, string value) { _values[key] = value; Save(); }
        static string Get(string key) => _values.TryGetValue(key, out string v) ? v : null;

        public static void Save() => File.WriteAllText(FilePath, JsonSerializer.Serialize(_values));
        public static bool HasKey(string key) => _values.ContainsKey(key);
        public static void DeleteKey(string key) { _values.Remove(key); Save(); }
        public static void DeleteAll() { _values.Clear(); Save(); }
        public static void SetInt(string key, int value) => Set(key, value.ToString());
        public static void SetFloat(string key, float value) => Set(key, value.ToString("R", System.Globalization.CultureInfo.InvariantCulture));
        public static void SetString(string key, string value) => Set(key, value);
        public static int GetInt(string key, int defaultValue = 0) => int.TryParse(Get(key), out int v) ? v : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0)
            => float.TryParse(Get(key), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out float v) ? v : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Get(key) ?? defaultValue;
    }

    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }

    public static class Application
    {
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        public static bool isEditor => false;
        public static bool isMobilePlatform => false;
        public static string streamingAssetsPath => Path.Combine(Host.DataRoot, "Assets", "StreamingAssets");
        public static string dataPath => Path.Combine(Host.DataRoot, "Assets");
        public static string persistentDataPath => Host.SaveDir;
        public static int targetFrameRate { get; set; }
        public static bool runInBackground { get; set; }
        /// <summary>
        /// This only logs and sets Host.QuitRequested, whereas in Unity a player build closes.
        /// </summary>
        public static void Quit() { Debug.Log("Application.Quit"); Host.QuitRequested = true; }
    }

    public class TextAsset : Object
    {
        public string text { get; private set; }
        /// <summary>
        /// The text is re-encoded as UTF-8, whereas Unity returns the asset's raw bytes.
        /// </summary>
        public byte[] bytes => System.Text.Encoding.UTF8.GetBytes(text);
        public TextAsset() : this("") { }
        public TextAsset(string text) { this.text = text; }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> _cache = new Dictionary<string, Object>();
        static readonly string[] TextExtensions = { ".txt", ".json", ".xml", ".bytes", ".csv" };

        internal static void Reset() => _cache.Clear();

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        public static Object Load(string path) => Load(path, null);
        public static Object Load(string path, Type type)
        {
            string key = path + "|" + type;
            if (_cache.TryGetValue(key, out Object hit) && hit != null) return hit;
            return _cache[key] = Find(path, type);
        }

        static Object Find(string path, Type type)
        {
            if (type == null || type == typeof(TextAsset) || type == typeof(Object))
                foreach (string ext in TextExtensions)
                {
                    string file = Path.Combine(Host.DataRoot, "Assets", "Resources", path + ext);
                    if (File.Exists(file)) return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileNameWithoutExtension(file) };
                }
            if (type == typeof(TextAsset)) return null;
            string name = path.Substring(path.LastIndexOf('/') + 1);
            if (Layout.HasPrefab(path) && (type == null || type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type)))
            {
                GameObject prefab = Layout.BuildPrefab(path);
                return typeof(Component).IsAssignableFrom(type) ? (Object)prefab.GetComponent(type) : prefab;
            }
            if (type == null || type == typeof(Object))
                type = path.StartsWith("Audio/") ? typeof(AudioClip) : path.StartsWith("Texture/") ? typeof(Sprite) : typeof(GameObject);
            Debug.Log("missing art, blank placeholder: " + path);
            if (type == typeof(GameObject)) return new GameObject(name, true);
            if (typeof(Component).IsAssignableFrom(type)) return new GameObject(name, true).AddComponent(type);
            Object o = (Object)Activator.CreateInstance(type, true);
            o.name = name;
            return o;
        }

        /// <summary>
        /// This does nothing here; in Unity it frees the asset's memory.
        /// </summary>
        public static void UnloadAsset(Object asset) { }
        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation { isDone = true };
    }

    namespace SceneManagement
    {
        public struct Scene
        {
            public string name { get; internal set; }
            public bool isLoaded => name != null;
        }

        public static class SceneManager
        {
            public static void LoadScene(string sceneName) => Host.RequestScene(sceneName);
            public static AsyncOperation LoadSceneAsync(string sceneName)
            {
                Host.RequestScene(sceneName);
                // The scene is only requested and the operation reports done at once; Unity's
                // async load finishes over later frames and reports progress.
                return new AsyncOperation { isDone = true };
            }
            public static Scene GetActiveScene() => new Scene { name = Host.SceneName };
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Host.Log(Convert.ToString(message));
        public static void LogWarning(object message) => Host.Log("warning: " + message);
        public static void LogError(object message) => Host.Log("error: " + message);
        public static void LogException(Exception e) => Host.ReportException(e);
        public static void LogFormat(string format, params object[] args) => Log(string.Format(format, args));
    }

    public class AssetBundle : Object
    {
        readonly List<TextAsset> _assets = new List<TextAsset>();

        /// <summary>A bundle folder: each .json file is a TextAsset named after the file.</summary>
        internal AssetBundle(string folder)
        {
            foreach (string file in Directory.GetFiles(folder).OrderBy(f => f, StringComparer.Ordinal))
                _assets.Add(new TextAsset(File.ReadAllText(file)) { name = Path.GetFileNameWithoutExtension(file) });
        }
        public Object[] LoadAllAssets() => _assets.ToArray<Object>();
        public Object[] LoadAllAssets(Type type) => _assets.Where(type.IsInstanceOfType).ToArray<Object>();
        public Object LoadAsset(string name) => _assets.FirstOrDefault(a => a.name == name);
        public T LoadAsset<T>(string name) where T : Object => LoadAsset(name) as T;
        /// <summary>
        /// This does nothing here; Unity unloads the bundle and, given true, the objects loaded
        /// from it.
        /// </summary>
        public void Unload(bool unloadAllLoadedObjects) { }
    }

    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public void AddField(string name, string value) => fields.Add(new KeyValuePair<string, string>(name, value));
        public void AddField(string name, int value) => AddField(name, value.ToString());
    }

    /// <summary>A local path (or file://) reads the file or the asset-bundle folder at once; an
    /// http address is fetched through Host.HostMap, and an unmapped host is an error.</summary>
    public class WWW : IDisposable
    {
        static readonly HttpClient _client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        readonly Task<HttpResponseMessage> _task;
        bool _done;
        string _text, _error;
        AssetBundle _bundle;

        public string url { get; }

        public WWW(string url) : this(url, (WWWForm)null) { }
        public WWW(string url, WWWForm form)
        {
            this.url = url;
            if (url.StartsWith("http://") || url.StartsWith("https://"))
            {
                Uri uri = new Uri(url);
                if (!Host.HostMap.TryGetValue(uri.Authority, out string to) && !Host.HostMap.TryGetValue(uri.Host, out to))
                {
                    Finish(null, "Cannot resolve destination host: " + uri.Host);
                    return;
                }
                Uri mapped = new Uri("http://" + to + uri.PathAndQuery);
                _task = form == null ? _client.GetAsync(mapped) : _client.PostAsync(mapped, new FormUrlEncodedContent(form.fields));
                return;
            }
            string path = url.StartsWith("file://") ? url.Substring(7) : url;
            if (Directory.Exists(path)) { _bundle = new AssetBundle(path); Finish("", null); }
            else if (File.Exists(path)) Finish(File.ReadAllText(path), null);
            else Finish(null, "Couldn't open file " + path);
        }

        void Finish(string text, string error) { _text = text; _error = error; _done = true; }

        public bool isDone
        {
            get
            {
                if (_done) return true;
                if (!_task.IsCompleted) return false;
                try
                {
                    HttpResponseMessage r = _task.Result;
                    string body = r.Content.ReadAsStringAsync().Result;
                    Finish(body, r.IsSuccessStatusCode ? null : ((int)r.StatusCode + " " + r.ReasonPhrase));
                }
                catch (Exception e) { Finish(null, e.GetBaseException().Message); }
                return true;
            }
        }
        /// <summary>
        /// Only 0 or 1 here; Unity reports fractions while downloading.
        /// </summary>
        public float progress => isDone ? 1 : 0;
        public string error => isDone ? _error : null;
        public string text => isDone ? _text ?? "" : "";
        public byte[] bytes => System.Text.Encoding.UTF8.GetBytes(text);
        public AssetBundle assetBundle => _bundle;
        public void Dispose() { }
    }

    public static class JsonUtility
    {
        /// <summary>
        /// System.Text.Json with IncludeFields handles public fields and public properties but not
        /// private fields; Unity's JsonUtility writes public and [SerializeField] fields and skips
        /// properties.
        /// </summary>
        static readonly JsonSerializerOptions Options = new JsonSerializerOptions { IncludeFields = true };
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, Options);
        public static string ToJson(object obj) => JsonSerializer.Serialize(obj, obj.GetType(), Options);
    }

    public static class LayerMask
    {
        /// <summary>
        /// Every name but Default and UI gives 8 here; Unity gives -1 for a layer name that is not
        /// defined.
        /// </summary>
        public static int NameToLayer(string layerName) => layerName == "Default" ? 0 : layerName == "UI" ? 5 : 8;
    }

    namespace Events
    {
        public delegate void UnityAction();
        public delegate void UnityAction<T0>(T0 arg0);

        public abstract class UnityEventBase { }

        public class UnityEvent : UnityEventBase
        {
            readonly List<UnityAction> _calls = new List<UnityAction>();
            public void AddListener(UnityAction call) => _calls.Add(call);
            public void RemoveListener(UnityAction call) => _calls.Remove(call);
            public void RemoveAllListeners() => _calls.Clear();
            public void Invoke() { foreach (UnityAction a in _calls.ToList()) a(); }
        }

        public class UnityEvent<T0> : UnityEventBase
        {
            readonly List<UnityAction<T0>> _calls = new List<UnityAction<T0>>();
            public void AddListener(UnityAction<T0> call) => _calls.Add(call);
            public void RemoveListener(UnityAction<T0> call) => _calls.Remove(call);
            public void RemoveAllListeners() => _calls.Clear();
            public void Invoke(T0 arg) { foreach (UnityAction<T0> a in _calls.ToList()) a(arg); }
        }
    }
}
