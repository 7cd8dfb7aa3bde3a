using UnityEngine;
using UnityEditor;
using System.Collections.Generic;
using System.Linq;
using System;

namespace CyraVia.SoldeVik
{

    #region project variables area

    public static class ControlVariableDropDown
    {
        public static string DisplayVariableDropDown(string label, XGUIElement element, Type variableType, string selectedVar)
        {
            // Keeps a variable whose type equals variableType or can be assigned to it, so
            // subclasses of the requested type also appear.
            var Variables = element.GetAllVariableInScope().Where(v => (v.Type == variableType) || variableType.IsAssignableFrom(v.Type)).ToList();
            List<string> varNames = new List<string>();
            varNames.Add("<none>");
            varNames.AddRange(Variables.Select(v => v.Name));
            int varDropIndex = varNames.IndexOf(selectedVar);
            if (varDropIndex == -1) varDropIndex = 0;

            GUILayout.BeginHorizontal();
            GUILayout.Label(label.SplitCamelCase(), "SectionLabel", GUILayout.Width(100));
            varDropIndex = EditorGUILayout.Popup(varDropIndex, varNames.ToArray());
            GUILayout.EndHorizontal();
            return varNames[varDropIndex];
        }

        /// <summary>
        /// VariableNames and VariableDisplayNames must line up index by index. The popup shows the
        /// display names, but the stored name at the same index is returned.
        /// </summary>
        public static string DisplayVariableDropDown(string label, List<string> VariableNames, List<string> VariableDisplayNames, string selectedVariable)
        {

            int varDropIndex = VariableNames.IndexOf(selectedVariable);
            if (varDropIndex < 0) varDropIndex = 0;

            GUILayout.BeginHorizontal();
            GUILayout.Label(label.SplitCamelCase(), "SectionLabel", GUILayout.Width(100));
            varDropIndex = EditorGUILayout.Popup(varDropIndex, VariableDisplayNames.ToArray());
            GUILayout.EndHorizontal();
            if (varDropIndex < 0)
                return "";
            return VariableNames[varDropIndex];
        }
    }
    #endregion
}
