/*
 * Describes a call to a FunctionBlock by name, with a list of argument fields. ExecuteFromLayout
 * looks the block up through the project, evaluates each argument field in order and hands the
 * values to FunctionBlock.Execute, which checks their count and types. GetDisplayCode renders the
 * same call as source text. ToXML and FromXML round-trip the method name, the return variable name
 * and the argument fields.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using UnityEngine;

namespace CyraVia.SoldeVik
{
	public class MethodCallData
	{
        public string MethodName = "";
        public string ReturnVariable = "";
        public List<IDataField> ParamVars = new List<IDataField>();

        public void ExecuteFromLayout(IProject Layout)
        {
            var functionBlock = Layout.GetFunctionBlock(MethodName);
            // An unknown method name ends the call silently, with nothing logged.
            if (functionBlock == null)
                return;

            object[] args = new object[ParamVars.Count];
            for (int i = 0; i < ParamVars.Count; i++)
            {
                // Arguments are read at call time, so each run sees the fields' current values.
                args[i] = ParamVars[i].ObjValue();
            }
            functionBlock.Execute(args);
        }

        public string GetDisplayCode(IProject Layout)
        {
            var functionBlock = Layout.GetFunctionBlock(MethodName);
            if (functionBlock == null)
                return "";

            // With MethodName "Foo" and arguments whose code values are "1" and "x", this gives
            // "Foo(1,x);"; no arguments gives "Foo();", and an unknown block gives an empty
            // string.
            string strParams = string.Join(",", ParamVars.Select(p => p.GetCodeValue()).ToArray());
            return string.Format("{0}({1});", MethodName, strParams);
        }

        public string ToXML()
        {
            XMLElementOutput ele = new XMLElementOutput("methodCallData", "");
            ele.addAttribute("method", MethodName);
            ele.addAttribute("returnVariable", ReturnVariable);

            XMLElementOutput childElement = ele.CreateChild("parameterVariables", "");
            for (int i = 0; i < ParamVars.Count; i++)
            {
                childElement.children.Add(ParamVars[i].GetElementOutput("parameter"));
            }

            return ele.ToString();
        }

        public static MethodCallData FromXML(IProject layout, Element owner, XmlNode node)
        {
            if (node == null)
                return null;
            if (node.Attributes == null)
                return null;
            // Both method and returnVariable are required, though either may be empty; without
            // either one the whole entry loads as null.
            if (node.Attributes["method"] == null)
                return null;
            if (node.Attributes["returnVariable"] == null)
                return null;

            string strMethod = node.Attributes["method"].Value;
            string strReturnVar = node.Attributes["returnVariable"].Value;

            //go through children
            List<IDataField> paramVars = new List<IDataField>();

            XmlNode paramVarNode = node.SelectSingleNode("parameterVariables");
            if (paramVarNode != null)
            {
                XmlNodeList nodes = paramVarNode.SelectNodes("parameter");
                foreach (XmlNode childNode in nodes)
                {
                    // Arguments keep their document order, which is the order Execute matches them
                    // to parameters.
                    paramVars.Add(DataField.FromXMLNode(layout, owner, childNode));
                }
            }

            return new MethodCallData
            {
                MethodName = strMethod,
                ReturnVariable = strReturnVar,
                ParamVars = paramVars
            };
        }

	}
}
