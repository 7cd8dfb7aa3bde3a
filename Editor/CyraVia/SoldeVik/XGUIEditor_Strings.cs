/*
 * Holds fixed display text for the editor's startup buttons, its empty-state panels and the help
 * for project settings. The strings are compile-time constants, grouped by region and nested
 * static class. Because they are const, C# copies each value into any assembly that uses it, so
 * changing a value takes effect there only after that assembly is rebuilt. Several strings embed
 * color tags and \r\n breaks, which act as formatting only where rich-text rendering is enabled;
 * anywhere else the tags show up as literal characters.
 */
namespace CyraVia.SoldeVik
{
    public static class XGUIEditor_Strings
    {
        #region Startup GUI Strings
        /// <summary>
        /// Each button label keeps its title on the first line and puts a shorter colored caption
        /// after the \r\n break, so one string fills both lines of the button.
        /// </summary>
        public const string BTN_EDITOR_WINDOW = "Editor Window\r\n<color=#ffffff>Editor Windows are great.</color>";

        public const string BTN_INSPECTOR_WINDOW = "Inspector Window\r\n<color=#ffffff>Inspector Windows inspect things.</color>";

        public const string BTN_MONO_BEHAVIOR = "MonoBehavior\r\n<color=#ffffff>MonoBehaviors are compnents you put on game objects.</color>";

        /// <summary>
        /// The doubled \r\n leaves a blank line between the colored heading and the explanatory
        /// paragraph below it.
        /// </summary>
        public const string ELEMENT_INSPECTOR_WINDOW = "<color=#F3AE0C>No Element Selected</color>\r\n\r\nThis is the <color=#F3AE0C>\"Element Inspector\"</color> window. When you select an item from the Hierarchy Window, its details and properties will show up here for you to edit.";

        /// <summary>
        /// Worded for the case where a project exists but holds no elements yet, as opposed to the
        /// general description in HIERARCHY_WINDOW.
        /// </summary>
        public const string HIERARCHY_WINDOW_NO_ELEMENTS = "<color=#F3AE0C>No Elements in Project</color>.\r\nUse the element toolbar to begin adding UI or code elements to your project and they will appear here.";

        public const string HIERARCHY_WINDOW = "This is the <color=#F3AE0C>\"Project Hierarchy</color> window. When you have an active project in the editor the hierarchy of its elements will show up in this window allowing you to select them for editing, move, disable, or delete them.";

        /// <summary>
        /// Of the two preview messages, this one covers having no open project at all, and
        /// PREVIEW_WINDOW_NO_UI covers an open project with no UI elements.
        /// </summary>
        public const string PREVIEW_WINDOW_NO_PROJECT = "No Active Project to display\r\n\r\nThere is no active project to display. Please open or start a new project.";

        public const string PREVIEW_WINDOW_NO_UI = "No UI Elements in Project OnGUI function.\r\n\r\nYou have not added any UI elements to your projects main layout yet. You can add elements to the project from the elements toolbar. Once an element is added it will display here.";
        #endregion

        #region Mono Preview Window
        /// <summary>
        /// Plain help sentences with no markup, one per project setting: name, folder, skin choice,
        /// base skin, menu link, inspector target and GameObject.
        /// </summary>
        public static class LauncherWindow
        {

            public const string PROJECT_NAME_HELP = "The name of the project is important. It is used for generating the folder name for your project and by default that name of the project is used by the source code generated as the name of the class that will be created.";

            public const string PROJECT_PATH_HELP = "This is the folder where a New Folder is created for your project. The name of the created folder will be a 'directory safe' version of the projects name.";

            public const string PROJECT_SKIN_TYPE_HELP = "This determines if your project uses and exisiting guiSkin, or creates a new one.";

            public const string PROJECT_BASE_SKIN_HELP = "If you are creating a new skin this is the skin that will be copied to create your skin. If you are using an exisiting skin this is the skin that will be targeted by your project.";

            public const string PROJECT_MENU_LINK_HELP = "The menu link is used to generate a menu entry in the enity main menu.";

            public const string INSPECTOR_TARGET_HELP = "This is the class type that the inspector will be for.";

            public const string MONO_GAMEOBJECT_HELP = "This is the GameObject you wish to create the project on. If no GameObject is selected, a new one will be created.";

        }

        /// <summary>
        /// Nesting gives qualified names such as
        /// XGUIEditor_Strings.MonoPreviewWindow.NO_CONTROLLER_SELECTED, so constants in different
        /// groups cannot clash.
        /// </summary>
        public static class MonoPreviewWindow
        {
            public const string NO_CONTROLLER_SELECTED = "You do not have a GameObject selected which has a Runtime Controller on it. Select a GameObject with a Runtime Controller on it to begin editing.";
        }

        #endregion
    }
}
