// Stand-in for UnityEngine.Resources (files under Player.Settings.ResourcesRoot, read by extension), the prefab
// JSON reader, and Instantiate's cloning of a hierarchy with its components' serialized fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Newtonsoft.Json.Linq;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();
        internal static void ClearCache() => s_Cache.Clear();

        static readonly string[] Prefab = { ".prefab" }, Asset = { ".asset" }, Text = { ".json", ".txt", ".bytes" },
            Image = { ".png", ".jpg", ".jpeg" }, Audio = { ".wav", ".mp3", ".ogg" }, Fonts = { ".ttf", ".otf" };

        static string[] Extensions(Type t)
        {
            if (typeof(GameObject).IsAssignableFrom(t) || typeof(Component).IsAssignableFrom(t)) return Prefab;
            if (typeof(ScriptableObject).IsAssignableFrom(t)) return Asset;
            if (typeof(TextAsset).IsAssignableFrom(t)) return Text;
            if (typeof(Texture).IsAssignableFrom(t) || typeof(Sprite).IsAssignableFrom(t)) return Image;
            if (typeof(AudioClip).IsAssignableFrom(t)) return Audio;
            if (typeof(Font).IsAssignableFrom(t)) return Fonts;
            // Loading as Object, or as any type not matched above, tries prefab, image, text,
            // audio and font files but never a .asset file in this stub, unlike Unity, whose
            // untyped Resources.Load returns an asset of any kind at the path; LoadAsync loads
            // this way too.
            return Prefab.Concat(Image).Concat(Text).Concat(Audio).Concat(Fonts).ToArray();
        }

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        public static Object Load(string path, Type systemTypeInstance)
        {
            var type = systemTypeInstance ?? typeof(Object);
            bool sprite = typeof(Sprite).IsAssignableFrom(type);
            foreach (var ext in Extensions(type))
            {
                var file = Path.Combine(Player.Settings.ResourcesRoot, path + ext);
                if (!File.Exists(file)) continue;
                var key = file + "|" + (ext == ".asset" ? type.FullName : sprite ? "sprite" : "");
                if (!s_Cache.TryGetValue(key, out var obj) || !Object.IsAlive(obj))
                {
                    obj = Read(file, ext, type, sprite);
                    if (obj is null) continue;
                    obj.name = Path.GetFileNameWithoutExtension(file);
                    s_Cache[key] = obj;
                }
                if (typeof(Component).IsAssignableFrom(type)) return ((GameObject)obj).GetComponent(type);
                if (type.IsInstanceOfType(obj)) return obj;
            }
            return null;
        }

        static Object Read(string file, string ext, Type type, bool sprite)
        {
            switch (ext)
            {
                case ".prefab":
                    return Serializer.ReadPrefab(file);
                case ".asset":
                    if (type.IsAbstract || !typeof(ScriptableObject).IsAssignableFrom(type)) return null;
                    var so = (ScriptableObject)Activator.CreateInstance(type, true);
                    Serializer.SetMembers(so, JObject.Parse(File.ReadAllText(file)), null);
                    Lifecycle.Send(so, "Awake");
                    Lifecycle.Send(so, "OnEnable");
                    return so;
                case ".png": case ".jpg": case ".jpeg":
                    var tex = new Texture2D(2, 2);
                    tex.LoadImage(File.ReadAllBytes(file));
                    tex.name = Path.GetFileNameWithoutExtension(file);
                    // Any image file loads as a Sprite here, covering the whole texture with its
                    // pivot at the centre, unlike Unity, which returns a Sprite only for a texture
                    // imported as one and null otherwise.
                    return sprite ? Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f)) : tex;
                case ".wav": case ".mp3": case ".ogg":
                    return AudioClip.FromFile(file);
                case ".ttf": case ".otf":
                    return Font.FromFile(file);
                default:
                    return new TextAsset(File.ReadAllBytes(file));
            }
        }

        // Loads at once; the request reports done on the next frame.
        public static ResourceRequest LoadAsync(string path)
        {
            var r = new ResourceRequest { m_Asset = Load(path, typeof(Object)) };
            Player.NextFrame(() => r.isDone = true);
            return r;
        }
    }

    internal static class Serializer
    {
        const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<string, Type> s_Types = new Dictionary<string, Type>();

        internal static Type FindType(string name)
        {
            if (name == null) return null;
            lock (s_Types)
            {
                if (s_Types.TryGetValue(name, out var t)) return t;
                // Referenced assemblies load lazily: load the references of the loaded ones until the type turns up.
                var seen = new HashSet<string>();
                for (bool more = true; more;)
                {
                    more = false;
                    foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
                    {
                        if ((t = asm.GetType(name)) != null) return s_Types[name] = t;
                        foreach (var r in asm.GetReferencedAssemblies())
                            if (seen.Add(r.FullName))
                                try { Assembly.Load(r); more = true; } catch (Exception) { }
                    }
                }
                return null;
            }
        }

        internal static object New(Type t) => t.GetConstructor(Declared, null, Type.EmptyTypes, null) != null || t.IsValueType
            ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);

        // {"name", "active", "components": [{"type": full name, member: value...}], "children": [...]}
        internal static GameObject ReadPrefab(string file)
        {
            var pending = new List<(Object target, JObject json)>();
            var root = Build(JObject.Parse(File.ReadAllText(file)), null, pending, file);
            foreach (var (target, json) in pending)
                SetMembers(target is GameObject g ? g.transform : target, json, root);
            return root;
        }

        static GameObject Build(JObject j, Transform parent, List<(Object, JObject)> pending, string file)
        {
            var go = new GameObject((string)j["name"] ?? "GameObject", true);
            go.m_ActiveSelf = (bool?)j["active"] ?? true;
            go.transform.Attach(parent);
            foreach (var cj in (j["components"] as JArray ?? new JArray()).OfType<JObject>())
            {
                var type = FindType((string)cj["type"]);
                if (type == null) { Debug.LogError(file + ": unknown component type " + cj["type"]); continue; }
                var c = go.AddComponent(type);
                pending.Add((c is Transform ? go : (Object)c, cj)); // the Transform may still turn into a RectTransform
            }
            foreach (var child in (j["children"] as JArray ?? new JArray()).OfType<JObject>())
                Build(child, go.transform, pending, file);
            return go;
        }

        // Sets each JSON member on a field of that name (any visibility), else on a settable property.
        internal static void SetMembers(object target, JObject json, GameObject root)
        {
            foreach (var p in json.Properties())
            {
                if (p.Name == "type" && target is Component) continue;
                try
                {
                    if (!SetMember(target, p.Name, p.Value, root)) Debug.LogWarning(target.GetType().Name + " has no member " + p.Name);
                }
                catch (Exception e) { Debug.LogError("Cannot set " + target.GetType().Name + "." + p.Name + ": " + e.Message); }
            }
        }

        static bool SetMember(object target, string name, JToken value, GameObject root)
        {
            for (var t = target.GetType(); t != null; t = t.BaseType)
            {
                var f = t.GetField(name, Declared);
                if (f != null && !f.IsInitOnly && !f.IsLiteral) { f.SetValue(target, Convert(value, f.FieldType, root)); return true; }
            }
            for (var t = target.GetType(); t != null; t = t.BaseType)
            {
                var pr = t.GetProperty(name, Declared);
                if (pr != null && pr.CanWrite) { pr.SetValue(target, Convert(value, pr.PropertyType, root)); return true; }
            }
            return false;
        }

        static object Convert(JToken v, Type t, GameObject root)
        {
            if (v.Type == JTokenType.Null) return t.IsValueType ? Activator.CreateInstance(t) : null;
            if (typeof(Object).IsAssignableFrom(t)) return Reference((string)v, t, root);
            if (t.IsEnum) return v.Type == JTokenType.String ? Enum.Parse(t, (string)v, true) : Enum.ToObject(t, (long)v);
            if (t.IsPrimitive || t == typeof(string) || t == typeof(decimal)) return v.ToObject(t);
            if (t.IsArray)
            {
                var et = t.GetElementType();
                var items = (JArray)v;
                var a = Array.CreateInstance(et, items.Count);
                for (int i = 0; i < items.Count; i++) a.SetValue(Convert(items[i], et, root), i);
                return a;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(t);
                foreach (var e in (JArray)v) list.Add(Convert(e, t.GetGenericArguments()[0], root));
                return list;
            }
            if (v is JArray numbers && t.IsValueType) // structs: numbers to the public fields in declaration order
            {
                object s = Activator.CreateInstance(t);
                var fields = t.GetFields(BindingFlags.Instance | BindingFlags.Public);
                for (int i = 0; i < Math.Min(fields.Length, numbers.Count); i++) fields[i].SetValue(s, Convert(numbers[i], fields[i].FieldType, root));
                return s;
            }
            if (v is JObject o && !t.IsAbstract)
            {
                var inst = New(t);
                SetMembers(inst, o, root);
                return inst;
            }
            return v.ToObject(t);
        }

        // "." the root, "A/B" below it (a component-typed member takes that object's component), "@path" a Resources asset.
        static Object Reference(string s, Type t, GameObject root)
        {
            if (string.IsNullOrEmpty(s)) return null;
            if (s[0] == '@') return Resources.Load(s.Substring(1), t);
            var tr = root == null ? null : s == "." ? root.transform : root.transform.Find(s);
            if (tr == null) { Debug.LogWarning("Prefab " + root?.name + ": no object at " + s); return null; }
            if (t.IsAssignableFrom(typeof(GameObject))) return tr.gameObject;
            return typeof(Component).IsAssignableFrom(t) ? tr.gameObject.GetComponent(t) : null;
        }
    }

    internal static class Cloner
    {
        const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static Object Instantiate(Object original, Transform parent)
        {
            if (!Object.IsAlive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject;
            if (src is null && original is Component oc0) src = oc0.gameObject;
            if (src is null)
            {
                var copy = original.ShallowCopy();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var root = CloneTree(src, null, map);
            foreach (var kv in map.ToList())
                if (kv.Key is Component) CopyFields(kv.Key, kv.Value, map, 0);
            root.name = src.name + "(Clone)";
            var t = root.transform;
            if (!(parent is null)) t.Attach(parent);
            if (parent is null) { t.position = src.transform.position; t.rotation = src.transform.rotation; }
            Lifecycle.RefreshTree(t); // Awake/OnEnable after every field is set
            return original is Component oc ? map[oc] : root;
        }

        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name, false) { layer = src.layer };
            go.m_ActiveSelf = src.m_ActiveSelf;
            if (src.transform is RectTransform) go.transform.MakeRect();
            go.transform.Attach(parent);
            map[src] = go;
            map[src.transform] = go.transform;
            foreach (var c in src.m_Components)
            {
                if (c is Transform) continue;
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                go.Attach(nc);
                map[c] = nc;
            }
            foreach (var ch in src.transform.m_Children) CloneTree(ch.gameObject, go.transform, map);
            return go;
        }

        // Serialized fields: public or [SerializeField], not [NonSerialized], static or readonly (so a UnityEvent keeps its persistent calls, not its listeners).
        static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth)
        {
            for (var t = src.GetType(); t != null && t != typeof(Object); t = t.BaseType)
                foreach (var f in t.GetFields(Declared))
                {
                    if (f.IsInitOnly || f.IsNotSerialized || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false))) continue;
                    if (TryClone(f.GetValue(src), f.FieldType, map, depth, out var v)) f.SetValue(dst, v);
                }
        }

        static bool TryClone(object v, Type t, Dictionary<Object, Object> map, int depth, out object r)
        {
            r = v;
            if (typeof(Object).IsAssignableFrom(t))
            {
                var o = v as Object;
                r = !Object.IsAlive(o) ? null : map.TryGetValue(o, out var m) ? m : o; // inside the clone: the copy
                return true;
            }
            if (t.IsValueType || t == typeof(string)) return true;
            bool array = t.IsArray && t.GetArrayRank() == 1, list = t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
            bool plain = t.IsClass && !t.IsAbstract && t.IsDefined(typeof(SerializableAttribute), false)
                && t.Assembly != typeof(object).Assembly && !typeof(Delegate).IsAssignableFrom(t);
            if (depth > 10 || !(array || list || plain)) return false;
            // A null array, list or serializable-class field stays null in the clone in this stub,
            // unlike Unity, whose serializer gives such a field an empty array or list or a new
            // instance of the class.
            if (v == null) { r = null; return true; }
            if (array)
            {
                var et = t.GetElementType();
                var a = (Array)v;
                var na = Array.CreateInstance(et, a.Length);
                for (int i = 0; i < a.Length; i++)
                {
                    if (!TryClone(a.GetValue(i), et, map, depth + 1, out var e)) return false;
                    na.SetValue(e, i);
                }
                r = na;
                return true;
            }
            if (list)
            {
                var et = t.GetGenericArguments()[0];
                var nl = (IList)Activator.CreateInstance(t);
                foreach (var x in (IList)v)
                {
                    if (!TryClone(x, et, map, depth + 1, out var e)) return false;
                    nl.Add(e);
                }
                r = nl;
                return true;
            }
            var inst = Serializer.New(v.GetType());
            CopyFields(v, inst, map, depth + 1);
            r = inst;
            return true;
        }
    }
}
