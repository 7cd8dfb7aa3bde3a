/*
 * Acts as the shared hub of the runtime: enums used across the code, a name-to-Type table, a list
 * of loaded projects and one-time start-up. InitializeXGUI runs when the runtime loads and is
 * guarded by HasInitialized. It registers project types and elements, fills the table with basic
 * type names, adds vector and float XML converters and builds a 1×1 white texture. FindType
 * resolves a name through the table first, then by scanning loaded assemblies, then through
 * Type.GetType. The table fills itself with the basic names on a lookup when it is empty.
 */
using System;
using UnityEngine;
using System.Linq;
using System.Reflection;
using System.Collections.Generic;

namespace CyraVia.SoldeVik
{
	public static class XGUI
	{ 	
		/// <summary>
		/// Version() joins these as "0.9".
		/// </summary>
		public const int VERSION_MAJOR = 0;
		public const int VERSION_MINOR = 9;
				
		/// <summary>
		/// Member names are read from template headers by Enum.TryParse in TemplateManager, so
		/// renaming a member stops templates that use the old name from loading.
		/// </summary>
		public enum LayoutType
		{
			None,
			EditorWindow,
			Inspector,
			SceneGUI,
			MonoBehaviourGUI
		}

		[Serializable]
		public enum BackgroundColorStyle
		{
			Default,
			Custom
		};

		[Serializable]
		public enum BackgroundTextureStyle
		{
			None,
			Normal,
			Stretched,
			Tiled
		};

		[Serializable]
		public enum GUISkinType
		{
			/// <summary>
			/// Numbering starts at 1, so default(GUISkinType), which is 0, is no named member;
			/// FieldAccessorType, FieldInstanceType and ElementPositionType do the same.
			/// </summary>
			CreateNew = 1,
			UseExisting = 2
		};

		[Serializable]
		public enum EditorWindowDisplayStyle
		{
			Normal,
			Aux,
			Utility
		};

		[Serializable]
		public enum AllowedWindowInstances
		{
			Single,
			Multiple
		};

		[Serializable]
		public enum FieldAccessorType
		{
			Public = 1,
			Protected,
			Private,
			Local
		};

		[Serializable]
		public enum FieldInstanceType
		{
			Instance = 1,
			Static
		};
		
		[Serializable]
		public enum FunctionLocationTypes
		{
			None,
			Global,
			LocalStatic,
			LocalInstance,
			/// <summary>
			/// Explicit values make RemoteStaticFunctionCall equal to LocalStatic (2) and
			/// RemoteInstanceFunction equal to LocalInstance (3), so each pair compares equal.
			/// </summary>
			RemoteStaticFunctionCall = 2,
			RemoteInstanceFunction = 3
		};

		[Serializable]
		public enum ElementPositionType
		{
			Specify = 1,
			Automatic
		};

		[Serializable]
		public enum EqualityOperators
		{
			EQ,
			NE,
			LT,
			GT,
			LTEQ,
			GTEQ
		};

		
		/// <summary>
		/// CreateLayoutFolderStructure appends it to build save files such as "My_Panel.xgui".
		/// </summary>
		public const string LAYOUT_EXTENSION = "xgui";
		
		/// <summary>
		/// Keys are case-sensitive, which is why "string" and "String" are separate entries.
		/// </summary>
		static Dictionary<string, Type> _TypeLookupTable = new Dictionary<string, Type>();
		static XGUI()
		{
		}

		public static void RegisterLoadedProject(IProject project)
		{
			// No duplicate check: a project added twice stays listed once after a single
			// Unregister, since Remove drops only the first occurrence.
			_LoadedProjects.Add(project);
		}

		public static void UnregisterLoadedProject(IProject project)
		{
			if (_LoadedProjects.Contains(project))
				_LoadedProjects.Remove(project);
		}
		
		public static void RegisterDataSerializers()
		{
			// Each converter is added only when its type has none, so repeated calls keep whatever
			// was registered first.
			if (!XMLUtilities.TypeSerializers.ContainsKey(typeof(Vector2)))
				XMLUtilities.TypeSerializers.Add(typeof(Vector2), XMLUtilities.SerializeVector2);
			if (!XMLUtilities.TypeSerializers.ContainsKey(typeof(Vector3)))
				XMLUtilities.TypeSerializers.Add(typeof(Vector3), XMLUtilities.SerializeVector3);
			if (!XMLUtilities.TypeSerializers.ContainsKey(typeof(Vector4)))
				XMLUtilities.TypeSerializers.Add(typeof(Vector4), XMLUtilities.SerializeVector4);
		}
		
		public static void RegisterDataDeserializers()
		{
			if (!XMLUtilities.TypeDeserializers.ContainsKey(typeof(Vector2)))
				XMLUtilities.TypeDeserializers.Add(typeof(Vector2), XMLUtilities.DeserializeVector2);
			if (!XMLUtilities.TypeDeserializers.ContainsKey(typeof(Vector3)))
				XMLUtilities.TypeDeserializers.Add(typeof(Vector3), XMLUtilities.DeserializeVector3);
			if (!XMLUtilities.TypeDeserializers.ContainsKey(typeof(Vector4)))
				XMLUtilities.TypeDeserializers.Add(typeof(Vector4), XMLUtilities.DeserializeVector4);
			// Float gets a deserializer here but no matching serializer in
			// RegisterDataSerializers.
			if (!XMLUtilities.TypeDeserializers.ContainsKey(typeof(float)))
				XMLUtilities.TypeDeserializers.Add(typeof(float), XMLUtilities.StringToFloat);
		}
		
		public static void RegisterType(string name, Type type)
		{
			// Registering the same name with the same type again does nothing; a different type
			// throws, so call RemoveRegisteredType first to replace an entry.
			if (_TypeLookupTable.ContainsKey(name))
			{
				if (_TypeLookupTable[name] != type)
				{
					throw new Exception("Multiple Types registered under the same name. This can not be!");
				}
			}
			else
			{
				_TypeLookupTable[name] = type;
			}
		}
		
		public static System.Type GetRegisteredType(string name)
		{
			// The basic names are filled in only when the table is completely empty; if
			// RegisterType has already added an entry, they appear only once InitializeXGUI runs.
			if (_TypeLookupTable.Count == 0)
				registerBasicTypes();
			
			// Check registered types
			if (_TypeLookupTable.ContainsKey(name))
			{
				return (_TypeLookupTable[name]);
			}
			
			// Type not found
			return (null);
		}
		
		public static string[] GetRegisteredTypeNames()
		{
			if (_TypeLookupTable.Count == 0)
				registerBasicTypes();
			
			return (_TypeLookupTable.Keys.ToArray());
		}
		
		public static void RemoveRegisteredType(string name)
		{
			if (_TypeLookupTable.ContainsKey(name))
			{
					_TypeLookupTable.Remove(name);
			}
		}
		
		static void registerBasicTypes()
		{
			// Indexer assignment overwrites instead of throwing, so the lazy fill and
			// InitializeXGUI can both run this without conflict.
			_TypeLookupTable["bool"] = typeof(bool);
			_TypeLookupTable["byte"] = typeof(byte);
			_TypeLookupTable["sbyte"] = typeof(sbyte);
			_TypeLookupTable["char"] = typeof(char);
			_TypeLookupTable["decimal"] = typeof(decimal);
			_TypeLookupTable["double"] = typeof(double);
			_TypeLookupTable["float"] = typeof(float);
			_TypeLookupTable["int"] = typeof(int);
			_TypeLookupTable["uint"] = typeof(uint);
			_TypeLookupTable["long"] = typeof(long);
			_TypeLookupTable["ulong"] = typeof(ulong);
			_TypeLookupTable["object"] = typeof(object);
			_TypeLookupTable["short"] = typeof(short);
			_TypeLookupTable["ushort"] = typeof(ushort);
			_TypeLookupTable["string"] = typeof(string);
			_TypeLookupTable["String"] = typeof(String);
			
			_TypeLookupTable["Texture"] = typeof(Texture);
			_TypeLookupTable["Texture2D"] = typeof(Texture2D);
			_TypeLookupTable["GameObject"] = typeof(GameObject);
			_TypeLookupTable["MonoBehaviour"] = typeof(MonoBehaviour);
			_TypeLookupTable["Vector2"] = typeof(Vector2);
			_TypeLookupTable["Vector3"] = typeof(Vector3);
			_TypeLookupTable["Vector4"] = typeof(Vector4);
			_TypeLookupTable["Color"] = typeof(Color);
			_TypeLookupTable["Color32"] = typeof(Color32);
			_TypeLookupTable["Type"] = typeof(Type);
			
			_TypeLookupTable["GUISkin"] = typeof(GUISkin);
			_TypeLookupTable["GUIStyle"] = typeof(GUIStyle);
		}
		
		/// <summary>
		/// Order of resolution: "Vector3" is found in the table, "XGUI" or "CyraVia.SoldeVik.XGUI"
		/// by the assembly scan. A short name shared by several types resolves to the first in
		/// assembly order.
		/// </summary>
		public static System.Type FindType(string name)
		{		
			if (string.IsNullOrEmpty(name))
				return (null);
			
			// "this" yields null without the not-found log.
			if (name == "this")
				return (null);
			
			// Check registered types
			System.Type returnType = GetRegisteredType(name);
			if (returnType != null)
			{
				return (returnType);
			}
			
			Assembly[] projAssemblies = AppDomain.CurrentDomain.GetAssemblies();
			foreach (Assembly assembly in projAssemblies) 
			{
				if (assembly.ManifestModule is System.Reflection.Emit.ModuleBuilder)
				{
					continue;
				}
				
				returnType = assembly.GetTypes().Where(t => IsTypeNameMatching(t, name)).FirstOrDefault();
				if (returnType != null)
				{
					return (returnType);
				}
			}
			
			// Check Unknown type names
			returnType = Type.GetType(name);
			if (returnType != null)
			{
				return (returnType);
			}
			
			// Give up, type not found
			Debug.Log("Unable to find type (" + name + ")");
			return (null);
		}
		
		static bool IsTypeNameMatching(Type type, string name)
		{
			// Full name match
			if (!string.IsNullOrEmpty(type.FullName))
				if (type.FullName == name)
					return (true);

			// Short name just match type name
			if (!string.IsNullOrEmpty(type.Name))
				if (type.Name == name)
					return(true);
			
			// Full name is tried before short name; either exact match is enough.
			return(false);
		}
		
		/// <summary>
		/// Substring search: "Vector" returns Vector2, Vector3, Vector4 and any other type
		/// containing it. Null or empty input gives null, not an empty array.
		/// </summary>
		public static Type[] FindTypes(string name)
		{			
			if (string.IsNullOrEmpty(name))
				return (null);

			List<Type> matchedTypes = new List<Type>();
			
			Assembly[] projAssemblies = AppDomain.CurrentDomain.GetAssemblies();
			foreach (Assembly assembly in projAssemblies) 
			{
				if (assembly.ManifestModule is System.Reflection.Emit.ModuleBuilder)
				{
					continue;
				}
				
				matchedTypes.AddRange(
					assembly.GetTypes().Where(
						t=> 
						(t.Name==name) 
						|| (t.FullName==name) 
						|| (t.Name.IndexOf(name)>-1) 
						|| (t.FullName.IndexOf(name)>-1) 						
						));
			}
			
			return (matchedTypes.ToArray());
		}
		
		public static string[] GetRegisteredTypeFullNames()
		{
			// Gives entries like "Vector3( UnityEngine.Vector3 )"; unlike GetRegisteredTypeNames
			// it does not fill an empty table first.
			return (_TypeLookupTable.Keys.Select((p)=>{return (p + "( " + _TypeLookupTable[p].FullName + " )");}).ToArray());
		}
		
		public static List<Type> FindAllInspectorTargets()
		{
			List<Type> targetTypes = new List<Type>();
			
			Assembly[] projAssemblies = AppDomain.CurrentDomain.GetAssemblies();
			foreach (Assembly assembly in projAssemblies) 
			{
				if (assembly.ManifestModule is System.Reflection.Emit.ModuleBuilder)
				{
					continue;
				}
				
				// IsAssignableFrom also accepts MonoBehaviour and ScriptableObject themselves and
				// abstract subclasses.
				targetTypes.AddRange(assembly.GetTypes().Where(mytype => (typeof(MonoBehaviour).IsAssignableFrom( mytype ) || typeof(ScriptableObject).IsAssignableFrom( mytype ))  && mytype.IsClass ));
			}
			
			return (targetTypes);
		}
		
		/// <summary>
		/// Color32 bytes scale by 1/255, so 128 becomes about 0.502.
		/// </summary>
		public static Color GUIColor = new Color32(128, 255, 128, 255);
		public static Color EditorGUIColor = new Color32(128, 128, 255, 255);
		public static Color CodeGUIColor = Color.yellow;
		
		public const string IconStr_EditorWindow = "GUILayer Icon";
		public const string IconStr_InspectorWindow = "GameManager Icon";
		public const string IconStr_SceneGUI = "Camera Icon";
		public const string IconStr_MonobehaviorGUI = "Gameobject Icon";
		
		public static Texture2D WhiteTexture;
		public static List<IProject> _LoadedProjects = new List<IProject>();
		/// <summary>
		/// Makes InitializeXGUI run its body once per domain; later calls return at once.
		/// </summary>
		private static bool HasInitialized = false;
			
		[RuntimeInitializeOnLoadMethod]
		public static void InitializeXGUI()
		{
			if (HasInitialized)
				return;
			
			HasInitialized = true;
			
			ProjectTypes.FindAndRegisterAllTypes();
			ElementTable.FindAllElement();
			
			registerBasicTypes();
			RegisterDataDeserializers();
			RegisterDataSerializers();

			// A 1×1 ARGB32 texture without mipmaps; Apply uploads the pixel set just before.
			WhiteTexture = new Texture2D(1, 1, TextureFormat.ARGB32, false);
			WhiteTexture.SetPixel(0, 0, Color.white);
			WhiteTexture.Apply();
		}
		
		public static string Version()
		{
			return (string.Format("{0}.{1}", VERSION_MAJOR, VERSION_MINOR));
		}
	}
}
