/*
 * Builds a DataSource path one member at a time and passes the finished path to a callback. Two
 * static entry points configure the shared window. The local route roots the path at "this" and
 * lists the owner's variables in scope. The remote route first asks for a registered type and can
 * register a new one found by name. Each drill-down appends a child to _DataSource, makes that
 * child's type _CurrentType and refills the reflected member arrays. Each Select appends the final
 * child, invokes the callback and closes the window, while breadcrumb buttons trim the path back
 * to an earlier level.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEditor;
using System.Reflection;

namespace CyraVia.SoldeVik
{
    /// <summary>
    /// Editor utility window whose state lives in the fields below between OnGUI passes, so every
    /// repaint redraws from the current path and the member arrays.
    /// </summary>
    public class DataSourceSelectorWindow : EditorWindow
    {
        /// <summary>
        /// Chooses which of OnGUI's two layouts is drawn. The values start at 1, so a window whose
        /// field has not yet been set by either Show method holds 0 and matches neither case of the
        /// switch in OnGUI.
        /// </summary>
        public enum TargetLocation
        {
            LocalVariable = 1,
            RemoteVariable = 2
        }
        /// <summary>
        /// Get lists fields, properties, methods and matching constructors. Set lists only fields
        /// and properties, and hides Select on readonly or const fields and on properties without a
        /// public setter.
        /// </summary>
        public enum SelectionActionType
        {
            Get,
            Set
        }
        /// <summary>
        /// Expanded or collapsed state of each member section. Clicking a section header toggles
        /// it, and the window owns these flags, so they carry over from one path step to the next.
        /// </summary>
        private bool _showStaticFields = true;
        private bool _showInstanceFields = true;
        private bool _showStaticProperties = true;
        private bool _showInstanceProperties = true;
        private bool _showStaticMethods = true;
        private bool _showInstanceMethods = true;
        private bool _showConstructors = true;

        /// <summary>
        /// Receives the accumulated path from ReturnSelection, just before the window closes.
        /// </summary>
        public delegate void DataSourceCallback(DataSource dataSource);

        /// <summary>
        /// _CurrentType is the type whose members are listed now: the root type, or the type of the
        /// last child in the path. Every change to it must be followed by setupFieldAndProperties,
        /// or the arrays below still describe the previous type.
        /// </summary>
        private Type _CurrentType;
        private DataSource _DataSource;

        /// <summary>
        /// Public members sorted by name, rebuilt by setupFieldAndProperties. In Set mode the
        /// method and constructor arrays are empty rather than null.
        /// </summary>
        private FieldInfo[] staticFields;
        private FieldInfo[] InstanceFields;
        private PropertyInfo[] staticProperties;
        private PropertyInfo[] instanceProperties;
        private MethodInfo[] staticMethods;
        private MethodInfo[] instanceMethods;
        private ConstructorInfo[] constructorMethods;
        private Vector2 selectorScrollPos;
        private Vector2 typeScrollPos;

        private IProject _Layout;
        /// <summary>
        /// Filter that decides whether a row gets a Select button; null, object or
        /// UnityEngine.Object accept any member type.
        /// </summary>
        private Type _TargetReturnType;
        private DataSourceCallback _SelectionCallback;
        private TargetLocation _TargetLocation;
        private IElement _Owner;
        private SelectionActionType SelectionAction;

        /// <summary>
        /// State of the remote type-picker panel: the search text and the candidate types found for
        /// it.
        /// </summary>
        private string txtNewTypeName;
        private Type[] newTypeTargets;
        private Vector2 VariableScrollPos;
        private string newFieldName = "";

        /// <summary>
        /// GetWindow returns the open instance when there is one, so each field OnGUI relies on is
        /// reassigned here. The path starts at a base named "this" with no base type, and OnGUI
        /// lists the owner's variables until a first child is added.
        /// </summary>
        public static void ShowLocalLayoutVariables(IProject layout, IElement Owner, Type TargetReturnType, DataSourceCallback selectionCallback, SelectionActionType selectionAction)
        {
            var window = EditorWindow.GetWindow<DataSourceSelectorWindow>(true);
            window.minSize = new Vector2(600, 300);
            window.titleContent = new GUIContent("Data Source Selection");
            window._Layout = layout;
            window._Owner = Owner;
            window._TargetReturnType = TargetReturnType;
            window._SelectionCallback = selectionCallback;
            window._TargetLocation = TargetLocation.LocalVariable;
            window._DataSource = new DataSource(layout, Owner, "this", null, DataSource.DataSourceLinkType.Field, DataSource.DataSourceLocations.Local);
            window.SelectionAction = selectionAction;
            window.ShowUtility();
            window.CenterOnMainWin(new Vector2(500, 300));
        }

        /// <summary>
        /// Starts with no path and no current type, which makes OnGUI show the registered-type
        /// picker until one is chosen.
        /// </summary>
        public static void ShowRemoteVariables(IProject layout, IElement Owner, Type TargetReturnType, DataSourceCallback selectionCallback, SelectionActionType selectionAction)
        {
            var window = EditorWindow.GetWindow<DataSourceSelectorWindow>(true);
            window.minSize = new Vector2(500, 300);
            window.titleContent = new GUIContent("Data Source Selection");
            window._Layout = layout;
            window._Owner = Owner;
            window._TargetReturnType = TargetReturnType;
            window._SelectionCallback = selectionCallback;
            window._TargetLocation = TargetLocation.RemoteVariable;
            window._DataSource = null;
            window._CurrentType = null;
            window.SelectionAction = selectionAction;
            window.ShowUtility();
            window.CenterOnMainWin(new Vector2(500, 300));
        }
        

        /// <summary>
        /// Refills every member array from _CurrentType, using public members only and sorting each
        /// by name. Inherited public members are included because DeclaredOnly is not passed.
        /// Constructors are listed only when the current type is exactly the target return type, so
        /// the constructor step's type matches the type being browsed.
        /// </summary>
        private void setupFieldAndProperties()
        {
            // A null type has no members to reflect on, so the GUI pass is abandoned instead of
            // filling the arrays.
            if (_CurrentType == null)
            {
                Debug.Log("You broke the DataSource Selector window. I have no clue how you did this, if you do I would appreciate any information.");
                GUIUtility.ExitGUI();
                Close();
                return;
            }

            staticFields = (from t in _CurrentType.GetFields(BindingFlags.Static | BindingFlags.Public) orderby t.Name select t).ToArray();
            InstanceFields = (from t in _CurrentType.GetFields(BindingFlags.Public | BindingFlags.Instance) orderby t.Name select t).ToArray();
            if (SelectionAction == SelectionActionType.Get)
            {
                staticProperties = (from t in _CurrentType.GetProperties(BindingFlags.Static | BindingFlags.Public) orderby t.Name select t).ToArray();
                instanceProperties = (from t in _CurrentType.GetProperties(BindingFlags.Public | BindingFlags.Instance) orderby t.Name select t).ToArray();
                staticMethods = (from t in _CurrentType.GetMethods(BindingFlags.Static | BindingFlags.Public) orderby t.Name select t).ToArray();
                instanceMethods = (from t in _CurrentType.GetMethods(BindingFlags.Public | BindingFlags.Instance) orderby t.Name select t).ToArray();
                // Every constructor is named .ctor, so ordering by name keeps the order
                // GetConstructors returned, because LINQ OrderBy is stable.
                if (_CurrentType == _TargetReturnType)
                    constructorMethods = (from t in _CurrentType.GetConstructors(BindingFlags.Public | BindingFlags.Instance) orderby t.Name select t).ToArray();
                else
                    constructorMethods = new ConstructorInfo[0];
            }
            else
            {
                // Set mode keeps only fields and properties; methods and constructors are emptied
                // so their sections draw nothing.
                staticProperties = (from t in _CurrentType.GetProperties(BindingFlags.Static | BindingFlags.Public) orderby t.Name select t).ToArray();
                instanceProperties = (from t in _CurrentType.GetProperties(BindingFlags.Public | BindingFlags.Instance) orderby t.Name select t).ToArray();
                staticMethods = new MethodInfo[0];
                instanceMethods = new MethodInfo[0];
                constructorMethods = new ConstructorInfo[0];
            }
        }

        /// <summary>
        /// Each overload appends one path step and moves the view to that step's type. Callers then
        /// either call ReturnSelection to finish, or do nothing more to keep browsing.
        /// </summary>
        private void addChild(string name, DataSource.DataSourceLinkType linkType, Type type)
        {
            _DataSource.AddChild(name, linkType, type);
            _CurrentType = type;
            setupFieldAndProperties();
        }

        /// <summary>
        /// Step for an indexed property: indexTypes carries the index parameter types, for example
        /// [Int32] for this[int].
        /// </summary>
        private void addChild(string name, DataSource.DataSourceLinkType linkType, Type type, List<Type> indexTypes)
        {
            _DataSource.AddChild(name, linkType, type, indexTypes);
            _CurrentType = type;
            setupFieldAndProperties();
        }

        /// <summary>
        /// Step for a method or constructor, with parallel lists of parameter types and names in
        /// declaration order.
        /// </summary>
        private void addChild(string name, DataSource.DataSourceLinkType linkType, Type type, List<Type> parameterTypes, List<string> parameterNames)
        {
            _DataSource.AddChild(name, linkType, type, parameterTypes, parameterNames);
            _CurrentType = type;
            setupFieldAndProperties();
        }

        /// <summary>
        /// Trims the path so that exactly depth children remain, then lists the members of the last
        /// kept step. With three children, depth 2 calls RemoveRange(2, 1), drops the third child
        /// and shows the members of child index 1. Depth 0 clears every child and returns to the
        /// base type.
        /// </summary>
        private void setViewLevel(int depth)
        {
            if (depth == 0)
            {
                _CurrentType = _DataSource.BaseType;
                _DataSource.ClearChildren();
                setupFieldAndProperties();
            }
            else
            {
                // A depth beyond the current length removes nothing and keeps the current type,
                // but the arrays are still rebuilt.
                if (depth <= _DataSource.ChildCount)
                {
                    _DataSource.RemoveRange(depth, _DataSource.ChildCount - depth);
                    _CurrentType = _DataSource.GetChildType(depth - 1);
                }
                setupFieldAndProperties();
            }
        }

        /// <summary>
        /// Draws one of three views: the type picker while a remote window has no root yet;
        /// otherwise a breadcrumb bar followed by either the remote member lists or the local
        /// variables.
        /// </summary>
        public void OnGUI()
        {
            GUI.skin = ControlWindow.ActiveEditorSkin;
            GUI.Box(new Rect(0f, 0f, position.size.x, position.size.y), "", "GreyBox");
            
            // Nothing else can be drawn until a root type exists, so the picker replaces the whole
            // window.
            if (_TargetLocation == TargetLocation.RemoteVariable && _DataSource == null)
            {
                if (_CurrentType == null)
                {
                    SelectTargetTypeGUI();
                    return;
                }
            }
            // forceUpdate records that the path changed during this pass.
            bool forceUpdate = false;
            // The breadcrumb bar appears only when the root has a name. Local roots are named
            // "this", and remote roots take the registered type name.
            if (!string.IsNullOrEmpty(_DataSource.BaseName))
            {
                GUILayout.Label("Select Source Variable", "PanelHeader");
                GUILayout.BeginHorizontal(EditorStyles.toolbar);
                if (_TargetLocation == TargetLocation.RemoteVariable)
                {
                    // Sends the remote window back to the type picker by dropping both the path
                    // and the current type.
                    if (GUILayout.Button("Select Type", "XGUIButton", GUILayout.Width(100)))
                    {
                        _CurrentType = null;
                        _DataSource = null;
                        forceUpdate = true;
                    }
                }
                if (_DataSource != null)
                {
                    // The root crumb resets to depth 0, and crumb i resets to depth i+1, keeping
                    // children 0 through i. With children a and b, clicking a leaves the path
                    // root.a and lists a's members.
                    if (GUILayout.Button(_DataSource.BaseName, "GUIEditor.BreadcrumbLeft"))
                    {
                        setViewLevel(0);
                        forceUpdate = true;
                    }
                    for (int i = 0; i < _DataSource.ChildCount; i++)
                    {
                        if (GUILayout.Button(_DataSource.GetChildName(i), "GUIEditor.BreadcrumbLeft"))
                        {
                            setViewLevel(i + 1);
                            forceUpdate = true;
                        }
                    }
                }
                GUILayout.Space(5);
                GUILayout.EndHorizontal();
                // When a crumb or Select Type changed the path during this pass, the rest is
                // skipped after the toolbar group closes, so no list is drawn from half-updated
                // state. The next repaint draws the new level.
                if (forceUpdate) return;
            }
            switch (_TargetLocation)
            {
                case TargetLocation.RemoteVariable:
                    DisplayCurrentTargetMembers();
                    break;
                case TargetLocation.LocalVariable:
                    // Local view: the variables or members scroll, with a fixed add-variable row
                    // below them.
                    VariableScrollPos = GUILayout.BeginScrollView(VariableScrollPos);
                    LocalLayoutVariableGUI(_Owner);
                    GUILayout.EndScrollView();
                    GUILayout.Label("Add Variable", "PanelHeader");
                    GUILayout.BeginHorizontal("SectionPanel");
                    GUILayout.Label("Variable Name", GUILayout.Width(120));
                    newFieldName = GUILayout.TextField(newFieldName);
                    if (GUILayout.Button("Add", "XGUIButton"))
                    {
                        // The new variable is added to the layout itself, with the requested
                        // return type's name (System.Object when none was given). It is then
                        // selected at once as the origin of the path.
                        var newVar = new ControlVariable(_Layout, XGUI.FieldAccessorType.Private, XGUI.FieldInstanceType.Instance, _TargetReturnType != null ? _TargetReturnType.Name : "System.Object", newFieldName);
                        _Layout.AddVariable(newVar);
                        addChild(newVar.Name, DataSource.DataSourceLinkType.Field, newVar.Type);
                        ReturnSelection();
                    }
                    GUILayout.EndHorizontal();
                    break;
            }
        }

        /// <summary>
        /// The left column lists registered type names. Choosing one roots a new remote path at
        /// that type with a Type link and loads its members. The right panel searches for an
        /// unregistered type by name and can register it under its short name.
        /// </summary>
        private void SelectTargetTypeGUI()
        {
            GUILayout.BeginHorizontal();
            typeScrollPos = GUILayout.BeginScrollView(typeScrollPos, GUILayout.Width(200));
            var rTypes = XGUI.GetRegisteredTypeNames();
            for (int i = 0; i < rTypes.Length; i++)
            {
                if (GUILayout.Button(rTypes[i], "XGUIButton"))
                {
                    _CurrentType = XGUI.GetRegisteredType(rTypes[i]);
                    _DataSource = new DataSource(_Layout, _Owner, rTypes[i], XGUI.GetRegisteredType(rTypes[i]), DataSource.DataSourceLinkType.Type, DataSource.DataSourceLocations.Remote);
                    setupFieldAndProperties();
                }
            }
            GUILayout.EndScrollView();
            GUILayout.Space(10);
            GUILayout.BeginVertical();
            GUILayout.Label("Register New Type", "SectionHeader");
            GUILayout.BeginVertical("SectionPanel");
            GUILayout.BeginHorizontal();
            GUILayout.Label("Type Name: ", GUILayout.Width(120));
            txtNewTypeName = GUILayout.TextField(txtNewTypeName);
            GUILayout.EndHorizontal();
            GUILayout.BeginHorizontal();
            if (GUILayout.Button("Find Type", "XGUIButton"))
            {
                // The search is skipped when the text already names a registered type, so the
                // previous results stay on screen.
                if (XGUI.GetRegisteredType(txtNewTypeName) == null)
                {
                    newTypeTargets = XGUI.FindTypes(txtNewTypeName);
                }
            }
            GUILayout.EndHorizontal();
            if (newTypeTargets != null)
            {
                for (int i = 0; i < newTypeTargets.Length; i++)
                {
                    // Entries set to null after being registered are skipped. So are types whose
                    // Name, Namespace or FullName is null, which includes any type declared
                    // outside a namespace.
                    if (newTypeTargets[i] == null) continue;
                    if (newTypeTargets[i].Name == null || newTypeTargets[i].Namespace == null || newTypeTargets[i].FullName == null) continue;
                    GUILayout.Label("New Type Info", "SectionHeader");
                    GUILayout.Label(newTypeTargets[i].Name);
                    GUILayout.Label(newTypeTargets[i].FullName);
                    GUILayout.Label(newTypeTargets[i].Namespace);
                    GUILayout.BeginHorizontal();
                    if (GUILayout.Button("Add Type", "XGUIButton"))
                    {
                        // Registration is keyed by the short Name. If that name is already
                        // registered, the button does nothing for this candidate.
                        if (XGUI.GetRegisteredType(newTypeTargets[i].Name) == null)
                        {
                            XGUI.RegisterType(newTypeTargets[i].Name, newTypeTargets[i]);
                            // Clearing the slot hides this result from later frames while the
                            // other results stay listed.
                            newTypeTargets[i] = null;
                            txtNewTypeName = "";
                        }
                    }
                    GUILayout.EndHorizontal();
                }
            }
            GUILayout.EndVertical();
            GUILayout.EndVertical();
            GUILayout.EndHorizontal();
        }

        /// <summary>
        /// At the root of a path, only constructors and static members are shown. Once the path has
        /// at least one child, the instance members of the current type follow them. Sections whose
        /// arrays are empty draw nothing.
        /// </summary>
        private void DisplayCurrentTargetMembers()
        {
            selectorScrollPos = GUILayout.BeginScrollView(selectorScrollPos, GUILayout.ExpandWidth(true));
            if (_DataSource != null && _DataSource.ChildCount > 0)
            {
                DisplayConstructor("Constructors", constructorMethods, ref _showConstructors);
                displayFieldEntries("Static Fields", staticFields, ref _showStaticFields);
                displayPropertyEntry("Static Properties", staticProperties, ref _showStaticProperties);
                DisplayMethodEntry("Statc Methods", staticMethods, ref _showStaticMethods);
                displayFieldEntries("Instance Fields", InstanceFields, ref _showInstanceFields);
                displayPropertyEntry("Instance Properties", instanceProperties, ref _showInstanceProperties);
                DisplayMethodEntry("Instance Methods", instanceMethods, ref _showInstanceMethods);
            }
            else
            {
                DisplayConstructor("Constructors", constructorMethods, ref _showConstructors);
                displayFieldEntries("Static Fields", staticFields, ref _showStaticFields);
                displayPropertyEntry("Static Properties", staticProperties, ref _showStaticProperties);
                DisplayMethodEntry("Statc Methods", staticMethods, ref _showStaticMethods);
            }
            GUILayout.EndScrollView();
        }

        /// <summary>
        /// With an empty path, lists every variable in the owner's scope. Each gets Select when its
        /// type passes the target filter, and &gt; to browse into it. After the first step, the
        /// member lists are shown instead. A null owner draws nothing.
        /// </summary>
        private void LocalLayoutVariableGUI(IElement owner)
        {
            if (owner == null) return;
            if (_DataSource.ChildCount == 0)
            {
                GUILayout.BeginVertical();
                var controlVars = owner.GetAllVariableInScope();
                if (controlVars.Count == 0)
                {
                    GUILayout.Label("There are no variables on this Project");
                }
                else
                {
                    GUILayout.Button("Local Layout Variables", "SectionHeader", GUILayout.ExpandWidth(true));
                    for (int i = 0; i < controlVars.Count; i++)
                    {
                        GUILayout.BeginHorizontal();
                        GUILayout.Label(controlVars[i].FieldTypeStr, "DataSelectorVariable", GUILayout.Width(100));
                        GUILayout.Label(controlVars[i].Name, "HierarchyItem");
                        var controlVarType = controlVars[i].Type;
                        // A variable whose type cannot be resolved is logged and shown without
                        // buttons. The horizontal group is closed before continue so the layout
                        // groups stay balanced.
                        if (controlVarType == null)
                        {
                            Debug.Log("controlVar type is null: " + controlVars[i].Name);
                            GUILayout.EndHorizontal();
                            continue;
                        }
                        // Reference types other than string, and value types, go through identical
                        // checks here; both offer Select and >.
                        if (!controlVarType.IsValueType && controlVarType != typeof(string))
                        {
                            // Same test as IsTypeSelectable. A target of Component accepts a
                            // Transform variable through IsAssignableFrom, and a target of object
                            // accepts any variable.
                            if (_TargetReturnType == null || controlVarType == _TargetReturnType || _TargetReturnType.IsAssignableFrom(controlVarType) || _TargetReturnType == typeof(object) || _TargetReturnType == typeof(UnityEngine.Object))
                            {
                                if (GUILayout.Button("Select", "HierarchyItem", GUILayout.Width(70)))
                                {
                                    addChild(controlVars[i].Name, DataSource.DataSourceLinkType.Field, controlVars[i].Type);
                                    ReturnSelection();
                                }
                            }
                            // > adds the variable as the first path step. From the next frame
                            // ChildCount is 1, so this method shows that variable's members
                            // instead of the variable list.
                            if (GUILayout.Button(">", "HierarchyItem", GUILayout.Width(20)))
                            {
                                addChild(controlVars[i].Name, DataSource.DataSourceLinkType.Field, controlVars[i].Type);
                                setupFieldAndProperties();
                            }
                        }
                        else
                        {
                            if (_TargetReturnType == null || controlVarType == _TargetReturnType || _TargetReturnType.IsAssignableFrom(controlVarType) || _TargetReturnType == typeof(object) || _TargetReturnType == typeof(UnityEngine.Object))
                            {
                                if (GUILayout.Button("Select", "HierarchyItem", GUILayout.Width(70)))
                                {
                                    addChild(controlVars[i].Name, DataSource.DataSourceLinkType.Field, controlVars[i].Type);
                                    ReturnSelection();
                                }
                            }
                            if (GUILayout.Button(">", "HierarchyItem", GUILayout.Width(20)))
                            {
                                addChild(controlVars[i].Name, DataSource.DataSourceLinkType.Field, controlVars[i].Type);
                                setupFieldAndProperties();
                            }
                        }
                        GUILayout.EndHorizontal();
                    }
                }
                // Functions are offered only when the caller asks for void, and only those whose
                // ReturnType is null, which this list labels void.
                if (_TargetReturnType == typeof(void))
                {
                    GUILayout.Button("Local Layout Functions", "SectionHeader", GUILayout.ExpandWidth(true));
                    for (int i = 0; i < owner.Layout.Functions.Count; i++)
                    {
                        var fBlock = owner.Layout.Functions[i];
                        if (fBlock.ReturnType == null)
                        {
                            // Parameter names are joined with no separator, so parameters a and b
                            // display as Foo(ab).
                            var functionString = string.Format("{0}({1})", fBlock.Name, string.Join("", fBlock.Parameters.Select(p => p.Name).ToArray()));
                            GUILayout.BeginHorizontal();
                            GUILayout.Label("void", "DataSelectorVariable", GUILayout.Width(100));
                            GUILayout.Label(functionString, "HierarchyItem");
                            if (GUILayout.Button("Select"))
                            {
                                // The function becomes a Method step returning void, carrying its
                                // parameter types and names in order.
                                var parameterTypes = fBlock.Parameters.Select(p => p.Type).ToList();
                                var parameterNames = fBlock.Parameters.Select(p => p.Name).ToList();
                                addChild(fBlock.Name, DataSource.DataSourceLinkType.Method, typeof(void), parameterTypes, parameterNames);
                                ReturnSelection();
                            }
                            GUILayout.EndHorizontal();
                        }
                    }
                }
                GUILayout.EndVertical();
            }
            else
            {
                DisplayCurrentTargetMembers();
            }
        }

        /// <summary>
        /// Returns true when no target type is set, when the target accepts the candidate type, or
        /// when the target is object. The last test reads the window's target type, not the
        /// targetType argument.
        /// </summary>
        private bool IsTypeSelectable(Type targetType, Type candidateType)
        {
            // Example: target Component with candidate Transform passes IsAssignableFrom. Target
            // string with candidate int fails every test unless the window's target is
            // UnityEngine.Object.
            if (targetType == null || candidateType == targetType || targetType.IsAssignableFrom(candidateType) || targetType == typeof(object) || _TargetReturnType == typeof(UnityEngine.Object))
                return true;
            return false; 
        }

        /// <summary>
        /// Draws a collapsible section of fields. The header flips the caller's flag by reference,
        /// which changes the window field that holds it. Reference types other than string can be
        /// browsed with &gt;, while value types and strings can only be selected. A selected field
        /// is added as a step with the Property link type.
        /// </summary>
        private void displayFieldEntries(string header, FieldInfo[] fields, ref bool toggleValue)
        {
            // The original tint is saved so that only the header is drawn in grey (0.7, 0.7, 0.7).
            var origColor = GUI.backgroundColor;
            // An empty array draws neither a header nor any rows.
            if (fields.Length == 0) return;
            GUI.backgroundColor = new Color(0.7f, 0.7f, 0.7f, 1f);
            if (GUILayout.Button(header, "SectionHeader")) toggleValue = !toggleValue;
            GUI.backgroundColor = origColor;
            if (!toggleValue) return;
            for (int i = 0; i < fields.Length; i++)
            {
                GUILayout.BeginHorizontal();
                GUILayout.Label(fields[i].FieldType.Name, "DataSelectorVariable", GUILayout.Width(100));
                GUILayout.Label(fields[i].Name, "HierarchyItem");
                var fieldType = fields[i].FieldType;
                // In Set mode a readonly or const field cannot be selected.
                bool canSelect = SelectionAction == SelectionActionType.Get || !(fields[i].IsInitOnly || fields[i].IsLiteral);
                if (!fields[i].FieldType.IsValueType && fieldType != typeof(string))
                {
                    if (IsTypeSelectable(_TargetReturnType, fieldType))
                    {
                        if (canSelect && GUILayout.Button("Select", "HierarchyItem", GUILayout.Width(70)))
                        {
                            addChild(fields[i].Name, DataSource.DataSourceLinkType.Property, fields[i].FieldType);
                            ReturnSelection();
                        }
                    }
                    // Browsing is offered even where Select is hidden by the target filter or by
                    // Set mode, so a path can pass through such a field to reach a member that can
                    // be selected.
                    if (GUILayout.Button(">", "HierarchyItem", GUILayout.Width(20)))
                    {
                        addChild(fields[i].Name, DataSource.DataSourceLinkType.Property, fields[i].FieldType);
                        setupFieldAndProperties();
                    }
                }
                else
                {
                    if (IsTypeSelectable(_TargetReturnType, fieldType))
                    {
                        if (canSelect && GUILayout.Button("Select", "HierarchyItem", GUILayout.Width(70)))
                        {
                            addChild(fields[i].Name, DataSource.DataSourceLinkType.Property, fields[i].FieldType);
                            ReturnSelection();
                        }
                    }
                }
                GUILayout.EndHorizontal();
            }
        }

        /// <summary>
        /// Works like the field section, except that Set mode needs a public setter: GetSetMethod()
        /// without arguments returns null for a non-public or missing set accessor. Indexed
        /// properties pass their index parameter types as an extra list.
        /// </summary>
        private void displayPropertyEntry(string header, PropertyInfo[] properties, ref bool toggleValue)
        {
            var origColor = GUI.backgroundColor;
            if (properties.Length == 0) return;
            GUI.backgroundColor = new Color(0.7f, 0.7f, 0.7f, 1f);
            if (GUILayout.Button(header, "SectionHeader")) toggleValue = !toggleValue;
            GUI.backgroundColor = origColor;
            if (!toggleValue) return;
            for (int i = 0; i < properties.Length; i++)
            {
                GUILayout.BeginHorizontal();
                GUILayout.Label(properties[i].PropertyType.Name, "DataSelectorVariable", GUILayout.Width(100));
                GUILayout.Label(properties[i].Name, "HierarchyItem");
                var propType = properties[i].PropertyType;
                bool canSelect = (SelectionAction == SelectionActionType.Get
                    || (SelectionAction == SelectionActionType.Set && properties[i].GetSetMethod() != null));
                // This split uses IsPrimitive, not IsValueType, so structs such as Vector3 fall
                // into the browsable branch. There, > appears even when the property cannot be
                // selected.
                if (!properties[i].PropertyType.IsPrimitive && propType != typeof(string))
                {
                    if (canSelect)
                    {
                        if (IsTypeSelectable(_TargetReturnType, propType))
                        {
                            if (GUILayout.Button("Select", "HierarchyItem", GUILayout.Width(70)))
                            {
                                var parameters = properties[i].GetIndexParameters();
                                if (parameters.Length > 0)
                                {
                                    var indexerTypes = parameters.Select(p => p.ParameterType).ToList();
                                    addChild(properties[i].Name, DataSource.DataSourceLinkType.Property, properties[i].PropertyType, indexerTypes);
                                }
                                else
                                {
                                    addChild(properties[i].Name, DataSource.DataSourceLinkType.Property, properties[i].PropertyType);
                                }
                                ReturnSelection();
                            }
                        }
                    }
                    if (GUILayout.Button(">", "HierarchyItem", GUILayout.Width(20)))
                    {
                        var parameters = properties[i].GetIndexParameters();
                        if (parameters.Length > 0)
                        {
                            var indexerTypes = parameters.Select(p => p.ParameterType).ToList();
                            addChild(properties[i].Name, DataSource.DataSourceLinkType.Property, properties[i].PropertyType, indexerTypes);
                        }
                        else
                        {
                            addChild(properties[i].Name, DataSource.DataSourceLinkType.Property, properties[i].PropertyType);
                        }
                        setupFieldAndProperties();
                    }
                }
                else
                {
                    // For primitives and strings, both buttons, including >, appear only when the
                    // type passes the filter.
                    if (IsTypeSelectable(_TargetReturnType, propType))
                    {
                        if (canSelect && GUILayout.Button("Select", "HierarchyItem", GUILayout.Width(70)))
                        {
                            var parameters = properties[i].GetIndexParameters();
                            if (parameters.Length > 0)
                            {
                                var indexerTypes = parameters.Select(p => p.ParameterType).ToList();
                                addChild(properties[i].Name, DataSource.DataSourceLinkType.Property, properties[i].PropertyType, indexerTypes);
                            }
                            else
                            {
                                addChild(properties[i].Name, DataSource.DataSourceLinkType.Property, properties[i].PropertyType);
                            }
                            ReturnSelection();
                        }
                        if (GUILayout.Button(">", "HierarchyItem", GUILayout.Width(20)))
                        {
                            var parameters = properties[i].GetIndexParameters();
                            if (parameters.Length > 0)
                            {
                                var indexerTypes = parameters.Select(p => p.ParameterType).ToList();
                                addChild(properties[i].Name, DataSource.DataSourceLinkType.Property, properties[i].PropertyType, indexerTypes);
                            }
                            else
                            {
                                addChild(properties[i].Name, DataSource.DataSourceLinkType.Property, properties[i].PropertyType);
                            }
                            setupFieldAndProperties();
                        }
                    }
                }
                GUILayout.EndHorizontal();
            }
        }

        /// <summary>
        /// Methods are leaf steps, offering Select but no &gt;. The test is stricter than
        /// IsTypeSelectable: it needs an exact return type match unless the target is null, object
        /// or UnityEngine.Object. A target of Component therefore rejects a method returning
        /// Transform. GetMethods also returns property accessors such as get_Name and inherited
        /// methods such as ToString.
        /// </summary>
        private void DisplayMethodEntry(string header, MethodInfo[] methods, ref bool toggleValue)
        {
            var origColor = GUI.backgroundColor;
            // Null and empty arrays both draw nothing.
            if (methods == null) return;
            if (methods.Length == 0) return;
            GUI.backgroundColor = new Color(0.7f, 0.7f, 0.7f, 1f);
            if (GUILayout.Button(header, "SectionHeader")) toggleValue = !toggleValue;
            GUI.backgroundColor = origColor;
            if (!toggleValue) return;
            for (int i = 0; i < methods.Length; i++)
            {
                var returnType = methods[i].ReturnType;
                var parameters = methods[i].GetParameters();
                var parameterstr = string.Join(",", parameters.Select(mp => mp.ParameterType.Name + " " + mp.Name).ToArray());
                GUILayout.BeginHorizontal(GUILayout.Height(22));
                GUILayout.Label(returnType.Name, "DataSelectorVariable", GUILayout.Width(100));
                GUILayout.Label(methods[i].Name + "(" + parameterstr + ")", "HierarchyItem");
                // Both branches apply the same test and add the same Method step, carrying the
                // parameter types and names.
                if (!(returnType.IsPrimitive || returnType == typeof(string)))
                {
                    if (returnType == _TargetReturnType || _TargetReturnType == null || _TargetReturnType == typeof(object) || _TargetReturnType == typeof(UnityEngine.Object))
                    {
                        if (GUILayout.Button("Select", "HierarchyItem", GUILayout.Width(70)))
                        {
                            var parameterTypes = methods[i].GetParameters().Select(p => p.ParameterType).ToList();
                            var parameterNames = methods[i].GetParameters().Select(p => p.Name).ToList();
                            addChild(methods[i].Name, DataSource.DataSourceLinkType.Method, returnType, parameterTypes, parameterNames);
                            ReturnSelection();
                        }
                    }
                }
                else
                {
                    if (returnType == _TargetReturnType || _TargetReturnType == null || _TargetReturnType == typeof(object) || _TargetReturnType == typeof(UnityEngine.Object))
                    {
                        if (GUILayout.Button("Select", "HierarchyItem", GUILayout.Width(70)))
                        {
                            var parameterTypes = methods[i].GetParameters().Select(p => p.ParameterType).ToList();
                            var parameterNames = methods[i].GetParameters().Select(p => p.Name).ToList();
                            addChild(methods[i].Name, DataSource.DataSourceLinkType.Method, returnType, parameterTypes, parameterNames);
                            ReturnSelection();
                        }
                    }
                }
                GUILayout.EndHorizontal();
            }
        }

        /// <summary>
        /// Lists constructors with Select only. The step is named "constructor" and typed with the
        /// target return type, which equals the current type whenever this array is non-empty.
        /// </summary>
        private void DisplayConstructor(string header, ConstructorInfo[] constructors, ref bool toggleValue)
        {
            var origColor = GUI.backgroundColor;
            if (constructors == null) return;
            if (constructors.Length == 0) return;
            GUI.backgroundColor = new Color(0.7f, 0.7f, 0.7f, 1f);
            if (GUILayout.Button(header, "SectionHeader")) toggleValue = !toggleValue;
            GUI.backgroundColor = origColor;
            if (!toggleValue) return;
            for (int i = 0; i < constructors.Length; i++)
            {
                var parameters = constructors[i].GetParameters();
                var parameterstr = string.Join(",", parameters.Select(mp => mp.ParameterType.Name + " " + mp.Name).ToArray());
                GUILayout.BeginHorizontal(GUILayout.Height(22));
                GUILayout.Label(constructors[i].Name + "(" + parameterstr + ")", "HierarchyItem");
                if (GUILayout.Button("Select", "HierarchyItem", GUILayout.Width(70)))
                {
                    var parameterTypes = constructors[i].GetParameters().Select(p => p.ParameterType).ToList();
                    var parameterNames = constructors[i].GetParameters().Select(p => p.Name).ToList();
                    addChild("constructor", DataSource.DataSourceLinkType.Constructor, _TargetReturnType, parameterTypes, parameterNames);
                    ReturnSelection();
                }
                GUILayout.EndHorizontal();
            }
        }

        /// <summary>
        /// Ends the dialog. The callback, if any, receives the whole path including the step just
        /// added, then the window closes, so this must run after addChild.
        /// </summary>
        private void ReturnSelection()
        {
            if (_SelectionCallback != null)
                _SelectionCallback(_DataSource);
            Close();
        }
    }
}
