// Stand-in for the engine's asset loading (host-facing): reads Resources files — *.prefab (JSON
// GameObject trees), *.asset (JSON ScriptableObjects), *.png, *.wav, *.txt/*.json — and sets
// serialized fields from JSON or host values.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Loads asset files (cached per file until StandInLoop.UnloadAll) and sets fields. Prefab trees stay
    /// assets (outside the scene, never active) until instantiated.
    /// </summary>
    public static class StandInAssets
    {
        private static readonly Dictionary<string, Object> Cache = new Dictionary<string, Object>();
        private static readonly Dictionary<string, Type> Types = new Dictionary<string, Type>();

        /// <summary>&lt;folder of UnityEngine.dll&gt;/Resources (its original folder, even when a test runner shadow-copies it).</summary>
        public static string ResourcesRoot { get; } =
            Path.Combine(Path.GetDirectoryName(new Uri(typeof(StandInAssets).Assembly.CodeBase).LocalPath) ?? ".", "Resources");

        internal static void ClearCache() => Cache.Clear();

        /// <summary>Forgets the cached asset, so the next load reads its file again.</summary>
        internal static void Unload(Object asset)
        {
            foreach (string key in Cache.Where(p => p.Value == (object)asset).Select(p => p.Key).ToList()) Cache.Remove(key);
        }

        #region Loading

        private static string[] ExtensionsFor(Type type)
        {
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type) || type.IsInterface)
                return new[] { ".prefab" };
            // Images are looked for only as .png here, while Unity can also load textures and
            // sprites imported from other image formats such as .jpg.
            if (type == typeof(Sprite) || typeof(Texture).IsAssignableFrom(type)) return new[] { ".png" };
            // Audio is looked for only as .wav here, while Unity can also load clips imported from
            // formats such as .mp3 and .ogg.
            if (type == typeof(AudioClip)) return new[] { ".wav" };
            // Only .txt and .json become TextAssets here, while Unity also imports other text
            // extensions such as .bytes, .csv and .xml as TextAsset.
            return type == typeof(TextAsset) ? new[] { ".txt", ".json" } : new[] { ".asset" };
        }

        /// <summary>Resources/&lt;path&gt;.&lt;ext&gt; for the type, or null when missing.</summary>
        internal static Object Load(string path, Type type) =>
            ExtensionsFor(type).Select(ext => Path.Combine(ResourcesRoot, path + ext)).Where(File.Exists)
                .Select(f => LoadFile(type, f)).FirstOrDefault();

        /// <summary>Every asset of the type in the folder and its subfolders, by file path.</summary>
        internal static Object[] LoadAll(string folder, Type type)
        {
            string dir = Path.Combine(ResourcesRoot, folder);
            if (!Directory.Exists(dir)) return new Object[0];
            return Directory.GetFiles(dir, "*", SearchOption.AllDirectories)
                .Where(f => ExtensionsFor(type).Contains(Path.GetExtension(f).ToLowerInvariant()))
                .OrderBy(f => f, StringComparer.Ordinal).Select(f => LoadFile(type, f)).Where(o => o != null).ToArray();
        }

        /// <summary>
        /// One file as the type (path absolute or relative to UnityEngine.dll's folder); null when the file
        /// is missing or holds no asset of that type.
        /// </summary>
        public static Object LoadFile(Type type, string filePathWithExtension)
        {
            string file = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(ResourcesRoot) ?? ".", filePathWithExtension));
            if (!File.Exists(file)) return null;
            string name = Path.GetFileNameWithoutExtension(file);
            Object result;
            switch (Path.GetExtension(file).ToLowerInvariant())
            {
                case ".prefab":
                    GameObject root = LoadPrefab(file);
                    result = typeof(Component).IsAssignableFrom(type) || type.IsInterface ? root.GetComponent(type) : root;
                    break;
                case ".png":
                    var texture = (Texture2D)Cached(file, () => Texture2D.FromPng(name, File.ReadAllBytes(file)));
                    // Any .png also gives a Sprite here, covering the whole texture with a centred
                    // pivot. In Unity, a Sprite loads from a texture only when the texture is
                    // imported as a sprite, and the sprite's rectangle and pivot come from the
                    // import settings.
                    result = type != typeof(Sprite) ? texture : Cached(file + "|sprite", () =>
                        Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f)));
                    break;
                case ".wav":
                    result = Cached(file, () => AudioClip.FromWav(name, File.ReadAllBytes(file)));
                    break;
                case ".asset":
                    result = LoadScriptable(type, file, name);
                    break;
                default:
                    result = Cached(file, () => new TextAsset(File.ReadAllText(file)) { name = name });
                    break;
            }
            return type.IsInstanceOfType(result) ? result : null;
        }

        private static Object Cached(string key, Func<Object> create)
        {
            if (!Cache.TryGetValue(key, out Object o) || o.IsDestroyed) Cache[key] = o = create();
            return o;
        }

        /// <summary>An asset of the requested type with fields from the JSON.</summary>
        private static Object LoadScriptable(Type type, string file, string name)
        {
            if (Cache.TryGetValue(file, out Object cached) && !cached.IsDestroyed && type.IsInstanceOfType(cached))
                return cached;
            var asset = (Object)StandInClone.New(type);
            asset.name = name;
            Cache[file] = asset;
            foreach (JProperty p in JObject.Parse(File.ReadAllText(file)).Properties())
                SetMember(asset, p.Name, p.Value, null, file);
            return asset;
        }

        /// <summary>Builds the prefab's tree: GameObjects and components first, then fields, so paths resolve.</summary>
        private static GameObject LoadPrefab(string file)
        {
            if (Cache.TryGetValue(file, out Object cached) && !cached.IsDestroyed) return (GameObject)cached;
            JObject json = JObject.Parse(File.ReadAllText(file));
            var entries = new List<(Component, JObject)>();
            GameObject root = BuildNode(json, null, entries, file);
            if (json["name"] == null) root.name = Path.GetFileNameWithoutExtension(file);
            Cache[file] = root;
            foreach ((Component component, JObject entry) in entries)
            foreach (JProperty p in entry.Properties().Where(p => p.Name != "type"))
                SetMember(component, p.Name, p.Value, root, file);
            return root;
        }

        private static GameObject BuildNode(JObject node, GameObject parent, List<(Component, JObject)> entries, string file)
        {
            List<JObject> components = node["components"]?.Children<JObject>().ToList() ?? new List<JObject>();
            bool rect = components.Any(c => (string)c["type"] == nameof(RectTransform));
            var go = new GameObject((string)node["name"] ?? "GameObject", rect, true);
            go.SetActiveQuiet((bool?)node["active"] ?? true);
            go.transform.SetParent(parent?.transform, false);
            if (node["position"] != null) go.transform.localPosition = (Vector3)Convert(node["position"], typeof(Vector3), null, file);
            if (node["scale"] != null) go.transform.localScale = (Vector3)Convert(node["scale"], typeof(Vector3), null, file);
            foreach (JObject entry in components)
            {
                Type type = ResolveType((string)entry["type"], file);
                entries.Add((type == typeof(RectTransform) ? go.transform : go.AddQuiet(type, false), entry));
            }
            foreach (Component c in go.Components.ToArray()) go.AddRequired(c.GetType());
            foreach (JObject child in node["children"]?.Children<JObject>() ?? Enumerable.Empty<JObject>())
                BuildNode(child, go, entries, file);
            return go;
        }

        /// <summary>A component type, by simple or full name, of the loaded assemblies.</summary>
        private static Type ResolveType(string name, string file)
        {
            if (Types.TryGetValue(name, out Type found)) return found;
            Type[] matches = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a =>
                {
                    try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null).ToArray(); }
                })
                .Where(t => (t.Name == name || t.FullName == name) && typeof(Component).IsAssignableFrom(t) && !t.IsAbstract)
                .ToArray();
            if (matches.Length != 1)
                throw new InvalidOperationException($"{file}: component type '{name}' is " + (matches.Length == 0 ? "unknown" :
                    "ambiguous: " + string.Join(", ", matches.Select(t => t.FullName))));
            return Types[name] = matches[0];
        }

        #endregion

        #region Fields

        /// <summary>
        /// Sets a serialized field by name (private and base-class fields too); on stand-in types a public
        /// property first. Converts numbers, enums (names or ints), arrays and lists, [Serializable] objects
        /// (JSON objects), vectors and colours (JSON arrays), "res:Path" assets, and for GameObject or
        /// Component fields a path ("" root, "A/B") in the target's hierarchy, else in the scene.
        /// </summary>
        public static void SetField(object target, string field, object value) =>
            SetMember(target, field, value, (target as Component)?.transform.root.gameObject ?? target as GameObject,
                target.GetType().Name);

        private static void SetMember(object target, string name, object value, GameObject root, string where)
        {
            Type type = target.GetType();
            PropertyInfo property = type.GetProperties(BindingFlags.Instance | BindingFlags.Public)
                .FirstOrDefault(p => p.Name == name && p.CanWrite);
            FieldInfo field = null;
            if (property == null || !StandInClone.IsStandIn(property.DeclaringType))
                for (Type t = type; t != null && field == null; t = t.BaseType)
                    field = t.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic |
                                             BindingFlags.DeclaredOnly);
            if (field != null) field.SetValue(target, Convert(value, field.FieldType, root, where));
            else if (property != null) property.SetValue(target, Convert(value, property.PropertyType, root, where));
            else throw new ArgumentException($"{where}: {type.Name} has no field '{name}'");
        }

        private static object Convert(object value, Type target, GameObject root, string where)
        {
            if (value is JValue jv) value = jv.Value;
            if (value == null) return target.IsValueType ? Activator.CreateInstance(target) : null;
            if (target.IsInstanceOfType(value) && !(value is JToken)) return value;
            if (value is string s && (typeof(Object).IsAssignableFrom(target) || target.IsInterface))
                return Reference(s, target, root, where);
            if (value is GameObject g && typeof(Component).IsAssignableFrom(target)) return g.GetComponent(target);
            if (target.IsEnum) return value is string n ? Enum.Parse(target, n, true) : Enum.ToObject(target, value);
            if (target.IsPrimitive || target == typeof(string))
                return System.Convert.ChangeType(value, target, CultureInfo.InvariantCulture);
            bool list = target.IsGenericType && target.GetGenericTypeDefinition() == typeof(List<>);
            if ((target.IsArray || list) && value is IEnumerable items)
            {
                Type element = target.IsArray ? target.GetElementType() : target.GetGenericArguments()[0];
                object[] converted = items.Cast<object>().Select(i => Convert(i, element, root, where)).ToArray();
                Array array = Array.CreateInstance(element, converted.Length);
                converted.CopyTo(array, 0);
                return target.IsArray ? array : Activator.CreateInstance(target, array);
            }
            if (value is JArray numbers && target.IsValueType)
            {
                object box = Activator.CreateInstance(target);
                FieldInfo[] fields = target.GetFields(BindingFlags.Instance | BindingFlags.Public);
                for (int i = 0; i < numbers.Count && i < fields.Length; i++)
                    fields[i].SetValue(box, Convert(numbers[i], fields[i].FieldType, root, where));
                return box;
            }
            if (value is JObject obj)
            {
                object instance = StandInClone.New(target);
                foreach (JProperty p in obj.Properties()) SetMember(instance, p.Name, p.Value, root, where);
                return instance;
            }
            throw new ArgumentException($"{where}: cannot convert {value} to {target.Name}");
        }

        /// <summary>"res:Path" loads an asset; other strings are paths to GameObjects or their components.</summary>
        private static Object Reference(string text, Type target, GameObject root, string where)
        {
            if (text.StartsWith("res:", StringComparison.Ordinal))
                return Load(text.Substring(4), target) ??
                       throw new ArgumentException($"{where}: asset '{text}' ({target.Name}) not found");
            GameObject go = (text.Length == 0 ? root : root?.transform.Find(text)?.gameObject) ?? StandInLoop.Find(text);
            if (go == null) throw new ArgumentException($"{where}: no object at path '{text}'");
            return target.IsAssignableFrom(typeof(GameObject)) ? go : go.GetComponent(target) ??
                throw new ArgumentException($"{where}: '{text}' has no {target.Name}");
        }

        #endregion
    }
}
