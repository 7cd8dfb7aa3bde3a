// Stand-in for Unity's UnityEditor API, written for this project (XGUI) from its callers; not Unity's code.
using System;
using UnityEngine;

namespace UnityEditor
{
    public static class AssemblyReloadEvents
    {
        public delegate void AssemblyReloadCallback();

        // Raised when UnityEditor.StandIn.EditorHost opens a project again, as before a domain reload.
        public static event AssemblyReloadCallback beforeAssemblyReload;

        internal static void RaiseBeforeAssemblyReload()
        {
            if (beforeAssemblyReload == null)
                return;
            foreach (AssemblyReloadCallback handler in beforeAssemblyReload.GetInvocationList())
            {
                try
                {
                    handler();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }
    }
}
