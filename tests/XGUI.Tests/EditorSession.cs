using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CyraVia.SoldeVik;
using UnityEditor.StandIn;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace XGUI.Tests
{
    /// <summary>
    /// Starts the stand-in editor on a copy of the repository's Assets folder in a temporary
    /// folder, as the start program does, and collects what the editor logs.
    /// </summary>
    public class EditorSession
    {
        public readonly string Folder;
        public readonly List<string> Errors = new List<string>();
        public readonly Queue<string> Answers = new Queue<string>();

        public EditorSession()
        {
            Folder = Path.Combine(Path.GetTempPath(), "xgui-test-" + Guid.NewGuid().ToString("N"));
            Copy(Path.Combine(RepositoryRoot(), "Assets"), Path.Combine(Folder, "Assets"));
            EditorHost.Responder = (kind, title, message) => Answers.Count > 0 ? Answers.Dequeue() : "cancel";
            Application.logMessageReceived += (message, trace, type) =>
            {
                if (type == LogType.Error || type == LogType.Exception || type == LogType.Assert)
                    Errors.Add(message);
            };
            EditorHost.Start(Folder, typeof(CyraVia.SoldeVik.XGUI).Assembly, typeof(XGUIEditor).Assembly);
        }

        public string Asset(string relative) => Path.Combine(Folder, relative);

        public List<ControlRecord> Show(string windowTitle = null)
        {
            if (windowTitle != null)
            {
                var windows = EditorHost.Windows.ToList();
                EditorHost.Focus(windows.FindIndex(w => w.titleContent.text == windowTitle));
            }
            return EditorHost.Show();
        }

        public static string RepositoryRoot([System.Runtime.CompilerServices.CallerFilePath] string source = "")
        {
            // Built with --artifacts-path the binaries lie outside the tree; this file does not.
            foreach (var start in new[] { AppContext.BaseDirectory, Path.GetDirectoryName(source) })
            for (var dir = new DirectoryInfo(start); dir != null; dir = dir.Parent)
                if (File.Exists(Path.Combine(dir.FullName, "XGUI.sln")))
                    return dir.FullName;
            throw new DirectoryNotFoundException("XGUI.sln");
        }

        static void Copy(string from, string to)
        {
            Directory.CreateDirectory(to);
            foreach (var file in Directory.GetFiles(from))
                File.Copy(file, Path.Combine(to, Path.GetFileName(file)));
            foreach (var dir in Directory.GetDirectories(from))
                Copy(dir, Path.Combine(to, Path.GetFileName(dir)));
        }
    }
}
