// Stand-in for Unity's UnityEditor API, written for this project (XGUI) from its callers; not Unity's code.
// Assets are the files under Application.dataPath. Asset paths are "Assets/..." relative to the
// project folder (absolute paths are taken too); the GUID of an asset is its asset path. Loaded
// objects are shared with Resources through UnityEngine.StandIn.AssetFiles, so one file is one object.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using Object = UnityEngine.Object;

namespace UnityEditor
{
    public sealed class AssetDatabase
    {
        static readonly HashSet<Object> s_Dirty = new HashSet<Object>();

        // File extensions of the asset types that a "t:" filter names.
        static readonly Dictionary<string, string[]> s_TypeExtensions = new Dictionary<string, string[]>(StringComparer.OrdinalIgnoreCase)
        {
            { "GUISkin", new[] { ".guiskin" } },
            { "Texture2D", new[] { ".png", ".jpg", ".jpeg", ".psd", ".tga" } },
            { "Texture", new[] { ".png", ".jpg", ".jpeg", ".psd", ".tga" } },
            { "GameObject", new[] { ".prefab" } },
            { "Prefab", new[] { ".prefab" } },
        };

        internal static string FullPath(string path)
        {
            if (string.IsNullOrEmpty(path))
                return "";
            path = path.Replace('\\', '/');
            if (Path.IsPathRooted(path))
                return path;
            return Path.GetDirectoryName(Application.dataPath).Replace('\\', '/') + "/" + path;
        }

        internal static void Reset()
        {
            s_Dirty.Clear();
            AssetFiles.Reset();
        }

        internal static void SetDirty(Object target)
        {
            s_Dirty.Add(target);
        }

        // "name t:Type": every name word is part of the file name, and the file is of that type.
        public static string[] FindAssets(string filter)
        {
            if (!Directory.Exists(Application.dataPath))
                return new string[0];
            var words = filter.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            var names = words.Where(w => !w.StartsWith("t:")).ToList();
            var types = words.Where(w => w.StartsWith("t:")).Select(w => w.Substring(2)).ToList();
            var found = new List<string>();
            foreach (string file in Directory.GetFiles(Application.dataPath, "*", SearchOption.AllDirectories))
            {
                string ext = Path.GetExtension(file);
                string name = Path.GetFileNameWithoutExtension(file);
                if (ext == ".meta")
                    continue;
                if (types.Count > 0 && !types.Any(t => s_TypeExtensions.TryGetValue(t, out var exts) && exts.Contains(ext, StringComparer.OrdinalIgnoreCase)))
                    continue;
                if (!names.All(n => name.IndexOf(n, StringComparison.OrdinalIgnoreCase) >= 0))
                    continue;
                found.Add(AssetFiles.ToAssetPath(file));
            }
            // An exact name comes before names that only contain the words.
            string whole = string.Join(" ", names);
            return found.OrderBy(p => string.Equals(Path.GetFileNameWithoutExtension(p), whole, StringComparison.OrdinalIgnoreCase) ? 0 : 1)
                .ThenBy(p => p, StringComparer.Ordinal).ToArray();
        }

        public static string GUIDToAssetPath(string guid)
        {
            return guid;
        }

        public static Object LoadMainAssetAtPath(string assetPath)
        {
            string full = FullPath(assetPath);
            return full.Length == 0 ? null : AssetFiles.Load(full);
        }

        public static Object LoadAssetAtPath(string assetPath, Type type)
        {
            Object asset = LoadMainAssetAtPath(assetPath);
            return asset != null && type.IsInstanceOfType(asset) ? asset : null;
        }

        public static string GetAssetPath(Object assetObject)
        {
            return assetObject == null ? "" : assetObject.StandInAssetPath ?? "";
        }

        // Writes the object to the file, which from then on is that object's asset.
        public static void CreateAsset(Object asset, string path)
        {
            string full = FullPath(path);
            Write(asset, full);
            AssetFiles.Remember(full, asset);
        }

        // False when the source is missing or the destination exists already.
        public static bool CopyAsset(string path, string newPath)
        {
            string from = FullPath(path);
            string to = FullPath(newPath);
            if (!File.Exists(from) || File.Exists(to) || !Directory.Exists(Path.GetDirectoryName(to)))
                return false;
            File.Copy(from, to);
            return true;
        }

        // Assets are read from their files when they are loaded, so there is nothing to import.
        public static void Refresh()
        {
        }

        // Writes every asset marked dirty back to its file.
        public static void SaveAssets()
        {
            foreach (Object asset in s_Dirty.ToList())
                if (asset != null && !string.IsNullOrEmpty(asset.StandInAssetPath))
                    Write(asset, FullPath(asset.StandInAssetPath));
            s_Dirty.Clear();
        }

        // A GUISkin is written whole (AssetFiles.WriteSkin); an image is a copy of the file it came from.
        static void Write(Object asset, string full)
        {
            var skin = asset as GUISkin;
            if (skin != null)
            {
                AssetFiles.WriteSkin(skin, full);
                return;
            }
            string source = FullPath(asset.StandInAssetPath);
            if (source.Length > 0 && File.Exists(source) && Path.GetFullPath(source) != Path.GetFullPath(full))
                File.Copy(source, full, true);
            else if (!File.Exists(full))
                File.WriteAllBytes(full, new byte[0]);
        }
    }
}
