/*
 * Links a Unity event type to a MethodCallData call, together with the InsideElementRect flag, and
 * saves and loads that link as an eventHandler XML node.
 */
using System;
using System.Xml;
using UnityEngine;

namespace CyraVia.SoldeVik
{
	public class XEventHandler
	{
		public EventType Type;
		public MethodCallData methodData = new MethodCallData();
		public bool InsideElementRect = false;

		public string ToXML()
		{
			XMLElementOutput ele = new XMLElementOutput("eventHandler", "");
			ele.addAttribute("type", Type.ToString());
			ele.addAttribute("insideElementRect", InsideElementRect ? "true" : "false");
			ele.InnerText = methodData.ToXML();
		
			return ele.ToString();
		}

		public static XEventHandler FromXML(IProject layout, Element owner, XmlNode node)
		{
			if (node == null)
				return null;
			if (node.Attributes == null)
				return null;
			if (node.Attributes["type"] == null)
				return null;

			string strTypeName = node.Attributes["type"].Value;
			bool insideElementRect = false;
			// Boolean.Parse accepts "true" or "false" in any case and throws on other text; a
			// missing attribute leaves the flag false.
			if (node.Attributes["insideElementRect"] != null)
				insideElementRect = Boolean.Parse(node.Attributes["insideElementRect"].Value);

			XmlNode methodCallDataNode = node.SelectSingleNode("methodCallData");
			MethodCallData methodCallData = null;
			// With no methodCallData node the handler is built with the default instance.
			if (methodCallDataNode != null)
			{
				// A methodCallData node lacking its method or returnVariable attribute yields null
				// here, so the handler's methodData is null.
				methodCallData = MethodCallData.FromXML(layout, owner, methodCallDataNode);
            }else{
				methodCallData = new MethodCallData();
            }

			// Enum.Parse throws when the type attribute is not an EventType member name.
			return new XEventHandler
				{
					Type = (EventType)Enum.Parse(typeof(EventType), strTypeName),
					methodData = methodCallData,
					InsideElementRect = insideElementRect	
				};
		}		
	}
}
