using System;
using System.Linq;
using UnityEditor;

namespace CyraVia.SoldeVik
{
	/// <summary>
	/// Provides an editor drop down of all elements in a layout (optionally filtered.)
	/// </summary>
	public static class ElementDropDown
	{

		public delegate bool ShowElementDelegate(XGUIElement element);
		/// <summary>
		/// Display the drop down.
		/// </summary>
		/// <param name="selectedElementName">Name of selected element.</param>
		/// <param name="layout">The layout to display.</param>
		/// <param name="ShouldDisplayFun">Filter function determining who gets shown.</param>
		/// <returns>Name of th selected element, or null.</returns>
		public static string Display(string selectedElementName, IProject layout, ShowElementDelegate ShouldDisplayFun)
		{
			string[] names;
			if (ShouldDisplayFun != null)
				names = layout.AllChildren.Where(
					p => ShouldDisplayFun(p)
					).Select(
					p => p.Name
					).ToArray();
			else
				names = layout.AllChildren.Select(p => p.Name).ToArray();
			// FindIndex yields -1 when the selected name is missing, and the popup then shows no
			// selection.
			var index = Array.FindIndex(names, p => p == selectedElementName);
			index = EditorGUILayout.Popup(index, names);

			if (index >= 0 && index < names.Length)
				return names[index];

			// An empty string, not null, is returned when nothing is chosen.
			return "";


		}
	}
}
