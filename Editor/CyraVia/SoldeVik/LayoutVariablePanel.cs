/*
 * Draws the "Variable Panel", registered with DynamicDisplayWindow when the editor loads. It lists
 * a project's variables in three collapsible sections: the project's own, its built-in ones, and
 * those of the active GUI element. Each row can toggle a value editor, open a class layout view,
 * show a sort menu, or queue its own deletion. Pending deletions and section toggles live in
 * static fields shared by all calls, and deletions are applied at the end of each Display pass.
 */
using System;
using System.Collections.Generic;
using UnityEditor;
using UnityEngine;

namespace CyraVia.SoldeVik
{
    public static class LayoutVariablePanel
    {
		/// <summary>
		/// Remembered so that pending deletions are dropped when Display is called for a different
		/// project.
		/// </summary>
		static IProject LastProject;

        [InitializeOnLoadMethod()]
        public static void RegisterPanel()
        {
            DynamicDisplayWindow.RegisterPanel("Variable Panel", Display);
        }

		#region Variable Panel

		/// <summary>
		/// Element and variable pairs confirmed for deletion during this pass; each pair keeps its
		/// owner so RemoveVariable is called on the right element.
		/// </summary>
		static List<KeyValuePair<IElement, ControlVariable>> _VariablesToDelete = new List<KeyValuePair<IElement, ControlVariable>>();

		static bool showVariables=true;
		static bool showBuiltInVariables=true;
		static bool showElementVariables = true;

		public static void Display(IProject project)
		{
			// Clearing on a project switch keeps deletions queued for one project from being
			// applied to another; this runs even when the new project is null.
			if (project != LastProject)
			{
				_VariablesToDelete.Clear();
				LastProject = project;
			}

			if (project == null) return;

			// Both lists are rebuilt from scratch on each pass, so they never carry variables over
			// from an earlier pass or project.
			builtInVariables.Clear();
			elementVariables.Clear();
			if (project.ActiveGUIElement != null) elementVariables.AddRange(project.ActiveGUIElement.variablesArray);

			if (GUILayout.Button("Variables", "SectionHeader")) showVariables = !showVariables;
			var vars = project.variablesArray;
			if (showVariables)
			{
				GUILayout.BeginVertical(GUILayout.ExpandWidth(true));
				
				variableScrollPos = GUILayout.BeginScrollView(variableScrollPos);

				for (int i = 0; i < vars.Length; i++)
				{
					// Built-in variables are held back here and drawn later in their own section.
					if (vars[i].IsBuiltIn) 
					{ 
						builtInVariables.Add(vars[i]); 
						continue; 
					}
					var v = vars[i];
					displayVariableGUI(project, project, v);
				}
				GUILayout.EndScrollView();
				if (GUILayout.Button("Add Parameter", "XGUIButton"))
				{
					CreateVariableWindow.ShowCreateFieldWindow(project);
				}
				GUILayout.EndVertical();
			}
			if (GUILayout.Button("Built In Variables", "SectionHeader")) showBuiltInVariables = !showBuiltInVariables;
			if (showBuiltInVariables)
			{
				GUILayout.BeginVertical("SectionPanel", GUILayout.ExpandWidth(true));
				for (int i = 0; i < builtInVariables.Count; i++)
				{
					displayVariableGUI(project, project, builtInVariables[i]);
				}
				GUILayout.EndVertical();
			}

			if (GUILayout.Button("Element Variables", "SectionHeader")) showElementVariables = !showElementVariables;
			if (showElementVariables)
			{
				GUILayout.BeginVertical("SectionPanel", GUILayout.ExpandWidth(true));
				for (int i = 0; i < elementVariables.Count; i++)
				{
					displayVariableGUI(project, project.ActiveGUIElement, elementVariables[i]);
				}
				GUILayout.EndVertical();
			}

			// Deletions are applied only after every section has been drawn, so no variable is
			// removed while a list containing it is being walked.
			if (_VariablesToDelete.Count > 0)
			{
				for (int i = 0; i < _VariablesToDelete.Count; i++)
				{
					_VariablesToDelete[i].Key.RemoveVariable(_VariablesToDelete[i].Value);
				}
				_VariablesToDelete.Clear();
			}
		}

		public static void displayVariableGUI(IProject project, IElement element, ControlVariable variable)
		{
			GUILayout.BeginVertical(GUILayout.ExpandWidth(true));
			GUILayout.BeginHorizontal(GUILayout.ExpandWidth(true));

			// The button's result is ignored; it only shows the type name, with the same text as
			// its tooltip.
			GUILayout.Button(new GUIContent(variable.FieldTypeStr,variable.FieldTypeStr), "VariableType", GUILayout.Width(100));
			if (GUILayout.Button(variable.Name, "VariableHeader", GUILayout.ExpandWidth(true)))
			{
				// Button 1 is the right mouse button: it opens the sort menu, and any other click
				// toggles the details.
				if (Event.current.button == 1)
				{
					showVariablePopUpMenu(element, variable);
				}
				else
				{
					variable.ShowDetails = !variable.ShowDetails;
				}
			}

			if (GUILayout.Button("view", "XGUIButton", GUILayout.Width(50)))
			{
				ClassLayoutCreator.ShowWindow(variable.Type,variable);
			}

			if (!variable.IsBuiltIn)
			{
				if (GUILayout.Button("X", "VariableHeader", GUILayout.Width(24)))
				{
					if (EditorUtility.DisplayDialog("Confirm Delete Variable", "You sure you want to do this?", "Probably", "Maybe Not")) _VariablesToDelete.Add(new KeyValuePair<IElement, ControlVariable>(element, variable));
				}
			}
			GUILayout.EndHorizontal();

			if (variable.ShowDetails)
			{
				GUILayout.BeginHorizontal();
				GUILayout.Label("Value: ", "SectionLabel", GUILayout.Width(100));
				GUILayout.BeginVertical("SectionPanel");
				// The value is edited through a local copy passed by ref and then written back, so
				// the setter runs on every pass with either the edited or the unchanged value.
				var newValue = variable.Value;
				GUI.SetNextControlName("editor_" + variable.Name);
				DefaultEditors.ShowDefaultEditor(variable.Type, ref newValue);
				variable.Value = newValue;

				if (variable.UseInitializer) XGUIEditor.DisplayDataFieldEditor(element,variable.Initializer, project);
				GUILayout.EndVertical();
				GUILayout.EndHorizontal();
			}

			GUILayout.EndVertical();

		}

		private static void showVariablePopUpMenu(IElement element, ControlVariable variable)
		{
			GenericMenu menu = new GenericMenu();
			// The only entry sorts the variables of the element that owns the clicked row.
			menu.AddItem(new GUIContent("Sort Variables By Name"), false, () => element.SortVariablesByName());
			menu.ShowAsContext();
		}

		static Vector2 variableScrollPos;

		#endregion

		static List<ControlVariable> builtInVariables = new List<ControlVariable>();
		static List<ControlVariable> elementVariables = new List<ControlVariable>();

		
    }
}
