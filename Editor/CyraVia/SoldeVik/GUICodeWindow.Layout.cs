/*
 * Builds the styles, contents and layout options that OnGUI uses to draw a toolbar of three
 * buttons above a scrolling text area. SetupLayout runs each Setup method in turn and then sets
 * IsLayoutSetup, so the work is done only on the first call. Every Setup method except the scroll
 * view's reads GUI.skin, so SetupLayout has to run inside OnGUI, which is where it is called. The
 * results are kept in public static fields that every instance of the window shares.
 */
using System.Collections.Generic;
using UnityEditor;
using UnityEngine;


namespace CyraVia.SoldeVik
{
	public partial class GUICodeWindow : EditorWindow
	{
		/// <summary>
		/// Each Setup method below fills one group of these fields. They stay null until
		/// SetupLayout has run.
		/// </summary>
		public static GUIStyle Horizontal_Layout_84_Style;
		public static GUILayoutOption[] Horizontal_Layout_84_LayoutOptions;
		public static GUIStyle Button_85_Style;
		public static GUIContent Button_85_Content;
		public static GUILayoutOption[] Button_85_LayoutOptions;
		public static GUIStyle Button_86_Style;
		public static GUIContent Button_86_Content;
		public static GUILayoutOption[] Button_86_LayoutOptions;
		public static GUIStyle Button_87_Style;
		public static GUIContent Button_87_Content;
		public static GUILayoutOption[] Button_87_LayoutOptions;
		public static GUILayoutOption[] ScrollView_82_LayoutOptions;
		public static GUIStyle Text_Area_83_Style;
		public static GUIContent Text_Area_83_Content;
		public static GUILayoutOption[] Text_Area_83_LayoutOptions;

		public static Color32 Horizontal_Layout_84_ContentColor = new Color32(255, 255, 255, 255);
		public static Color32 Horizontal_Layout_84_TextColor = new Color32(0, 0, 0, 255);

		private static void Setup_Horizontal_Layout_84()
		{
			// Copies the skin's toolbar style rather than editing it, so changing alignment and
			// text color here leaves the skin's own style untouched.
			Horizontal_Layout_84_Style = new GUIStyle(GUI.skin.GetStyle("toolbar"));
			Horizontal_Layout_84_Style.alignment = TextAnchor.UpperLeft;
			Horizontal_Layout_84_Style.normal.textColor = Horizontal_Layout_84_TextColor;
			Horizontal_Layout_84_Style.onNormal.textColor = Horizontal_Layout_84_TextColor;
			
			// An empty list gives an empty options array, so the toolbar's size comes from its
			// style alone.
			var result = new List<GUILayoutOption>();
			Horizontal_Layout_84_LayoutOptions = result.ToArray();
		}

		public static Color32 Button_85_ContentColor = new Color32(255, 255, 255, 255);
		public static Color32 Button_85_TextColor = new Color32(0, 0, 0, 255);
		public static string Button_85_Content_text = "Save To File";
		
		private static void Setup_Button_85()
		{
			Button_85_Style = new GUIStyle(GUI.skin.GetStyle("toolbarbutton"));
			Button_85_Style.alignment = TextAnchor.MiddleCenter;
			Button_85_Style.normal.textColor = Button_85_TextColor;
			Button_85_Style.onNormal.textColor = Button_85_TextColor;
			
			Button_85_Content = new GUIContent();
			Button_85_Content.text = Button_85_Content_text;
			
			var result = new List<GUILayoutOption>();
			Button_85_LayoutOptions = result.ToArray();
		}

		public static Color32 Button_86_ContentColor = new Color32(255, 255, 255, 255);
		public static Color32 Button_86_TextColor = new Color32(0, 0, 0, 255);
		public static string Button_86_Content_text = "Copy to Clipboard";
		
		private static void Setup_Button_86()
		{
			Button_86_Style = new GUIStyle(GUI.skin.GetStyle("toolbarbutton"));
			Button_86_Style.alignment = TextAnchor.MiddleCenter;
			Button_86_Style.normal.textColor = Button_86_TextColor;
			Button_86_Style.onNormal.textColor = Button_86_TextColor;
			
			Button_86_Content = new GUIContent();
			Button_86_Content.text = Button_86_Content_text;
			
			var result = new List<GUILayoutOption>();
			Button_86_LayoutOptions = result.ToArray();
		}

		public static Color32 Button_87_ContentColor = new Color32(255, 255, 255, 255);
		public static Color32 Button_87_TextColor = new Color32(0, 0, 0, 255);

		private static void Setup_Button_87()
		{
			Button_87_Style = new GUIStyle(GUI.skin.GetStyle("toolbarbutton"));
			Button_87_Style.alignment = TextAnchor.MiddleCenter;
			Button_87_Style.normal.textColor = Button_87_TextColor;
			Button_87_Style.onNormal.textColor = Button_87_TextColor;
			
			Button_87_Content = new GUIContent();
			Button_87_Content.text = "";
			
			var result = new List<GUILayoutOption>();
			Button_87_LayoutOptions = result.ToArray();
		}

		private static void Setup_ScrollView_82()
		{
			var result = new List<GUILayoutOption>();
			// Both expand options let the scroll view fill the space left below the toolbar.
			result.Add(GUILayout.ExpandWidth(true));
			result.Add(GUILayout.ExpandHeight(true));
			ScrollView_82_LayoutOptions = result.ToArray();
		}

		public static Color32 Text_Area_83_ContentColor = new Color32(255, 255, 255, 255);
		/// <summary>
		/// White text stands out against the 0.15 gray background that OnGUI sets before drawing
		/// the text area.
		/// </summary>
		public static Color32 Text_Area_83_TextColor = new Color32(255, 255, 255, 255);

		private static void Setup_Text_Area_83()
		{
			Text_Area_83_Style = new GUIStyle(GUI.skin.GetStyle("Box"));
			Text_Area_83_Style.alignment = TextAnchor.UpperLeft;
			Text_Area_83_Style.normal.textColor = Text_Area_83_TextColor;
			Text_Area_83_Style.onNormal.textColor = Text_Area_83_TextColor;
			// Ten pixels of padding on every side keep the text off the box edge, and zero margin
			// lets the box reach the scroll view's edges.
			Text_Area_83_Style.padding = new RectOffset(10, 10, 10, 10);
			Text_Area_83_Style.margin = new RectOffset(0, 0, 0, 0);
			
			Text_Area_83_Content = new GUIContent();
			Text_Area_83_Content.text = "";
			
			var result = new List<GUILayoutOption>();
			result.Add(GUILayout.ExpandWidth(true));
			result.Add(GUILayout.ExpandHeight(true));
			Text_Area_83_LayoutOptions = result.ToArray();
		}

		//======================================================================
		
		public static bool IsLayoutSetup = false;
		
		public static void SetupLayout()
		{
			// OnGUI calls this on every pass, so after the first pass it returns at once. Color or
			// text fields changed later only take effect if IsLayoutSetup is set back to false.
			if (IsLayoutSetup) { return; }

			Setup_Horizontal_Layout_84();
			Setup_Button_85();
			Setup_Button_86();
			Setup_Button_87();
			Setup_ScrollView_82();
			Setup_Text_Area_83();
			
			// Set last, so if any Setup call throws, the next call runs them all again.
			IsLayoutSetup = true;
		}
	}
}
