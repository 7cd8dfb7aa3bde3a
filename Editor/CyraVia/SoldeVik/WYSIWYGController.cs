/*
 * Lets an editor window edit a layout's elements with the mouse: it outlines the element under the
 * cursor, selects it on click, and draws handles to move, resize and rotate it, plus buttons to
 * duplicate, retext, re-image or delete it. A press on a handle stores that handle's action in
 * preDragHandler, each later MouseDrag event in PreDisplay runs it, and a MouseUp clears it. The
 * hovered, selected and drag-target elements are shared state: while _DragTargetElement is set,
 * OnGUI stops looking up the hovered element. The static helpers reach into a controller instance
 * passed to them to change this state.
 */
using UnityEditor;
using UnityEngine;
using System;
using CyraVia.SoldeVik.Utilities;

namespace CyraVia.SoldeVik
{
  /// <summary>
  /// Default WYSIWYG Controller
  /// </summary>
  public class WYSIWYGController
  {
    /// <summary>
    /// Local delegates
    /// </summary>
    protected delegate void PreDragHandler();

    /// <summary>
    /// Pre drag handler
    /// </summary>
    private PreDragHandler preDragHandler = null;

    /// <summary>
    /// Current layout
    /// </summary>
    protected IProject _Layout;

    /// <summary>
    /// Current drag target element
    /// </summary>
    protected XGUIElement _DragTargetElement;

    /// <summary>
    /// Top element under cursor - not neccessarily active
    /// </summary>
    protected XGUIElement _OverElement;

    /// <summary>
    /// Selected element
    /// </summary>
    protected XGUIElement _SelectedElement;

    /// <summary>
    /// Constructoe
    /// </summary>
    public WYSIWYGController (IProject layout)
    {
      _Layout = layout;
    }

    /// <summary>
    /// Layout to target
    /// </summary>
    public IProject Layout {
      get { return _Layout; }
      set { _Layout = value; }
    }
    
    /// <summary>
    /// Clear preDragHanlder
    /// </summary>
    public void ClearDragHandler ()
    {
      // Dropping the handler ends the drag: later MouseDrag events in PreDisplay run nothing until
      // a handle is pressed again.
      preDragHandler = null;
    }

    /// <summary>
    /// display handler with editorWindow pass through
    /// </summary>
    public void PreDisplay (EditorWindow window)
    {
      // The grid is drawn only on Repaint events, so layout and input passes draw nothing here.
      if (Event.current.rawType == EventType.Repaint)
      {

      if(XGUIEditor.Settings.WysiwygShowGrid)
      {
          // Whole grid cells across the window: with a width of 500 and a snap step of 20,
          // gridColumns is 25 and lines are drawn at x = 20, 40 … 500; the loops start at 1, so no
          // line is drawn at 0.
          var gridColumns = (int)((window.position.width / XGUIEditor.Settings.WysiwygSnapGrid.x));
          var gridRows = (int)((window.position.height / XGUIEditor.Settings.WysiwygSnapGrid.y));
          Handles.color = XGUIEditor.Settings.WysiwygGridColor;
          for (var col = 1; col <= gridColumns; col++)
          {
            var x = (int)(col *  XGUIEditor.Settings.WysiwygSnapGrid.x);
            Handles.DrawLine(new Vector3(x,0),new Vector3(x, window.position.height));
          }

          for (var row = 1; row <= gridRows; row++)
          {
            var y = (int)(row * XGUIEditor.Settings.WysiwygSnapGrid.y);
            Handles.DrawLine(new Vector3(0,y),new Vector3(window.position.width, y));
          }
      }
        // Handles color is reset after the repaint pass so later handle drawing does not keep the
        // grid color.
        Handles.color = Color.white;
      }

      // MouseMove events let OnGUI refresh the hover outline while no button is held.
      window.wantsMouseMove = true;
      // rawType is checked so a MouseUp already used by another control still ends the drag and
      // frees the drag target.
      if (Event.current.rawType == EventType.MouseUp)
      {
        ClearDragHandler();
        _DragTargetElement = null;
      }

      // Each drag event replays the action stored by doWysiwygDragButton on mouse down; that
      // action reads the current event's delta or mouse position and uses the event itself.
      if (Event.current.type == EventType.MouseDrag)
      {
        if (preDragHandler != null)
        {
          preDragHandler();
        }
      }

      if (_SelectedElement != null)
      {
        Rect selectedRect = _SelectedElement.LastRealDisplayRect;
        
        // Outside Layout and Repaint the selection's handles and popup buttons get their input
        // here; OnGUI draws them in those two passes.
        if (Event.current.type != EventType.Layout && Event.current.type != EventType.Repaint)
        {
          drawDragControls(this, window, _SelectedElement);
          drawPopupControls(this, window, _SelectedElement);
        }
      }
    }

    /// <summary>
    /// Main hook for WYSIWYG
    /// </summary>
    public void OnGUI (EditorWindow window, Rect position)
    {
      //if we are not dragging, always get top elementd
      if (_DragTargetElement == null)
      {
        // Hover is looked up again on every event unless a drag is running, so a fast cursor
        // passing over other elements cannot replace the one being dragged.
        _OverElement = _Layout.FindTopPositionContainer(Event.current.mousePosition);
      }

      //And if there is an element, we are not editing it, display it
      if (_OverElement != null && _OverElement != _SelectedElement)
      {
        bool isMouseDown = Event.current.type == EventType.MouseDown;
        Rect overrect = _OverElement.LastRealDisplayRect;

        // With a border width of 1, DrawTexture paints only a one-pixel frame in the outline
        // color; a click inside the hovered rect makes it both the selection and the layout's
        // active element.
        switch (Event.current.type)
        {
          case EventType.Repaint:
            GUI.DrawTexture(_OverElement.LastRealDisplayRect, XGUI.WhiteTexture, ScaleMode.StretchToFill, false, 1, XGUIEditor.Settings.OutlineColor, 1, 0);
            break;
          case EventType.MouseDown:
          {
            if (overrect.Contains(Event.current.mousePosition))
            {
              _SelectedElement = _OverElement;
              _Layout.ActiveGUIElement = _OverElement;
              window.Repaint();
            }
          }
            break;
        }
        drawSizeDisplay(overrect);
        // The hovered element also gets handles, so a drag can start on an element that is not yet
        // selected; doWysiwygDragButton then makes it the selection.
        drawDragControls(this, window, _OverElement);
      }

      if (_SelectedElement != null)
      {
        Rect selectedRect = _SelectedElement.LastRealDisplayRect;

        // The selection is framed in its own color, and its handles and buttons drawn, only in the
        // Layout and Repaint passes.
        if(Event.current.type == EventType.Layout || Event.current.type == EventType.Repaint)
        {
          GUI.DrawTexture(_SelectedElement.LastRealDisplayRect, XGUI.WhiteTexture, ScaleMode.StretchToFill, false, 1, XGUIEditor.Settings.WysiwygSelectedColor, 1, 0);
          drawDragControls(this, window, _SelectedElement);
          drawPopupControls(this, window, _SelectedElement);
        }

        drawSizeDisplay(selectedRect);
   
        //Deselect
        if(!selectedRect.Contains(Event.current.mousePosition) && Event.current.type == EventType.MouseUp)
        {
            // A release outside the selection clears it; a release inside, such as at the end of a
            // drag, keeps it.
            _SelectedElement = null;
        }
      }
    }

    /// <summary>
    /// Draw the size and position info
    /// </summary>
    private void drawSizeDisplay(Rect elementRect)
    {   
      //Show Ruler
      Rect posRect = new Rect(elementRect.x, elementRect.y + elementRect.height, 180, 24);
      // The label sits just under the element: for a rect at (10, 20) sized 100×50 it shows L: 10
      // T:20 W:100 R:50, with its top at y = 70.
      GUI.Label(posRect, string.Format("L: {0} T:{1} W:{2} R:{3}", elementRect.xMin, elementRect.yMin, elementRect.width, elementRect.height), EditorStyles.helpBox);
    }

    /// <summary>
    /// draw drag controls
    /// </summary>
    private static void drawDragControls (WYSIWYGController controller, EditorWindow window, XGUIElement targetElement)
    {
      if (targetElement == null)
        return;
      
      Rect overrect = targetElement.LastRealDisplayRect;
      float xright = overrect.xMin + overrect.width;
      float ybottom = overrect.yMin + overrect.height;
      float ymiddle = overrect.yMin + overrect.height / 2;
      float xmiddle = overrect.xMin + overrect.width / 2;
      
      //Side handles
      Rect moveRect = new Rect(overrect.x, overrect.y, 24, 24);
      // The handles are 10-pixel squares inside the right edge, the bottom edge and the
      // bottom-right corner: for a rect at (0,0) sized 100×60, hResizeRect is at (90,25),
      // vResizeRect at (45,50) and cResizeRect at (90,50).
      Rect hResizeRect = new Rect(xright - 10 , ymiddle - 5, 10, 10);
      Rect vResizeRect = new Rect(xmiddle - 5, ybottom - 10, 10, 10);
      Rect cResizeRect = new Rect(hResizeRect.x, vResizeRect.y, 10, 10);

      // This is read once, before any handle calls Use(), so every call below sees the same press;
      // where rects overlap, the last matching call sets the handler.
      bool isMouseDown = Event.current.type == EventType.MouseDown;

      //Resize right corner
      doWysiwygDragButton(
        controller, 
        cResizeRect, 
        isMouseDown, 
        () => cornerResize(window, targetElement), 
        "UIControls/wysiwyg-handle",
        "Corner Resize");

      //Resize H
      doWysiwygDragButton(
        controller, 
        hResizeRect, 
        isMouseDown, 
        () => horizontalResize(window, targetElement), 
        "UIControls/wysiwyg-handle",
        "Horizontal Resize");

      //Resize V
      doWysiwygDragButton(
        controller, 
        vResizeRect, 
        isMouseDown, 
        () => verticalResize(window, targetElement), 
        "UIControls/wysiwyg-handle",
        "Vertical Resize");
      
      //move button
      doWysiwygDragButton(
        controller, 
        moveRect, 
        isMouseDown, 
        () => moveElement(window, targetElement), 
        "UI Icons/move-icon",
        "Move Element");

      Vector2 center = overrect.center;
                 
      //rotation button on edge
      Vector2 rotateButtonPosition = new Vector2(xright + 5, ymiddle +   
                 (targetElement.RotationAmount - 180));
      // The rotate handle sits 5 pixels right of the element and slides vertically with the angle:
      // at 180 it is level with ymiddle, at 0 it is 180 pixels above it, at 360 180 below.
      Rect rotateRect = new Rect(rotateButtonPosition, new Vector2(10, 10));
      doWysiwygDragButton(
        controller,
        rotateRect,
        isMouseDown,
        () => rotateElement(window, targetElement),
        "UIControls/wysiwyg-handle",
        "Move Element");
    }

    /// <summary>
    /// draw popup controls
    /// </summary>
    private static void drawPopupControls (WYSIWYGController controller, EditorWindow window, XGUIElement targetElement)
    {
      Rect overrect = targetElement.LastRealDisplayRect;
      
      // The buttons form a 36-pixel row above the element when y is over 36; otherwise topedge is
      // bottom + 60, so the row starts 24 pixels below the element, just under the 24-pixel size
      // label.
      float topedge = (overrect.y > 36) ? overrect.y : overrect.y + overrect.height + 60;

      // The background color is saved and restored at the end so the dark tint reaches only these
      // four buttons.
      var guiColor = GUI.backgroundColor;
      GUI.backgroundColor = new Color(0.3f, 0.3f, 0.3f, 1);
      Rect duplicateRect = new Rect(overrect.x, topedge - 36, 36, 36);
      Rect setContentTextRect = new Rect(overrect.x + 36, topedge - 36, 36, 36);
      Rect setContentImageRect = new Rect(overrect.x + 72, topedge - 36, 36, 36);
      Rect deleteRect = new Rect(overrect.x + 108, topedge - 36, 36, 36);

      //duplicate
      if (GUI.Button(duplicateRect, new GUIContent(UIImages.GetImage("UI Icons/wysiwyg-duplicate"), "Duplicate Element")))
      {
        targetElement.Layout.DuplicateElement(targetElement);
      }

      //set content text
      if (GUI.Button(setContentTextRect, new GUIContent(UIImages.GetImage("UI Icons/wysiwyg-set-text"), "Set Content Text")))
      {
        PopupDataSourceEditor.ShowEditor("Set " + targetElement.Name + " content text", targetElement, targetElement._ContentText);
      }

      //set content image
      if (GUI.Button(setContentImageRect, new GUIContent(UIImages.GetImage("UI Icons/wysiwyg-set-image"), "Set Content Image")))
      {
        PopupDataSourceEditor.ShowEditor("Set " + targetElement.Name + " content image", targetElement, targetElement._ContentImage);
      }

      //delete
      if (GUI.Button(deleteRect, new GUIContent(UIImages.GetImage("UI Icons/wysiwyg-delete"), "Delete Element")))
      {
        // All three references are cleared before removal so no hover, selection or drag still
        // points at the removed element.
        controller._SelectedElement = null;
        controller._DragTargetElement = null;
        controller._OverElement = null;
        targetElement.Layout.removeElementFromUI(targetElement);
        targetElement = null;
      }

      GUI.backgroundColor = guiColor;
    }

    /// <summary>
    /// Create a drag button
    /// </summary>
    private static void doWysiwygDragButton(WYSIWYGController controller, Rect rect, bool isMouseDown, PreDragHandler action, string iconPath, string tooltip = "") 
    {
      // The icon is a plain label; a press is found by testing the mouse-down position against
      // rect below.
      GUI.Label(rect, new GUIContent(UIImages.GetImage(iconPath), tooltip));
      
          if (isMouseDown)
          {   
            if (rect.Contains(Event.current.mousePosition))
            {
              //Take selection, move selection to drag element, don't accept over element during drag #UNITY3.5 								
              if (controller._SelectedElement == null)
              {
                // With no selection, the hovered element becomes both selection and drag target
                // and hover is cleared; while _DragTargetElement is set, OnGUI skips the hover
                // lookup until a MouseUp clears it.
                controller._SelectedElement = controller._OverElement;
                controller._DragTargetElement = controller._OverElement;
                controller._OverElement = null;
              }

              // The action runs later on each MouseDrag through PreDisplay; Use() marks this press
              // handled, so later code reading Event.current.type no longer sees a MouseDown.
              controller.preDragHandler = action;
              Event.current.Use();
            }
        }
         
      }

    /// <summary>
    /// Deal with move
    /// </summary>
    private static void moveElement(EditorWindow window, XGUIElement target)
    {
      Vector2 newPosition = target.LastRealDisplayRect.position;
      newPosition = Event.current.mousePosition;
      // The cursor position snaps to the nearest grid point: with a 20-pixel step, x = 47 gives
      // round(2.35) * 20 = 40 and x = 53 gives 60. The element's top-left jumps to the cursor
      // rather than keeping its offset from where the drag began.
      newPosition.x = Mathf.Round(newPosition.x / XGUIEditor.Settings.WysiwygSnapGrid.x) * XGUIEditor.Settings.WysiwygSnapGrid.x;
      newPosition.y = Mathf.Round(newPosition.y / XGUIEditor.Settings.WysiwygSnapGrid.y) * XGUIEditor.Settings.WysiwygSnapGrid.y;
      target.Position = newPosition;
      // Repaint shows the change at once, and Use keeps this drag event from reaching other
      // controls.
      window.Repaint();
      Event.current.Use();
    }

    /// <summary>
    /// Deal with resize
    /// </summary>
    private static void verticalResize(EditorWindow window, XGUIElement target)
    {
      Vector2 newSize = target.LastRealDisplayRect.size;
      // delta is the cursor motion since the previous drag event, added to the last drawn height;
      // Max keeps at least 4, so a height of 6 dragged up by 5 becomes 4.
      newSize.y = Mathf.Max(4, newSize.y + Event.current.delta.y);
      target.Size = newSize;
      window.Repaint();
      Event.current.Use();
    }

    /// <summary>
    /// Deal with horizontal resize
    /// </summary>
    private static void horizontalResize(EditorWindow window, XGUIElement target)
    {
      Vector2 newSize = target.LastRealDisplayRect.size;
      // Same as the vertical resize on the x axis: a width of 100 dragged right by 7 becomes 107.
      newSize.x = Mathf.Max(4, newSize.x  + Event.current.delta.x);
      target.Size = newSize;
      window.Repaint();
      Event.current.Use();
    }

    /// <summary>
    /// Deal with rotate
    /// </summary>
    private static void rotateElement(EditorWindow window, XGUIElement target)
    {
      var rotation = target.RotationAmount;
      // Vertical drag turns the element one degree per pixel; the clamp stops at 0 and 360 without
      // wrapping, so 355 dragged down by 10 becomes 360.
      rotation +=  Event.current.delta.y;
      target.RotationAmount = Mathf.Clamp(rotation, 0, 360);      
      window.Repaint();
      Event.current.Use();
    }

    /// <summary>
    /// Deal with corner resize
    /// </summary>
    private static void cornerResize(EditorWindow window, XGUIElement target)
    {
      Vector2 newSize = target.LastRealDisplayRect.size;
      
      if (Event.current.shift)
      {
        // With Shift, both axes grow by the larger delta: a drag of (3, -2) adds 3 to each side.
        float newSpot = Mathf.Max(Event.current.delta.x, Event.current.delta.y);
        newSize += new Vector2(newSpot, newSpot);
      }
      else
      {
       // Without Shift, width and height follow delta.x and delta.y separately, so the aspect
       // ratio can change.
       newSize += Event.current.delta;
      }
      
      // Each side stays at least 4 pixels, as in the horizontal and vertical resizes.
      target.Size = new Vector2(Mathf.Max(4, newSize.x), Mathf.Max(4, newSize.y));

      window.Repaint();
      Event.current.Use();
    }
  }
}
