/*
 * Controller for InspectorWindowProject, whose settings must name the class an inspector targets.
 * The creation form adds a TargetType row. The candidate types are scanned once and cached, the
 * Set button turns them into a context menu that writes the choice into the settings, and a
 * refresh button scans again. IsValidInspectorType drives the row's icon and error text, while
 * ValidateProjectSettings and the static validateInspector apply their own, different checks.
 */
using System;
using System.Collections.Generic;
using CyraVia.XGUI;
using System.Reflection;
using UnityEngine;
using UnityEditor;
using CyraVia.XGUI.Utilities;
using CyraVia.SoldeVik.Utilities;

namespace CyraVia.SoldeVik
{
	[RegisterProjectController(typeof(InspectorWindowProject))]
	public class InspectorWindowController : ProjectController, IProjectController
	{
		/// <summary>
		/// Cached result of XGUI.FindAllInspectorTargets; null until the first form pass, and
		/// afterwards replaced only by the refresh button.
		/// </summary>
		List<Type> inspectorTargetTypes;

		public override IProject CreateProject()
		{
			var settings = new XProjectSettings(typeof(InspectorWindowProject));
			return new InspectorWindowProject(settings);
		}

		public override IProject CreateProject(XProjectSettings settings)
		{
			return new InspectorWindowProject(settings);
		}

        GenericMenu mnuInspectorTypes = null;

		public override void DisplayProjectCreation(IProject project)
		{
			// The scan runs once per controller instance here; later passes reuse the cached list
			// and menu.
			if (inspectorTargetTypes == null){
				inspectorTargetTypes = XGUI.FindAllInspectorTargets();
                mnuInspectorTypes = XGUIEditor.buildTypeMenu(project.Settings, inspectorTargetTypes);
			}

			GUILayout.Label("Inspector Window", "PanelHeader");
			GUILayout.BeginVertical("GreyBox");
			base.DisplayProjectCreation(project);

			GUILayout.BeginHorizontal(GUILayout.Height(26));
			displayHelpIcon("This is the class type that the inspector will be for.");
			GUILayout.Label(new GUIContent("Target Type"), "SectionLabel", GUILayout.Width(80));
			GUI.SetNextControlName("txtNewInspectorTargetType");
			GUILayout.Label(project.Settings.GetProperty("TargetType"));
			if (GUILayout.Button(new GUIContent("Set", UIImages.GetImage("UI Icons/element-inspector-icon"), ""), "ButtonYellow", GUILayout.Height(22)))
			{
                // The menu is rebuilt on every click, so it reflects the current settings and any
                // list re-scanned by the refresh button.
                mnuInspectorTypes = XGUIEditor.buildTypeMenu(project.Settings, inspectorTargetTypes); 
                mnuInspectorTypes.ShowAsContext(); 
			}
			if (GUILayout.Button(new GUIContent(UIImages.GetImage("UI Icons/refresh-icon"), "refresh"), "IconLabel", GUILayout.Width(22), GUILayout.Height(22)))
			{
				inspectorTargetTypes = XGUI.FindAllInspectorTargets();
			}
			var isValid = IsValidInspectorType(project.Settings);
			displayValidationIcon(isValid);
			GUILayout.EndHorizontal();
			if (!isValid) GUILayout.Label("Invalid Inspector Type. Please use the 'Set' button to set the type for the inspector.", "LauncherErrorMessage");

			GUILayout.EndVertical();
		}

		public override IProjectPreview LoadProjectInEditor(IProject project)
		{
			return PreviewWindow.CreateWithLayout(project, typeof(InspectorPreview));
		}

		public override bool ValidateProjectSettings(XProjectSettings settings)
		{
			if (!base.ValidateProjectSettings(settings)) return false;
			// Only presence and non-emptiness are checked: a value of " " or "null" passes here
			// but fails IsValidInspectorType.
			if (!settings.Properties.ContainsKey("TargetType")) return false;
			if (string.IsNullOrEmpty(settings.Properties["TargetType"])) return false;
			return true;
		}

		/// <summary>
		/// Returns an error message, or an empty string when no error is found; settings without a
		/// TargetType key also yield an empty string.
		/// </summary>
		public static string validateInspector(XProjectSettings projectSettings)
		{
			if (string.IsNullOrEmpty(projectSettings.Name.Trim()))
			{
				return ("You must provide a name for the layout");
			}
			if (projectSettings.Properties.ContainsKey("TargetType"))
			{
				var TargetTypeStr = projectSettings.Properties["TargetType"].Trim();
				if (string.IsNullOrEmpty(TargetTypeStr)) return ("You must provide a Target Type for the Inspector");
				if (TargetTypeStr.ToLower() == "null") return ("You must provide a Target Type for the Inspector");
				var targetType = XGUI.FindType(TargetTypeStr);
				if (targetType == null) return ("Invalid Target Type: You must provide a Target Type for the Inspector");
			}
			else return "";
			return "";
		}

		/// <summary>
		/// A type passes only if the TargetType key exists and its trimmed value is non-empty, is
		/// not "null" in any letter case, and resolves through XGUI.FindType. For example, " NULL "
		/// trims to "NULL", lowers to "null" and returns false.
		/// </summary>
		public bool IsValidInspectorType(XProjectSettings settings)
		{
			if (settings.Properties.ContainsKey("TargetType"))
			{
				var TargetTypeStr = settings.Properties["TargetType"].Trim();
				if (string.IsNullOrEmpty(TargetTypeStr)) return false;
				if (TargetTypeStr.ToLower() == "null") return false;
				var targetType = XGUI.FindType(TargetTypeStr);
				if (targetType == null) return false;
				return true;
			}
			else
			{
				return false;
			}
		}

	}
}
