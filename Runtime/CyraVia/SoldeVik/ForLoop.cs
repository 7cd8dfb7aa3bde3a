/*
 * Runs its child elements repeatedly in the manner of a for statement. A counter starts at
 * IntialValue, is compared against MaxValue with the chosen EqualityCheck operator before each
 * pass, and grows by StepValue after it. Before each pass the counter is copied into controlValue,
 * which children find through GetVariableByName under the name set in controlVariable. Display
 * does nothing while StepValue is 0, and a count kept per Display call caps a run at 1000 passes.
 * ToXML and FromXML store the operator, the variable name and the three value fields.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

namespace CyraVia.SoldeVik
{
	[Serializable]
	[ElementInformation(typeof(ForLoop), "ForLoop", "Sample Author", ElementGroups.GroupTypes.CODE)]
	public class ForLoop : XGUIElement, IGUIItem
	{
		protected static string _elementName = "ForLoop";
		public override string ElementName { get { return _elementName; } }

		protected static bool _AllowChildren = true;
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

        /// <summary>
        /// Editing this field calls updateControlValue, which renames controlValue to match; an
        /// empty name leaves the old one in place.
        /// </summary>
        [ElementControlField(Order = 0, ChangeCallback = "updateControlValue")]
        public string controlVariable;

        /// <summary>
        /// The comparison operator used to determine if the loop should continue.
        /// </summary>
        [ElementControlField(Order = 1)]
        public XGUI.EqualityOperators EqualityCheck = XGUI.EqualityOperators.EQ;

        /// <summary>
        /// The intial/start value for control variable
        /// </summary>
        public DataField<int> IntialValue;

        /// <summary>
        /// The value used to determine when the loop should stop
        /// </summary>
        public DataField<int> MaxValue;

        /// <summary>
        /// The amount to increase or decrease the control variable per iteration
        /// </summary>
        public DataField<int> StepValue;

        /// <summary>
        /// The necessary variable used to track the control value during processing.
        /// </summary>
        public ControlVariable controlValue;
        /// <summary>
        /// cValue is the running counter, and iValue is the start value, read once per Display
        /// call.
        /// </summary>
        private int cValue;
        private int iValue;

        /// <summary>
        /// A count of iterations used to warn when the loop gets out of control.
        /// </summary>
        private int safetyCount = 0;
        private const int safetyLimit = 1000;

        public ForLoop()
			: base()
        {
            IntialValue = new DataField<int>(this, "InitialValue", 0);
            MaxValue = new DataField<int>(this, "MaxValue", 0);
            StepValue = new DataField<int>(this, "StepValue",0);
            // The control variable is a protected instance int named "controlValue" until
            // controlVariable supplies another name.
            controlValue = new ControlVariable(this, XGUI.FieldAccessorType.Protected, XGUI.FieldInstanceType.Instance, "int", "controlValue");
            controlValue.Value = 0;
        }
        public override void Display(bool showDraggable = false)
        {
            if (!Enabled)
                return;

            if (HasErrors())
                return;

            // IntialValue is read once, but MaxValue and StepValue are read again on every test
            // and step, so a child that changes them changes the running loop.
            iValue = IntialValue.Value;
            safetyCount = 0;

            switch(EqualityCheck)
            {
                case XGUI.EqualityOperators.EQ:
                    // EQ runs only while the counter equals MaxValue: with start 5, max 5 and step
                    // 1 the children run once, then 6 fails the test.
                    for(cValue = iValue;cValue == MaxValue.Value && safetyCount < safetyLimit;cValue+= StepValue.Value)
                    {
                        ForLoopInternal(showDraggable);
                    }
                    break;
                case XGUI.EqualityOperators.GT:
                    // With start 10, max 0 and step -2 the counter takes 10, 8, 6, 4, 2, so the
                    // children run five times; a positive step here runs until the safety cap.
                    for(cValue = iValue;cValue > MaxValue.Value && safetyCount < safetyLimit;cValue+= StepValue.Value)
                    {
                        ForLoopInternal(showDraggable);
                    }
                    break;
                case XGUI.EqualityOperators.GTEQ:
                    for(cValue = iValue;cValue >= MaxValue.Value && safetyCount < safetyLimit;cValue+= StepValue.Value)
                    {
                        ForLoopInternal(showDraggable);
                    }
                    break;
                case XGUI.EqualityOperators.LT:
                    // With start 0, max 3 and step 1 the counter takes 0, 1, 2 and the children
                    // run three times; LTEQ would add a fourth pass at 3.
                    for(cValue = iValue;cValue < MaxValue.Value && safetyCount < safetyLimit;cValue+= StepValue.Value)
                    {
                        ForLoopInternal(showDraggable);
                    }
                    break;
                case XGUI.EqualityOperators.LTEQ:
                    for(cValue = iValue;cValue <= MaxValue.Value && safetyCount < safetyLimit;cValue+= StepValue.Value)
                    {
                        ForLoopInternal(showDraggable);
                    }
                    break;
                // NE ends only if stepping lands exactly on MaxValue; from 0 with step 2 toward 5
                // it never does, and the safety count ends it.
                case XGUI.EqualityOperators.NE:
                    for(cValue = iValue;cValue != MaxValue.Value && safetyCount < safetyLimit;cValue+= StepValue.Value)
                    {
                        ForLoopInternal(showDraggable);
                    }
                    break;
            }
        }

        protected void ForLoopInternal(bool showDraggable)
        {
            // This is set before the children run, so every child in this pass reads the same
            // counter value.
            controlValue.Value = cValue;

            for (int i = 0; i < Children.Count; i++)
            {
                XGUIElement child = Children[i];
                // Unity's GUI colours are global; they are set only for children that ask, and a
                // value set stays in force for everything drawn after it.
                if (child.UseBGColor) GUI.backgroundColor = child.BackgroundColor;
                if (child.UseContentColor) GUI.contentColor = child.ContentColor;
                child.Display(showDraggable);
            }

            // The count rises after the children run and Display tests it before each pass, so at
            // most 1000 passes happen.
            safetyCount++;
            // Logs once, at the thousandth iteration, which also ends the loop.
            if (safetyCount == safetyLimit)
            {
                Debug.Log("XGUI: ForLoop element: Your foor loop seems to be out of control. It has be pre-maturely ended for you. Please fix this as performance will be degraded until you do so.");
            }
        }

        public void updateControlValue()
        {
            if(!String.IsNullOrEmpty(controlVariable))
                controlValue.Name = controlVariable;
        }

        public override ControlVariable GetVariableByName(string name)
        {
            // The loop's own variable is matched first; any other name goes to the base lookup.
            if(name == controlValue.Name)
                return controlValue; 
            return base.GetVariableByName(name);
        }

        /// <summary>
        /// Convienience if all control variables are named already
        /// </summary>
        /// <returns></returns>
        public override List<ControlVariable> GetVariables()
        {
            // A new list is built on each call, holding only the control variable.
            List<ControlVariable> list = new List<ControlVariable>();
            list.Add(controlValue);
            return list;
        }

        public override string ToXML()
        {
            // The operator is written as its enum name, which FromXML parses back; the three value
            // fields go into the inner text of the customData node.
            XMLElementOutput ele = new XMLElementOutput("customData", "");
            ele.addAttribute("controlVariable", controlVariable);
            ele.addAttribute("equalityCheck", EqualityCheck.ToString());

			ele.EncodeToInnerText(IntialValue.ToXML("initialValue"));
            ele.EncodeToInnerText(MaxValue.ToXML("maxValue"));
            ele.EncodeToInnerText(StepValue.ToXML("stepValue"));

            return base.ToXML(ele.ToString());
        }

        public override void FromXML(System.Xml.XmlNode node)
        {
            // base.FromXML runs first, so the shared element data is loaded before the loop's own
            // settings.
            base.FromXML(node);

			System.Xml.XmlNode ele = node.SelectSingleNode("customData");
            if (ele.Attributes != null)
            {
                // A missing controlVariable attribute gives an empty name, which
                // updateControlValue then ignores.
                controlVariable = ele.Attributes["controlVariable"] != null ? ele.Attributes["controlVariable"].Value : "";

                if (ele.Attributes["equalityCheck"] != null)
                {
                    // A value that is not an EqualityOperators member name makes Enum.Parse throw.
                    EqualityCheck = (XGUI.EqualityOperators)Enum.Parse(typeof(XGUI.EqualityOperators), ele.Attributes["equalityCheck"].Value);
                }
            }

            //initial value
            System.Xml.XmlNode valueNode = node.SelectSingleNode("initialValue");
			// Each value node is optional; when one is absent its field keeps the constructor
			// default of 0.
			if (valueNode != null)
				IntialValue.FromXMLNode(Layout, valueNode);

            //maxValue
            valueNode = node.SelectSingleNode("maxValue");
			if (valueNode != null)
				MaxValue.FromXMLNode(Layout, valueNode);

            //StepValue
            valueNode = node.SelectSingleNode("stepValue");
			if (valueNode != null)
				StepValue.FromXMLNode(Layout, valueNode);
             
            // This is called here so the loaded name reaches controlValue.
            updateControlValue();
		}

        public override bool HasErrors()
        {
            // A zero step is the only error checked, and it makes Display return before any pass.
            if (StepValue.Value == 0)
                return true;
            return false;
        }

        public override string GetErrorMessage()
        {
            int value = StepValue.Value;
            // This uses the same test as HasErrors, so the message is empty exactly when HasErrors
            // is false.
            if (value == 0)
                return "Step Value is 0. MaxValue would never be reached.";
            return "";
        }
    }
}
