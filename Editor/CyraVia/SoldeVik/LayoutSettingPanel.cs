/*
 * Draws the settings panel that DynamicDisplayWindow shows for a layout: text fields for its
 * settings, the list of default types with remove buttons, and a search that finds types by name
 * and registers a chosen one. Registration keeps two stores in step, the layout's DefaultTypes
 * list holding full names and XGUI's global registry keyed by short names. Search text, results
 * and scroll position are static, so they persist between GUI passes and are shared by every
 * layout the panel shows.
 */
using System;
using UnityEditor;
using UnityEngine;

namespace CyraVia.SoldeVik
{	/// <summary>
	/// Implements a display panel for the layout settings.
	/// </summary>
	public class LayoutSettingPanel
	{
		/// <summary>
		/// Toggled by the Details header; when false, everything below the header is skipped,
		/// including the type list and the registration section.
		/// </summary>
		static bool showDetails = true;

		protected static string txtNewTypeName;
		/// <summary>
		/// Results of the last Find Type search; an entry is set to null once added and is then
		/// skipped when drawing.
		/// </summary>
		protected static Type[] newTypeTargets;
		protected static Vector2 typeSearchPos;
		/// <summary>
		/// Register the panel to display in static constructor.
		/// </summary>
		[InitializeOnLoadMethod]
		public static void RegisterPanel()
		{
			// The attribute makes the editor run this when scripts load, so the panel is
			// registered before any window asks for it.
			DynamicDisplayWindow.RegisterPanel("Settings Panel",Display);
		}
		/// <summary>
		/// Display the panel.
		/// </summary>
		/// <param name="layout"></param>
		public static void Display(IProject layout)
		{
			if (layout == null)
				return;

			var projSettings = layout.Settings;

			if (GUILayout.Button("Details", "SectionHeader"))
				showDetails = !showDetails;

			if (!showDetails)
				return;

			GUILayout.BeginVertical(GUILayout.ExpandWidth(true));
			GUILayout.BeginVertical("SectionPanel", GUILayout.ExpandWidth(true));
			GUILayout.BeginHorizontal();
			GUILayout.Label("Layout Name", "SectionLabel", GUILayout.Width(100));
			GUI.SetNextControlName("txtLayoutName");

			// Writes the edited name to both the layout and its settings so the two stay equal.
			layout.Name = projSettings.Name = EditorGUILayout.TextField(projSettings.Name);
			GUILayout.EndHorizontal();

			GUILayout.BeginHorizontal();
			GUILayout.Label("Layout Folder", "SectionLabel", GUILayout.Width(100));
			GUI.SetNextControlName("txtLayoutFolder");
			// The returned text is discarded, so the folder changes only through the folder
			// button.
			EditorGUILayout.TextField(projSettings.ParentFolder);

			if (GUILayout.Button(EditorGUIUtility.IconContent("FolderEmpty Icon"), EditorStyles.miniButtonRight, GUILayout.Height(16), GUILayout.Width(30)))
			{
				// A cancelled folder dialog returns an empty string and keeps the current folder.
				string folder = EditorUtility.OpenFolderPanel("Select Layout Folder", "", "NewLayout");
				if (!string.IsNullOrEmpty(folder)) projSettings.ParentFolder = folder;
			}

			GUILayout.EndHorizontal();

			GUILayout.BeginHorizontal();
			GUILayout.Label("GUI Skin", "SectionLabel", GUILayout.Width(100));
			GUI.SetNextControlName("lblGUISkinName");
			// Shown only; the skin name is not edited here.
			EditorGUILayout.TextField(projSettings.BaseSkinName);

			GUILayout.EndHorizontal();

			GUILayout.BeginHorizontal();
			GUILayout.Label("Menu Link", "SectionLabel", GUILayout.Width(100));
			GUI.SetNextControlName("txtMenuLink");
			// A null setting is shown as an empty string and saved back as whatever the field
			// returns, so it becomes "" after the first pass.
			projSettings.MenuLink = EditorGUILayout.TextField(string.IsNullOrEmpty(projSettings.MenuLink) ? "" : projSettings.MenuLink);

			GUILayout.EndHorizontal();


			GUILayout.BeginHorizontal();
			GUILayout.Label("Namespace", "SectionLabel", GUILayout.Width(100));
			GUI.SetNextControlName("txtNamespace");
			projSettings.TargetNamespace = EditorGUILayout.TextField(string.IsNullOrEmpty(projSettings.TargetNamespace) ? "" : projSettings.TargetNamespace);

			GUILayout.EndHorizontal();

			GUILayout.EndVertical();
			GUILayout.EndVertical();

			// Removal is deferred until after the loop so the list is not changed while its rows
			// are drawn; -1 means no button was pressed.
			var remove = -1;
			for (var i = 0; i < layout.Settings.DefaultTypes.Count; i++)
			{
				GUILayout.BeginHorizontal();
				GUILayout.Label(layout.Settings.DefaultTypes[i]);

				if (GUILayout.Button("X", GUILayout.Width(22)))
					remove = i;
				GUILayout.EndHorizontal();
			}

			if (remove != -1)
			{
				// The type is removed from the global registry before its entry leaves the
				// layout's list; it is registered under its short name, the list holds its full name.
				var typeName = layout.Settings.DefaultTypes[remove].Split('.', '+');
				// For "Game.Ui.Panel+Item" the split gives "Game", "Ui", "Panel", "Item", and
				// "Item" is removed from the registry.
				XGUI.RemoveRegisteredType(typeName[typeName.Length - 1]);
				layout.Settings.DefaultTypes.RemoveAt(remove);
			}

			GUILayout.BeginVertical();
			GUILayout.Label("Register New Type", "SectionHeader");
			GUILayout.BeginVertical("SectionPanel");

			GUILayout.BeginHorizontal();
			GUILayout.Label("Type Name: ", GUILayout.Width(120));
			txtNewTypeName = GUILayout.TextField(txtNewTypeName);
			GUILayout.EndHorizontal();

			GUILayout.BeginHorizontal();

			if (GUILayout.Button("Find Type", "XGUIButton"))
			{
				// A name already in the registry only logs and leaves the previous results in
				// place.
				var alreadyThere = XGUI.GetRegisteredType(txtNewTypeName);
				if (alreadyThere != null)
				{
					Debug.Log("Type Already registered");
				}
				else
				{
					newTypeTargets = XGUI.FindTypes(txtNewTypeName);
				}
			}
			GUILayout.EndHorizontal();
			if (newTypeTargets != null)
			{
				typeSearchPos = GUILayout.BeginScrollView(typeSearchPos);
				for (var i = 0; i < newTypeTargets.Length; i++)
				{
					if (newTypeTargets[i] == null)
						continue;

					GUILayout.Label("New Type Info", "SectionHeader");

					if (newTypeTargets[i].Name != null)
						GUILayout.Label(newTypeTargets[i].Name);
					else
						GUILayout.Label("<no name>");

					if (newTypeTargets[i].AssemblyQualifiedName != null)
						GUILayout.Label(newTypeTargets[i].AssemblyQualifiedName);
					else
						GUILayout.Label("<no assembly qualified name>");

					if (newTypeTargets[i].DeclaringType != null)
						GUILayout.Label(newTypeTargets[i].DeclaringType.FullName);
					else
						GUILayout.Label("<no declaring type>");

					if (newTypeTargets[i].FullName != null)
						GUILayout.Label(newTypeTargets[i].FullName);
					else
						GUILayout.Label("<no fullname>");

					if (newTypeTargets[i].Namespace != null)
						GUILayout.Label(newTypeTargets[i].Namespace);
					else
						GUILayout.Label("<no namespace>");

					GUILayout.BeginHorizontal();
					if (GUILayout.Button("Add Type", "XGUIButton"))
					{
						// The click does nothing if a type with the same short name is already
						// registered.
						var alreadyRegistered = XGUI.GetRegisteredType(newTypeTargets[i].Name);
						if (alreadyRegistered == null)
						{
							// The layout stores the type's full name while the registry key is its
							// short name.
							layout.Settings.AddDefaultType(newTypeTargets[i].FullName);
							XGUI.RegisterType(newTypeTargets[i].Name, newTypeTargets[i]);
							// Clearing the entry hides it on the next pass without resizing the
							// array, and the search text is emptied for the next type.
							newTypeTargets[i] = null;
							txtNewTypeName = "";
						}
					}
					GUILayout.EndHorizontal();
				}
				GUILayout.EndScrollView();
			}
			GUILayout.EndVertical();
			GUILayout.EndVertical();
		}
	}
}
