/*
 * Shows a utility editor window for defining a new variable in one of three modes: project field,
 * local variable or parameter. One of the three static Show methods sets up a fresh instance. The
 * left column then picks the type shape (single type, array, List or Dictionary), and the right
 * column collects the type names, the name and optional property details. Pressing the create
 * button checks the names against GenerationUtilities and the target project, then builds a string
 * array describing the type. That array goes to the caller's callback, or into a new
 * ControlVariable added to the project, and the window closes. The window also closes itself
 * whenever it loses focus.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEditor;
using CyraVia.SoldeVik;

namespace CyraVia.SoldeVik
{
    public class CreateVariableWindow : EditorWindow
    {
        private CreationType _CreateType;
        private IProject _TargetLayout;
        private IElement _TargetElement;
        private XGUI.FieldAccessorType _FieldAccessType;
        private XGUI.FieldInstanceType _FieldClassType;
        /// <summary>
        /// Static, so one value is shared by every instance and carries over between openings, and
        /// Reset does not clear it. For Normal it holds the chosen type; for collections it holds
        /// the container's full type name written by DisplayTypeButtons.
        /// </summary>
        public static string _FirstFieldTypeString;
        /// <summary>
        /// Element type for Array and List, key type for Dictionary; not read for Normal.
        /// </summary>
        private string _SecondFieldTypeStr;
        /// <summary>
        /// Value type, read only for Dictionary.
        /// </summary>
        private string _ThirdFieldTypeStr;

        private string _name;
        private bool createProperty;
        private XGUI.FieldAccessorType _PropertyAccessType;
        private NewFieldTypes _NewFieldType = CreateVariableWindow.NewFieldTypes.Normal;
        private string _PropertyName;
        private bool _PropertyHasGet;
        private bool _PropertyHasSet;

        /// <summary>
        /// Stays true only for project fields; the local-variable and parameter modes hide the
        /// access popup and every property option.
        /// </summary>
        private bool _showAccessType = true;
        private bool _showPropertyOptions = true;

        private static CreateVariableWindow _currentFieldWindow;
        
        /// <summary>
        /// Receives the same type array CreateField would otherwise pass to ControlVariable, e.g.
        /// ["System.Collections.Generic.List`1", element type] for a List, plus the typed name.
        /// </summary>
        public delegate void CreateParameterCallback(string[] fieldTypes, string fieldName);
        private CreateParameterCallback _CreateParameterCallback;

        public static void ShowCreateFieldWindow(IProject targetLayout)
        {
            CreateVariableWindow wnd = ScriptableObject.CreateInstance<CreateVariableWindow>();
            wnd._CreateParameterCallback = null;
            wnd._CreateType = CreationType.ProjectField;
            wnd._showAccessType = true;
            wnd._showPropertyOptions = true;
            wnd.minSize = new Vector2(500, 300);
            wnd.titleContent = new GUIContent("Create New Field");
            // Reset must run before _TargetLayout is assigned because Reset sets it to null; in
            // the other order the window would hold no project and IsDataValid would throw on the
            // first create.
            wnd.Reset();
            wnd._TargetLayout = targetLayout;
            wnd._SecondFieldTypeStr = "";
            wnd._ThirdFieldTypeStr = "";
            wnd._NewFieldType = CreateVariableWindow.NewFieldTypes.Normal;
            wnd.ShowUtility();            
            global::Extensions.CenterOnMainWin(wnd, new Vector2(500, 300));
        }

        /// <summary>
        /// Same setup as ShowCreateFieldWindow but with a callback, so the finished type and name
        /// go back to the caller rather than into the project, and the access and property controls
        /// are hidden.
        /// </summary>
        public static void ShowCreateLocalVariableWindow(IProject targetLayout, XGUIElement element, CreateParameterCallback createParameterCallback)
        {
            CreateVariableWindow wnd = ScriptableObject.CreateInstance<CreateVariableWindow>();
            wnd.Reset();
            wnd._CreateParameterCallback = createParameterCallback;
            wnd._CreateType = CreationType.LocalVariable;
            wnd._showAccessType = false;
            wnd._showPropertyOptions = false;
            wnd.minSize = new Vector2(500, 300);
            wnd.titleContent = new GUIContent("Create Local Variable");
            wnd._TargetLayout = targetLayout;
            wnd._SecondFieldTypeStr = "";
            wnd._ThirdFieldTypeStr = "";
            wnd._NewFieldType = CreateVariableWindow.NewFieldTypes.Normal;
            wnd.ShowUtility();
            global::Extensions.CenterOnMainWin(wnd, new Vector2(500, 300));
        }

        /// <summary>
        /// Matches the local-variable path apart from title and mode; both depend on the callback
        /// to deliver the result.
        /// </summary>
        public static void ShowCreateParameterWindow(IProject targetLayout, CreateParameterCallback createParameterCallback)
        {
            CreateVariableWindow wnd = ScriptableObject.CreateInstance<CreateVariableWindow>();
            wnd.Reset();
            wnd._CreateParameterCallback = createParameterCallback;
            wnd._CreateType = CreationType.Parameter;
            wnd._showAccessType = false;
            wnd._showPropertyOptions = false;
            wnd.minSize = new Vector2(500, 300);
            wnd.titleContent = new GUIContent("Create New Parameter");
            wnd._TargetLayout = targetLayout;
            wnd._SecondFieldTypeStr = "";
            wnd._ThirdFieldTypeStr = "";
            wnd._NewFieldType = CreateVariableWindow.NewFieldTypes.Normal;
            wnd.ShowUtility();
            global::Extensions.CenterOnMainWin(wnd, new Vector2(500, 300));
        }
        
        /// <summary>
        /// Clicking any other window therefore discards whatever has been entered.
        /// </summary>
        public void OnLostFocus()
        {                        
            this.Close();            
        }

        /// <summary>
        /// Restores per-instance inputs to defaults: private instance field, empty names and type
        /// strings, no property, and a public property with get and set. It leaves the static
        /// _FirstFieldTypeString, the mode, the callback, the visibility flags and _NewFieldType
        /// alone, so callers set those themselves.
        /// </summary>
        public void Reset()
        {
            _FieldAccessType = XGUI.FieldAccessorType.Private;
            _FieldClassType = XGUI.FieldInstanceType.Instance;
            _SecondFieldTypeStr = "";
            _ThirdFieldTypeStr = "";
            _name = "";
            createProperty = false;
            _PropertyAccessType = XGUI.FieldAccessorType.Public;            
            _PropertyHasGet = true;
            _PropertyHasSet = true;
            _TargetLayout = null;
        }
                
        /// <summary>
        /// Type buttons on the left and details on the right share one horizontal row; the skin is
        /// set on every call so named styles such as "GreyBox" resolve.
        /// </summary>
        public void OnGUI()
        {                       
            //Set GUI
            GUI.skin = ControlWindow.ActiveEditorSkin;
            // Fills the whole window with the background style before the layout controls draw
            // over it.
            GUI.Box(new Rect(0, 0, this.position.size.x, this.position.size.y), "", "GreyBox");            
            
            GUILayout.BeginHorizontal();
            //Property Types
            DisplayTypeButtons();

            DisplayFieldInfo();

            
            GUILayout.EndHorizontal();

        }

        void DisplayFieldInfo()
        {
            GUILayout.BeginVertical();

            GUILayout.Label("Details", "PanelHeader");

            GUILayout.BeginVertical("SectionPanel");
                //Access Type
                if (_showAccessType)
                {
                    GUILayout.BeginHorizontal();
                    GUILayout.Label("Access Level", "SectionLabel", GUILayout.Width(100));
                    _FieldAccessType = (XGUI.FieldAccessorType)EditorGUILayout.EnumPopup(_FieldAccessType, "InspectorPopup");
                    GUILayout.EndHorizontal();
                }
                
                // Which string a dropdown writes depends on the shape. Normal edits the static
                // first string, while collections keep their container name there and edit the
                // second string, plus the third for Dictionary.
                switch (_NewFieldType)
                {
                    case NewFieldTypes.Normal:
                        GUILayout.BeginHorizontal();
                        GUILayout.Label("Field Type", "SectionLabel", GUILayout.Width(100));
                        _FirstFieldTypeString = InspectorGUI.DisplayTypeDropDown("", _FirstFieldTypeString, _TargetLayout);
                        GUILayout.EndHorizontal();                        
                        break;
                    case NewFieldTypes.Array:
                        GUILayout.BeginHorizontal();
                        GUILayout.Label("Array Type", "SectionLabel", GUILayout.Width(100));
                        _SecondFieldTypeStr = InspectorGUI.DisplayTypeDropDown("", _SecondFieldTypeStr, _TargetLayout);
                        GUILayout.EndHorizontal();                        
                        break;
                    case NewFieldTypes.List:
                        GUILayout.BeginHorizontal();
                        GUILayout.Label("List Type", "SectionLabel", GUILayout.Width(100));
                        _SecondFieldTypeStr = InspectorGUI.DisplayTypeDropDown("", _SecondFieldTypeStr, _TargetLayout);
                        GUILayout.EndHorizontal();                        
                        break;
                    case NewFieldTypes.Dictionary:
                        GUILayout.BeginHorizontal();
                        GUILayout.Label("Key Type", "SectionLabel", GUILayout.Width(100));
                        _SecondFieldTypeStr = InspectorGUI.DisplayTypeDropDown("", _SecondFieldTypeStr, _TargetLayout);
                        GUILayout.EndHorizontal();
                        GUILayout.BeginHorizontal();
                        GUILayout.Label("Value Type", "SectionLabel", GUILayout.Width(100));
                        _ThirdFieldTypeStr = InspectorGUI.DisplayTypeDropDown("", _ThirdFieldTypeStr, _TargetLayout);
                        GUILayout.EndHorizontal();
                        break;
                }

                //Name
                GUILayout.BeginHorizontal();
                GUILayout.Label("Field Name", "SectionLabel", GUILayout.Width(100));
                _name = EditorGUILayout.TextField("", _name, "Textfield");
                GUILayout.EndHorizontal();

            GUILayout.EndVertical();
                        
            DisplayPropertyOptions();

            // A failed check is silent: the button does nothing and the window stays open for
            // correction.
            if (GUILayout.Button("Create Field", "XGUIButton"))
            {
                if (IsDataValid())
                {
                    CreateField();
                    this.Close();
                }
            }
            

            GUILayout.EndVertical();
        }

        /// <summary>
        /// Draws nothing in local-variable or parameter mode, so createProperty keeps the false
        /// that Reset gave it there.
        /// </summary>
        void DisplayPropertyOptions()
        {
            if (_showPropertyOptions)
            {
                GUILayout.Label("Property Details", "SectionHeader");
                GUILayout.BeginHorizontal("SectionPanel");
                GUILayout.BeginHorizontal();
                GUILayout.Label("Make Property", "SectionLabel", GUILayout.Width(100));
                createProperty = EditorGUILayout.Toggle(createProperty);
                GUILayout.EndHorizontal();
                if (createProperty)
                {
                    GUILayout.BeginHorizontal();
                    GUILayout.Label("Property Name", "SectionLabel", GUILayout.Width(100));
                    _PropertyName = EditorGUILayout.TextField("", _PropertyName, "Textfield");
                    GUILayout.EndHorizontal();
                    
                    // The property's access popup sits on its own, without a label row.
                    _PropertyAccessType = (XGUI.FieldAccessorType)EditorGUILayout.EnumPopup(_PropertyAccessType, "InspectorPopup");
                
                    GUILayout.BeginHorizontal();
                    GUILayout.Label("Has Get", "Sectionlabel", GUILayout.Width(100));
                    _PropertyHasGet = EditorGUILayout.Toggle(_PropertyHasGet);
                    GUILayout.EndHorizontal();
                    GUILayout.BeginHorizontal();
                    GUILayout.Label("Has Set", "SectionLabel", GUILayout.Width(100));
                    _PropertyHasSet = EditorGUILayout.Toggle(_PropertyHasSet);
                    GUILayout.EndHorizontal();
                }
                GUILayout.EndHorizontal();
            }
        }

        /// <summary>
        /// Each collection button writes the container's full type name into _FirstFieldTypeString;
        /// for example, List&lt;T&gt; stores "System.Collections.Generic.List`1". Regular leaves
        /// that string as it was, so after a collection choice the Normal dropdown starts from that
        /// container name.
        /// </summary>
        void DisplayTypeButtons()
        {
            GUILayout.BeginVertical(GUILayout.Width(150));
            GUILayout.Label("Base Types", "PanelHeader");
            if (GUILayout.Button("Regular", _NewFieldType == NewFieldTypes.Normal ? "PanelButtonActive" : "PanelButton"))
            {
                _NewFieldType = NewFieldTypes.Normal;
            }
            if (GUILayout.Button("Array", _NewFieldType == NewFieldTypes.Array ? "PanelButtonActive" : "PanelButton"))
            {
                _FirstFieldTypeString = typeof(System.Array).FullName;
                _NewFieldType = NewFieldTypes.Array;
            }
            if (GUILayout.Button("List<T>", _NewFieldType == NewFieldTypes.List ? "PanelButtonActive" : "PanelButton"))
            {
                _FirstFieldTypeString = typeof(System.Collections.Generic.List<>).FullName;
                _NewFieldType = NewFieldTypes.List;
            }
            if (GUILayout.Button("Dictionary<T,V>", _NewFieldType == NewFieldTypes.Dictionary ? "PanelButtonActive" : "PanelButton"))
            {
                _FirstFieldTypeString = typeof(System.Collections.Generic.Dictionary<,>).FullName;
                _NewFieldType = NewFieldTypes.Dictionary;
            }
            GUILayout.EndVertical();
        }


        /// <summary>
        /// Requires _TargetLayout to be set, since it is dereferenced unconditionally. The field
        /// name must pass both the generic identifier check and the project's own check, and a
        /// requested property name must pass both as well. The two names are not compared with each
        /// other here.
        /// </summary>
        private bool IsDataValid()
        {
            if (!GenerationUtilities.IsValidFieldName(_name)) return false;
            if (!_TargetLayout.IsValidVariableName(_name)) return false;

            if (createProperty)
            {
                if (!GenerationUtilities.IsValidFieldName(_PropertyName)) return false;
                if (!_TargetLayout.IsValidVariableName(_PropertyName)) return false;
            }

            return true;
 
        }

        /// <summary>
        /// Packs the type into an array whose first entry is the base or container type and whose
        /// remaining entries are type arguments. Normal gives 1 entry, Array and List 2, and
        /// Dictionary 3, e.g. ["System.Collections.Generic.Dictionary`2", key, value].
        /// </summary>
        void CreateField()
        {
            string[] fieldTypeInfo; 
            switch (_NewFieldType)
            {
                case NewFieldTypes.Normal:
                    fieldTypeInfo = new string[] { _FirstFieldTypeString };
                    break;
                case NewFieldTypes.Array:
                    fieldTypeInfo = new string[] { _FirstFieldTypeString, _SecondFieldTypeStr };
                    break;
                case NewFieldTypes.List:
                    fieldTypeInfo = new string[] { _FirstFieldTypeString, _SecondFieldTypeStr };
                    break;
                case NewFieldTypes.Dictionary:
                    fieldTypeInfo = new string[] { _FirstFieldTypeString, _SecondFieldTypeStr, _ThirdFieldTypeStr };
                    break;
                default:
                    // Reached only by a value outside the four named shapes, giving an empty type
                    // array.
                    fieldTypeInfo = new string[0];
                    break;
            }

            // A set callback takes precedence: access level, instance type and property settings
            // are ignored, and only the project path builds a ControlVariable.
            if (_CreateParameterCallback != null)
                _CreateParameterCallback(fieldTypeInfo, _name);
            else if (createProperty)
                _TargetLayout.AddVariable(new ControlVariable(_TargetLayout, _FieldAccessType, _FieldClassType, _name, fieldTypeInfo, _PropertyAccessType, _PropertyName, _PropertyHasGet, _PropertyHasSet));
            else
                _TargetLayout.AddVariable(new ControlVariable(_TargetLayout, _FieldAccessType, _FieldClassType, _name, fieldTypeInfo));
        }

        /// <summary>
        /// Member order differs from the button order in DisplayTypeButtons; values are only
        /// compared against each other.
        /// </summary>
        public enum NewFieldTypes
        {
            Normal,
            List,
            Array,
            Dictionary
        }
        /// <summary>
        /// Explicit values 1 to 3, so an unset field's default of 0 matches none of them.
        /// </summary>
        private enum CreationType
        {
            ProjectField = 1,
            LocalVariable = 2,
            Parameter = 3
        }
    }
}
