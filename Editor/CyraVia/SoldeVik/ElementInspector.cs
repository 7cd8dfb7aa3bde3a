/*
 * Unity editor window that shows and edits the element currently active in the XGUI project. On
 * each OnGUI pass it takes the project's ActiveGUIElement as its target and rebuilds the variable
 * name lists. It then draws a scrolling column of collapsible panels, and flags on the element
 * decide which panels appear. One change check wraps all the panels and calls
 * ControlWindow.RefreshDisplayWindows when anything changes. Every repaint of this window also
 * asks the preview window to repaint. Deletions of event handlers and function parameters are
 * recorded while their rows are drawn and applied only after the loop over those rows has
 * finished.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEditor;
using CyraVia.UI;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using static CyraVia.SoldeVik.XGUI;

namespace CyraVia.SoldeVik
{
	public class ElementInspector : EditorWindow
	{	
		/// <summary>
		/// Singleton reference to the current inspector. 
		/// </summary>
		public static ElementInspector Instance;
		/// <summary>
		/// Names of the custom styles in the active project's skin, used as the search source in
		/// DisplayStylePanel; null until ResetStyleNames succeeds, and an empty array when the
		/// project has no skin.
		/// </summary>
		string[] StyleNames;
		public enum ViewPanel
		{
			Info,
			SizePosition,
			GUIColors,
			Content,
			Style,
		   	CustomSettings,
			Code
		}


		/// <summary>
		/// Current value of the inspector view panel enum;
		/// </summary>
		public ViewPanel ViewingPanel = ViewPanel.Info;

		/// <summary>
		/// Kept across frames so the inspector keeps its scroll offset between repaints.
		/// </summary>
		public Vector2 inspectorScrollPos;
		public Vector2 codeScrollPos;

		/// <summary>
		/// Parallel to VariableDisplayNames: index i of both lists refers to the same variable, and
		/// UpdateVariableLists rebuilds both on every OnGUI pass that has a target.
		/// </summary>
		List<string> VariableNames = new List<string>();
		List<string> VariableDisplayNames = new List<string>();


		/// <summary>
		/// OnGUI writes this field directly from the project's active element each frame, so
		/// anything assigned through TargetElement is overwritten on the next pass that has a
		/// selection.
		/// </summary>
		XGUIElement _TargetElement = null;
		/// <summary>
		/// The Element currently being edited by the inspector.
		/// </summary>
		public XGUIElement TargetElement
		{
			set
			{
				
				_TargetElement = value;
			}
			get
			{
				
				return _TargetElement;
			}
		}
		
		/// <summary>
		/// Fold-out flags belong to the window, not to an element, so the open or closed state of
		/// each panel stays the same when the selection changes; only Settings starts expanded.
		/// </summary>
		bool showSettings = true;
		bool showSizePosition = false;
		bool showContent = false;
		bool showStyle = false;
		bool showColors = false;
		bool showEventHandlers = false;
		
		/// <summary>
		/// Reuses the existing window when Instance is set and creates or focuses one through
		/// GetWindow otherwise; it registers with ControlWindow on every call, not only on
		/// creation.
		/// </summary>
		public static void ShowElementInspector()
		{
			if(Instance == null)
				Instance = EditorWindow.GetWindow<ElementInspector>("XGUI - Element Inspector");

			Instance.Show();
			ControlWindow.RegisterDataWindow(Instance);
		}

		/// <summary>
		/// Unity calls OnEnable whenever the window object is enabled, so Instance points at
		/// whichever inspector was enabled most recently.
		/// </summary>
		public void OnEnable()
		{
			Instance = this;
			ResetStyleNames();
			VariableNames.Clear();
			VariableDisplayNames.Clear();

		}
		
		public void OnDestroy()
		{
			Instance = null;
			
		}

		/// <summary>
		/// Returns without touching StyleNames when there is no active project, so StyleNames can
		/// stay null and OnGUI will try again next frame. The Skin test uses Unity's object truth
		/// test, which is false for a missing or destroyed asset.
		/// </summary>
		void ResetStyleNames()
		{
			if(XGUIEditor.ActiveProject == null) return;
					if(XGUIEditor.ActiveProject.Skin)
		{
			StyleNames = XGUIEditor.ActiveProject.Skin.customStyles.Select(s=>s.name).ToArray();
		}
		else
			StyleNames = new string[]{};	
		}

         /// <summary>
         /// Method call being edited for the next handler. On "Add Event Handler" this object goes
         /// to the new handler and is replaced, so later edits in the form do not change the
         /// handler just added.
         /// </summary>
         MethodCallData methodCall = new MethodCallData();
		bool newEventInsideRect = false;
		/// <summary>
		/// The X button only records the handler and its element here, and DisplayEventHandlerPanel
		/// removes it after its loop. This keeps EventHandlers from shrinking while the loop is
		/// still indexing into it.
		/// </summary>
		XEventHandler eventToDelete = null;
		XGUIElement eventToDeleteElement = null;
		string newParameterTypeName = "";
		string newParameterName = "";
		EventType newEventType;
		/// <summary>
		/// Parameters whose X button was pressed this frame; they are removed after the parameter
		/// rows are drawn.
		/// </summary>
		List<ControlVariable> deletedParameters = new List<ControlVariable>();

		public void OnGUI()
		{
			GUI.skin = ControlWindow.ActiveEditorSkin;
			// Covers the case where OnEnable ran before a project became active and left
			// StyleNames null.
			if(StyleNames == null)
				ResetStyleNames();
			
			// Returns before BeginVertical, so no layout groups are left open when there is no
			// active project.
			if(XGUIEditor.ActiveProject == null) return;
			
			Color last = GUI.backgroundColor;
			
			GUILayout.BeginVertical("GreyBox",
			                        GUILayout.Width(position.width),
			                        GUILayout.Height(position.height));

			// Layout must be present because every panel passes target.Layout to its field
			// editors.
			if(XGUIEditor.ActiveProject.ActiveGUIElement != null &&
				XGUIEditor.ActiveProject.ActiveGUIElement.Layout != null)
			{

				_TargetElement = XGUIEditor.ActiveProject.ActiveGUIElement;
				UpdateVariableLists();

				if(_TargetElement.HasErrors())
				{
					GUILayout.BeginHorizontal("GreyBox");
					GUILayout.Label(EditorGUIUtility.IconContent("console.erroricon"),"IconLabel",GUILayout.Width(18),GUILayout.Height(18));
					GUILayout.Label(_TargetElement.GetErrorMessage(),"ErrorLabel");
					GUILayout.EndHorizontal();
				}
				
				// One change check surrounds every panel, so a change in any field, toggle or
				// popup below triggers a single refresh at EndChangeCheck.
				EditorGUI.BeginChangeCheck();
				inspectorScrollPos  = 
					GUILayout.BeginScrollView(inspectorScrollPos,
					                          GUILayout.ExpandWidth(true),GUILayout.ExpandHeight(true));
				
               
				GUILayout.Label("Element Details","PanelHeader");	
				DisplayDetailsPanel(_TargetElement);
				DisplayVariables();
				if(_TargetElement.UsesCustomSettings)
				{
					if(GUILayout.Button("Settings","PanelHeader"))
						showSettings = !showSettings;
					
					if(showSettings)
					{	
						GUILayout.BeginVertical("SectionPanel");
						DisplayDefaultSettings();
						_TargetElement.OnInspector();
						GUILayout.EndVertical();
					}
				}
				
				if(_TargetElement.UsesGUIContent)
				{
					if(GUILayout.Button ("GUIContent","PanelHeader"))
						showContent = !showContent;
					
					if(showContent)
						DisplayContentPanel(_TargetElement);
				}

				if(_TargetElement.UseEventHandlers)
				{
					if(GUILayout.Button ("Event Handlers","PanelHeader"))
					{
						showEventHandlers = !showEventHandlers;

					}

					if(showEventHandlers)
						DisplayEventHandlerPanel(_TargetElement);
				}
				//Size & Position
				if(
				   (
				      (_TargetElement.canUseAbsolutePosition || _TargetElement.RequiresAbsolutePosition) ||
				   _TargetElement.RequiresAutoPosition)
				)
				{
					if(GUILayout.Button("Size & Position","PanelHeader"))
						showSizePosition = !showSizePosition;
					
					if(showSizePosition)
						DisplaySizePositionPanel(_TargetElement);
				}
				
				//GUIColors - Element BG Color and Content Color
				if(_TargetElement.UsesGUIColors)
				{
					if(GUILayout.Button("GUI Colors","PanelHeader"))
						showColors = !showColors;
					
					if(showColors)
						DisplayGUIPanel(_TargetElement);
				}
				
				if(_TargetElement.UsesStyle)
				{
					if(GUILayout.Button("Style","PanelHeader"))
						showStyle = ! showStyle;
					
					if(showStyle)
						DisplayStylePanel(_TargetElement);
				}
				

				GUILayout.EndScrollView();
				
				// Display windows are refreshed only on frames where a control inside the scroll
				// view reported a change, not on every repaint.
				if(EditorGUI.EndChangeCheck())
				{
					
					ControlWindow.RefreshDisplayWindows();	
					
				}
			
				
			}
			else
			{
				GUILayout.Label("<color=#F3AE0C>No Element Selected</color>\r\n\r\nThis is the <color=#F3AE0C>\"Element Inspector\"</color> window. When you select an item from the Hierarchy Window, its details and properties will show up here for you to edit.","InformationLabel");	
			}

			GUILayout.EndVertical();

			// Repaints of the preview window are tied to repaints of this window, so edits shown
			// here appear in the preview too.
			if(Event.current.type == EventType.Repaint)
				XGUIEditor.ActivePreviewWindow.RequestRepaint();
		}

		/// <summary>
		/// Displays the event handler panel for the given element.
		/// </summary>
		/// <param name="_TargetElement">_ target element.</param>
		public void DisplayEventHandlerPanel(XGUIElement _TargetElement)
		{
			// Each existing handler is drawn with its event type, a delete button and a method
			// editor that edits its methodData in place. Below them is a form that builds a new
			// handler from newEventType, newEventInsideRect and methodCall.
			GUILayout.BeginVertical("SectionPanel");

			if(_TargetElement.EventHandlers.Count > 0)
			{
				for(int i=0; i < _TargetElement.EventHandlers.Count; i++)
				{
					GUILayout.BeginVertical(EditorStyles.helpBox);
					
					GUILayout.BeginHorizontal();
					GUILayout.Label( _TargetElement.EventHandlers[i].Type.ToString());
					if (GUILayout.Button("X", "XGUIDeleteButton")) 
					{
						eventToDeleteElement = _TargetElement;
						eventToDelete  = _TargetElement.EventHandlers[i];
					}
					GUILayout.EndHorizontal();
					MethodDataEditor.ShowEditor(_TargetElement,"Method", _TargetElement.EventHandlers[i].methodData);
					GUILayout.EndVertical();

				}
			}

			GUILayout.BeginHorizontal();
			GUILayout.Label("New Event Type: ","SectionLabel", GUILayout.Width(100));
			// newEventType, newEventInsideRect and methodCall are fields, so the partly filled
			// form survives between frames and panel toggles.
			newEventType =(EventType) EditorGUILayout.EnumPopup(newEventType, GUI.skin.GetStyle("InspectorPopup"));
			GUILayout.EndHorizontal();
			newEventInsideRect = GUILayout.Toggle(newEventInsideRect,"Inside Element Rect");

			GUILayout.BeginHorizontal();

			MethodDataEditor.ShowEditor(_TargetElement,"Method", methodCall);

			GUILayout.EndHorizontal();

			GUILayout.BeginHorizontal();
			if(GUILayout.Button("Add Event Handler","XGUIButton"))
			{
				XEventHandler eh = new XEventHandler();
				eh.Type   = newEventType;
				eh.methodData = methodCall;
				eh.InsideElementRect = newEventInsideRect;
				_TargetElement.EventHandlers.Add(eh);
				methodCall = new MethodCallData();
			}
			GUILayout.EndHorizontal();

			GUILayout.EndVertical();


			// Applied after the loop and after the section's EndVertical. Example: clicking X on
			// the second of three handlers removes it here, and the next frame draws two rows.
			if(eventToDelete != null)
			{
				eventToDeleteElement.EventHandlers.Remove(eventToDelete);
				eventToDeleteElement = null;
				eventToDelete = null;			
			}



		}

		/// <summary>
		/// Displays Text, Image, and Tooltip GUI Content
		/// </summary>
		/// <param name="target">Target.</param>
		public void DisplayContentPanel(XGUIElement target)
		{
			// Draws nothing when the element does not use GUI content.
			if(target.UsesGUIContent)
			{
				GUILayout.BeginVertical("SectionPanel");

				//Text
				GUILayout.BeginVertical();
				// The element name plus a suffix gives each field a distinct control name that
				// Unity's focus functions can look up.
				GUI.SetNextControlName(target.Name + "_contentText");
				XGUIEditor.DisplayDataFieldEditor(target, target._ContentText, target.Layout);
				GUILayout.EndVertical();
				
				//Image
				GUILayout.BeginVertical();
				GUI.SetNextControlName(target.Name + "_contentImage");
				XGUIEditor.DisplayDataFieldEditor(target, target._ContentImage,target.Layout);
				GUILayout.EndVertical();
				
				//Tooltip
				GUILayout.BeginVertical();
				GUI.SetNextControlName(target.Name + "_contentTooptip");
				XGUIEditor.DisplayDataFieldEditor(target, target._ContentTooltip,target.Layout);
				GUILayout.EndVertical();

				GUILayout.EndVertical();
			}
		}

		/// <summary>
		/// Displays "Details" group. Holds name, parent element and element type (e.g. Label, Button). 
		/// </summary>
		/// <param name="target">Target element.</param>
		public void DisplayDetailsPanel(XGUIElement target)
		{
			// Renaming happens on every keystroke, but only to a name the layout reports as
			// unique. For FunctionBlock targets this panel also lists and edits the block's
			// parameters.
			GUILayout.BeginVertical("SectionPanel",GUILayout.ExpandWidth(true));


			GUILayout.BeginHorizontal();

			GUILayout.Label("Name", "SectionLabel", GUILayout.Width(100));
	
			GUI.SetNextControlName(target.Name + "_TargetName");
			string newName = GUILayout.TextField(target.Name);

			// If the typed name is taken, Name keeps its old value, and the text field shows that
			// old value again on the next frame because it is fed from target.Name.
			if(target.Layout.IsElementNameUnique(newName, target))
				target.Name = newName;

			GUILayout.EndHorizontal();

			GUILayout.BeginHorizontal();
			GUILayout.Label("Parent Name", "SectionLabel", GUILayout.Width(100));
			GUILayout.Label(target.Parent != null? target.Parent.Name : "none", "SectionLabel");
			GUILayout.EndHorizontal();

			GUILayout.BeginHorizontal();
			GUILayout.Label("Element Type", "SectionLabel", GUILayout.Width(100));
			GUILayout.Label(target.ElementName, "SectionLabel");
			GUILayout.EndHorizontal();

			// This is an exact type comparison, so the parameter editor appears only when the
			// runtime type is FunctionBlock itself.
			if(target.GetType() == typeof(FunctionBlock))
			{
				FunctionBlock fb = (FunctionBlock)target;
				GUILayout.Label("Parameters", "SectionHeader");

				if(fb.Parameters.Count == 0)
				{
					GUILayout.Label("No Parameters", EditorStyles.centeredGreyMiniLabel);
				}
				else
				{
					for(int i = 0; i < fb.Parameters.Count; i++)
					{
						GUILayout.BeginHorizontal();
						GUILayout.Label(fb.Parameters[i].Type.Name,"VariableType");
						GUILayout.Label(fb.Parameters[i].Name,"VariableType");
						if (GUILayout.Button("X",  "XGUIDeleteButton"))
						{
						  // Only recorded here; the list is changed after the loop so indexing
						  // into Parameters stays valid.
						  deletedParameters.Add(fb.Parameters[i]);

						}
						GUILayout.EndHorizontal();
					}

				} 

				GUILayout.Label("Add Parameter", "SectionHeader");

				GUILayout.BeginHorizontal();
				GUILayout.Label("Type", "SectionLabel", GUILayout.Width(100));
				newParameterTypeName = InspectorGUI.DisplayTypeDropDown("",newParameterTypeName,target.Layout);
				GUILayout.EndHorizontal();

				GUILayout.BeginHorizontal();
				GUILayout.Label("Name", "SectionLabel", GUILayout.Width(100));
				newParameterName = GUILayout.TextField(newParameterName);
				GUILayout.EndHorizontal();
	
				if(GUILayout.Button("Add Parameter"))
				{

					if(!string.IsNullOrEmpty(newParameterName))
						if(!fb.Parameters.Select(p=>p.Name).Contains(newParameterName))
							if(newParameterName !="<none>")
					{
						// The typed name and type stay in the form after adding, so pressing again
						// with the same name is rejected as a duplicate.
						fb.Parameters.Add(new ControlVariable(target,FieldAccessorType.Protected,FieldInstanceType.Instance,newParameterTypeName,newParameterName));
					}
				}

				if(deletedParameters.Count > 0)
				{
					// Only the first recorded parameter is removed and then the whole list is
					// cleared; Repaint redraws the panel without the removed row.
					fb.Parameters.Remove(deletedParameters[0]);
					deletedParameters.Clear();
					Repaint();
				}
			}
			GUILayout.EndVertical();
			
		}

		/// <summary>
		/// Displays the size and position panel for editing auto-layout settings or absolute unit/pixel settings. 
		/// </summary>
		/// <param name="target">Target element.</param>
		public void DisplaySizePositionPanel(XGUIElement target)
		{
			// The position type popup is shown only when the element may use absolute positioning
			// but does not require it; otherwise the current type is kept or stated as required.
			GUILayout.BeginVertical("SectionPanel");

			if(target.canUseAbsolutePosition)
			{
				if(!_TargetElement.RequiresAbsolutePosition)
				{
					GUILayout.BeginHorizontal();
					GUILayout.Label("Position Type:","SectionLabel", GUILayout.Width(100));
					target.PositionType = (XGUI.ElementPositionType) EditorGUILayout.EnumPopup(target.PositionType, GUI.skin.GetStyle("InspectorPopup"));
					GUILayout.EndHorizontal();
				}
				else
				{
					GUILayout.Label("Position Type: Absolute (Required)");
				}
			}

			GUILayout.BeginVertical();
			
	
			// Specify mode exposes position, rotation anchor and rotation amount, and Automatic
			// mode exposes the expand toggles. Size is shown in every mode.
			if(target.PositionType == ElementPositionType.Specify)
			{
				XGUIEditor.DisplayDataFieldEditor(target, target._Position,target.Layout);
				GUILayout.BeginHorizontal();
				GUILayout.Label("Rotation Anchor:","SectionLabel", GUILayout.Width(100));
				target.RotationAnchor = (CyraVia.UI.AnchorPosition) EditorGUILayout.EnumPopup(target.RotationAnchor, GUI.skin.GetStyle("InspectorPopup"));
				GUILayout.EndHorizontal();

				XGUIEditor.DisplayDataFieldEditor(target, target.RotationAmountDataField, target.Layout);
			}

			XGUIEditor.DisplayDataFieldEditor(target, target._Size,target.Layout);

			if(target.PositionType == ElementPositionType.Automatic)
			{
				GUI.SetNextControlName(target.Name + "_ExpandWidthToggle");
				XGUIEditor.DisplayDataFieldEditor(target,target._ExpandWidth,target.Layout);
				
				GUI.SetNextControlName(target.Name + "_ExpandHeightToggle");
				XGUIEditor.DisplayDataFieldEditor(target,target._ExpandHeight,target.Layout);
				
			}
			GUILayout.EndVertical();

			GUILayout.EndVertical();
		}


		/// <summary>
		/// Displays  the GUI panel that holds the color settings editors for the element's BG color and content color. 
		/// </summary>
		/// <param name="target">Target.</param>
		public void DisplayGUIPanel(XGUIElement target)
		{
			// The background color is edited through a data field editor and appears only while
			// UseBGColor is on. The content color is a plain ColorField that appears only while
			// UseContentColor is on.
			GUILayout.BeginVertical("SectionPanel");

			GUILayout.BeginHorizontal();
			GUILayout.Label("Use BG Color", "SectionLabel", GUILayout.Width(100));
			GUI.SetNextControlName(target.Name + "_USEBG");
			target.UseBGColor = EditorGUILayout.Toggle(target.UseBGColor);
			GUILayout.EndHorizontal();
			
			if(target.UseBGColor)
			{
				XGUIEditor.DisplayDataFieldEditor(_TargetElement, _TargetElement._BackgroundColor,_TargetElement.Layout);
			}
			
			GUILayout.BeginHorizontal();
			GUILayout.Label("Use Content Color", "SectionLabel", GUILayout.Width(100));
			GUI.SetNextControlName(target.Name + "_UseContentColor");
			target.UseContentColor =  EditorGUILayout.Toggle(target.UseContentColor);
			GUILayout.EndHorizontal();
			
			if(target.UseContentColor)
			{
				GUILayout.BeginHorizontal();
				GUILayout.Label("Content Color", "SectionLabel", GUILayout.Width(100));
				GUI.SetNextControlName(target.Name + "_ContentColor");
				target.ContentColor =EditorGUILayout.ColorField(target.ContentColor);
				GUILayout.EndHorizontal();
			}

			GUILayout.EndVertical();
		}
		
		/// <summary>
		/// Skin index of the element's current style, recalculated only during repaint events.
		/// </summary>
		protected int currentStyleID = -1;
		string txtStyleSearch = "";
		protected string _editorStyleName = "";

		/// <summary>
		/// The whole panel, including search, is skipped when the project has no skin. The style
		/// name field is followed by a search box whose matches can be clicked to set MyStyleName.
		/// </summary>
		public void DisplayStylePanel(XGUIElement target)
		{
			string currentStyleName = target.MyStyleName;
			if(XGUIEditor.ActiveProject.Skin)
			{
				GUILayout.BeginVertical("SectionPanel",GUILayout.ExpandWidth(true));
				
				if(Event.current.rawType == EventType.Repaint)
				{
					currentStyleID = XGUIUtilities.FindStyleIndexByName(XGUIEditor.ActiveProject.Skin, currentStyleName);
				}
				
				EditorGUILayout.BeginVertical();
				GUI.SetNextControlName(target.Name + "_StyleSelector");
				XGUIEditor.DisplayDataFieldEditor(_TargetElement,_TargetElement._MyStyleName, _TargetElement.Layout);
				EditorGUILayout.EndVertical();

				GUILayout.BeginHorizontal();
				GUILayout.Label("Search", "SectionLabel", GUILayout.Width(100));
				txtStyleSearch = GUILayout.TextField(txtStyleSearch);
				GUILayout.EndHorizontal();

			if(txtStyleSearch.Length > 0)		
			{
				// Matches are recalculated only on key-up and drawn from the cached filteredNames
				// on other events. Example: searching "bu" over Button, MenuButton and Box gives
				// Button from the prefix pass, then the substring pass adds MenuButton, and
				// Distinct drops the second Button.
				if(Event.current.rawType == EventType.KeyUp)
				{

				filteredNames =StyleNames.Where(p => p.ToLower().StartsWith(txtStyleSearch.ToLower())).ToArray();
					filteredNames = filteredNames.Concat(StyleNames.Where(p => p.ToLower().IndexOf(txtStyleSearch.ToLower()) > -1)).Distinct().ToArray();
			}
				else if(filteredNames != null)
				{
					GUILayout.BeginHorizontal();
						GUILayout.BeginVertical("SectionPanel");
						styleSearchPos  = GUILayout.BeginScrollView(styleSearchPos,
							                                            GUILayout.Height(100));
						for(int i = 0; i < filteredNames.Length; i++)
						{
							if(GUILayout.Button(filteredNames[i],"HierarchyItem"))
							{
								// Clicking a result assigns the style name directly; the search
								// text and result list stay as they are.
								target.MyStyleName = filteredNames[i];
							}
						}
						
						GUILayout.EndScrollView();
						GUILayout.EndVertical();
						GUILayout.EndHorizontal();

				}
					}
				GUILayout.EndVertical();

			}

		}

		/// <summary>
		/// Cached between events and kept when the search box is cleared; it is drawn only while
		/// the search text is non-empty.
		/// </summary>
		string[] filteredNames;

		Vector2 styleSearchPos;


		/// <summary>
		/// Shown only when the element allows variables. Each existing variable is drawn by
		/// LayoutVariablePanel, and "Add Variable" opens CreateVariableWindow with a callback that
		/// adds the new ControlVariable to the element.
		/// </summary>
		void DisplayVariables()
		{
			if(_TargetElement.AllowVariables)
			{
				GUILayout.Label("Local Variables", "PanelHeader");
	
				ControlVariable[] vArray = _TargetElement.variablesArray;
				
				for(int i = 0; i < vArray.Length; i++)
				{
					LayoutVariablePanel.displayVariableGUI(_TargetElement.Layout,_TargetElement, vArray[i]);
				}
				GUILayout.BeginHorizontal();
				GUILayout.FlexibleSpace();
				if(GUILayout.Button("Add Variable", "ButtonGreen"))
				{
				// Copied into a local so the callback adds to the element selected at click time,
				// even if the selection changes before the window returns.
				XGUIElement element = _TargetElement;
				CreateVariableWindow.ShowCreateLocalVariableWindow(element.Layout,element, new CreateVariableWindow.CreateParameterCallback(delegate(string[] p, string n){element.AddVariable(new ControlVariable(element,n,p,true));}));

				}
				GUILayout.FlexibleSpace();
				GUILayout.EndHorizontal();
				GUILayout.Space(5);
			}
		}
		/// <summary>
		/// Reflects over the public fields of the element's runtime type. The first loop handles
		/// fields that InspectorGUI accepts as control fields, choosing an editor by attribute. The
		/// second loop draws public IDataField fields.
		/// </summary>
		void DisplayDefaultSettings()
		{
			System.Type t = _TargetElement.GetType();
			FieldInfo[] fieldInfo = t.GetFields().Where(f=>InspectorGUI.IsFieldControlField(f)).ToArray();


			for(int i = 0; i < fieldInfo.Length; i++)
			{
				object val = fieldInfo[i].GetValue(_TargetElement);

				if(Attribute.IsDefined(fieldInfo[i],typeof(VariableListControlField)))
				{
					VariableListControlField vlcf = (VariableListControlField)Attribute.GetCustomAttribute(fieldInfo[i],typeof(VariableListControlField));
					string methodFieldname = vlcf.MethodFieldName;

					// A parameter list field needs the method name stored in the sibling field
					// named by the attribute; when the attribute gives no name, nothing is drawn
					// for the field.
					if(!string.IsNullOrEmpty(methodFieldname))
					{
						string methodString =  (string)t.GetField(methodFieldname).GetValue(_TargetElement);
						InspectorGUI.DisplayParameterControlField(_TargetElement, t, fieldInfo[i], methodString, val);
					}
				}
				else if(Attribute.IsDefined(fieldInfo[i],typeof(ElementSelector)))
				{
					GUILayout.Label(fieldInfo[i].Name,"SectionLabel");
					
					// The element chosen is stored back into the field as a string, and only
					// elements with Specify positioning are offered.
					val = ElementDropDown.Display(val as string, _TargetElement.Layout, p=>p.PositionType == ElementPositionType.Specify);
					fieldInfo[i].SetValue(_TargetElement,val);
				}
				else
				{
					GUILayout.Label(fieldInfo[i].Name,"SectionLabel");

					InspectorGUI.DisplayElementControlField(_TargetElement,t, fieldInfo[i], val);
				}
			}

			FieldInfo[] dataFields = t.GetFields().Where(f=>f.FieldType.GetInterfaces().Contains(typeof(IDataField))).ToArray();
			for(int i = 0; i < dataFields.Length; i++)
			{
 
				object val = dataFields[i].GetValue(_TargetElement);

				// Unset data fields are logged and skipped instead of being passed to the editor.
				if(val ==null)
				{
					Debug.Log("Null field value: Field: " + dataFields[i]);
					continue;
				}

				// Fields whose names start with an underscore are skipped here. These editors
				// receive the active project, while the panels above pass target.Layout.
				if(!dataFields[i].Name.StartsWith("_"))
				XGUIEditor.DisplayDataFieldEditor(_TargetElement, val as IDataField,XGUIEditor.ActiveProject);
			}
		}

		void UpdateVariableLists()
		{
			VariableNames.Clear();
			VariableDisplayNames.Clear();
			
			IElement currentElement = _TargetElement;
			
			VariableNames.Add("<none>");
			VariableDisplayNames.Add("<none>");

			//Add all of the specified elements variables.
			currentElement.GetVariables().ForEach(v=> {

				VariableNames.Add(v.Name);

				VariableDisplayNames.Add(v.Name);
				
			});
			

			currentElement = currentElement.Parent;
			
			
			//Go Up the hierarchy parent by parent.
			while(currentElement != null)
			{
				// ForEach runs right away, so the lambda reads currentElement before the loop
				// moves it to the next parent.
				currentElement.GetVariables().ForEach(v=>{VariableNames.Add(v.Name);
								
					VariableDisplayNames.Add("("+ currentElement.Name+ ") " + v.Name);

				});
				
				//Get the next parent from the hierarchy. 
				currentElement = currentElement.Parent;
			}

			//Add the special layout variables
			XGUIEditor.ActiveProject.GetVariables().ForEach(v=>{VariableNames.Add(v.Name);
				
				VariableDisplayNames.Add("(Layout) " + v.Name);
				
			});
		}

		
		#region Runtime Events
		/// <summary>
		/// Registers this window with ControlWindow again, as ShowElementInspector does when
		/// opening it.
		/// </summary>
		public void RecoverFromScriptReload()
		{
			ControlWindow.RegisterDataWindow(this);
		}
		#endregion
	}



}
