/*
 * Handles drops onto an editor layout view and keeps the pending drop in static fields shared
 * between calls. DropAreaGUI runs for each event. While a drag is over the view it records the
 * hovered container, and on DragPerform it either adds a dragged element type straight away or,
 * for dropped assets, stores the objects, target and position. In the asset case it keeps only the
 * actions whose validator accepts the first object and opens an action window. ShowDrop later
 * lists those actions, runs the chosen one with the first dropped object and clears the state, as
 * Cancel also does.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEditor;

namespace CyraVia.SoldeVik
{
    public static class DragDropManager
    {
        static private Vector2 optionScrollPos;
        /// <summary>
        /// Set when an asset drop is waiting for the user to pick an action, and cleared by
        /// ClearData.
        /// </summary>
        static private bool _ShowDropOptions = false;

        static private IProject dropLayoutTarget;
        static private XGUIElement dropTarget;
        static private UnityEngine.Object[] droppedObjects;
        /// <summary>
        /// The subset of actions validated for the pending drop. It is cleared and refilled on each
        /// asset drop.
        /// </summary>
        static List<DropActionData> CurrentDropActions = new List<DropActionData>();
        /// <summary>
        /// The mouse position in the view at DragPerform. ImageToLabel uses it as the new label's
        /// position.
        /// </summary>
        static Vector2 DroppedPosition;

        /// <summary>
        /// The container under the cursor as of the last DragUpdated. Repaint outlines it.
        /// </summary>
        static XGUIElement overElement;

        static public bool ShowDropOptions { get { return _ShowDropOptions; } }

        static public XGUIElement DropTarget { get { return dropTarget; } }


        static public void Cancel()
        {
            ClearData();
        }

        /// <summary>
        /// Returns true while a pending drop still waits for its action. It draws nothing and
        /// returns false when there is none, and drops the pending flag when no actions were valid.
        /// </summary>
        static public bool ShowDrop(string Title)
        {
            if (!_ShowDropOptions)
                return false;

            if (CurrentDropActions == null || CurrentDropActions.Count < 1)
            {
                _ShowDropOptions = false;
                return false;
            }

            optionScrollPos = GUILayout.BeginScrollView(optionScrollPos, false, false, new GUILayoutOption[] { GUILayout.ExpandWidth(true) });


            for (int a = 0; a < CurrentDropActions.Count; a++)
            {
                if (GUILayout.Button(CurrentDropActions[a].Name, "LauncherButton", new GUILayoutOption[] { GUILayout.Width(250) }))
                {
                    // Every action receives only the first dropped object, even when several were
                    // dropped.
                    CurrentDropActions[a].OnDrop(droppedObjects[0], DroppedPosition, dropLayoutTarget, dropTarget);
                    ClearData();
                    // The scroll view is closed before the early return so GUILayout's begin and
                    // end calls stay paired.
                    GUILayout.EndScrollView();
                    return _ShowDropOptions;
                }
            }
            if (GUILayout.Button("Cancel", "LauncherButton", new GUILayoutOption[] { GUILayout.ExpandWidth(true) }))
            {
                ClearData();
            }
            GUILayout.EndScrollView();
            return _ShowDropOptions;
        }



        public static void DropAreaGUI(EditorWindow window, IProject layout, Rect position, List<DropActionData> dropActions)
        {
            Event evt = Event.current;
            // The area starts at 0,0 with the size of position, so it matches mouse coordinates
            // inside the window. Every event outside it, repaints included, is ignored.
            Rect drop_area = new Rect(0, 0, position.size.x, position.size.y);

            if (!drop_area.Contains(evt.mousePosition))
                return;

            switch (evt.type)
            {
                case EventType.MouseMove:
                    var dataUD = DragAndDrop.GetGenericData("DraggedElement") as WYSIWYG_DragData;
                    // The window is repainted on mouse moves only while an external Texture2D drag
                    // is over it, so the preview drawn at the cursor follows the mouse. An element
                    // drag does not trigger this.
                    if (dataUD == null)
                        if (DragAndDrop.objectReferences != null)
                            if (DragAndDrop.objectReferences.Length > 0)
                                if (DragAndDrop.objectReferences[0].GetType() == typeof(Texture2D))
                                    window.Repaint();
                    break;
                case EventType.Repaint:
                    if (DropTarget != null)
                        GUI.DrawTexture(DropTarget.LastRealDisplayRect, XGUI.WhiteTexture, ScaleMode.StretchToFill, false, 1.0f, XGUIEditor.Settings.OutlineColor, 1.0f, 0);

                    // While an element is hovered and no drop waits for its action, the stored
                    // drop target is cleared. From the next repaint, only the hovered container is
                    // outlined.
                    if (overElement != null)
                    {
                        if (!_ShowDropOptions)
                            dropTarget = null;
                        GUI.DrawTexture(overElement.LastRealDisplayRect, XGUI.WhiteTexture, ScaleMode.StretchToFill, false, 1.0f, XGUIEditor.Settings.OutlineColor, 1.0f, 0);
                    }

                    var dataD = DragAndDrop.GetGenericData("DraggedElement") as WYSIWYG_DragData;
                    if (dataD != null)
                    {
                        return;
                    }
                    else
                    {
                        // Each dropped texture is drawn at full pixel size with its top-left
                        // corner at the cursor. For example, a 64x32 texture covers 64 by 32
                        // pixels to the right of and below the mouse.
                        foreach (var droppedObj in DragAndDrop.objectReferences)
                        {
                            if (droppedObj == null)
                                continue;

                            // The type check is exact, so objects of types derived from Texture2D
                            // are not previewed.
                            if (droppedObj.GetType() == typeof(Texture2D))
                            {
                                Texture2D tex = (Texture2D)droppedObj;
                                GUI.DrawTexture(new Rect(evt.mousePosition.x, evt.mousePosition.y, tex.width, tex.height), tex);
                            }
                        }
                    }
                    break;
                case EventType.DragUpdated:
                    overElement = layout.FindTopPositionContainer(evt.mousePosition);
                    // Link mode tells the editor the drop is accepted, so DragPerform is
                    // delivered.
                    DragAndDrop.visualMode = DragAndDropVisualMode.Link;

                    break;
                case EventType.DragPerform:
                    // The drop target is looked up again at the drop position rather than taken
                    // from the last hover.
                    dropTarget = layout.FindTopPositionContainer(evt.mousePosition);
                    DroppedPosition = evt.mousePosition;
                    var data = DragAndDrop.GetGenericData("DraggedElement") as WYSIWYG_DragData;
                    if (dropTarget != null)
                    {
                        if (data != null)
                        {
                            // Element drags become a child of the target (or of the container
                            // around it) at once, without the action menu.
                            layout.AddUIElementAsChild(data.ElementType, dropTarget.AllowChildren ? dropTarget : dropTarget.Parent);
                            evt.Use();
                        }
                        else
                        {
                            droppedObjects = DragAndDrop.objectReferences;
                            if (droppedObjects != null && droppedObjects.Length > 0 && droppedObjects[0] != null)
                            {
                                dropLayoutTarget = layout;
                                _ShowDropOptions = true;
                                CurrentDropActions.Clear();
                                // Only the first dropped object is checked, so a mixed selection
                                // is judged by its first item.
                                var valid = dropActions.Where(p => p.Validate(droppedObjects[0], layout, dropTarget)).ToList();
                                CurrentDropActions.AddRange(valid);
                                DropActionWindow.ShowActions(position, valid, "Dropped On " + dropTarget.Name );
                                evt.Use();
                            }
                        }
                    }
                    else
                    {
                        // An element drag onto no container goes to the layout's root.
                        if (data != null)
                        {
                            layout.AddUIElementAsChild(data.ElementType, null);
                            evt.Use();
                        }
                        else if (DragAndDrop.objectReferences != null && DragAndDrop.objectReferences.Length > 0 && DragAndDrop.objectReferences[0] != null)
                        {
                            dropLayoutTarget = layout;
                            droppedObjects = DragAndDrop.objectReferences;
                            _ShowDropOptions = true;
                            CurrentDropActions.Clear();
                            // dropTarget is null here, so validators see a drop onto the layout
                            // itself.
                            var valid = dropActions.Where(p => p.Validate(droppedObjects[0], layout, dropTarget)).ToList();
                            CurrentDropActions.AddRange(valid);
                            DropActionWindow.ShowActions(position, valid, "Dropped On " + layout.Name);
                            Debug.Log(droppedObjects[0].name + " : " + droppedObjects[0].GetType());
                            evt.Use();
                        }
                    }

                    break;
                case EventType.Layout:
                    break;
            }
        }

        /// <summary>
        /// Resets every piece of pending-drop state, including the hover outline and the stored
        /// position.
        /// </summary>
        static void ClearData()
        {
            dropTarget = null;
            droppedObjects = null;
            _ShowDropOptions = false;
            CurrentDropActions.Clear();
            dropLayoutTarget = null;
            overElement = null;
            DroppedPosition = Vector2.zero;
        }

        /// <summary>
        /// Appends three actions, and both image actions share the label validator. Their order in
        /// the list is the order shown in ShowDrop's buttons.
        /// </summary>
        public static void AddDefaultDropHandlers(List<DropActionData> actionList)
        {
            //ContentImage
            actionList.Add(new DropActionData("Set as content image", SetImageContent, SetImageContent_Validator));
            actionList.Add(new DropActionData("Add image as label", ImageToLabel, ImageToLabel_Validator));
            actionList.Add(new DropActionData("Add image as button", ImageToButton, ImageToLabel_Validator));
        }

        /// <summary>
        /// Accepts only an exact Texture2D dropped on an element that uses GUIContent. A drop onto
        /// the layout with no element is refused.
        /// </summary>
        public static bool SetImageContent_Validator(UnityEngine.Object droppedItem, IProject targetLayout, XGUIElement targetElement)
        {
            if (droppedItem.GetType() != typeof(Texture2D))
                return false;

            if (targetElement != null)
                if (targetElement.UsesGUIContent == false)
                    return false;
                else
                    return true;

            return false;
        }

        static void SetImageContent(UnityEngine.Object droppedItem, Vector2 dropPosition, IProject targetLayout, XGUIElement targetElement)
        {
            if (targetElement.UsesGUIContent)
            {
                targetElement._ContentImage.Value = (Texture2D)droppedItem;
                // The asset path is stored next to the texture in the element's extra data field.
                targetElement._ContentImage.ExtraDataField = AssetDatabase.GetAssetPath(droppedItem);
            }

            Debug.Log("setImageAsContent");
        }



        /// <summary>
        /// Accepts an exact Texture2D when the target element allows children. With no element, it
        /// accepts only when there is a layout to add to.
        /// </summary>
        public static bool ImageToLabel_Validator(UnityEngine.Object droppedItem, IProject targetLayout, XGUIElement targetElement)
        {
            if (droppedItem.GetType() != typeof(Texture2D))
                return false;

            if (targetElement == null && targetLayout == null)
                return false;

            if (targetElement != null)
            {
                if (targetElement.AllowChildren)
                    return true;
                else
                    return false;
            }
            return true;
        }

        static void ImageToLabel(UnityEngine.Object droppedItem, Vector2 dropPosition, IProject targetLayout, XGUIElement targetElement)
        {
            Texture2D tex = (Texture2D)droppedItem;
            XGUIElement newEle = new GUILabel();
            // The label is placed at the drop position and sized to the texture's pixels. For
            // example, a 128x64 image gives a 128 by 64 label.
            newEle.PositionType = XGUI.ElementPositionType.Specify;
            newEle.Position = dropPosition;
            newEle.Size = new Vector2(tex.width, tex.height);
            newEle._ContentImage.Value = tex;

            if (targetElement != null)
            {
                targetLayout.AddElementToChild(newEle, targetElement);
            }
            else
            {
                targetLayout.AddElement(newEle);
            }
        }

        static void ImageToButton(UnityEngine.Object droppedItem, Vector2 dropPosition, IProject targetLayout, XGUIElement targetElement)
        {
            // Unlike the label, the button gets no explicit position or size. Only its image is
            // set.
            XGUIElement newEle = new GUIButton();
            newEle._ContentImage.Value = (Texture2D)droppedItem;

            if (targetElement != null)
            {
                targetLayout.AddElementToChild(newEle, targetElement);
            }
            else
            {
                targetLayout.AddElement(newEle);
            }
        }
    }

    /// <summary>
    /// Pairs a menu name with the action to run and the check that decides whether the action is
    /// offered for a given drop.
    /// </summary>
    public struct DropActionData
    {
        public delegate void ActionDelegate(UnityEngine.Object droppedItem, Vector2 dropPosition, IProject targetLayout, XGUIElement targetElement);
        public delegate bool ValidationDelegate(UnityEngine.Object droppedItem, IProject targetLayout, XGUIElement targetElement);

        public readonly string Name;
        public readonly ActionDelegate OnDrop;
        public readonly ValidationDelegate Validate;

        public DropActionData(string name, ActionDelegate onDrop, ValidationDelegate validator)
        {
            Name = name;
            OnDrop = onDrop;
            Validate = validator;
        }
    }
}
