// Stand-in for the Unity engine: Resources (text assets from a folder, blank named placeholders for art), TextAsset, AssetBundle and Caching.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        internal byte[] m_Bytes = new byte[0];

        public string text
        {
            get
            {
                int skip = m_Bytes.Length >= 3 && m_Bytes[0] == 0xEF && m_Bytes[1] == 0xBB && m_Bytes[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(m_Bytes, skip, m_Bytes.Length - skip);
            }
        }
    }

    public sealed class Resources
    {
        private static readonly string[] TextExtensions = { ".xml", ".txt", ".json", ".bytes", ".csv" };
        private static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();

        public static Object Load(string path) { return Assets.Load(path, null); }
        public static Object Load(string path, Type systemTypeInstance) { return Assets.Load(path, systemTypeInstance); }

        /// <summary>
        /// Nothing is unloaded here and the operation returned is already done, unlike Unity, which
        /// frees unreferenced assets over the following frames.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() { return AsyncOperation.Done(); }

        internal static class Assets
        {
            internal static Object Load(string path, Type type)
            {
                if (path == null) return null;
                string key = path.ToLowerInvariant() + "|" + (type != null ? type.FullName : "");
                if (s_Cache.TryGetValue(key, out Object cached) && cached != null) return cached;
                Object result = null;
                if (type == null || type == typeof(Object) || type == typeof(TextAsset))
                    result = LoadText(path);
                // A path with no matching text file still gives a blank named placeholder (a
                // GameObject, a component on one, or a bare object), unlike Unity's
                // Resources.Load, which returns null when nothing is at the path; only a request
                // typed as TextAsset can come back null.
                if (result == null && type != typeof(TextAsset))
                    result = Placeholder(path, type ?? PlaceholderType(path));
                if (result != null) s_Cache[key] = result;
                return result;
            }

            internal static void Clear() { s_Cache.Clear(); }

            private static TextAsset LoadText(string path)
            {
                foreach (string ext in TextExtensions)
                {
                    string file = FindFile(UnityPlayer.ResourcesPath, path + ext);
                    if (file == null) continue;
                    var asset = new TextAsset { m_Bytes = File.ReadAllBytes(file) };
                    asset.name = LastSegment(path);
                    return asset;
                }
                return null;
            }

            // The file at that relative path, matching each segment without regard to case (as Unity does).
            private static string FindFile(string root, string relative)
            {
                if (root == null || !Directory.Exists(root)) return null;
                string exact = Path.Combine(root, relative);
                if (File.Exists(exact)) return exact;
                string dir = root;
                string[] parts = relative.Split('/');
                for (int i = 0; i < parts.Length; i++)
                {
                    bool last = i == parts.Length - 1;
                    string match = null;
                    IEnumerable<string> entries = last ? Directory.EnumerateFiles(dir) : Directory.EnumerateDirectories(dir);
                    foreach (string e in entries)
                        if (string.Equals(Path.GetFileName(e), parts[i], StringComparison.OrdinalIgnoreCase)) { match = e; break; }
                    if (match == null) return null;
                    dir = match;
                }
                return dir;
            }

            private static string LastSegment(string path)
            {
                int slash = path.LastIndexOf('/');
                return slash >= 0 ? path.Substring(slash + 1) : path;
            }

            // What an untyped load of that path is, from the game's asset folders: sounds, popup
            // animation clips, textures (texture/, imageIcon/, characterList/c<number>), else a prefab.
            internal static Type PlaceholderType(string path)
            {
                string p = path.ToLowerInvariant();
                string last = LastSegment(p);
                if (p.StartsWith("sound/")) return typeof(AudioClip);
                if (p.Contains("/animation/") || (p.StartsWith("popup/") && last.StartsWith("popup_"))) return typeof(AnimationClip);
                if (p.StartsWith("texture/") || p.StartsWith("imageicon/")) return typeof(Texture2D);
                if (p.StartsWith("characterlist/") && Regex.IsMatch(last, "^c[0-9]")) return typeof(Texture2D);
                return typeof(GameObject);
            }

            private static Object Placeholder(string path, Type type)
            {
                string name = LastSegment(path);
                Object asset;
                if (type == typeof(GameObject))
                    asset = new GameObject(name, true);
                else if (typeof(Component).IsAssignableFrom(type))
                    asset = Engine.AddComponent(new GameObject(name, true), type);
                else if (typeof(Object).IsAssignableFrom(type))
                {
                    asset = (Object)Engine.Create(type);
                    asset.name = name;
                }
                else return null;
                try
                {
                    UnityPlayer.AssetBuilder?.Invoke(path, asset);
                }
                catch (Exception e)
                {
                    Engine.LogException(e, "asset builder");
                }
                return asset;
            }
        }
    }

    public class AssetBundle : Object
    {
        // The asset's path is the bundle name, '/', and the asset name (as in the Resources folder).
        public Object LoadAsset(string name) { return Resources.Assets.Load(this.name + "/" + name, null); }

        /// <summary>
        /// An empty body, unlike Unity, where unloading frees the bundle's data and, with true,
        /// also destroys the objects loaded from it.
        /// </summary>
        public void Unload(bool unloadAllLoadedObjects) { }
    }

    public sealed class Caching
    {
        internal static readonly HashSet<string> s_Cached = new HashSet<string>();

        public static bool ready { get { return true; } }
        public static long maximumAvailableDiskSpace { get; set; }

        public static bool IsVersionCached(string url, int version) { return s_Cached.Contains(url + "#" + version); }
    }
}
