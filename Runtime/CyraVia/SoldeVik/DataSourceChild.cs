/*
 * Represents one link of a DataSource path: a member name, its declared type, its link kind, and
 * any inputs the link needs when it runs. Method and constructor arguments are kept as three
 * parallel lists of types, names and data fields, and indexer inputs as two parallel lists of
 * types and data fields; AddParameterDataField and AddIndexType append to their lists together, so
 * one position means the same input in each. Every data field is a DataField of the input's type,
 * created by reflection and given the parent source's Owner as its Parent, so the parent must be
 * set before any input is added. GetParameterValueArray gathers the current field values for
 * invocation, and ToXML and FromXMLNode save and rebuild a link with its inputs.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;
using System;

namespace CyraVia.SoldeVik
{
    [Serializable]
    public class DataSourceChild
    {
        [Serializable]
        public enum ParameterSources
        {
            Value,
            Variable
        }

        /// <summary>
        /// Source this link belongs to; its Owner becomes the Parent of each data field created
        /// afterwards.
        /// </summary>
        private DataSource _Parent;
        public DataSource Parent
        {
            get
            {
                return _Parent;
            }
            set
            {
                _Parent = value;
            }
        }

        private string _Name;
        public string Name
        {
            get
            {
                return _Name;
            }
            set
            {
                _Name = value;
            }
        }

        private Type _Type;
        public Type Type
        {
            get
            {
                return _Type;
            }
            set
            {
                _Type = value;
            }
        }

        private DataSource.DataSourceLinkType _LinkType;
        public DataSource.DataSourceLinkType LinkType
        {
            get
            {
                return _LinkType;
            }
            set
            {
                _LinkType = value;
            }
        }

        /// <summary>
        /// DataSource passes these to GetMethod to pick an overload, so their order must match the
        /// order of the arguments.
        /// </summary>
        private List<Type> _MethodParameterTypes = new List<Type>();
        public List<Type> MethodParameterTypes
        {
            get
            {
                return _MethodParameterTypes;
            }
            set
            {
                _MethodParameterTypes = value;
            }
        }

        /// <summary>
        /// GetParameterValueArray sizes its result by the count of this list.
        /// </summary>
        private List<string> _MethodParameterNames = new List<string>();
        public List<string> MethodParameterNames
        {
            get
            {
                return _MethodParameterNames;
            }
            set
            {
                _MethodParameterNames = value;
            }
        }

        /// <summary>
        /// One data field per parameter, giving the runtime argument through ObjValue and the
        /// source text through GetCodeValue.
        /// </summary>
        private List<IDataField> _MethodParameterFields = new List<IDataField>();
        public List<IDataField> MethodParameterFields
        {
            get
            {
                return _MethodParameterFields;
            }
            set
            {
                _MethodParameterFields = value;
            }
        }

        /// <summary>
        /// IndexerTypes and IndexerDataFields are parallel lists, kept at the same length by
        /// AddIndexType.
        /// </summary>
        private List<Type> _IndexerTypes = new List<Type>();
        public List<Type> IndexerTypes
        {
            get
            {
                return _IndexerTypes;
            }
            set
            {
                _IndexerTypes = value;
            }
        }

        private List<IDataField> _IndexerDataFields = new List<IDataField>();
        public List<IDataField> IndexerDataFields
        {
            get
            {
                return _IndexerDataFields;
            }
            set
            {
                _IndexerDataFields = value;
            }
        }

        /// <summary>
        /// Creates a link with no inputs; FromXMLNode starts from this and then adds inputs read
        /// from the XML.
        /// </summary>
        public DataSourceChild(DataSource parent, string name, Type type, DataSource.DataSourceLinkType linkType)
        {
            _Parent = parent;
            _Name = name;
            _Type = type;
            _LinkType = linkType;
        }

        /// <summary>
        /// A null indexTypes list leaves the link without indexer inputs.
        /// </summary>
        public DataSourceChild(DataSource parent, string name, Type type, DataSource.DataSourceLinkType linkType, List<Type> indexTypes)
        {
            _Parent = parent;
            _Name = name;
            _Type = type;
            _LinkType = linkType;

            if (indexTypes != null)
            {
                for (int i = 0; i < indexTypes.Count; i++)
                {
                    AddIndexType(indexTypes[i]);
                }
            }

        }

        /// <summary>
        /// parameterTypes is read with no null check, and parameterNames needs at least as many
        /// entries.
        /// </summary>
        public DataSourceChild(DataSource parent, string name, Type type, DataSource.DataSourceLinkType linkType, List<Type> parameterTypes, List<string> parameterNames)
        {
            _Parent = parent;
            _Name = name;
            _Type = type;
            _LinkType = linkType;

            for (int i = 0; i < parameterTypes.Count; i++)
                AddParameterDataField(parameterTypes[i], parameterNames[i]);
        }

        /// <summary>
        /// Closes DataField over the given type, for example DataField&lt;int&gt; for typeof(int),
        /// sets UseGet and clears UseSet, then appends type and field at the same position.
        /// </summary>
        public void AddIndexType(Type targetType)
        {
            Type genFieldType = typeof(DataField<>);
            Type finalFieldType = genFieldType.MakeGenericType(new Type[] { targetType });
            IDataField dataField = (IDataField)Activator.CreateInstance(finalFieldType);

            dataField.Parent = this.Parent.Owner;
            dataField.UseSet = false;
            dataField.UseGet = true;
            _IndexerTypes.Add(targetType);
            _IndexerDataFields.Add(dataField);
        }
  
        /// <summary>
        /// Built the same way as an index field, with the field also named after the parameter;
        /// after three calls, position 2 holds the third parameter's type, name and field in all
        /// three lists.
        /// </summary>
        public void AddParameterDataField(Type targetType, string name)
        {

            Type genFieldType = typeof(DataField<>);
            Type finalFieldType = genFieldType.MakeGenericType(new Type[] { targetType });
            IDataField dataField = (IDataField)Activator.CreateInstance(finalFieldType);

            dataField.Name = name;
            dataField.Parent = this.Parent.Owner;
            dataField.UseSet = false;
            dataField.UseGet = true;

            _MethodParameterTypes.Add(targetType);
            _MethodParameterNames.Add(name);
            _MethodParameterFields.Add(dataField);
        }

        /// <summary>
        /// Returns true for every one of the five link kinds; only a value outside the enum returns
        /// false.
        /// </summary>
        public bool IsReady()
        {
            switch (_LinkType)
            {
                case DataSource.DataSourceLinkType.Constructor:
                    return true;
                case DataSource.DataSourceLinkType.Field:
                    return true;
                case DataSource.DataSourceLinkType.Property:
                    return true;
                case DataSource.DataSourceLinkType.Type:
                    return true;
                case DataSource.DataSourceLinkType.Method:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Sized by the names list and filled from the fields list in order, so with matching lists
        /// position i holds argument i; no parameters gives an empty array, which Invoke accepts
        /// for a parameterless method.
        /// </summary>
        public object[] GetParameterValueArray(IElement contextElement)
        {
            object[] values = new object[_MethodParameterNames.Count];

            for (int i = 0; i < _MethodParameterFields.Count; i++)
            {
                values[i] = _MethodParameterFields[i].ObjValue();
            }

            return values;
        }

        #region Serialization
        public string ToXML()
        {
            return ToXML("dataSourceChild");
        }

        /// <summary>
        /// A link without a Type logs and returns an empty string, which DataSource.ToXML then
        /// leaves out.
        /// </summary>
        public string ToXML(string xmlElementName)
        {

            if (_Type == null)
            {
                Debug.Log("Bad data source type" + _Name + " : " + _Parent.Owner.Name);
                return "";
            }

            XMLElementOutput output = new XMLElementOutput();
            output.Name = xmlElementName;

            output.addAttribute("name", _Name);
            // FullName is used when available, with Name as the fallback when FullName is null.
            output.addAttribute("type", (_Type.FullName != null ? _Type.FullName : _Type.Name));
            output.addAttribute("linkType", _LinkType.ToString());

            // The indextypes element is written even for an empty list, and each entry stores the
            // type's full name.
            if (_IndexerTypes != null)
            {
                XMLElementOutput indexerTypesWrapper = output.CreateChild("indextypes", "");
                for (int i = 0; i < _IndexerTypes.Count; i++)
                {
                    XMLElementOutput typesOutput = indexerTypesWrapper.CreateChild("type", "");
                    typesOutput.addAttribute("name", _IndexerTypes[i].FullName);
                }
            }

            // Field XML is written by position with an index attribute; the loop runs over the
            // types count, relying on both indexer lists having the same length.
            if (_IndexerDataFields.Count > 0)
            {
                XMLElementOutput indexerFields = output.CreateChild("indexdatafields", "");

                for (int i = 0; i < _IndexerTypes.Count; i++)
                {
                    XMLElementOutput typesOutput = indexerFields.CreateChild("field", _IndexerDataFields[i].ToXML(i.ToString()));
                    typesOutput.addAttribute("index", i);
                }
            }

            if (_MethodParameterTypes != null)
            {
                if (_MethodParameterTypes.Count > 0)
                {
                    // Each parameter element carries the name and full type name as attributes and
                    // the field's own XML as its content.
                    XMLElementOutput parameterTypesWrapper = output.CreateChild("methodParameters", "");
                    for (int i = 0; i < _MethodParameterTypes.Count; i++)
                    {
                        XMLElementOutput typesOutput = parameterTypesWrapper.CreateChild("parameter", "");
                        typesOutput.addAttribute("name", _MethodParameterNames[i]);
                        typesOutput.addAttribute("type", _MethodParameterTypes[i].FullName);
                        typesOutput.InnerText += _MethodParameterFields[i].ToXML(_MethodParameterNames[i]);
                    }
                }
            }

            return output.ToString();
        }

        /// <summary>
        /// Rebuilds a link from the element ToXML writes, creating inputs through the same Add
        /// methods so the parallel lists stay aligned; a null node yields null.
        /// </summary>
        public static DataSourceChild FromXMLNode(DataSource parent, XmlNode node)
        {

            if (node == null)
                return null;

            // Missing name, type or linkType attributes read as empty strings.
            string name = XMLUtilities.ReadAttribute<string>(node, "name", "");
            string typeStr = XMLUtilities.ReadAttribute<string>(node, "type", "");
            string linkTypeStr = XMLUtilities.ReadAttribute<string>(node, "linkType", "");

            if (string.IsNullOrEmpty(linkTypeStr))
            {
                Debug.Log("linkTypeStr: null or empty");
            }

            Type type = XGUI.FindType(typeStr);
            DataSource.DataSourceLinkType linkType = (DataSource.DataSourceLinkType)System.Enum.Parse(typeof(DataSource.DataSourceLinkType), linkTypeStr);
            
            DataSourceChild output = new DataSourceChild(parent, name, type, linkType);

            // Load Index Types
            XmlNode indexerTypesWrapper = node.SelectSingleNode("indextypes");
            // Each index type name that resolves is added through AddIndexType, which creates a
            // fresh data field; empty or unresolved names are skipped, so later types move up a
            // position.
            if (indexerTypesWrapper != null)
            {
                XmlNodeList indexTypeNodes = indexerTypesWrapper.SelectNodes("type");
                foreach (XmlNode indexTypeNode in indexTypeNodes)
                {
                    string indexTypeStr = XMLUtilities.ReadAttribute<string>(indexTypeNode, "name", "");
                    if (!string.IsNullOrEmpty(indexTypeStr))
                    {
                        Type indexType = XGUI.FindType(indexTypeStr);
                        if (indexType != null)
                        {
                            output.AddIndexType(indexType);
                        }
                    }
                }
            }

            // Index fields are loaded by position into the fields AddIndexType just created, so
            // this pass must follow the type pass; a field element without a datafield child keeps
            // its defaults but still uses up a position.
            XmlNode indexFieldWrapper = node.SelectSingleNode("indexdatafields");
            if (indexFieldWrapper != null)
            {
                XmlNodeList fieldNodes = indexFieldWrapper.SelectNodes("field");

                int i = 0;
                foreach (XmlNode fieldNode in fieldNodes)
                {
                    XmlNode dataField = fieldNode.SelectSingleNode("datafield");

                    if (dataField != null)
                        output._IndexerDataFields[i].FromXMLNode(parent.Owner.Layout, dataField);
                    i++;
                }
            }

            XmlNode methodParametersWrapper = node.SelectSingleNode("methodParameters");
            if (methodParametersWrapper != null)
            {
                output.MethodParameterNames.Clear();
                output.MethodParameterTypes.Clear();
                XmlNodeList parameterNodes = methodParametersWrapper.SelectNodes("parameter");

                // The new child's parameter lists start empty, so each parameter added in this
                // loop lands at position i and the field loaded next is the one just created.
                int i = 0;
                foreach (XmlNode parameterNode in parameterNodes)
                {
                    Type parameterType = XMLUtilities.ReadTypeAttribute(parameterNode, "type", typeof(object));
                    string parameterName = XMLUtilities.ReadAttribute<string>(parameterNode, "name", "");
                    output.AddParameterDataField(parameterType, parameterName);
                    XmlNode dataField = parameterNode.SelectSingleNode("datafield");
                    output._MethodParameterFields[i].FromXMLNode(parent.Owner.Layout, dataField);
                    i++;
                }
            }

            return output;
        }
        #endregion
    }
}
