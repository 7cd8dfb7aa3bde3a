/*
 * Holds the state shared by layout elements: a sanitized name, an enabled flag, position, size,
 * anchor and rotation data fields, a list of control variables, and child elements linked back
 * through Parent and Layout. Only the name and the enabled flag are serialized by Unity. Variables
 * are written by GetVariablesXML and read back by LoadVariablesFromXMLNode, and data fields are
 * written by GetDataFieldsXML. A variable is looked up on the element first, then through its
 * parent, then on the layout. The name checks walk down through the children.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using CyraVia.UI;
using UnityEngine.UI;
using System.Text;
namespace CyraVia.SoldeVik
{
    [Serializable]
    public class GUIElementClickEvent : UnityEvent<XGUIElement>
    {
    }

    [Serializable]
    public class Element : IElement
    {
        [SerializeField] protected string _name;
        [SerializeField] protected bool _enabled = true;

        /// <summary>
        /// These are not serialized, so after loading they come only from LoadVariablesFromXMLNode
        /// or AddVariable.
        /// </summary>
        [NonSerialized] protected List<ControlVariable> _variables = new List<ControlVariable>();


        /// <summary>
        /// AddChild sets each child's Parent and Layout, and both name checks recurse into this
        /// list.
        /// </summary>
        [NonSerialized] protected List<XGUIElement> _children = new List<XGUIElement>();


        /// <summary>
        /// GetDataFieldsXML writes these two only because they are public and only if their type
        /// implements IDataField. The protected _RotationAmount is not returned by Type.GetFields.
        /// </summary>
        [NonSerialized] public DataField<Vector2> _Position;
        [NonSerialized] public DataField<Vector2> _Size;

        [NonSerialized] protected AnchorPosition _AnchorPosition;
        [NonSerialized] protected AnchorPosition _RotationAnchor;
        [NonSerialized] protected DataField<float> _RotationAmount;
        [NonSerialized] protected IProject _Layout;

        [NonSerialized]
        protected IElement _parent;

        public virtual IProject Layout
        {
            get { return _Layout; }
            set { _Layout = value; }
        }
        public virtual string Name
        {
            get { return _name; }
            set { _name = XGUIUtilities.SanitizeName(value); }

            // we only want Unity-friendly names for our elements
        }

        public virtual bool Enabled
        {
            get { return _enabled; }
            set
            {
                _enabled = value;
            }
        }

        public virtual IElement Parent
        {
            get { return _parent; }
            set { _parent = value; }
        }

        public virtual ControlVariable[] variablesArray
        {
            get { return _variables.ToArray(); }
        }

        public virtual List<XGUIElement> Children
        {
            get { return _children; }
            set { _children = value; }
        }


        /// <summary>
        /// Both data fields must be assigned before Position or Size is read or set.
        /// </summary>
        public virtual Vector2 Position
        {
            get { return _Position.Value; }
            set { _Position.Value = value; }
        }

        public virtual Vector2 Size
        {
            get { return _Size.Value; }
            set { _Size.Value = value; }
        }

        /// <summary>
        /// New empty lists replace the old ones, so lists handed out earlier by GetVariables or
        /// Children keep their old contents. The name, parent and data fields are left as they are.
        /// </summary>
        public virtual void Reset()
        {
            // things that need to be reset when it's time to do so.

            Enabled = true;
            _variables = new List<ControlVariable>();
            _children = new List<XGUIElement>();
        }

        public T ParentAs<T>() where T : Element
        {
            return Parent as T;
        }

        /// <summary>
        /// Returns -1 when the child is not in the list.
        /// </summary>
        public int GetChildIndex(XGUIElement child)
        {
            for (int i = 0; i < _children.Count; i++)
            {
                if (_children[i] == child) return i;
            }
            return -1;
        }

        public virtual string CodeName
        {
            // For example, "Main Panel (1)" gives "Main_Panel_1".
            get { return Name.Replace(" ", "_").Replace("(", "").Replace(")", ""); }
        }
        public virtual AnchorPosition AnchorPosition
        {
            get { return _AnchorPosition; }
            set { _AnchorPosition = value; }
        }

        public virtual AnchorPosition RotationAnchor
        {
            get { return _RotationAnchor; }
            set { _RotationAnchor = value; }
        }
        public virtual DataField<float> RotationAmountDataField
        {
            get { return _RotationAmount; }
            set { _RotationAmount = value; }
        }

        public virtual float RotationAmount
        {
            get { return _RotationAmount.Value; }
            set { _RotationAmount.Value = value; }
        }

        public virtual void AddVariable(ControlVariable variable)
        {
            // Adding the same variable twice keeps one entry.
            if (!_variables.Contains(variable)) _variables.Add(variable);
        }

        public virtual int VariableCount()
        {
            return _variables.Count;
        }

        public virtual void ClearVariables()
        {
            _variables.Clear();
        }

        /// <summary>
        /// Returns an empty string when there are no variables. Otherwise it returns a variables
        /// block with one ToXML line per variable.
        /// </summary>
        public virtual string GetVariablesXML()
        {
            StringBuilder variableXML = new StringBuilder();
            if (_variables != null)
            {
                if (_variables.Count > 0)
                {
                    variableXML.AppendLine("<variables>");
                    for (int idx = 0; idx < _variables.Count; idx++)
                    {
                        variableXML.AppendLine(_variables[idx].ToXML());
                    }
                    variableXML.AppendLine("</variables>");
                }
            }
            return variableXML.ToString();

        }
        public virtual string GetDataFieldsXML()
        {
            Type type = GetType();
            // Type.GetFields with no flags returns only public fields. Each field found is written
            // under its own name, such as _Position.
            var typeFields = type.GetFields().Where(f => f.FieldType.GetInterfaces().Contains(typeof(IDataField))).ToArray();

            if (typeFields.Count() > 0)
            {
                XMLElementOutput myNode = new XMLElementOutput("datafields", "");
                StringBuilder value = new StringBuilder();
                for (int i = 0; i < typeFields.Count(); i++)
                {
                    IDataField fieldValue = (IDataField)typeFields[i].GetValue(this);
                    // A null field is logged and skipped, so the datafields node can still be
                    // written with no entries.
                    if (fieldValue == null)
                    {
                        Debug.Log("Null field value in XGUIElement toXML: " + typeFields[i].Name);
                        continue;
                    }
                    value.AppendLine(fieldValue.ToXML(typeFields[i].Name));
                }
                myNode.InnerText += value.ToString();
                return myNode.ToString();
            }

            return "";
        }


        /// <summary>
        /// Appends to the current list without clearing it and without AddVariable's duplicate
        /// check. A null node does nothing, and variables returned as null are skipped.
        /// </summary>
        public void LoadVariablesFromXMLNode(IProject project, System.Xml.XmlNode variablesNode)
        {
            if (variablesNode == null) return;
            System.Xml.XmlNodeList variablesList = variablesNode.SelectNodes("variable");
            foreach (System.Xml.XmlNode varNode in variablesList)
            {
                ControlVariable element = ControlVariable.CreateFromXMLNode(project, this, varNode);
                if (element != null)
                {
                    _variables.Add(element);
                }
            }
        }

        /// <summary>
        /// The check ignores case. With a variable named Score, "SCORE" is rejected, and so is its
        /// property name in any case when CreateProperty is on. A name is valid only if no element
        /// in this subtree uses it. Parents are not checked.
        /// </summary>
        public bool IsValidVariableName(string name)
        {
            string lowerName = name.ToLower();
            for (int i = 0; i < _variables.Count; i++)
            {
                string lowerVariableName = _variables[i].Name.ToLower();
                if (lowerVariableName == lowerName) return false;
                if (_variables[i].CreateProperty)
                {
                    string lowerPropertyName = _variables[i].PropertyName.ToLower();
                    if (lowerPropertyName == lowerName) return false;
                }
            }
            for (int i = 0; i < _children.Count; i++)
            {
                if (!_children[i].IsValidVariableName(name)) return false;
            }
            return true;
        }


        /// <summary>
        /// Unlike IsValidVariableName, this match is case-sensitive and ignores property names.
        /// </summary>
        public bool IsVariableFieldName(string name)
        {
            for (int i = 0; i < _variables.Count; i++)
            {
                if (_variables[i].Name == name) return true;
            }
            for (int i = 0; i < _children.Count; i++)
            {
                if (_children[i].IsVariableFieldName(name)) return true;
            }

            return false;
        }

        /// <summary>
        /// The layout is asked only when the parent's lookup returned nothing, or when there is no
        /// parent.
        /// </summary>
        public virtual ControlVariable GetVariableByName(string name)
        {
            if (String.IsNullOrEmpty(name)) return null;

            for (int i = 0; i < _variables.Count; i++)
            {
                if (_variables[i].Name == name)
                {
                    return _variables[i];
                }
            }
            ControlVariable var = null;
            if (Parent != null) var = Parent.GetVariableByName(name);

            if (Layout != null)
                if (var == null) var = Layout.GetVariableByName(name);

            return var;
        }
        /// <summary>
        /// Nearest scope first: this element's variables, then each ancestor's, then the layout's.
        /// Names repeated across levels are all kept. Layout must be set.
        /// </summary>
        public virtual List<ControlVariable> GetAllVariableInScope()
        {
            List<ControlVariable> variables = new List<ControlVariable>();

            IElement e = this;
            while (e != null)
            {
                variables.AddRange(e.GetVariables());
                e = e.Parent;
            }
            variables.AddRange(Layout.variablesArray);

            return variables;
        }


        public virtual void RemoveVariable(ControlVariable variable)
        {
            if (_variables.Contains(variable)) _variables.Remove(variable);
        }

        public virtual void SortVariablesByName()
        {
            // OrderBy is stable, so variables with equal names keep their relative order. The
            // sorted result replaces the list rather than reordering it in place.
            _variables = _variables.OrderBy(v => v.Name).ToList();
        }

        public virtual List<ControlVariable> GetVariables()
        {
            return _variables;
        }

        /// <summary>
        /// Follows Parent links up to the root, which must be an Element for the cast to succeed.
        /// </summary>
        public Element GetTopParent()
        {
            IElement topParent = this;
            while (topParent.Parent != null)
            {
                topParent = topParent.Parent;
            }
            return (Element)topParent;
        }

        /// <summary>
        /// The child takes this element's layout as it is at the time of the call. A child that
        /// already belongs to another parent stays in that parent's list as well.
        /// </summary>
        public virtual void AddChild(XGUIElement element)
        {
            element.Layout = Layout;
            element.Parent = this;
            Children.Add(element);
        }


        /// <summary>
        /// Does nothing here; element types can override it.
        /// </summary>
        public virtual void SetDefaultGetSource(DataSource dataSource)
        {

        }

        public virtual void SetDefaultSetSource(DataSource dataSource)
        {

        }
    }

}
