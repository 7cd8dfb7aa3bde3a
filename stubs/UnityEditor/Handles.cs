// Stand-in for Unity's UnityEditor API, written for this project (XGUI) from its callers; not Unity's code.
// Handles draw nothing here, and a line is not a control, so nothing is recorded.
using UnityEngine;

namespace UnityEditor
{
    public sealed class Handles
    {
        public static Color color { get; set; } = Color.white;

        public static void DrawLine(Vector3 p1, Vector3 p2)
        {
        }
    }
}
