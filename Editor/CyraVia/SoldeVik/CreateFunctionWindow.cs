/*
 * An editor utility dialog that collects a function name, a return type and a list of parameter
 * type and name pairs, then adds a matching function block to a target project. ShowWindow opens
 * the window, stores the target project and empties the parameter lists. Each OnGUI call first
 * runs InitializeGUI, which builds the labels and layout options once, saves the GUI colors, draws
 * everything through DisplayGUI and then restores the colors. Parameters are kept in two parallel
 * lists that AddParameter and the delete buttons change together by index. Create calls
 * validateFunction, and the window closes only when the name is non-empty and available in the
 * target project.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

using UnityEngine;
using UnityEditor;

using CyraVia.SoldeVik;

namespace CyraVia.SoldeVik
{
    public class CreateFunctionWindow : EditorWindow
    {
        /// <summary>
        /// Parallel lists: entry i of each describes the same parameter. Every add or remove must
        /// touch both at the same index, or the drawn rows and the created parameters pair the
        /// wrong type with a name.
        /// </summary>
        protected List<string> _ParametersTypes = new List<string>();
        protected List<string> _ParameterNames = new List<string>();

        protected bool _AllowMultipleInstances = false;

        protected string _GUISkinName = "CreateFunWindow";

        // Use for changing the background color of the window
        protected bool _UseBackgroundColor = false;
        /// <summary>
        /// Read only when InitializeGUI builds the background texture, so a change after setup
        /// shows only once _IsLayoutSetup is reset.
        /// </summary>
        protected Color _WindowBGColor = new Color32(128, 128, 128, 255);

        /// <summary>
        /// Guards InitializeGUI so that labels, layout arrays and the background texture are built
        /// once rather than on every OnGUI pass; OnEnable clears it to force a rebuild.
        /// </summary>
        protected bool _IsLayoutSetup = false;

        // GUI Elements
        #region lblFunctionName
        public Color32 lblFunctionName_ContentColor = new Color32(255, 255, 255, 255);
        /// <summary>
        /// Built from lblFunctionName_Content_text during setup, so editing the text afterwards
        /// changes the label only after the next rebuild.
        /// </summary>
        public GUIContent lblFunctionName_Content;
        public string lblFunctionName_Content_text = "Function name";
        /// <summary>
        /// Holds a single fixed width of 120 pixels so the section labels line up in one column.
        /// </summary>
        public GUILayoutOption[] lblFunctionName_LayoutOptions;
        #endregion

        #region lblReturnType
        public Color32 lblReturnType_ContentColor = new Color32(255, 255, 255, 255);
        public GUIContent lblReturnType_Content;
        public string lblReturnType_Content_text = "Return Type";
        public GUILayoutOption[] lblReturnType_LayoutOptions;
        #endregion

        #region lblParameters
        public Color32 lblParameters_ContentColor = new Color32(255, 255, 255, 255);
        public GUIContent lblParameters_Content;
        public string lblParameters_Content_text = "Parameters";
        public GUILayoutOption[] lblParameters_LayoutOptions;
        #endregion

        /// <summary>
        /// A fixed 140-pixel width keeps the type column of the parameter list aligned with the
        /// Type heading below it, which uses the same width.
        /// </summary>
        public GUILayoutOption[] lblParamType_LayoutOptions;

        #region btnDeleteParam
        public Color32 btnDeleteParam_ContentColor = new Color32(255, 255, 255, 255);
        public GUIContent btnDeleteParam_Content;
        public string btnDeleteParam_Content_text = "X";
        #endregion

        #region lblAddParameter
        public Color32 lblAddParameter_ContentColor = new Color32(255, 255, 255, 255);
        public GUIContent lblAddParameter_Content;
        public string lblAddParameter_Content_text = "Create New Function Parameter";
        #endregion

        #region lblNewParameterType
        public Color32 lblNewParameterType_ContentColor = new Color32(255, 255, 255, 255);
        public GUIContent lblNewParameterType_Content;
        public string lblNewParameterType_Content_text = "Type";
        public GUILayoutOption[] lblNewParameterType_LayoutOptions;
        #endregion

        #region lblnewParameterName
        public Color32 lblnewParameterName_ContentColor = new Color32(255, 255, 255, 255);
        public GUIContent lblnewParameterName_Content;
        public string lblnewParameterName_Content_text = "Name";
        #endregion

        public GUILayoutOption[] txtNewTypeName_LayoutOptions;

        /// <summary>
        /// A 68-pixel empty label that indents the Find Type button.
        /// </summary>
        public GUILayoutOption[] lblfindTypeSpacer_LayoutOptions;

        #region btnFindType
        public Color32 btnFindType_ContentColor = new Color32(255, 255, 255, 255);
        public GUIContent btnFindType_Content;
        public string btnFindType_Content_text = "Find Type";
        #endregion

        #region btnAddParameter
        public Color32 btnAddParameter_ContentColor = new Color32(255, 255, 255, 255);
        public GUIContent btnAddParameter_Content;
        public string btnAddParameter_Content_text = "Add Parameter";
        public GUILayoutOption[] btnAddParameter_LayoutOptions;
        #endregion

        #region btnCancel
        public Color32 btnCancel_ContentColor = new Color32(255, 255, 255, 255);
        public GUIContent btnCancel_Content;
        public string btnCancel_Content_text = "Cancel";
        #endregion

        #region btnCreate
        public Color32 btnCreate_ContentColor = new Color32(255, 255, 255, 255);
        public GUIContent btnCreate_Content;
        public string btnCreate_Content_text = "Create Function";
        #endregion

		/// <summary>
		/// Text of the function name field, read by validateFunction when Create is pressed.
		/// </summary>
		protected string newFunctionName;
		/// <summary>
		/// AddParameter does not clear this, so several parameters of the same type can be added in
		/// a row.
		/// </summary>
		protected string newParameterTypeName;
		protected string newParameterName;
		protected List<string> testStr;

		protected string ReturnType;

		/// <summary>
		/// Set only by ShowWindow. It supplies the type lists for both drop-downs, the name
		/// availability check and the function creation, and validateFunction dereferences it.
		/// </summary>
		protected IProject _TargetLayout;

		/// <summary>
		/// Kept between passes because BeginScrollView returns the updated position, which must be
		/// fed back on the next call.
		/// </summary>
		protected Vector2 _ParameterScrollPos = new Vector2();

		/// <summary>
		/// A 1x1 texture filled with _WindowBGColor and stretched over the whole window on repaint.
		/// </summary>
		private Texture2D _bgColorTexture;
		/// <summary>
		/// Saved at the start of OnGUI and restored at its end, so color changes made while drawing
		/// do not carry into other GUI code.
		/// </summary>
		protected Color _OriginalBGColor;
		protected Color _OriginalContentColor;
		/// <summary>
		/// Recomputed on every pass from the current size with a 0,0 origin, because GUI
		/// coordinates inside a window are local to it.
		/// </summary>
		protected Rect _WindowRect;


        #region Layout/UI Setup
		/// <summary>
		/// Each Setup_ method builds one control's GUIContent from its _text field. Where the
		/// control has a fixed width, it also wraps one GUILayout.Width option into the array
		/// passed to the layout calls.
		/// </summary>
		private void Setup_lblFunctionName()
		{
			lblFunctionName_Content = new GUIContent();
			lblFunctionName_Content.text = lblFunctionName_Content_text;

			// Setup a Layout Parameter for lblFunctionName
			List<GUILayoutOption> lblFunctionName_LayoutOptions_List = new List<GUILayoutOption>();
			lblFunctionName_LayoutOptions_List.Add(GUILayout.Width(120));
			lblFunctionName_LayoutOptions = lblFunctionName_LayoutOptions_List.ToArray();
		}

		private void Setup_lblReturnType()
		{
			lblReturnType_Content = new GUIContent();
			lblReturnType_Content.text = lblReturnType_Content_text;

			// Setup a Layout Parameter for lblReturnType
			List<GUILayoutOption> lblReturnType_LayoutOptions_List = new List<GUILayoutOption>();
			lblReturnType_LayoutOptions_List.Add(GUILayout.Width(120));
			lblReturnType_LayoutOptions = lblReturnType_LayoutOptions_List.ToArray();
		}

		private void Setup_lblParameters()
		{
			lblParameters_Content = new GUIContent();
			lblParameters_Content.text = lblParameters_Content_text;

			// Setup a Layout Parameter for lblParameters
			List<GUILayoutOption> lblParameters_LayoutOptions_List = new List<GUILayoutOption>();
			lblParameters_LayoutOptions_List.Add(GUILayout.Width(120));
			lblParameters_LayoutOptions = lblParameters_LayoutOptions_List.ToArray();
		}

		/// <summary>
		/// Only layout options are built here, because the parameter rows show the stored type
		/// strings directly instead of a GUIContent.
		/// </summary>
		private void Setup_lblParamType()
		{
			// Setup a Layout Parameter for lblParamType
			List<GUILayoutOption> lblParamType_LayoutOptions_List = new List<GUILayoutOption>();
			lblParamType_LayoutOptions_List.Add(GUILayout.Width(140));
			lblParamType_LayoutOptions = lblParamType_LayoutOptions_List.ToArray();
		}

		private void Setup_btnDeleteParam()
		{
			btnDeleteParam_Content = new GUIContent();
			btnDeleteParam_Content.text = btnDeleteParam_Content_text;
		}

		private void Setup_lblAddParameter()
		{
			lblAddParameter_Content = new GUIContent();
			lblAddParameter_Content.text = lblAddParameter_Content_text;
		}

		private void Setup_lblNewParameterType()
		{
			lblNewParameterType_Content = new GUIContent();
			lblNewParameterType_Content.text = lblNewParameterType_Content_text;

			// Setup a Layout Parameter for lblNewParameterType
			List<GUILayoutOption> lblNewParameterType_LayoutOptions_List = new List<GUILayoutOption>();
			lblNewParameterType_LayoutOptions_List.Add(GUILayout.Width(140));
			lblNewParameterType_LayoutOptions = lblNewParameterType_LayoutOptions_List.ToArray();
		}

		private void Setup_lblnewParameterName()
		{
			lblnewParameterName_Content = new GUIContent();
			lblnewParameterName_Content.text = lblnewParameterName_Content_text;
		}

		private void Setup_txtNewTypeName()
		{
			// Setup a Layout Parameter for txtNewTypeName
			List<GUILayoutOption> txtNewTypeName_LayoutOptions_List = new List<GUILayoutOption>();
			txtNewTypeName_LayoutOptions_List.Add(GUILayout.Width(140));
			txtNewTypeName_LayoutOptions = txtNewTypeName_LayoutOptions_List.ToArray();
		}

		private void Setup_lblfindTypeSpacer()
		{
			// Setup a Layout Parameter for lblfindTypeSpacer
			List<GUILayoutOption> lblfindTypeSpacer_LayoutOptions_List = new List<GUILayoutOption>();
			lblfindTypeSpacer_LayoutOptions_List.Add(GUILayout.Width(68));
			lblfindTypeSpacer_LayoutOptions = lblfindTypeSpacer_LayoutOptions_List.ToArray();
		}

		private void Setup_btnFindType()
		{
			btnFindType_Content = new GUIContent();
			btnFindType_Content.text = btnFindType_Content_text;
		}

		private void Setup_btnAddParameter()
		{
			btnAddParameter_Content = new GUIContent();
			btnAddParameter_Content.text = btnAddParameter_Content_text;

			// Setup a Layout Parameter for btnAddParameter
			List<GUILayoutOption> btnAddParameter_LayoutOptions_List = new List<GUILayoutOption>();
			btnAddParameter_LayoutOptions_List.Add(GUILayout.Width(120));
			btnAddParameter_LayoutOptions = btnAddParameter_LayoutOptions_List.ToArray();
		}

		private void Setup_btnCancel()
		{
			btnCancel_Content = new GUIContent();
			btnCancel_Content.text = btnCancel_Content_text;
		}

		private void Setup_btnCreate()
		{
			btnCreate_Content = new GUIContent();
			btnCreate_Content.text = btnCreate_Content_text;
		}

		/// <summary>
		/// Clearing the flag makes the next OnGUI rebuild all contents and the background texture.
		/// </summary>
		public void OnEnable()
		{
			// Force a new setup
			_IsLayoutSetup = false;
		}

		/// <summary>
		/// Performs the same reset as OnEnable.
		/// </summary>
		public void OnAwake()
		{
			_IsLayoutSetup = false;
		}

		/// <summary>
		/// Called at the top of every OnGUI; after the first successful run, each call returns at
		/// once.
		/// </summary>
		public void InitializeGUI()
		{
			if (_IsLayoutSetup) return;

			// Setup the _bgColorTexture for later use if backgroundcolor is enabled
			if (_UseBackgroundColor)
			{
				_bgColorTexture = new Texture2D(1, 1);
				_bgColorTexture.SetPixel(0, 0, _WindowBGColor);
				_bgColorTexture.Apply();
			}

			Setup_lblFunctionName();
			Setup_lblReturnType();
			Setup_lblParameters();
			Setup_lblParamType();
			Setup_btnDeleteParam();
			Setup_lblAddParameter();
			Setup_lblNewParameterType();
			Setup_lblnewParameterName();
			Setup_txtNewTypeName();
			Setup_lblfindTypeSpacer();
			Setup_btnFindType();
			Setup_btnAddParameter();
			Setup_btnCancel();
			Setup_btnCreate();

			_IsLayoutSetup = true;
		}
		#endregion
        

        // Open a new window as a utility dialog
		public static void ShowWindow(IProject layout)
        {
			// Asks for a utility window titled "Create Function" and gives it focus; an open
			// instance is reused rather than a second one created. Equal minimum and maximum sizes
			// fix the window at 450 by 400.
			CreateFunctionWindow window = EditorWindow.GetWindow<CreateFunctionWindow>(true, "Create Function", true);
			window.minSize = new Vector2(450, 400);
			window.maxSize = new Vector2(450, 400);

			window._TargetLayout = layout;

			// A reused window would otherwise keep the previous parameters. The name, return type
			// and new-parameter fields are not cleared, so they carry over.
			window._ParametersTypes.Clear();
			window._ParameterNames.Clear();

			window.ShowUtility();
		}

		/// <summary>
		/// Runs on each editor update and pulls focus back whenever another window holds it, so the
		/// dialog stays in front while open.
		/// </summary>
		public void Update()
		{
			if (EditorWindow.focusedWindow != this) Focus();
		}

		public void OnGUI()
		{
			// Initialize GUI instances and assets
			InitializeGUI();

			// Store the original GUI Values
			_OriginalBGColor = GUI.backgroundColor;
			_OriginalContentColor = GUI.contentColor;

			// Begin Window Layout
			_WindowRect = new Rect(0, 0, position.width, position.height);

			// Assign the chosen GUI skin
			GUI.skin = ControlWindow.ActiveEditorSkin;


			// Drawing is done only for Repaint events; layout and input events pass through
			// without painting the background.
			if (Event.current.type == EventType.Repaint)
			{
				// Draw the background color texture
				if (_UseBackgroundColor)
					GUI.DrawTexture(_WindowRect, _bgColorTexture);
			}

			// Display GUI elements
			DisplayGUI();

			// Restore the GUI Values
			GUI.backgroundColor = _OriginalBGColor;
			GUI.contentColor = _OriginalContentColor;
		}
        
		/// <summary>
		/// Draws from top to bottom: the name row, the return type row, the scrolling parameter
		/// list, the add-parameter panel, and Cancel and Create. Style names such as "GreyBox" are
		/// looked up in the skin that OnGUI assigns.
		/// </summary>
		public void DisplayGUI()
		{
			// Begin - Main Window
			GUILayout.BeginVertical("MediumGreyBox");
			{
				#region LayoutControls
				// Begin - Function Name Layout
				GUILayout.BeginHorizontal("GreyBox");
				{
					// Display lblFunctionName Label
					GUILayout.Label(lblFunctionName_Content, "SectionLabel", lblFunctionName_LayoutOptions);


					// Names the next control so that keyboard focus can be addressed by this
					// string.
					GUI.SetNextControlName("txtFunctionName");
					newFunctionName = GUILayout.TextField(newFunctionName);
				}
				GUILayout.EndHorizontal();

				GUILayout.BeginHorizontal("GreyBox");
				{
					// Display lblReturnType Label
					GUILayout.Label(lblReturnType_Content, "SectionLabel", lblReturnType_LayoutOptions);

					GUI.SetNextControlName("txtReturnType");
					// A drop-down of types known to the target project; its result replaces
					// ReturnType on every pass.
					ReturnType = InspectorGUI.DisplayTypeDropDown("", ReturnType, _TargetLayout);

					GUILayout.FlexibleSpace();
				}
				GUILayout.EndHorizontal();

				// Display lblParameters Label
				GUILayout.Label(lblParameters_Content, "SectionLabel", lblParameters_LayoutOptions);

				GUILayout.BeginHorizontal("GreyBox");
				{
					// The list area is fixed at 160 pixels high and scrolls when the rows overflow
					// it.
					_ParameterScrollPos = GUILayout.BeginScrollView(_ParameterScrollPos, GUILayout.Height(160));

					// Indexes _ParametersTypes with the same i, which relies on both lists having
					// equal length.
					for (int i = 0; i < _ParameterNames.Count; i++)
					{
						GUILayout.BeginHorizontal();
						GUILayout.Label(_ParametersTypes[i], "VariableType", lblParamType_LayoutOptions);
						GUILayout.Label(_ParameterNames[i], "VariableType");

						// Display btnDeleteParam Button
						if (GUILayout.Button(btnDeleteParam_Content, "XGUIDeleteButton"))
						{
							// Removing while iterating shifts later rows and leaves this pass's
							// layout out of step. ExitGUI ends the current pass, and the next pass
							// draws the shorter list from the start. For example, with three rows,
							// deleting i=1 leaves rows 0 and 1, and the old third row is not drawn
							// at a stale index.
							_ParameterNames.RemoveAt(i);
							_ParametersTypes.RemoveAt(i);
							GUIUtility.ExitGUI();
						}
						GUILayout.EndHorizontal();
					}
					GUILayout.EndScrollView();
				}
				GUILayout.EndHorizontal();



				GUILayout.BeginVertical("GreyBox");
				{
					// Display lblAddParameter Label
					GUILayout.Label(lblAddParameter_Content, "XGUIButton");

					GUILayout.BeginHorizontal();
					{
						GUILayout.Label(lblNewParameterType_Content, "SectionLabel", lblNewParameterType_LayoutOptions);


						GUILayout.Label(lblnewParameterName_Content, "SectionLabel");
					}
					GUILayout.EndHorizontal();

					GUILayout.BeginHorizontal();
					{
						GUI.SetNextControlName("txtNewTypeName");
						newParameterTypeName = InspectorGUI.DisplayTypeDropDown("", newParameterTypeName, _TargetLayout);

						GUI.SetNextControlName("txtNewParamName");
						newParameterName = GUILayout.TextField(newParameterName);
					}
					GUILayout.EndHorizontal();

					GUILayout.BeginHorizontal();
					{
						// An empty label with the spacer width, acting as indentation.
						GUILayout.Label("", lblfindTypeSpacer_LayoutOptions);

						// Display btnFindType Button
						if (GUILayout.Button(btnFindType_Content, "XGUIButton"))
						{
							// Types are found and registered in the settings panel; the drop-downs list them.
							DynamicDisplayWindow.showDataPanel("Settings Panel");
						}

						// Pushes Add Parameter to the right edge.
						GUILayout.FlexibleSpace();

						// Display btnAddParameter Button
						if (GUILayout.Button(btnAddParameter_Content, "XGUIButton", btnAddParameter_LayoutOptions))
						{
							AddParameter();
						}
					}
					GUILayout.EndHorizontal();
				}
				GUILayout.EndVertical();
				#endregion

				#region OptionControls
				// Begin - Options Layout
				GUILayout.BeginHorizontal("GreyBox");
				{
					// Display btnCancel Button
					if (GUILayout.Button(btnCancel_Content, "XGUIButton"))
					{
						// Closes without touching the target project; everything entered is
						// discarded.
						Close();
					}

					// Display btnCreate Button
					if (GUILayout.Button(btnCreate_Content, "XGUIButton"))
					{
						// On failure the window stays open so the name can be corrected; no
						// message is shown.
						if (validateFunction()) Close();
					}
				}
				GUILayout.EndHorizontal();
				#endregion
			}
			GUILayout.EndVertical();
		}


        #region Events
		private void AddParameter()
		{
			if (string.IsNullOrEmpty(newParameterName)) return;	// Skip empty entries
			if (_ParameterNames.Contains(newParameterName)) return;	// Skip duplicate entries
			if (newParameterName == "<none>") return;	// Skip the placeholder entry

			_ParameterNames.Add(newParameterName);
			_ParametersTypes.Add(newParameterTypeName);
			// Releases whichever control holds the mouse, then the name field is emptied for the
			// next entry.
			GUIUtility.hotControl = 0;
			newParameterName = "";
		}

		private bool validateFunction()
		{
			if (string.IsNullOrEmpty(newFunctionName)) return false; // Validate Name is not empty
			if (_TargetLayout.IsNameAvailable(newFunctionName))
			{
				// Build the new function
				FunctionBlock newFunctionBlock = _TargetLayout.AddFunction(newFunctionName);
				// Adding parameters & return type
				for (int i = 0; i < _ParameterNames.Count; i++)
				{
					newFunctionBlock.Parameters.Add(new ControlVariable(newFunctionBlock, XGUI.FieldAccessorType.Public, XGUI.FieldInstanceType.Instance, _ParametersTypes[i], _ParameterNames[i]));
				}
				if (!String.IsNullOrEmpty(ReturnType)) if (ReturnType != "<none>") newFunctionBlock.ReturnType = XGUI.GetRegisteredType(ReturnType);
				return true;
			}
			else return false;
		}
        #endregion

	}
}
