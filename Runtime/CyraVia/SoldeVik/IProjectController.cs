/*
 * Declares creating projects, with or without XProjectSettings. It also covers validating settings
 * and opening a project in the editor, which returns an IProjectPreview.
 */
using UnityEngine;

namespace CyraVia.SoldeVik {
    public interface IProjectController {
        IProject CreateProject();
        IProject CreateProject(XProjectSettings settings);
        bool ValidateProjectSettings(XProjectSettings settings);
        IProjectPreview LoadProjectInEditor(IProject project);

        void DisplayProjectCreation(IProject project);
        void DisplaySettingsEditor(IProject project);
    }
}
