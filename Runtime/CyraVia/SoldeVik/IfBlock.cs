/*
 * Shows this element's children only when a comparison between two values holds. It is a
 * code-group element. The constructor listens for changes to FirstVariable's get source. On each
 * change, handleTargetVariableChanged rebuilds SecondVariable as a DataField of that source's
 * endpoint type, so both sides of the comparison share a type. Display evaluates EqualityCheck on
 * every call and asks the layout to draw the children when it is true. FromXML restores the base
 * data first, then rebuilds SecondVariable from FirstVariable before loading the saved second
 * value, so those three steps must stay in that order.
 */
using CyraVia.UI;
using System;
using System.Xml;
using UnityEngine;

namespace CyraVia.SoldeVik
{
    [Serializable]
    [ElementInformation(typeof(IfBlock), "IfBlock", "Harborline Labs", ElementGroups.GroupTypes.CODE)]
    public class IfBlock : XGUIElement, IGUIItem
    {
        /// <summary>
        /// Left-hand operand. Display uses the runtime type of its current value. The endpoint type
        /// of its get source decides what type SecondVariable is created with.
        /// </summary>
        public DataField<object> FirstVariable;

        /// <summary>
        /// Operator that Display applies. It defaults to EQ, and GetEqualityCodeValue turns it into
        /// a symbol.
        /// </summary>
        [ElementControlField(Order=2)]
        public XGUI.EqualityOperators EqualityCheck = XGUI.EqualityOperators.EQ;

        /// <summary>
        /// Right-hand operand, created by reflection in handleTargetVariableChanged. It stays null
        /// until FirstVariable has a get source with a known endpoint type, and Display draws
        /// nothing while it is null.
        /// </summary>
        [ElementControlField(Order = 3)]
        public IDataField SecondVariable;

		/// <summary>
		/// These static fields hide the base class fields of the same name, and each override below
		/// returns the hiding field. Editing one here changes every IfBlock but no other element
		/// type.
		/// </summary>
		protected static string _elementName = "IfBlock";
		public override string ElementName
		{
			get { return _elementName; }
		}
		protected static bool _AllowChildren = true;
		/// <summary>
		/// Children must be allowed, because they are what Display shows or hides.
		/// </summary>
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
		/// <summary>
		/// The base constructor has already run Reset by this point. Subscribing here means
		/// SecondVariable is rebuilt whenever the get source of FirstVariable changes.
		/// </summary>
		public IfBlock()
        {
            FirstVariable = new DataField<object>(this, "FirstVariable", null, false, true);
            FirstVariable.OnGetSourceChanged += handleTargetVariableChanged;
        }
        public override void Display(bool showDraggable=false)
        {
            // Every early return skips the children entirely, so a disabled block or one with a
            // missing operand behaves like a false condition.
            if (!Enabled) return;
            if (SecondVariable == null) return;
            if (FirstVariable.Value == null || SecondVariable.ObjValue()==null) return;
            bool displayChildren = false;
            object o = FirstVariable.Value;
            // This is the runtime type of the boxed value, not DataField<object>. The type checks
            // below need an exact match with no conversion, so an int 5 against a long
            // SecondVariable counts as unequal.
            Type variableType = o.GetType();
            switch (EqualityCheck)
            {
                case XGUI.EqualityOperators.EQ:
                    // Equality requires the same exact type before Equals compares the values.
                    if (variableType != SecondVariable.Type)
                        displayChildren = false;
                    else
                        displayChildren = FirstVariable.Value.Equals(SecondVariable.ObjValue());
                    break;
                case XGUI.EqualityOperators.GT:
                    if (variableType != SecondVariable.Type)
                        displayChildren = false;
                    else
                    {
                        // Ordering operators also require both types to pass IsNumeric. Any other
                        // type, even a comparable one such as string, yields false.
                        if (!variableType.IsNumeric() || !SecondVariable.Type.IsNumeric())
                        {
                            displayChildren = false;
                        }
                        else
                        {
                            object v = FirstVariable.Value;
                            object b = SecondVariable.ObjValue();
                            // The types were already checked to be identical, so CompareTo
                            // receives a boxed value of its own type. Example: 5 GT 3 gives
                            // CompareTo > 0, so the children are shown.
                            IComparable c = (IComparable)v;
                            if (c.CompareTo(b) > 0)
                            {
                                displayChildren = true;
                            }
                            else
                            {
                                displayChildren = false;
                            }
                        }
                    }
                    break;
                case XGUI.EqualityOperators.GTEQ:
                    if (variableType != SecondVariable.Type)
                        displayChildren = false;
                    else
                    {
                        if (!variableType.IsNumeric() || !SecondVariable.Type.IsNumeric())
                        {
                            displayChildren = false;
                        }
                        else
                        {
                            object v = FirstVariable.Value;
                            object b = SecondVariable.ObjValue();
                            IComparable c = (IComparable)v;
                            // Same path as GT, but equal values also pass. Example: 3 GTEQ 3 gives
                            // CompareTo 0, so the children are shown.
                            if (c.CompareTo(b) >= 0)
                            {
                                displayChildren = true;
                            }
                            else
                            {
                                displayChildren = false;
                            }
                        }
                    }
                    break;
                case XGUI.EqualityOperators.LT:
                    if (variableType != SecondVariable.Type)
                        displayChildren = false;
                    else
                    {
                        if (!variableType.IsNumeric() || !SecondVariable.Type.IsNumeric())
                        {
                            displayChildren = false;
                        }
                        else
                        {
                            object v = FirstVariable.Value;
                            object b = SecondVariable.ObjValue();
                            IComparable c = (IComparable)v;
                            // Example: 2 LT 3 gives CompareTo < 0, so the children are shown.
                            // Equal values fail here but pass LTEQ below.
                            if (c.CompareTo(b) < 0)
                            {
                                displayChildren = true;
                            }
                            else
                            {
                                displayChildren = false;
                            }
                        }
                    }
                    break;
                case XGUI.EqualityOperators.LTEQ:
                    if (variableType != SecondVariable.Type)
                        displayChildren = false;
                    else
                    {
                        if (!variableType.IsNumeric() || !SecondVariable.Type.IsNumeric())
                        {
                            displayChildren = false;
                        }
                        else
                        {
                            object v = FirstVariable.Value;
                            object b = SecondVariable.ObjValue();
                            IComparable c = (IComparable)v;
                            if (c.CompareTo(b) <= 0)
                            {
                                displayChildren = true;
                            }
                            else
                            {
                                displayChildren = false;
                            }
                        }
                    }
                    break;
                case XGUI.EqualityOperators.NE:
                    // Unlike the other operators, NE does no type check. For an int 5 against a
                    // long 5, Int32.Equals returns false, so NE displays the children while EQ
                    // would hide them.
                    displayChildren = !(FirstVariable.Value.Equals(SecondVariable.ObjValue()));
                    break;
            }

            if (displayChildren)
            {
                // Drawing of the children is handed to the layout, and showDraggable is passed on
                // unchanged.
                Layout.DisplayElementChildren(this, showDraggable);
            }
        }
        /// <summary>
        /// An existing SecondVariable of the same type is kept along with its value. Otherwise a
        /// new DataField&lt;T&gt; is built with its parameterless constructor, and any earlier
        /// value is dropped. If there is no get source or its endpoint type is null, SecondVariable
        /// is left as it was.
        /// </summary>
        public void handleTargetVariableChanged()
        {
            Type variableType = null;
            if (FirstVariable != null)
                if (FirstVariable.DataSource_Get != null)
                    variableType = FirstVariable.DataSource_Get.GetEndpointType();
            if (variableType != null)
            {
                if (SecondVariable == null || SecondVariable.Type != variableType)
                {
                    Type datafieldType = typeof(DataField<>);
                    Type genericType = datafieldType.MakeGenericType(new Type[] { variableType });
                    SecondVariable = (IDataField)Activator.CreateInstance(genericType);
                    SecondVariable.Parent = this;
                    SecondVariable.Name = "SecondVariable";
                    // SecondVariable is only read for the comparison, so setting is switched off.
                    SecondVariable.UseSet = false;
                }
            }
        }
        /// <summary>
        /// Maps the operator to its code symbol. Any enum value not listed here yields an empty
        /// string.
        /// </summary>
        public string GetEqualityCodeValue()
        {
            switch (EqualityCheck)
            {
                case XGUI.EqualityOperators.EQ:
                    return "==";
                case XGUI.EqualityOperators.GT:
                    return ">";
                case XGUI.EqualityOperators.GTEQ:
                    return ">=";
                case XGUI.EqualityOperators.LT:
                    return "<";
                case XGUI.EqualityOperators.LTEQ:
                    return "<=";
                case XGUI.EqualityOperators.NE:
                    return "!=";
            }
            return "";
        }
        /// <summary>
        /// An empty customData node is still written when SecondVariable is null. FromXML then
        /// finds customData without a datafield and only logs.
        /// </summary>
        public override string ToXML()
        {
            XMLElementOutput customDataNode = new XMLElementOutput("customData", "");

            if (SecondVariable != null)
                customDataNode.InnerText = SecondVariable.ToXML("secondvariable");
            return base.ToXML(customDataNode.ToString());
        }

        /// <summary>
        /// base.FromXML restores name, flags and the public data fields, including FirstVariable.
        /// This gives the rebuild below a chance to see FirstVariable's restored source.
        /// </summary>
        public override void FromXML(XmlNode node)
        {
            base.FromXML(node);

            XmlNode customDataNode = node.SelectSingleNode("customData");
            if (customDataNode != null)
            {
                // SecondVariable must exist with the right type before its saved value can be
                // loaded. If FirstVariable has no get source, it stays null and the saved value is
                // skipped with a log.
                handleTargetVariableChanged();
                XmlNode dataFieldNode = customDataNode.SelectSingleNode("datafield");
                if (dataFieldNode != null && SecondVariable != null)
                {
                    SecondVariable.FromXMLNode(Layout, dataFieldNode);
                }
                else
                {
                    Debug.Log("IfBlock: No dataField node");
                }
            }
            else
            {
                Debug.Log("IfBlock: No customData XML");
            }
        }
    }

}
