/*
 * Supplies help and description text for layout settings as constants. Being internal, it is
 * visible only inside its own assembly, unlike the public string class alongside it. Most help
 * strings start with a heading, then \r\n, then the explanation, so a single string provides both
 * a title and a body. Nothing here is computed; every value is a literal fixed at compile time.
 */
namespace CyraVia.SoldeVik
{
    internal static class XGUIStrings
    {
        /// <summary>
        /// This is the only string here that wraps its heading in &lt;b&gt; bold tags; the other
        /// headings are plain text.
        /// </summary>
        public const string LayoutName_Help = "<b>Layout Name</b>\r\nThe name of your layout is very important, it is used to generate the name of the source files that are created as well as in dynamic references to variables. Once you set the name of your layout you CAN NOT change it.";

        public const string LayoutFolder = "Layout Folder\r\nThe layout folder is the folder where you want the new layout files to be generated. A new sub-folder will be created to store all of the files for this layout.";

        public const string GUISKinType_Help = "GUI Skin Type:\r\nThis determines if your layout will use a GUISkin or not, and if you are using a GUI Skin if this layout will generate a new skin, or target an existing skin.";

        public const string BaseGUISkin_Help = "Base GUI Skin:\r\nIf you are creating a new GUISkin this is the GUISkin your new skin will be based off of. If you are targeting an exisiting GUISkin this will be the skin your layout uses.";

        public const string WindowBGColor_Help = "Window BG Color:\r\nThis is the background color of the window.";

        public const string WindowBGTexture_Help = "Window BG Texture:\r\nThis is the texture that will be applied to the background of the window based on the Background Texture Style.";

        /// <summary>
        /// The text promises that leaving the field blank creates no menu entry.
        /// </summary>
        public const string MenuLink_Help = "Menu Link\r\nThis field is used to create a MenuItem to launch your editor window. Leaving this field empty will cause a Menu entry to not be created.";

        public const string WindowInstances_Help = "Instances:\r\nThis control is multiple instances of your editor window can be launched or not.";

        public const string DisplayWindowAs_Help = "Display Window As:\r\nThis controls how the visual apperance of the editor when launched via its menu link.";

        public const string WindowMinSize_Help = "Min Size\r\n:This controls the minimum size of the editor window.";

        /// <summary>
        /// The text states a rule: when both maximum values are 0, no upper size limit applies.
        /// </summary>
        public const string WindowMaxSize_Help = "Max Size\r\n:This controls the maxium size of the editor window. If both values are set to 0 no constraint is applied to the maxium size.";

        /// <summary>
        /// The four _Desc strings are single sentences without a heading line, unlike the _Help
        /// strings above them.
        /// </summary>
        public const string EditorWindow_Desc = "Editor Windows are used to create custom tools and interfaces for your project.";

        public const string InspectorWindow_Desc = "Inspector Windows are used to create custom inspectors for a specific class.";

        public const string SceneViewGUI_Desc = "Editor Scene View GUIs are used to create custom interfaces that appear inside the scene view window while in the editor.";

        public const string MonobehaviorGUI_Desc = "Monobehavior GUIs are used to create runtime GUIs that are attached to a GameObject via a Monobehavior.";

        #region File Management Window
        /// <summary>
        /// Phrased as a yes/no question, so it fits a confirmation prompt rather than a plain
        /// notice.
        /// </summary>
        public const string INVALID_IMAGE_LOCATION = "The selected image is not in the layouts resources/images folder. Would you like to create a copy of it there?";
        #endregion
    }
}
