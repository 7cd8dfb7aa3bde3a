/*
 * Holds the XGUI editor's preferences and stores them as JSON through JsonUtility. Most setters
 * mark the object dirty, and SaveIfDirty writes only when something changed, back to the path it
 * was loaded from. LoadFromJson returns fresh defaults when the path is empty, the file is
 * missing, or the file has no content. The available skin names come from the Skins folder under
 * XGUIEditor.XGUI_FOLDER and are not part of the saved data.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CyraVia.SoldeVik.Utilities;
using UnityEditor;
using UnityEngine;

namespace CyraVia.SoldeVik
{
    /// <summary>
    /// JsonUtility needs Serializable, and it writes only the public fields and the fields marked
    /// SerializeField.
    /// </summary>
    [System.Serializable]
    public class XGUIEditorSettings
    {
        public class SettingPropertyData
        {
        }

        /// <summary>
        /// Set by the setters and by AddDefaultType, and cleared by Save. It is not serialized, so
        /// every loaded instance starts clean.
        /// </summary>
        protected bool _IsDirty = false;

        /// <summary>
        /// Unlike the other setters, this one does not mark the settings dirty.
        /// </summary>
        public string FilePath { get { return _FilePath; } set { _FilePath = value; } }
        public bool AutoSave
        {
            get { return _AutoSave; }
            set { _IsDirty = true; _AutoSave = value; }
        }

        public int AutoSaveTimer
        {
            get { return _AutoSaveTimer; }
            set { _IsDirty = true; _AutoSaveTimer = value; }
        }

        public string DefaultLayoutFolder
        {
            get { return _DefaultLayoutFolder; }
            set { _IsDirty = true; _DefaultLayoutFolder = value; }
        }

        public string ActiveSkinName
        {
            get { return _ActiveSkinName; }
            set { _IsDirty = true; _ActiveSkinName = value; }
        }

        /// <summary>
        /// Returns the live list; edits made through it do not set the dirty flag, but
        /// AddDefaultType does.
        /// </summary>
        public List<string> DefaultTypes { get { return _DefaultTypes; } }

        public Color OutlineColor
        {
            get { return _OutlineColor; }

            set
            {
                _IsDirty = true;
                _OutlineColor = value;
            }
        }

        public float MouseSensativity
        {
            get { return _MouseSensativity; }
            set
            {
                _IsDirty = true;
                // Clamped to 0.25 through 5, so 10 is stored as 5 and 0.1 as 0.25.
                _MouseSensativity = Mathf.Clamp(value, 0.25f, 5f);
            }
        }

        public bool AutoUpdatePreview
        {
            get { return _AutoUpdatePreview; }
            set { _IsDirty = true; _AutoUpdatePreview = value; }
        }

        public bool DisplayInSceneView
        {
            get { return _DisplayInSceneView; }
            set { _IsDirty = true; _DisplayInSceneView = value; }
        }
        public string[] GUISkinNames
        {
            get { return _GUISkinNames; }
        }


        public ElementGroups.GroupTypes ToolbarGroups
        {
            get { return _ToolbarGroups; }
            set { _IsDirty = true; _ToolbarGroups = value; }
        }

        public Vector2 WysiwygSnapGrid
        {
            get { return _WysiwygSnapGrid; }

            set
            {
                _IsDirty = true;
                // Each axis is kept at 1 or more, so (0, 12.5) is stored as (1, 12.5).
                _WysiwygSnapGrid = new Vector2(Mathf.Max(1, value.x), Mathf.Max(1, value.y));
            }
        }

        public Color WysiwygSelectedColor
        {
            get { return _WysiwygSelectedColor; }

            set
            {
                _IsDirty = true;
                _WysiwygSelectedColor = value;
            }
        }

        public bool WysiwygShowGrid
        {
            get { return _WysiwygShowGrid; }
            // This setter does not mark the settings dirty, and the backing field is not
            // serialized, so the grid is hidden again after each load.
            set { _WysiwygShowGrid = value; }
        }

        public Color WysiwygGridColor
        {
            get { return _WysiwygGridColor; }
            set { _IsDirty = true; _WysiwygGridColor = value; }
        }

        [SerializeField] protected string _FilePath = "";
        [SerializeField] protected bool _AutoSave = false;
        [SerializeField] protected int _AutoSaveTimer = 5;
        [SerializeField] protected string _DefaultLayoutFolder = "Assets/XGUI/Layouts/";
        [SerializeField] protected string _ActiveSkinName = "XGUISkin";
        [SerializeField] protected List<string> _DefaultTypes = new List<string>();

        [SerializeField] protected Color _OutlineColor = Color.green;
        /// <summary>
        /// These fields are public, so direct writes skip both the clamp and the dirty flag.
        /// </summary>
        [SerializeField] public float _MouseSensativity = 1f;

        [SerializeField] public bool _AutoUpdatePreview = true;
        [SerializeField] public bool _DisplayInSceneView = false;


        /// <summary>
        /// Not serialized; it is filled only by RefreshSkinList.
        /// </summary>
        protected string[] _GUISkinNames = new string[0];

        [SerializeField] protected ElementGroups.GroupTypes _ToolbarGroups = ElementGroups.ALL_UI;

        [SerializeField] protected Vector2 _WysiwygSnapGrid = new Vector2(10, 10);
        [SerializeField] protected Color _WysiwygSelectedColor = new Color32(0, 191, 255, 255);

        protected bool _WysiwygShowGrid = false;
        [SerializeField] protected Color _WysiwygGridColor = new Color(.7f, .7f, .7f, 1f);



        /// <summary>
        /// The constructor scans the skins folder, so the XGUI folder must already be resolved and
        /// exist when an instance is created.
        /// </summary>
        public XGUIEditorSettings()
        {
            RefreshSkinList();
        }

        /// <summary>
        /// Lists only the top level of Skins and keeps the file names without their extensions, so
        /// "XGUISkin.guiskin" gives "XGUISkin".
        /// </summary>
        public void RefreshSkinList()
        {
            _GUISkinNames =
                Directory.GetFiles(XGUIEditor.XGUI_FOLDER + "/Skins/", "*.guiskin", SearchOption.TopDirectoryOnly).Select
                    (
                        p => Path.GetFileNameWithoutExtension(p)).ToArray
                        ();
        }

        /// <summary>
        /// FilePath is always set to the given path, so a later Save() writes back to the file that
        /// was read.
        /// </summary>
        public static XGUIEditorSettings LoadFromJson(string path)
        {
            if (string.IsNullOrEmpty(path))
                return new XGUIEditorSettings { FilePath = path };

            if (!File.Exists(path))
                return new XGUIEditorSettings { FilePath = path };

            string data = File.ReadAllText(path);

            if (string.IsNullOrEmpty(data))
                return new XGUIEditorSettings { FilePath = path };

            XGUIEditorSettings s = JsonUtility.FromJson<XGUIEditorSettings>(data);
            s.FilePath = path;

            return s;
        }

        public int GetSkinIndex(string name)
        {
            // Returns -1 when there is no exact, case-sensitive match.
            return System.Array.FindIndex(_GUISkinNames, p => p == name);
        }

        /// <summary>
        /// Skips names that are already listed or already registered, and ignores names that
        /// FindType cannot resolve. It registers the type under its short Name but stores its
        /// FullName, so the Contains check compares against full names.
        /// </summary>
        public void AddDefaultType(string name)
        {
            if (_DefaultTypes.Contains(name))
                return;

            if (XGUI.GetRegisteredType(name) != null)
                return;

            var ty = XGUI.FindType(name);

            if (ty != null)
            {
                XGUI.RegisterType(ty.Name, ty);
                _DefaultTypes.Add(ty.FullName);
                _IsDirty = true;
            }
        }

        /// <summary>
        /// Does nothing for an empty path or a missing folder, and then leaves the dirty flag as it
        /// was. On success it records the path for the parameterless Save.
        /// </summary>
        public void Save(string path)
        {
            if (string.IsNullOrEmpty(path))
                return;

            string folder = Path.GetDirectoryName(path);

            if (!Directory.Exists(folder))
                return;

            File.WriteAllText(path, JsonUtility.ToJson(this));
            _FilePath = path;
            _IsDirty = false;
        }

        public void Save()
        {
            if (!string.IsNullOrEmpty(_FilePath))
            {
                Save(_FilePath);
            }

            // The dirty flag is cleared even when there is no path to write to.
            _IsDirty = false;
        }

        /// <summary>
        /// Saves only when a change has been recorded since the last save.
        /// </summary>
        public void SaveIfDirty()
        {
            if (_IsDirty)
                Save();
        }
    }
}
