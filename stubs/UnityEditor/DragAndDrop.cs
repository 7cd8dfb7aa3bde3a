// Stand-in for Unity's UnityEditor API, written for this project (XGUI) from its callers; not Unity's code.
// The state of the one drag that can be under way; UnityEditor.StandIn.EditorHost.Drag runs it.
using System.Collections.Generic;
using UnityEngine;

namespace UnityEditor
{
    public enum DragAndDropVisualMode
    {
        None = 0,
        Copy = 1,
        Link = 2,
    }

    public sealed class DragAndDrop
    {
        static readonly Dictionary<string, object> s_GenericData = new Dictionary<string, object>();

        internal static bool dragging;

        public static Object[] objectReferences { get; set; } = new Object[0];

        public static DragAndDropVisualMode visualMode { get; set; }

        // Clears what a previous drag left, ready for a new one.
        public static void PrepareStartDrag()
        {
            s_GenericData.Clear();
            objectReferences = new Object[0];
            dragging = false;
        }

        public static void StartDrag(string title)
        {
            dragging = true;
        }

        public static void SetGenericData(string type, object data)
        {
            s_GenericData[type] = data;
        }

        public static object GetGenericData(string type)
        {
            object data;
            return s_GenericData.TryGetValue(type, out data) ? data : null;
        }

        // The drag is over (dropped or let go).
        internal static void EndDrag()
        {
            PrepareStartDrag();
            visualMode = DragAndDropVisualMode.None;
        }
    }
}
