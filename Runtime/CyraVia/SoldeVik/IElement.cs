using System.Collections.Generic;
using System.Xml;
using UnityEngine;

namespace CyraVia.SoldeVik {
    /// <summary>
    /// A node in the layout tree; names, variables and data fields are all stored per element.
    /// </summary>
    public interface IElement {

        string Name { get; set; }
        bool Enabled { get; set; }
        IElement Parent { get; set; }
        string CodeName { get; }

        /// <summary>
        /// Children are concrete XGUIElement instances, not IElement, so every child must derive
        /// from XGUIElement.
        /// </summary>
        List<XGUIElement> Children { get; set; }

        /// <summary>
        /// Location in Canvas coordinate system
        /// </summary>
        Vector2 Position { get; set; }

        /// <summary>
        /// Size of element
        /// </summary>
        Vector2 Size { get; set; }

        /// <summary>
        /// The typesafe value of the parent.  Use null checks.  May return null.
        /// </summary>
        T ParentAs<T>() where T : Element;

        /// <summary>
        /// Returns the child's position in Children, which sets its display order.
        /// </summary>
        int GetChildIndex(XGUIElement child);

        /// <summary>
        /// Get the scope layout that is direct parent to this element.  Generally, this will be the
        /// startup layout.
        /// </summary>
        IProject Layout { get; set; }

        /// <summary>
        /// Snapshot of this element's own variables; GetAllVariableInScope also includes the
        /// variables its ancestors can see.
        /// </summary>
        ControlVariable[] variablesArray { get; }
        void AddVariable(ControlVariable variable);
        void RemoveVariable(ControlVariable variable);
        /// <summary>
        /// Lets name checks avoid clashes between variables and generated field names.
        /// </summary>
        bool IsVariableFieldName(string name);
        ControlVariable GetVariableByName(string name);

        /// <summary>
        /// Return a list of all variables that exist in the current scope.
        /// </summary>
        List<ControlVariable> GetAllVariableInScope();

        List<ControlVariable> GetVariables();
        void SortVariablesByName();
        /// <summary>
        /// Loads variables from XML, using the project to resolve types and data sources.
        /// </summary>
        void LoadVariablesFromXMLNode(IProject project, XmlNode variablesNode);
        void ClearVariables();
        int VariableCount();
        string GetVariablesXML();
        string GetDataFieldsXML();
        /// <summary>
        /// Applies a data source to any data field that has no get source of its own.
        /// </summary>
        void SetDefaultGetSource(DataSource dataSource);
        void SetDefaultSetSource(DataSource dataSource);
    }  
        
    /// <summary>
    /// Abstract Generator class for element types registered via the IProject.  Individual elements which
    /// need code generation must register an ElementCodeGenerator to support their generation as well as
    /// set-up their element type with the specified ElementGroup.
    /// </summary>
    public interface IElementCodeGenerator {
        /// <summary>
        /// The element type this generator handles; the project generator finds generators by this
        /// type.
        /// </summary>
        System.Type ElementType { get; }

        string LayoutOptionsCodeValue(IElement element);
        string ContentCodeValue(IElement element);
        string RectVariableCodeValue(IElement element);
        bool HasContent(IElement element);
        bool HasSetup(IElement element);

        string GetCodeName(IElement element);
        string GetSetupFields(IElement element);
        string GetSetupCode(IElement element);
        string GetDisplayCode(IElement element);

        /// <summary>
        /// Code emitted before and after the display code, such as opening and closing a group
        /// around the children's output.
        /// </summary>
        string GetPreDisplayCode(IElement element);
        string GetPostDisplayCode(IElement element);
    }
}
