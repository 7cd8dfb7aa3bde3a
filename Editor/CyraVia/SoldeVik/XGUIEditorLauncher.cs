/*
 * Draws a fixed 600x600 editor utility window with three jobs: creating a project from one of the
 * registered project types, loading an existing layout file, and showing editor settings. The
 * static `myWindow` tracks the single launcher. `mnuCreateSingleWindow` and `ShowState` open or
 * reuse it and choose the view through `viewState`. Each `OnGUI` pass first calls `GUISetup`,
 * which loads the skin, textures, rects and option arrays that the Display methods read, and does
 * this once until `IsGUISetup` is cleared. It then draws the background, the scrolling content for
 * the current view, the top and bottom button panels and the help links. Creating or loading sets
 * `_ShouldClose`, and the next `Update` closes the window; `OnDestroy` destroys any project left
 * unfinished.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEditor;
using CyraVia.SoldeVik; using CyraVia.SoldeVik.Utilities;

namespace CyraVia.SoldeVik
{
    /// <summary>
    /// The rects, textures and layout option arrays below stay at their defaults (zero rects, null
    /// arrays and textures) until GUISetup has run the matching Setup_ method, so nothing may draw
    /// before GUISetup is called.
    /// </summary>
    public class XGUIEditorLauncher : EditorWindow
    {
        /// <summary>
        /// Setup_DrawBackground loads this path with LoadMainAssetAtPath; the `as Texture2D` cast
        /// leaves DrawBackground_Content_Image null when the asset there is not a Texture2D.
        /// </summary>
        public string DrawBackground_Content_Image_Path = "Assets/XGUI/Resources/XGUI/Images/UI Backgrounds/LauncherBG_XGUI.png";
        public Texture2D DrawBackground_Content_Image;
        /// <summary>
        /// Set to the whole 600x600 window from the origin, matching the fixed min and max size
        /// given when the window is opened.
        /// </summary>
        private Rect DrawBackground_Rect;
        /// <summary>
        /// Each *_LayoutOptions array is assigned only by the Setup_ method of the same name, as a
        /// list of GUILayout width and height options turned into an array.
        /// </summary>
        public GUILayoutOption[] DrawBackground_LayoutOptions;
        /// <summary>
        /// Content area at (18,200), 375 wide and 350 tall, so it spans y 200 to 550. The scroll
        /// view whose contents follow viewState lives inside it.
        /// </summary>
        private Rect mainContentPanel_Rect;
        public GUILayoutOption[] mainContentPanel_LayoutOptions;
        /// <summary>
        /// Strip at y 570 with height 30, so it ends at 600, the bottom edge of the fixed-size
        /// window.
        /// </summary>
        private Rect BottomButtonPanel_Rect;
        public GUILayoutOption[] BottomButtonPanel_LayoutOptions;
        public GUILayoutOption[] pnlCreateDetails_LayoutOptions;
        public GUILayoutOption[] DisplayValidationString_LayoutOptions;
        public GUILayoutOption[] pnlLayoutName_LayoutOptions;
        public GUILayoutOption[] lblNewLayoutName_LayoutOptions;
        public GUILayoutOption[] pnlLayoutPath_LayoutOptions;
        public GUILayoutOption[] lblLayoutPath_LayoutOptions;
        public GUILayoutOption[] lblNewLayoutPath_LayoutOptions;
        public GUILayoutOption[] btnSelectLayoutFolder_LayoutOptions;
        public GUILayoutOption[] pnlSkinType_LayoutOptions;
        public GUILayoutOption[] lblSkinType_LayoutOptions;
        public GUILayoutOption[] pnlBaseSkin_LayoutOptions;
        public GUILayoutOption[] lblBaseSkin_LayoutOptions;
        public GUILayoutOption[] Label_1116_LayoutOptions;
        public GUILayoutOption[] Text_Field_1117_LayoutOptions;
        public GUILayoutOption[] lblTargetType_LayoutOptions;
        public string btnCreateEditor_Content_Image_Path = "Assets/XGUI/Resources/XGUI/Images/UI Icons/gear-icon.png";
        public Texture2D btnCreateEditor_Content_Image;
        public GUILayoutOption[] btnCreateEditor_LayoutOptions;
        /// <summary>
        /// All four channels are 255, which is opaque white.
        /// </summary>
        public Color32 btnCreateInspector_ContentColor = new Color32((byte)255, (byte)255, (byte)255, (byte)255);
        public string btnCreateInspector_Content_Image_Path = "Assets/XGUI/Resources/XGUI/Images/UI Icons/gear-icon.png";
        public Texture2D btnCreateInspector_Content_Image;
        public GUILayoutOption[] btnCreateInspector_LayoutOptions;
        public Color32 btnCreateInspector_212Clone_212_ContentColor = new Color32((byte)255, (byte)255, (byte)255, (byte)255);
        public string btnCreateInspector_212Clone_212_Content_Image_Path = "Assets/XGUI/Resources/XGUI/Images/UI Icons/gear-icon.png";
        public Texture2D btnCreateInspector_212Clone_212_Content_Image;
        public GUILayoutOption[] btnCreateInspector_212Clone_212_LayoutOptions;
        public GUILayoutOption[] lblTypeSpacer_LayoutOptions;
        public GUILayoutOption[] Label_831_LayoutOptions;
        /// <summary>
        /// Right-hand column at x 410 with width 180, ending at 590, beside the content area that
        /// ends at x 393.
        /// </summary>
        private Rect pnlHelpLinks_Rect;
        public GUILayoutOption[] pnlHelpLinks_LayoutOptions;
        public string btnLayoutEntry_Content_Image_Path = "Assets/XGUI/Resources/XGUI/Images/UI Icons/gear-icon.png";
        public Texture2D btnLayoutEntry_Content_Image;
        public GUILayoutOption[] btnLayoutEntry_LayoutOptions;
        public GUILayoutOption[] pnlSettings_LayoutOptions;
        public GUILayoutOption[] lblXGUISettings_LayoutOptions;
        public GUILayoutOption[] lblVersion_LayoutOptions;
        public GUILayoutOption[] lblAutosave_LayoutOptions;
        public GUILayoutOption[] lblAutosaveTimer_LayoutOptions;
        public GUILayoutOption[] Int_Field_366_LayoutOptions;
        public GUILayoutOption[] lblDefaultLayoutFolder_LayoutOptions;
        public GUILayoutOption[] lblDefaultLayoutPath_LayoutOptions;
        public GUILayoutOption[] btnSetLayoutFolder_LayoutOptions;
        public GUILayoutOption[] lblActiveSkin_LayoutOptions;
        /// <summary>
        /// Strip at y 150 with height 30, ending at 180, just above the content area that starts at
        /// y 200.
        /// </summary>
        private Rect TopButtonPanel_Rect;
        public GUILayoutOption[] TopButtonPanel_LayoutOptions;
        /// <summary>
        /// Scroll offset of the content area. BeginScrollView returns the updated offset each pass
        /// and it is stored back here, so the scroll position carries from one OnGUI call to the
        /// next.
        /// </summary>
        protected Vector2 CreateLayoutPos;
        protected bool AreSettingsInvalid = false;
        /// <summary>
        /// Holds the answer to the most recent confirm dialog in DisplayLoadLayout.
        /// </summary>
        protected bool ConfirmLoadLayout = false;
        /// <summary>
        /// Set during OnGUI by the create and load paths; Update then calls Close, so the window is
        /// not closed in the middle of the drawing pass that asked for it.
        /// </summary>
        protected bool _ShouldClose = false;
        // 0 = create
        // 1 = load
        // 2 = settings
        // 3 = update check
        // 4 = type create details
        private int viewState = 0;
        /// <summary>
        /// Passed unchanged to AddDefaultType by btnAddDefaultType_Click; it starts as an empty
        /// string.
        /// </summary>
        protected string newDefaultTypeStr = "";
        protected string NewLayoutName = "";
        protected XGUI.GUISkinType NewSkinType = XGUI.GUISkinType.UseExisting;
        protected string NewWindowMenuLink = "";
        protected string NewLayoutFolder = "";
        /// <summary>
        /// Project being built in the create-details view. Created in DisplayCreatePanel, handed
        /// off when Create succeeds, and otherwise destroyed by DisplayCreatePanel or OnDestroy.
        /// </summary>
        private IProject _NewProject;
        public IProject NewProject
        {
            get { return _NewProject; }
            // Assigning a non-null project also takes its Settings.TypeData as the selected type.
            // Assigning null leaves _SelectedType as it was, and the old project is replaced
            // without Destroy being called.
            set
            {
                _NewProject = value;
                if (_NewProject != null)
                {
                    _SelectedType = _NewProject.Settings.TypeData;
                }
            }
        }
        /// <summary>
        /// Type whose controller draws and validates the new project. When it is null,
        /// DisplayCreateDetails falls back to view 0.
        /// </summary>
        private ProjectTypes.ProjectTypeData _SelectedType;
        public ProjectTypes.ProjectTypeData SelectedType
        {
            get { return _SelectedType; }
        }
        /// <summary>
        /// Searched for with a " t:GUISkin" type filter in GUISetup; a null or empty name skips
        /// loading, and GUI.skin is then left untouched.
        /// </summary>
        protected string _GUISkinName = "XGUISkin";
        protected GUISkin _MyGUISkin;

        /// <summary>
        /// Opens the launcher, or reuses it if open, always on the create view (state 0), and
        /// forces the GUI resources to be rebuilt.
        /// </summary>
        [MenuItem("/Window/XGUI/Launcher")]
        public static void mnuCreateSingleWindow()
        {
            // Null on the first open, after a script reload clears the static, or once the window
            // has been destroyed, since Unity's == compares destroyed objects equal to null.
            if (myWindow == null)
            {
                // The `true` argument asks GetWindow for a utility window. Setting minSize and
                // maxSize to the same 600x600 fixes the size that every hard-coded rect assumes.
                myWindow = EditorWindow.GetWindow<XGUIEditorLauncher>(true, "XGUI Launcher");
                myWindow.minSize = new Vector2(600, 600);
                myWindow.maxSize = new Vector2(600, 600);
                myWindow._ShouldClose = false;
                myWindow.CenterOnMainWin(new Vector2(600, 600));
                myWindow.ShowUtility();
            }
            else
            {
                myWindow.minSize = new Vector2(600, 600);
                myWindow.maxSize = new Vector2(600, 600);
                myWindow.CenterOnMainWin(new Vector2(600, 600));
                myWindow._ShouldClose = false;
                myWindow.ShowUtility();
            }

            myWindow.viewState = 0;
            // Clearing the flag makes the next GUISetup reload the skin, textures, rects and
            // option arrays.
            IsGUISetup = false;
        }

        /// <summary>
        /// Opens or reuses the launcher like the menu item, but shows the view the caller passes
        /// and returns the window. State 4 needs _SelectedType to be set beforehand, or
        /// DisplayCreateDetails drops back to 0. Values outside 0 to 4 draw an empty content area.
        /// IsGUISetup is not cleared here, and this GetWindow overload passes no utility flag.
        /// </summary>
        public static XGUIEditorLauncher ShowState(int state)
        {
            if (myWindow == null)
            {
                myWindow = EditorWindow.GetWindow<XGUIEditorLauncher>("XGUI Launcher");
                myWindow.minSize = new Vector2(600, 600);
                myWindow.maxSize = new Vector2(600, 600);
                myWindow._ShouldClose = false;
                myWindow.CenterOnMainWin(new Vector2(600, 600));
                myWindow.ShowUtility();
            }
            else
            {
                myWindow.minSize = new Vector2(600, 600);
                myWindow.maxSize = new Vector2(600, 600);
                myWindow.CenterOnMainWin(new Vector2(600, 600));
                myWindow._ShouldClose = false;
                myWindow.ShowUtility();
            }
            myWindow.viewState = state;

            return myWindow;
        }

        /// <summary>
        /// The one launcher instance that the static open methods reuse.
        /// </summary>
        private static XGUIEditorLauncher myWindow;
        /// <summary>
        /// Rebuilt from ProjectTypes.GetTypeList on every OnGUI pass while the create view is
        /// shown; only DisplayCreatePanel reads it.
        /// </summary>
        private List<ProjectTypes.ProjectTypeData> TypeList;

        /// <summary>
        /// Static, so one flag covers all instances. mnuCreateSingleWindow and RecoverFromRecompile
        /// set it back to false to force a rebuild.
        /// </summary>
        private static bool IsGUISetup = false;

        /// <summary>
        /// One-time setup, guarded by IsGUISetup, of everything the Display methods read; the
        /// active skin is still applied on every call.
        /// </summary>
        public void GUISetup()
        {
            if (!IsGUISetup)
            {
                IsGUISetup = true;
                if (!string.IsNullOrEmpty(_GUISkinName))
                {
                    // FindAssets matches by name and type; the first GUID found is turned into an
                    // asset path and loaded as a GUISkin.
                    string skinGUID = UnityEditor.AssetDatabase.FindAssets((_GUISkinName + " t:GUISkin"))[0];
                    _MyGUISkin = UnityEditor.AssetDatabase.LoadAssetAtPath(UnityEditor.AssetDatabase.GUIDToAssetPath(skinGUID), typeof(GUISkin)) as GUISkin;
                }
                // These calls only fill fields and do not depend on each other, so their order has
                // no effect.
                Setup_DrawBackground();
                Setup_mainContentPanel();
                Setup_BottomButtonPanel();
                Setup_DisplayValidationString();
                Setup_lblNewLayoutName();
                Setup_lblLayoutPath();
                Setup_lblNewLayoutPath();
                Setup_btnSelectLayoutFolder();
                Setup_pnlBaseSkin();
                Setup_lblBaseSkin();
                Setup_Label_1116();
                Setup_Text_Field_1117();
                Setup_lblTargetType();
                Setup_btnCreateEditor();
                Setup_btnCreateInspector();
                Setup_btnCreateInspector_212Clone_212();
                Setup_lblTypeSpacer();
                Setup_Label_831();
                Setup_pnlHelpLinks();
                Setup_btnLayoutEntry();
                Setup_pnlSettings();
                Setup_lblXGUISettings();
                Setup_lblVersion();
                Setup_lblAutosave();
                Setup_lblAutosaveTimer();
                Setup_Int_Field_366();
                Setup_lblDefaultLayoutFolder();
                Setup_lblDefaultLayoutPath();
                Setup_btnSetLayoutFolder();
                Setup_lblActiveSkin();
                Setup_TopButtonPanel();
            }
            // Outside the one-time block, so each OnGUI pass draws with the loaded skin whenever
            // one was found.
            if (_MyGUISkin != null) GUI.skin = _MyGUISkin;
        }

        /// <summary>
        /// Runs the deferred close requested through _ShouldClose. Otherwise it repaints while the
        /// launcher has focus, so the GUI keeps redrawing without input events.
        /// </summary>
        public void Update()
        {
            if (_ShouldClose)
            {
                Close();
            }
            else
            {
                if (UnityEditor.EditorWindow.focusedWindow == this) Repaint();
            }
        }

        /// <summary>
        /// Destroys a project that was started but never finished. The successful Create path nulls
        /// _NewProject first, so a registered project survives the close.
        /// </summary>
        public void OnDestroy()
        {
            if (_NewProject != null) _NewProject.Destroy();
            _NewProject = null;
        }

        /// <summary>
        /// GUISetup comes first because every later call reads the rects, option arrays and
        /// textures it assigns.
        /// </summary>
        public void OnGUI()
        {
            this.GUISetup();
            // Drawn before everything else so the panels and buttons that follow appear on top of
            // the background.
            GUI.DrawTexture(this.DrawBackground_Rect, this.DrawBackground_Content_Image);
            GUILayout.BeginArea(this.mainContentPanel_Rect);
            GUI.SetNextControlName(("createLayoutScrollView_68"));
            // Both scrollbars are turned off (false, false); Unity shows a bar only when the
            // content overflows the 350-pixel-high area.
            CreateLayoutPos = GUILayout.BeginScrollView(CreateLayoutPos, false, false);
            if (viewState == 0)
            {
                // Refetched on every pass of the create view, before DisplayCreatePanel indexes
                // into it.
                TypeList = ProjectTypes.GetTypeList();
                DisplayCreatePanel();
            }
            if (viewState == 1)
            {
                DisplayLoadLayout();
            }
            if (viewState == 2)
            {
                DisplaySettingsPanel();
            }
            // The update-check view draws nothing in the content area.
            if (viewState == 3)
            {
            }
            if (viewState == 4)
            {
                DisplayCreateDetails();
            }
            // Closes the scroll view and the area opened above. The Begin and End calls must pair
            // up even when a view returns early, as DisplayCreateDetails does.
            GUILayout.EndScrollView();

            GUILayout.EndArea();

            // These panels use their own fixed rects outside the content area, so they are drawn
            // after it has been closed.
            this.DisplayTopButtonPanel();
            this.DisplayBottomButtonPanel();

            this.DisplayHelpLinks();
        }
        /// <summary>
        /// Each Setup_ method builds a list of GUILayout options and stores it as an array; the
        /// ones with a Rect or a texture also fill those here.
        /// </summary>
        private void Setup_DrawBackground()
        {
            this.DrawBackground_Content_Image = UnityEditor.AssetDatabase.LoadMainAssetAtPath(this.DrawBackground_Content_Image_Path) as Texture2D;
            this.DrawBackground_Rect = new Rect(new Vector2(0f, 0f), new Vector2(600f, 600f));
            List<GUILayoutOption> guiLayoutOptions = new List<GUILayoutOption>();
            guiLayoutOptions.Add(GUILayout.Width(600f));
            guiLayoutOptions.Add(GUILayout.Height(600f));
            this.DrawBackground_LayoutOptions = guiLayoutOptions.ToArray();
        }

        private void Setup_mainContentPanel()
        {
            // Its width and height options repeat the rect's 375x350 size.
            this.mainContentPanel_Rect = new Rect(new Vector2(18f, 200f), new Vector2(375f, 350f));
            List<GUILayoutOption> guiLayoutOptions = new List<GUILayoutOption>();
            guiLayoutOptions.Add(GUILayout.Width(375f));
            guiLayoutOptions.Add(GUILayout.Height(350f));
            this.mainContentPanel_LayoutOptions = guiLayoutOptions.ToArray();
        }

        private void Setup_BottomButtonPanel()
        {
            this.BottomButtonPanel_Rect = new Rect(new Vector2(0f, 570f), new Vector2(600f, 30f));
            List<GUILayoutOption> guiLayoutOptions = new List<GUILayoutOption>();
            guiLayoutOptions.Add(GUILayout.Width(600f));
            guiLayoutOptions.Add(GUILayout.Height(30f));
            this.BottomButtonPanel_LayoutOptions = guiLayoutOptions.ToArray();
        }

        /// <summary>
        /// The Setup_ methods from here down to Setup_lblActiveSkin set only a width or a height,
        /// except the panel and image ones, which also assign a rect or a texture.
        /// </summary>
        private void Setup_DisplayValidationString()
        {
            List<GUILayoutOption> guiLayoutOptions = new List<GUILayoutOption>();
            guiLayoutOptions.Add(GUILayout.Width(300f));
            this.DisplayValidationString_LayoutOptions = guiLayoutOptions.ToArray();
        }
        private void Setup_lblNewLayoutName()
        {
            List<GUILayoutOption> guiLayoutOptions = new List<GUILayoutOption>();
            guiLayoutOptions.Add(GUILayout.Width(80f));
            this.lblNewLayoutName_LayoutOptions = guiLayoutOptions.ToArray();
        }
        private void Setup_lblLayoutPath()
        {
            List<GUILayoutOption> guiLayoutOptions = new List<GUILayoutOption>();
            guiLayoutOptions.Add(GUILayout.Width(80f));
            this.lblLayoutPath_LayoutOptions = guiLayoutOptions.ToArray();
        }

        private void Setup_lblNewLayoutPath()
        {
            List<GUILayoutOption> guiLayoutOptions = new List<GUILayoutOption>();
            guiLayoutOptions.Add(GUILayout.Width(200f));
            this.lblNewLayoutPath_LayoutOptions = guiLayoutOptions.ToArray();
        }

        private void Setup_btnSelectLayoutFolder()
        {
            List<GUILayoutOption> guiLayoutOptions = new List<GUILayoutOption>();
            guiLayoutOptions.Add(GUILayout.Width(60f));
            this.btnSelectLayoutFolder_LayoutOptions = guiLayoutOptions.ToArray();
        }

        private void Setup_pnlBaseSkin()
        {
            List<GUILayoutOption> guiLayoutOptions = new List<GUILayoutOption>();
            guiLayoutOptions.Add(GUILayout.Height(26f));
            this.pnlBaseSkin_LayoutOptions = guiLayoutOptions.ToArray();
        }

        private void Setup_lblBaseSkin()
        {
            List<GUILayoutOption> guiLayoutOptions = new List<GUILayoutOption>();
            guiLayoutOptions.Add(GUILayout.Width(80f));
            this.lblBaseSkin_LayoutOptions = guiLayoutOptions.ToArray();
        }

        private void Setup_Label_1116()
        {
            List<GUILayoutOption> guiLayoutOptions = new List<GUILayoutOption>();
            guiLayoutOptions.Add(GUILayout.Width(80f));
            this.Label_1116_LayoutOptions = guiLayoutOptions.ToArray();
        }

        private void Setup_Text_Field_1117()
        {
            List<GUILayoutOption> guiLayoutOptions = new List<GUILayoutOption>();
            guiLayoutOptions.Add(GUILayout.Width(270f));
            this.Text_Field_1117_LayoutOptions = guiLayoutOptions.ToArray();
        }

        private void Setup_lblTargetType()
        {
            List<GUILayoutOption> guiLayoutOptions = new List<GUILayoutOption>();
            guiLayoutOptions.Add(GUILayout.Width(80f));
            this.lblTargetType_LayoutOptions = guiLayoutOptions.ToArray();
        }

        private void Setup_btnCreateEditor()
        {
            // The fallback icon in DisplayCreatePanel for types whose IconPath is null or empty.
            this.btnCreateEditor_Content_Image = UnityEditor.AssetDatabase.LoadMainAssetAtPath(this.btnCreateEditor_Content_Image_Path) as Texture2D;
            List<GUILayoutOption> guiLayoutOptions = new List<GUILayoutOption>();
            guiLayoutOptions.Add(GUILayout.Width(350f));
            guiLayoutOptions.Add(GUILayout.Height(80f));
            this.btnCreateEditor_LayoutOptions = guiLayoutOptions.ToArray();
        }

        private void Setup_btnCreateInspector()
        {
            this.btnCreateInspector_Content_Image = UnityEditor.AssetDatabase.LoadMainAssetAtPath(this.btnCreateInspector_Content_Image_Path) as Texture2D;
            List<GUILayoutOption> guiLayoutOptions = new List<GUILayoutOption>();
            guiLayoutOptions.Add(GUILayout.Width(350f));
            guiLayoutOptions.Add(GUILayout.Height(80f));
            this.btnCreateInspector_LayoutOptions = guiLayoutOptions.ToArray();
        }

        private void Setup_btnCreateInspector_212Clone_212()
        {
            this.btnCreateInspector_212Clone_212_Content_Image = UnityEditor.AssetDatabase.LoadMainAssetAtPath(this.btnCreateInspector_212Clone_212_Content_Image_Path) as Texture2D;
            List<GUILayoutOption> guiLayoutOptions = new List<GUILayoutOption>();
            guiLayoutOptions.Add(GUILayout.Width(350f));
            guiLayoutOptions.Add(GUILayout.Height(80f));
            this.btnCreateInspector_212Clone_212_LayoutOptions = guiLayoutOptions.ToArray();
        }

        private void Setup_lblTypeSpacer()
        {
            List<GUILayoutOption> guiLayoutOptions = new List<GUILayoutOption>();
            guiLayoutOptions.Add(GUILayout.Height(20f));
            this.lblTypeSpacer_LayoutOptions = guiLayoutOptions.ToArray();
        }

        private void Setup_Label_831()
        {
            List<GUILayoutOption> guiLayoutOptions = new List<GUILayoutOption>();
            guiLayoutOptions.Add(GUILayout.Width(120f));
            this.Label_831_LayoutOptions = guiLayoutOptions.ToArray();
        }

        private void Setup_pnlHelpLinks()
        {
            // Matches the rect with width 180 and height 250, so it spans y 200 to 450.
            this.pnlHelpLinks_Rect = new Rect(new Vector2(410f, 200f), new Vector2(180f, 250f));
            List<GUILayoutOption> guiLayoutOptions = new List<GUILayoutOption>();
            guiLayoutOptions.Add(GUILayout.Width(180f));
            guiLayoutOptions.Add(GUILayout.Height(250f));
            this.pnlHelpLinks_LayoutOptions = guiLayoutOptions.ToArray();
        }

        private void Setup_btnLayoutEntry()
        {
            // Icon shown on every layout-file button in DisplayLoadLayout.
            this.btnLayoutEntry_Content_Image = UnityEditor.AssetDatabase.LoadMainAssetAtPath(this.btnLayoutEntry_Content_Image_Path) as Texture2D;
            List<GUILayoutOption> guiLayoutOptions = new List<GUILayoutOption>();
            guiLayoutOptions.Add(GUILayout.Width(350f));
            guiLayoutOptions.Add(GUILayout.Height(20f));
            this.btnLayoutEntry_LayoutOptions = guiLayoutOptions.ToArray();
        }

        private void Setup_pnlSettings()
        {
            List<GUILayoutOption> guiLayoutOptions = new List<GUILayoutOption>();
            guiLayoutOptions.Add(GUILayout.Width(360f));
            this.pnlSettings_LayoutOptions = guiLayoutOptions.ToArray();
        }

        private void Setup_lblXGUISettings()
        {
            List<GUILayoutOption> guiLayoutOptions = new List<GUILayoutOption>();
            // ExpandWidth(true) lets the settings header fill the 360-pixel-wide settings column
            // set in Setup_pnlSettings.
            guiLayoutOptions.Add(GUILayout.ExpandWidth(true));
            this.lblXGUISettings_LayoutOptions = guiLayoutOptions.ToArray();
        }

        private void Setup_lblVersion()
        {
            List<GUILayoutOption> guiLayoutOptions = new List<GUILayoutOption>();
            guiLayoutOptions.Add(GUILayout.Width(150f));
            this.lblVersion_LayoutOptions = guiLayoutOptions.ToArray();
        }

        private void Setup_lblAutosave()
        {
            List<GUILayoutOption> guiLayoutOptions = new List<GUILayoutOption>();
            guiLayoutOptions.Add(GUILayout.Width(150f));
            this.lblAutosave_LayoutOptions = guiLayoutOptions.ToArray();
        }

        private void Setup_lblAutosaveTimer()
        {
            List<GUILayoutOption> guiLayoutOptions = new List<GUILayoutOption>();
            guiLayoutOptions.Add(GUILayout.Width(150f));
            this.lblAutosaveTimer_LayoutOptions = guiLayoutOptions.ToArray();
        }

        private void Setup_Int_Field_366()
        {
            List<GUILayoutOption> guiLayoutOptions = new List<GUILayoutOption>();
            guiLayoutOptions.Add(GUILayout.Width(40f));
            this.Int_Field_366_LayoutOptions = guiLayoutOptions.ToArray();
        }

        private void Setup_lblDefaultLayoutFolder()
        {
            List<GUILayoutOption> guiLayoutOptions = new List<GUILayoutOption>();
            guiLayoutOptions.Add(GUILayout.Width(150f));
            this.lblDefaultLayoutFolder_LayoutOptions = guiLayoutOptions.ToArray();
        }

        private void Setup_lblDefaultLayoutPath()
        {
            List<GUILayoutOption> guiLayoutOptions = new List<GUILayoutOption>();
            guiLayoutOptions.Add(GUILayout.Width(154f));
            this.lblDefaultLayoutPath_LayoutOptions = guiLayoutOptions.ToArray();
        }

        private void Setup_btnSetLayoutFolder()
        {
            List<GUILayoutOption> guiLayoutOptions = new List<GUILayoutOption>();
            guiLayoutOptions.Add(GUILayout.Width(40f));
            this.btnSetLayoutFolder_LayoutOptions = guiLayoutOptions.ToArray();
        }

        private void Setup_lblActiveSkin()
        {
            List<GUILayoutOption> guiLayoutOptions = new List<GUILayoutOption>();
            guiLayoutOptions.Add(GUILayout.Width(150f));
            this.lblActiveSkin_LayoutOptions = guiLayoutOptions.ToArray();
        }

        private void Setup_TopButtonPanel()
        {
            this.TopButtonPanel_Rect = new Rect(new Vector2(0f, 150f), new Vector2(600f, 30f));
            List<GUILayoutOption> guiLayoutOptions = new List<GUILayoutOption>();
            guiLayoutOptions.Add(GUILayout.Width(600f));
            guiLayoutOptions.Add(GUILayout.Height(30f));
            this.TopButtonPanel_LayoutOptions = guiLayoutOptions.ToArray();
        }
        /// <summary>
        /// Hands the typed string to the editor settings as a new default type.
        /// </summary>
        protected void btnAddDefaultType_Click()
        {
            XGUIEditor.Settings.AddDefaultType(this.newDefaultTypeStr);
        }
        protected void btnCompanyWebsite_Click()
        {
            Application.OpenURL("http://vendor.example");
        }
        /// <summary>
        /// Both this and btnCreationBack_Click return to the type list (view 0) and leave
        /// _NewProject in place; it is destroyed when another type is chosen or the window closes.
        /// </summary>
        protected void btnCreateLayout_Click()
        {
            viewState = 0;
        }
        protected void btnCreationBack_Click()
        {
            viewState = 0;
        }
        protected void btnHelpTutorials_Click()
        {
            Application.OpenURL("http://vendor.example/products/xgui/xgui-help/");
        }
        /// <summary>
        /// Refreshes the file list before switching, so the load view lists the files currently on
        /// disk.
        /// </summary>
        protected void btnLoadLayout_Click()
        {
            XGUIEditor.RefreshLayoutFileList();
            viewState = 1;
        }
        /// <summary>
        /// The folder chosen in the save-folder panel is written straight into the default layout
        /// folder setting.
        /// </summary>
        protected void btnSetLayoutFolder_Click()
        {
            XGUIEditor.Settings.DefaultLayoutFolder = EditorUtility.SaveFolderPanel("Select Layout Folder", "", "");
        }
        protected void btnUnityThread_Click()
        {
            Application.OpenURL("https://forum.unity.com/threads/xgui-ui-design-so-easy-anyone-can-do-it.486776/");
        }
        /// <summary>
        /// Switches to view 3, which draws an empty content area.
        /// </summary>
        protected void btnUpdateCheck_Click()
        {
            viewState = 3;
        }
        protected void btnXGUIWebsite_Click()
        {
            Application.OpenURL("http://vendor.example/products/xgui/");
        }
        /// <summary>
        /// Settings opens the separate SettingsWindow and does not switch this launcher to view 2.
        /// </summary>
        protected void DisplayBottomButtonPanel()
        {
            GUILayout.BeginArea(this.BottomButtonPanel_Rect);
            GUILayout.BeginHorizontal();
            if (GUILayout.Button(new GUIContent(("Settings"),((Texture2D)(null)),("")),"LauncherButton"))
            {
                SettingsWindow.ShowWindow();
            }
            if (GUILayout.Button(new GUIContent(("Check For Updates"),((Texture2D)(null)),("")),"LauncherButton"))
            {
                this.btnUpdateCheck_Click();
            }
            GUILayout.EndHorizontal();
            GUILayout.EndArea();
        }
        /// <summary>
        /// Shows the new project's creation form, drawn by the selected type's controller, then the
        /// Back and Create buttons. Create runs only when the controller reports the settings as
        /// valid.
        /// </summary>
        protected void DisplayCreateDetails()
        {
            // Guards against reaching view 4 without a selected type, for example through
            // ShowState(4). It returns before any layout group is opened.
            if (_SelectedType == null)
            {
                viewState = 0;
                return;
            }
            GUILayout.BeginVertical();

            // The controller draws its own fields for the new project inside this vertical group.
            _SelectedType.Controller.DisplayProjectCreation(_NewProject);

            GUILayout.EndVertical();
            GUILayout.Space(6);
            GUILayout.BeginHorizontal();
            if (GUILayout.Button(new GUIContent(("Back"),((Texture2D)(null)),("")),"ButtonYellow", GUILayout.ExpandWidth(true), GUILayout.Height(30)))
            {
                this.btnCreationBack_Click();
            }
            // Validated on every pass, before the Create button is drawn, so the result is ready
            // when the button is clicked.
            bool validSettings = _SelectedType.Controller.ValidateProjectSettings(_NewProject.Settings);
            if (GUILayout.Button(new GUIContent(("Create"),((Texture2D)(null)),("")),"ButtonYellow", GUILayout.ExpandWidth(true), GUILayout.Height(30)))
            {

                if(validSettings)
                {
                    // Order: layout files are written from the settings, then the project is
                    // saved, registered and opened in the editor by its controller.
                    XGUIEditorUtilities.CreateLayoutFiles(_NewProject.Settings);
                    _NewProject.Save();
                    XGUI.RegisterLoadedProject(_NewProject);
                    _SelectedType.Controller.LoadProjectInEditor(_NewProject);
                    _SelectedType = null;
                    viewState = 0;
                    // _NewProject is cleared before the close is requested, so OnDestroy does not
                    // destroy the project that was just registered.
                    _NewProject = null;
                    _ShouldClose = true;
                }
                else
                {
                    // When validation fails, nothing is created and the window stays on view 4.
                    EditorUtility.DisplayDialog("Project Creation Issues", "Something is horribly wrong, all the red exclamations need to be green checks.", "If you say so");
                }
            }
            GUILayout.EndHorizontal();
        }
        /// <summary>
        /// Draws one large button per project type. Clicking one starts a new project of that type
        /// and opens its details view (4).
        /// </summary>
        protected void DisplayCreatePanel()
        {
            for (int i = 0; i < TypeList.Count; i++)
            {
                // Uses the type's own icon when IconPath is set, otherwise the default gear image
                // loaded in Setup_btnCreateEditor.
                Texture2D _iconImage = (string.IsNullOrEmpty( TypeList[i].IconPath))? btnCreateEditor_Content_Image : UIImages.GetImage(TypeList[i].IconPath);

                if (GUILayout.Button(new GUIContent(TypeList[i].Name, _iconImage, ""), "LauncherCreateButton", btnCreateEditor_LayoutOptions))
                {
                    // A previously started, unfinished project is destroyed before being replaced,
                    // so changing the chosen type does not leave the old one behind.
                    if (_NewProject != null) _NewProject.Destroy();
                    _NewProject = TypeList[i].Controller.CreateProject();
                    // New projects start in the default layout folder from the editor settings.
                    _NewProject.Settings.ParentFolder = XGUIEditor.Settings.DefaultLayoutFolder;
                    _SelectedType = TypeList[i];
                    viewState = 4;
                }
            }
        }
        /// <summary>
        /// Column of buttons that each open a web page in the default browser through
        /// Application.OpenURL.
        /// </summary>
        protected void DisplayHelpLinks()
        {
            GUILayout.BeginArea(this.pnlHelpLinks_Rect);
            if (GUILayout.Button(new GUIContent(("Help Tutorials"),((Texture2D)(null)),("")),"LauncherButton"))
            {
                this.btnHelpTutorials_Click();
            }
            if (GUILayout.Button(new GUIContent(("XGUI Unity Thread"),((Texture2D)(null)),("")),"LauncherButton"))
            {
                this.btnUnityThread_Click();
            }
            if (GUILayout.Button(new GUIContent(("XGUI Website"),((Texture2D)(null)),("")),"LauncherButton"))
            {
                this.btnXGUIWebsite_Click();
            }
            if (GUILayout.Button(new GUIContent(("vendor.example"),((Texture2D)(null)),("")),"LauncherButton"))
            {
                this.btnCompanyWebsite_Click();
            }
            GUILayout.EndArea();
        }
        /// <summary>
        /// Lists the layout files as buttons; confirming one loads that file and closes the
        /// launcher.
        /// </summary>
        protected void DisplayLoadLayout()
        {

            GUILayout.Label("Load Layout", "PanelHeader");
            // A refresh is attempted on every pass while the list is null or empty.
            if (XGUIEditor.CurrentLayoutFiles == null || XGUIEditor.CurrentLayoutFiles.Length < 1) XGUIEditor.RefreshLayoutFileList();
            for (int i = 0; i < XGUIEditor.CurrentLayoutFiles.Length; i++)
            {
                // The same index i selects both the relative path shown on the button and the file
                // passed to LoadLayoutFromFile.
                if (GUILayout.Button(new GUIContent(XGUIEditor.GetLayoutFilePathRelative(i), this.btnLayoutEntry_Content_Image, ""), "LauncherListButton", btnLayoutEntry_LayoutOptions))
                {
                    ConfirmLoadLayout = EditorUtility.DisplayDialog("Load Layout", "Do you want to load this layout.", "Thats what I clicked it.", "Nope, just clicking for fun.");
                    if (ConfirmLoadLayout)
                    {
                        XGUIEditor.LoadLayoutFromFile(XGUIEditor.CurrentLayoutFiles[i]);
                        _ShouldClose = true;
                    }
                }
            }
        }
        /// <summary>
        /// Draws the version, auto-save toggle, save interval, default layout folder and skin row.
        /// Edits go straight into XGUIEditor.Settings, which is saved at the end of the pass when
        /// dirty.
        /// </summary>
        protected void DisplaySettingsPanel()
        {
            GUILayout.BeginVertical(this.pnlSettings_LayoutOptions);

            GUILayout.Label(new GUIContent(("XGUI Settings"),((Texture2D)(null)),("")),"LauncherButtonActive", this.lblXGUISettings_LayoutOptions);
            if (GUILayout.Button(new GUIContent(("General"),((Texture2D)(null)),("")),"LauncherButton"))
            {
            }
            GUILayout.BeginHorizontal();
            GUILayout.Label(new GUIContent(("Vesion"),((Texture2D)(null)),("")), this.lblVersion_LayoutOptions);
            GUILayout.Label(new GUIContent((XGUI.Version()),((Texture2D)(null)),("")));
            GUILayout.EndHorizontal();

            GUILayout.BeginHorizontal();
            GUILayout.Label(new GUIContent(("Auto Save"),((Texture2D)(null)),("")), this.lblAutosave_LayoutOptions);
            GUI.SetNextControlName(("autosaveToggle"));
            // The toggle's result is written straight back, so a click changes the setting in the
            // same pass.
            XGUIEditor.Settings.AutoSave = GUILayout.Toggle(XGUIEditor.Settings.AutoSave, new GUIContent("",((Texture2D)(null)),("")));
            GUILayout.EndHorizontal();

            GUILayout.BeginHorizontal();
            GUILayout.Label(new GUIContent(("Save Time"),((Texture2D)(null)),("")), this.lblAutosaveTimer_LayoutOptions);
            // The slider runs from 5 to 60. The int cast truncates, so a slider value of 12.7 is
            // stored as 12.
            XGUIEditor.Settings.AutoSaveTimer = (int)GUILayout.HorizontalSlider(XGUIEditor.Settings.AutoSaveTimer, 5.0f, 60.0f);
            // Shows the current interval as a number next to the slider.
            EditorGUILayout.IntField(XGUIEditor.Settings.AutoSaveTimer, this.Int_Field_366_LayoutOptions);

            GUILayout.EndHorizontal();

            GUILayout.BeginHorizontal();
            GUILayout.Label(new GUIContent(("Default Layout Folder"),((Texture2D)(null)),("")), this.lblDefaultLayoutFolder_LayoutOptions);
            GUILayout.Label(new GUIContent((XGUIEditor.Settings.DefaultLayoutFolder),((Texture2D)(null)),("")),"SettingsInfoLabel", this.lblDefaultLayoutPath_LayoutOptions);
            if (GUILayout.Button(new GUIContent(("Set"),((Texture2D)(null)),("")),"Button", this.btnSetLayoutFolder_LayoutOptions))
            {
            }
            GUILayout.EndHorizontal();

            GUILayout.BeginHorizontal();
            GUILayout.Label(new GUIContent(("Active Skin"),((Texture2D)(null)),("")), this.lblActiveSkin_LayoutOptions);
            GUILayout.EndHorizontal();

            GUILayout.EndVertical();
            // Runs after every field above has been written, so one save covers all changes made
            // in this pass.
            XGUIEditor.Settings.SaveIfDirty();
        }

        /// <summary>
        /// Two tab-style buttons. The one that matches viewState (0 or 1) gets the
        /// "LauncherButtonActive" style; in views 2 to 4 neither is highlighted.
        /// </summary>
        protected void DisplayTopButtonPanel()
        {
            GUILayout.BeginArea(this.TopButtonPanel_Rect);
            GUILayout.BeginHorizontal();

            if (GUILayout.Button(new GUIContent(("Create Layout"),((Texture2D)(null)),("")),(viewState == 0 ? "LauncherButtonActive" : "LauncherButton")))
            {
                this.btnCreateLayout_Click();
            }
            if (GUILayout.Button(new GUIContent(("Load Layout"),((Texture2D)(null)),("")),(viewState == 1 ? "LauncherButtonActive" : "LauncherButton")))
            {
                this.btnLoadLayout_Click();
            }

            GUILayout.EndHorizontal();
            GUILayout.EndArea();
        }

        /// <summary>
        /// Resets the name to "New Layout" and the folder to the default layout folder from the
        /// editor settings.
        /// </summary>
        protected void setupNewLayoutCreation()
        {
            NewLayoutName = "New Layout";
            NewLayoutFolder = XGUIEditor.Settings.DefaultLayoutFolder;
        }

        /// <summary>
        /// Unity calls this after scripts are reloaded. Clearing the flag makes the next GUISetup
        /// reload the skin and rebuild the rects, option arrays and textures.
        /// </summary>
        [UnityEditor.Callbacks.DidReloadScripts]
        protected static void RecoverFromRecompile()
        {
            IsGUISetup = false;
        }
    }
}
