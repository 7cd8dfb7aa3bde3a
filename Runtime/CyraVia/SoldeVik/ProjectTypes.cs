/*
 * Finds every type marked with RegisterProjectType in the loaded assemblies and records it in a
 * static list, together with its attribute name, editor-only flag and icon path. Each record also
 * holds a controller type and a preview type. These are found in further scans for
 * RegisterProjectController and RegisterProjectPreview attributes whose TargetProjectType is that
 * exact type. The controller is instantiated once. FindAndRegisterAllTypes must run before the
 * lookups by name, type or index can find anything, and TypeNames stays null until the first
 * registration.
 */
using System;
using System.Reflection;
using System.Reflection.Emit;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace CyraVia.SoldeVik
{
	public static class ProjectTypes
	{
		/// <summary>
		/// Kept in registration order; names are unique because RegisterLayoutType returns the
		/// existing record for a name it already holds.
		/// </summary>
		private static List<ProjectTypeData> _TypeDataList = new List<ProjectTypeData> ();
		/// <summary>
		/// Rebuilt after every new registration, so TypeNames[i] names the same record as
		/// GetTypeData(i).
		/// </summary>
		private static string[] _TypeNames;
		public static string[] TypeNames { get { return _TypeNames; } }
		
		/// <summary>
		/// Every field is readonly and set only by the six-argument constructor; the parameterless
		/// one leaves the strings and types null and EditorOnly false.
		/// </summary>
		public class ProjectTypeData
		{
			public readonly string Name;
			public readonly bool EditorOnly;
			public readonly string IconPath;
			public readonly Type ProjectType;
			public readonly Type PreviewType;
			public readonly IProjectController Controller;
			
			public ProjectTypeData()
			{
			}
			
			public ProjectTypeData(string name, bool editorOnly, string iconPath, Type projectType, Type previewWindowType, IProjectController controller)
			{
				Name = name;
				EditorOnly = editorOnly;
				IconPath = iconPath;
				PreviewType = previewWindowType;
				ProjectType = projectType;
				Controller = controller;
			}
		}
		
		public static List<ProjectTypeData> GetTypeList()
		{
			// A copy, so callers can reorder or edit the returned list without touching the
			// registry, though the records in it are shared.
			return new List<ProjectTypeData>(_TypeDataList);
		}
		
		public static void FindAndRegisterAllTypes()
		{
			Assembly[] projAssemblies = AppDomain.CurrentDomain.GetAssemblies();
			foreach (Assembly assembly in projAssemblies) 
			{
				// Assemblies whose manifest module is a Reflection.Emit ModuleBuilder, i.e. built
				// at runtime, are skipped here and in both finder methods.
				if (assembly.ManifestModule is ModuleBuilder)
				{
					continue;
				}
				
				System.Type[] currentAssemblyTypes = assembly.GetTypes().Where((Type t) => Attribute.IsDefined(t, typeof(RegisterProjectType))).ToArray();

				for(int i=0;i< currentAssemblyTypes.Length; i++)
				{
					Type tempType = currentAssemblyTypes[i];
					
					var layoutProj = (RegisterProjectType) Attribute.GetCustomAttribute(currentAssemblyTypes[i], typeof(RegisterProjectType));
					IProjectController layoutController = null;
					// Each project type triggers two more full scans of all assemblies, so the
					// cost grows with project types times assemblies.
					Type layoutControllerType = findControllerForType(tempType);
					Type layoutPreviewType = findPreviewForType(tempType);
					// A type with no controller is still registered, with a null Controller, so
					// GetController returns null for it.
					if (layoutControllerType == null)
					{
						Debug.Log("No controller found for project type (" + tempType.Name + ")");
					}
					else
					{
						// Needs a public parameterless constructor; one controller instance is
						// shared by all users of that project type.
						layoutController = (IProjectController)Activator.CreateInstance(layoutControllerType);
					}

					RegisterLayoutType(layoutProj.Name, layoutProj.EditorOnly, layoutProj.IconPath, currentAssemblyTypes[i], layoutPreviewType, layoutController);
				}
			}
		}
		
		
		/// <summary>
		/// Returns the first marked type in assembly order whose TargetProjectType equals
		/// targetType exactly, so a controller aimed at a base type does not match a subclass; null
		/// if none.
		/// </summary>
		internal static Type findControllerForType(Type targetType)
		{
			Assembly[] projAssemblies = AppDomain.CurrentDomain.GetAssemblies();
			foreach (Assembly assembly in projAssemblies) 
			{
				if (assembly.ManifestModule is ModuleBuilder)
				{
					continue;
				}
				System.Type[] currentAssemblyTypes = assembly.GetTypes().Where((Type t) => Attribute.IsDefined(t, typeof(RegisterProjectController))).ToArray();
				for (int tindex = 0; tindex < currentAssemblyTypes.Length; tindex++)
				{
					RegisterProjectController layoutController = (RegisterProjectController) Attribute.GetCustomAttribute(currentAssemblyTypes[tindex], typeof(RegisterProjectController));
					if (layoutController.TargetProjectType == targetType)
						return (currentAssemblyTypes[tindex]);
				}
			}
			return null;
		}


		/// <summary>
		/// Same search as findControllerForType, but the preview type is returned uninstantiated.
		/// </summary>
		internal static Type findPreviewForType(Type targetType)
		{
			Assembly[] projAssemblies = AppDomain.CurrentDomain.GetAssemblies();
			foreach (Assembly assembly in projAssemblies) 
			{
				if (assembly.ManifestModule is ModuleBuilder)
				{
					continue;
				}
				System.Type[] currentAssemblyTypes = assembly.GetTypes().Where((Type t) => Attribute.IsDefined(t, typeof(RegisterProjectPreview))).ToArray();
				for (int tindex = 0; tindex < currentAssemblyTypes.Length; tindex++)
				{
					RegisterProjectPreview layoutPreview = (RegisterProjectPreview) Attribute.GetCustomAttribute(currentAssemblyTypes[tindex], typeof(RegisterProjectPreview));
					if (layoutPreview.TargetProjectType == targetType)
						return (currentAssemblyTypes[tindex]);
				}
			}
			return null;
		}

		
		/// <summary>
		/// The first registration of a name wins: later calls with that name return the first
		/// record unchanged, even if their other arguments differ.
		/// </summary>
		internal static ProjectTypeData RegisterLayoutType(string name, bool editorOnly, string iconPath, Type projectType, Type previewWindowType, IProjectController controller)
		{
			/// If a project is already in dictionary return existing
			ProjectTypeData currentData = GetTypeData(name);
			if (currentData != null)
				return (currentData);
			
			currentData = new ProjectTypeData(name, editorOnly, iconPath, projectType, previewWindowType, controller);
			_TypeDataList.Add(currentData);
			
			_TypeNames = _TypeDataList.Select((t) => t.Name).ToArray();
			
			return (currentData);
		}
		
		public static ProjectTypeData GetTypeData(string name)
		{
			return(_TypeDataList.FirstOrDefault(p => p.Name == name));
		}
		
		public static ProjectTypeData GetTypeDataForProjectType(Type projectType)
		{
			return(_TypeDataList.FirstOrDefault(p => p.ProjectType == projectType));
		}
		
		/// <summary>
		/// An index outside 0 to count-1 throws ArgumentOutOfRangeException rather than returning
		/// null.
		/// </summary>
		public static ProjectTypeData GetTypeData(int index)
		{
			return(_TypeDataList[index]);
		}
		
		public static Type GetPreviewWindowType(string name)
		{
			ProjectTypeData tempData =  _TypeDataList.FirstOrDefault(p => p.Name == name);
			return (tempData != null) ? tempData.PreviewType : null;
		}
		
		/// <summary>
		/// Null both for an unknown name and for a type registered without a controller.
		/// </summary>
		public static IProjectController GetController(string name)
		{
			ProjectTypeData tempData =  _TypeDataList.FirstOrDefault(p => p.Name == name);
			return (tempData != null) ? tempData.Controller : null;
		}
	}
}
