/*
 * Builds DataField<T> instances by reflection, with T resolved from a type name through
 * XGUI.FindType. FromXMLNode reads the name, type and source type from an XML node and passes
 * either a fixed value or get/set data sources to the matching constructor. Create makes an empty
 * field through the parameterless constructor and sets its parent and name afterwards.
 */
using System;
using System.Xml;

namespace CyraVia.SoldeVik
{
    public class DataField
    {
        /// <summary>
        /// Creates a new IDataField from the xml node.
        /// </summary>
        public static IDataField FromXMLNode(IProject layout, IElement owner, XmlNode target)
        {
            // The name, type and sourcetype attributes must all be present. requiredsourcetype
            // defaults to None, and extraData defaults to an empty string.
            var name = target.Attributes["name"].Value;
            var type = target.Attributes["type"].Value;
            var sourcetype = target.Attributes["sourcetype"].Value;

            SourceType st = (SourceType)Enum.Parse(typeof(SourceType), sourcetype);
            SourceType reqSt = XMLUtilities.ReadAttribute<SourceType>(target, "requiredsourcetype", SourceType.None);
            string extraData = XMLUtilities.ReadAttribute<string>(target, "extraData", "");

            Type baseType = XGUI.FindType(type);
            Type newType = typeof(DataField<>).MakeGenericType(baseType);
            // A node without child nodes yields null instead of a data field.
            if (target.HasChildNodes)
            {                
                XmlNode valNode = target.SelectSingleNode("value");
                SourceType chosenSourceType = SourceType.Value;
                object chosenValue = null;
                DataSource getData = null;
                DataSource setData = null;

                // Any source type other than Value is treated as a data source. For a Value, only
                // value types and strings are deserialized from the value node's text; a failed
                // parse, or any other reference type, gives null.
                if (st == SourceType.Value)
                {
                    chosenSourceType = SourceType.Value;

                    string st_val = valNode.InnerText;
                    if (baseType.IsValueType || baseType == typeof(string))
                    {
                        try
                        {
                            chosenValue = XMLUtilities.DeserializeData(st_val, baseType);
                        }
                        catch
                        {
                            chosenValue = null;
                        }
                    }
                    else
                    {
                        chosenValue = null;
                    }
                }
                else
                {
                    chosenSourceType = SourceType.DataSource;
                    XmlNode getNode = target.SelectSingleNode("get");
                    XmlNode setNode;

                    // The get and set children are each optional, and a missing one leaves that
                    // data source null.
                    if (getNode != null)
                    {
                        XmlNode dataNode = getNode.SelectSingleNode("datasource");
                        getData = DataSource.FromXMLNode(layout, owner, dataNode);
                    }

                    setNode = target.SelectSingleNode("set");

                    if (setNode != null)
                    {
                        XmlNode dataNode = setNode.SelectSingleNode("datasource");
                        setData = DataSource.FromXMLNode(layout, owner, dataNode);

                    }

                }

                IDataField baseDataField = null;
                // Activator picks the DataField<T> constructor by argument list: (owner, name,
                // value) or (owner, name, get, set). The required source type is set on the result
                // afterwards.
                switch (chosenSourceType)
                {
                    case SourceType.Value:
                        baseDataField = (IDataField)Activator.CreateInstance(newType, new object[] { owner, name, chosenValue });
                        baseDataField.RequiredSourceType = reqSt;
                        return baseDataField;
                    case SourceType.DataSource:
                        baseDataField = (IDataField)Activator.CreateInstance(newType, new object[] { owner, name, getData, setData });
                        baseDataField.RequiredSourceType = reqSt;
                        return baseDataField;
                    default:
                        break;

                }
            }
            return null;
        }


        /// <summary>
        /// The field starts with UseSet off, so callers such as the variable initializer get a
        /// field that only supplies a value.
        /// </summary>
        public static IDataField Create(string name, IElement parent, Type endType)
        {
            Type baseType = typeof(DataField<>);
            Type resType = baseType.MakeGenericType(endType);
            var df = (IDataField)Activator.CreateInstance(resType);
            df.Parent = parent;
            df.Name = name;
            df.UseSet = false;

            return df;
        }


    }

}
