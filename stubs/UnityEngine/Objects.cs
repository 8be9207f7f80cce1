// Stand-in for the Unity engine's object model: Object, GameObject, Component, Behaviour and
// MonoBehaviour with its life (Awake/OnEnable/Start/Update/.../OnDestroy found by name, as the engine
// does), Invoke, coroutines and SendMessage. No rendering; the host (Host.cs) drives the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    [Flags] public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSave = 52, HideAndDontSave = 61 }
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public class Object
    {
        static int _nextId;
        readonly int _id = ++_nextId;
        string _name = "";
        internal bool _destroyed;
        public HideFlags hideFlags;

        public virtual string name { get { return _name; } set { _name = value ?? ""; } }
        public int GetInstanceID() => _id;
        public override string ToString() => name + " (" + GetType().Name + ")";
        internal Object Copy() => (Object)MemberwiseClone();
        public override bool Equals(object o) => ReferenceEquals(this, o) || (o == null && _destroyed);
        public override int GetHashCode() => _id;

        static bool IsNull(Object o) => ReferenceEquals(o, null) || o._destroyed;
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);

        public static void Destroy(Object obj) => Host.Destroy(obj, 0);
        public static void Destroy(Object obj, float t) => Host.Destroy(obj, t);
        public static void DestroyImmediate(Object obj) => Host.DestroyNow(obj);
        public static void DontDestroyOnLoad(Object obj)
        {
            // As in the engine, only a root object (with its children) is kept.
            GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
            if (go != null && go.transform.parent == null) go._dontDestroy = true;
            else Debug.LogWarning("DontDestroyOnLoad only works for root objects: " + obj.name);
        }

        public static Object Instantiate(Object original) => Cloner.Clone(original, null);
        public static Object Instantiate(Object original, Transform parent) => Cloner.Clone(original, parent);
        /// <summary>
        /// The third argument is ignored in this stub, while in Unity it chooses whether the copy
        /// keeps its world position under the new parent.
        /// </summary>
        public static Object Instantiate(Object original, Transform parent, bool worldStays) => Cloner.Clone(original, parent);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            Object o = Cloner.Clone(original, null);
            Transform t = (o as GameObject)?.transform ?? (o as Component)?.transform;
            if (t != null) { t.position = position; t.rotation = rotation; }
            return o;
        }
        public static T Instantiate<T>(T original) where T : Object => (T)Cloner.Clone(original, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Cloner.Clone(original, parent);

        /// <summary>
        /// This lookup applies no activeInHierarchy check, unlike FindObjectsOfType below and
        /// Unity's FindObjectOfType, which both skip inactive objects.
        /// </summary>
        public static T FindObjectOfType<T>() where T : Object
            => Host.AllObjects().SelectMany(g => g._components).OfType<T>().FirstOrDefault();
        /// <summary>The components of that type on active objects.</summary>
        public static T[] FindObjectsOfType<T>() where T : Object
            => Host.AllObjects().Where(g => g.activeInHierarchy).SelectMany(g => g._components).OfType<T>().ToArray();
    }

    public class Component : Object
    {
        internal GameObject _gameObject;
        public GameObject gameObject => _gameObject;
        public Transform transform => _gameObject?.transform;
        public override string name { get { return _gameObject?.name; } set { if (_gameObject != null) _gameObject.name = value; } }
        public string tag { get { return _gameObject.tag; } set { _gameObject.tag = value; } }
        public bool CompareTag(string t) => _gameObject.tag == t;
        public T GetComponent<T>() => _gameObject.GetComponent<T>();
        public Component GetComponent(Type t) => _gameObject.GetComponent(t);
        public Component GetComponent(string type) => _gameObject.GetComponent(type);
        public T[] GetComponents<T>() => _gameObject.GetComponents<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => _gameObject.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => _gameObject.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => _gameObject.GetComponentInParent<T>();
        public void SendMessage(string method, object value = null, SendMessageOptions o = SendMessageOptions.RequireReceiver) => _gameObject.SendMessage(method, value, o);
        public void SendMessage(string method, SendMessageOptions o) => _gameObject.SendMessage(method, null, o);
        public void BroadcastMessage(string method, object value = null) => _gameObject.BroadcastMessage(method, value);
    }

    public class Behaviour : Component
    {
        internal bool _enabled = true;
        public bool enabled
        {
            get { return _enabled; }
            set
            {
                if (_enabled == value) return;
                _enabled = value;
                if (_gameObject != null && _gameObject.activeInHierarchy && !_gameObject._isAsset)
                {
                    if (value) Life.Enable(this); else Life.Disable(this);
                }
            }
        }
        public bool isActiveAndEnabled => _enabled && _gameObject != null && _gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool _awoken, _started, _onEnabled;
        public bool useGUILayout;

        public static void print(object message) => Debug.Log(message);

        public Coroutine StartCoroutine(IEnumerator routine) => Host.StartCoroutine(this, routine);
        public Coroutine StartCoroutine(string methodName)
            => StartCoroutine((IEnumerator)Life.Find(GetType(), methodName, 0)?.Invoke(this, null));
        public void StopCoroutine(Coroutine c) => Host.StopCoroutine(c);
        public void StopCoroutine(IEnumerator routine) => Host.StopCoroutine(this, routine);
        public void StopAllCoroutines() => Host.StopCoroutines(this);

        public void Invoke(string methodName, float time) => Host.AddInvoke(this, methodName, time, -1);
        public void InvokeRepeating(string methodName, float time, float repeatRate) => Host.AddInvoke(this, methodName, time, repeatRate);
        public void CancelInvoke() => Host.CancelInvoke(this, null);
        public void CancelInvoke(string methodName) => Host.CancelInvoke(this, methodName);
        public bool IsInvoking(string methodName) => Host.IsInvoking(this, methodName);
        public bool IsInvoking() => Host.IsInvoking(this, null);
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> _components = new List<Component>();
        internal bool _activeSelf = true;
        internal bool _dontDestroy;
        internal bool _isAsset;
        public int layer;
        public string tag = "Untagged";
        public Transform transform { get; private set; }

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, false) { }
        public GameObject(string name, params Type[] components) : this(name, false)
        {
            foreach (Type t in components) AddComponent(t);
        }
        internal GameObject(string name, bool asset)
        {
            this.name = name;
            _isAsset = asset || Host.BuildingAsset;
            // Every object gets a RectTransform in this stub, whereas a new GameObject in Unity
            // gets a plain Transform.
            transform = new RectTransform();
            transform._gameObject = this;
            _components.Add(transform);
            if (!_isAsset) Host.AddRoot(this);
        }

        public GameObject gameObject => this;
        public bool activeSelf => _activeSelf;
        public bool activeInHierarchy => !_destroyed && _activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public bool CompareTag(string t) => tag == t;

        public void SetActive(bool value)
        {
            if (_activeSelf == value) return;
            bool was = activeInHierarchy;
            _activeSelf = value;
            Life.HierarchyChanged(this, was);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (Type req in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
                    if (req != null && GetComponent(req) == null) AddComponent(req);
            if (typeof(Transform).IsAssignableFrom(type)) return transform;
            Component c = (Component)Activator.CreateInstance(type, true);
            c._gameObject = this;
            _components.Add(c);
            if (!_isAsset && activeInHierarchy && !Host.Building) Life.Added(c);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in _components) if (c is T t && !c._destroyed) return t;
            return default(T);
        }
        public Component GetComponent(Type type) => _components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c._destroyed);
        public Component GetComponent(string type) => _components.FirstOrDefault(c => c.GetType().Name == type && !c._destroyed);
        public T[] GetComponents<T>() => _components.Where(c => !c._destroyed).OfType<T>().ToArray();
        public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            Collect(this, includeInactive, list);
            return list.ToArray();
        }
        static void Collect<T>(GameObject go, bool inactive, List<T> list)
        {
            if (!inactive && !go.activeInHierarchy) return;
            list.AddRange(go.GetComponents<T>());
            foreach (Transform child in go.transform._children.ToList()) Collect(child.gameObject, inactive, list);
        }
        public Component GetComponentInParent(Type type)
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                Component c = t.gameObject.GetComponent(type);
                if (c != null) return c;
            }
            return null;
        }
        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default(T);
        }

        /// <summary>Finds an active object by name, or by a path such as "Canvas/Main".</summary>
        public static GameObject Find(string name)
        {
            foreach (GameObject root in Host.Roots().ToList())
            {
                if (!root.activeInHierarchy) continue;
                if (name.Contains("/"))
                {
                    string[] parts = name.TrimStart('/').Split(new[] { '/' }, 2);
                    if (root.name == parts[0])
                    {
                        Transform t = root.transform.Find(parts[1]);
                        if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                    }
                    continue;
                }
                GameObject found = FindDeep(root, name);
                if (found != null) return found;
            }
            return null;
        }
        static GameObject FindDeep(GameObject go, string name)
        {
            if (!go.activeInHierarchy) return null;
            if (go.name == name) return go;
            foreach (Transform child in go.transform._children.ToList())
            {
                GameObject f = FindDeep(child.gameObject, name);
                if (f != null) return f;
            }
            return null;
        }

        public void SendMessage(string method, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool found = false;
            foreach (Component c in _components.ToList())
            {
                if (!(c is MonoBehaviour mb) || c._destroyed) continue;
                // When a value is passed, only methods with exactly one parameter match here, so a
                // parameterless receiver is skipped, whereas Unity still calls such a method and
                // drops the value.
                MethodInfo m = Life.Find(c.GetType(), method, value == null ? -1 : 1);
                if (m == null) continue;
                found = true;
                Life.Call(mb, m, m.GetParameters().Length == 0 ? null : new[] { value });
            }
            if (!found && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + method + " has no receiver on " + name);
        }
        public void SendMessage(string method, SendMessageOptions options) => SendMessage(method, null, options);
        public void BroadcastMessage(string method, object value = null)
        {
            SendMessage(method, value, SendMessageOptions.DontRequireReceiver);
            foreach (Transform child in transform._children.ToList()) child.gameObject.BroadcastMessage(method, value);
        }
    }

    /// <summary>Calls the life methods found by name, as the engine does.</summary>
    internal static class Life
    {
        static readonly Dictionary<(Type, string, int), MethodInfo> _cache = new Dictionary<(Type, string, int), MethodInfo>();

        /// <summary>The most derived instance method of that name; args: -1 any count up to 1, else the exact count.</summary>
        internal static MethodInfo Find(Type type, string name, int args)
        {
            var key = (type, name, args);
            if (_cache.TryGetValue(key, out MethodInfo found)) return found;
            for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(m => m.Name == name && (args < 0 ? m.GetParameters().Length <= 1 : m.GetParameters().Length == args))
                    .OrderBy(m => m.GetParameters().Length).FirstOrDefault();
                if (found != null) break;
            }
            _cache[key] = found;
            return found;
        }

        internal static object Call(Object target, MethodInfo m, object[] args = null)
        {
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { Host.ReportException(e.InnerException ?? e); }
            catch (ArgumentException e) { Host.ReportException(e); }
            return null;
        }

        internal static void Message(MonoBehaviour mb, string name)
        {
            MethodInfo m = Find(mb.GetType(), name, 0);
            if (m != null) Call(mb, m);
        }

        /// <summary>A component added to an active object wakes at once.</summary>
        internal static void Added(Component c)
        {
            if (c is MonoBehaviour mb && !mb._awoken)
            {
                mb._awoken = true;
                Message(mb, "Awake");
                if (!mb._destroyed && mb.enabled && mb.gameObject.activeInHierarchy) Enable(mb);
            }
        }

        internal static void Enable(Behaviour b)
        {
            if (b is MonoBehaviour mb)
            {
                if (!mb._awoken) { Added(mb); return; }
                if (mb._onEnabled) return;
                mb._onEnabled = true;
                Message(mb, "OnEnable");
            }
        }

        internal static void Disable(Behaviour b)
        {
            if (b is MonoBehaviour mb && mb._onEnabled)
            {
                mb._onEnabled = false;
                Message(mb, "OnDisable");
            }
        }

        /// <summary>Runs Awake/OnEnable or OnDisable on the objects whose activeInHierarchy changed.</summary>
        internal static void HierarchyChanged(GameObject go, bool wasActive)
        {
            if (go._isAsset || Host.Building) return;
            bool now = go.activeInHierarchy;
            if (now == wasActive) return;
            Walk(go, now, true);
        }

        /// <summary>The object whose flag changed is walked whatever its own flag; below it, inactive objects are skipped.</summary>
        static void Walk(GameObject go, bool activate, bool isRoot = false)
        {
            if (!isRoot && !go._activeSelf) return;
            foreach (Component c in go._components.ToList())
            {
                if (c._destroyed || !(c is MonoBehaviour mb)) continue;
                if (activate)
                {
                    if (!mb._awoken) Added(mb);
                    else if (mb.enabled) Enable(mb);
                }
                else
                {
                    Disable(mb);
                    Host.StopCoroutines(mb);
                }
            }
            foreach (Transform child in go.transform._children.ToList()) Walk(child.gameObject, activate);
        }

        /// <summary>Wakes a freshly built hierarchy (scene or instantiated copy).</summary>
        internal static void WakeTree(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            foreach (Component c in go._components.ToList())
                if (!c._destroyed && c is MonoBehaviour mb && !mb._awoken) Added(mb);
            foreach (Transform child in go.transform._children.ToList()) WakeTree(child.gameObject);
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public Type m_Type0, m_Type1, m_Type2;
        public RequireComponent(Type t) { m_Type0 = t; }
        public RequireComponent(Type t, Type t1) { m_Type0 = t; m_Type1 = t1; }
        public RequireComponent(Type t, Type t1, Type t2) { m_Type0 = t; m_Type1 = t1; m_Type2 = t2; }
    }
    [AttributeUsage(AttributeTargets.Class)] public class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menu) { }
        public AddComponentMenu(string menu, int order) { }
    }
    [AttributeUsage(AttributeTargets.Class)] public class DisallowMultipleComponent : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public class ExecuteInEditMode : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HeaderAttribute : Attribute { public HeaderAttribute(string h) { } }
    [AttributeUsage(AttributeTargets.Field)] public class TooltipAttribute : Attribute { public TooltipAttribute(string h) { } }
    [AttributeUsage(AttributeTargets.Field)] public class RangeAttribute : Attribute { public RangeAttribute(float a, float b) { } }
}
