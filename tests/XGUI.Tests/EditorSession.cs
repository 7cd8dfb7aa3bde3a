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

        public List<ControlRecord> Show(string windowTitle = null) => ShowWindow(windowTitle);

        // Focuses the window with this title (none: the focused one) and returns what it draws.
        public static List<ControlRecord> ShowWindow(string windowTitle = null)
        {
            if (windowTitle != null)
            {
                var windows = EditorHost.Windows.ToList();
                EditorHost.Focus(windows.FindIndex(w => w.titleContent.text == windowTitle));
            }
            return EditorHost.Show();
        }

        // Focuses the first open window of this class; returns its index.
        public static int Focus<T>()
        {
            int index = EditorHost.Windows.ToList().FindIndex(w => w is T);
            EditorHost.Focus(index);
            return index;
        }

        // Clicks the nth control of a window with this kind and text, as drawn now.
        public static void Click(string windowTitle, string kind, string text, int nth = 0)
        {
            EditorHost.Click(ShowWindow(windowTitle).Where(r => r.Kind == kind && (r.Text ?? "") == text).ElementAt(nth).Index);
        }

        // Clicks the nth control of this kind with no text (a field) and types into it.
        public static void ClickAndType(string windowTitle, string kind, int nth, string typed)
        {
            Click(windowTitle, kind, "", nth);
            EditorHost.Type(typed);
        }

        // Clicks the first control with this text drawn after the label.
        public static void ClickAfter(string windowTitle, string label, string text)
        {
            var shown = ShowWindow(windowTitle);
            EditorHost.Click(shown.Skip(shown.FindIndex(r => r.Text == label)).First(r => r.Text == text).Index);
        }

        // Project Variables' Add Parameter: the Create New Field window given this type and name,
        // the field not created yet.
        public static void FillNewField(string type, string name)
        {
            Click("Project Variables", "Button", "Add Parameter");
            Click("Create New Field", "Popup", "");
            EditorHost.Choose(type);
            ClickAndType("Create New Field", "TextField", 0, name);
        }

        // Creates a layout of this type (the Launcher's button) and name from the Launcher;
        // an Inspector layout's target type is set to the first one offered.
        public static void CreateLayout(string type, string name)
        {
            EditorHost.RunMenu("Window/XGUI/Launcher");
            EditorHost.Show();
            EditorHost.Click(type);
            EditorHost.Click(EditorHost.Show().First(r => r.Kind == "TextField").Index);
            EditorHost.Type(name);
            if (EditorHost.Show().Any(r => r.Text == "Set"))
            {
                EditorHost.Click("Set");
                EditorHost.Choose(0);
                EditorHost.Show();
            }
            EditorHost.Click("Create");
            EnlargeWindows();
        }

        // The workspace's panels dock as narrow strips: the user drags them larger.
        public static void EnlargeWindows()
        {
            foreach (var window in EditorHost.Windows)
                window.position = new Rect(window.position.position, new Vector2(Mathf.Max(window.position.width, 400), Mathf.Max(window.position.height, 1100)));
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
