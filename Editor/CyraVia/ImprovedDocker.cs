/*
 * Docks one editor window beside another by driving the Unity editor's own docking code through
 * reflection, as if the user had dragged the window there. Small private wrappers each hold one
 * internal editor object and reach its members by name. DockChild walks from the anchor window to
 * its parent view, that view's container window and the container's root split view. It then fills
 * a drop description there, marks the target's parent view as the drag source and asks the split
 * view to perform the drop. IsDocked guards both DockChild overloads, so a target that is already
 * docked is left where it is.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEditor;

namespace CyraVia
{
    public static class ImprovedDocker
    {


        public enum DockPosition
        {
            Left,
            Top,
            Right,
            Bottom
        }


        /// <summary>
        /// Single edges are distinct bits, and the combined names are ORs of them. Values cross
        /// into the editor only by name, through Enum.Parse on edge.ToString(), so every name
        /// passed on must also exist in the editor's own edge enum.
        /// </summary>
        [Flags]
        public enum ViewEdge
        {
            None = 0,
            Left = 1,
            Bottom = 2,
            Top = 4,
            Right = 8,
            BottomLeft = Bottom | Left,
            BottomRight = Bottom | Right,
            TopLeft = Top | Left,
            TopRight = Top | Right,
            FitsVertical = Bottom | Top,
            FitsHorizontal = Left | Right,
            Before = Left | Top,
            After = Right | Bottom
        };

        /// <summary>
        /// Wraps an EditorWindow so the private m_Parent field, the view that hosts the window, can
        /// be read by reflection.
        /// </summary>
        public class _EditorWindow
        {
            private EditorWindow instance;

            private System.Type type;
            private FieldInfo parentField;

            public _EditorWindow(EditorWindow instance)
            {
                this.instance = instance;
                this.type = instance.GetType();
                // The field is looked up once per wrapper, and every later read of m_Parent reuses
                // it.
                this.parentField = this.type.GetField("m_Parent", BindingFlags.Instance | BindingFlags.NonPublic);
            }

            public EditorWindow Instance
            {
                get { return this.instance; }
            }

            public object m_Parent
            {
                get { return parentField.GetValue(this.instance); }
            }
        }


        /// <summary>
        /// Wraps the object found in a window's m_Parent. It exposes the container window that
        /// holds it and a static drag-source slot used by the editor's drop handling.
        /// </summary>
        private class _DockArea
        {
            private object instance;
            private System.Type type;
            private PropertyInfo windowProperty;
            private FieldInfo originalDragSourceField;
            public _DockArea(object instance)
            {
                this.instance = instance;
                this.type = instance.GetType();
                this.windowProperty = type.GetProperty("window", BindingFlags.Instance | BindingFlags.Public);
                // This is a static field, so it is shared by every dock area and not tied to the
                // wrapped instance.
                this.originalDragSourceField = type.GetField("s_OriginalDragSource", BindingFlags.Static | BindingFlags.NonPublic);
            }

            public object window
            {
                get { return this.windowProperty.GetValue(this.instance, null); }
            }

            /// <summary>
            /// Write-only: it sets the static field with a null target, and the wrapped instance
            /// plays no part.
            /// </summary>
            public object s_OriginalDragSource
            {
                set
                {
                    this.originalDragSourceField.SetValue(null, value);
                }
            }
        }

        /// <summary>
        /// Wraps a container window. Each property looks its member up again by name on every
        /// access instead of caching it.
        /// </summary>
        private class _ContainerWindow
        {
            private object instance;

            private System.Type type;
            public _ContainerWindow(object instance)
            {
                this.instance = instance;
                this.type = instance.GetType();
            }

            public Rect position
            {
                get
                {
                    var rectProperty = type.GetProperty("position", BindingFlags.Instance | BindingFlags.Public);
                    var rect = rectProperty.GetValue(this.instance, null);
                    return (Rect)rect;
                }
            }
            public object rootSplitView
            {
                get
                {
                    var rootSplitViewProperty = type.GetProperty("rootSplitView", BindingFlags.Instance | BindingFlags.Public);
                    var rootSplitView = rootSplitViewProperty.GetValue(this.instance, null);
                    return rootSplitView;
                }
            }
        }

        /// <summary>
        /// Wraps an editor drop-info object and reads or writes its public fields by name, so
        /// DockChild can fill it before the drop is performed.
        /// </summary>
        private class _DropInfo
        {
            private object instance;

            private System.Type type;
            private System.Type dropTypeEnum;
            private FieldInfo dropAreaField;
            private FieldInfo userDataField;
            private FieldInfo rectField;
            private FieldInfo typeField;

            public _DropInfo(object instance)
            {
                this.instance = instance;
                this.type = instance.GetType();
                // This is the editor's own enum type for the drop kind. The setter needs it to
                // turn a local DropType into the editor's value.
                this.dropTypeEnum = this.type.GetField("type", BindingFlags.Instance | BindingFlags.Public).FieldType;
                this.dropAreaField = type.GetField("dropArea", BindingFlags.Instance | BindingFlags.Public);
                this.userDataField = type.GetField("userData", BindingFlags.Instance | BindingFlags.Public);
                this.rectField = type.GetField("rect", BindingFlags.Instance | BindingFlags.Public);
                this.typeField = type.GetField("type", BindingFlags.Instance | BindingFlags.Public);
            }

            public object Instance
            {
                get { return this.instance; }
            }

            public object dropArea
            {
                get { return dropAreaField.GetValue(this.instance); }
                set { dropAreaField.SetValue(this.instance, value); }
            }

            public object userData
            {
                get { return userDataField.GetValue(this.instance); }
                set { userDataField.SetValue(this.instance, value); }
            }

            public Rect rect
            {
                get { return (Rect)rectField.GetValue(this.instance); }
                set { rectField.SetValue(this.instance, value); }
            }


            /// <summary>
            /// Mirrors the editor's drop kinds. The setter converts by name, but the getter casts
            /// the stored value by number, so names and order must both match the editor's enum.
            /// </summary>
            internal enum DropType
            {
                Tab,
                Pane,
                Window
            };

            public DropType dropinfotype
            {
                get { return (DropType)typeField.GetValue(this.instance); }
                set { typeField.SetValue(this.instance, System.Enum.Parse(this.dropTypeEnum, value.ToString())); }
            }
        }

        /// <summary>
        /// Wraps the root split view of a container window. It finds the editor's helper types and
        /// the drop methods once, when the wrapper is built.
        /// </summary>
        private class _SplitView
        {
            private object instance;
            private System.Type type;
            private System.Type extraDropInfo;
            private System.Type ViewEdgeType;
            private PropertyInfo positionProperty;
            private PropertyInfo screenPositionProperty;
            private MethodInfo performDropMethod;
            private MethodInfo indexOfChildMethod;
            private System.Type dropInfoType;
            public _SplitView(object instance)
            {
                this.instance = instance;
                this.type = instance.GetType();
                // These types are found by a name search over the split view's own assembly, and
                // the first match wins. The edge type is found by a substring match, while
                // DropInfo needs an exact name.
                this.extraDropInfo = this.type.Assembly.GetTypes().FirstOrDefault(p => p.Name.Contains("ExtraDropInfo"));
                this.ViewEdgeType = this.type.Assembly.GetTypes().FirstOrDefault(p => p.Name.Contains("ViewEdge"));
                this.positionProperty = type.GetProperty("position", BindingFlags.Instance | BindingFlags.Public);
                this.screenPositionProperty = type.GetProperty("screenPosition", BindingFlags.Instance | BindingFlags.Public);
                this.dropInfoType = this.type.Assembly.GetTypes().FirstOrDefault(p => p.Name == ("DropInfo"));
                this.performDropMethod = type.GetMethod("PerformDrop", BindingFlags.Instance | BindingFlags.Public);
                this.indexOfChildMethod = type.GetMethod("IndexOfChild", BindingFlags.Instance | BindingFlags.Public);
            }

            public Rect position
            {
                get
                {
                    var rect = positionProperty.GetValue(this.instance, null);
                    return (Rect)rect;
                }
            }

            public Rect screenPosition
            {
                get
                {
                    var rect = screenPositionProperty.GetValue(this.instance, null);
                    return (Rect)rect;
                }
            }

            public object CreateDropInfo()
            {
                // The new drop info receives this split view as its single constructor argument.
                return Activator.CreateInstance(this.dropInfoType, new object[] { this.instance });
            }

            public void PerformDrop(EditorWindow child, object dropInfo)
            {
                // The screen position passed to the editor's PerformDrop is always Vector2.zero.
                // Where the drop lands comes from the drop info.
                this.performDropMethod.Invoke(this.instance, new object[] { child, dropInfo, Vector2.zero });
            }


            public object GetExtraDropInfo(bool rootWindow, ViewEdge edge, int index)
            {
                // A missing child index (-1) becomes 0 before the editor object is built.
                if (index == -1)
                    index = 0;
                return Activator.CreateInstance(this.extraDropInfo, new object[] { rootWindow, Enum.Parse(ViewEdgeType, edge.ToString()), index });
            }


            /// <summary>
            /// The editor is asked about the window's parent view, not the window itself. A result
            /// of -1 means that view is not a direct child of this split view.
            /// </summary>
            public int IndexOfChild(_EditorWindow wnd)
            {
                int childIndex = (int)this.indexOfChildMethod.Invoke(this.instance, new object[] { wnd.m_Parent });
                Debug.Log("IndexOfChild: " + childIndex);
                return childIndex;
            }


            /// <summary>
            /// Builds a strip of the given thickness along one edge of rect, pushed outward by
            /// offset. For example, rect (0,0,800,600) with Bottom, thickness 100 and offset 0
            /// gives (0,500,800,100), and Right gives (700,0,100,600).
            /// </summary>
            public Rect RectFromEdge(Rect rect, ViewEdge edge, float thickness, float offset)
            {
                switch (edge)
                {
                    case ViewEdge.Left:
                        return new Rect(rect.x - offset, rect.y, thickness, rect.height);
                    case ViewEdge.Bottom:
                        return new Rect(rect.x, rect.yMax - thickness + offset, rect.width, thickness);
                    case ViewEdge.Top:
                        return new Rect(rect.x, rect.y - offset, rect.width, thickness);
                    case ViewEdge.Right:
                        return new Rect(rect.xMax - thickness + offset, rect.y, thickness, rect.height);
                    // Combined values such as BottomLeft, and None, reach this branch and throw.
                    default:
                        throw new System.ArgumentException("Specify exactly one edge");
                }
            }
        }



        /// <summary>
        /// Docks target against the edge of wnd's container window, using one edge both for the
        /// drop rect and for the side passed to the editor. It returns without action when either
        /// window is null or when target is already docked. backupIndex is used when wnd's parent
        /// view is not found among the root split view's children.
        /// </summary>
        public static void DockChild(this EditorWindow wnd, EditorWindow target, ViewEdge edge, int backupIndex = 0)
        {
            if (wnd == null || target == null)
                return;
            if (IsDocked(target))
                return;

            var wndInfo = new _EditorWindow(wnd);
            var targetInfo = new _EditorWindow(target);

            var dockArea = new _DockArea(wndInfo.m_Parent);
            var containerWindow = new _ContainerWindow(dockArea.window);
            var rootSplitView = new _SplitView(containerWindow.rootSplitView);
            // The drop info belongs to the root split view, so the drop is handled at the level of
            // the whole container window.
            var dropinfo = new _DropInfo(rootSplitView.CreateDropInfo());

            // Pane asks for the target to become a new pane beside existing ones, not a tab inside
            // one.
            dropinfo.dropinfotype = _DropInfo.DropType.Pane;


            int childIndex = rootSplitView.IndexOfChild(wndInfo);
            if (childIndex == -1)
                childIndex = backupIndex;

            // The true argument marks the drop as being on the root window. The edge and child
            // index tell the split view where to insert the new pane.
            dropinfo.userData = rootSplitView.GetExtraDropInfo(true, edge, childIndex);

            // A 100-pixel strip along the chosen edge of the split view's screen rectangle becomes
            // the drop rect.
            dropinfo.rect = rootSplitView.RectFromEdge(rootSplitView.screenPosition, edge, 100, 0);

            // The target's current parent view is recorded as the drag source before the drop. The
            // editor's drop handling reads it to know which view the window leaves.
            dockArea.s_OriginalDragSource = targetInfo.m_Parent;

            rootSplitView.PerformDrop(target, dropinfo.Instance);
        }


        /// <summary>
        /// Works like the other overload, but edge only shapes the drop rect, while dropEdge is the
        /// side passed to the editor in the extra drop info.
        /// </summary>
        public static void DockChild(this EditorWindow wnd, EditorWindow target, ViewEdge edge, ViewEdge dropEdge, int backupIndex = 0)
        {
            if (wnd == null || target == null)
                return;
            if (IsDocked(target))
                return;

            var wndInfo = new _EditorWindow(wnd);
            var targetInfo = new _EditorWindow(target);

            var dockArea = new _DockArea(wndInfo.m_Parent);
            var containerWindow = new _ContainerWindow(dockArea.window);
            var rootSplitView = new _SplitView(containerWindow.rootSplitView);
            var dropinfo = new _DropInfo(rootSplitView.CreateDropInfo());

            dropinfo.dropinfotype = _DropInfo.DropType.Pane;


            int childIndex = rootSplitView.IndexOfChild(wndInfo);
            if (childIndex == -1)
                childIndex = backupIndex;

            dropinfo.userData = rootSplitView.GetExtraDropInfo(true, dropEdge, childIndex);

            dropinfo.rect = rootSplitView.RectFromEdge(rootSplitView.screenPosition, edge, 100, 0);

            dockArea.s_OriginalDragSource = targetInfo.m_Parent;

            rootSplitView.PerformDrop(target, dropinfo.Instance);
        }

        /// <summary>
        /// Reads EditorWindow's non-public docked property through its getter, which is fetched
        /// even though it is not public.
        /// </summary>
        public static bool IsDocked(this EditorWindow wnd)
        {
            var flags = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
            var prop = typeof(EditorWindow).GetProperty("docked", flags).GetGetMethod(true);
            return (bool)prop.Invoke(wnd, null);
        }
    }
}
