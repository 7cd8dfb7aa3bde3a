/*
 * Defines a code-group layout element whose only runtime work is to read the value of its
 * FunctionCall data field each time it is displayed while enabled. The capability properties mark
 * it as taking no children, style, colours or layout options and as positioned automatically, with
 * custom settings on, so its one setting is that field.
 */
using System;

using UnityEngine;

namespace CyraVia.SoldeVik
{
	[Serializable]
	[ElementInformation(typeof(CallMethod), "Call Method", "Sample Author", ElementGroups.GroupTypes.CODE)]
	public class CallMethod : XGUIElement, IGUIItem
	{
		/// <summary>
		/// Each capability property returns a protected static field, so one value holds for every
		/// CallMethod instance and changing the static changes them all.
		/// </summary>
		protected static string _elementName = "CallMethod";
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

        public DataField<object> FunctionCall;

        public CallMethod()
            : base()
        {
            // Creating the field here makes it exist before Display first reads it; it is owned by
            // this element under the name "RemoteCall".
            FunctionCall = new DataField<object>(true, this, "RemoteCall");
        }
		
		public override void Display(bool showDraggable = false)
		{
			if (!Enabled)
				return;

          
            // Any effect this element has comes from reading FunctionCall.Value here; nothing else
            // in Display acts on the result.
            object ReturnObject = FunctionCall.Value;
        }

		public override void DrawDisplayRect()
		{
			if (!Enabled)
				return;

       
		}
	}
}
