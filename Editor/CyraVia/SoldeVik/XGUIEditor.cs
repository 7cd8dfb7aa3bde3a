/*
 * Holds the XGUI editor's shared static state and draws the inspector UI for a single data field.
 * On each domain load, EditorInitializeXGUI resolves the XGUI folder, loads the settings,
 * registers their default types and picks a code generator, then raises OnFinishedLoading once.
 * Preview windows register in ProjectPreviews, and _EditingProjectID points at the one being
 * edited; ActiveProject and ActivePreviewWindow both read through that index. SaveLayoutUndo
 * writes a layout's XML to a temp file, and PerformUndo restores the newest snapshot after the
 * user confirms. DisplayDataFieldEditor draws either a value editor or get/set data-source
 * pickers, calls itself for indexer and method-parameter fields, and stores picks through
 * updateDataFieldGet and updateDataFieldSet.
 */
using System;
using System.IO;
using System.Collections.Generic;
using CyraVia.XGUI.Utilities;
using CyraVia.SoldeVik.Utilities;
using UnityEditor;
using UnityEngine;

using System.Xml.Serialization;
using System.Linq;
using System.Reflection;
using System.Xml.Schema;
using CyraVia.XGUI.EditorWindows;

namespace CyraVia.SoldeVik
{
    /// <summary>
    /// Editor-side static state for XGUI: open preview windows, which one is being edited, undo
    /// snapshots, settings and the code exporter. Rebuilt on every assembly reload through
    /// EditorInitializeXGUI.
    /// </summary>
    public static class XGUIEditor
    {
        /// <summary>
        /// One undo snapshot: the live layout object that is restored in place, the label shown in
        /// the confirmation dialog, and the temp file that holds the layout's XML as it was when
        /// the snapshot was saved.
        /// </summary>
        public class XGUIUndoData
        {
            public IProject Layout;
            public string ActionName;
            public string UndoFilePath;
        }

        /// <summary>
        /// Used as a stack: SaveLayoutUndo appends to the end, and PerformUndo reads and removes
        /// only the last entry.
        /// </summary>
        public static List<XGUIUndoData> UndoHistory = new List<XGUIUndoData>();

        /// <summary>
        /// Index into ProjectPreviews of the window being edited, or -1 for none. The getters below
        /// range-check it, so an index past the end gives null rather than an exception.
        /// </summary>
        public static int _EditingProjectID = -1;
        public static List<IProjectPreview> ProjectPreviews = new List<IProjectPreview>();

        public static IProject ActiveProject
        {
            get
            {
                if (_EditingProjectID < 0)
                    return null;
                if (_EditingProjectID >= ProjectPreviews.Count)
                    return null;

                return ProjectPreviews[_EditingProjectID].ActiveProject;
            }
        }
        public static IProjectPreview ActivePreviewWindow
        {
            get
            {
                if (ProjectPreviews == null)
                    return null;

                if (_EditingProjectID < 0 || _EditingProjectID >= ProjectPreviews.Count)
                    return null;

                return ProjectPreviews[_EditingProjectID];
            }
        }
        public static bool DockOpenControls = false;


        public static int loadLayoutID = -1;
        private static bool ignoreLogs = false;


        private static XGUIEditorSettings _Settings;
        /// <summary>
        /// Loads lazily on first read, so callers get settings even before EditorInitializeXGUI has
        /// run.
        /// </summary>
        public static XGUIEditorSettings Settings
        {
            get
            {
                if (_Settings == null)
                    LoadSettings();

                return _Settings;
            }
        }

        private static string _XGUI_FOLDER;
        /// <summary>
        /// Set by EditorInitializeXGUI or by LoadSettings, and null until one of them runs.
        /// </summary>
        public static string XGUI_FOLDER
        {
            get { return _XGUI_FOLDER; }
        }

        private static TemplateManager _TemplateManager;
        public static TemplateManager templateManager
        {
            get { return _TemplateManager; }
        }

        public static string[] CurrentLayoutFiles;

        public delegate void VoidDel();
        /// <summary>
        /// Raised at most once, at the end of EditorInitializeXGUI, and then cleared, so each
        /// handler runs for a single load only.
        /// </summary>
        public static event VoidDel OnFinishedLoading;
        /// <summary>
        /// Stays null when LoadLayoutGenerator finds no implementing type.
        /// </summary>
        public static IProjectGenerator LayoutGenerator;




        /// <summary>
        /// InitializeOnLoadMethod makes Unity call this after every script compile or domain
        /// reload. The folder is resolved before LoadSettings, which builds the settings path from
        /// it.
        /// </summary>
        [InitializeOnLoadMethod]
        public static void EditorInitializeXGUI()
        {
            XGUI.InitializeXGUI();
            _XGUI_FOLDER = PathUtilities.GetXGUIPath();
            _TemplateManager = TemplateManager.Instance;

            LoadSettings();
            // Skin names are not serialized with the settings, so the list is rebuilt from the
            // Skins folder after loading.
            Settings.RefreshSkinList();
            LoadLayoutGenerator();


            // Removing before adding keeps the handler subscribed only once, even if
            // initialization runs again without a reload.
            Application.logMessageReceived -= HandleLog;
            Application.logMessageReceived += HandleLog;

            // OnBeforeAssemblyReload removes this subscription and the log handler again, and the
            // next initialization adds them back.
            AssemblyReloadEvents.beforeAssemblyReload += OnBeforeAssemblyReload;

            if (OnFinishedLoading != null)
                OnFinishedLoading();

            OnFinishedLoading = null;
        }

        /// <summary>
        /// Reads "&lt;XGUI folder&gt;/xgui.settings"; LoadFromJson returns default settings when
        /// the file is missing or empty. Each name in DefaultTypes that XGUI.FindType resolves is
        /// then registered under the type's short Name, and names that do not resolve are skipped
        /// without a message.
        /// </summary>
        public static void LoadSettings()
        {
            if (string.IsNullOrEmpty(XGUI_FOLDER))
                _XGUI_FOLDER = PathUtilities.GetXGUIPath();

            string settingsPath = XGUI_FOLDER + "/xgui.settings";
            _Settings = XGUIEditorSettings.LoadFromJson(settingsPath);
            foreach (var type in _Settings.DefaultTypes.Select(XGUI.FindType).Where(t => t != null)) XGUI.RegisterType(type.Name, type);
        }

        /// <summary>
        /// Runs just before Unity tears down the domain. It releases UIImages and unhooks the
        /// handlers that EditorInitializeXGUI added.
        /// </summary>
        public static void OnBeforeAssemblyReload()
        {
            UIImages.Destroy();
            AssemblyReloadEvents.beforeAssemblyReload -= OnBeforeAssemblyReload;
            Application.logMessageReceived -= HandleLog;
        }

        private static void HandleLog(string message, string stackTrace, LogType type)
        {

        }

        /// <summary>
        /// Scans every loaded assembly for types that implement IProjectGenerator and creates the
        /// first one found with its parameterless constructor. Which one is first depends on the
        /// order in which the assemblies are enumerated. If none is found, it logs a message and
        /// leaves LayoutGenerator unchanged.
        /// </summary>
        private static void LoadLayoutGenerator()
        {
            List<Type> potential_generators = new List<Type>();
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                potential_generators.AddRange(a.GetTypes().Where(mytype => mytype.GetInterfaces().Contains(typeof(IProjectGenerator))));
            }

            if (potential_generators.Count < 1)
            {
                Debug.Log("No Layout Generators found. Code Export will not be possible");
                return;
            }

            LayoutGenerator = (IProjectGenerator)Activator.CreateInstance(potential_generators[0]);
        }

        /// <summary>
        /// Call this before changing the layout: the snapshot is the XML at the moment of the call.
        /// Every call writes a new uniquely named temp file and pushes one entry.
        /// </summary>
        public static void SaveLayoutUndo(IProject layout, string actionName)
        {
            var undoFilePath = FileUtil.GetUniqueTempPathInProject();
            File.WriteAllText(undoFilePath, layout.ToXML());

            XGUIUndoData data = new XGUIUndoData()
            {
                Layout = layout,
                ActionName = actionName,
                UndoFilePath = undoFilePath
            };

            UndoHistory.Add(data);
        }

        /// <summary>
        /// Does nothing when the history is empty. If the user declines the dialog, the entry stays
        /// in place so it can be undone later.
        /// </summary>
        public static void PerformUndo()
        {
            if (UndoHistory.Count == 0)
                return;

            XGUIUndoData data = UndoHistory[UndoHistory.Count - 1];
            if (EditorUtility.DisplayDialog("Perform Undo", "Layout: " + data.Layout.Name + "\r\nUndo Action\r\n" + data.ActionName + "\r\nAre you sure you would like to undo this action?", "Caught me red handed (Yes)", "Wasnt Me (No)"))
            {
                // The stored XML goes back into SerializedData, and OnAfterDeserialize rebuilds
                // the same layout object from it, so windows that hold that object see the
                // restored state.
                UndoHistory.Remove(data);
                data.Layout.SerializedData = File.ReadAllText(data.UndoFilePath);
                data.Layout.OnAfterDeserialize();
            }
        }

        /// <summary>
        /// Searches recursively under the Assets folder and stores absolute paths. The three
        /// getters below index into this array, so call this first; an index outside the array
        /// throws.
        /// </summary>
        public static void RefreshLayoutFileList()
        {
            CurrentLayoutFiles = Directory.GetFiles(Application.dataPath, "*.xgui", SearchOption.AllDirectories);
        }

        public static string GetLayoutFileName(int index)
        {
            return Path.GetFileName(CurrentLayoutFiles[index]);
        }

        public static string GetLayoutFilePath(int index)
        {
            return CurrentLayoutFiles[index];
        }

        public static string GetLayoutFilePathRelative(int index)
        {
            // Strips the Assets path prefix, so "/proj/Assets/UI/a.xgui" becomes "/UI/a.xgui",
            // keeping the leading slash and dropping "Assets".
            return CurrentLayoutFiles[index].Replace(Application.dataPath, "");
        }

        public static void LoadLayoutFromFile(string layoutPath)
        {
            var p = XProject.LoadProject(layoutPath);
            // Opening is handed to the controller named in the loaded project's settings, not done
            // here.
            p.Settings.TypeData.Controller.LoadProjectInEditor(p);
        }

        /// <summary>
        /// Draws one data field inside an outer vertical group: a header row with source buttons,
        /// then the editor for the current Source. It calls itself for indexer fields and method
        /// parameters, passing element.Layout rather than the layout argument. Each Begin call has
        /// a matching End, which IMGUI requires.
        /// </summary>
        public static void DisplayDataFieldEditor(IElement element, IDataField dataField, IProject layout)
        {
            GUILayout.BeginVertical("", "DataSourceContainer");

            GUILayout.BeginHorizontal(GUILayout.ExpandWidth(true));

            GUILayout.Label(dataField.Name, "SectionLabel");
            GUILayout.FlexibleSpace();

            string toolbarStyle = "XGUIButton";

            // RequiredSourceType limits the choices: a field that requires DataSource gets only
            // the Data Source button, one that requires Value gets only the Value button, and any
            // other value shows both. The button in the highlighted style marks the current
            // Source.
            if (dataField.RequiredSourceType != SourceType.DataSource)
            {
                toolbarStyle = dataField.Source == SourceType.Value ? "HierarchyItemSelected" : "XGUIButton";
                if (GUILayout.Button("Value", toolbarStyle, GUILayout.Width(60)))
                {

                    dataField.Source = SourceType.Value;
                }
            }

            if (dataField.RequiredSourceType != SourceType.Value)
            {

                toolbarStyle = dataField.Source == SourceType.DataSource ? "HierarchyItemSelected" : "XGUIButton";
                if (GUILayout.Button("Data Source", toolbarStyle, GUILayout.Width(100)))
                {
                    dataField.Source = SourceType.DataSource;
                }
            }

            GUILayout.EndHorizontal();

            GUILayout.BeginVertical();

            switch (dataField.Source)
            {
                case SourceType.Value:
                    // The value is copied out, edited by ref, and then written back, or handed to
                    // the texture check.
                    object localValue = dataField.ObjValue();
                    // Names the next control after the element's code name plus the field name, so
                    // that control can be found by name for focus.
                    GUI.SetNextControlName("editor_" + element.CodeName + dataField.Name);
                    DefaultEditors.ShowDefaultEditor(dataField.Type, ref localValue);

                    // Textures do not use SetObjValue here; HandleTextureDataSource checks where
                    // the asset lives and stores the value itself.
                    if (dataField.Type == typeof(Texture2D) || dataField.Type == typeof(Texture))
                    {
                        HandleTextureDataSource(dataField, layout, localValue);
                    }
                    else
                    {
                        dataField.SetObjValue(localValue);
                    }

                    break;

                case SourceType.DataSource:


                    if (dataField.UseGet)
                    {
                        GUILayout.BeginHorizontal();
                        GUILayout.Label("Get Source", "HierarchyItem");

                        // "Local" is highlighted for any location other than Remote, and "Remote"
                        // for any location other than Local.
                        toolbarStyle = dataField.DataSource_Get != null && dataField.DataSource_Get.BaseLocation != DataSource.DataSourceLocations.Remote ? "HierarchyItemSelected" : "HierarchyItem";
                        if (GUILayout.Button("Local", toolbarStyle, GUILayout.Width(80)))
                        {
                            // The selector window calls the lambda with the chosen DataSource, and
                            // the lambda captures this dataField so the pick goes to the right
                            // field.
                            DataSourceSelectorWindow.ShowLocalLayoutVariables(ActiveProject, dataField.Parent, dataField.Type, (DataSource p) => updateDataFieldGet(dataField, p), DataSourceSelectorWindow.SelectionActionType.Get);
                        }

                        toolbarStyle = dataField.DataSource_Get != null && dataField.DataSource_Get.BaseLocation != DataSource.DataSourceLocations.Local ? "HierarchyItemSelected" : "HierarchyItem";
                        if (GUILayout.Button("Remote", toolbarStyle, GUILayout.Width(80)))
                        {
                            DataSourceSelectorWindow.ShowRemoteVariables(ActiveProject, dataField.Parent, dataField.Type, (DataSource p) => updateDataFieldGet(dataField, p), DataSourceSelectorWindow.SelectionActionType.Get);
                        }

                        if (dataField.DataSource_Get != null)
                        {
                            if (GUILayout.Button("Clear", "HierarchyItem", GUILayout.Width(45)))
                            {
                                dataField.DataSource_Get = null;
                            }
                        }
                        GUILayout.EndHorizontal();

                        // The path label appears only once the get source reports it is ready.
                        if (dataField.IsGetReady())
                            GUILayout.Label(dataField.DataSource_Get.GetCurrentPath(), "VariableType");

                        if (dataField.DataSource_Get != null)
                        {

                            // Each link in the get path that has indexer types shows its indexer
                            // fields as nested editors, so a list access, for example, gets an
                            // editor for its index.
                            for (var nextChild = 0; nextChild < dataField.DataSource_Get.ChildCount; nextChild++)
                            {
                                DataSourceChild thisChild = dataField.DataSource_Get.GetChild(nextChild);
                                if (thisChild.IndexerTypes.Count > 0)
                                {
                                    GUILayout.Label(thisChild.Name + " Index Value(s)");
                                    for (var indexer = 0; indexer < thisChild.IndexerDataFields.Count; indexer++)
                                    {
                                        DisplayDataFieldEditor(element, thisChild.IndexerDataFields[indexer], element.Layout);
                                    }
                                }
                            }

                            // Both branches draw the last child's method parameters; the Remote
                            // branch also wraps them in its own vertical group.
                            if (dataField.DataSource_Get.BaseLocation == DataSource.DataSourceLocations.Remote)
                            {
                                // The last child is the endpoint; each of its method parameters
                                // gets a "Type name" label and a nested editor for its value.
                                DataSourceChild endpoint = dataField.DataSource_Get.GetLastChild();

                                if (endpoint != null)
                                {
                                    if (endpoint.MethodParameterNames.Count > 0)
                                    {
                                        GUILayout.BeginVertical();
                                        GUILayout.Label("Parameters", EditorStyles.centeredGreyMiniLabel);
                                        for (var nextParam = 0; nextParam < endpoint.MethodParameterNames.Count; nextParam++)
                                        {
                                            GUILayout.BeginHorizontal();
                                            GUILayout.Label(endpoint.MethodParameterTypes[nextParam].Name + " " + endpoint.MethodParameterNames[nextParam]);
                                            DisplayDataFieldEditor(element, endpoint.MethodParameterFields[nextParam], element.Layout);
                                            GUILayout.EndHorizontal();
                                        }
                                        GUILayout.EndVertical();
                                    }
                                }
                            }
                            else
                            {
                                DataSourceChild endpoint = dataField.DataSource_Get.GetLastChild();

                                if (endpoint != null)
                                {
                                    if (endpoint.MethodParameterNames.Count > 0)
                                    {
                                        GUILayout.Label("Parameters", EditorStyles.centeredGreyMiniLabel);
                                        for (var nextParam = 0; nextParam < endpoint.MethodParameterNames.Count; nextParam++)
                                        {
                                            GUILayout.BeginHorizontal();
                                            GUILayout.Label(endpoint.MethodParameterTypes[nextParam].Name + " " + endpoint.MethodParameterNames[nextParam]);
                                            DisplayDataFieldEditor(element, endpoint.MethodParameterFields[nextParam], element.Layout);
                                            GUILayout.EndHorizontal();
                                        }
                                    }
                                }
                            }
                        }
                    }

                    if (dataField.UseSet)
                    {
                        GUILayout.BeginHorizontal();
                        GUILayout.Label("Set Source", "HierarchyItem");

                        toolbarStyle = dataField.DataSource_Set != null && dataField.DataSource_Set.BaseLocation != DataSource.DataSourceLocations.Remote ? "HierarchyItemSelected" : "HierarchyItem";
                        if (GUILayout.Button("Local", toolbarStyle, GUILayout.Width(80)))
                        {
                            DataSourceSelectorWindow.ShowLocalLayoutVariables(ActiveProject, dataField.Parent, dataField.Type, (DataSource p) => updateDataFieldSet(dataField, p), DataSourceSelectorWindow.SelectionActionType.Set);
                        }

                        toolbarStyle = dataField.DataSource_Set != null && dataField.DataSource_Set.BaseLocation != DataSource.DataSourceLocations.Local ? "HierarchyItemSelected" : "HierarchyItem";
                        if (GUILayout.Button("Remote", toolbarStyle, GUILayout.Width(80)))
                        {
                            DataSourceSelectorWindow.ShowRemoteVariables(ActiveProject, dataField.Parent, dataField.Type, (DataSource p) => updateDataFieldSet(dataField, p), DataSourceSelectorWindow.SelectionActionType.Set);
                        }

                        if (dataField.DataSource_Set != null)
                        {
                            if (GUILayout.Button("Clear", "HierarchyItem", GUILayout.Width(45)))
                            {
                                dataField.DataSource_Set = null;
                            }
                        }
                        GUILayout.EndHorizontal();

                        // The set path label appears only when a set source exists and reports it
                        // is ready.
                        if (dataField.DataSource_Set != null)
                            if (dataField.DataSource_Set.IsReady())
                                GUILayout.Label(dataField.DataSource_Set.GetCurrentPath(), "VariableType");
                    }

                    break;

            }

            // Closes the inner vertical group opened for the body.
            GUILayout.EndVertical();

            // Closes the outer "DataSourceContainer" group opened at the start.
            GUILayout.EndVertical();
        }

        /// <summary>
        /// Makes sure a chosen texture lives in a resource folder. A null texture only clears
        /// ExtraDataField. Otherwise the loop keeps asking until the asset is in a resource folder
        /// or the user gives up: Cancel clears the value, and Yes opens a save panel for a copy. If
        /// the chosen file already exists, or is not in a resource folder, the loop asks again.
        /// </summary>
        private static void HandleTextureDataSource(IDataField dataField, IProject layout, object texture)
        {
            if (dataField == null)
                return;

            if (texture == null)
            {
                dataField.ExtraDataField = "";
                return;
            }

            var image = (Texture2D)texture;
            var assetPath = AssetDatabase.GetAssetPath(image);

            var name = Path.GetFileName(assetPath);
            var nameNoExt = Path.GetFileNameWithoutExtension(assetPath);
            var extNoDot = Path.GetExtension(assetPath).Replace(".", "");

            var fix = false;
            if (image != null)
            {
                while (!PathUtilities.IsInResourceFolder(assetPath) && !fix)
                {
                    if (EditorUtility.DisplayDialog("Invalid Image Location",
                                "The selected image is not in the layouts resources/images folder. Would you like to create a copy of it there?",
                                "Yes", "Cancel"))
                    {
                        string saveToPath = EditorUtility.SaveFilePanel("Save Image To Folder", XGUIUtilities.GetImagesFolder(layout.Settings), nameNoExt, extNoDot);

                        // A cancelled panel answers "" and ends the prompting as Cancel does.
                        if (string.IsNullOrEmpty(saveToPath))
                        {
                            fix = true;
                            image = null;
                            dataField.ExtraDataField = "";
                            continue;
                        }
                        // Turns the absolute path from the save panel into an "Assets/..." path
                        // for the AssetDatabase.
                        saveToPath = "Assets" + saveToPath.Replace(Application.dataPath, "");

                        // The relative "Assets/..." path resolves against the project root. An
                        // existing file is never overwritten; the loop asks again instead.
                        if (File.Exists(saveToPath))
                        {
                            continue;
                        }

                        if (PathUtilities.IsInResourceFolder(saveToPath))
                        {
                            AssetDatabase.CopyAsset(assetPath, saveToPath);

                            // The copy is reloaded through Resources using "Images/" plus the
                            // original name without its extension, for example "Images/icon", not
                            // the name typed in the save panel.
                            image = Resources.Load<Texture2D>("Images/" + nameNoExt);
                            if (image == null)
                            {
                                Debug.Log("wtf its null");
                            }

                            dataField.ExtraDataField = AssetDatabase.GetAssetPath(image);
                            fix = true;
                        }
                    }
                    else
                    {
                        fix = true;
                        dataField.SetObjValue(null);
                        dataField.ExtraDataField = "";
                        image = null;
                    }
                }

                // When no copy was needed, image is still the original asset, so its own path is
                // stored.
                if (image != null)
                    dataField.ExtraDataField = AssetDatabase.GetAssetPath(image);
                
                dataField.SetObjValue(image);
            }
            else
                dataField.ExtraDataField = "";
        }

        private static bool isValidTexturePath(IProject layout, string path)
        {
            if (string.IsNullOrEmpty(path))
                return false;

            var expectedPrefix = "Assets" + XGUIUtilities.GetImagesFolder(layout.Settings).Replace(Application.dataPath, "");

            if (!path.StartsWith(expectedPrefix))
                return false;

            return true;
        }

        /// <summary>
        /// If the field also reads and has no get source yet, the same DataSource object becomes
        /// its get source too, so both slots share one instance.
        /// </summary>
        private static void updateDataFieldSet(IDataField idf, DataSource dataSource)
        {
            idf.DataSource_Set = dataSource;
            if (idf.UseGet && idf.DataSource_Get == null)
                idf.DataSource_Get = idf.DataSource_Set;
        }

        private static void updateDataFieldGet(IDataField idf, DataSource dataSource)
        {
            idf.DataSource_Get = dataSource;

            // A get source is copied into an empty set slot only when its endpoint can also be
            // written (a Field or Property link).
            if (dataSource.GetEndpointLinkType() == DataSource.DataSourceLinkType.Field || dataSource.GetEndpointLinkType() == DataSource.DataSourceLinkType.Property)
                if (idf.UseSet && idf.DataSource_Set == null)
                    idf.DataSource_Set = idf.DataSource_Get;
        }

        /// <summary>
        /// Returns null for null settings or a null type list. Otherwise it first makes sure the
        /// "TargetType" key exists, then builds a menu in which each item writes the chosen type's
        /// short Name into that key.
        /// </summary>
        public static GenericMenu buildTypeMenu(XProjectSettings layoutSettings, List<Type> targetableTypes)
        {
            if (layoutSettings == null)
            {
                Debug.Log("buildTypeMenu: null layout settings??");
                return null;
            }

            if (!layoutSettings.Properties.ContainsKey("TargetType"))
                layoutSettings.Properties.Add("TargetType", "");

            GenericMenu menu = null;
            if (targetableTypes != null)
            {
                menu = new GenericMenu();

                for (int i = 0; i < targetableTypes.Count; i++)
                {
                    // Each lambda needs its own copy of the index. All of them would share the
                    // loop variable i, which equals Count once the loop ends, so every item would
                    // then index past the end of the list.
                    var index = i;
                    menu.AddItem(
                        new GUIContent(XGUIUtilities.GetTypeAsMenuPath(targetableTypes[index])), false,
                        () => layoutSettings.Properties["TargetType"] = targetableTypes[index].Name);
                }
            }
            return menu;
        }

        /// <summary>
        /// Registers the window, then shows each companion editor window. DockOpenControls is set
        /// only when no control window exists yet, and before ShowControlWindow runs.
        /// </summary>
        public static void RegisterNewPreviewWindow(IProjectPreview previewWindow, IProject project)
        {
            EditorWindow e = (EditorWindow)previewWindow;
            RegisterPreviewWindow(previewWindow, project);

            if (ControlWindow.Instance == null)
                DockOpenControls = true;

            ControlWindow.ShowControlWindow();
            GUIHierarchyWindow.ShowHierarchyWindow();
            ElementToolbarWindow.ShowToolbarWindow();
            ElementInspector.ShowElementInspector();
            ProjectVariablesWindow.ShowProjectVariablesWindow();
        }

        /// <summary>
        /// A null project is ignored. If another registered window already shows this project, that
        /// window is focused and the new one is not added. Otherwise the window is added once and
        /// the edited index is set to the last entry.
        /// </summary>
        public static void RegisterPreviewWindow(IProjectPreview previewWindow, IProject project)
        {
            if (project == null)
                return;

            for (int i = 0; i < ProjectPreviews.Count; i++)
            {
                if (ProjectPreviews[i].ActiveProject == project)
                {
                    ProjectPreviews[i].Focus();
                    return;
                }
            }

            if (!ProjectPreviews.Contains(previewWindow))
                ProjectPreviews.Add(previewWindow);

            _EditingProjectID = ProjectPreviews.Count - 1;
        }

        public static void UnregisterPreviewWindow(IProjectPreview previewWindow)
        {
            // A null window, or one that is not in the list, leaves the state unchanged.
            if (previewWindow == null)
                return;

            for (int i = 0; i < ProjectPreviews.Count; i++)
            {
                if (ProjectPreviews[i] == previewWindow)
                {
                    // Removing an entry shifts every later index down by one, so the edited index
                    // follows its window; removing the edited window itself edits the one before
                    // it, and removing window 0 while it is edited leaves -1.
                    ProjectPreviews.RemoveAt(i);
                    if (i <= _EditingProjectID)
                        _EditingProjectID--;
                    return;
                }
            }
        }

        /// <summary>
        /// Every matching window sets the index and triggers a refresh, so the last match wins. A
        /// layout with no window changes nothing.
        /// </summary>
        public static void SetFocusedLayout(IProject layout)
        {
            for (int i = 0; i < ProjectPreviews.Count; i++)
            {
                if (ProjectPreviews[i].ActiveProject == layout)
                {
                    _EditingProjectID = i;
                    ControlWindow.RefreshDisplayWindows();
                }
            }
        }
    }
}
