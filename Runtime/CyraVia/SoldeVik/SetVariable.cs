/*
 * Copies a value into a bound target each time it is displayed. On every Display it writes the
 * value of its own data field into the destination that FirstVariable's set source points at.
 * FirstVariable is created for setting, and its set-source change event rebuilds myDataField
 * through DataField.Create with the destination's endpoint type, so the value field follows the
 * target's type. HasErrors and GetErrorMessage flag a missing or unready value field. ToXML and
 * FromXML keep that field in customData, and FromXML rebuilds it from the restored source before
 * loading its value.
 */
using CyraVia.UI;
using System;
using System.Xml;
using UnityEngine;
using CyraVia.SoldeVik;

namespace CyraVia.SoldeVik
{
    [Serializable]
    [ElementInformation(typeof(SetVariable), "SetVariable", "Harborline Labs", ElementGroups.GroupTypes.CODE)]
    public class SetVariable : XGUIElement, IGUIItem
    {
        /// <summary>
        /// Destination of the copy. Its set source, not a get source, drives the type of
        /// myDataField.
        /// </summary>
        public DataField<object> FirstVariable;

        /// <summary>
        /// Holds the value to copy. It is created under the name "SecondVariable", matching the
        /// wording of the error messages, and serialized under "myDataField".
        /// </summary>
        [ElementControlField(Order = 3)]
        public IDataField myDataField;

		protected static string _elementName = "SetVariable";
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
		public SetVariable()
        {
            // Unlike IfBlock, this field is bound on the set side, and the listener is attached to
            // OnSetSourceChanged.
            FirstVariable = new DataField<object>(this, "FirstVariable",null,true,false);
            FirstVariable.OnSetSourceChanged += handleTargetVariableChanged;
        }
        public override void Display(bool showDraggable = false)
        {
            if (!Enabled) return;

            // Any exception is logged as "Bad Set Value" and swallowed, so display continues. That
            // includes a null myDataField when the endpoint type was unknown, and a value the
            // destination rejects.
            try
            {
                // Nothing is written until a set source exists and reports ready. Until then each
                // Display call is silently a no-op.
                if (FirstVariable.DataSource_Set != null)
					if (FirstVariable.DataSource_Set.IsReady())
						FirstVariable.Value = myDataField.ObjValue();
            }
            catch
            {
                Debug.Log("Bad Set Value");
            }
        }

        /// <summary>
        /// This replaces the base style-name check rather than adding to it. The element is in
        /// error while the value field is missing or cannot yet be read.
        /// </summary>
        public override bool HasErrors()
        {
            if (myDataField == null)
                return true;
            if (myDataField.IsGetReady() == false)
                return true;
            return false;
        }
        public override string GetErrorMessage()
        {
            // Both failure cases give the same message. An empty string means no error.
            if (myDataField == null)
                return "Second Variable is not ready";
            if (myDataField.IsGetReady() == false)
                return "Second Variable is not ready";
            return "";
        }
        /// <summary>
        /// An existing value field of the same type is kept along with its value. A type change or
        /// a first binding creates a new one through DataField.Create. A null endpoint type leaves
        /// myDataField unchanged.
        /// </summary>
        public void handleTargetVariableChanged()
        {
            Type variableType = null;
            if (FirstVariable != null)
                if (FirstVariable.DataSource_Set != null)
                    variableType = FirstVariable.DataSource_Set.GetEndpointType();
            if (variableType != null)
            {
                if (myDataField == null || myDataField.Type != variableType)
                {
                    myDataField = DataField.Create("SecondVariable", this, variableType);
                }
            }
        }
        public override string ToXML()
        {
            XMLElementOutput customDataNode = new XMLElementOutput("customData","");

            // When there is no value field, an empty customData node is written, and loading it
            // only logs a message.
            if (myDataField != null)
                customDataNode.InnerText = myDataField.ToXML("myDataField");
            return base.ToXML(customDataNode.ToString());
        }
        public override void FromXML(XmlNode node)
        {
            base.FromXML(node);

            XmlNode customDataNode = node.SelectSingleNode("customData");
            if (customDataNode != null)
            {
                // The value field must be rebuilt from FirstVariable's restored set source before
                // the saved datafield can be loaded into it.
                handleTargetVariableChanged();
                XmlNode dataFieldNode = customDataNode.SelectSingleNode("datafield");
                if (dataFieldNode != null && myDataField != null)
                {
                    myDataField.FromXMLNode(Layout, dataFieldNode);
                }
                else
                {
                    Debug.Log("SetVariable: No dataField node");
                }
            }else{
                Debug.Log("SetVariable: No customData XML");
            }
        }
    }
}
