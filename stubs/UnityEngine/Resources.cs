// Stand-in for the Unity engine's Resources and TextAsset. Resources.Load reads the resources
// folder (Host.ResourcesPath): "<path>.json" is a prefab view, or the fields of a ScriptableObject
// asset, and "<path>.txt" (or .json, when a TextAsset is asked for) a text asset. A prefab view:
//   {"name": "View", "active": true, "tag": "Player", "layer": "Player",
//    "components": {"Full.Type.Name": {"field": value, ...}, ...},
//    "children": [ {...}, ... ]}
// Values are read as Serialization.Read describes ("@a/b" refers to an object of the view).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    public static class Resources
    {
        private static readonly Dictionary<(string, bool), Object> s_Loaded = new Dictionary<(string, bool), Object>();
        private static readonly Dictionary<string, Type> s_Types = new Dictionary<string, Type>();

        public static Object Load(string path) => Load(path, typeof(Object));

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

        /// <summary>The asset at the path, loaded once; null when there is none.</summary>
        public static Object Load(string path, Type type)
        {
            var asText = type == typeof(TextAsset);
            if (!s_Loaded.TryGetValue((path, asText), out var asset) || !asset)
            {
                asset = LoadFile(path, type, asText);
                if (asset == null) return null;
                s_Loaded[(path, asText)] = asset;
            }
            if (asset is GameObject go && typeof(Component).IsAssignableFrom(type)) return go.GetComponent(type);
            return type.IsInstanceOfType(asset) ? asset : null;
        }

        private static Object LoadFile(string path, Type type, bool asText)
        {
            var basePath = Path.Combine(Host.ResourcesPath, path);
            var txt = basePath + ".txt";
            var json = basePath + ".json";
            // Only .txt and .json files are read as text here, where Unity also loads other text
            // extensions, such as .bytes, .csv and .xml, as TextAssets.
            if (asText || (!File.Exists(json) && File.Exists(txt)))
            {
                var file = File.Exists(txt) ? txt : json;
                return File.Exists(file) ? new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) } : null;
            }
            if (!File.Exists(json)) return null;
            using var document = JsonDocument.Parse(File.ReadAllText(json));
            if (typeof(ScriptableObject).IsAssignableFrom(type))
            {
                var so = ScriptableObject.CreateInstance(type);
                so.name = Path.GetFileName(path);
                Serialization.ReadInto(so, document.RootElement, null);
                return so;
            }
            return LoadView(document.RootElement);
        }

        private static GameObject LoadView(JsonElement view)
        {
            var components = new List<(Component, JsonElement)>();
            GameObject root;
            Host.s_AssetDepth++;
            try
            {
                root = Build(view, components);
                foreach (var (component, fields) in components) Serialization.ReadInto(component, fields, root);
            }
            finally
            {
                Host.s_AssetDepth--;
            }
            return root;
        }

        private static GameObject Build(JsonElement view, List<(Component, JsonElement)> components)
        {
            var go = new GameObject(view.TryGetProperty("name", out var name) ? name.GetString() : "GameObject");
            if (view.TryGetProperty("active", out var active)) go.m_ActiveSelf = active.GetBoolean();
            if (view.TryGetProperty("tag", out var tag)) go.tag = tag.GetString();
            if (view.TryGetProperty("layer", out var layer))
                go.layer = layer.ValueKind == JsonValueKind.Number ? layer.GetInt32() : LayerMask.NameToLayer(layer.GetString());
            if (view.TryGetProperty("components", out var list))
            {
                foreach (var entry in list.EnumerateObject())
                {
                    var type = FindType(entry.Name);
                    var component = typeof(Transform).IsAssignableFrom(type) && go.transform.GetType() == type
                        ? go.transform
                        : go.AddComponent(type);
                    components.Add((component, entry.Value));
                }
            }
            if (view.TryGetProperty("children", out var children))
            {
                foreach (var child in children.EnumerateArray())
                    Build(child, components).transform.SetParent(go.transform, false);
            }
            return go;
        }

        private static Type FindType(string name)
        {
            if (s_Types.TryGetValue(name, out var found)) return found;
            found = AppDomain.CurrentDomain.GetAssemblies()
                .Select(a => a.GetType(name))
                .FirstOrDefault(t => t != null) ?? throw new TypeLoadException("No component type " + name);
            return s_Types[name] = found;
        }

        internal static void Reset() => s_Loaded.Clear();
    }

    public class TextAsset : Object
    {
        public TextAsset() : this("")
        {
        }

        public TextAsset(string text)
        {
            this.text = text;
        }

        public string text { get; }
        /// <summary>
        /// These are the text encoded again as UTF-8, not the file's raw bytes as in Unity, so a
        /// byte order mark or bytes that are not valid UTF-8 come out changed.
        /// </summary>
        public byte[] bytes => Encoding.UTF8.GetBytes(text);
        public override string ToString() => text;
    }
}
