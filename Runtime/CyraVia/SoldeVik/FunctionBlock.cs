/*
 * A callable block of child elements with named, typed parameters. Its Display only checks
 * Enabled, so the children run through Execute, which copies arguments into the Parameters control
 * variables and then has Layout display the children; every overload returns null. Children reach
 * the parameters by name through GetVariableByName. ToXML stores the return type and each
 * parameter's name and type, and FromXML rebuilds the parameter list from them.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace CyraVia.SoldeVik
{
	[Serializable]
	[ElementInformation(typeof(FunctionBlock), "FunctionBlock", "Sample Author", ElementGroups.GroupTypes.CODE)]
	public class FunctionBlock : XGUIElement, IGUIItem
	{
		protected static string _elementName = "FunctionBlock";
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

		protected static bool _UsesCustomSettings = false;
		public override bool UsesCustomSettings { get { return _UsesCustomSettings; } }

		protected static bool _UsesLayoutOptions = false;
		public override bool UsesLayoutOptions { get { return _UsesLayoutOptions; } }

		public override bool UseEventHandlers { get { return false; } }

        // Return object
        public Type ReturnType = null;

        /// <summary>
        /// GetVariables hands out this same list, so a caller that edits it edits the block's
        /// parameters.
        /// </summary>
        public List<ControlVariable> Parameters = new List<ControlVariable>();
        
        public FunctionBlock()
			:base()
		{
		}
		
		public override void Display(bool showDraggable = false)
		{
			if (!Enabled)
				return;
        }
        public object Execute(bool editMode = false)
        {
            // No parameters are set here, so children see whatever values the last call left in
            // them.
            Layout.DisplayElementChildren(this, editMode);
            return null;
        }

        public object Execute(ControlVariable[] parameters, bool editMode = false)
        {
            // A count mismatch logs and returns before any parameter is set or any child runs, so
            // a block with two parameters called with three arguments does nothing.
            if(parameters.Length != Parameters.Count)
            {
                Debug.Log("Function Block: " + Name + " : Execute passed parameter count does not match required parameter count.");
                return null;
            }
            for (int i = 0; i < Parameters.Count; i++)
            {
                // A mismatched argument is logged and skipped, leaving that parameter's earlier
                // value while the rest are still set and the body still runs. The type check is
                // made against the declared type of the ControlVariable passed in.
                if (Parameters[i].Type != parameters[i].Type && !Parameters[i].Type.IsAssignableFrom(parameters[i].Type))
                {
                    Debug.Log("Function Block: " + Name + " : passed parameter type does not match required parameter type and is can not be assigned to parameter type.");
                }else{
                    // The parameter keeps its own ControlVariable and takes only the passed one's
                    // Value.
                    Parameters[i].Value = parameters[i].Value;
                }
            }
            // The children run even when some arguments were skipped for a type mismatch.
            Layout.DisplayElementChildren(this, editMode);
            return null;
        }

		public object Execute(object[] parameterValues, bool editMode = false)
		{
			if(parameterValues.Length != Parameters.Count)
			{
				Debug.Log("Function Block: " + Name + " : Execute passed value count does not match required parameter count.");
				return null;
			}

            for (int i = 0; i < Parameters.Count; i++)
			{
				// A null argument is stored without a type check, since it has no runtime type to
				// test.
				if(parameterValues[i] == null)
				{
                    Parameters[i].Value = null;
                    continue;
				}
				Type valueType = parameterValues[i].GetType();
				// The test uses the value's runtime type. An int passed to an object parameter is
				// assignable and stored, while a long passed to an int parameter is logged and
				// skipped, and the parameter keeps its earlier value.
				if(Parameters[i].Type != parameterValues[i].GetType() && !Parameters[i].Type.IsAssignableFrom(valueType))
                {
                    Debug.Log("Function Block: " + Name + " : value type does not match parameter type and is can not be assigned to parameter type.");
                }else{
					Parameters[i].Value = parameterValues[i];
                }
            }
            Layout.DisplayElementChildren(this, editMode);
			return null;
		}

        /// <summary>
        /// Parameters are also a control variable name.
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public override ControlVariable GetVariableByName(string name)
        {
            // Parameters are searched in list order before the base lookup, so a parameter hides
            // any base variable of the same name, and the first of two equal names wins.
            for(int i=0;i<Parameters.Count;i++)
            {
                if (Parameters[i].Name == name)
                    return Parameters[i];
            }
            return base.GetVariableByName(name);

        }

        /// <summary>
        /// Convienience if all control variables are named already
        /// </summary>
        /// <returns></returns>
        public override List<ControlVariable> GetVariables()
        {
            return Parameters; 
        }


        public override string ToXML()
        {
            XMLElementOutput ele = new XMLElementOutput("functionData", "");
            // The return type is written by its short Name and read back through XGUI.FindType;
            // with none set the attribute is left out and FromXML passes an empty string to
            // FindType.
            if (ReturnType != null)
                ele.addAttribute("returnType", ReturnType.Name);
            //save out the parameters

            XMLElementOutput childElement = ele.CreateChild("parameters", "");
            for (int i = 0; i < Parameters.Count; i++)
            {
                XMLElementOutput paramElement = childElement.CreateChild("parameter", "");
                paramElement.addAttribute("name", Parameters[i].Name);
                // Each parameter type is written as its full type name, which FromXML hands to
                // XGUI.FindType.
                paramElement.addAttribute("type", Parameters[i].Type.FullName);
            }

            return base.ToXML(ele.ToString());
        }

        public override void FromXML(System.Xml.XmlNode node)
        {
            // base.FromXML runs first, so shared element data is in place before parameters are
            // added.
            base.FromXML(node);
            
            System.Xml.XmlNode functionData = node.SelectSingleNode("functionData");
            if (functionData != null)
            {
                if (functionData.Attributes != null)
                {
                    string strType = functionData.Attributes["returnType"] != null ? functionData.Attributes["returnType"].Value : "";
                    ReturnType = XGUI.FindType(strType); 
                }

                System.Xml.XmlNode parameterNode = functionData.SelectSingleNode("parameters");
                if (parameterNode != null)
                {
                    System.Xml.XmlNodeList paramTypeList = parameterNode.SelectNodes("parameter");
                    for (int i=0;i<paramTypeList.Count;i++)
                    {
                        System.Xml.XmlNode paramNode = paramTypeList[i];
                        if (paramNode.Attributes != null)
                        {
                            
                            if (paramNode.Attributes["name"] != null && paramNode.Attributes["type"] != null) 
                            {
                                string strName = paramNode.Attributes["name"].Value;
                                string strType = paramNode.Attributes["type"].Value;
                                
                                Type paramType = XGUI.FindType(strType);
                                // A type that cannot be resolved drops only that parameter; later
                                // ones still load, so their positions shift down.
                                if(paramType == null)
                                {
                                    Debug.Log("FunctionBlock:FromXml: paramType == null: "+ strType);
                                    continue;
                                }
                                // Parameters are appended to the existing list, so loading into a
                                // block that already has parameters adds to them; the type string
                                // is passed on, and the resolved type serves only to confirm it
                                // exists.
                                Parameters.Add(new ControlVariable(this, XGUI.FieldAccessorType.Protected, XGUI.FieldInstanceType.Instance, strType, strName));
                            }else{
                                Debug.Log("FunctionBlock:FromXml: paramType does not have both name and type attributes");
                                continue;
                            }
                        }else{
                            Debug.Log ("FunctionBlock:FromXml: parameter has no attributes");
                            continue;
                        }
                    }
                }
            }
        }
    }
}
