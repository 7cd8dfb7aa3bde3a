using System;
using System.Collections.Generic;
using System.Linq;
using UnityEditor;
using UnityEngine;

namespace CyraVia.SoldeVik
{
	public static class MethodDataEditor
	{
		/// <summary>
		/// Draws a picker for the function a MethodCallData calls, plus its return target and
		/// parameter editors.
		/// </summary>
		public static void ShowEditor(XGUIElement element, string label, MethodCallData methodCallData)
		{
			FunctionBlock methodBlock;

			List<string> FunctionNames = new List<string>();
			FunctionNames.Add("<none>");
			FunctionNames.AddRange(element.Layout.Functions.Select(f => f.Name));
			int methodIndex = FunctionNames.IndexOf(methodCallData.MethodName);
			if (methodIndex < 0) methodIndex = 0;

			GUILayout.BeginHorizontal();
			GUILayout.Label(label.SplitCamelCase(), "SectionLabel", GUILayout.Width(100));
			var newIndex = EditorGUILayout.Popup(methodIndex, FunctionNames.ToArray(), "InspectorPopup");
			if (newIndex != methodIndex)
			{
				methodIndex = newIndex;
				methodCallData.MethodName = FunctionNames[methodIndex];
				methodBlock = element.Layout.GetFunctionBlock(methodCallData.MethodName);
				// Changing the function rebuilds the parameter list from scratch, one DataField<T>
				// for each parameter type, so earlier arguments are discarded.
				methodCallData.ParamVars.Clear();
				for (int i = 0; methodBlock != null && i < methodBlock.Parameters.Count; i++)
				{
					// For example, an int parameter yields a DataField<int> built from the element
					// and the parameter name.
					var mt = typeof(DataField<>).MakeGenericType(methodBlock.Parameters[i].Type);
					var di = Activator.CreateInstance(mt, element, methodBlock.Parameters[i].Name) as IDataField;
					di.UseSet = false;
					methodCallData.ParamVars.Add(di);
				}
			}
			GUILayout.EndHorizontal();

			if (methodIndex >= 0)
				methodCallData.MethodName = FunctionNames[methodIndex]; 
			else
				methodCallData.MethodName = "<none>";

			methodBlock = element.Layout.GetFunctionBlock(methodCallData.MethodName);
			if (methodBlock == null) { }
			else
			{
				if (methodBlock.ReturnType != null)
				{
					// Only in-scope variables whose type exactly matches the return type are
					// offered.
					var targetVariables = element.GetAllVariableInScope().Where(v => v.Type == methodBlock.ReturnType).ToList();
					var targetVarNames = targetVariables.Select(v => v.Name).ToArray();

					GUILayout.BeginHorizontal();
					GUILayout.Label("Return Variable", "SectionLabel", GUILayout.Width(100));					
					// A stored return variable that is not in the list gives index -1, so nothing
					// is shown as selected and ReturnVariable stays unchanged until the user picks
					// one.
					var returnIndex = EditorGUILayout.Popup(Array.IndexOf(targetVarNames, methodCallData.ReturnVariable), targetVarNames, "InspectorPopup");
					if (returnIndex >= 0) methodCallData.ReturnVariable = targetVarNames[returnIndex];
					GUILayout.EndHorizontal();
				}				

				for (int i = 0; i < methodCallData.ParamVars.Count; i++)
				{
					XGUIEditor.DisplayDataFieldEditor(element, methodCallData.ParamVars[i], element.Layout);
				}
			}
		}
	}
}
