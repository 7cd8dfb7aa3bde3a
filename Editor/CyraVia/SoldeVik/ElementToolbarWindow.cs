/*
 * Provides a dockable toolbar listing element types, grouped under the groups whose flags are set
 * in XGUIEditor.Settings.ToolbarGroups. Group lists are rebuilt from ElementTable whenever the
 * window is enabled or focused. Each entry is a label that reacts to raw mouse events. Releasing
 * over the pressed entry adds that element type to the active project with an undo step, while
 * dragging starts a DragAndDrop carrying a WYSIWYG_DragData under the key "DraggedElement". The
 * static Instance points at the window last shown or focused, and the window registers with
 * ControlWindow when shown and in RecoverFromScriptReload.
 */
using CyraVia.SoldeVik;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEditor;
using UnityEngine;

namespace CyraVia.SoldeVik
{
    public class ElementToolbarWindow : EditorWindow
    {
        //Variables

        private bool isDragging = false;
        /// <summary>
        /// Keyed by group enum name; rebuilt from scratch on enable and on every focus, so entries
        /// never outlive a settings change.
        /// </summary>
        private Dictionary<string, List<ElementInformation>> _VisibleElements = new Dictionary<string, List<ElementInformation>>();
        /// <summary>
        /// Group keys in the order OnGUI draws them, filled only by RefreshVisibleElements.
        /// </summary>
        private List<string> _ElementGroupNames = new List<string>();
        public Vector2 ToolbarScrollPos;
        public static ElementToolbarWindow Instance;
        private GUIStyle ColoredTab_Style;
        List<string> expandedGroups = new List<string>();
        /// <summary>
        /// Element type under the last mouse-down; a mouse-up adds an element only when it matches
        /// the entry released over.
        /// </summary>
        Type pressedElementType;
        private List<ElementInformation> currentGroupList;


        public static void ShowToolbarWindow()
        {
            Instance = EditorWindow.GetWindow<ElementToolbarWindow>("XGUI: Toolbar");            
            Instance.wantsMouseMove = true;
            Instance.minSize = new Vector2(180, 150);
            Instance.Show();            
            ControlWindow.RegisterDataWindow(Instance);
        }

        /// <summary>
        /// A group is included only when every bit of its flag is set in the settings mask; a mask
        /// holding groups A and B yields keys "A" and "B", and NONE is always skipped. Each list is
        /// this window's own copy filled by AddRange, so clearing it leaves ElementTable's lists
        /// untouched. Dictionary keys are already unique, so Distinct leaves the names unchanged.
        /// </summary>
        public void RefreshVisibleElements()
        {
            foreach (var i in _VisibleElements)            
                i.Value.Clear();            

            _VisibleElements.Clear();

            ElementGroups.GroupTypes[] enumArray = (ElementGroups.GroupTypes[])System.Enum.GetValues(typeof(ElementGroups.GroupTypes));
            for (int i = 0; i < enumArray.Length; i++)
            {
                if (enumArray[i] == ElementGroups.GroupTypes.NONE) continue;
                if ((XGUIEditor.Settings.ToolbarGroups & enumArray[i]) == enumArray[i])
                {
                    string keyName = enumArray[i].ToString();
                    if (!_VisibleElements.ContainsKey(keyName)) _VisibleElements.Add(keyName, new List<ElementInformation>());
                    var groupList = ElementTable.GetGroupList(enumArray[i]);
                    // A null or empty group list still leaves its key, so the header is drawn with
                    // no entries under it.
                    if ((groupList != null) && (groupList.Count > 0))
                    {
                        _VisibleElements[keyName].AddRange(groupList);
                    }
                }
            }

            _ElementGroupNames.Clear();
            string[] distinctKeys = _VisibleElements.Keys.Distinct().ToArray();
            if (distinctKeys != null)
                _ElementGroupNames.AddRange(distinctKeys);
        }

        public void OnEnable()
        {
            RefreshVisibleElements();
        }

        /// <summary>
        /// Clearing keyboardControl drops any text focus, and rebuilding here picks up settings
        /// changed while another window had focus.
        /// </summary>
        public void OnFocus()
        {
            Instance = this;            
            GUIUtility.keyboardControl = 0;
            RefreshVisibleElements();
        }

        public void Update()
        {
        }

        /// <summary>
        /// Repaints on mouse moves, which wantsMouseMove enables, only while focused. Nothing
        /// beyond the background is drawn without an active project or with no visible groups.
        /// </summary>
        public void OnGUI()
        {
            //Only do certain updates when window is in focus.
            if (EditorWindow.focusedWindow == this)
                if (Event.current.type == EventType.MouseMove)
                    Repaint();

            Color tempColor = GUI.backgroundColor;
            GUI.skin = ControlWindow.ActiveEditorSkin;
            GUI.Box(new Rect(0, 0, this.position.size.x, this.position.size.y), "", "GreyBox");            
                        
            if (XGUIEditor.ActiveProject == null) { return; }        
            if (_ElementGroupNames.Count < 1) { return; }

            //Lets pull the ColoredTab style here.
            if (ColoredTab_Style == null)
                ColoredTab_Style = GUI.skin.GetStyle("ColoredTab");
            
            ToolbarScrollPos = GUILayout.BeginScrollView(ToolbarScrollPos, "GreyBox",GUILayout.ExpandWidth(true));

            float rectY = this.position.y + ToolbarScrollPos.x;
            float rectHeight = this.position.height + ToolbarScrollPos.y;
            int listCount = 0;
            for(int i = 0; i < _ElementGroupNames.Count; i++)
            {
                currentGroupList = _VisibleElements[_ElementGroupNames[i]];
                GUILayout.Button(_ElementGroupNames[i], "SectionHeader");
                for (int j = 0; j < currentGroupList.Count; j++)
                {
                    DisplayElementButton(currentGroupList[j], _ElementGroupNames[i]);
                    listCount++;                    
                }
            }
                        
            GUILayout.EndScrollView();
        }

        /// <summary>
        /// The label style name is "Element" plus the group key, so the skin needs one style per
        /// visible group. Hit testing uses the label's last rect, and rawType is read so the checks
        /// see the original event type. A press records the type, the first drag of a press starts
        /// a drag and consumes the event, and any release over an entry clears the press and drag
        /// state.
        /// </summary>
        void DisplayElementButton(ElementInformation typeData, string groupName)
        {
            GUILayout.BeginHorizontal();
                                    
            GUI.backgroundColor = XGUI.GUIColor;
            GUI.backgroundColor = Color.white;

            GUILayout.Label(typeData.Name, "Element" + groupName, GUILayout.ExpandWidth(true));

            if (GUILayoutUtility.GetLastRect().Contains(Event.current.mousePosition))
            {
                if (Event.current.rawType == EventType.MouseDown)
                {
                    //Mouse Down, set element; a drag that ended over another window left isDragging set
                    pressedElementType = typeData.ElementType;
                    isDragging = false;
                }

                if (Event.current.rawType == EventType.MouseDrag && !isDragging)
                {
                    DragAndDrop.PrepareStartDrag();
                    DragAndDrop.SetGenericData("DraggedElement", new WYSIWYG_DragData(typeData.ElementType));
                    DragAndDrop.StartDrag(typeData.Name);
                    pressedElementType = typeData.ElementType;
                    isDragging = true;
                    Event.current.Use();
                }

                if (Event.current.rawType == EventType.MouseUp)
                {
                    if (pressedElementType == typeData.ElementType)
                    {
                        // The undo snapshot is saved before the element is added, then the display
                        // and hierarchy windows are refreshed to show it.
                        XGUIEditor.SaveLayoutUndo(XGUIEditor.ActiveProject, "Add GUI Element - " + typeData.Name);
                        XGUIEditor.ActiveProject.AddUIElement(typeData.ElementType);
                        ControlWindow.RefreshDisplayWindows();
                        GUIHierarchyWindow.RefreshWindow();
                    }
                    DragAndDrop.PrepareStartDrag();
                    pressedElementType = null;
                    isDragging = false;                    
                }
            }
            GUILayout.EndHorizontal();
        }

        public void RecoverFromScriptReload()
        {
            ControlWindow.RegisterDataWindow(this);
        }
    }

}
