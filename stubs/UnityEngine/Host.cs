// Stand-in for the Unity engine's player loop: the host that the start (player/) and the tests
// drive. One Frame() call advances one frame of 1/30 s: Start, FixedUpdate, Update, Invoke and
// coroutines, the Ticked event (DOTween, Spine), LateUpdate, end-of-frame coroutines, then the
// destroys and the scene load asked for during the frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        /// <summary>
        /// Run turns seconds into a count of frames of this fixed length, where Unity's frame time
        /// follows the real frame rate.
        /// </summary>
        public const float FrameTime = 1f / 30f;

        /// <summary>Raised once a frame after every Update and before LateUpdate.</summary>
        public static event Action Ticked;

        internal static bool Building;
        internal static bool BuildingAsset;
        static readonly List<GameObject> _roots = new List<GameObject>();
        static readonly List<KeyValuePair<Object, float>> _destroys = new List<KeyValuePair<Object, float>>();
        static readonly List<Coroutine> _coroutines = new List<Coroutine>();
        static readonly List<Inv> _invokes = new List<Inv>();
        static string _pendingScene;
        static Dictionary<FieldInfo, object> _statics;

        public static string SceneName { get; private set; }
        public static string DataRoot { get; private set; }
        public static string SaveDir { get; private set; }
        public static bool QuitRequested { get; internal set; }
        /// <summary>Exceptions thrown by scripts: logged and passed over, as the engine does.</summary>
        public static readonly List<Exception> Errors = new List<Exception>();
        /// <summary>Where the log goes besides log.txt in the save folder (the start may print it).</summary>
        public static Action<string> LogSink;
        /// <summary>The hosts the scripts name, pointed at stand-ins on this machine (a setting).</summary>
        public static readonly Dictionary<string, string> HostMap = new Dictionary<string, string>();

        /// <summary>
        /// Starts a fresh world: the statics of the game's assembly as at the first start, empty
        /// scene, time at zero, the save folder for PlayerPrefs and persistentDataPath, the seed.
        /// </summary>
        public static void Boot(string saveDir, Assembly game, int seed = 1)
        {
            // An OnDestroy may make a kept object anew (a singleton's GetInstance): those go too.
            for (int pass = 0; pass < 5 && _roots.Count > 0; pass++)
                foreach (GameObject go in _roots.ToList()) DestroyNow(go);
            _roots.Clear(); _destroys.Clear(); _coroutines.Clear(); _invokes.Clear();
            Errors.Clear();
            _pendingScene = null;
            SceneName = null;
            QuitRequested = false;
            DataRoot = FindDataRoot();
            SaveDir = Path.GetFullPath(saveDir);
            Directory.CreateDirectory(SaveDir);
            RestoreStatics(game);
            Time.Reset();
            Input.Reset();
            Random.InitState(seed);
            PlayerPrefs.Load();
            Resources.Reset();
        }

        static void RestoreStatics(Assembly game)
        {
            if (game == null) return;
            if (_statics == null)
            {
                _statics = new Dictionary<FieldInfo, object>();
                foreach (Type t in game.GetTypes().Where(t => !t.ContainsGenericParameters))
                {
                    System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(t.TypeHandle);
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (!f.IsLiteral && !f.IsInitOnly) _statics[f] = f.GetValue(null);
                }
                return;
            }
            foreach (var kv in _statics) kv.Key.SetValue(null, kv.Value);
        }

        static string FindDataRoot()
        {
            foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
                for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
                    if (File.Exists(Path.Combine(d.FullName, "Assets", "Resources", "layout.txt"))) return d.FullName;
            throw new FileNotFoundException("Assets/Resources/layout.txt not found above " + Directory.GetCurrentDirectory());
        }

        /// <summary>Builds the named scene now (the first scene of a run).</summary>
        public static void LoadFirstScene(string name)
        {
            _pendingScene = name;
            SwitchScene();
        }

        internal static void RequestScene(string name) { _pendingScene = name; }

        /// <summary>Runs frames for the given seconds of unscaled time.</summary>
        public static void Run(float seconds)
        {
            int n = Math.Max(1, (int)Math.Round(seconds / FrameTime));
            for (int i = 0; i < n && !QuitRequested; i++) Frame();
        }

        public static void Frame()
        {
            Time.Advance();
            Input.BeginFrame();
            List<MonoBehaviour> live = Behaviours().ToList();
            foreach (MonoBehaviour mb in live)
                if (!mb._started && Alive(mb)) { mb._started = true; Life.Message(mb, "Start"); }
            // FixedUpdate is sent exactly once per frame here, right before Update; Unity sends it
            // zero or more times per frame on its own fixed timestep, which is 0.02 s by default.
            foreach (MonoBehaviour mb in live) if (mb._started && Alive(mb)) Life.Message(mb, "FixedUpdate");
            foreach (MonoBehaviour mb in live) if (mb._started && Alive(mb)) Life.Message(mb, "Update");
            RunInvokes();
            ResumeCoroutines(false);
            try { Ticked?.Invoke(); } catch (Exception e) { ReportException(e); }
            foreach (MonoBehaviour mb in live) if (mb._started && Alive(mb)) Life.Message(mb, "LateUpdate");
            ResumeCoroutines(true);
            RunDestroys();
            if (_pendingScene != null) SwitchScene();
            Input.EndFrame();
        }

        static bool Alive(MonoBehaviour mb) => !mb._destroyed && mb.enabled && mb.gameObject.activeInHierarchy;

        /// <summary>Every enabled script on an active object, parents before children.</summary>
        public static IEnumerable<MonoBehaviour> Behaviours()
        {
            foreach (GameObject go in AllObjects())
                if (go.activeInHierarchy)
                    foreach (Component c in go._components.ToList())
                        if (c is MonoBehaviour mb && !mb._destroyed && mb.enabled) yield return mb;
        }

        /// <summary>Every object of the scene and the kept ones, parents before children.</summary>
        public static IEnumerable<GameObject> AllObjects()
        {
            foreach (GameObject root in _roots.ToList())
                foreach (GameObject go in Tree(root)) yield return go;
        }

        static IEnumerable<GameObject> Tree(GameObject go)
        {
            yield return go;
            foreach (Transform child in go.transform._children.ToList())
                foreach (GameObject g in Tree(child.gameObject)) yield return g;
        }

        public static IEnumerable<GameObject> Roots() => _roots.ToList();
        internal static void AddRoot(GameObject go) { if (!_roots.Contains(go)) _roots.Add(go); }
        internal static void RemoveRoot(GameObject go) { _roots.Remove(go); }

        static void SwitchScene()
        {
            string name = _pendingScene;
            _pendingScene = null;
            RunDestroys(true);
            foreach (GameObject go in _roots.ToList())
                if (!go._dontDestroy) DestroyNow(go);
            SceneName = name;
            GameObject root = Layout.BuildScene(name);
            Life.WakeTree(root);
            Debug.Log("scene loaded: " + name);
        }

        // ---- destroy ----
        internal static void Destroy(Object obj, float t)
        {
            if (obj == null) return;
            _destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
        }

        static void RunDestroys(bool all = false)
        {
            foreach (var kv in _destroys.ToList())
                if (all || kv.Value <= Time.time + 1e-4f)
                {
                    _destroys.Remove(kv);
                    DestroyNow(kv.Key);
                }
        }

        /// <summary>
        /// A Transform falls to the last branch and is only marked destroyed, staying on its
        /// object; Unity refuses to destroy a Transform component and logs an error instead.
        /// </summary>
        internal static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj._destroyed) return;
            if (obj is GameObject go)
            {
                Transform t = go.transform;
                if (t.parent != null) t.parent._children.Remove(t);
                _roots.Remove(go);
                Kill(go, go.activeInHierarchy);
            }
            else if (obj is Component c && !(c is Transform))
            {
                KillComponent(c, c.gameObject.activeInHierarchy);
                c.gameObject._components.Remove(c);
            }
            else obj._destroyed = true;
        }

        static void Kill(GameObject go, bool active)
        {
            foreach (Transform child in go.transform._children.ToList()) Kill(child.gameObject, active && child.gameObject._activeSelf);
            foreach (Component c in go._components.ToList()) KillComponent(c, active);
            go._destroyed = true;
        }

        static void KillComponent(Component c, bool active)
        {
            if (c is MonoBehaviour mb)
            {
                if (active) Life.Disable(mb);
                if (mb._awoken) Life.Message(mb, "OnDestroy");
                StopCoroutines(mb);
                CancelInvoke(mb, null);
            }
            c._destroyed = true;
        }

        // ---- coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return null;
            var co = new Coroutine { owner = owner };
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because " + owner.name + " is inactive");
                co.done = true;
                return co;
            }
            co.stack.Push(routine);
            _coroutines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopCoroutine(Coroutine c) { if (c != null) { c.done = true; _coroutines.Remove(c); } }
        internal static void StopCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (Coroutine c in _coroutines.Where(c => c.owner == owner && c.stack.Contains(routine)).ToList()) StopCoroutine(c);
        }
        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine c in _coroutines.Where(c => ReferenceEquals(c.owner, owner)).ToList()) StopCoroutine(c);
        }

        static void Step(Coroutine co)
        {
            while (co.stack.Count > 0)
            {
                IEnumerator top = co.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { ReportException(e); moved = false; co.stack.Clear(); break; }
                if (!moved) { co.stack.Pop(); continue; }
                object y = top.Current;
                if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
                co.wait = y;
                co.resumeAt = y is WaitForSeconds w ? Time.time + w.seconds
                    : y is WaitForSecondsRealtime r ? Time.unscaledTime + r.seconds : 0;
                return;
            }
            co.done = true;
            _coroutines.Remove(co);
        }

        static void ResumeCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in _coroutines.ToList())
            {
                if (co.done) continue;
                if (co.owner._destroyed || !co.owner.gameObject.activeInHierarchy) { StopCoroutine(co); continue; }
                object y = co.wait;
                bool ready;
                if (y is WaitForEndOfFrame) ready = endOfFrame;
                else if (endOfFrame) ready = false;
                else if (y is WaitForSeconds) ready = Time.time >= co.resumeAt - 1e-4f;
                else if (y is WaitForSecondsRealtime) ready = Time.unscaledTime >= co.resumeAt - 1e-4f;
                else if (y is Coroutine other) ready = other.done;
                else if (y is WWW www) ready = www.isDone;
                else if (y is AsyncOperation op) ready = op.isDone;
                else ready = true;
                if (ready) Step(co);
            }
        }

        // ---- Invoke ----
        class Inv { public MonoBehaviour mb; public string name; public float at, rate; }

        internal static void AddInvoke(MonoBehaviour mb, string name, float time, float rate)
            => _invokes.Add(new Inv { mb = mb, name = name, at = Time.time + time, rate = rate });

        internal static void CancelInvoke(MonoBehaviour mb, string name)
            => _invokes.RemoveAll(i => ReferenceEquals(i.mb, mb) && (name == null || i.name == name));

        internal static bool IsInvoking(MonoBehaviour mb, string name)
            => _invokes.Any(i => ReferenceEquals(i.mb, mb) && (name == null || i.name == name));

        static void RunInvokes()
        {
            foreach (Inv inv in _invokes.OrderBy(i => i.at).ToList())
            {
                if (!_invokes.Contains(inv) || inv.at > Time.time + 1e-4f) continue;
                if (inv.mb._destroyed) { _invokes.Remove(inv); continue; }
                if (inv.rate >= 0) inv.at += Math.Max(inv.rate, FrameTime); else _invokes.Remove(inv);
                MethodInfo m = Life.Find(inv.mb.GetType(), inv.name, 0);
                if (m != null) Life.Call(inv.mb, m);
                else Debug.LogError("Invoke: no method " + inv.name + " on " + inv.mb.GetType().Name);
            }
        }

        internal static void ReportException(Exception e)
        {
            Errors.Add(e);
            Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
        }

        internal static void Log(string line)
        {
            if (SaveDir != null)
                try { File.AppendAllText(Path.Combine(SaveDir, "log.txt"), line + "\n"); } catch (IOException) { }
            LogSink?.Invoke(line);
        }
    }

    public class YieldInstruction { }
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal float resumeAt;
        internal bool done;
    }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public sealed class WaitForSecondsRealtime : YieldInstruction
    {
        internal float seconds;
        public WaitForSecondsRealtime(float time) { seconds = time; }
    }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    /// <summary>
    /// No case in ResumeCoroutines handles this type, so a coroutine that yields it resumes with
    /// the other plain yields after Update; Unity resumes it after FixedUpdate.
    /// </summary>
    public sealed class WaitForFixedUpdate : YieldInstruction { }
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public void Reset() { }
    }
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        /// <summary>
        /// Progress here jumps from 0 to 1 when isDone is set, and allowSceneActivation and
        /// priority are stored but never read by this stub; Unity reports fractional progress and
        /// holds a scene load at 0.9 while allowSceneActivation is false.
        /// </summary>
        public float progress => isDone ? 1 : 0;
        public bool allowSceneActivation = true;
        public int priority;
    }
}
