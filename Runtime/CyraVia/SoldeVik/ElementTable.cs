/*
 * Builds a process-wide catalogue of element types by scanning every loaded assembly for classes
 * carrying the ElementInformation attribute, and indexes those attributes by group and by listing
 * name. FindAllElement must run before the lookups return anything. Each run adds every found type
 * again, so a second call duplicates entries in the lists, while the name table just keeps the
 * last one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace CyraVia.SoldeVik
{
public static class ElementTable
{
    private static List<ElementInformation> AllElements = new List<ElementInformation>();
    private static Dictionary<ElementGroups.GroupTypes, List<ElementInformation>> ElementGroupTable = new Dictionary<ElementGroups.GroupTypes, List<ElementInformation>>();
    private static Dictionary<string, ElementInformation> ElementNameTable = new Dictionary<string, ElementInformation>();
    private static List<string> CustomGroupNames = new List<string>();
    private static List<string> AllElementNamesList = new List<string>();

    public static string[] AllElementNames()
    {
        return AllElementNamesList.ToArray();
    }

    public static void FindAllElement()
    {
        List<Type> list = new List<Type>();
        Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();
        foreach (Assembly assembly in assemblies)
        {
            // Assemblies built at runtime through Reflection.Emit are skipped rather than queried
            // for types.
            if (assembly.ManifestModule is System.Reflection.Emit.ModuleBuilder)
                continue;

            list.AddRange(assembly.GetTypes().Where(mytype => Attribute.IsDefined(mytype, typeof(ElementInformation))));
        }
        foreach (Type elementType in list)
        {
            var elementInformation = (ElementInformation)Attribute.GetCustomAttribute(elementType, typeof(ElementInformation));
            AllElements.Add(elementInformation);
            AllElementNamesList.Add(elementInformation.Name);
            AddElementToDictionary(elementInformation);
        }
	}
	private static void AddElementToDictionary(ElementInformation data)
	{
		// A group key may exist with a null list, so both a missing key and a null value get a
		// fresh list before the add.
		if (!ElementGroupTable.ContainsKey(data.Group))
			ElementGroupTable[data.Group] = new List<ElementInformation>();
		else
		{
			if (ElementGroupTable[data.Group] == null)
				ElementGroupTable[data.Group] = new List<ElementInformation>();
		}

		ElementGroupTable[data.Group].Add(data);
		// Names are keys here, so when two types share a listing name the one registered later
		// replaces the first.
		ElementNameTable[data.Name] = data;

		if (!String.IsNullOrEmpty(data.CustomGroupName))
			if (!CustomGroupNames.Contains(data.CustomGroupName))
				CustomGroupNames.Add(data.CustomGroupName);
	}

        public static List<ElementInformation> GetGroupList(ElementGroups.GroupTypes groupType)
        {
            if (!ElementGroupTable.ContainsKey(groupType))
                return null;

            // A copy is returned, so callers can reorder or trim it without touching the table; a
            // group never seen gives null, not an empty list.
            return new List<ElementInformation>(ElementGroupTable[groupType]);
        }

        public static ElementInformation[] GetAllElementInformation()
        {
            return AllElements.ToArray(); 
        }

		public static Type GetElementTypeByName(string name, ElementGroups.GroupTypes groupType)
		{
			if (!ElementGroupTable.ContainsKey(groupType))
				return null;

			// The match is on the type's own Name or FullName, not the listing name: "ForLoop" and
			// "CyraVia.SoldeVik.ForLoop" both find ForLoop in the CODE group, and the first match
			// in registration order wins.
			var info = ElementGroupTable[groupType].FirstOrDefault(t => t.ElementType.Name == name || t.ElementType.FullName == name);
			if (info == null)
				return null;

			return info.ElementType;
		}
}
}
