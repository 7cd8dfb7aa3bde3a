/*
 * Lets the user pick public instance fields of a type and, for each pick, adds UI to the active
 * XGUI project: a horizontal group holding a label with the field's name and an editor element
 * bound to that field. ShowWindow opens or reuses the window, loads the fields through
 * SetTargetType and stores the variable whose fields are bound. OnGUI lists only fields that
 * DefaultEditors has an editor type for. Each row has an Add button, and a toolbar offers Select
 * All, Deselect All and Add Checked. AddFieldElement makes the project edits. Because
 * _targetVariable is static, the last ShowWindow call sets the variable used by every later add.
 */
using UnityEngine;
using UnityEditor;
using System;
using System.Reflection;
using CyraVia.SoldeVik.Utilities;

namespace CyraVia.SoldeVik
{
    public class ClassLayoutCreator : EditorWindow
    {
        Type TargetType;
        FieldInfo[] publicFields;
        /// <summary>
        /// Parallel to publicFields: index i holds the checkbox for field i, so SetTargetType
        /// always rebuilds the two arrays together.
        /// </summary>
        bool[] ExportField;

        Vector2 scrollPosition = Vector2.zero;
        static ClassLayoutCreator _self;
        static ControlVariable _targetVariable;

        public static void ShowWindow(Type type, ControlVariable variable)
        {
            _self = EditorWindow.GetWindow<ClassLayoutCreator>(false, "Class Layout Creator", true);
            _self.SetTargetType(type);
            _targetVariable = variable;
        }
        
        
        public void SetTargetType(Type type)
        {
            TargetType = type;
            // Only public instance fields are listed; static fields, non-public fields and
            // properties never appear.
            publicFields = this.TargetType.GetFields(BindingFlags.Instance | BindingFlags.Public);
            ExportField = new bool[publicFields.Length];
            for (int i = 0; i < publicFields.Length; i++)
                ExportField[i] = false;
        }

        public void OnGUI()
        {
            if (TargetType == null)
            {
                GUILayout.Label("No Target Type");
                return;
            }

            GUILayout.Label("Target Type: " + TargetType.FullName);
            GUILayout.BeginVertical(EditorStyles.helpBox);
            scrollPosition = GUILayout.BeginScrollView(scrollPosition);
            for (int i = 0; i < publicFields.Length; i++)
            {
                // Fields with no default editor are hidden but keep their slot in ExportField, so
                // indices stay aligned with publicFields.
                if (DefaultEditors.GetEditorForType(publicFields[i].FieldType) == null)
                    continue;

                GUILayout.BeginHorizontal();
                ExportField[i] = GUILayout.Toggle(ExportField[i], publicFields[i].Name, GUILayout.Width(150));
                GUILayout.Label(publicFields[i].FieldType.Name, GUILayout.Width(100));
                GUILayout.FlexibleSpace();
                // Adds just this field at once, whether or not its box is checked.
                if (GUILayout.Button("Add", GUILayout.Width(50)))
                {
                    AddFieldElement(publicFields[i]);
                }
                GUILayout.EndHorizontal();
            }
            GUILayout.EndScrollView();
            GUILayout.EndVertical();

            GUILayout.BeginHorizontal(EditorStyles.toolbar);
            if (GUILayout.Button("Select All", EditorStyles.toolbarButton))
            {
                for (int i = 0; i < ExportField.Length; i++)
                {
                    // Skips fields with no editor, so neither this button nor a toggle can check a
                    // hidden field, and Add Checked never reaches one.
                    if (DefaultEditors.GetEditorForType(publicFields[i].FieldType) != null)
                        ExportField[i] = true;
                }
            }

            if (GUILayout.Button("Deselect All", EditorStyles.toolbarButton))
            {
                for (int i = 0; i < ExportField.Length; i++)
                {
                    ExportField[i] = false;
                }
            }

            GUILayout.FlexibleSpace();

            if (GUILayout.Button("Add Checked", EditorStyles.toolbarButton))
            {
                // Each checked field gets its own group. The checks stay set afterwards, so a
                // second press adds a second set of groups.
                for (int i = 0; i < publicFields.Length; i++)
                {
                   if (ExportField[i])
                   {                       
                       AddFieldElement(publicFields[i]);
                   }
                }
            }
            
            GUILayout.EndHorizontal();
        }


        void AddFieldElement(FieldInfo field)
        {
            // The active element is saved and set to null while the new elements are added, then
            // restored at the end.
            XGUIElement original = XGUIEditor.ActiveProject.ActiveGUIElement;
            XGUIEditor.ActiveProject.ActiveGUIElement = null;
            // Each field produces three elements. For a field named speed these are a
            // GUIHorizontalLayout named speedGroup, a GUILabel named lblspeed showing "speed", and
            // the editor element named speed.
            GUIHorizontalLayout interfaceGroup = (GUIHorizontalLayout)XGUIEditor.ActiveProject.AddUIElement(typeof(GUIHorizontalLayout));
            interfaceGroup.Name = field.Name + "Group";
            GUILabel label = (GUILabel)XGUIEditor.ActiveProject.AddUIElementAsChild(typeof(GUILabel), interfaceGroup);
            label.Name = "lbl" + field.Name;
            label._ContentText.Value = field.Name;
            Type DefaultEditorType = DefaultEditors.GetEditorForType(field.FieldType);
            XGUIElement element = XGUIEditor.ActiveProject.AddUIElementAsChild(DefaultEditorType, interfaceGroup);
            element.Name = field.Name;

            // The get and set sources are separate DataSource objects with the same Field-link
            // chain: "this", then the target variable's name, then the field name. For example:
            // this, player, speed.
            DataSource defaultGetDs = new DataSource(XGUIEditor.ActiveProject, element, "this", null, DataSource.DataSourceLinkType.Field, DataSource.DataSourceLocations.Local);
            defaultGetDs.AddChild(new DataSourceChild(defaultGetDs, _targetVariable.Name, _targetVariable.Type, DataSource.DataSourceLinkType.Field));
            defaultGetDs.AddChild(new DataSourceChild(defaultGetDs, field.Name, field.FieldType, DataSource.DataSourceLinkType.Field));
            element.SetDefaultGetSource(defaultGetDs);

            DataSource defaultSetDs = new DataSource(XGUIEditor.ActiveProject, element, "this", null, DataSource.DataSourceLinkType.Field, DataSource.DataSourceLocations.Local);
            defaultSetDs.AddChild(new DataSourceChild(defaultSetDs, _targetVariable.Name, _targetVariable.Type, DataSource.DataSourceLinkType.Field));
            defaultSetDs.AddChild(new DataSourceChild(defaultSetDs, field.Name, field.FieldType, DataSource.DataSourceLinkType.Field));
            element.SetDefaultSetSource(defaultSetDs);

            XGUIEditor.ActiveProject.ActiveGUIElement = original;
        }

    }
}
