/*
 * Base for project-type controllers. It draws the shared part of the new-project form (name,
 * parent folder, skin type and base skin), writing each edit straight into the project and its
 * settings during the same pass, and supplies the validation that form uses. Subclasses provide
 * project construction and the preview window and may add rows around DisplayProjectCreation. They
 * also extend ValidateProjectSettings, which here checks only the name.
 */
using System;
using UnityEngine;
using CyraVia.XGUI.Utilities;
using CyraVia.SoldeVik.Utilities;
using System.IO;
using UnityEditor;

namespace CyraVia.SoldeVik
{
	public abstract class ProjectController : IProjectController
	{
		public abstract IProject CreateProject();

		public abstract IProject CreateProject(XProjectSettings settings);

		/// <summary>
		/// Index into XGUIEditor.Settings.GUISkinNames that is kept between passes; it is held per controller
		/// instance, not per project.
		/// </summary>
		protected int NewSkinID = 0;
		public virtual void DisplayProjectCreation(IProject project)
		{
			GUILayout.BeginHorizontal();
			displayHelpIcon("The name of the project is important. It is used for generating the folder name for your project and by default that name of the project is used by the source code generated as the name of the class that will be created.");
			GUILayout.Label(new GUIContent("Name"), "SectionLabel", GUILayout.Width(80));

			GUI.SetNextControlName("txtNewLayoutName");
			// The name is kept on the project and copied into its settings every pass, so both
			// hold the same value after the form is drawn.
			project.Name = GUILayout.TextField(project.Name);
			var isNameValid = IsValidProjectName(project.Name);
			displayValidationIcon(isNameValid);
			project.Settings.Name = project.Name;
			GUILayout.EndHorizontal();

			if (!IsValidProjectName(project.Name)) GUILayout.Label("Invalid Project Name", "LauncherErrorMessage");

			GUILayout.BeginHorizontal();
			displayHelpIcon("This is the folder where a New Folder is created for your project. The name of the created folder will be a 'directory safe' version of the projects name.");
			GUILayout.Label(new GUIContent("Path"), "SectionLabel", GUILayout.Width(80));
			GUILayout.Label(new GUIContent(PathUtilities.MakeUnityPath(project.Settings.ParentFolder),null,""));
			if (GUILayout.Button(new GUIContent("Select", null,""), "ButtonYellow"))
			{
				// A slash is appended to the dialog result, so a cancelled dialog, which returns
				// an empty string, yields "/" and is rejected by ValidateProjectPath.
				var path = EditorUtility.SaveFolderPanel("Select Layout Folder", project.Settings.ParentFolder, "") + "/";
				// The chosen folder is stored only when it passes the dialog check; the icon below
				// uses the settings overload, which only needs a non-empty folder that exists.
				if (ValidateProjectPath(path)) project.Settings.ParentFolder = path;
			}
			var isPathValid = ValidateProjectPath(project.Settings);
			displayValidationIcon(isPathValid);
			GUILayout.EndHorizontal();
			if (!isPathValid) GUILayout.Label("Invalid Project Path", "LauncherErrorMessage");

			GUILayout.BeginHorizontal(GUILayout.Height(26));
			displayHelpIcon("This determines if your project uses and exisiting guiSkin, or creates a new one.");
			GUILayout.Label(new GUIContent("Skin Type"), "SectionLabel", GUILayout.Width(80));
			project.Settings.GUISkinType = (XGUI.GUISkinType)EditorGUILayout.EnumPopup(project.Settings.GUISkinType, "InspectorPopup");
			displayValidationIcon(true);
			GUILayout.EndHorizontal();
			GUILayout.BeginHorizontal(GUILayout.Height(26));
			displayHelpIcon("If you are creating a new skin this is the skin that will be copied to create your skin. If you are using an exisiting skin this is the skin that will be targeted by your project.");

			GUILayout.Label(new GUIContent("Base Skin"), "SectionLabel", GUILayout.Width(80));
			NewSkinID = EditorGUILayout.Popup(NewSkinID, XGUIEditor.Settings.GUISkinNames, "InspectorPopup");

			// The selected skin name is written to the settings on every pass, so the first name
			// in the list is used until the user picks another.
			project.Settings.BaseSkinName = XGUIEditor.Settings.GUISkinNames[NewSkinID];
			displayValidationIcon(true);
			GUILayout.EndHorizontal();
		}

		protected void displayHelpIcon(string helpText)
		{
			GUILayout.Label(new GUIContent(UIImages.GetImage("UI Icons/information-icon"), helpText), "IconLabel", GUILayout.Width(22), GUILayout.Height(22));
		}

		protected void displayValidationIcon(bool IsValid)
		{
			// Valid and invalid states differ only in style and tooltip; the label itself has no
			// text.
			GUILayout.Label(new GUIContent("", IsValid ? "Everythings good, move along" : "Red is not good. Nope."), IsValid ? "IconChecked" : "IconAlert", GUILayout.Width(30), GUILayout.Height(30));
		}

		public virtual void DisplaySettingsEditor(IProject project)
		{
		}

		public abstract IProjectPreview LoadProjectInEditor(IProject project);

		/// <summary>
		/// Only null or empty fails; a name made of spaces passes.
		/// </summary>
		public virtual bool IsValidProjectName(string name)
		{
			if (string.IsNullOrEmpty(name)) return false;
			return true;
		}

		public virtual bool ValidateProjectPath(XProjectSettings settings)
		{
			if (string.IsNullOrEmpty(settings.ParentFolder)) return false;
			if (!Directory.Exists(settings.ParentFolder)) return false;
			return true;
		}

		/// <summary>
		/// Dialog path check: a Unity path is made absolute, and the result must be inside the
		/// Unity project and must exist.
		/// </summary>
		public virtual bool ValidateProjectPath(string path)
		{
			if (string.IsNullOrEmpty(path)) return false;
			// A bare separator is rejected before any path conversion; "/" is what the Select
			// button produces when the dialog is cancelled.
			if (path == "/" || path == "\\") return false;
			if (PathUtilities.IsPathUnityPath(path)) path = PathUtilities.UnityToAbsolutePath(path);
			if (!PathUtilities.IsPathInUnityProject(path)) return false;
			if (!Directory.Exists(path)) return false;
			return true;
		}

		/// <summary>
		/// Only the name is checked here; both controllers in this document call this first and
		/// then add their own rules.
		/// </summary>
		public virtual bool ValidateProjectSettings(XProjectSettings settings)
		{
			if (!IsValidProjectName(settings.Name)) return false;
			return true;
		}
	}
}
