/*
 * Draws the window on each GUI pass: it runs SetupLayout first, then a toolbar row of three
 * buttons, then a scroll view that shows the code string in a text area on a dark background.
 */
using UnityEngine;
using UnityEditor;

namespace CyraVia.SoldeVik
{
	public partial class GUICodeWindow : EditorWindow
	{
	    Vector2 codeScrollPos;

	    public string code = "";

	    public void OnGUI()
		{
			var prevBackgroundColor = GUI.backgroundColor;

			SetupLayout();

			GUILayout.BeginHorizontal(Horizontal_Layout_84_Style, Horizontal_Layout_84_LayoutOptions);
			{
				GUILayout.Button(Button_85_Content, Button_85_Style, Button_85_LayoutOptions);

				GUILayout.Button(Button_86_Content, Button_86_Style, Button_86_LayoutOptions);

				GUILayout.Button(Button_87_Content, Button_87_Style, Button_87_LayoutOptions);
			}
			GUILayout.EndHorizontal();

			// Restored at the end, so the dark tint covers only the scroll view and the text area.
			GUI.backgroundColor = new Color(0.15f, 0.15f, 0.15f, 1.0f);
			codeScrollPos = GUILayout.BeginScrollView(codeScrollPos, true, true, ScrollView_82_LayoutOptions);
			{
				EditorGUILayout.TextArea(code, Text_Area_83_Style, Text_Area_83_LayoutOptions);
			}
			GUILayout.EndScrollView();

			GUI.backgroundColor = prevBackgroundColor;
		}
	}
}
