// Stand-in for the Unity editor application, written for this project (XGUI); not Unity's code.
// Opens a Unity project folder, loads XGUI, runs its start-up methods and reads typed commands, one
// a line, printing what the windows show (see ../../../shared/STANDIN.md, "The start").
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEditor;
using UnityEditor.StandIn;
using UnityEngine;
using UnityEngine.StandIn;

static class Program
{
    static bool s_EndOfInput;

    static int Main(string[] args)
    {
        string project = args.Length > 0 ? args[0] : FindRepositoryRoot();
        EditorHost.Responder = Ask;
        EditorHost.Start(project, LoadXGUI());
        EditorHost.UpdateAll();

        string line;
        while (!s_EndOfInput && (line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0)
                continue;
            if (line == "quit")
                break;
            bool menuWasOpen = EditorHost.MenuItems != null;
            try
            {
                Run(line);
            }
            catch (Exception e)
            {
                Console.WriteLine("error: " + e.Message);
            }
            if (!menuWasOpen && EditorHost.MenuItems != null && !line.StartsWith("show"))
                PrintMenu();
        }
        // As the Unity editor does when it quits, the assets changed in it are written.
        AssetDatabase.SaveAssets();
        return 0;
    }

    // The folder holding XGUI.sln, walking up from the current folder.
    static string FindRepositoryRoot()
    {
        for (var dir = new DirectoryInfo(Directory.GetCurrentDirectory()); dir != null; dir = dir.Parent)
            if (File.Exists(Path.Combine(dir.FullName, "XGUI.sln")))
                return dir.FullName;
        return Directory.GetCurrentDirectory();
    }

    // The XGUI assemblies built beside this program; the runtime one comes first.
    static Assembly[] LoadXGUI()
    {
        return Directory.GetFiles(AppContext.BaseDirectory, "XGUI*.dll")
            .OrderBy(f => Path.GetFileName(f).Contains("Editor") ? 1 : 0)
            .ThenBy(f => f, StringComparer.Ordinal)
            .Select(f => Assembly.Load(AssemblyName.GetAssemblyName(f)))
            .ToArray();
    }

    // A dialog or file panel: its text is printed and the answer is the next input line.
    static string Ask(string kind, string title, string message)
    {
        Console.WriteLine(kind + " \"" + title + "\": " + message);
        string answer = Console.ReadLine();
        if (answer == null)
        {
            s_EndOfInput = true;
            return "";
        }
        return answer.Trim();
    }

    static void Run(string line)
    {
        int space = line.IndexOf(' ');
        string command = space < 0 ? line : line.Substring(0, space);
        string rest = space < 0 ? "" : line.Substring(space + 1).Trim();
        int n;
        switch (command)
        {
            case "menus":
                foreach (string path in EditorHost.Menus)
                    Console.WriteLine(path);
                EditorHost.UpdateAll();
                break;
            case "menu":
                if (!EditorHost.RunMenu(rest))
                    Console.WriteLine("no menu item " + rest);
                break;
            case "windows":
                for (int i = 0; i < EditorHost.Windows.Count; i++)
                {
                    EditorWindow w = EditorHost.Windows[i];
                    Console.WriteLine("#" + i + " " + w.GetType().Name + " \"" + w.titleContent.text + "\"" + (w == EditorHost.Focused ? " (focused)" : "") + " " + w.position.width + "x" + w.position.height);
                }
                EditorHost.UpdateAll();
                break;
            case "focus":
                EditorHost.Focus(int.Parse(rest));
                break;
            case "close":
                EditorHost.Close(int.Parse(rest));
                break;
            case "show":
                if (EditorHost.Focused == null)
                {
                    Console.WriteLine("no window");
                    EditorHost.UpdateAll();
                    break;
                }
                EditorWindow shown = EditorHost.Focused;
                var records = EditorHost.Show();
                Console.WriteLine("[" + shown.titleContent.text + "]");
                Print(records, EditorHost.StateOf(shown));
                if (EditorHost.MenuItems != null)
                    PrintMenu();
                break;
            case "click":
            case "rclick":
                int button = command == "rclick" ? 1 : 0;
                if (int.TryParse(rest, out n))
                    EditorHost.Click(n, button);
                else if (!EditorHost.Click(rest, button))
                    Console.WriteLine("no control \"" + rest + "\"");
                break;
            case "resize":
                var size = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                EditorWindow resized = EditorHost.Windows[int.Parse(size[0])];
                resized.position = new Rect(resized.position.position, new Vector2(float.Parse(size[1], CultureInfo.InvariantCulture), float.Parse(size[2], CultureInfo.InvariantCulture)));
                EditorHost.UpdateAll();
                break;
            case "scroll":
                var wheel = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                EditorHost.Scroll(int.Parse(wheel[0]), float.Parse(wheel[1], CultureInfo.InvariantCulture));
                break;
            case "type":
                EditorHost.Type(rest);
                break;
            case "key":
                var words = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                var key = (KeyCode)Enum.Parse(typeof(KeyCode), words[0], true);
                EditorHost.Key(key, words.Contains("ctrl"), words.Contains("shift"));
                break;
            case "choose":
                bool chosen = int.TryParse(rest, out n) ? EditorHost.Choose(n) : EditorHost.Choose(rest);
                if (!chosen)
                    Console.WriteLine("nothing to choose \"" + rest + "\"");
                break;
            case "drag":
                var asset = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                if (!int.TryParse(asset[0], out n))
                {
                    EditorHost.DragAsset(asset[0], int.Parse(asset[1]), asset.Length > 2 ? int.Parse(asset[2]) : -1);
                    break;
                }
                var d = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).ToArray();
                EditorHost.Drag(d[0], d[1], d.Length > 2 ? d[2] : -1);
                break;
            case "select":
                if (!EditorHost.Select(rest))
                    Console.WriteLine("nothing named " + rest);
                break;
            case "reload":
                EditorHost.Reload();
                break;
            case "game":
                Print(EditorHost.Game(), null);
                break;
            default:
                Console.WriteLine("unknown command " + command);
                EditorHost.UpdateAll();
                break;
        }
    }

    static void Print(List<ControlRecord> records, GUIState state)
    {
        foreach (ControlRecord r in records)
        {
            string value = Format(r);
            Console.WriteLine("#" + r.Index + " " + r.Kind + " \"" + r.Text + "\"" + (value == null ? "" : " = " + value) + (r.InSight ? "" : " (out of sight)"));
            if (state != null && state.OpenPopup == r.Index && r.Options != null)
                for (int i = 0; i < r.Options.Length; i++)
                    Console.WriteLine("    " + i + ": " + r.Options[i]);
        }
    }

    static string Format(ControlRecord r)
    {
        object v = r.Value;
        if (r.Options != null && v is int index)
            return index >= 0 && index < r.Options.Length ? r.Options[index] : index.ToString();
        switch (v)
        {
            case null:
                return null;
            case UnityEngine.Object o:
                return o.name;
            case IFormattable f:
                return f.ToString(null, CultureInfo.InvariantCulture);
            default:
                return v.ToString();
        }
    }

    static void PrintMenu()
    {
        var items = EditorHost.MenuItems;
        Console.WriteLine("menu:");
        for (int i = 0; i < items.Count; i++)
            Console.WriteLine("    " + i + ": " + items[i]);
    }
}
