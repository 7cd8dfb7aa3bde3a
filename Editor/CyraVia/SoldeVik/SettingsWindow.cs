/*
 * Shows an editor utility window for viewing and changing the shared XGUI editor settings, with a
 * column of category buttons on the left and the chosen category's panel on the right. OnGUI draws
 * the buttons, then calls the panel method that matches viewCategory inside a scroll view, and
 * ends by calling SaveIfDirty on the settings. The element list, toolbar group flags and project
 * types are cached in fields. OnFocus reloads all three caches, and pressing the matching category
 * button reloads one of them, so the panels draw from the caches. When no settings can be found,
 * OnGUI only sets a flag, and Update closes the window later.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEditor;
using UnityEngine;
using CyraVia.SoldeVik.Utilities;

namespace CyraVia.SoldeVik
{
    public class SettingsWindow : EditorWindow
    {
        /// <summary>
        /// The settings object that most panels write into. It is set from XGUIEditor.Settings in
        /// ShowWindow and OnFocus, and again in OnGUI when it is null.
        /// </summary>
        private XGUIEditorSettings _TargetSettings;
        /// <summary>
        /// ShowWindow only asks GetWindow for a window while this is null, so later menu clicks
        /// reuse the window stored here.
        /// </summary>
        private static SettingsWindow myWindow;
        private Vector2 SettingScrollPos;
        /// <summary>
        /// Set by OnGUI when no settings are available. Update closes the window outside the GUI
        /// pass and clears the flag.
        /// </summary>
        private bool _ShouldClose = false;

        /// <summary>
        /// Text typed into the Registered Types field. It is kept between frames and passed
        /// unchanged to AddDefaultType when Add is pressed.
        /// </summary>
        private string newDefaultTypeStr;
        private List<ProjectTypes.ProjectTypeData> _projectTypes;

        /// <summary>
        /// Element information sorted by Group. It is reloaded in OnFocus and when the Elements
        /// button is pressed.
        /// </summary>
        private ElementInformation[] _AllElements;
        /// <summary>
        /// Working copy of the toolbar flags. ElementToolbarSettingsPanel edits it and writes it
        /// back to the settings each time it draws.
        /// </summary>
        private ElementGroups.GroupTypes ToolbarGroups;

        #region Enums

        /// <summary>
        /// Each value matches one panel method in the switch in OnGUI.
        /// </summary>
        public enum SettingCategories
        {
            General,
            Wysiwyg,
            RegisteredTypes,
            ProjectSettings,
            DebugInfo,
            Elements,
            ElementToolbar
        }

        #endregion

        #region Window Management

        [MenuItem("Window/XGUI/Settings")]
        public static void ShowWindow()
        {
            // The skin list is refreshed first so that the Active Skin popup shows the skins that
            // exist now.
            XGUIEditor.Settings.RefreshSkinList();

            if (myWindow == null)
            {
                myWindow = (SettingsWindow)EditorWindow.GetWindow(typeof(SettingsWindow), true, "XGUI Settings");
            }

            myWindow._TargetSettings = XGUIEditor.Settings;
            myWindow.minSize = new Vector2(600, 350);
            myWindow.ShowUtility();
            myWindow.CenterOnMainWin(new Vector2(600, 350));
            // Clears any close request left over from an earlier failed draw, so the window that
            // was just opened is not closed by Update.
            myWindow._ShouldClose = false;
        }

        public void OnGUI()
        {
            // The settings can be missing when the window first draws, so they are fetched again
            // before giving up.
            if (_TargetSettings == null) _TargetSettings = XGUIEditor.Settings;
            if (_TargetSettings == null)
            {
                _ShouldClose = true;
                return;
            }

            // The custom style names used below, such as GreyBox and PanelButton, are looked up in
            // this skin. While the skin is null, only the message is drawn and the frame ends
            // early.
            GUI.skin = ControlWindow.ActiveEditorSkin;

            if (GUI.skin == null)
            {
                GUILayout.BeginHorizontal();
                GUILayout.Label("There was an issue loading the GUISkin. If the file is there, this should go away in just one second.");
                GUILayout.EndHorizontal();

                return;
            }

            GUI.Box(new Rect(0, 0, position.size.x, position.size.y), "", "GreyBox");

            GUILayout.Label("Settings", "PanelHeader");
            GUILayout.BeginHorizontal();

            GUILayout.BeginVertical(GUILayout.Width(150));
            // A button gets the active style when its category is the current one. A click only
            // changes viewCategory, and the new panel is drawn later in the same pass.
            if (GUILayout.Button("General", viewCategory == SettingCategories.General ? "PanelButtonActive" : "PanelButton", GUILayout.Width(120))) viewCategory = SettingCategories.General;

            if (GUILayout.Button("Elements", viewCategory == SettingCategories.Elements ? "PanelButtonActive" : "PanelButton"))
            {
                _AllElements = ElementTable.GetAllElementInformation().OrderBy(e => e.Group).ToArray();
                viewCategory = SettingCategories.Elements;
            }

            if (GUILayout.Button("Element Toolbar", viewCategory == SettingCategories.ElementToolbar ? "PanelButtonActive" : "PanelButton"))
            {
                // Reads the flags again from the settings, replacing any cached copy, before the
                // toolbar panel is shown.
                ToolbarGroups = XGUIEditor.Settings.ToolbarGroups;
                viewCategory = SettingCategories.ElementToolbar;
            }

            if (GUILayout.Button("WYSIWYG", viewCategory == SettingCategories.Wysiwyg ? "PanelButtonActive" : "PanelButton")) viewCategory = SettingCategories.Wysiwyg;
            if (GUILayout.Button("Registered Types", viewCategory == SettingCategories.RegisteredTypes ? "PanelButtonActive" : "PanelButton")) viewCategory = SettingCategories.RegisteredTypes;

            if (GUILayout.Button("Project Settings", viewCategory == SettingCategories.ProjectSettings ? "PanelButtonActive" : "PanelButton"))
            {
                _projectTypes = ProjectTypes.GetTypeList();
                viewCategory = SettingCategories.ProjectSettings;
            }

            if (GUILayout.Button("Debug Information", viewCategory == SettingCategories.DebugInfo ? "PanelButtonActive" : "PanelButton")) viewCategory = SettingCategories.DebugInfo;
            GUILayout.EndVertical();

            GUILayout.BeginVertical("SectionPanel", GUILayout.ExpandWidth(true));
            // Every category shares this one scroll offset, so switching category keeps the
            // current scroll position.
            SettingScrollPos = GUILayout.BeginScrollView(SettingScrollPos);
            switch (viewCategory)
            {
                case SettingCategories.General:
                    GeneralSettingsPanel();
                    break;
                case SettingCategories.Wysiwyg:
                    WysiwygSettingsPanel();
                    break;
                case SettingCategories.RegisteredTypes:
                    RegisteredTypesPanel();
                    break;
                case SettingCategories.ProjectSettings:
                    ProjectSettingsPanel();
                    break;
                case SettingCategories.DebugInfo:
                    DebugPanel();
                    break;
                case SettingCategories.ElementToolbar:
                    ElementToolbarSettingsPanel();
                    break;
                case SettingCategories.Elements:
                    ElementsSettingsPanel();
                    break;
            }

            GUILayout.EndScrollView();
            GUILayout.EndVertical();

            GUILayout.EndHorizontal();
            // Runs after the panel on every OnGUI event, so edits made in this frame are saved in
            // the same pass.
            _TargetSettings.SaveIfDirty();

            // Mouse moves cause a repaint only while this window has focus, so hover styles follow
            // the pointer. Update sets wantsMouseMove so that these events reach OnGUI.
            if (Event.current.type == EventType.MouseMove)
            {
                if (EditorWindow.focusedWindow == this) Repaint();
            }
        }

        public void Update()
        {
            wantsMouseMove = true;

            if (_ShouldClose)
            {
                _ShouldClose = false;
                Close();
            }
        }

        /// <summary>
        /// Reloads the settings and every cache, so coming back to the window shows changes made
        /// elsewhere. Any unsaved copy of ToolbarGroups is replaced by the value in the settings.
        /// </summary>
        public void OnFocus()
        {
            _TargetSettings = XGUIEditor.Settings;
            ToolbarGroups = _TargetSettings.ToolbarGroups;
            _AllElements = ElementTable.GetAllElementInformation().OrderBy(e => e.Group).ToArray();
            _projectTypes = ProjectTypes.GetTypeList();
        }
        #endregion

        SettingCategories viewCategory = SettingCategories.General;

        void GeneralSettingsPanel()
        {
            GUILayout.Label(new GUIContent("Autosave", "Autosave Settings"), "LauncherButtonActive", GUILayout.ExpandWidth(true));

            GUILayout.BeginHorizontal();
            GUILayout.Label("Autosave", "SectionLabel", GUILayout.Width(140));
            _TargetSettings.AutoSave = GUILayout.Toggle(_TargetSettings.AutoSave, "");
            GUILayout.EndHorizontal();

            GUILayout.BeginHorizontal();
            GUILayout.Label("Autosave Timer", "SectionLabel", GUILayout.Width(140));
            // The slider returns a float and the cast truncates it, so 12.9 is stored as 12. The
            // stored timer is therefore a whole number from 2 to 60.
            _TargetSettings.AutoSaveTimer = (int)GUILayout.HorizontalSlider(_TargetSettings.AutoSaveTimer, 2, 60);
            GUILayout.EndHorizontal();

            GUILayout.Label(new GUIContent("Paths", "Default paths for files."), "LauncherButtonActive", GUILayout.ExpandWidth(true));
            GUILayout.BeginHorizontal();
            GUILayout.Label("Default Layout Folder", "SectionLabel", GUILayout.Width(140));
            GUILayout.Label(_TargetSettings.DefaultLayoutFolder, "SectionLabel");
            if (GUILayout.Button("Set", "XGUIButton"))
            {
                // A cancelled folder dialog returns an empty string and keeps the current folder.
                string folder = EditorUtility.SaveFolderPanel("Default Project Folder", _TargetSettings.DefaultLayoutFolder, "");
                if (!string.IsNullOrEmpty(folder)) _TargetSettings.DefaultLayoutFolder = folder;
            }
            GUILayout.EndHorizontal();

            GUILayout.Label(new GUIContent("Apperance", "default window skin."), "LauncherButtonActive", GUILayout.ExpandWidth(true));
            GUILayout.BeginHorizontal();
            GUILayout.Label("Active Skin", "SectionLabel", GUILayout.Width(140));
            // A saved skin name that is not in the list shows the first skin.
            int skinIndex = Math.Max(0, Array.IndexOf(XGUIEditor.Settings.GUISkinNames, _TargetSettings.ActiveSkinName));
            skinIndex = EditorGUILayout.Popup(skinIndex, XGUIEditor.Settings.GUISkinNames, "InspectorPopup");
            _TargetSettings.ActiveSkinName = XGUIEditor.Settings.GUISkinNames[skinIndex];
            GUILayout.EndHorizontal();
        }

        void WysiwygSettingsPanel()
        {
            GUILayout.Label(new GUIContent("Preview", "Settings for the layout previewer window."), "LauncherButtonActive", GUILayout.ExpandWidth(true));
            GUILayout.BeginHorizontal();
            GUILayout.Label("Auto Update Preview", "SectionLabel", GUILayout.Width(140));
            _TargetSettings.AutoUpdatePreview = GUILayout.Toggle(_TargetSettings.AutoUpdatePreview, "");
            GUILayout.EndHorizontal();

            GUILayout.Label(new GUIContent("Controls", "Settings for the editor elements."), "LauncherButtonActive", GUILayout.ExpandWidth(true));
            GUILayout.BeginHorizontal();
            GUILayout.Label("Mouse Sensativity", "SectionLabel", GUILayout.Width(120));
            // The slider limits the value to the range 0.3 to 3.0.
            _TargetSettings.MouseSensativity = GUILayout.HorizontalSlider(_TargetSettings.MouseSensativity, 0.3f, 3.0f);
            GUILayout.EndHorizontal();

            GUILayout.BeginHorizontal();
            GUILayout.Label("Snap Grid", "SectionLabel", GUILayout.Width(120));
            _TargetSettings.WysiwygSnapGrid = EditorGUILayout.Vector2Field("", _TargetSettings.WysiwygSnapGrid);
            GUILayout.EndHorizontal();

            GUILayout.Label(new GUIContent("Display", "Settings for elements in the editor."), "LauncherButtonActive", GUILayout.ExpandWidth(true));
            GUILayout.BeginHorizontal();
            GUILayout.Label("Outline Color", "SectionLabel", GUILayout.Width(120));
            _TargetSettings.OutlineColor = EditorGUILayout.ColorField(_TargetSettings.OutlineColor);
            GUILayout.EndHorizontal();

            GUILayout.BeginHorizontal();
            GUILayout.Label("Selection Color", "SectionLabel", GUILayout.Width(120));
            _TargetSettings.WysiwygSelectedColor = EditorGUILayout.ColorField(_TargetSettings.WysiwygSelectedColor);
            GUILayout.EndHorizontal();

            GUILayout.BeginHorizontal();
            GUILayout.Label("Show Grid", "SectionLabel", GUILayout.Width(120));
            _TargetSettings.WysiwygShowGrid = EditorGUILayout.Toggle(_TargetSettings.WysiwygShowGrid);
            GUILayout.EndHorizontal();

            GUILayout.BeginHorizontal();
            GUILayout.Label("Grid Color", "SectionLabel", GUILayout.Width(120));
            _TargetSettings.WysiwygGridColor = EditorGUILayout.ColorField(_TargetSettings.WysiwygGridColor);
            GUILayout.EndHorizontal();
        }

        void RegisteredTypesPanel()
        {
            GUILayout.Label(new GUIContent("Registered Types", "Types that are available in XGUI for element creation."), "LauncherButtonActive", GUILayout.ExpandWidth(true));

            // The type names are read from XGUIEditor.Settings on every draw, so a type added
            // below shows up in the next frame.
            if (XGUIEditor.Settings.DefaultTypes.Count > 0)
            {
                for (int i = 0; i < XGUIEditor.Settings.DefaultTypes.Count; i++)
                {
                    GUILayout.Label(new GUIContent(XGUIEditor.Settings.DefaultTypes[i], ""), "SettingsTypeListItem");
                }
            }
            else
            {
                GUILayout.Label("There are currently no registered types", EditorStyles.centeredGreyMiniLabel);
            }

            GUILayout.Label(new GUIContent("Add New Default Type", ""), "LauncherButtonActive");
            GUILayout.BeginHorizontal();
            GUILayout.Label(new GUIContent("Type Name"), "SectionLabel", GUILayout.Width(140));
            // Gives the text field a name so that its focus can be set or checked with the GUI
            // focus calls.
            GUI.SetNextControlName("txtNewDefaultType");
            newDefaultTypeStr = GUILayout.TextField(newDefaultTypeStr);
            GUILayout.EndHorizontal();
            if (GUILayout.Button(new GUIContent("Add"), "XGUIButton"))
            {
                // The field is not cleared after the call, so the typed text stays in the box.
                XGUIEditor.Settings.AddDefaultType(newDefaultTypeStr);
            }
        }

        void ProjectSettingsPanel()
        {
            GUILayout.Label(new GUIContent("Project Types", "Project Types"), "LauncherButtonActive", GUILayout.ExpandWidth(true));

            for (int i = 0; i < _projectTypes.Count; i++)
            {
                // Buttons are used only as list rows, and their clicks are ignored. The icon is
                // fetched through UIImages.GetImage for each entry on each draw.
                GUILayout.Button(new GUIContent(_projectTypes[i].Name, UIImages.GetImage(_projectTypes[i].IconPath)), "PanelListItem");
            }
        }

        void DebugPanel()
        {
            GUILayout.Label(new GUIContent("Loaded Layouts", "Information on the currently loaded layout"), "LauncherButtonActive", GUILayout.ExpandWidth(true));

            // Reads the loaded projects directly on every draw instead of from a cache.
            for (int i = 0; i < XGUI._LoadedProjects.Count; i++)
            {
                GUILayout.Button(new GUIContent(XGUI._LoadedProjects[i].Name), "PanelListItem");
            }
        }

        void ElementsSettingsPanel()
        {
            GUILayout.Label(new GUIContent("Registered Elements", "A table of all registered elements"), "LauncherButtonActive", GUILayout.ExpandWidth(true));
            for (int i = 0; i < _AllElements.Length; i++)
            {
                // Rows appear in the Group order set when _AllElements was built, and their clicks
                // are ignored.
                GUILayout.Button(new GUIContent(_AllElements[i].Name), "HierarchyItem");
            }
        }

        void ElementToolbarSettingsPanel()
        {
            GUILayout.Label(new GUIContent("Display Filters", "A table of all registered elements"), "LauncherButtonActive", GUILayout.ExpandWidth(true));

            // Enum.GetValues returns the enum values ordered by their underlying numbers.
            var allValues = (ElementGroups.GroupTypes[])Enum.GetValues(typeof(ElementGroups.GroupTypes));

            // Starts at index 1, so the first value returned by GetValues gets no toggle.
            for (int i = 1; i < allValues.Length; i++)
            {
                // A toggle is on only when all bits of its value are set. For example, with
                // ToolbarGroups equal to A|B, the test for A gives (A|B)&A == A, which is true.
                bool val = (ToolbarGroups & allValues[i]) == allValues[i];
                var result = GUILayout.Toggle(val, allValues[i].ToString());
                if (result)
                {
                    ToolbarGroups |= allValues[i];
                }
                else
                {
                    // Clears only this value's bits. For example, (A|B) & ~A leaves B.
                    ToolbarGroups = ToolbarGroups & ~(allValues[i]);
                }
            }

            // The flags are written back every time the panel draws, whether or not a toggle
            // changed.
            XGUIEditor.Settings.ToolbarGroups = ToolbarGroups;
        }
    }
}
