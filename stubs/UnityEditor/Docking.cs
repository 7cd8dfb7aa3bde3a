// Stand-in for Unity's UnityEditor API, written for this project (XGUI) from its callers; not Unity's code.
// The docking internals that CyraVia.ImprovedDocker reaches by reflection: every window sits in a
// dock area, inside a container window whose root split view takes dropped windows beside it.
using System.Collections.Generic;
using UnityEngine;

namespace UnityEditor
{
    internal class DockArea
    {
        // Set by the dragging code just before PerformDrop: the dock area the dropped window leaves.
        private static object s_OriginalDragSource;

        internal EditorWindow owner;
        internal ContainerWindow container;

        internal DockArea(EditorWindow owner)
        {
            this.owner = owner;
            container = new ContainerWindow(this);
        }

        public ContainerWindow window
        {
            get { return container; }
        }

        // Leaves the split view it sits in (the window closed).
        internal void Remove()
        {
            container.rootSplitView.children.Remove(this);
            container = new ContainerWindow(this);
        }

        internal static DockArea TakeDragSource()
        {
            var source = s_OriginalDragSource as DockArea;
            s_OriginalDragSource = null;
            return source;
        }
    }

    internal class ContainerWindow
    {
        private readonly SplitView m_RootSplitView;

        internal ContainerWindow(DockArea first)
        {
            m_RootSplitView = new SplitView(this);
            m_RootSplitView.children.Add(first);
        }

        // A container is as large as the first window it holds.
        public Rect position
        {
            get { return m_RootSplitView.children.Count > 0 ? m_RootSplitView.children[0].owner.position : new Rect(); }
        }

        public SplitView rootSplitView
        {
            get { return m_RootSplitView; }
        }
    }

    internal class SplitView
    {
        internal readonly ContainerWindow container;
        internal readonly List<DockArea> children = new List<DockArea>();

        internal SplitView(ContainerWindow container)
        {
            this.container = container;
        }

        public Rect position
        {
            get { return new Rect(0, 0, container.position.width, container.position.height); }
        }

        public Rect screenPosition
        {
            get { return container.position; }
        }

        public int IndexOfChild(DockArea child)
        {
            return children.IndexOf(child);
        }

        // Moves the dropped window's dock area into this split view next to the child named in the
        // extra drop info; the window takes the drop rect.
        public bool PerformDrop(EditorWindow dropWindow, DropInfo dropInfo, Vector2 screenPos)
        {
            var area = DockArea.TakeDragSource() ?? (DockArea)dropWindow.m_Parent;
            var extra = dropInfo.userData as ExtraDropInfo;
            area.container.rootSplitView.children.Remove(area);
            int index = extra == null ? children.Count : extra.index;
            if (extra != null && (extra.edge == ViewEdge.Right || extra.edge == ViewEdge.Bottom))
                index++;
            children.Insert(System.Math.Min(System.Math.Max(index, 0), children.Count), area);
            area.container = container;
            dropWindow.position = dropInfo.rect;
            return true;
        }
    }

    internal class DropInfo
    {
        internal enum Type
        {
            Tab,
            Pane,
            Window
        }

        public object dropArea;
        public Type type;
        public object userData;
        public Rect rect;

        public DropInfo(object dropArea)
        {
            this.dropArea = dropArea;
        }
    }

    internal enum ViewEdge
    {
        None = 0,
        Left = 1,
        Bottom = 2,
        Top = 4,
        Right = 8
    }

    internal class ExtraDropInfo
    {
        public bool rootWindow;
        public ViewEdge edge;
        public int index;

        public ExtraDropInfo(bool rootWindow, ViewEdge edge, int index)
        {
            this.rootWindow = rootWindow;
            this.edge = edge;
            this.index = index;
        }
    }
}
