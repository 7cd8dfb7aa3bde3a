/*
 * Describes a member-access chain as a base plus an ordered list of DataSourceChild links, and
 * turns it into source text, into a live read or write through reflection, and into XML.
 * GetCurrentPath joins the names with dots, and GetValueObj, GetValue and SetValue each split that
 * string back into tokens, so token order follows child order and every walk needs at least one
 * child. Local sources begin at a ControlVariable found by name on an element; Remote sources
 * begin with a null instance and resolve members on BaseType. Method and constructor arguments
 * come from each child's parameter data fields, and ToXML and FromXMLNode save and restore the
 * base attributes and the children in order.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;
using System.Xml;
using System.Reflection;
using System.Text;

namespace CyraVia.SoldeVik
{
    /// <summary>
    /// Holds the base of the path in public fields and the links in a private list; callers build
    /// the path with AddChild and edit it with RemoveAt, RemoveRange or ClearChildren, which shift
    /// the indices every other member uses.
    /// </summary>
    [Serializable]
    public class DataSource
    {
        /// <summary>
        /// Local starts resolution at a variable found by name; Remote starts at static members of
        /// BaseType with no instance.
        /// </summary>
        [Serializable]
        public enum DataSourceLocations
        {
            Local,
            Remote
        }

        /// <summary>
        /// GetCodePath adds an argument list for Method and Constructor endpoints, and GetValue
        /// creates an instance when the last link is a Constructor.
        /// </summary>
        [Serializable]
        public enum DataSourceLinkType
        {
            Field,
            Property,
            Method,
            Type,
            Constructor
        }

        /// <summary>
        /// Element whose variables SetValue looks up; the parameter and index data fields of every
        /// child are also given it as their Parent.
        /// </summary>
        public IElement Owner;
        /// <summary>
        /// First token of the path unless it is "this", in which case the path text begins with the
        /// first child's name.
        /// </summary>
        public string BaseName;
        /// <summary>
        /// Short type name written to XML; the constructor sets it to "this" when no type is given.
        /// </summary>
        public string BaseTypeName;
        /// <summary>
        /// Declared type on which Remote walks look up their first member; GetValue also starts
        /// from it when a Local name matches neither a variable nor a function block.
        /// </summary>
        public Type BaseType;
        public DataSourceLinkType BaseLinkType;
        public DataSourceLocations BaseLocation;

        private IProject _Layout;

        /// <summary>
        /// Links in path order; the last one is the endpoint whose type and link type describe the
        /// whole source.
        /// </summary>
        private List<DataSourceChild> _Children = new List<DataSourceChild>();
        
        protected DataSource()
        {
        }

        /// <summary>
        /// Starts with no children, so at least one must be added before any path or value member
        /// is used.
        /// </summary>
        public DataSource(IProject layout, IElement owner, string baseName, Type baseType, DataSourceLinkType baseLinkType, DataSourceLocations baseLocation)
        {
            _Layout = layout;
            Owner = owner;
            BaseName = baseName;
            BaseType = baseType;
            BaseTypeName = baseType != null ? baseType.Name : "this";
            BaseLinkType = baseLinkType;
            BaseLocation = baseLocation;
        }

        /// <summary>
        /// Falls back to BaseLinkType when the path is empty, so unlike GetEndpointLinkType it
        /// never indexes an empty list.
        /// </summary>
        public DataSourceLinkType GetLinkType()
        {
            if (ChildCount < 1)
                return BaseLinkType;

            return _Children[ChildCount - 1].LinkType;
        }

        public bool HasPath()
        {
            if (_Children.Count > 0)
                return true;

            return false;
        }

        /// <summary>
        /// Ready only when there is at least one child and the last child reports ready; earlier
        /// children are not checked.
        /// </summary>
        public bool IsReady()
        {
            if (!HasPath())
                return false;

            DataSourceChild lastChild = GetLastChild();
            return lastChild.IsReady();
        }

        public void AddChild(DataSourceChild newChild)
        {
            _Children.Add(newChild);
        }

        /// <summary>
        /// Each overload builds the child with this source as its parent, so the child's data
        /// fields take Owner as their Parent.
        /// </summary>
        public void AddChild(string name, DataSourceLinkType linkType, Type type)
        {
            _Children.Add(new DataSourceChild(this, name, type, linkType));
        }

        /// <summary>
        /// Each index type gets its own data field through AddIndexType.
        /// </summary>
        public void AddChild(string name, DataSourceLinkType linkType, Type type, List<Type> indexTypes)
        {
            _Children.Add(new DataSourceChild(this, name, type, linkType, indexTypes));
        }

        /// <summary>
        /// The two lists are read pairwise by index, so parameterNames needs at least as many
        /// entries as parameterTypes; one data field is made per pair.
        /// </summary>
        public void AddChild(string name, DataSourceLinkType linkType, Type type, List<Type> parameterTypes, List<string> parameterNames)
        {
            _Children.Add(new DataSourceChild(this, name, type, linkType, parameterTypes, parameterNames));
        }

        public void ClearChildren()
        {
            _Children.Clear();
        }

        public void RemoveAt(int index)
        {
            _Children.RemoveAt(index);
        }

        public void RemoveRange(int start, int length)
        {
            _Children.RemoveRange(start, length);
        }

        public int ChildCount
        {
            get
            {
                return _Children.Count;
            }
        }

        public DataSourceChild GetChild(int index)
        {
            return _Children[index];
        }

        public Type GetChildType(int index)
        {
            return _Children[index].Type;
        }

        public string GetChildName(int index)
        {
            return _Children[index].Name;
        }

        /// <summary>
        /// Returns null on an empty path instead of throwing as GetChild would.
        /// </summary>
        public DataSourceChild GetLastChild()
        {
            if (_Children.Count < 1)
                return null;

            return _Children[_Children.Count - 1];
        }

        /// <summary>
        /// Joins BaseName and every child name with dots: BaseName "Time" with one child "time"
        /// gives "Time.time", while "this" with children "score" and "Value" gives "score.Value".
        /// </summary>
        public string GetCurrentPath()
        {
            StringBuilder codeGen = new StringBuilder();

            if (BaseName != "this")
                codeGen.Append(BaseName + ".");

            for (int i = 0; i < ChildCount - 1; i++)
            {
                codeGen.Append(GetChildName(i) + ".");
            }

            // The last name is added with no trailing dot; with no children the index is -1 and
            // the list throws.
            codeGen.Append(GetChildName(ChildCount - 1));

            return codeGen.ToString();
        }

        /// <summary>
        /// Produces C# source text for the path: a Constructor endpoint becomes a new-expression
        /// and a Method endpoint becomes a call, both with arguments from the last child's
        /// parameter fields.
        /// </summary>
        public string GetCodePath()
        {
            StringBuilder codeGen = new StringBuilder();
            DataSourceLinkType endLinkType = _Children[ChildCount - 1].LinkType;

            // The constructor child's own name is not written: the text is "new ", then BaseName,
            // then the earlier children each prefixed with a dot, then the arguments, so BaseName
            // "Vector3" with one constructor child whose fields give "1", "2" and "3" yields "new
            // Vector3(1, 2, 3)".
            if (endLinkType == DataSourceLinkType.Constructor)
            {
                codeGen.Append("new ");
                if (BaseName != "this")
                    codeGen.Append(BaseName);
                if (ChildCount > 1)
                {
                    for (int i = 0; i < ChildCount -1; i++)
                    {
                        codeGen.Append("." + GetChildName(i));
                    }
                }

                buildParameterString(codeGen, _Children[ChildCount - 1]);
                return codeGen.ToString();
            }

            if (BaseName != "this")
                codeGen.Append(BaseName + ".");

            for (int i = 0; i < ChildCount - 1; i++)
            {
                codeGen.Append(GetChildName(i) + ".");
            }

            codeGen.Append(GetChildName(ChildCount - 1));
            // Only a Method endpoint gets parentheses; Field, Property and Type endpoints end with
            // the bare name.
            if (endLinkType == DataSourceLinkType.Method)
            {
                buildParameterString(codeGen, _Children[ChildCount - 1]);
            }

            return codeGen.ToString();

        }

        /// <summary>
        /// Loops over MethodParameterTypes.Count while reading MethodParameterFields, so both lists
        /// need the same length; code values that are null or empty are left out, and values "1"
        /// and "2" give "(1, 2)".
        /// </summary>
        private void buildParameterString(StringBuilder sb, DataSourceChild child)
        {
            sb.Append("(");
            for (int i = 0; i < child.MethodParameterTypes.Count; i++)
            {
                string value = child.MethodParameterFields[i].GetCodeValue();

                if (string.IsNullOrEmpty(value))
                    continue;

                if (i != 0)
                    sb.Append(", " + value);
                else
                    sb.Append(value);
            }
            sb.Append(")");
        }

        /// <summary>
        /// Reads the endpoint as an object. The Local branch starts from the variable named by the
        /// first child in the context element's scope. The Remote branch starts from a null
        /// instance on BaseType, so its first link must be a static member.
        /// </summary>
        public object GetValueObj(Type targetType, Element contextElement)
        {
            // With BaseName "this", token 0 is the first child's name, so the variable found here
            // is the same one the walk below starts from at token 1.
            if (BaseLocation == DataSourceLocations.Local)
            {
                ControlVariable variable = contextElement.GetVariableByName(_Children[0].Name);
            
                if (variable == null)
                {
                    throw new Exception("GetValue: no such variable on the owner." + _Children[0].Name);
                }

                // A variable holding null yields null without walking the rest of the path.
                if (variable.Value == null)
                {
                    return null;
                }

                string path = GetCurrentPath();
                string[] tokens = path.Split(new char[] { '.' });
                object targetValue = variable.Value;

                // Each step resolves the token on the runtime type of the current value, so
                // members declared only on a subtype can be reached.
                for (int i = 1; i < tokens.Length; i++)
                {
                    Type valueType = targetValue.GetType();
                    MemberInfo[] members = valueType.GetMember(tokens[i]);

                    // Missing and overloaded names are both rejected here, so Local reads never go
                    // through methods.
                    if (members.Length != 1)
                    {
                        Debug.Log("TO MANY MEMBERS !!!");
                        return null;
                    }

                    try
                    {
                        MemberInfo member = members[0];

                        // Only fields and properties move the walk forward; any other member kind
                        // leaves the current value unchanged.
                        switch (member.MemberType)
                        {
                            case MemberTypes.Field:
                                targetValue = valueType.GetField(tokens[i]).GetValue(targetValue);
                                break;
                            case MemberTypes.Property:
                                targetValue = valueType.GetProperty(tokens[i]).GetValue(targetValue, null);
                                break;
                        }
                    } catch
                    {
                        // Any reflection exception, such as one thrown by a property getter, is
                        // logged with the failing token and step and becomes a null result.
                        Debug.Log("Token: " + tokens[i]);
                        Debug.Log("Current I: " + i);
                        Debug.Log("CurrentTarget: " + (targetValue != null ? targetValue.GetType().FullName : "null"));
                        Debug.Log("MemberInfo Name: " + (members[0] != null ? members[0].Name : "null"));
                        Debug.Log("MemberInfo Type: " + (members[0] != null ? members[0].MemberType.ToString() : "null"));
                        return null;
                    }

                    // A member that yields null ends the walk, since null has no members to read.
                    if (targetValue == null)
                        return null;
                }

                // When the requested type differs from the runtime type, a string request gets
                // ToString and any other request gets the value unconverted, so callers must
                // handle a mismatched type themselves.
                if (targetType != targetValue.GetType())
                    if (targetType == typeof(System.String))
                        return targetValue.ToString();

                return targetValue;
            }
            else
            {
            
                string path = GetCurrentPath();
                string[] tokens = path.Split(new char[] { '.' });
                
                object targetValue = null;
                // Tracks the declared type after each step, that is the field, property or return
                // type, since no instance exists to ask.
                Type currentTargetType = BaseType;

                for (int i = 1; i < tokens.Length; i++)
                {
                    // Lookup uses the declared types, starting at BaseType, not a runtime type,
                    // because the instance here starts as null.
                    MemberInfo[] members = currentTargetType.GetMember(tokens[i]);
                
                    // More than one member is let through only when the first is a method, so
                    // overloads reach the signature lookup below; a missing name or an ambiguous
                    // non-method name returns null.
                    if (members.Length == 0 || (members.Length != 1 && members[0].MemberType != MemberTypes.Method))
                    {
                        Debug.Log("TO MANY MEMBERS !!!");
                        return null;
                    }

                    try
                    {
                        MemberInfo member = members[0];
                   
                        switch (member.MemberType)
                        {
                            case MemberTypes.Field:
                                targetValue = currentTargetType.GetField(tokens[i]).GetValue(targetValue);
                                currentTargetType = currentTargetType.GetField(tokens[i]).FieldType;
                                break;
                            case MemberTypes.Property:
                                targetValue = currentTargetType.GetProperty(tokens[i]).GetValue(targetValue, null);
                                currentTargetType = currentTargetType.GetProperty(tokens[i]).PropertyType;
                                break;
                            case MemberTypes.Method:
                        
                                // Child i-1 matches token i, because token 0 is the base, and
                                // gives both the parameter types and the arguments.
                                MethodInfo method = currentTargetType.GetMethod(tokens[i], _Children[i - 1].MethodParameterTypes.ToArray());
                                // When no overload matches the child's parameter types the
                                // exception thrown here is caught below and the read returns null.
                                if (method != null)
                                {
                                    targetValue = method.Invoke(targetValue, _Children[i - 1].GetParameterValueArray(contextElement));
                                    currentTargetType = method.ReturnType;
                                }
                                else
                                    throw new Exception("Unable to find DataSource method");

                                break;
                        }
                    } catch
                    {
                        Debug.Log("Token: " + tokens[i]);
                        Debug.Log("Current I: " + i);
                        Debug.Log("CurrentTarget: " + (targetValue != null ? targetValue.GetType().FullName : "null"));
                        Debug.Log("MemberInfo Name: " + (members[0] != null ? members[0].Name : "null"));
                        Debug.Log("MemberInfo Type: " + (members[0] != null ? members[0].MemberType.ToString() : "null"));
                        return null;
                    }
                }

                // Unlike the Local branch, a null result is returned as is, since a Remote chain
                // can end in a null member.
                if (targetValue != null && targetType != targetValue.GetType())
                    if (targetType == typeof(System.String))
                        return targetValue.ToString();

                return targetValue;
            }
        }

        /// <summary>
        /// Typed read that, unlike GetValueObj, can invoke methods, run a function block or
        /// construct the endpoint, and converts the result to T at the end; a Local source needs a
        /// non-null contextElement, which is dereferenced for the lookup.
        /// </summary>
        public T GetValue<T>(IElement contextElement = null)
        {
            string path = GetCurrentPath();
            string[] tokens = path.Split(new char[] { '.' });

            object value = null;
            Type currentType = BaseType;
            
            if (BaseLocation == DataSourceLocations.Local)
            {
                path = GetCurrentPath();
                tokens = path.Split(new char[] { '.' });
                value = null;

                // The variable is looked up from the context element, so its own, its parents' and
                // the layout's variables are all in scope.
                ControlVariable variable = contextElement.GetVariableByName(tokens[0]);
                if (variable != null)
                {
                    // The walk continues from the variable's declared type, not from the runtime
                    // type of its value.
                    currentType = variable.Type;

                    if (variable.Value == null)
                    {
                        return default(T);
                    }

                    value = variable.Value;
                }
                else
                {

                    // A name that is not a variable may be a function block on the layout; it is
                    // run with the first child's arguments and the read then returns default(T)
                    // without walking further.
                    FunctionBlock funcBlock = contextElement.Layout.GetFunctionBlock(tokens[0]);

                    if (funcBlock != null)
                    {
                        funcBlock.Execute(_Children[0].GetParameterValueArray(contextElement), false);
                        return default(T);
                    }
                    
                }
            }
            else
            {
                path = GetCurrentPath();
                tokens = path.Split(new char[] { '.' });
                value = null;

                currentType = BaseType;
            }

            // In a Remote walk the first step runs with a null value, which reflection treats as
            // access to a static member.
            for (int i = 1; i < tokens.Length; i++)
            {
                // The last-position Constructor check comes before the null test, so a constructor
                // endpoint still creates an instance of the child's Type with its arguments when
                // the value so far is null, skipping member lookup and conversion.
                if (i == tokens.Length - 1)
                {
                    if (_Children[i - 1].LinkType == DataSourceLinkType.Constructor)
                    {
                        return (T)Activator.CreateInstance(_Children[i - 1].Type, _Children[i - 1].GetParameterValueArray(contextElement));
                    }
                }
                // A member earlier in the path that yielded null ends the walk, since null has no
                // members to read.
                if (value == null && i > 1)
                    return default(T);
                MemberInfo[] members = currentType.GetMember(tokens[i]);

                // A name not found on the declared type is logged with the step, token count and
                // token and gives default(T).
                if (members.Length == 0)
                {
                    Debug.Log("GDS:Get Value: i=" + i + " : TL=" + tokens.Length + " : Token=" + tokens[i]);
                    return default(T);
                }
                
                // Several members are accepted only for methods, which are then told apart by
                // parameter types.
                if (members.Length != 1 && members[0].MemberType != MemberTypes.Method)
                {
                    Debug.Log("TO MANY MEMBERS !!!");
                    return default(T);
                }

                MemberInfo member = members[0];
                
                switch (member.MemberType)
                {
                    // Constructors are only logged here; they are built by the last-child check
                    // above.
                    case MemberTypes.Constructor:
                        Debug.Log("Constructor");
                        break;

                    case MemberTypes.Field:
                        value = currentType.GetField(tokens[i]).GetValue(value);
                        currentType = currentType.GetField(tokens[i]).FieldType;
                        break;

                    case MemberTypes.Property:
                        value = currentType.GetProperty(tokens[i]).GetValue(value, null);
                        currentType = currentType.GetProperty(tokens[i]).PropertyType;
                        break;
                    case MemberTypes.Method:
                        // An exact overload is looked up by the child's parameter types; if none
                        // matches, the fallback below invokes a method only when it is the single
                        // one with that name, and otherwise just logs and keeps the value.
                        MethodInfo method = currentType.GetMethod(tokens[i], _Children[i - 1].MethodParameterTypes.ToArray());
                        if (method != null)
                        {
                            value = method.Invoke(value, _Children[i - 1].GetParameterValueArray(contextElement));
                            currentType = method.ReturnType;
                        }
                        else
                        {
                            var methods = currentType.GetMethods().Where(m => m.Name == tokens[i]).ToArray();
                            if (methods.Length == 1)
                            {
                                value = methods[0].Invoke(value, _Children[i - 1].GetParameterValueArray(contextElement));
                            }
                            else
                            {
                                Debug.Log("Awee wtf");
                            }
                        }

                        break;
                }
            }

            // A null result is cast straight to T, which gives null for reference types.
            if (value == null)
                return (T)value;

            // A value of another type is converted: ToString for a string, otherwise
            // Convert.ChangeType (an int variable read as a float, for example).
            if (!(value is T))
                return typeof(T) == typeof(string) ? (T)(object)value.ToString() : (T)Convert.ChangeType(value, typeof(T));

            // A value already of type T, including a subtype, is returned with a plain cast; a
            // bool read as string would have become "True" through the branch above.
            return (T)value;

        }

        /// <summary>
        /// Writes value at the endpoint by reading each intermediate field or property and setting
        /// the last one, using declared types throughout; Local sources resolve their variable on
        /// Owner, not on a context element as reads do.
        /// </summary>
        public void SetValue(object value)
        {
            string path = GetCurrentPath();
            string[] tokens = path.Split(new char[] { '.' });

            object targetValue = null;
            Type currentTargetType = BaseType;

            int lastI = tokens.Length - 1;

            if (BaseLocation == DataSourceLocations.Local)
            {
                ControlVariable variable = Owner.GetVariableByName(tokens[0]);

                if (variable == null)
                {
                    throw new Exception("GetValue: no such variable on the owner.");
                }

                // A one-token path such as "score" replaces the variable's Value directly.
                if (tokens.Length == 1)
                {
                    variable.Value = value;
                    return;
                }
                // The walk starts from the variable's current value; if it is null, only static
                // members can be read or set along the way.
                targetValue = variable.Value;
                currentTargetType = variable.Type;
                lastI = tokens.Length - 1;
            }
            else
            {
                targetValue = null;
                currentTargetType = BaseType;
                lastI = tokens.Length - 1;
            }

            for (int i = 1; i < tokens.Length; i++)
            {

                
                // Only the final token is written: for tokens "player", "stats" and "hp", "stats"
                // is read from the player and "hp" is set on that object.
                bool isLast = (lastI == i);
         
                MemberInfo[] members = currentTargetType.GetMember(tokens[i]);

                if (members.Length == 0)
                {
                    Debug.Log("Set Value Issue. Token: " + tokens[i]);
                    return;
                }

                if (members.Length != 1 && members[0].MemberType != MemberTypes.Method)
                {
                    Debug.Log("(SET) TO MANY MEMBERS !!!");
                    return;
                }

                try
                {
                    MemberInfo member = members[0];
                    // Only fields and properties are handled; any other member kind passes without
                    // changing the target.
                    switch (member.MemberType)
                    {
                        case MemberTypes.Field:
                            if (isLast)
                            {
                                currentTargetType.GetField(tokens[i]).SetValue(targetValue, value);
                                return;
                            }
                            targetValue = currentTargetType.GetField(tokens[i]).GetValue(targetValue);
                            currentTargetType = currentTargetType.GetField(tokens[i]).FieldType;
                            break;
                        case MemberTypes.Property:
                            if (isLast)
                            {
                                currentTargetType.GetProperty(tokens[i]).SetValue(targetValue, value, null);
                                return;
                            }
                            targetValue = currentTargetType.GetProperty(tokens[i]).GetValue(targetValue, null);
                            currentTargetType = currentTargetType.GetProperty(tokens[i]).PropertyType;
                            break;
                    }
                } catch
                {
                        // Reflection errors, such as a value of the wrong type for the member, are
                        // logged and end the write.
                        Debug.Log("Token: " + tokens[i]);
                        Debug.Log("Current I: " + i);
                        Debug.Log("CurrentTarget: " + (targetValue != null ? targetValue.GetType().Name : "null"));
                        Debug.Log("MemberInfo Name: " + (members[0] != null ? members[0].Name : "null"));
                        Debug.Log("MemberInfo Type: " + (members[0] != null ? members[0].MemberType.ToString() : "null"));
                        return;
                }
            }

        }
        #region Serialization
        /// <summary>
        /// Writes a "datasource" element with the four base attributes and, when there are
        /// children, a "children" element holding each child's XML under the name "child" in path
        /// order; a child with no Type writes nothing and so drops out of the saved path.
        /// </summary>
        public string ToXML()
        {
            XMLElementOutput output = new XMLElementOutput();
            output.Name = "datasource";
            output.addAttribute("baseName", BaseName);
            output.addAttribute("baseTypeName", BaseTypeName);
            output.addAttribute("baseLinkType", BaseLinkType);
            output.addAttribute("baseLocation", BaseLocation);
            
            if (_Children.Count > 0)
            {
                XMLElementOutput childrenContainer = output.CreateChild("children", "");
                for (int i = 0; i < _Children.Count; i++)
                {
                    childrenContainer.InnerText += _Children[i].ToXML("child");
                }
            }

            return output.ToString();
        }

        /// <summary>
        /// Rebuilds a source from the element ToXML writes; each of the four base attributes must
        /// be present, since each is read through the attribute indexer with no null check, and the
        /// link type and location must be names Enum.Parse accepts.
        /// </summary>
        public static DataSource FromXMLNode(IProject layout, IElement owner, XmlNode node)
        {
            string baseName = node.Attributes["baseName"].Value;
            
            string baseTypeName = node.Attributes["baseTypeName"].Value;
            string baseLinkTypeStr = node.Attributes["baseLinkType"].Value;
            string baseLocationStr = node.Attributes["baseLocation"].Value;

            Type baseType = XGUI.FindType(baseTypeName);
            DataSourceLocations baseLocation = (DataSourceLocations)System.Enum.Parse(typeof(DataSourceLocations), baseLocationStr);
            DataSourceLinkType baseLinkType = (DataSourceLinkType)System.Enum.Parse(typeof(DataSourceLinkType), baseLinkTypeStr);
            
            DataSource output = new DataSource(layout, owner, baseName, baseType, baseLinkType, baseLocation);
            
            // Without a "children" element the source is returned with an empty path after a log
            // message, so path and value members cannot be used until children are added.
            XmlNode childrenContainer = node.SelectSingleNode("children");

            if (childrenContainer != null)
            {               
               for (int i = 0; i < childrenContainer.ChildNodes.Count; i++)
               {
                    XmlNode childNode = childrenContainer.ChildNodes[i];
                    DataSourceChild child = DataSourceChild.FromXMLNode(output, childNode);
                    // Children are appended in document order, which restores the path order the
                    // tokens depend on.
                    output.AddChild(child);
               }
            } 
            else
            {
                Debug.Log("GUIDataSource: No Children");
            }

            return output;
        }
        #endregion

        /// <summary>
        /// Both endpoint getters index the last child directly and so throw on an empty path.
        /// </summary>
        public Type GetEndpointType()
        {
            int lastChild = _Children.Count - 1;
            return _Children[lastChild].Type;
        }

        public DataSourceLinkType GetEndpointLinkType()
        {
            int lastChild = _Children.Count - 1;
            return _Children[lastChild].LinkType;
        }
    }

}
