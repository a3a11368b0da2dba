// Stand-in for Unity's Resources: assets read from the Resources folder beside the program (.json prefabs and data, .txt/.bytes text) and blank placeholders for art; a mixer snapshot's mixer is the placeholder of its folder.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public sealed class Resources
    {
        private static readonly string[] s_extensions = { ".json", ".txt", ".bytes" };
        private static readonly Dictionary<string, Object> s_assets = new Dictionary<string, Object>();
        private static readonly Dictionary<string, Object> s_placeholders = new Dictionary<string, Object>();
        private static Dictionary<string, string> s_files;

        private static string Root
        {
            get { return Path.Combine(AppContext.BaseDirectory, "Resources"); }
        }

        private static string Key(string path)
        {
            return path.Replace('\\', '/').Trim('/').ToLowerInvariant();
        }

        private static Dictionary<string, string> Files
        {
            get
            {
                if (s_files == null)
                {
                    s_files = new Dictionary<string, string>();
                    if (Directory.Exists(Root))
                    {
                        foreach (string extension in s_extensions)
                        {
                            foreach (string file in Directory.GetFiles(Root, "*" + extension, SearchOption.AllDirectories))
                            {
                                string relative = Path.GetRelativePath(Root, file);
                                string key = Key(relative.Substring(0, relative.Length - extension.Length));
                                if (!s_files.ContainsKey(key))
                                {
                                    s_files[key] = file;
                                }
                            }
                        }
                    }
                }
                return s_files;
            }
        }

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static T Load<T>(string path) where T : Object
        {
            return (T)Load(path, typeof(T));
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            string key = Key(path);
            Object asset = AsType(LoadAsset(key, systemTypeInstance), systemTypeInstance);
            // Where Unity's Load returns null for a path with no asset, this stub makes a blank
            // engine art asset named after the last path segment and caches it per path and type,
            // so repeated loads give the same object.
            if (asset == null && IsArt(systemTypeInstance))
            {
                string placeholderKey = key + "|" + systemTypeInstance.FullName;
                if (!s_placeholders.TryGetValue(placeholderKey, out asset))
                {
                    asset = (Object)Activator.CreateInstance(systemTypeInstance, true);
                    string trimmed = path.Replace('\\', '/').Trim('/');
                    asset.name = trimmed.Substring(trimmed.LastIndexOf('/') + 1);
                    s_placeholders[placeholderKey] = asset;
                    Audio.AudioMixerSnapshot snapshot = asset as Audio.AudioMixerSnapshot;
                    if (snapshot != null)
                    {
                        snapshot.audioMixer = Load<Audio.AudioMixer>(trimmed.Substring(0, Math.Max(0, trimmed.LastIndexOf('/'))));
                    }
                }
            }
            return asset;
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            string folder = Key(path);
            List<string> paths = new List<string>();
            foreach (KeyValuePair<string, string> file in Files)
            {
                if (folder.Length == 0 || file.Key.StartsWith(folder + "/", StringComparison.Ordinal))
                {
                    paths.Add(file.Value);
                }
            }
            paths.Sort(StringComparer.Ordinal);
            List<T> result = new List<T>();
            foreach (string file in paths)
            {
                string relative = Path.GetRelativePath(Root, file);
                T asset = AsType(LoadAsset(Key(relative.Substring(0, relative.Length - Path.GetExtension(file).Length)), typeof(T)), typeof(T)) as T;
                if (asset != null)
                {
                    result.Add(asset);
                }
            }
            return result.ToArray();
        }

        private static bool IsArt(Type type)
        {
            return typeof(Object).IsAssignableFrom(type) && SerializedFields.IsEngineAssembly(type) && !type.IsAbstract
                && type != typeof(Object) && type != typeof(GameObject) && type != typeof(TextAsset)
                && !typeof(Component).IsAssignableFrom(type) && !typeof(ScriptableObject).IsAssignableFrom(type);
        }

        private static Object AsType(Object asset, Type type)
        {
            if (asset == null || type.IsInstanceOfType(asset))
            {
                return asset;
            }
            GameObject prefab = asset as GameObject;
            if (prefab != null && typeof(Component).IsAssignableFrom(type))
            {
                return prefab.GetComponent(type);
            }
            return null;
        }

        private static Object LoadAsset(string key, Type requested)
        {
            Object asset;
            if (s_assets.TryGetValue(key, out asset))
            {
                return asset;
            }
            string file;
            if (!Files.TryGetValue(key, out file))
            {
                return null;
            }
            string name = Path.GetFileNameWithoutExtension(file);
            if (!file.EndsWith(".json", StringComparison.Ordinal))
            {
                asset = new TextAsset(name, File.ReadAllBytes(file));
                s_assets[key] = asset;
                return asset;
            }
            JObject json = JObject.Parse(File.ReadAllText(file));
            return ResourcesJsonReader.ReadAsset(json, name, typeof(Component).IsAssignableFrom(requested) ? typeof(Object) : requested, a => s_assets[key] = a);
        }

        internal static void DropCache()
        {
            s_assets.Clear();
            s_placeholders.Clear();
            s_files = null;
        }
    }
}
