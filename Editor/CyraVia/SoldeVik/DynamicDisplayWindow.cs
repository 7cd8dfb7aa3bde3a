/*
 * An editor window that shows one of several named panels, each drawn by a delegate kept in static
 * storage shared by every instance. RegisterPanel adds the names and delegates. showDataPanel
 * opens the window on a named panel and registers it with ControlWindow. OnGUI draws a toolbar
 * popup of the names and passes the active project to the chosen panel's delegate. The window
 * closes itself once ControlWindow.Instance is null.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEditor;


namespace CyraVia.SoldeVik
{

	public class DynamicDisplayWindow: EditorWindow
	{
		#region Fields
		
		protected static GUISkin mySkin;
		/// <summary>
		/// Index into DisplayPanels; -1 means no panel is chosen.
		/// </summary>
		public int SelectedDisplayPanel = -1;
		
		public delegate void PanelDisplayDelegate(IProject layout);

		protected static List<string> DisplayPanels = new List<string>();
		protected static Dictionary<string, PanelDisplayDelegate> PanelFunctions = new Dictionary<string, PanelDisplayDelegate>();

		#endregion

		#region Methods

		public static void RegisterPanel(string name, PanelDisplayDelegate func)
		{
			// Registering a name again removes the old entry and appends the new one at the end,
			// so that name's index changes and a stored SelectedDisplayPanel may then point at a
			// different panel.
			if(DisplayPanels.Contains(name))
			{
				DisplayPanels.Remove(name);
				PanelFunctions.Remove(name);
			}
			DisplayPanels.Add(name);
			PanelFunctions.Add(name, func);
		}
	
		public static void showDataPanel(string panelType)
		{
			DynamicDisplayWindow window = (DynamicDisplayWindow) DynamicDisplayWindow.GetWindow(typeof (DynamicDisplayWindow), false, "Data Panel");
			// IndexOf returns -1 for an unregistered name, which leaves the window with no panel
			// selected.
			window.SelectedDisplayPanel = DisplayPanels.IndexOf(panelType);
			window.Show();
			window.wantsMouseMove = true;
			ControlWindow.RegisterDataWindow(window);
		}
		
		public void Update()
		{
			if(ControlWindow.Instance == null)
				this.Close();
		}

		public void OnGUI()
		{
			if(XGUIEditor.ActiveProject == null) return;
			
			// MouseMove events only arrive because showDataPanel sets wantsMouseMove.
			if(focusedWindow == this && Event.current.type == EventType.MouseMove)
				{Repaint();}
			
			IProject project = XGUIEditor.ActiveProject;
			if(project == null) return;

			GUI.skin = ControlWindow.ActiveEditorSkin;

			GUI.Box(new Rect(0, 0, position.size.x, position.size.y), "", "GreyBox");
			if(DisplayPanels.Count < 1 ) return;

			GUILayout.BeginHorizontal(EditorStyles.toolbar);
			GUILayout.Label("Panel: ", GUILayout.Width(60));
			var selection = EditorGUILayout.Popup(SelectedDisplayPanel, DisplayPanels.ToArray(), EditorStyles.toolbarPopup);
			string selectedValue = "";
			if(selection != -1)
			{
				selectedValue = DisplayPanels[selection];
				if(selection != SelectedDisplayPanel)
				{
					SelectedDisplayPanel = selection;
					titleContent.text = selectedValue;
				}
			}
			
			GUILayout.EndHorizontal();

			// When the popup returns -1, selectedValue stays empty, so this guard and the
			// ContainsKey check skip drawing.
			if (SelectedDisplayPanel == -1) return;

			if (PanelFunctions.ContainsKey(selectedValue))
			{
				PanelFunctions[selectedValue](project);
			}
		}
		
		public void RecoverFromScriptReload()
		{
			ControlWindow.RegisterDataWindow(this);
		}

		#endregion
	}

}
