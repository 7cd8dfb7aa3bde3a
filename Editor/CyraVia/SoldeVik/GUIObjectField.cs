/*
 * Draws an object reference field element that lets the user swap the UnityEngine.Object held in
 * Value for another of the same runtime type. Display draws only when the element is enabled and
 * Value already holds an object, because that object's type fixes what the field accepts. Edits
 * are caught with EditorGUI's change check and then written to Value and, when it is assigned, to
 * SetFieldSource. checkEvents runs after each frame that draws.
 */
using System;
using UnityEngine;
using UnityEditor;

namespace CyraVia.SoldeVik
{
	[Serializable]
	[ElementInformation(typeof(GUIObjectField), "GUIObjectField", "valleMex", ElementGroups.GroupTypes.EDITOR_GUI)]
    public class GUIObjectField : XGUIElement, IGUIItem
    {
		public DataField<UnityEngine.Object> Value = null;
		/// <summary>
		/// Set on each drawn frame from the current object's runtime type, so a Texture2D value
		/// limits the picker to Texture2D and its subclasses.
		/// </summary>
		public Type ObjectType;
		public string ObjectTypeStr = "";
		public DataSource GetFieldSource;
		/// <summary>
		/// Extra target for picked objects, fed in Display after Value when it is not null.
		/// </summary>
		public DataSource SetFieldSource;
		
		protected static string _elementName = "Object Field";
		protected static  bool _AllowChildren = false;
		protected static  bool _UsesGUIContent = false;
		protected static  bool _canUseAbsolutePosition = true;
		protected static  ElementGroups.GroupTypes _elementGroup = ElementGroups.GroupTypes.EDITOR_GUI;
		protected static  bool _RequiresAbsolutePosition = false;
		protected static  bool _RequiresAutoPosition = false;
		protected static  bool _UsesStyle = false;
		protected static  bool _UsesGUIColors = true;
		protected static  bool _UsesCustomSettings = true;
		protected static  bool _UsesLayoutOptions = false;
		
		public override string ElementName
		{
			get {
				return _elementName;
			}
		}
		
		public override bool AllowChildren
		{
			get {
				return _AllowChildren;
			}
		}
		
		public override bool UsesGUIContent
		{
			get {
				return _UsesGUIContent;
			}
		}
		
		public override bool canUseAbsolutePosition
		{
			get {
				return _canUseAbsolutePosition;
			}
		}
		
		public override ElementGroups.GroupTypes ElementGroup
		{
			get {
				return _elementGroup;
			}
		}
		
		public override bool RequiresAbsolutePosition
		{
			get {
				return _RequiresAbsolutePosition;
			}
		}
		
		public override bool RequiresAutoPosition
		{
			get {
				return _RequiresAutoPosition;
			}
		}
		
		public override bool UsesStyle
		{
			get {
				return _UsesStyle;
			}
		}
		
		public override bool UsesGUIColors
		{
			get {
				return _UsesGUIColors;
			}
		}
		
		public override bool UsesCustomSettings
		{
			get {
				return _UsesCustomSettings;
			}
		}
		
		public override bool UsesLayoutOptions
		{
			get {
				return _UsesLayoutOptions;
			}
		}

		public GUIObjectField ()
		{
			Value = new DataField<UnityEngine.Object>(this, "Value");
		}

		// display the editor drawer
		public override void Display(bool showDraggable = false)
		{
			if (!Enabled) return;


			UnityEngine.Object myFieldValue = Value.Value;

			// With no object there is no type to restrict the field to, so nothing is drawn and
			// checkEvents does not run.
			if (myFieldValue == null) return;

			ObjectType = myFieldValue.GetType();
			if (ObjectType == null) return;

			// Change tracking starts after the early returns, so only frames that draw the field
			// can report an edit.
			EditorGUI.BeginChangeCheck();

			if (this.PositionType == XGUI.ElementPositionType.Specify)
			{
				if (showDraggable)
				{
					GUI.Box( rect(), "Object Field" );
				}
				else
				{
					// The true argument lets scene objects be picked as well as assets.
					myFieldValue = EditorGUI.ObjectField(rect(), myFieldValue, ObjectType, true);
				}
			}
			else
			{
				myFieldValue = EditorGUILayout.ObjectField(myFieldValue, ObjectType, true);
			}

			// The picked object is handed to SetFieldSource, and only when the user changed
			// something this frame.
			if (EditorGUI.EndChangeCheck())
			{
				Value.Value = myFieldValue;
				if (SetFieldSource != null) SetFieldSource.SetValue(myFieldValue);
			}

			checkEvents();
		}

		// over-ride the default get source to help minimize confusion
		public override void SetDefaultGetSource(DataSource dataSource)
		{
			Value.DataSource_Get = dataSource;
			Value.UseGet = true;
			Value.Source = SourceType.DataSource;
		}
		
		// over-ride the default set source to help minimize confusion
		public override void SetDefaultSetSource(DataSource dataSource)
		{
			// Binds Value's own set source; SetFieldSource stays a separate target that this
			// override does not touch.
			Value.DataSource_Set = dataSource;
			Value.UseSet = true;
			Value.Source = SourceType.DataSource;
		}
    }
	
}
