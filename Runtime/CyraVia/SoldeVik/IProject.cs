/*
 * Declares the project contract. A project is itself an IElement and owns the element tree,
 * functions and variables. It renders itself and serializes to and from XML. The delegates at the
 * top give the signatures for its change events. One takes an element, one a function block, one a
 * variable, and one takes nothing. Implementers raise these events on additions, deletions, edits,
 * destruction and the save stages.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

namespace CyraVia.SoldeVik {
    /********************/
    /**  Delegates
    /********************/
    public delegate void ProjectElementEventDelegate(XGUIElement element);
    /// <summary>
    /// The parameterless signature is used by the whole-project events, such as OnDestroy,
    /// OnAltered and the two save events.
    /// </summary>
    public delegate void ProjectEventDelegate();
    public delegate void ProjectFunctionEventDelegate(FunctionBlock element);
    public delegate void ProjectVariableEventDelegate(ControlVariable element);
    /********************/

    public interface IProject : IElement {

        string SerializedData { get; set; }
        GUISkin Skin { get; }
        XProjectSettings Settings { get; }

        List<XGUIElement> AllChildren { get; }

        XGUIElement ActiveGUIElement { get; set; }
        List<FunctionBlock> Functions { get; set; }

        event ProjectEventDelegate OnDestroy;
        event ProjectEventDelegate OnAltered;
        event ProjectEventDelegate OnBeforeSave;
        event ProjectEventDelegate OnAfterSave;
        /// <summary>
        /// Element-level events pass the affected XGUIElement through ProjectElementEventDelegate.
        /// </summary>
        event ProjectElementEventDelegate OnElementAltered;
        event ProjectElementEventDelegate OnElementAdded;
        event ProjectElementEventDelegate OnElementDeleted;
        event ProjectFunctionEventDelegate OnFunctionAdded;
        event ProjectFunctionEventDelegate OnFunctionDestroyed;
        event ProjectVariableEventDelegate OnVariableAdded;
        event ProjectVariableEventDelegate OnVariableDestroyed;

        XGUIElement FindTopPositionContainer(Vector2 position);

        /// <summary>
        /// editMode defaults to false, so a plain Display() passes false. DisplayElementChildren
        /// has no default and must be given the flag.
        /// </summary>
        void Display(bool editMode = false);
        void DisplayElementChildren(XGUIElement element, bool editMode);

        /// <summary>
        /// AddUIElement and AddUIElementAsChild take a Type and return the new XGUIElement.
        /// AddElement and AddElementToChild take an instance that is already built.
        /// </summary>
        XGUIElement AddUIElement(Type type);
        XGUIElement AddUIElementAsChild(Type elementType, IElement parent);
        void AddElement(XGUIElement newElement);
        void AddElementToChild(XGUIElement newElement, XGUIElement targetElement);

        /// <summary>
        /// rebootNow defaults to false. The target is an IElement, so the project itself can be
        /// passed as the parent.
        /// </summary>
        XGUIElement createElementFromXMLNode(XmlNode nodeCopy, IElement target, bool rebootNow = false);
        void removeElementsFromUI(List<XGUIElement> elements);


        void GenerateToCanvas();

        void PasteXMLToNode(string _ClipboardElement, XGUIElement item);
        string ToXML();
    
        void LoadFromXML(string filecontents);
        void RebootChildren();
        void DuplicateElement(XGUIElement currentElement);
        void removeElementFromUI(XGUIElement currentElement);
        void Destroy();
        int GetNextElementID();
        void Initialize();
        void Save();
        void Clear();
        void Reset();
        void OnAfterDeserialize();

        /// <summary>
        /// Check globally for unique name.
        /// </summary>
        /// <param name="name">Name of variable or Element</param>
        bool IsElementNameUnique(string name);

        /// <summary>
        /// Check for uniquness with respect to target element && layout.
        /// </summary>
        /// <param name="name">Name of variable or element</param>
        /// <param name="target">Target element or control variable</param>
        bool IsElementNameUnique(string name, XGUIElement target);

        bool IsValidVariableName(string name);
        bool IsNameAvailable(string name);

        /// <summary>
        /// Functions are addressed by a name string here and in GetFunctionBlock. AddFunction
        /// returns the created FunctionBlock.
        /// </summary>
        void RunFunction(string name);
        FunctionBlock AddFunction(string functionName);
        FunctionBlock GetFunctionBlock(string MethodName);

    }
}
