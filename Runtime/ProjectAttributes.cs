/*
 * Declares class attributes that tie controller and preview classes to a project type and register
 * project types with a name, icon, editor-only flag and element groups. A separate field
 * attribute, XEditorSetting, carries no data.
 */
using System;
using CyraVia.SoldeVik;

[AttributeUsage(AttributeTargets.Class)]
public class RegisterProjectController : Attribute
{
    public Type TargetProjectType;

    public RegisterProjectController(Type targetProjectType)
    {
        TargetProjectType = targetProjectType;
    }
}

[AttributeUsage(AttributeTargets.Class)]
public class RegisterProjectPreview : Attribute
{
    public Type TargetProjectType;

    public RegisterProjectPreview(Type targetProjectType)
    {
        TargetProjectType = targetProjectType;
    }
}

[AttributeUsage(AttributeTargets.Class)]
public class RegisterProjectType : Attribute
{
    public string Name = "";
    public string IconPath = "";
    public bool EditorOnly = false;

    public ElementGroups.GroupTypes ElementGroups;


    /// <summary>
    /// Leaves IconPath at its initializer; the second constructor also sets it.
    /// </summary>
    public RegisterProjectType(string name, bool editorOnly, ElementGroups.GroupTypes elementGroups)
    {

        Name = name;
        EditorOnly = editorOnly;
        ElementGroups = elementGroups;

    }

    public RegisterProjectType(string name, string iconPath, bool editorOnly, ElementGroups.GroupTypes elementGroups)
    {
        Name = name;
        EditorOnly = editorOnly;
        IconPath = iconPath;
        ElementGroups = elementGroups;
    }
}
/// <summary>
/// Marker for fields; its presence is the only information it carries.
/// </summary>
[AttributeUsage(AttributeTargets.Field)]
public class XEditorSetting : Attribute
{
    public XEditorSetting()
    {
    }
}
