/*
 * Draws an editor window that shows the active project's element tree and its function list as
 * indented, colour-tabbed rows, and lets the user select, hide, delete, copy, paste, add and move
 * elements. OnGUI runs once per IMGUI event and walks both lists recursively through displayBranch
 * and DisplayFunctionBlocs. Those walks record clicks and drops while iterating, then apply
 * deletions and drops after the loop. The drag state in _draggingItem, the clipboard XML string
 * and the static Instance are shared by the drawing code, the keyboard shortcuts and the context
 * and drop menus. Menu callbacks capture their elements and run later, after the current draw pass
 * has finished.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEditor;
using UnityEngine;
using System.Xml;

namespace CyraVia.SoldeVik
{
    /// <summary>
    /// Dockable editor window; at most one instance is tracked through the static Instance, which
    /// is set on enable and focus and cleared on destroy.
    /// </summary>
    public class GUIHierarchyWindow : EditorWindow
    {
        /// <summary>
        /// Rows whose delete button was pressed during the current walk; they are removed in one
        /// batch after the loop, so the loop's list stays unchanged while it is indexed.
        /// </summary>
        [NonSerialized]
        private List<XGUIElement> elementsToRemoveFromLayout = new List<XGUIElement>();

        /// <summary>
        /// Element being dragged by the mouse, or null; set when a drag starts over a row and
        /// cleared once a drop is handled.
        /// </summary>
        XGUIElement _draggingItem = null;

        /// <summary>
        /// Lets static helpers such as RefreshWindow reach the open window without searching for
        /// it.
        /// </summary>
        public static GUIHierarchyWindow Instance;
        /// <summary>
        /// Background colour captured at the start of each OnGUI pass and restored after tinted
        /// rows and at the end.
        /// </summary>
        Color32 prevBackgroundColor;
       

        /// <summary>
        /// Scroll offsets are kept separately so the hierarchy list and the function list each
        /// remember their own position between repaints.
        /// </summary>
        public Vector2 scrollPosition;
        public Vector2 functionScrollPosition;

        /// <summary>
        /// Raised with the element a user left-clicks in either list, after it becomes the
        /// project's active element.
        /// </summary>
        public event ElementEventDelegate OnElementSelected;

        private bool showHierarchy = true;
        private bool showFunctions = true;

        
        /// <summary>
        /// GetWindow either finds the existing window or creates one, so repeated calls reuse a
        /// single window; it is then registered with ControlWindow.
        /// </summary>
        public static void ShowHierarchyWindow()
        {
            if(Instance == null)
                Instance = EditorWindow.GetWindow<GUIHierarchyWindow>("XGUI - Hierarchy");
            Instance.Show();
            ControlWindow.RegisterDataWindow(Instance);
        }

        /// <summary>
        /// Runs on creation and after script reloads; clears any drag left over from before, so no
        /// stale element is treated as being dragged.
        /// </summary>
        public void OnEnable()
        {
            
            Instance = this;
            _draggingItem = null;
        }

        public void Update()
        {
            
        }

        private GUIStyle tBar;

        public string clipboardElement = "";

        /// <summary>
        /// Everything happens per event here. Drawing, hit testing against the last layout rect,
        /// key shortcuts and drag tracking all depend on Event.current, so the same code runs for
        /// layout, repaint and input events.
        /// </summary>
        public void OnGUI()
        {

            // Repainting on mouse move while focused lets hover styles update; IMGUI would
            // otherwise redraw only on clicks and keys.
            if (EditorWindow.focusedWindow == this)
            {
                if (Event.current.type == EventType.MouseMove)
                    Repaint();
            }

            prevBackgroundColor = GUI.backgroundColor;

            // Shows the copy cursor while assets are dragged over the window; on DragPerform the
            // dropped objects' type names are only logged.
            if (Event.current.type == EventType.DragUpdated)
            {
                DragAndDrop.visualMode = DragAndDropVisualMode.Copy;
            }

            if(Event.current.type == EventType.DragPerform)
            {
                UnityEngine.Object[] objs = DragAndDrop.objectReferences;

                for(int i = 0; i < objs.Length; i++)
                {
                    UnityEngine.Debug.Log(objs[i].GetType().Name);
                }
            }

            // The custom skin must be set before any styled control below, because the style names
            // used here ("GreyBox", "HierarchyItem", ...) are looked up in it.
            GUI.skin = ControlWindow.ActiveEditorSkin;

            GUI.Box(new Rect(0, 0, base.position.size.x, base.position.size.y), "", "GreyBox");

            // The three guards run in this order so that ActiveProject and then its Children are
            // known to be non-null before AllChildren and the draw methods use them.
            if(XGUIEditor.ActiveProject == null)
            {
                GUILayout.Label("No Active Layout in Editor.");
                GUILayout.Label("This is the <color=#F3AE0C>\"Project Hierarchy</color> window. When you have an active project in the editor the hierarchy of its elements will show up in this window allowing you to select them for editing, move, disable, or delete them.", "InformationLabel");
                return;
            }
            else if (XGUIEditor.ActiveProject.Children == null)
            {
                GUILayout.Label("<color=#F3AE0C>No Elements in Project</color>.\r\nUse the element toolbar to begin adding UI or code elements to your project and they will appear here.", "InformationLabel");
                GUILayout.Label("This is the <color=#F3AE0C>\"Project Hierarchy</color> window. When you have an active project in the editor the hierarchy of its elements will show up in this window allowing you to select them for editing, move, disable, or delete them.", "InformationLabel");
                return;
            }
            else if (XGUIEditor.ActiveProject.AllChildren.Count == 0)
            {
                GUILayout.Label("<color=#F3AE0C>No Elements in Project</color>.\r\nUse the element toolbar to begin adding UI or code elements to your project and they will appear here.", "InformationLabel");
                GUILayout.Label("This is the <color=#F3AE0C>\"Project Hierarchy</color> window. When you have an active project in the editor the hierarchy of its elements will show up in this window allowing you to select them for editing, move, disable, or delete them.", "InformationLabel");
                return;
            }

            IProject p = XGUIEditor.ActiveProject;

            // Shortcuts are checked before any row is drawn, so a consumed Ctrl+C or Ctrl+V key
            // event is not also seen by the rows.
            CopyPasteCheck();


            ControlWindow.CheckForXGUIControlKeys();

            // Each section header is a button that flips its section's visibility; the flag
            // survives between repaints but is not serialized.
            if(GUILayout.Button("Layout Hierarchy", "SectionHeader"))
                showHierarchy = !showHierarchy;

            if (showHierarchy)
                DisplayLayoutHierarchy(p);

            if (GUILayout.Button("Layout Functions", "SectionHeader"))
                showFunctions = !showFunctions;

            if (showFunctions)
                DisplayFunctions(p);

            // Restores the colour captured at the top, so row tints set during the walks do not
            // leak into later GUI code.
            GUI.backgroundColor = prevBackgroundColor;

            //Is null if not dragging, draw icon at mouse cursor.
            if (_draggingItem != null && Event.current.type == EventType.MouseDrag)
            {
                // A 32×32 icon is anchored at the cursor's top-left corner as drag feedback while
                // the mouse moves with a row grabbed.
                Rect iconRect = new Rect(Event.current.mousePosition, new Vector2(32, 32));

                GUI.Label(iconRect, EditorGUIUtility.IconContent("DefaultAsset Icon"));

                // Requesting another repaint keeps the icon following the cursor during the drag;
                // repaint events themselves do not request one.
                if (Event.current.rawType != EventType.Repaint) 
                    Repaint();
            }

            
        }


        /// <summary>
        /// Wraps the recursive tree walk in a box and scroll view; the scroll offset is read back
        /// each pass so scrolling persists.
        /// </summary>
        void DisplayLayoutHierarchy(IProject targetLayout)
        {

            GUILayout.BeginVertical("MediumGreyBox", GUILayout.ExpandHeight(true), GUILayout.ExpandWidth(true));

            scrollPosition = GUILayout.BeginScrollView(scrollPosition, GUILayout.ExpandWidth(true));

            displayBranch(targetLayout.Children, 0);

            GUILayout.EndScrollView();

            GUILayout.EndVertical();
        }

        /// <summary>
        /// Function blocks are listed with the same row layout as elements. A centred Create
        /// Function button follows, inside the same scroll view, so it scrolls with the list.
        /// </summary>
        void DisplayFunctions(IProject targetLayout)
        {
            GUILayout.BeginVertical("MediumGreyBox", GUILayout.ExpandHeight(true), GUILayout.ExpandWidth(true));

            functionScrollPosition = GUILayout.BeginScrollView(functionScrollPosition, GUILayout.ExpandWidth(true));

            if(targetLayout.Functions.Count == 0)
            {
            }
            else
            {
                DisplayFunctionBlocs(targetLayout.Functions, 0);
            }

            // FlexibleSpace on both sides centres the button horizontally.
            GUILayout.BeginHorizontal();
            GUILayout.FlexibleSpace();

            if (GUILayout.Button("Create Function", "XGUIButton"))
            {
                CreateFunctionWindow.ShowWindow(targetLayout);
            }

            GUILayout.FlexibleSpace();

            GUILayout.EndHorizontal();

            GUILayout.EndScrollView();

            GUILayout.EndVertical();
        }

        /// <summary>
        /// Keyboard copy and paste act on the project's active element and fire on KeyUp. Copy
        /// stores the element's XML; paste inserts it directly under the active element without
        /// asking for a name, unlike the context menu's Paste.
        /// </summary>
        void CopyPasteCheck()
        {
            XGUIElement _currentElement = XGUIEditor.ActiveProject.ActiveGUIElement;

            if (_currentElement != null)
            {
                if (Event.current.type == EventType.KeyUp)
                {
                    

                    if (Event.current.keyCode == KeyCode.C && Event.current.control)
                    {
                        // The keyboard shortcut and the context menu share clipboardElement.
                        clipboardElement = _currentElement.ToXML();
                            
                        Event.current.Use();
                    }
                    else if (Event.current.keyCode == KeyCode.V && Event.current.control)
                    {
                        // Paste needs a target that accepts children and a non-empty clipboard;
                        // otherwise the key event is left unconsumed.
                        if (_currentElement.AllowChildren)
                        {
                            if (String.IsNullOrEmpty(clipboardElement))
                                return;
                            XGUIEditor.ActiveProject.PasteXMLToNode(clipboardElement, _currentElement);
                            Event.current.Use();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Draws one level of the tree and recurses into expanded children with depth + 1. A click
        /// or drop is only recorded while iterating; deletions and the drop are applied after this
        /// level's loop ends.
        /// </summary>
        public void displayBranch(List<XGUIElement> children, int depth)
        {
            // Drop handling is deferred to after the loop, so the tree is not rearranged while
            // rows are still being drawn and hit-tested.
            bool isWaitingForDrop = false;
            XGUIElement dropTarget = null;
            Color prevBackgroundColor = GUI.backgroundColor;
            int depthSpacing = 16;

            GUIStyle labelStyle = new GUIStyle(EditorStyles.toolbarButton);
            labelStyle.alignment = TextAnchor.MiddleLeft;
            labelStyle.padding = new RectOffset(6, 0, 0, 0);

            for (int i = 0; i < children.Count; i++)
            {
                XGUIElement child = children[i];

                // Indent width is 22 per depth level, plus 22 for rows without an expand button so
                // their names line up with containers. Example: a leaf at depth 2 gets 2·22+22 =
                // 66 px; a container at depth 0 gets 0 and no spacer is drawn.
                depthSpacing = depth * 22;

                if (!child.AllowChildren)
                    depthSpacing += 22;

                GUILayout.BeginHorizontal();

                // Rows with errors, or with errors in a descendant, flash only while BlinkStateOn
                // is true; in the off phase they fall back to their group colour. Unknown groups
                // show magenta.
                if (children[i].HasErrors() && ControlWindow.BlinkStateOn)
                {
                    GUI.backgroundColor = Color.red;
                }
                else if (children[i].ChildHasErrors() && ControlWindow.BlinkStateOn)
                {
                    GUI.backgroundColor = new Color32(255, 88, 64, 255);
                }
                else
                {
                    switch (children[i].ElementGroup)
                    {
                        case ElementGroups.GroupTypes.GUI:
                            GUI.backgroundColor = XGUI.GUIColor;
                            break;
                        case ElementGroups.GroupTypes.EDITOR_GUI:
                            GUI.backgroundColor = XGUI.EditorGUIColor;
                            break;
                        case ElementGroups.GroupTypes.CODE:
                            GUI.backgroundColor = XGUI.CodeGUIColor;
                            break;
                        default:
                            GUI.backgroundColor = Color.magenta;
                            break;
                    }
                }
                // The 5 px tab takes the tint chosen above; the colour is reset right after so
                // only the tab is coloured.
                GUILayout.Label("", "ColoredTab", GUILayout.Width(5), GUILayout.Height(22));

                GUI.backgroundColor = prevBackgroundColor;

                if (depthSpacing > 0)
                {
                    GUILayout.Label("", "HierarchyItemButton", GUILayout.Width(depthSpacing));
                }

                GUI.backgroundColor = prevBackgroundColor;

                if (child.AllowChildren)
                {
                    if (GUILayout.Button(child.DisplayChildrenInEditor ? EditorGUIUtility.IconContent("ol minus") : EditorGUIUtility.IconContent("ol plus"), "HierarchyItemButton", GUILayout.Width(22)))
                    {
                        child.DisplayChildrenInEditor = !child.DisplayChildrenInEditor;
                    }
                }

                // Only the row being dragged gets a dark green background behind its label.
                if (child == _draggingItem)
                    GUI.backgroundColor = new Color(0.2f, 0.3f, 0.2f);

                GUIContent _tgtTxt = new GUIContent(children[i].Name, children[i].ElementName);

                // The tooltip carries ElementName, while the visible text is the user-given Name;
                // the active element uses the selected style.
                GUILayout.Label(_tgtTxt, child == XGUIEditor.ActiveProject.ActiveGUIElement ? "HierarchyItemSelected" : "HierarchyItem");

                // Resets to the colour captured in OnGUI, undoing the drag highlight before the
                // buttons on the right are drawn.
                GUI.backgroundColor = this.prevBackgroundColor;

                // The eye button flips Enabled directly; the row stays listed either way.
                if (GUILayout.Button((children[i].Enabled ? EditorGUIUtility.IconContent("animationvisibilitytoggleon") : EditorGUIUtility.IconContent("animationvisibilitytoggleoff")), "HierarchyItemButton", GUILayout.Width(22)))
                {
                    children[i].Enabled = !children[i].Enabled;
                }
                
                
                // An undo snapshot is saved before the element is queued, so the later batch
                // removal can be undone.
                if (GUILayout.Button("X", "XGUIDeleteButton"))
                {
                    
                    XGUIEditor.SaveLayoutUndo(XGUIEditor.ActiveProject, "Removing Element from Hierarchy - " + children[i].Name);

                    elementsToRemoveFromLayout.Add(child);
                }

                GUILayout.EndHorizontal();

                // GetLastRect returns the whole horizontal group just closed, so hit tests cover
                // the full row, not just the label.
                Rect lastRect = GUILayoutUtility.GetLastRect();

                if (lastRect.Contains(Event.current.mousePosition))
                {
                    // A drag starts only with the left button and when no control owns the mouse
                    // (hotControl == 0), so clicks on the row's buttons do not start drags. An
                    // existing drag is never replaced by a new one.
                    if (Event.current.rawType == EventType.MouseDrag && _draggingItem == null && GUIUtility.hotControl == 0 && Event.current.button == 0)
                    {
                        UnityEngine.Debug.Log("Started move on " + child.Name);

                        _draggingItem = child;
                    }

                    // MouseUp over a row means a drop if a drag is active; otherwise left-click
                    // selects and right-click opens the context menu.
                    if (Event.current.type == EventType.MouseUp)
                    {
                        if(_draggingItem != null)
                        {
                            UnityEngine.Debug.Log("Dropped On" + child.Name);

                            isWaitingForDrop = true;
                            dropTarget = child;
                            
                        }
                        else
                        {
                            // Selecting notifies the other display windows, the inspector and
                            // event subscribers, and consumes the event so other rows ignore it.
                            if (Event.current.button == 0)
                            {
                                XGUIEditor.ActiveProject.ActiveGUIElement = child;

                                ControlWindow.RefreshDisplayWindows();

                                Event.current.Use();

                                if(ElementInspector.Instance != null)
                                    ElementInspector.Instance.Repaint();

                                if (OnElementSelected != null)
                                    OnElementSelected(child);
                            }

                            if (Event.current.button == 1)
                            {
                                showHierarchyMenu(child);
                                Event.current.Use();
                            }
                        }
                        // Releases mouse capture after every MouseUp over a row, so a later
                        // MouseDrag can pass the hotControl == 0 test.
                        GUIUtility.hotControl = 0;
                    }
                }

                // Children are drawn right after their parent's row only when expanded, giving the
                // nested order.
                if (child.Children != null && child.Children.Count > 0 && child.DisplayChildrenInEditor)
                {
                    displayBranch(child.Children, depth + 1);
                }


            }

            // This runs at the end of every recursion level, so elements queued at deeper levels
            // are removed when their own level finishes.
            if(elementsToRemoveFromLayout.Count > 0)
            {
                XGUIEditor.ActiveProject.removeElementsFromUI(elementsToRemoveFromLayout);
                elementsToRemoveFromLayout.Clear();
            }

            // The drop target is the last row the MouseUp landed on. handleGUIItemDrop clears
            // _draggingItem on most paths; clearing it again here covers the path where the drop
            // is refused.
            if (isWaitingForDrop)
            {
                handleGUIItemDrop(dropTarget);
                _draggingItem = null;

                Repaint();
            }
        }

        /// <summary>
        /// Drop target recorded by DisplayFunctionBlocs during its loop; reset at the start of each
        /// call.
        /// </summary>
        private XGUIElement droppedOnItem = null;

        /// <summary>
        /// Same row layout and click handling as displayBranch, applied to the project's function
        /// blocks. Unlike the element rows, no blinking, no undo snapshot on delete and no drag
        /// start happen here, but a drag started in the hierarchy can be dropped on a function row.
        /// </summary>
        public void DisplayFunctionBlocs(List<FunctionBlock> children, int depth)
        {
            bool isWaitingForDrop = false;
            
            droppedOnItem = null;
            Color prevBackgroundColor = GUI.backgroundColor;
            int depthSpacing = 16;

            GUIStyle labelStyle = new GUIStyle(EditorStyles.toolbarButton);
            labelStyle.alignment = TextAnchor.MiddleLeft;
            labelStyle.padding = new RectOffset(6, 0, 0, 0);

            for (int i = 0; i < children.Count; i++)
            {
                // FunctionBlock items are handled as XGUIElement, so they share the row, menu and
                // move code.
                XGUIElement child = children[i];

                depthSpacing = depth * 22;

                if (!child.AllowChildren)
                    depthSpacing += 22;

                GUILayout.BeginHorizontal();

                // Error rows here are tinted red constantly; descendants with errors tint orange.
                if (children[i].HasErrors())
                {
                    GUI.backgroundColor = Color.red;
                }
                else if (children[i].ChildHasErrors())
                {
                    GUI.backgroundColor = new Color32(255, 165, 0, 255);
                }
                else
                {
                    switch (children[i].ElementGroup)
                    {
                        case ElementGroups.GroupTypes.GUI:
                            GUI.backgroundColor = XGUI.GUIColor;
                            break;
                        case ElementGroups.GroupTypes.EDITOR_GUI:
                            GUI.backgroundColor = XGUI.EditorGUIColor;
                            break;
                        case ElementGroups.GroupTypes.CODE:
                            GUI.backgroundColor = XGUI.CodeGUIColor;
                            break;
                    }
                }
                GUILayout.Label("", "ColoredTab", GUILayout.Width(5), GUILayout.Height(22));

                GUI.backgroundColor = prevBackgroundColor;

                if (depthSpacing > 0)
                {
                    GUILayout.Label("", "HierarchyItemButton", GUILayout.Width(depthSpacing));
                }

                GUI.backgroundColor = prevBackgroundColor;

                if (child.AllowChildren)
                {
                    if (GUILayout.Button(child.DisplayChildrenInEditor ? EditorGUIUtility.IconContent("ol minus") : EditorGUIUtility.IconContent("ol plus"), "HierarchyItemButton", GUILayout.Width(22)))
                    {
                        child.DisplayChildrenInEditor = !child.DisplayChildrenInEditor;
                    }
                }

                if (child == _draggingItem)
                    GUI.backgroundColor = new Color(0.2f, 0.3f, 0.2f);

                GUIContent _tgtTxt = new GUIContent(children[i].Name, children[i].ElementName);
                GUILayout.Label(_tgtTxt, child == XGUIEditor.ActiveProject.ActiveGUIElement ? "HierarchyItemSelected" : "HierarchyItem");

                GUI.backgroundColor = this.prevBackgroundColor;

                if (GUILayout.Button((children[i].Enabled ? EditorGUIUtility.IconContent("animationvisibilitytoggleon") : EditorGUIUtility.IconContent("animationvisibilitytoggleoff")), "HierarchyItemButton", GUILayout.Width(22)))
                {
                    children[i].Enabled = !children[i].Enabled;
                }

                if (GUILayout.Button("X", "XGUIDeleteButton"))
                {
                    elementsToRemoveFromLayout.Add(child);
                }

                GUILayout.EndHorizontal();


                // The row rect is checked only on MouseUp, after the row's group has closed.
                if (Event.current.type == EventType.MouseUp)
                {
                    if (GUILayoutUtility.GetLastRect().Contains(Event.current.mousePosition))
                    {
                        if (_draggingItem != null)
                        {
                            UnityEngine.Debug.Log("Dropped On" + child.Name);

                            isWaitingForDrop = true;
                            droppedOnItem = child;

                        }
                        else
                        {
                            if (Event.current.button == 0)
                            {
                                XGUIEditor.ActiveProject.ActiveGUIElement = child;

                                ControlWindow.RefreshDisplayWindows();

                                Event.current.Use();

                                if (OnElementSelected != null)
                                    OnElementSelected(child);
                            }

                            if (Event.current.button == 1)
                            {
                                showHierarchyMenu(child);
                                Event.current.Use();
                            }
                        }


                    }
                }


                // Expanded function blocks draw their children through displayBranch, so nested
                // content behaves like ordinary hierarchy rows.
                if (child.Children != null && child.Children.Count > 0 && child.DisplayChildrenInEditor)
                {
                    displayBranch(child.Children, depth + 1);
                }


            }

            if (elementsToRemoveFromLayout.Count > 0)
            {
                XGUIEditor.ActiveProject.removeElementsFromUI(elementsToRemoveFromLayout);
                elementsToRemoveFromLayout.Clear();
            }

            if (isWaitingForDrop)
            {
                
                handleGUIItemDrop(droppedOnItem);
                _draggingItem = null;

                Repaint();
            }
        }


        /// <summary>
        /// Builds the right-click menu for one row. Function blocks get a sort entry, while other
        /// elements get Move To entries, Copy and two entries without actions. Containers also get
        /// Add Child and Paste. Every element gets Duplicate and Delete.
        /// </summary>
        public void showHierarchyMenu(XGUIElement currentElement)
        {
            // An exact type comparison, so only FunctionBlock itself counts, not any type derived
            // from it.
            bool isFuncBlock = currentElement.GetType() == typeof(FunctionBlock);

            GenericMenu menu = new GenericMenu();


            if (isFuncBlock)
            {
                // Sorts the whole function list of the element's layout, not just this block.
                menu.AddItem(new GUIContent("Sort/Alphabetically"), false, () => mnuSortFunctionsAlpha(currentElement.Layout));
            }
            else
            {
                // Move To/Root is offered only to elements that are not already at root level.
                if (currentElement.Parent != null)
                    menu.AddItem(new GUIContent("Move To/Root"), false, () => moveGUIItem(currentElement, null));
                // Starts at the project's root children; every container except the element itself
                // and its subtree becomes a Move To target.
                addChildrenToMoveToMenu(menu, "Move To", currentElement, XGUIEditor.ActiveProject.Children);
            }

            // One Add Child entry is produced per registered element type, grouped into submenus
            // by element group; a group without a case stays under MISC/.
            ElementInformation[] eis = ElementTable.GetAllElementInformation();

            if (currentElement.AllowChildren)
            {
                for (int i = 0; i < eis.Length; i++)
                {
                    // t is declared inside the loop, so each menu lambda captures its own type
                    // rather than the last one in the loop.
                    Type t = eis[i].ElementType;
                    string mnuStr = "MISC/";

                    switch (eis[i].Group)
                    {
                        case ElementGroups.GroupTypes.GUI:
                            mnuStr = "GUI/";
                            break;
                        case ElementGroups.GroupTypes.EDITOR_GUI:
                            mnuStr = "EditorGUI/";
                            break;
                        case ElementGroups.GroupTypes.CODE:
                            mnuStr = "Code/";
                            break;
                    }

                    // The menu path "Add Child/GUI/Name" makes Unity's GenericMenu nest the
                    // entries in submenus at each '/'.
                    menu.AddItem(new GUIContent("Add Child/" + mnuStr + eis[i].Name), false, () => mnuAddChild(t, currentElement));
                }
            }

            menu.AddSeparator("");

            // Copy replaces the shared clipboard string that Ctrl+V also reads.
            if(!isFuncBlock)
                menu.AddItem(new GUIContent("Copy"), false, () => clipboardElement = currentElement.ToXML());

            // Paste goes through a naming prompt before the element is created.
            if (currentElement.AllowChildren )
                menu.AddItem(new GUIContent("Paste"), false, () => mnuPasteClipboardElement(currentElement));
                
            menu.AddItem(new GUIContent("Duplicate"), false, () =>  XGUIEditor.ActiveProject.DuplicateElement(currentElement));

            if (!isFuncBlock)
            {
                menu.AddSeparator("");
                menu.AddItem(new GUIContent("Make Function"), false, null);
                menu.AddItem(new GUIContent("Copy To Function"), false, null);
            }

            menu.AddSeparator("");
            menu.AddItem(new GUIContent("Delete"), false, () => XGUIEditor.ActiveProject.removeElementFromUI(currentElement));


            // Shows the menu at the mouse; the chosen lambda runs later, outside this OnGUI pass.
            menu.ShowAsContext();
        }

        #region Context Menu Functions

        /// <summary>
        /// LINQ orderby is a stable sort, so functions with equal names keep their relative order;
        /// the property gets a new list.
        /// </summary>
        protected void mnuSortFunctionsAlpha(IProject layout)
        {
            layout.Functions = (from f in layout.Functions orderby f.Name ascending select f).ToList();
        }

        /// <summary>
        /// Opens a text prompt prefilled from the target's name; the paste itself happens in the
        /// callback only if the user confirms.
        /// </summary>
        protected void mnuPasteClipboardElement(XGUIElement target)
        {
            InputWindow.ShowWindow("New Element Name",
                                "Give the new element a name, obviously.",
                        target.Name + "(clonse)", "Create", "Cancel",
                                (p) => mnuPasteNameCallback(target, p),
                                null);
        }

        /// <summary>
        /// Does nothing when the clipboard is empty or the target is gone. Otherwise it builds a
        /// new element under target from the stored XML and then gives it the entered name.
        /// </summary>
        protected void mnuPasteNameCallback(XGUIElement target, string newName)
        {
            if (String.IsNullOrEmpty(clipboardElement) || target == null)
                return;

            XmlDocument xelDoc = new XmlDocument();
            // With no resolver, the XmlDocument does not fetch external DTDs or entities
            // referenced by the clipboard text.
            xelDoc.XmlResolver = null;
            xelDoc.LoadXml(clipboardElement);
            XmlNode xel = xelDoc.DocumentElement;

            // The element is created by the target's own layout with target as its parent.
            var newEl = (XGUIElement)target.Layout.createElementFromXMLNode(xel, target, true);
            newEl.Name = newName;
        }
        /// <summary>
        /// Adds a new element of the given type under parent and expands the parent, so the new
        /// child is visible at once.
        /// </summary>
        protected void mnuAddChild(Type type, XGUIElement parent)
        {

            XGUIEditor.ActiveProject.AddUIElementAsChild(type, parent);
            parent.DisplayChildrenInEditor = true;
            ControlWindow.RefreshDisplayWindows();
        }

        #endregion

        #region Element Moving and Dragging

        /// <summary>
        /// Adds one Move To entry per container in the tree, nested by name path. Skipping target
        /// also skips its subtree, which keeps an element from being offered as a parent inside
        /// itself.
        /// </summary>
        public void addChildrenToMoveToMenu(GenericMenu menu, string parentStr, XGUIElement target, List<XGUIElement> children)
        {
            for (int i = 0; i < children.Count; ++i)
            {
                // Non-container children are skipped as targets, and their descendants are not
                // visited either.
                if (target == children[i])
                {
                    continue;
                }

                // A fresh local per iteration, so each lambda captures its own child.
                var child = children[i];

                if (child.AllowChildren)
                {
                    menu.AddItem(new GUIContent(parentStr + "/" + children[i].Name), false,
                        () => moveGUIItem(target, child));

                    if (children[i].Children != null && children[i].Children.Count > 0)
                    {
                        addChildrenToMoveToMenu(menu, parentStr + "/" + children[i].Name, target, children[i].Children);
                    }
                }
            }

        }

        /// <summary>
        /// Appends target to the end of newParent's children, or to the project root when newParent
        /// is null, and updates its Parent. The list it leaves is chosen by its current Parent.
        /// </summary>
        public void moveGUIItem(XGUIElement target, XGUIElement newParent)
        {
            if (target == null)
                return;

            //remove it from it's old parent.
            if (target.Parent != null)
            {
                target.Parent.Children.Remove(target);
            }
            else
            {
                XGUIEditor.ActiveProject.Children.Remove(target);
            }

            // Both the list membership and the Parent link are updated together; code elsewhere
            // reads either one.
            if (newParent != null)
            {
                newParent.Children.Add(target);
            }
            else
            {
                XGUIEditor.ActiveProject.Children.Add(target);
            }

            target.Parent = newParent;

            
        }

        /// <summary>
        /// Turns a completed drag into a placement menu. Dropping on itself cancels, and dropping
        /// onto one of its own descendants is refused. Otherwise _draggingItem is cleared and a
        /// menu of Above, Inside and Below choices is shown for the target.
        /// </summary>
        private void handleGUIItemDrop(XGUIElement dropTarget)
        {
            // Releasing over the row being dragged is treated as a cancelled drag.
            if (_draggingItem == dropTarget)
            {
                _draggingItem = null;
                return;
            }

            // An item cannot be dropped inside, above or below one of its own descendants, or
            // the tree would form a cycle; in that case the drop is silently ignored and
            // _draggingItem stays set until the caller clears it.
            if (IsAncestor(_draggingItem, dropTarget))
                return;

            if (dropTarget.AllowChildren)
            {
                // The dragged element is passed into the menu's lambdas before the field is
                // cleared, so the later menu choice still knows what to move.
                GenericMenu insideMenu = GenerateDropMenu(_draggingItem, dropTarget);
                _draggingItem = null;
                insideMenu.ShowAsContext();
            }
            else
            {
                GenericMenu outsideMenu = GenerateDropMenu(_draggingItem, dropTarget);
                _draggingItem = null;
                outsideMenu.ShowAsContext();
            }
        }
        /// <summary>
        /// Puts draggingItem just before dropTarget among dropTarget's siblings. Example: siblings
        /// [A, B, C], drag C above B: removing C gives [A, B], B's index is 1, inserting there
        /// gives [A, C, B].
        /// </summary>
        private void DropAboveTarget(XGUIElement draggingItem, XGUIElement dropTarget)
        {
            //move it first
            if (draggingItem.Parent == null)
            {
                XGUIEditor.ActiveProject.Children.Remove(draggingItem);
            }
            else
            {
                draggingItem.Parent.Children.Remove(draggingItem);
            }

            // The target index is read after the dragged item is removed, so inserting at it puts
            // the item just above the target.
            int dropTargetIdx;

            if (dropTarget.Parent == null)
                dropTargetIdx = XGUIEditor.ActiveProject.GetChildIndex(dropTarget);
            else
                dropTargetIdx = dropTarget.Parent.GetChildIndex(dropTarget);

            //insert the new one at the new index.

            if (dropTarget.Parent == null)
            {
                XGUIEditor.ActiveProject.Children.Insert(dropTargetIdx, draggingItem);
                draggingItem.Parent = null;
            }
            else
            {
                dropTarget.Parent.Children.Insert(dropTargetIdx, draggingItem);
                draggingItem.Parent = dropTarget.Parent;
            }

            Repaint();
        }

        /// <summary>
        /// Moving inside appends the dragged element as the last child of the target.
        /// </summary>
        private void DropInsideTarget(XGUIElement draggingItem, XGUIElement dropTarget)
        {
            moveGUIItem(draggingItem, dropTarget);

            Repaint();
        }

        /// <summary>
        /// Puts draggingItem right after dropTarget among its siblings. Example: [A, B, C], drag A
        /// below B: removing A gives [B, C], B's index is 0, inserting at 1 gives [B, A, C].
        /// </summary>
        private void DropBelowTarget(XGUIElement draggingItem, XGUIElement dropTarget)
        {
            //move it first
            if (draggingItem.Parent == null)
            {
                XGUIEditor.ActiveProject.Children.Remove(draggingItem);
            }
            else
            {
                draggingItem.Parent.Children.Remove(draggingItem);
            }

            int dropTargetIdx;

            if (dropTarget.Parent == null)
                dropTargetIdx = XGUIEditor.ActiveProject.GetChildIndex(dropTarget);
            else
                dropTargetIdx = dropTarget.Parent.GetChildIndex(dropTarget);

            if (dropTarget.Parent == null)
            {
                // When the target is the last sibling, index + 1 equals the count and Add appends.
                // Example: [A, B, C], drag A below C: [B, C], C's index is 1, 2 ≥ 2, so A is
                // appended, giving [B, C, A].
                if ((dropTargetIdx + 1) >= XGUIEditor.ActiveProject.Children.Count)
                {
                    XGUIEditor.ActiveProject.Children.Add(draggingItem);
                }
                else
                {
                    XGUIEditor.ActiveProject.Children.Insert(dropTargetIdx + 1, draggingItem);
                }

                draggingItem.Parent = null;
            }
            else
            {
                if ((dropTargetIdx + 1) >= dropTarget.Parent.Children.Count)
                {
                    dropTarget.Parent.Children.Add(draggingItem);
                }
                else
                {
                    dropTarget.Parent.Children.Insert(dropTargetIdx + 1, draggingItem);
                }
                draggingItem.Parent = dropTarget.Parent;
            }

            Repaint();
        }

        /// <summary>
        /// True when item is target itself or any ancestor of target, found by walking target's
        /// Parent chain upward. Example: A → B → C. IsAncestor(A, C) sees A ≠ C and A ≠ B, then
        /// recurses to IsAncestor(A, B), where A == B.Parent gives true.
        /// </summary>
        private bool IsAncestor(IElement item, IElement target)
        {
            if (item == target)
                return true;
            else if (item == target.Parent)
                return true;
            else if (target.Parent == null)
                return false;
            else if (IsAncestor(item, target.Parent))
                return true;

            return false;
        }

        /// <summary>
        /// Builds the placement choices for a drop. Above and Below are left out for FunctionBlock
        /// targets, and Inside is offered only when the target accepts children.
        /// </summary>
        private GenericMenu GenerateDropMenu(XGUIElement draggingItem, XGUIElement dropTarget)
        {
            GenericMenu popup = new GenericMenu();



            // Captured arguments, not fields, are used by the lambdas, because the menu runs after
            // _draggingItem has been cleared.
            if (dropTarget.GetType() != typeof(FunctionBlock))
                popup.AddItem(new GUIContent("Above " + dropTarget.Name), false, () => DropAboveTarget(draggingItem, dropTarget));

            if (dropTarget.AllowChildren)
            {
                popup.AddItem(new GUIContent("Inside " + dropTarget.Name), false, () => DropInsideTarget(draggingItem, dropTarget));
            }

            if (dropTarget.GetType() != typeof(FunctionBlock))
                popup.AddItem(new GUIContent("Below " + dropTarget.Name), false, () => DropBelowTarget(draggingItem, dropTarget));

            return popup;
        }

        #endregion

        /// <summary>
        /// Clearing the static reference lets ShowHierarchyWindow create a fresh window next time,
        /// instead of calling Show on a destroyed one.
        /// </summary>
        public void OnDestroy()
        {
            Instance = null;
        }

        /// <summary>
        /// Re-points Instance at whichever hierarchy window most recently gained focus.
        /// </summary>
        public void OnFocus()
        {
            Instance = this;
        }

        /// <summary>
        /// Static repaint hook for other windows; does nothing when no hierarchy window is open.
        /// </summary>
        public static void RefreshWindow()
        {
            if (Instance != null)
                Instance.Repaint();
        }

        /// <summary>
        /// Re-registers with ControlWindow after a script reload.
        /// </summary>
        public void RecoverFromScriptReload()
        {
            ControlWindow.RegisterDataWindow(this);
        }
    }
}
