/*
 * Converts between Unity asset paths that begin with "Assets/" and absolute paths under
 * Application.dataPath, turning backslashes into forward slashes before prefix and substring tests
 * so both separator styles compare alike. NormalizeSlashes and EndSlash are the building blocks:
 * GetAppDataPath combines them into a slash-terminated data path, MakeUnityPath strips that prefix
 * off, and UnityToAbsolutePath puts it back on. GetXGUIPath finds the install folder by searching
 * the data folder for a single settings file.
 */
using System;
using System.IO;
using UnityEngine;


#pragma warning disable 219
namespace CyraVia.XGUI.Utilities
{
    public static class PathUtilities
    {

        public static string NormalizeSlashes(string str)
        {
            return str.Replace("\\", "/");
        }

        public static string EndSlash(string str)
        {
            // Reads the last character, so str must be non-empty; a string already ending in '/'
            // is returned unchanged.
            if (str[str.Length - 1] != '/')
                str += "/";

            return str;
        }
        public static string GetAppDataPath()
        {
            string path = Application.dataPath;

            path = EndSlash(NormalizeSlashes(path));

            return path;
        }

        public static bool IsInResourceFolder(string path)
        {
            if (path == null) return false;

            if (path.Length < 1) return false;

            path = NormalizeSlashes(path);


            return (path.IndexOf("Resources/") > -1);
        }

        public static bool IsPathUnityPath(string path)
        {
            // Only a literal "Assets/" prefix counts, so backslash forms must be normalized first,
            // as MakeUnityPath does.
            if (path.StartsWith("Assets/"))
                return true;

            return false;
        }

        public static string MakeUnityPath(string path)
        {
            // Empty input and a bare root slash both map to the asset root.
            if (String.IsNullOrEmpty(path))
                return "Assets/";

            if (path == "/" || path == "\\")
                return "Assets/";

            path = NormalizeSlashes(path);

            if (IsPathUnityPath(path))
                return path;



            // Example: with dataPath "C:/Proj/Assets", normalized is "C:/Proj/Assets/", and
            // "C:/Proj/Assets/UI/a.xml" becomes "Assets/UI/a.xml"; a path that does not start with
            // it throws.
            String normalized = GetAppDataPath();

            if (path.IndexOf(normalized) != 0)
                throw new Exception("Cant make unity path: " + path);

            path = "Assets/" + path.Replace(normalized, "");

            return path;
        }

        public static string GetXGUIPath()
        {
            // Searches every subfolder of the data path; exactly one match is required, and its
            // folder is returned with the platform's own separators.
            string[] settingFile = System.IO.Directory.GetFiles(UnityEngine.Application.dataPath, "xgui.settings", System.IO.SearchOption.AllDirectories);

            if (settingFile.Length == 0)
                throw new Exception("Can not find xgui.settings file. Do you have a bad install?");

            if (settingFile.Length > 1)
                throw new Exception("Multiple copies of xgui.settings detected. Unable to load XGUI");

            return System.IO.Path.GetDirectoryName(settingFile[0]);
        }

        public static string UnityToAbsolutePath(string path)
        {
            // Removes only the leading "Assets/".
            if (IsPathUnityPath(path))
                path = path.Substring("Assets/".Length);

            // Example: "Assets/UI/a.xml" becomes dataPath + "/UI/a.xml"; a path without the prefix
            // is appended as given.
            string fullPath = NormalizeSlashes(UnityEngine.Application.dataPath);

            if (!fullPath.EndsWith("/"))
                fullPath += "/";

            return (fullPath + path);
        }



        public static bool IsPathInUnityProject(string path)
        {
            // Both incoming path together in "straight form"
            path = NormalizeSlashes(path);
            string normalizedDataPath = NormalizeSlashes(Application.dataPath);

            // Check for the containment!
            return path.StartsWith(normalizedDataPath);
        }
    }
}
