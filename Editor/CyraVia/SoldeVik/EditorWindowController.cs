/*
 * Registers the controller for EditorWindowProject. It builds projects from settings typed to that
 * project class and draws the creation form as the shared base fields plus a menu-link row. A
 * loaded project opens in a preview window laid out with EditorWindowPreview. Settings validation
 * adds nothing to the base name check.
 */
using UnityEngine;
using UnityEditor;
using CyraVia.XGUI.Utilities;

namespace CyraVia.SoldeVik
{
	[RegisterProjectController(typeof(EditorWindowProject))]
	public class EditorWindowController : ProjectController, IProjectController
	{
		/// <summary>
		/// Static counterpart of CreateProject(), building the same default-settings project
		/// without needing a controller instance.
		/// </summary>
		public static IProject createProject()
		{
			var settings = new XProjectSettings(typeof(EditorWindowProject));
			return new EditorWindowProject(settings);
		}

		public override IProject CreateProject()
		{
			var settings = new XProjectSettings(typeof(EditorWindowProject));
			return new EditorWindowProject(settings);
		}

		public override IProject CreateProject(XProjectSettings settings)
		{
			return new EditorWindowProject(settings);
		}

		public override void DisplayProjectCreation(IProject project)
		{
			GUILayout.Label("Editor Window", "PanelHeader");
			GUILayout.BeginVertical("GreyBox");
			base.DisplayProjectCreation(project);

			GUILayout.BeginHorizontal();
			displayHelpIcon("The menu link is used to generate a menu entry in the enity main menu.");
			GUILayout.Label(new GUIContent("Menu Link", null, ""), GUILayout.Width(80));
			GUI.SetNextControlName("txtWindowMenuLink");
			// The menu link is written straight into the settings on every pass and is not
			// checked, which is why its icon is passed true.
			project.Settings.MenuLink = GUILayout.TextField(project.Settings.MenuLink);
			displayValidationIcon(true);
			GUILayout.EndHorizontal();
			GUILayout.EndVertical();
		}

		public override IProjectPreview LoadProjectInEditor(IProject project)
		{
			return PreviewWindow.CreateWithLayout(project, typeof(EditorWindowPreview));
		}

		public override bool ValidateProjectSettings(XProjectSettings settings)
		{
			if (!base.ValidateProjectSettings(settings)) return false;			
			return true;
		}
	}
}
