// Stand-in for Unity's Resources, AssetBundle and AssetBundleManifest, with the reader of
// the plain text form in which this project ships views (prefabs) and settings assets.
//
// The text form (a Resources "<path>.prefab.txt" or "<path>.asset.txt" file, or a whole ".ab" bundle):
//
//     # a comment                        blank lines and lines starting with '#' are skipped
//     UILoading                          indent 0: one asset; a GameObject (prefab root) when the
//       imgSoldier : Image               classes after ':' are components (or there are none)
//       txtWarn : Text                   two spaces a level: a child GameObject and its components,
//         text = Loading...              classes named as in C# (short name or full name)
//       panel : RectTransform            "member = value": a field or property of the first of the
//         active = false                 owner's components (its Transform included) that has it;
//     SatelliteSettingData : SatelliteData   "active", "tag", "layer" are the GameObject's own.
//       GameID = 1                       An asset whose class is not a component (a ScriptableObject,
//       ItemList = a, b, c               Material, Texture ...) is that object, named by the line.
//     AssetBundleManifest : AssetBundleManifest
//       ui/login.ab                      the manifest's children are the bundle names, their
//         shared.ab                      children each bundle's direct dependencies; a bundle line
//       ui/hd.ab : Variant               marked ": Variant" is a variant bundle.
//
// Values: text as written; numbers, bools and enum names; arrays and lists as comma lists (of vectors
// or colours: ';' lists); vectors and colours as comma lists of floats; an AnimationCurve as its
// keys "time, value[, inTangent, outTangent]; ..."; a reference to a Material, Texture etc. as the
// asset of that name listed above it in the same text, else a blank object of that name; a
// component's GameObject or component field (or array of them) as the path (comma list of paths) of
// an object of the same asset below its root ("Panel/btnOk", empty for the root). A Material asset's
// lines "_Color = r, g, b, a" set its colour properties. An object gets a RectTransform when it
// lists RectTransform or a UI component, or when its parent has one.
//
// A Button's persistent onClick calls, one line each, run in their order before the listeners that code
// adds (a copy made by Instantiate calls its own objects):
//     onClick = <path> : <class>.<Method>            the public method of the component of that class (or
//     onClick = Panel : GameObject.SetActive(true)   of the GameObject) at the path, with no argument or with
// one bool, int, float, string or object (an object of the asset by its path) argument.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

        // The first asset of Resources/<path>.prefab.txt or Resources/<path>.asset.txt beside the program.
        public static Object Load(string path)
        {
            if (cache.TryGetValue(path, out Object asset) && asset) return asset;
            string basePath = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            foreach (string ext in new[] { ".prefab.txt", ".asset.txt" })
                if (File.Exists(basePath + ext))
                {
                    List<Object> assets = TextForm.Load(File.ReadAllText(basePath + ext));
                    return cache[path] = assets.Count > 0 ? assets[0] : null;
                }
            return null;
        }

        // Loaded assets are plain objects that the garbage collector frees; nothing else to do.
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true }; }
    }

    public class AssetBundle : Object
    {
        readonly List<Object> assets;
        bool unloaded;

        AssetBundle(List<Object> assets) { this.assets = assets; }

        // The bytes of a ".ab" file: the text form above, in UTF-8.
        public static AssetBundle LoadFromMemory(byte[] binary)
        {
            return new AssetBundle(TextForm.Load(Encoding.UTF8.GetString(binary)));
        }

        // Names in lower case, as Unity gives asset names.
        public string[] GetAllAssetNames()
        {
            if (unloaded) return new string[0];
            return assets.ConvertAll(a => a.name.ToLowerInvariant()).ToArray();
        }

        public Object LoadAsset(string name) { return LoadAsset(name, typeof(Object)); }

        public T LoadAsset<T>(string name) where T : Object { return (T)LoadAsset(name, typeof(T)); }

        // Matched without regard to case, by the asset's name or a path ending in "/name.ext"; null
        // for a name the bundle does not hold.
        public Object LoadAsset(string name, Type type)
        {
            if (unloaded) return null;
            string key = Path.GetFileNameWithoutExtension(name);
            foreach (Object a in assets)
                if (string.Equals(a.name, key, StringComparison.OrdinalIgnoreCase) && type.IsInstanceOfType(a)) return a;
            return null;
        }

        public void Unload(bool unloadAllLoadedObjects)
        {
            unloaded = true;
            if (unloadAllLoadedObjects) foreach (Object a in assets) Player.DestroyNow(a);
        }
    }

    public class AssetBundleManifest : Object
    {
        internal readonly Dictionary<string, List<string>> dependencies = new Dictionary<string, List<string>>();
        internal readonly List<string> variants = new List<string>();

        public string[] GetAllAssetBundlesWithVariant() { return variants.ToArray(); }

        string[] GetDirectDependencies(string assetBundleName)
        {
            return dependencies.TryGetValue(assetBundleName, out List<string> d) ? d.ToArray() : new string[0];
        }

        public string[] GetAllDependencies(string assetBundleName)
        {
            var all = new List<string>();
            var todo = new Queue<string>(GetDirectDependencies(assetBundleName));
            while (todo.Count > 0)
            {
                string d = todo.Dequeue();
                if (all.Contains(d) || d == assetBundleName) continue;
                all.Add(d);
                foreach (string n in GetDirectDependencies(d)) todo.Enqueue(n);
            }
            return all.ToArray();
        }
    }

    // Reader of the text form described at the top of this file.
    internal static class TextForm
    {
        sealed class Node
        {
            public string Name;
            public List<string> Classes = new List<string>();
            public List<KeyValuePair<string, string>> Members = new List<KeyValuePair<string, string>>();
            public List<Node> Children = new List<Node>();
        }

        static Dictionary<string, Type> types;
        static readonly List<Tuple<object, FieldInfo, string>> references = new List<Tuple<object, FieldInfo, string>>();
        static readonly List<Tuple<UI.Button, string>> clicks = new List<Tuple<UI.Button, string>>();
        static List<Object> loaded;         // the assets of the text being read, so far
        static GameObject current;          // the root whose "member = path" references are being read

        public static List<Object> Load(string text)
        {
            var result = loaded = new List<Object>();
            foreach (Node n in Parse(text))
            {
                Type cls = n.Classes.Count > 0 ? FindType(n.Classes[0]) : null;
                if (cls != null && !typeof(Component).IsAssignableFrom(cls)) result.Add(MakeObject(n, cls));
                else
                {
                    GameObject root = MakeGameObject(n, null);
                    current = root;
                    foreach (var r in references) r.Item2.SetValue(r.Item1, Convert(r.Item3, r.Item2.FieldType));
                    references.Clear();
                    foreach (var c in clicks) AddCall(root, c.Item1, c.Item2);
                    clicks.Clear();
                    result.Add(root);
                }
            }
            return result;
        }

        // The GameObject, or its component of the class, at a path below the root ("" for the root).
        static Object Find(GameObject root, string path, Type type)
        {
            Transform at = path.Length == 0 ? root.transform : root.transform.Find(path);
            return at == null ? null : type == typeof(GameObject) ? at.gameObject : at.gameObject.GetComponent(type);
        }

        // "path : Class.Method" or "path : Class.Method(argument)": a persistent call of the button's onClick.
        static void AddCall(GameObject root, UI.Button button, string call)
        {
            Match m = Regex.Match(call, @"^(.*?)\s*:\s*(\S+)\.(\w+)\s*(?:\((.*)\))?$");
            Type cls = m.Success ? FindType(m.Groups[2].Value) : null;
            Object target = cls == null ? null : Find(root, m.Groups[1].Value, cls);
            MethodInfo method = target == null ? null : Array.Find(cls.GetMethods(), x => x.Name == m.Groups[3].Value && x.GetParameters().Length == (m.Groups[4].Success ? 1 : 0));
            if (method == null) { Debug.LogWarning("'" + button.name + "' has no call target for '" + call + "'"); return; }
            Type arg = m.Groups[4].Success ? method.GetParameters()[0].ParameterType : null;
            button.calls.AddRange(new object[] { target, method, arg == null ? null : Convert(m.Groups[4].Value.Trim(), arg) });
        }

        static List<Node> Parse(string text)
        {
            var roots = new List<Node>();
            var stack = new List<Node>();
            foreach (string raw in text.Replace("\r", "").Split('\n'))
            {
                string line = raw.Replace("\t", "  ");
                string body = line.Trim();
                if (body.Length == 0 || body.StartsWith("#")) continue;
                int level = (line.Length - line.TrimStart(' ').Length) / 2;
                int eq = body.IndexOf('=');
                if (eq > 0 && IsIdentifier(body.Substring(0, eq).Trim()) && level > 0 && stack.Count >= level)
                {
                    stack[level - 1].Members.Add(new KeyValuePair<string, string>(body.Substring(0, eq).Trim(), body.Substring(eq + 1).Trim()));
                    continue;
                }
                var node = new Node();
                int colon = body.IndexOf(" : ", StringComparison.Ordinal);
                node.Name = (colon < 0 ? body : body.Substring(0, colon)).Trim();
                if (colon >= 0)
                    foreach (string c in body.Substring(colon + 3).Split(','))
                        if (c.Trim().Length > 0) node.Classes.Add(c.Trim());
                level = Math.Min(level, stack.Count);
                stack.RemoveRange(level, stack.Count - level);
                if (level == 0) roots.Add(node); else stack[level - 1].Children.Add(node);
                stack.Add(node);
            }
            return roots;
        }

        static bool IsIdentifier(string s)
        {
            if (s.Length == 0 || char.IsDigit(s[0])) return false;
            foreach (char c in s) if (!char.IsLetterOrDigit(c) && c != '_') return false;
            return true;
        }

        // Finds a class by full name, or by short name preferring UnityEngine's own.
        internal static Type FindType(string name)
        {
            if (types == null)
            {
                types = new Dictionary<string, Type>();
                var all = new List<Type>();
                foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
                {
                    try { all.AddRange(asm.GetTypes()); }
                    catch (ReflectionTypeLoadException e) { foreach (Type t in e.Types) if (t != null) all.Add(t); }
                }
                foreach (Type t in all)
                {
                    if (!typeof(Object).IsAssignableFrom(t)) continue;
                    types[t.FullName] = t;
                    if (!types.TryGetValue(t.Name, out Type had) || (!IsEngine(had) && IsEngine(t))) types[t.Name] = t;
                }
            }
            return types.TryGetValue(name, out Type found) ? found : null;
        }

        static bool IsEngine(Type t) { return t.Namespace != null && t.Namespace.StartsWith("UnityEngine", StringComparison.Ordinal); }

        static bool IsUI(Type t) { return t == typeof(RectTransform) || t.Namespace == "UnityEngine.UI" || t == typeof(Canvas); }

        static GameObject MakeGameObject(Node n, Transform parent)
        {
            var go = new GameObject(n.Name, true);
            var found = new List<Type>();
            foreach (string c in n.Classes)
            {
                Type t = FindType(c);
                if (t == null) Debug.LogWarning("The referenced script (" + c + ") on '" + n.Name + "' is missing!");
                else found.Add(t);
            }
            if ((parent is RectTransform) || found.Exists(IsUI)) go.UseRectTransform();
            foreach (Type t in found) go.AddComponent(t);
            if (parent != null) { go.transform.parentT = parent; parent.children.Add(go.transform); }
            foreach (var m in n.Members)
            {
                if (m.Key == "active") go.activeSelfFlag = bool.Parse(m.Value);
                else if (m.Key == "tag") go.tag = m.Value;
                else if (m.Key == "layer") go.layer = int.Parse(m.Value, CultureInfo.InvariantCulture);
                else if (m.Key == "onClick" && go.GetComponent<UI.Button>() is UI.Button b) clicks.Add(Tuple.Create(b, m.Value));
                else if (!go.components.Exists(c => SetMember(c, m.Key, m.Value)))
                    Debug.LogWarning("'" + n.Name + "' has no member " + m.Key);
            }
            foreach (Node child in n.Children) MakeGameObject(child, go.transform);
            return go;
        }

        static Object MakeObject(Node n, Type type)
        {
            Object o = typeof(ScriptableObject).IsAssignableFrom(type) ? ScriptableObject.CreateInstance(type) : CreateBlank(type);
            o.name = n.Name;
            foreach (var m in n.Members)
                if (o is Material mat && m.Key.StartsWith("_")) mat.SetColor(m.Key, (Color)Convert(m.Value, typeof(Color)));
                else if (!SetMember(o, m.Key, m.Value)) Debug.LogWarning("'" + n.Name + "' has no member " + m.Key);
            if (o is AssetBundleManifest manifest)
                foreach (Node bundle in n.Children)
                {
                    manifest.dependencies[bundle.Name] = bundle.Children.ConvertAll(d => d.Name);
                    if (bundle.Classes.Contains("Variant")) manifest.variants.Add(bundle.Name);
                }
            return o;
        }

        static bool SetMember(object target, string member, string value)
        {
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                FieldInfo f = t.GetField(member, flags);
                Type ft = f == null ? null : f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType;
                if (f != null && target is Component && (ft == typeof(GameObject) || typeof(Component).IsAssignableFrom(ft)))
                    references.Add(Tuple.Create(target, f, value));
                else if (f != null) f.SetValue(target, Convert(value, f.FieldType));
                if (f != null) return true;
                PropertyInfo p = t.GetProperty(member, flags);
                if (p != null && p.CanWrite) { p.SetValue(target, Convert(value, p.PropertyType)); return true; }
            }
            return false;
        }

        static object Convert(string s, Type type)
        {
            if (type == typeof(string) || type == typeof(object)) return s;
            if (type.IsEnum) return Enum.Parse(type, s, true);
            if (type.IsPrimitive || type == typeof(decimal)) return System.Convert.ChangeType(s, type, CultureInfo.InvariantCulture);
            Type item = type.IsArray ? type.GetElementType() : type.IsGenericType ? type.GetGenericArguments()[0] : type;
            string[] parts = s.Length == 0 ? new string[0] : s.Split(item != type && item.IsValueType && !item.IsPrimitive && !item.IsEnum ? ';' : ',');
            if (type.IsArray)
            {
                Array a = Array.CreateInstance(item, parts.Length);
                for (int i = 0; i < parts.Length; i++) a.SetValue(Convert(parts[i].Trim(), item), i);
                return a;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (string p in parts) list.Add(Convert(p.Trim(), item));
                return list;
            }
            if (type == typeof(AnimationCurve)) return new AnimationCurve { keys = (Keyframe[])Convert(s, typeof(Keyframe[])) };
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))   // a path below the current root
            {
                Object v = Find(current, s, type);
                if (v == null) Debug.LogWarning("'" + current.name + "' has no " + type.Name + " at '" + s + "'");
                return v;
            }
            if (typeof(Object).IsAssignableFrom(type)) return loaded.Find(a => a.name == s && type.IsInstanceOfType(a)) ?? Placeholder(type, s);
            if (type.IsValueType)
            {
                Type[] sig = Array.ConvertAll(parts, _ => typeof(float));
                ConstructorInfo ctor = type.GetConstructor(sig);
                if (ctor != null) return ctor.Invoke(Array.ConvertAll(parts, p => (object)float.Parse(p.Trim(), CultureInfo.InvariantCulture)));
            }
            throw new FormatException("cannot read '" + s + "' as " + type.Name);
        }

        // A blank object with the asked name for missing art (material, texture, mesh, clip ...);
        // null for the kinds of asset that must be shipped (views, settings, manifests).
        internal static Object Placeholder(Type type, string name)
        {
            if (type.IsAbstract || type == typeof(Object) || typeof(GameObject).IsAssignableFrom(type) || typeof(Component).IsAssignableFrom(type)
                || typeof(ScriptableObject).IsAssignableFrom(type) || type == typeof(AssetBundleManifest) || type == typeof(AssetBundle))
                return null;
            Object o = CreateBlank(type);
            if (o != null) o.name = name;
            return o;
        }

        // Made by the constructor with the fewest parameters that accepts default arguments
        // (e.g. Material(Shader) with no shader).
        static Object CreateBlank(Type type)
        {
            var ctors = new List<ConstructorInfo>(type.GetConstructors(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic));
            ctors.Sort((x, y) => x.GetParameters().Length.CompareTo(y.GetParameters().Length));
            foreach (ConstructorInfo ctor in ctors)
            {
                object[] args = Array.ConvertAll(ctor.GetParameters(), p => p.ParameterType.IsValueType ? Activator.CreateInstance(p.ParameterType) : null);
                try { return (Object)ctor.Invoke(args); }
                catch (TargetInvocationException) { }
            }
            return null;
        }
    }
}
