// Stand-in for the engine's Resources: prefab templates, data assets and text assets read from Assets/Resources (plain JSON form of shared/DESIGN.md).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    /// <summary>
    /// X.json holding "components" or "children" is a prefab: {name, active, components: [{type, field: value...}],
    /// children: [...]}, loaded once as a template (in no scene, never awake). X.json holding "type" alone is a data
    /// asset (a ScriptableObject) with its fields. Anything else, or any file asked for as a TextAsset, is text.
    /// "type" is the full type name ("Outer+Inner" for nested types), or the bare name when no other type has it. A reference field holds "@Path" (that resource:
    /// the prefab's GameObject or its root component of the field's type, or the asset), "a/b" (that object in this
    /// prefab, "." the root: the GameObject, or its component of the field's type) or "#" (a blank new asset).
    /// A child {"prefab": "@Path", name?, active?} is a copy of that prefab nested here.
    /// A {"type": "RectTransform"} entry gives an object a RectTransform; the objects under it get one too.
    /// </summary>
    public static class Resources
    {
        internal static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        private static Dictionary<string, Type> types;

        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));

        public static Object Load(string path, Type systemTypeInstance) =>
            Pick(LoadAsset(path, typeof(TextAsset).IsAssignableFrom(systemTypeInstance)), systemTypeInstance);

        /// <summary>The object if it is of the type, else (for a GameObject) its component of that type.</summary>
        private static Object Pick(Object o, Type type) =>
            o is GameObject go && !type.IsInstanceOfType(go) ? go.GetComponent(type) : type.IsInstanceOfType(o) ? o : null;

        private static Object LoadAsset(string path, bool asText)
        {
            var key = (asText ? "text:" : "") + path;
            if (cache.TryGetValue(key, out var cached)) return cached;
            var dir = Path.Combine(Application.dataPath, "Resources", Path.GetDirectoryName(path) ?? "");
            var name = Path.GetFileName(path);
            var file = Directory.Exists(dir)
                ? Directory.GetFiles(dir, name + ".*").Where(f => !f.EndsWith(".meta")).OrderBy(f => !f.EndsWith(".json")).FirstOrDefault()
                : null;
            if (file == null) return null;
            var text = File.ReadAllText(file);
            JObject json = null;
            if (!asText && file.EndsWith(".json"))
                try { json = JToken.Parse(text) as JObject; }
                catch (JsonReaderException) { }
            if (json != null && (json.ContainsKey("components") || json.ContainsKey("children")))
            {
                var parts = new List<(Object, JObject)>();
                json["name"] ??= name;
                var root = Build(json, null, parts, path);
                cache[key] = root;
                Populate(parts, root, path);
                return root;
            }
            if (json != null && json.ContainsKey("type"))
            {
                var type = FindType((string)json["type"], path);
                if (type == null) return null;
                var asset = (Object)FieldRules.Create(type);
                asset.name = name;
                cache[key] = asset;
                Populate(new List<(Object, JObject)> { (asset, json) }, null, path);
                if (asset is ScriptableObject)
                {
                    EngineLoop.Call(asset, "Awake");
                    EngineLoop.Call(asset, "OnEnable");
                }
                return asset;
            }
            return cache[key] = new TextAsset(text) { name = name };
        }

        /// <summary>Objects and components first, so that references inside the prefab can be resolved afterwards.</summary>
        private static GameObject Build(JObject node, Transform parent, List<(Object, JObject)> parts, string path)
        {
            if (node["prefab"] != null)
            {
                var nested = Object.CloneTemplate((GameObject)LoadAsset(((string)node["prefab"]).Substring(1), false));
                nested.name = (string)node["name"] ?? nested.name;
                nested.activeSelfField = (bool?)node["active"] ?? nested.activeSelfField;
                nested.transform.Attach(parent, null);
                return nested;
            }
            var go = new GameObject((string)node["name"] ?? "", typeof(Transform), (SceneManagement.SceneData)null) { isTemplate = true };
            go.activeSelfField = (bool?)node["active"] ?? true;
            if (parent != null) go.transform.Attach(parent, null);
            // Under a RectTransform an object is laid out by one too, as the editor makes UI children.
            if (parent is RectTransform) go.AddComponentInternal(typeof(RectTransform), false);
            var claimed = new HashSet<Component>();
            foreach (JObject data in node["components"] ?? new JArray())
            {
                var type = FindType((string)data["type"], path);
                if (type == null) continue;
                // The transform, or one added by [RequireComponent], is the one the entry describes.
                var c = go.components.FirstOrDefault(x => type.IsInstanceOfType(x) && !claimed.Contains(x)) ?? go.AddComponent(type);
                claimed.Add(c);
                parts.Add((c, data));
            }
            foreach (JObject child in node["children"] ?? new JArray()) Build(child, go.transform, parts, path);
            return go;
        }

        private static void Populate(List<(Object, JObject)> parts, GameObject root, string path)
        {
            var serializer = JsonSerializer.Create(new JsonSerializerSettings
            {
                ContractResolver = new EngineContractResolver(true),
                ObjectCreationHandling = ObjectCreationHandling.Replace,
                Converters = { new ReferenceConverter(root, path) },
            });
            foreach (var (target, data) in parts)
            {
                var fields = (JObject)data.DeepClone();
                fields.Remove("type");
                try
                {
                    if (target is Transform t)
                        foreach (var p in fields.Properties())
                        {
                            var property = t.GetType().GetProperty(p.Name);
                            if (property == null) Debug.LogWarning($"Resources/{path}: {t.GetType().Name} has no {p.Name}");
                            else property.SetValue(t, p.Value.ToObject(property.PropertyType, serializer));
                        }
                    else
                        using (var reader = fields.CreateReader()) serializer.Populate(reader, target);
                }
                catch (JsonException e) { Debug.LogError($"Resources/{path}: {target.GetType().Name}: {e.Message}"); }
            }
        }

        private static Type FindType(string name, string path)
        {
            if (types == null || !types.ContainsKey(name ?? ""))
            {
                var all = AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic)
                    .SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null).ToArray(); } })
                    .Where(t => typeof(Object).IsAssignableFrom(t)).ToList();
                types = all.GroupBy(t => t.FullName).ToDictionary(g => g.Key, g => g.First());
                // A short name that only one type has is taken too ("Text" for UnityEngine.UI.Text).
                foreach (var g in all.GroupBy(t => t.Name).Where(g => g.Count() == 1)) types.TryAdd(g.Key, g.First());
            }
            if (types.TryGetValue(name ?? "", out var type)) return type;
            Debug.LogError($"Resources/{path}: no type {name}");
            return null;
        }

        private class ReferenceConverter : JsonConverter
        {
            private readonly GameObject root;
            private readonly string path;
            public ReferenceConverter(GameObject root, string path) { this.root = root; this.path = path; }

            public override bool CanConvert(Type objectType) => typeof(Object).IsAssignableFrom(objectType);
            public override bool CanWrite => false;
            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) => throw new NotSupportedException();

            public override object ReadJson(JsonReader reader, Type type, object existingValue, JsonSerializer serializer)
            {
                if (reader.TokenType != JsonToken.String)
                {
                    reader.Skip();
                    return null;
                }
                var text = (string)reader.Value;
                if (text == "") return null;
                Object found;
                if (text == "#")
                    found = typeof(Component).IsAssignableFrom(type) || type == typeof(GameObject) || type.IsAbstract ? null : (Object)FieldRules.Create(type);
                else if (text[0] == '@')
                    found = Pick(LoadAsset(text.Substring(1), typeof(TextAsset).IsAssignableFrom(type)), type);
                else
                {
                    var t = text == "." ? root?.transform : root?.transform.Find(text);
                    found = t == null ? null : Pick(t.gameObject, type);
                }
                if (found == null) Debug.LogWarning($"Resources/{path}: reference \"{text}\" gives no {type.Name}");
                return found;
            }
        }
    }
}
