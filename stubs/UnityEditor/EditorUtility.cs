// Stand-in for Unity's UnityEditor API, written for this project (XGUI) from its callers; not Unity's code.
// Dialogs and file panels ask UnityEditor.StandIn.EditorHost.Responder (the host program asks on
// standard input, a test answers itself).
using System.IO;
using UnityEditor.StandIn;
using UnityEngine;

namespace UnityEditor
{
    public sealed class EditorUtility
    {
        // With one button the dialog can only end with it.
        public static bool DisplayDialog(string title, string message, string ok)
        {
            EditorHost.Ask("dialog", title, message);
            return true;
        }

        public static bool DisplayDialog(string title, string message, string ok, string cancel)
        {
            string answer = EditorHost.Ask("dialog", title, message).Trim();
            return answer.ToLowerInvariant() == "ok" || answer == ok;
        }

        public static string SaveFolderPanel(string title, string folder, string defaultName)
        {
            return Panel("save-folder", title, Path.Combine(folder ?? "", defaultName ?? ""));
        }

        public static string OpenFolderPanel(string title, string folder, string defaultName)
        {
            return Panel("open-folder", title, Path.Combine(folder ?? "", defaultName ?? ""));
        }

        public static string SaveFilePanel(string title, string directory, string defaultName, string extension)
        {
            return Panel("save-file", title, Path.Combine(directory ?? "", defaultName + "." + extension));
        }

        public static void SetDirty(Object target)
        {
            AssetDatabase.SetDirty(target);
        }

        // The message is where the panel starts. The chosen path comes back absolute with "/"
        // separators (relative answers are taken from the project folder); "" when cancelled.
        static string Panel(string kind, string title, string start)
        {
            string answer = EditorHost.Ask(kind, title, start.Replace('\\', '/')).Trim();
            if (answer.Length == 0 || answer.ToLowerInvariant() == "cancel")
                return "";
            if (!Path.IsPathRooted(answer))
                answer = Path.Combine(EditorHost.ProjectFolder ?? Directory.GetCurrentDirectory(), answer);
            return Path.GetFullPath(answer).Replace('\\', '/').TrimEnd('/');
        }
    }
}
