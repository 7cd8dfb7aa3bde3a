/*
 * Declares an editor preview bound to an ActiveProject. updateVariable registers a named, typed
 * variable with getter and setter delegates from ControlVariable.
 */
using System;

namespace CyraVia.SoldeVik {
    public interface IProjectPreview {
        IProject ActiveProject { get; set; }
        void Show();
        void Focus();
        void Initialize();
        void setupEditorVariables();
        void updateVariable(string name, Type varType, ControlVariable.GetValueDelegate getFun, ControlVariable.SetValueDelegate setFun);
        void RequestRepaint();
    }
}
