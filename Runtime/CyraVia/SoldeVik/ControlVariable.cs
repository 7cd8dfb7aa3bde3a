/*
 * Describes one variable (a field, and optionally a property wrapping it) whose type is rebuilt
 * from type-name strings through XGUI.FindType, and writes it to and reads it from a "variable"
 * XML element. Every constructor calls Reset first, so anything it does not set keeps Reset's
 * defaults. A type list holds a base type name plus up to two generic argument names; a base that
 * resolves to Array becomes a one-dimensional array of the first argument. Built-in variables
 * route Value through get/set delegates and write nothing to XML. An optional initializer data
 * field comes from DataField.Create, or from DataField.FromXMLNode when reading XML.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Xml;
using System.Diagnostics;

namespace CyraVia.SoldeVik
{
    ///<summary>Defines a variable in xml.
    ///</summary>
    [System.Serializable]
    public class ControlVariable
    {
        #region Variable Definition

        [UnityEngine.SerializeField]
        private string _name;
        /// <summary>
        /// Set only by the delegate constructor, and Reset leaves it alone; when true, ToXML
        /// returns an empty string.
        /// </summary>
        private bool _IsBuiltIn = false;
        private IElement _Parent;
        [UnityEngine.SerializeField]
        private XGUI.FieldAccessorType _FieldAccessType;
        [UnityEngine.SerializeField]
        private XGUI.FieldInstanceType _FieldClassType;
        [UnityEngine.SerializeField]
        private string _fieldTypeStr;
        /// <summary>
        /// Derived from _fieldTypeStr and the generic argument strings rather than stored by Unity
        /// serialization, so it is rebuilt by the constructors, the FieldTypeStr setter or
        /// CreateFromXMLNode.
        /// </summary>
        private Type _Type;
        /// <summary>
        /// The generic argument strings are kept only so ToXML can write them; an empty string
        /// means there is no argument at that position.
        /// </summary>
        private string _FirstGenericFieldStr;
        private Type _FirstGenericType;
        private string _SecondGenericFieldStr;
        private Type _SecondGenericType;
        [UnityEngine.SerializeField]
        private bool _CreateProperty;
        [UnityEngine.SerializeField]
        private XGUI.FieldAccessorType _PropertyAccessType;
        [UnityEngine.SerializeField]
        private string _PropertyName;
        [UnityEngine.SerializeField]
        private bool _PropertyHasGet;
        [UnityEngine.SerializeField]
        private bool _PropertyHasSet;
        /// <summary>
        /// Only read or written when the matching delegate below is null.
        /// </summary>
        [UnityEngine.SerializeField]
        private object _Value;

        private bool _UseInitializer;
        private IDataField _Initializer;

        public bool ShowDetails = false;

        public delegate object GetValueDelegate();
        public delegate void SetValueDelegate(object value);

        /// <summary>
        /// Public and not reset by Reset; when set, Value reads through it instead of _Value.
        /// </summary>
        public GetValueDelegate _GetValueFunction;
        public SetValueDelegate _SetValueFunction;

        public string Name { get { return _name; } set { _name = value; } }        
        public bool IsBuiltIn { get { return _IsBuiltIn; } }        
        /// <summary>
        /// Resolves _Type from this one string and ignores the generic argument strings, so
        /// CreateFromXMLNode overwrites _Type after calling it for generic and array variables.
        /// </summary>
        public string FieldTypeStr { get { return _fieldTypeStr; } set { _fieldTypeStr = value; _Type = XGUI.FindType(_fieldTypeStr); } }        
        public string PropertyName { get { return _PropertyName; } set { _PropertyName = value; } }
        public bool CreateProperty { get { return _CreateProperty; } set { _CreateProperty = value; } }
        public XGUI.FieldAccessorType FieldAccessType { get { return _FieldAccessType; } set { _FieldAccessType = value; } }
        public XGUI.FieldInstanceType FieldClassType { get { return _FieldClassType; } set { _FieldClassType = value; } }
        public XGUI.FieldAccessorType PropertyAccessType { get { return _PropertyAccessType; } set { _PropertyAccessType = value; } }
        public bool PropertyHasGet { get { return _PropertyHasGet; } set { _PropertyHasGet = value; } }
        public bool PropertyHasSet { get { return _PropertyHasSet; } set { _PropertyHasSet = value; } }

        /// <summary>
        /// The value of the variable. Its not the most suave choice but doing the casting in xml wont work...
        /// </summary>
        public object Value
        {
            // A get delegate takes priority over the stored _Value.
            get
            {
                if (_GetValueFunction != null)
                    return _GetValueFunction();
                else 
                    return _Value;            
            }
            set
            {
                // With a set delegate present, the value goes only to the delegate and _Value is
                // left unchanged.
                if (_SetValueFunction != null)
                    _SetValueFunction(value);
                else
                    _Value = value;
            }
        }


        /// <summary>
        /// Assigning here does not update _fieldTypeStr, so ToXML still writes the old type name.
        /// </summary>
        public Type Type { get { return _Type; } set { _Type = value; } }
        public Type FirstGenericType { get { return _FirstGenericType; } }
        public Type SecondGenericType { get { return _SecondGenericType; } }
        public bool UseInitializer { get { return _UseInitializer; } }
        public IDataField Initializer { get { return _Initializer; } }
        
        #endregion

        /// <summary>
        /// CreateFromXMLNode starts from this empty instance and fills in its fields afterwards.
        /// </summary>
        public ControlVariable()
        {
            Reset();
        }


        /// <summary>
        /// Defaults are a protected instance field, no property, and property settings of public
        /// with both get and set if a property is turned on later. Reset does not clear _IsBuiltIn,
        /// _Type, _PropertyName, ShowDetails or the delegates.
        /// </summary>
        public void Reset()
        {

            _Parent = null;
            _FieldAccessType = XGUI.FieldAccessorType.Protected;
            _FieldClassType = XGUI.FieldInstanceType.Instance;
            _fieldTypeStr = "";
            _name = "";
            _FirstGenericFieldStr = "";
            _SecondGenericFieldStr = "";
            _FirstGenericType = null;
            _SecondGenericType = null;
            _CreateProperty = false;
            _PropertyAccessType = XGUI.FieldAccessorType.Public;
            _PropertyHasGet = true;
            _PropertyHasSet = true;
            _UseInitializer = false;
            _Initializer = null;
            _Value = null;
        }


        #region Constructors
        ///<summary>
        /// Initializes a new instance of the ControlVariable class.
        ///<param name="name">The name of the variable in xml.</param>
        ///</summary>
        public ControlVariable(IElement parent, Type type, string name, GetValueDelegate getValFun, SetValueDelegate setValFun)
        {
            // A built-in variable keeps type.Name, the short name without namespace, as its type
            // string. ToXML skips built-ins, so that string is never read back from XML.
            Reset();
            
            _Parent = parent;
            _IsBuiltIn = true;
            _fieldTypeStr = type.Name;
            _Type = type;

            _name = name;
            
            _GetValueFunction = getValFun;
            _SetValueFunction = setValFun;
            
        }

        public ControlVariable(IElement parent, XGUI.FieldAccessorType fieldAccessType, XGUI.FieldInstanceType fieldClassType, string fieldTypeStr, string name)
        {
            Reset();

            _Parent = parent;
            _FieldAccessType = fieldAccessType;
            _FieldClassType = fieldClassType;
            _fieldTypeStr = fieldTypeStr;
            _Type = XGUI.FindType(fieldTypeStr);
            _FirstGenericFieldStr = "";
            _SecondGenericFieldStr = "";
            _FirstGenericType = null;
            _SecondGenericType = null;
            
            _name = name;            
        }


        ///<summary>Initializes a new instance of the ControlVariable class.
        ///</summary>
        public ControlVariable(IElement parent, XGUI.FieldAccessorType fieldAccessType, XGUI.FieldInstanceType fieldClassType, string name, string[] typeList)
        {
            Reset();

            _Parent = parent;
            _FieldAccessType = fieldAccessType;
            _FieldClassType = fieldClassType;
            _fieldTypeStr = typeList[0];
            
            Type baseType = XGUI.FindType(_fieldTypeStr);
            if (typeList.Length == 1)
            {
                _Type = baseType;
                _FirstGenericFieldStr = "";
                _SecondGenericFieldStr = "";
                _FirstGenericType = null;
                _SecondGenericType = null;
            }
            else
            {
                // This branch needs at least two entries, so the first argument is always looked
                // up; the second is looked up only when a third entry exists.
                _FirstGenericType = typeList.Length >= 2 ? XGUI.FindType(typeList[1]) : null;
                _SecondGenericType = typeList.Length >= 3 ? XGUI.FindType(typeList[2]) : null;

                Type[] types;
                // Two entries give a one-argument list; any longer list gives two arguments, so
                // the base must be a two-parameter generic definition.
                if (typeList.Length == 2)
                {
                    types = new Type[] { _FirstGenericType };
                }
                else
                {
                    types = new Type[] { _FirstGenericType, _SecondGenericType };
                }

                // The number of arguments must match the generic definition. For example, a base
                // of List`1 with one argument gives List<int>; an Array base, which is not generic,
                // gives a one-dimensional array of the first argument (Int32[]).
                Type type = baseType == typeof(Array) ? _FirstGenericType.MakeArrayType() : baseType.MakeGenericType(types);

                _Type = type;

                // Stored after _Type is built so that ToXML writes the same argument names back
                // out.
                _FirstGenericFieldStr = typeList.Length >= 2 ? typeList[1] : "";
                _SecondGenericFieldStr = typeList.Length >= 3 ? typeList[2] : "";
            }

            _name = name;
        }


        ///<summary>Initializes a new instance of the ControlVariable class.
        ///</summary>
        public ControlVariable(IElement parent, XGUI.FieldAccessorType fieldAccessType, XGUI.FieldInstanceType fieldClassType, string name,
            string[] typeList, XGUI.FieldAccessorType propertyAccessType, string propertyName, bool propertyHasGet, bool propertyHasSet)
        {
            // Resolves the type the same way as the constructor above. For an Array base, it takes
            // the type of an empty array, which is the same single-dimensional array type that
            // MakeArrayType returns.
            Reset();
            
            _Parent = parent;
            _FieldAccessType = fieldAccessType;
            _FieldClassType = fieldClassType;
            _fieldTypeStr = typeList[0];

            Type baseType = XGUI.FindType(_fieldTypeStr);
            if (typeList.Length == 1)
            {
                _Type = baseType;
                _FirstGenericFieldStr = "";
                _SecondGenericFieldStr = "";
                _FirstGenericType = null;
                _SecondGenericType = null;
            }
            else
            {
                _FirstGenericType = typeList.Length >= 2 ? XGUI.FindType(typeList[1]) : null;
                _SecondGenericType = typeList.Length >= 3 ? XGUI.FindType(typeList[2]) : null;

                Type[] types;
                if (typeList.Length == 2)
                {
                    types = new Type[] { _FirstGenericType };
                }
                else
                {
                    types = new Type[] { _FirstGenericType, _SecondGenericType };
                }

                if (baseType == typeof(Array))
                {
                    var emptyArray = Array.CreateInstance(_FirstGenericType, 0);                    
                    _Type = emptyArray.GetType();
                }
                else
                {
                    Type type = baseType.MakeGenericType(types);
                    _Type = type;
                }
                
                _FirstGenericFieldStr = typeList.Length >= 2 ? typeList[1] : "";
                _SecondGenericFieldStr = typeList.Length >= 3 ? typeList[2] : "";
            }

            _name = name;
            
            // This overload always turns the property on, using the given access, name and get/set
            // flags.
            _CreateProperty = true;
            _PropertyAccessType = propertyAccessType;
            _PropertyName = propertyName;
            _PropertyHasGet = propertyHasGet;
            _PropertyHasSet = propertyHasSet;
        }


        /// <summary>
        /// Create a new variable.
        /// </summary>
        /// <param name="fieldname">Name of the new variable.</param>
        /// <param name="fieldTypes">First element represents the type, the second and third (index 1 and 2) represent any actual types for if the type is generic.</param>
        /// <param name="useInitializer">Whether we want to build a data field to initialize the variable.</param>
        public ControlVariable(IElement parent, string fieldname, string[] fieldTypes, bool useInitializer = false)
        {
            Reset();
            _Parent = parent;
            _name = fieldname;
            _FieldAccessType = XGUI.FieldAccessorType.Local;
            _FieldClassType = XGUI.FieldInstanceType.Instance;

            int len = fieldTypes.Length;
            if (len < 1)
            {
                throw new Exception("Whoa, you cant create a variable with no types!");
            }

            _fieldTypeStr = fieldTypes[0];
            var baseType = XGUI.FindType(_fieldTypeStr);
            if (baseType == null)
            {
                throw new Exception("Failed to create variable, unable to locate type: " + _fieldTypeStr);
            }

            // The case is chosen by how many type names were given. For example, {base, arg} takes
            // case 2: an Array base gives arg[], and any other base gives a one-argument generic.
            switch (len)
            {
                case 1:
                    _Type = baseType;
                    break;
                case 2:
                    var firstType = fieldTypes[1];
                    if (String.IsNullOrEmpty(firstType))
                    {
                        throw new Exception("Cant create generic type with null as the first type.");
                    }

                    _FirstGenericType = XGUI.FindType(fieldTypes[1]);
                    if (_FirstGenericType == null)
                    {
                        throw new Exception("Cant create generic type. Unable to locate first type: " + _FirstGenericType);
                    }

                    _Type = baseType == typeof(Array) ? _FirstGenericType.MakeArrayType() : baseType.MakeGenericType(new[] { _FirstGenericType });
                    _FirstGenericFieldStr = firstType;
                    break;
                // Two arguments always go to MakeGenericType, so an Array base is not handled in
                // this case.
                case 3:
                    _FirstGenericType = fieldTypes.Length >= 2 ? XGUI.FindType(fieldTypes[1]) : null;
                    _SecondGenericType = fieldTypes.Length >= 3 ? XGUI.FindType(fieldTypes[2]) : null;

                    firstType = fieldTypes[1];
                    var secondType = fieldTypes[2];

                    if (String.IsNullOrEmpty(firstType))
                    {
                        throw new Exception("Cant create double generic type with null as the first type.");
                    }

                    if (String.IsNullOrEmpty(secondType))
                    {
                        throw new Exception("Cant create double generic type with null as the second type.");
                    }

                    _FirstGenericType = XGUI.FindType(fieldTypes[1]);
                    if (_FirstGenericType == null)
                    {
                        throw new Exception("Cant create generic type. Unable to locate first type: " + _FirstGenericType);
                    }

                    _SecondGenericType = XGUI.FindType(fieldTypes[2]);
                    if (_SecondGenericType == null)
                    {
                        throw new Exception("Cant create generic type. Unable to locate second type: " + _SecondGenericType);
                    }

                    _Type = baseType.MakeGenericType(new[] { _FirstGenericType, _SecondGenericType });
                    _FirstGenericFieldStr = firstType;
                    _SecondGenericFieldStr = secondType;
                    break;
                default:
                    break;
            }

            // An initializer data field named "Initializer" is built for _Type, and _Value is left
            // null. Without one, _Value gets the type's default: for example Int32 gives 0 through
            // Activator.CreateInstance, and a reference type gives null.
            if (useInitializer)
            {
                
                _UseInitializer = true;
                _Initializer = DataField.Create("Initializer", parent, _Type);
                _Initializer.UseSet = false;
            }
            else
            {
                // create a default value
                if (_Type.IsValueType)
                    _Value = Activator.CreateInstance(_Type);
                else
                    _Value = null;
            }

        }


        #endregion


        /// <summary>
        /// Arrays count as generic here, as does any type whose IsGenericType is true, such as
        /// List&lt;Int32&gt;.
        /// </summary>
        public bool IsGenericType()
        {
            if (typeof(System.Collections.Generic.List<>).IsAssignableFrom(_Type))
                return true;
            else if (_Type.IsArray)
                return true;
            else
                return _Type.IsGenericType;
        }


        #region XML Methods

        /// <summary>
        /// The attributes written here are the ones IsXmlNodeValid and CreateFromXMLNode expect.
        /// Enum and bool values are read back with Enum.Parse and Boolean.Parse.
        /// </summary>
        public string ToXML()
        {
            if (IsBuiltIn)
                return "";

            var outXml = new XMLElementOutput();
            outXml.Name = "variable";

            outXml.addAttribute("name", _name);
            outXml.addAttribute("accessType", _FieldAccessType);
            outXml.addAttribute("classType", _FieldClassType);
            outXml.addAttribute("fieldTypeStr", _fieldTypeStr);

            // Argument attributes are written only when non-empty. The reader counts generic
            // arguments from which attributes are present, and it looks for the second only if the
            // first exists.
            if (!String.IsNullOrEmpty(_FirstGenericFieldStr))
                outXml.addAttribute("firstGenericFieldStr", _FirstGenericFieldStr);

            if (!String.IsNullOrEmpty(_SecondGenericFieldStr))
                outXml.addAttribute("secondGenericFieldStr", _SecondGenericFieldStr);

            // The reader checks only whether createProperty is present, not its value, so these
            // attributes are written only when a property is wanted.
            if (CreateProperty)
            {
                outXml.addAttribute("createProperty", _CreateProperty);
                outXml.addAttribute("propertyAccessType", _PropertyAccessType);
                outXml.addAttribute("propertyName", _PropertyName);
                outXml.addAttribute("propertyHasGet", _PropertyHasGet);
                outXml.addAttribute("propertyHasSet", _PropertyHasSet);
            }

            // Nested under the name "initializer", which is the child node CreateFromXMLNode
            // selects.
            if (_Initializer != null)
            {
                outXml.InnerText += _Initializer.ToXML("initializer");
            }

            return outXml.ToString();
        }


        /// <summary>
        /// Requires the element to be named "variable" and to have name, accessType, classType and
        /// fieldTypeStr. If createProperty is missing, it accepts the node at once; otherwise
        /// propertyAccessType, propertyHasGet and propertyHasSet must also be present, while
        /// propertyName stays optional.
        /// </summary>
        static bool IsXmlNodeValid(XmlNode node)
        {
            if (node.Name != "variable")
            {
                UnityEngine.Debug.Log("CreateFromXMLnode: invalid node passed. Name is not variable");
                return false;
            }

            if (node.Attributes == null)
            {
                UnityEngine.Debug.Log("CreateFromXMLnode: invalid node passed. No attributes");
                return false;
            }

            if (node.Attributes["accessType"] == null)
                return false;

            if (node.Attributes["classType"] == null)
                return false;

            if (node.Attributes["fieldTypeStr"] == null)
                return false;

            if (node.Attributes["name"] == null)
                return false;

            if (node.Attributes["accessType"] == null)
                return false;

            if (node.Attributes["createProperty"] == null)
                return true;

            if (node.Attributes["propertyAccessType"] == null)
                return false;

            if (node.Attributes["propertyHasGet"] == null)
                return false;

            if (node.Attributes["propertyHasSet"] == null)
                return false;

                        
            return true;
        }

        /// <summary>
        /// Returns null for a node that fails validation. Enum.Parse and Boolean.Parse throw if an
        /// attribute holds text they cannot parse.
        /// </summary>
        public static ControlVariable CreateFromXMLNode(IProject project, IElement owner, System.Xml.XmlNode node)
        {
            if (!IsXmlNodeValid(node))
            {
                UnityEngine.Debug.Log("CreateFromXMLnode: invalid node passed. ");
                return null;
            }

            
            ControlVariable newVariable = new ControlVariable();
            string accessType = node.Attributes["accessType"].Value;
            string classType = node.Attributes["classType"].Value;
            string fieldTypeStr = node.Attributes["fieldTypeStr"].Value;
            string name = node.Attributes["name"].Value;

            // Ends up as 0, 1 or 2, and selects how _Type is built in the switch below.
            int genericArgs = 0;
            if (node.Attributes["firstGenericFieldStr"] != null)
            {
                newVariable._FirstGenericFieldStr = node.Attributes["firstGenericFieldStr"].Value;
                genericArgs++;

                if (node.Attributes["secondGenericFieldStr"] != null)
                {
                    newVariable._SecondGenericFieldStr = node.Attributes["secondGenericFieldStr"].Value;
                    genericArgs++;
                }
            }

            // VARIABLE
            newVariable.FieldAccessType = (XGUI.FieldAccessorType)Enum.Parse(typeof(XGUI.FieldAccessorType), accessType);
            newVariable.FieldClassType = (XGUI.FieldInstanceType)Enum.Parse(typeof(XGUI.FieldInstanceType), classType);
            // This setter resolves _Type from the base name alone; the switch that follows
            // replaces it for one or two generic arguments.
            newVariable.FieldTypeStr = fieldTypeStr;
            newVariable.Name = name;

            switch (genericArgs)
            {
                case 0:
                    newVariable._Type = XGUI.FindType(fieldTypeStr);
                    break;
                // One argument: an Array base gives an array of that type, for example Int32 gives
                // Int32[]. Any other base is closed over the argument as a generic.
                case 1:
                    // whether or not the base type is an array
                    var baseType = XGUI.FindType(fieldTypeStr);
                    if (baseType == typeof(Array))
                    {
                        newVariable._FirstGenericType = XGUI.FindType(newVariable._FirstGenericFieldStr);
                        var emptyArray = Array.CreateInstance(newVariable._FirstGenericType, 0);
                        newVariable._Type = emptyArray.GetType();
                    }
                    else
                    {
                        newVariable._FirstGenericType = XGUI.FindType(newVariable._FirstGenericFieldStr);

                        Type[] types = new Type[] { newVariable._FirstGenericType };

                        newVariable._Type = baseType.MakeGenericType(types);
                    }
                    break;
                // Two arguments always close a two-parameter generic definition over both types.
                case 2:
                    baseType = XGUI.FindType(fieldTypeStr);
                    newVariable._FirstGenericType = XGUI.FindType(newVariable._FirstGenericFieldStr);
                    newVariable._SecondGenericType = XGUI.FindType(newVariable._SecondGenericFieldStr);

                    Type[] tyes = new Type[] { newVariable._FirstGenericType, newVariable._SecondGenericType};

                    newVariable._Type = baseType.MakeGenericType(tyes);
                    break;
                default: break;
            }
            
            // INITIALIZER DATA FIELD
            XmlNode initNode = node.SelectSingleNode("initializer");
            // A variable counts as using an initializer only if the node has an initializer child.
            if (initNode != null)
            {
                var newDataField = DataField.FromXMLNode(project, owner, initNode);
                newVariable._Initializer = newDataField;
                newVariable._UseInitializer = true;
            }

            // PROPERTY
            if (node.Attributes["createProperty"] != null)
            {
                String propAccessType = node.Attributes["propertyAccessType"].Value;
                String propPropertyName = node.Attributes["propertyName"] != null ? node.Attributes["propertyName"].Value : null;
                String propHasGet = node.Attributes["propertyHasGet"].Value;
                String propHasSet = node.Attributes["propertyHasSet"].Value;

                newVariable.CreateProperty = true;
                newVariable.PropertyAccessType = (XGUI.FieldAccessorType)Enum.Parse(typeof(XGUI.FieldAccessorType), propAccessType);
                newVariable.PropertyName = propPropertyName;
                newVariable.PropertyHasGet = Boolean.Parse(propHasGet);
                newVariable.PropertyHasSet = Boolean.Parse(propHasSet);
                
                // Only string variables that have a property get an empty-string value; all other
                // variables keep the null _Value from Reset.
                if (newVariable._Type == typeof(string) || newVariable._Type == typeof(String) )
                    newVariable.Value = "";
                
                return newVariable;
            }
            else
                return newVariable;

        }
        #endregion

    }


}
