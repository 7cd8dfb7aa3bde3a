/*
 * Declares a generator that produces source text for a project. It covers per-element display and
 * setup code, plus layout-wide setup, OnGUI, function, init and variable code. BuildSourceFiles
 * combines a layout with a TemplateData.
 */
using UnityEngine;

namespace CyraVia.SoldeVik {
    public interface IProjectGenerator {

        int CurrentCodeDepth { get; set; }

        void LoadElementGenerators();

        string GetElementDisplayCode(IElement element);
        string GetElementSetupFields(IElement element);
        string GetElementSetupCode(IElement element);
        bool ElementHasSetupCode(IElement element);

        string GetSetupCode(IProject layout);
        string GetOnGUICode(IProject layout);
        string GetFunctionCode(IProject layout);
        string GetInitFunction(IProject layout);
        /// <summary>
        /// Takes an XGUIElement rather than an IElement, unlike the other per-element methods.
        /// </summary>
        string GetChildSetupCalls(XGUIElement item);
        void BuildSourceFiles(IProject layout, TemplateData template);

        /// <summary>
        /// Recursively build a list of all variables in the project.
        /// </summary>
        string GetLayoutVariablesCode(IProject layout);

        string GetFieldVariableCode(ControlVariable variable);
        string GetCodeDepthPadding();
    }
}
