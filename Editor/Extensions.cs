using System.Text.RegularExpressions;
using UnityEngine;
using UnityEditor;

/// <summary>
/// Extension methods shared by the editor windows.
/// </summary>
public static class Extensions
{
    /// <summary>
    /// The main editor window is taken as a 1920 by 1080 area at the screen origin.
    /// </summary>
    private static readonly Rect MainWindowArea = new Rect(0, 0, 1920, 1080);

    /// <summary>
    /// Gives the window the size and places it in the middle of the main window area.
    /// </summary>
    public static void CenterOnMainWin(this EditorWindow window, Vector2 size)
    {
        window.position = new Rect(MainWindowArea.x + (MainWindowArea.width - size.x) / 2,
            MainWindowArea.y + (MainWindowArea.height - size.y) / 2, size.x, size.y);
    }

    /// <summary>
    /// Puts a space before each word that starts with a capital: "MyFieldName" gives
    /// "My Field Name", "GUISkin" gives "GUI Skin".
    /// </summary>
    public static string SplitCamelCase(this string str)
    {
        return Regex.Replace(str, "(?<=[a-z0-9])(?=[A-Z])|(?<=[A-Z])(?=[A-Z][a-z])", " ");
    }
}
