/*
 * Class attribute that records an element's type, display name, author and group, plus optional
 * custom-group and namespace settings.
 */
using System;
using CyraVia.SoldeVik;

[System.AttributeUsage(AttributeTargets.Class)]
public class ElementInformation : System.Attribute
{
    public Type ElementType;
    public string Name;
    public string Author;

    public ElementGroups.GroupTypes Group;
    public ElementGroups.GroupTypes CustomGroup;
    public string CustomGroupName;
    public string AddCompileNamespace;

    public ElementInformation(Type elementType, string name, string author, ElementGroups.GroupTypes group)
    {
        ElementType = elementType;
        Name = name;
        Author = author;
        Group = group; 
        // The last three have no constructor parameters; as public fields they can be set through
        // named arguments on the attribute.
        CustomGroup = ElementGroups.GroupTypes.NONE;
        CustomGroupName = "";
        AddCompileNamespace = "";
    }
}
