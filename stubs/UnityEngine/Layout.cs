// Stand-in for the engine's scene and prefab files: the layout manifest
// (Assets/Resources/layout.txt) names, for each scene and prefab path, the root scripts, the scripts
// on named child fields, list lengths and plain values. Building fills every empty public or
// [SerializeField] field of a component type, GameObject or Transform with a child named after the
// field. Also the copier behind Instantiate.
//
// Manifest lines:  scene NAME | prefab PATH      starts a block
//                  + Script Script               scripts on the root object
//                  field.path : Script Script    scripts on the child made for that field
//                  field.path * N                length of a list field ("a[].b" is every element)
//                  field.path = VALUE            a plain value set on a field or property
//                  field.path.parent = A/B       moves that child under B, a child of the object
//                                                named A (both made when missing)
//                  new A/B : Script Script       makes B under A (as above) with those scripts
// The "new" and "parent" lines apply in their order, after the fields are filled.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;

namespace UnityEngine
{
    internal class LayoutBlock
    {
        public readonly List<string> RootScripts = new List<string>();
        public readonly List<KeyValuePair<Regex, string[]>> Scripts = new List<KeyValuePair<Regex, string[]>>();
        public readonly List<KeyValuePair<Regex, int>> Lengths = new List<KeyValuePair<Regex, int>>();
        /// <summary>(path of the owning field, member, value); "active" sets the object's active flag.</summary>
        public readonly List<Tuple<Regex, string, string>> Values = new List<Tuple<Regex, string, string>>();
        /// <summary>("new", null, "A/B : Scripts") or ("parent", path of the moved field, "A/B"), in order.</summary>
        public readonly List<Tuple<string, Regex, string>> Ops = new List<Tuple<string, Regex, string>>();
    }

    internal static class Layout
    {
        const int MaxDepth = 6;
        static Dictionary<string, LayoutBlock> _blocks;
        static readonly Dictionary<string, Type> _types = new Dictionary<string, Type>();

        static Dictionary<string, LayoutBlock> Blocks
        {
            get
            {
                if (_blocks == null) _blocks = Parse(File.ReadAllLines(Path.Combine(Host.DataRoot, "Assets", "Resources", "layout.txt")));
                return _blocks;
            }
        }

        static Dictionary<string, LayoutBlock> Parse(string[] lines)
        {
            var blocks = new Dictionary<string, LayoutBlock>();
            LayoutBlock cur = null;
            foreach (string raw in lines)
            {
                string line = raw.Split('#')[0].Trim();
                if (line.Length == 0) continue;
                if (line.StartsWith("scene ") || line.StartsWith("prefab "))
                {
                    cur = new LayoutBlock();
                    blocks[line.Substring(0, 1) + ":" + line.Substring(line.IndexOf(' ') + 1).Trim()] = cur;
                }
                else if (line.StartsWith("+")) cur.RootScripts.AddRange(Words(line.Substring(1)));
                else if (line.StartsWith("new ")) cur.Ops.Add(Tuple.Create("new", (Regex)null, line.Substring(4).Trim()));
                else if (line.Contains(".parent = ")) cur.Ops.Add(Tuple.Create("parent", Key(Before(line, ".parent = ")), After(line, ".parent = ")));
                else if (line.Contains(" : ")) cur.Scripts.Add(new KeyValuePair<Regex, string[]>(Key(Before(line, " : ")), Words(After(line, " : "))));
                else if (line.Contains(" * ")) cur.Lengths.Add(new KeyValuePair<Regex, int>(Key(Before(line, " * ")), int.Parse(After(line, " * "))));
                else if (line.Contains(" = "))
                {
                    string path = Before(line, " = ");
                    int dot = path.LastIndexOf('.');
                    cur.Values.Add(Tuple.Create(Key(dot < 0 ? "" : path.Substring(0, dot)), path.Substring(dot + 1), After(line, " = ")));
                }
                else throw new FormatException("layout.txt: " + raw);
            }
            return blocks;
        }

        static string Before(string s, string sep) => s.Substring(0, s.IndexOf(sep)).Trim();
        static string After(string s, string sep) => s.Substring(s.IndexOf(sep) + sep.Length).Trim();
        static string[] Words(string s) => s.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
        static Regex Key(string path) => new Regex("^" + Regex.Escape(path).Replace(@"\[]", @"\[\d+]") + "$");

        internal static bool HasPrefab(string path) => Blocks.ContainsKey("p:" + path);

        internal static Type FindType(string name)
        {
            if (_types.TryGetValue(name, out Type t)) return t;
            t = AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic)
                .SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(x => x != null).ToArray(); } })
                .FirstOrDefault(x => typeof(Component).IsAssignableFrom(x) && (x.Name == name || x.FullName == name));
            if (t == null) throw new TypeLoadException("layout.txt names an unknown script: " + name);
            return _types[name] = t;
        }

        /// <summary>A scene: a "Canvas" root holding an object named after the scene with its scripts.</summary>
        internal static GameObject BuildScene(string name)
        {
            Blocks.TryGetValue("s:" + name, out LayoutBlock block);
            if (block == null) Debug.LogError("layout.txt has no scene " + name);
            bool was = Host.Building;
            Host.Building = true;
            try
            {
                GameObject canvas = new GameObject("Canvas");
                GameObject root = new GameObject(name);
                root.transform.SetParent(canvas.transform, false);
                if (block != null) Populate(root, block);
                return canvas;
            }
            finally { Host.Building = was; }
        }

        /// <summary>A prefab asset: built once, never awake; Instantiate copies it into the scene.</summary>
        internal static GameObject BuildPrefab(string path)
        {
            LayoutBlock block = Blocks["p:" + path];
            bool was = Host.BuildingAsset;
            Host.BuildingAsset = true;
            try
            {
                GameObject root = new GameObject(path.Substring(path.LastIndexOf('/') + 1), true);
                Populate(root, block);
                return root;
            }
            finally { Host.BuildingAsset = was; }
        }

        /// <summary>The objects made for fields while a block is built, by field path.</summary>
        static readonly List<KeyValuePair<string, GameObject>> _made = new List<KeyValuePair<string, GameObject>>();

        static void Populate(GameObject root, LayoutBlock block)
        {
            _made.Clear();
            foreach (string s in block.RootScripts) root.AddComponent(FindType(s));
            foreach (Component c in root._components.ToList()) Fill(root, c, "", block, 0);
            foreach (var op in block.Ops)
            {
                if (op.Item1 == "new")
                {
                    string[] parts = op.Item3.Split(new[] { " : " }, StringSplitOptions.None);
                    GameObject go = Resolve(root.transform, parts[0].Trim()).gameObject;
                    if (parts.Length > 1) foreach (string s in Words(parts[1])) go.AddComponent(FindType(s));
                    foreach (Component c in go._components.ToList()) Fill(go, c, go.name + ".", block, 1);
                }
                else
                    foreach (var kv in _made.Where(kv => op.Item2.IsMatch(kv.Key)).ToList())
                        kv.Value.transform.SetParent(Resolve(root.transform, op.Item3), false);
            }
        }

        /// <summary>"A/B/C": A is found anywhere under root, then each next one among the children; any missing is made.</summary>
        static Transform Resolve(Transform root, string path)
        {
            string[] names = path.Split('/');
            Transform t = FindDeep(root, names[0]) ?? MakeChild(root, names[0]);
            for (int i = 1; i < names.Length; i++)
                t = t._children.FirstOrDefault(c => c.gameObject.name == names[i]) ?? MakeChild(t, names[i]);
            return t;
        }

        static Transform MakeChild(Transform parent, string name)
        {
            GameObject go = new GameObject(name, parent.gameObject._isAsset);
            go.transform.SetParent(parent, false);
            return go.transform;
        }

        static Transform FindDeep(Transform t, string name)
        {
            if (t.gameObject.name == name) return t;
            foreach (Transform c in t._children)
            {
                Transform found = FindDeep(c, name);
                if (found != null) return found;
            }
            return null;
        }

        static bool IsScript(Type t) => typeof(MonoBehaviour).IsAssignableFrom(t) && t.Assembly != typeof(Object).Assembly;
        static bool IsObjectType(Type t)
            => t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && !t.IsGenericTypeDefinition;

        /// <summary>
        /// Readonly fields are not excluded here, so a public or [SerializeField] readonly field is
        /// filled and given values; Unity's serializer skips readonly fields.
        /// </summary>
        internal static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsDefined(typeof(NonSerializedAttribute), false))
                        yield return f;
        }

        static Type ElementType(Type t)
        {
            if (t.IsArray) return t.GetElementType();
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return t.GetGenericArguments()[0];
            return null;
        }

        /// <summary>Fills the empty object fields of a script on go; prefix is the field path to it.</summary>
        static void Fill(GameObject go, Component comp, string prefix, LayoutBlock block, int depth)
        {
            if (IsScript(comp.GetType()))
                foreach (FieldInfo f in SerializedFields(comp.GetType()))
                {
                    string path = prefix + f.Name;
                    Type ft = f.FieldType, et = ElementType(ft);
                    if (IsObjectType(ft))
                    {
                        // Every empty object field, public or [SerializeField], gets a made child
                        // here; in a Unity scene a field stays null unless it was assigned in the
                        // editor.
                        if ((Object)f.GetValue(comp) == null && depth < MaxDepth) f.SetValue(comp, Child(go, f.Name, ft, path, block, depth));
                    }
                    else if (et != null && IsObjectType(et))
                    {
                        IList old = (IList)f.GetValue(comp);
                        int n = block.Lengths.Where(kv => kv.Key.IsMatch(path)).Select(kv => kv.Value).DefaultIfEmpty(ft.IsArray && old != null ? old.Count : 0).Last();
                        IList list = ft.IsArray ? Array.CreateInstance(et, n) : (IList)Activator.CreateInstance(ft);
                        for (int i = 0; i < n && depth < MaxDepth; i++)
                        {
                            object item = Child(go, f.Name + i, et, path + "[" + i + "]", block, depth);
                            if (ft.IsArray) list[i] = item; else list.Add(item);
                        }
                        if (n > 0 || f.GetValue(comp) == null) f.SetValue(comp, list);
                    }
                }
            foreach (var v in block.Values)
                if (v.Item1.IsMatch(prefix.TrimEnd('.')))
                {
                    if (v.Item2 == "active") go._activeSelf = bool.Parse(v.Item3);
                    else SetValue(comp, v.Item2, v.Item3);
                }
        }

        static object Child(GameObject parent, string name, Type type, string path, LayoutBlock block, int depth)
        {
            if (IsScript(type))
            {
                Component existing = parent.GetComponentInParent(type);
                if (existing != null) return existing;
            }
            GameObject go = new GameObject(name, parent._isAsset);
            go.transform.SetParent(parent.transform, false);
            _made.Add(new KeyValuePair<string, GameObject>(path, go));
            foreach (var kv in block.Scripts.Where(kv => kv.Key.IsMatch(path)))
                foreach (string s in kv.Value) go.AddComponent(FindType(s));
            if (type != typeof(GameObject) && !typeof(Transform).IsAssignableFrom(type) && go.GetComponent(type) == null) go.AddComponent(type);
            foreach (Component c in go._components.ToList()) Fill(go, c, path + ".", block, depth + 1);
            if (type == typeof(GameObject)) return go;
            if (typeof(Transform).IsAssignableFrom(type)) return go.transform;
            return go.GetComponent(type);
        }

        static void SetValue(Component comp, string member, string text)
        {
            Type t = comp.GetType();
            FieldInfo f = t.GetField(member, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            PropertyInfo p = f == null ? t.GetProperty(member) : null;
            Type vt = f?.FieldType ?? p?.PropertyType;
            if (vt == null) return;
            object v = vt.IsEnum ? Enum.Parse(vt, text) : Convert.ChangeType(text, vt, System.Globalization.CultureInfo.InvariantCulture);
            if (f != null) f.SetValue(comp, v); else p.SetValue(comp, v);
        }
    }

    /// <summary>Instantiate: copies a hierarchy and its components' serialized fields; references
    /// inside the copy point at the copy.</summary>
    internal static class Cloner
    {
        internal static Object Clone(Object original, Transform parent)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            if (src == null) return original.Copy();
            var map = new Dictionary<Object, Object>();
            bool was = Host.Building;
            Host.Building = true;
            GameObject dst;
            try
            {
                dst = Copy(src, parent, map);
                dst.name = src.name + "(Clone)";
                foreach (var kv in map.ToList())
                    if (kv.Key is Component sc && !(sc is Transform)) CopyFields(sc, (Component)kv.Value, map);
            }
            finally { Host.Building = was; }
            if (!Host.Building) Life.WakeTree(dst);
            return original is GameObject ? dst : map[original];
        }

        static GameObject Copy(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject dst = new GameObject(src.name, false);
            dst._activeSelf = src._activeSelf;
            dst.layer = src.layer;
            dst.tag = src.tag;
            if (parent != null) dst.transform.SetParent(parent, false);
            Transform st = src.transform, dt = dst.transform;
            // Only local position, scale, rotation and sizeDelta pass to the copy's RectTransform,
            // because Transforms are left out of CopyFields; Unity's Instantiate copies the whole
            // RectTransform, anchors and pivot included.
            dt.localPosition = st.localPosition; dt.localScale = st.localScale; dt.localEulerAngles = st.localEulerAngles;
            ((RectTransform)dt).sizeDelta = ((RectTransform)st).sizeDelta;
            map[src] = dst; map[st] = dt;
            foreach (Component c in src._components)
            {
                if (c is Transform || c._destroyed) continue;
                Component d = (Component)Activator.CreateInstance(c.GetType(), true);
                d._gameObject = dst;
                dst._components.Add(d);
                map[c] = d;
            }
            foreach (Transform child in st._children) Copy(child.gameObject, dt, map);
            return dst;
        }

        static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
        {
            if (src is Behaviour sb) ((Behaviour)dst)._enabled = sb._enabled;
            for (Type t = src.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                bool engine = t.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!engine && !f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) continue;
                    if (f.IsDefined(typeof(NonSerializedAttribute), false) || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    if (f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() != typeof(List<>)) continue;
                    // UnityEvent fields keep what the new component's constructor made, so
                    // listeners set on the original do not reach the clone; Unity's Instantiate
                    // copies the persistent listeners of serialized UnityEvents.
                    if (typeof(Events.UnityEventBase).IsAssignableFrom(f.FieldType)) continue;
                    f.SetValue(dst, Map(f.GetValue(src), map));
                }
            }
        }

        static object Map(object v, Dictionary<Object, Object> map)
        {
            if (v is Object o) return map.TryGetValue(o, out Object m) ? m : o;
            if (v is IList list && (v is Array || v.GetType().IsGenericType))
            {
                IList copy = v is Array a ? (IList)Array.CreateInstance(a.GetType().GetElementType(), a.Length) : (IList)Activator.CreateInstance(v.GetType());
                for (int i = 0; i < list.Count; i++)
                    if (v is Array) copy[i] = Map(list[i], map); else copy.Add(Map(list[i], map));
                return copy;
            }
            // A plain class object is returned as it is, so the original and the clone share it;
            // Unity's serializer copies [Serializable] class fields into new instances for the
            // clone.
            return v;
        }
    }
}
