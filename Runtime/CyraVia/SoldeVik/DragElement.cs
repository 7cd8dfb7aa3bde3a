/*
 * Moves another element of the same layout, found by name, by the mouse drag delta scaled by a
 * sensitivity factor. Display does all the work on each GUI pass: it returns early unless the
 * element is enabled, a target name is set and the current event is a drag, and then it scans
 * Layout.AllChildren for the target. The element draws nothing itself and takes no children. ToXML
 * writes the target name as an attribute of a customData node, and FromXML reads it back from that
 * node after the base load.
 */
using System;

using UnityEngine;

namespace CyraVia.SoldeVik
{
	[Serializable]
	[ElementInformation(typeof(DragElement), "DragElement", "Sample Author", ElementGroups.GroupTypes.CODE)]
	public class DragElement : XGUIElement, IGUIItem
	{
		protected static string _elementName = "DragElement";
		public override string ElementName { get { return _elementName; } }

		protected static bool _AllowChildren = false;
		public override bool AllowChildren { get { return _AllowChildren; } }

		protected static bool _UsesGUIContent = false;
		public override bool UsesGUIContent { get { return _UsesGUIContent; } }

		protected static bool _canUseAbsolutePosition = false;
		public override bool canUseAbsolutePosition { get { return _canUseAbsolutePosition; } }

		protected static ElementGroups.GroupTypes _elementGroup = ElementGroups.GroupTypes.CODE;
		public override ElementGroups.GroupTypes ElementGroup { get { return _elementGroup; } }

		protected static bool _RequiresAbsolutePosition = false;
		public override bool RequiresAbsolutePosition { get { return _RequiresAbsolutePosition; } }

		protected static bool _RequiresAutoPosition = false;
		public override bool RequiresAutoPosition { get { return _RequiresAutoPosition; } }

		protected static bool _UsesStyle = false;
		public override bool UsesStyle { get { return _UsesStyle; } }

		protected static bool _UsesGUIColors = false;
		public override bool UsesGUIColors { get { return _UsesGUIColors; } }

		protected static bool _UsesCustomSettings = true;
		public override bool UsesCustomSettings { get { return _UsesCustomSettings; } }

		protected static bool _UsesLayoutOptions = false;
		public override bool UsesLayoutOptions { get { return _UsesLayoutOptions; } }

		public override bool UseEventHandlers { get { return false; } }

		//Custom -----------------------
        [ElementSelector(Order = 1)]
		public string TargetElement;

		/// <summary>
		/// Multiplier applied to the drag delta; at 1.0 the target moves exactly as far as the
		/// mouse does.
		/// </summary>
		public DataField<float> MouseSensativity;
		public DragElement()
			:base()
		{
			MouseSensativity = new DataField<float>(this, "MouseSensativity", 1.0f);
			// UseSet is turned off for the sensitivity field; its default value is 1.0.
			MouseSensativity.UseSet = false;
		}
		
		public override void Display(bool showDraggable = false)
		{
			if (!Enabled)
				return;

			if (String.IsNullOrEmpty(TargetElement) || TargetElement == "<none>")
				return;

			// Only drag events move the target, so other events that reach Display in the same
			// frame return here.
			if (Event.current.type != EventType.MouseDrag)
				return;

			// Linear scan that compares each element's Name with TargetElement using exact,
			// case-sensitive string equality.
			for (int i = 0; i < Layout.AllChildren.Count; i++)
			{
				if (Layout.AllChildren[i].Name == TargetElement)
				{
					// Only elements with Specify positioning are moved; a matching name with
					// another position type is passed over and the search continues.
					if (Layout.AllChildren[i].PositionType == XGUI.ElementPositionType.Specify)
					{
						// Example: delta (4, -2) with sensitivity 0.5 moves the target by (2, -1).
						Vector2 delta = Event.current.delta;
						Layout.AllChildren[i].Position += delta * MouseSensativity.Value;
						// Stops at the first matching element, so duplicate names move only one.
						return;
					}
				}
			}
		}

		public override string ToXML()
		{
			XMLElementOutput ele = new XMLElementOutput("customData", "");
			ele.addAttribute("targetElement", TargetElement);

			// The custom node is passed to the base serializer as a string, which embeds it in
			// this element's XML.
			return base.ToXML(ele.ToString());
		}

		public override void FromXML(System.Xml.XmlNode node)
		{
			// Base fields load first, and then the customData child of the same node is looked up.
			base.FromXML(node);

			System.Xml.XmlNode ele = node.SelectSingleNode("customData");
			// Reads targetElement from the customData child, defaulting to an empty string.
			TargetElement = XMLUtilities.ReadAttribute<string>(ele, "targetElement", "");
        }
    }
}
