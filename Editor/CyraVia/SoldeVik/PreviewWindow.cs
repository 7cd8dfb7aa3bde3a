/*
 * Hosts a project in an editor window, draws it, and forwards Unity window messages to the
 * project's script functions by name. CreateWithLayout assigns the project before Initialize,
 * registers the window with XGUIEditor and subscribes a repaint to the project's OnAltered event.
 * Across domain reloads the project is written to XML in OnBeforeSerialize and rebuilt once
 * XGUIEditor.OnFinishedLoading fires. OnGUI shows a welcome panel for an empty project; otherwise
 * it runs the project's Update, displays it and, in edit mode, lets the focused window edit in
 * place. RequestRepaint sets a flag that Update turns into a repaint.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEditor;
using System.Linq;
using CyraVia.SoldeVik;
using CyraVia.SoldeVik.Utilities;
using CyraVia.XGUI.EditorWindows;

namespace CyraVia.SoldeVik
{
	
	public class PreviewWindow : EditorWindow, IProjectPreview, ISerializationCallbackReceiver {

		#region Serialized Properties;
		
		/// <summary>
		/// Holds the project's XML between serialization and deserialization; only
		/// OnBeforeSerialize writes it.
		/// </summary>
		[SerializeField] protected	string               _SerializedProject;

		#endregion

		#region IProjectPreview Properties

        /// <summary>
        /// Set by RequestRepaint and cleared by Update, so several requests between updates
        /// collapse into one repaint.
        /// </summary>
        protected bool _WasRepaintRequested = false;
	    protected IProject _ActiveProject;

		public
		virtual 
        IProject ActiveProject 
		{
            get { return _ActiveProject; }
			set{ _ActiveProject = value; }
		}


		#endregion

		#region Drag & Drop Controls

        /// <summary>
        /// Shared by every preview window; the static constructor fills it with the default
        /// handlers once per domain, before the type is first used.
        /// </summary>
        protected static List<DropActionData> DropActions = new List<DropActionData>();

        static PreviewWindow()
        {
            DragDropManager.AddDefaultDropHandlers(DropActions);
        }

		#endregion

		protected WYSIWYGController wysiwyg;

		public ProjectEventDelegate onAlteredAction;


        #region IProjectPreview Methdods

		public static IProjectPreview CreateWithLayout(IProject project, Type windowType)
		{
			// windowType must be a PreviewWindow subclass that implements IProjectPreview, or the
			// casts below throw InvalidCastException.
			var newPreview = (IProjectPreview)ScriptableObject.CreateInstance(windowType);

            var pWindow = (PreviewWindow)newPreview;
			((EditorWindow)newPreview).wantsMouseMove = true;
			var newWindow = (EditorWindow)newPreview;
			// Set before Initialize, because Initialize does nothing while ActiveProject is null.
			newPreview.ActiveProject = project;

			newPreview.Initialize();
			newWindow.CenterOnMainWin(new Vector2(1024,768));
			XGUIEditor.RegisterNewPreviewWindow(newPreview, project);

			if (pWindow.onAlteredAction != null)
				project.OnAltered -= pWindow.onAlteredAction;
			
			// The lambda is kept in a field so the same delegate instance can later be removed
			// with -=; a fresh lambda would not match it. OnFocus follows the same remove-then-add
			// pattern, so only one repaint handler stays attached.
			pWindow.onAlteredAction = () => pWindow.Repaint();
			project.OnAltered += pWindow.onAlteredAction;

			newPreview.Show();

            return newPreview;
		}

		#endregion

		public virtual void Initialize()
		{
			if (ActiveProject != null)
			{
				titleContent = new GUIContent(ActiveProject.Name);

				setupEditorVariables();
				ActiveProject.RunFunction("Initialize");
			}
		}

		public void handleRepaint()
		{
			
		}

	    public virtual void setupEditorVariables() { }

        /// <summary>
        /// Adds a new variable when the project has none with this name, otherwise rebinds the
        /// existing one's getter and setter. This keeps repeated calls, such as
        /// setupEditorVariables after a reload, from creating duplicates.
        /// </summary>
        public void updateVariable(string name, Type varType, ControlVariable.GetValueDelegate getFun, ControlVariable.SetValueDelegate setFun)
        {
		    var variable = ActiveProject.GetVariableByName(name);

            if (variable == null)
            {
                variable = new ControlVariable(ActiveProject, varType, name, getFun, setFun);
				ActiveProject.AddVariable(variable);
            }
            else
            {
                variable._GetValueFunction = getFun;
                variable._SetValueFunction = setFun;
            }
        }

	    public void Awake()
		{
			if (ActiveProject != null)
				ActiveProject.RunFunction("Awake");
		}

		public void OnFocus()
		{
			XGUIEditor.SetFocusedLayout(ActiveProject);
			// Runs even when ActiveProject is null, so the null project is also passed to
			// XGUIEditor.
			XGUIEditor.RegisterPreviewWindow(this, ActiveProject);

			if (ActiveProject != null)
			{
				if (onAlteredAction != null)
					ActiveProject.OnAltered -= onAlteredAction;
				
				onAlteredAction = () => Repaint();
				ActiveProject.OnAltered += onAlteredAction;

				ActiveProject.RunFunction("OnFocus");
			}

		}

		public void OnEnable()
		{
			if(ActiveProject == null)
				return;

			// Every element is rebooted before the project's OnEnabled script function runs.
			for (int i = 0 ; i < ActiveProject.AllChildren.Count ; i++)
			{
				ActiveProject.AllChildren[i].Reboot();
			}

			if (ActiveProject != null)
				ActiveProject.RunFunction("OnEnabled");
		}

		public virtual void Update()
		{
			if (XGUIEditor.Settings == null)
				Close();

			// One-shot flag: the first preview window to update after it is set docks the five
			// panels around itself and clears it.
			if (XGUIEditor.DockOpenControls)
			{
				this.DockChild(ControlWindow.Instance, ImprovedDocker.ViewEdge.Top);
				this.DockChild(ElementInspector.Instance, ImprovedDocker.ViewEdge.Bottom);
				this.DockChild(ElementToolbarWindow.Instance, ImprovedDocker.ViewEdge.Left);
				this.DockChild(GUIHierarchyWindow.Instance, ImprovedDocker.ViewEdge.Left);
				this.DockChild(ProjectVariablesWindow.Instance, ImprovedDocker.ViewEdge.Right);
                XGUIEditor.DockOpenControls = false;
			}

			if (_WasRepaintRequested)
			{
				_WasRepaintRequested = false;
				Repaint();
			}
		}

        public virtual void OnGUI()
		{
			if (ActiveProject == null)
			{
				Debug.Log("No active project");
				return;
			}
			// When the project is drawn in the scene view, this window draws nothing.
			if (XGUIEditor.Settings.DisplayInSceneView)
				return;

            if (ActiveProject.Children.Count == 0)
            {
				GUILayout.BeginHorizontal();
					GUILayout.FlexibleSpace ();				 
					GUILayout.Label(UIImages.GetImage("UI Backgrounds/welcome-image"));
				GUILayout.FlexibleSpace();
				GUILayout.EndHorizontal();

				GUILayout.BeginHorizontal();
					GUILayout.FlexibleSpace();

					GUILayout.BeginHorizontal(EditorStyles.helpBox);
						GUILayout.Label(UIImages.GetImage("UI Icons/information-icon"), GUILayout.Width(64));
						GUILayout.Label("No UI Elements in Project OnGUI function.\r\n\r\nYou have not added any UI elements to your projects main layout yet. You can add elements to the project from the elements toolbar. Once an element is added it will display here.", EditorStyles.wordWrappedLabel);
					GUILayout.EndHorizontal();

					GUILayout.FlexibleSpace();
				GUILayout.EndHorizontal();

                // The drop area is also active on an empty project, so the first element can be
                // dragged in.
                DragDropManager.DropAreaGUI(this, ActiveProject, position, DropActions);
            }
            else
            {
                if (wysiwyg == null)
                    wysiwyg = new WYSIWYGController(ActiveProject);
				
				wysiwyg.PreDisplay(this);

				ControlWindow.CheckForXGUIControlKeys();

                var editMode = false;
				
				if (ControlWindow.Instance != null)
					editMode = ControlWindow.Instance.EditMode;

				// The Update function runs inside OnGUI, where its GUI code blocks and Event.current work.
				ActiveProject.RunFunction("Update");
			    ActiveProject.Display(editMode);

                DragDropManager.DropAreaGUI(this, ActiveProject, position, DropActions);

				// Only the focused window handles in-place editing; others just display the
				// project.
				if (focusedWindow != this)
					return;

				if (!DragDropManager.ShowDropOptions && editMode)
					wysiwyg.OnGUI(this, new Rect(0, 0, position.width, position.height));
				
				// MouseMove events reach this window because CreateWithLayout sets wantsMouseMove;
				// repainting on them refreshes hover feedback.
				if (focusedWindow == this && Event.current.type == EventType.MouseMove)
					Repaint();
            }
		}

		public virtual void OnBeforeSerialize()
		{
			if (ActiveProject != null)
				_SerializedProject = ActiveProject.ToXML();
		}
		
        public virtual void OnAfterDeserialize()
		{
			// A null or empty string means there is nothing to restore, and the current project is
			// left as it is.
			if (!String.IsNullOrEmpty(_SerializedProject))
			{
				if (ActiveProject != null)
				{
					ActiveProject.Destroy();
				}

				// The load waits for XGUIEditor.OnFinishedLoading instead of running here, since
				// Unity calls this during deserialization, when most editor API calls are not
				// allowed.
				XGUIEditor.OnFinishedLoading += () =>
				{
					ActiveProject = XProject.LoadProjectFromXML(_SerializedProject);
					
					if (ActiveProject != null)
						setupEditorVariables();

					// The workspace's panels follow the rebuilt project, as they did before.
					XGUIEditor.RegisterPreviewWindow(this, ActiveProject);
				};
			}
		}

		/// <summary>
		/// Destroys the project and unregisters the window so XGUIEditor no longer refers to it.
		/// </summary>
		public virtual void OnDestroy()
		{
			if (ActiveProject != null)
			{
                ActiveProject.Destroy();
                ActiveProject = null;
			}
			
			XGUIEditor.UnregisterPreviewWindow(this);
		}

		/// <summary>
		/// Safe to call many times; the repaint happens once, on the next Update.
		/// </summary>
		public virtual void RequestRepaint()
		{
            _WasRepaintRequested = true;
		}

		public void OnHierarchyChange()
		{

		}

		public void OnInspectorUpdate()
		{

		}

		public void OnLostFocus()
		{

		}

		public void OnSelectionChange()
		{
			
		}

		public virtual void AddToolMenuOptions(GenericMenu menu)
		{

		}
	}
}
