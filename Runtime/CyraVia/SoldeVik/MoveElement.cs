/*
 * Repositions another named layout element each time this element is displayed. It is a code-group
 * element with no children. The constructor creates the three data fields with setting turned off
 * and default values of absolute placement at (0, 0). Beyond what the base class serializes, ToXML
 * and FromXML carry only the target name, as a customData attribute.
 */
using CyraVia.UI;
using System;
using System.Xml;
using UnityEngine;

namespace CyraVia.SoldeVik
{
	/// <summary>
	/// Moves the first layout element whose name matches TargetElement by (XValue, YValue), or to
	/// (XValue, YValue) when RelativePosition is off, each time this element is displayed.
	/// </summary>
	[Serializable]
	[ElementInformation(typeof(MoveElement), "MoveElement", "Harborline Labs", ElementGroups.GroupTypes.CODE)]
	public class MoveElement : XGUIElement, IGUIItem
	{
		[ElementSelector(Order = 1)]
		public string TargetElement;
		public DataField<bool> RelativePosition;
		public DataField<float> XValue;
		public DataField<float> YValue;

		/// <summary>
		/// With these defaults, naming a target is enough to snap that target to (0, 0).
		/// </summary>
		public MoveElement()
		{
			RelativePosition = new DataField<bool>(this, "RelativePosition", false);
			RelativePosition.UseSet = false;

			XValue = new DataField<float>(this, "XValue", 0f);
			XValue.UseSet = false;

			YValue = new DataField<float>(this, "YValue", 0f);
			YValue.UseSet = false;
		}

		protected static string _elementName = "MoveElement";
		public override string ElementName
		{
			get { return _elementName; }
		}
		protected static bool _AllowChildren = false;
		public override bool AllowChildren
		{
			get { return _AllowChildren; }
		}
		protected static bool _UsesGUIContent = false;
		public override bool UsesGUIContent
		{
			get { return _UsesGUIContent; }
		}
		protected static bool _canUseAbsolutePosition = false;
		public override bool canUseAbsolutePosition
		{
			get { return _canUseAbsolutePosition; }
		}
		protected static ElementGroups.GroupTypes _elementGroup = ElementGroups.GroupTypes.CODE;
		public override ElementGroups.GroupTypes ElementGroup
		{
			get { return _elementGroup; }
		}
		protected static bool _RequiresAbsolutePosition = false;
		public override bool RequiresAbsolutePosition
		{
			get { return _RequiresAbsolutePosition; }
		}
		protected static bool _RequiresAutoPosition = false;
		public override bool RequiresAutoPosition
		{
			get { return _RequiresAutoPosition; }
		}
		protected static bool _UsesStyle = false;
		public override bool UsesStyle
		{
			get { return _UsesStyle; }
		}
		protected static bool _UsesGUIColors = false;
		public override bool UsesGUIColors
		{
			get { return _UsesGUIColors; }
		}
		protected static bool _UsesCustomSettings = true;
		public override bool UsesCustomSettings
		{
			get { return _UsesCustomSettings; }
		}
		protected static bool _UsesLayoutOptions = false;
		public override bool UsesLayoutOptions
		{
			get { return _UsesLayoutOptions; }
		}
		public override bool UseEventHandlers
		{
			get { return false; }
		}
		public override void Display(bool showDraggable = false)
		{
			if (!Enabled) return;
			if (string.IsNullOrEmpty(TargetElement) || TargetElement == "<none>") return;

			for (int i = 0; i < Layout.AllChildren.Count; i++)
			{
				// Only elements with PositionType Specify can be moved. An automatically laid out
				// element with the same name is skipped, and the search goes on to later children.
				if (Layout.AllChildren[i].Name == TargetElement && Layout.AllChildren[i].PositionType == XGUI.ElementPositionType.Specify)
				{
					// A relative offset is added on every Display call, so the shift builds up frame
					// by frame, for example (2, 0) moves the target 120 units in 60 frames; otherwise
					// the target is placed at (XValue, YValue).
					if (RelativePosition.Value)
						Layout.AllChildren[i].Position += new Vector2(XValue.Value, YValue.Value);
					else
						Layout.AllChildren[i].Position = new Vector2(XValue.Value, YValue.Value);
					// Stopping at the first match leaves any later element with the same name
					// untouched.
					return;
				}
			}
		}
		/// <summary>
		/// Only the target name goes into customData. The base ToXML writes everything else.
		/// </summary>
		public override string ToXML()
		{
			XMLElementOutput customDataNode = new XMLElementOutput("customData", "");
			customDataNode.addAttribute("targetElement", TargetElement);
			return base.ToXML(customDataNode.ToString());
		}

		public override void FromXML(XmlNode node)
		{
			base.FromXML(node);

			XmlNode customDataNode = node.SelectSingleNode("customData");
			if (customDataNode != null)
			{
				if (customDataNode.Attributes != null)
				{
					// A missing attribute becomes an empty name, which Display treats as no
					// target.
					TargetElement = customDataNode.Attributes["targetElement"] != null ? customDataNode.Attributes["targetElement"].Value : "";
				}
			}

		}
	}

}
