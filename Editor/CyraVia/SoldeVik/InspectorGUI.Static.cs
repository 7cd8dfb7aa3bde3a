using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEditor;
using UnityEngine;

namespace CyraVia.SoldeVik
{
	/// <summary>
	/// Provides a set of functions for drawing functions necessary to the inspector displays.
	/// </summary>
	public static class InspectorGUI
	{
		/// <summary>
		/// Return true if a field is a valid element control field.
		/// </summary>
		/// <param name="field"></param>
		/// <returns></returns>
		public static bool IsFieldControlField(FieldInfo field)
		{
			// A field counts as a control field if it carries any one of the three attributes.
			var hasAttr = field.IsDefined(typeof (VariableListControlField));
			hasAttr |= field.IsDefined(typeof (ElementControlField));
			hasAttr |= field.IsDefined(typeof (ElementSelector));

			return hasAttr;
		}
		/// <summary>
		/// Display an editor for a parameter on an element.
		/// </summary>
		/// <param name="element"></param>
		/// <param name="elementType"></param>
		/// <param name="field"></param>
		/// <param name="methodName"></param>
		/// <param name="Value"></param>
		public static void DisplayParameterControlField(XGUIElement element, System.Type elementType, FieldInfo field, string methodName, object Value)
		{
			// If Value is null, we need a list
			// If the method has no parameters, don't display.
			// If the list has a different count than the method's number of parameters, fix it.

			var func = element.Layout.Functions.FirstOrDefault(f => f.Name == methodName);

			if (func == null)
				return;

			// The cast requires Value to be a List<string> or null; other types throw.
			var paramList = (List<string>)Value;
			if (paramList == null)
				paramList = new List<string>();

			if (func.Parameters.Count > 0)
			{

				var parameterTypes =
					func.Parameters.Select(p => p.Type).ToArray();

				// The list is trimmed from the end and padded with empty strings until it has one
				// entry per parameter, for example 4 entries and 2 parameters leave the first 2.
				while (paramList.Count > parameterTypes.Length)
					paramList.RemoveAt(parameterTypes.Length);

				while (paramList.Count < parameterTypes.Length)
					paramList.Add("");


				for (var i = 0; i < parameterTypes.Length; i++)
				{
					paramList[i] = ControlVariableDropDown.DisplayVariableDropDown(func.Parameters[i].Name, element, parameterTypes[i], paramList[i]);
				}
				field.SetValue(element, paramList);

			}
		}
		/// <summary>
		/// Display an editor for a method call field.
		/// </summary>
		/// <param name="element"></param>
		/// <param name="field"></param>
		/// <param name="Value"></param>
		public static void DisplayElementMethodField(XGUIElement element, FieldInfo field, object Value)
		{
			var methodNames = new List<string>();
			methodNames.Add("<none>");
			methodNames.AddRange(element.Layout.Functions.Select(f => f.Name));
			var val = (string)Value;
			var selectedMethod = methodNames.IndexOf(val);
			if (selectedMethod < 0) selectedMethod = 0;

			GUILayout.BeginHorizontal();
			GUILayout.Label(field.Name.SplitCamelCase(), "SectionLabel", GUILayout.Width(100));

			selectedMethod = EditorGUILayout.Popup(selectedMethod, methodNames.ToArray());

			GUILayout.EndHorizontal();

			if (selectedMethod >= 0)
				Value = methodNames[selectedMethod];
			else
				Value = "<none>";

			field.SetValue(element, Value);
		}

		/// <summary>
		/// Display an element control field.
		/// </summary>
		/// <param name="element"></param>
		/// <param name="elementType"></param>
		/// <param name="field"></param>
		/// <param name="Value"></param>
		public static void DisplayElementControlField(XGUIElement element, System.Type elementType, FieldInfo field, object Value)
		{
			if (field.FieldType == typeof(IDataField))
			{
				if (Value != null)
					XGUIEditor.DisplayDataFieldEditor(element, Value as IDataField, element.Layout);
			}
			else
			{
				GUILayout.BeginHorizontal();
				GUILayout.Label(field.Name.SplitCamelCase(), "SectionLabel", GUILayout.Width(100));

				// The control name joins the element's code name and type name so focus can be
				// targeted per element.
				GUI.SetNextControlName("editor_" + element.CodeName + elementType.Name);
				DefaultEditors.ShowDefaultEditor(field.FieldType, ref Value);

				GUILayout.EndHorizontal();
				if (field.IsDefined(typeof(ElementControlField)))
				{
					var attr = (ElementControlField)field.GetCustomAttribute(typeof(ElementControlField));
					var methodName = attr.ChangeCallback;
					if (!string.IsNullOrEmpty(methodName))
					{
						// The change callback runs on every draw, not only when the value changed,
						// and must be a parameterless method on the element type.
						elementType.GetMethod(methodName).Invoke(element, null);
					}
				}

			}
			// The edited value is written back every frame, including for data fields.
			field.SetValue(element, Value);

		}

		/// <summary>
		/// Display a drop down for all registered XGUI types.
		/// </summary>
		/// <param name="label"></param>
		/// <param name="selectedType"></param>
		/// <param name="targetLayout"></param>
		/// <returns></returns>
		public static string DisplayTypeDropDown(string label, string selectedType, IProject targetLayout)
		{
			var names = new List<string>();
			names.Add("<none>");
			names.AddRange(XGUI.GetRegisteredTypeNames().OrderBy(s => s));
			var selected = 0;
			if (!string.IsNullOrEmpty(selectedType))
				selected = names.ToList().FindIndex(s => s == selectedType);
			if (selected == -1)
				selected = 0;
			selected = EditorGUILayout.Popup(selected, names.ToArray(), "InspectorPopup", GUILayout.Width(140));
			return names[selected];
		}
	}
}
