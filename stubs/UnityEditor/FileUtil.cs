// Stand-in for Unity's UnityEditor API, written for this project (XGUI) from its callers; not Unity's code.
using System;
using System.IO;

namespace UnityEditor
{
    public sealed class FileUtil
    {
        // A new file name in the project's Temp folder, relative to the project folder (the
        // editor's working folder).
        public static string GetUniqueTempPathInProject()
        {
            Directory.CreateDirectory("Temp");
            return "Temp/UnityTempFile-" + Guid.NewGuid().ToString("N");
        }
    }
}
