/*
 * Builds an editor window that lists a type's fields and settable properties through reflection.
 * The user ticks members in the left column and, for each ticked one, picks an element name in the
 * right column. ShowWindow opens or reuses the window and calls Initialize, which fills five
 * groups of parallel arrays: the members, their tick flags and their chosen indices into
 * ElementNames. Both columns read and write the same flags, so ticking a row on the left makes it
 * appear on the right, and unticking it on the right clears it on the left. The Generate button
 * calls GenerateInspectorItems.
 */
using U = UnityEngine;
using GUILayout = UnityEngine.GUILayout;
using UE = UnityEditor;
using EditorStyles = UnityEditor.EditorStyles;
using GUILayoutOption = UnityEngine.GUILayoutOption;
using System;
using System.Linq;
using System.Reflection;

namespace CyraVia.SoldeVik
{
    public class GUIInspectorDesignerWindow : UE.EditorWindow
    {
		/// <summary>
		/// Set by Initialize; OnGUI treats null here as "not yet initialized".
		/// </summary>
		IProject			TargetLayout;
		/// <summary>
		/// Each group keeps three arrays of equal length, and index i in each refers to the same
		/// member.
		/// </summary>
		FieldInfo[]			staticFields;
		bool[]				selectedStaticFields;
		int[]				staticFieldControllers;

		FieldInfo[]			InstanceFields;
		bool[]				selectedInstanceFields;
		int[]				InstanceFieldControllers;

		/// <summary>
		/// Holds non-public instance fields only; non-public static fields are not gathered into
		/// any group.
		/// </summary>
		FieldInfo[]			HiddenFields;
		bool[]				selectedHiddenFields;
		int[]				HiddenFieldControllers;

		PropertyInfo[]		staticProperties;
		bool[]				selectedStaticProperties;
		int[]				staticPropertyControllers;

		PropertyInfo[]		instanceProperties;
		bool[]				selectedInstanceProperties;
		int[]				instancePropertyControllers;

		U.Vector2			selectorScrollPos;
		U.Vector2			selectedScrollPos;
		string[]			ElementNames;

		public static void ShowWindow(IProject layout, Type type)
		{
			// GetWindow returns the open window of this type if there is one, so a second call
			// reuses it and Initialize replaces its contents.
			var window = GetWindow<GUIInspectorDesignerWindow>();
			window.Initialize(layout, type);
		}

		public void Initialize(IProject layout, Type type)
		{
			TargetLayout = layout;

			staticFields = type.GetFields(BindingFlags.Static | BindingFlags.Public);
			InstanceFields = type.GetFields(BindingFlags.Instance | BindingFlags.Public);
			HiddenFields = type.GetFields(BindingFlags.NonPublic | BindingFlags.Instance);

			// GetSetMethod() with no argument returns only a public setter, so read-only
			// properties and ones with a non-public setter are dropped, as are those marked
			// HideInInspector. Fields get no such filter, so a HideInInspector field is still
			// listed.
			staticProperties = type.GetProperties(BindingFlags.Static | BindingFlags.Public).Where(p => p.GetSetMethod() != null && !Attribute.IsDefined(p, typeof(UnityEngine.HideInInspector))).ToArray();
			instanceProperties = type.GetProperties(BindingFlags.Instance | BindingFlags.Public).Where(p => p.GetSetMethod() != null && !Attribute.IsDefined(p, typeof(UnityEngine.HideInInspector))).ToArray();

		
			// Flags and controller indices are rebuilt here, so calling Initialize again for
			// another type drops all earlier selections.
			selectedStaticFields = new bool[staticFields.Length];
			selectedInstanceFields = new bool[InstanceFields.Length];
			selectedHiddenFields = new bool[HiddenFields.Length];
			selectedStaticProperties = new bool[staticProperties.Length];
			selectedInstanceProperties = new bool[instanceProperties.Length];

			// New int arrays start at 0, so every member initially points at the first entry of
			// ElementNames.
			staticFieldControllers = new int[staticFields.Length];
			InstanceFieldControllers = new int[InstanceFields.Length];
			HiddenFieldControllers = new int[HiddenFields.Length];
			staticPropertyControllers = new int[staticProperties.Length];
			instancePropertyControllers = new int[instanceProperties.Length];

			// Fetched once per Initialize; each popup shows this array and stores the chosen
			// position.
			ElementNames = ElementTable.AllElementNames();
		}

		public void OnGUI()
		{
			// Before Initialize has run, the window draws nothing.
			if (TargetLayout == null)
				return;

			GUILayout.BeginHorizontal();

				GUILayout.BeginVertical(EditorStyles.helpBox, GUILayout.Width(240));

					GUILayout.Label("Available Fields & Properties",EditorStyles.helpBox);

					// BeginScrollView returns the updated offset, and storing it back keeps the
					// scroll position between repaints.
					selectorScrollPos = GUILayout.BeginScrollView(selectorScrollPos);

					displayFieldEntries("Static Fields", staticFields, ref selectedStaticFields);
					displayFieldEntries("Instance Fields", InstanceFields, ref selectedInstanceFields);
					displayFieldEntries("Hidden Fields", HiddenFields, ref selectedHiddenFields);

					displayPropertyEntry("Static Properties", staticProperties, ref selectedStaticProperties);
					displayPropertyEntry("Instance Properties", instanceProperties, ref selectedInstanceProperties);

					GUILayout.EndScrollView();

				GUILayout.EndVertical();

				GUILayout.BeginVertical(EditorStyles.helpBox);

					GUILayout.Label("Selected Fields & Properties",EditorStyles.helpBox);
					selectedScrollPos = GUILayout.BeginScrollView(selectedScrollPos);

					displaySelectedFieldEntries("Static Fields", staticFields,ref selectedStaticFields, ref staticFieldControllers);
					displaySelectedFieldEntries("Instance Fields", InstanceFields,ref selectedInstanceFields, ref InstanceFieldControllers);
					displaySelectedFieldEntries("Hidden Fields", HiddenFields,ref selectedHiddenFields, ref HiddenFieldControllers);

					displaySelectedPropertyEntry("Static Properties", staticProperties,ref selectedStaticProperties, ref staticPropertyControllers);
					displaySelectedPropertyEntry("Instance Properties", instanceProperties, ref selectedInstanceProperties, ref instancePropertyControllers);

					GUILayout.EndScrollView();
				GUILayout.EndVertical();
			GUILayout.EndHorizontal();

			GUILayout.BeginHorizontal(EditorStyles.helpBox);
				GUILayout.FlexibleSpace();
				// An empty option array is the same as passing no layout options.
				if(GUILayout.Button("Generate",new GUILayoutOption[0]))
					GenerateInspectorItems();
			GUILayout.EndHorizontal();
		}

		/// <summary>
		/// Draws one toggle row per field and writes each toggle's result back into selected[i]. It
		/// relies on selected being at least as long as fields, which Initialize ensures. An empty
		/// list draws nothing, not even the header.
		/// </summary>
		void displayFieldEntries(string header, FieldInfo[] fields, ref bool[] selected)
		{
			if (fields.Length == 0)
				return;
				
			GUILayout.Label(header,EditorStyles.toolbarButton);

			for (int i = 0; i < fields.Length; i++)
			{
				GUILayout.BeginHorizontal();

					selected[i] = UE.EditorGUILayout.Toggle(selected[i], GUILayout.Width(20));
					GUILayout.Label(fields[i].FieldType.Name, GUILayout.Width(75));
					GUILayout.Label(fields[i].Name, GUILayout.Width(120));

				GUILayout.EndHorizontal ();
			}
		}

		void displayPropertyEntry(string header, PropertyInfo[] properties, ref bool[] selected)
		{
			if (properties.Length == 0)
				return;
			
			GUILayout.Label(header,EditorStyles.toolbarButton);
			
			for (int i = 0; i < properties.Length; i++)
			{
				GUILayout.BeginHorizontal();
				selected[i] = UE.EditorGUILayout.Toggle(selected[i], GUILayout.Width(20));
				GUILayout.Label(properties[i].PropertyType.Name, GUILayout.Width(75));
				GUILayout.Label(properties[i].Name, GUILayout.Width(120));
				GUILayout.EndHorizontal ();
			}
		}

		/// <summary>
		/// Shows only members whose flag is set, though the header still appears when none are
		/// ticked. The columns here are wider than on the left (100/150 against 75/120) because
		/// this column takes the remaining width.
		/// </summary>
		void displaySelectedFieldEntries(string header, FieldInfo[] fields, ref bool[] selected, ref int[] controller)
		{
			if (fields.Length == 0)
				return;
			
			GUILayout.Label(header,EditorStyles.toolbarButton);

			for (int i = 0; i < fields.Length; i++)
			{
				if (selected[i])
				{
					GUILayout.BeginHorizontal();

						selected[i] = UE.EditorGUILayout.Toggle(selected[i], GUILayout.Width(20));
						GUILayout.Label(fields[i].FieldType.Name, GUILayout.Width(100));
						GUILayout.Label(fields[i].Name, GUILayout.Width(150));
						// Popup returns the index into ElementNames; it stays valid only while
						// that list keeps the order it had at Initialize.
						controller[i] = UE.EditorGUILayout.Popup(controller[i], ElementNames);

					GUILayout.EndHorizontal ();
				}
			}
		}

		/// <summary>
		/// Same as the field version, but for properties; it shares ElementNames, so the same index
		/// rules apply.
		/// </summary>
		void displaySelectedPropertyEntry(string header, PropertyInfo[] properties, ref bool[] selected, ref int[] controller)
		{
			if (properties.Length == 0)
				return;
			
			GUILayout.Label(header,EditorStyles.toolbarButton);

			for (int i = 0; i < properties.Length; i++)
			{
				if (selected[i])
				{
					GUILayout.BeginHorizontal();

						selected[i] = UE.EditorGUILayout.Toggle(selected[i], GUILayout.Width(20));
						GUILayout.Label(properties[i].PropertyType.Name, GUILayout.Width(100));
						GUILayout.Label(properties[i].Name, GUILayout.Width(150));
						controller[i] = UE.EditorGUILayout.Popup(controller[i], ElementNames);

					GUILayout.EndHorizontal ();
				}
			}
		}

		void GenerateInspectorItems()
		{
			for (int i = 0 ; i < selectedStaticFields.Length ; i++)
			{
				if (selectedStaticFields[i])
				{

				}
			}
		}

	}
}
