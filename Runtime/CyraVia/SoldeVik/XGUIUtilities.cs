using System;
using System.IO;
using UnityEngine;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Collections.Generic;

namespace CyraVia.SoldeVik
{
	public class TemplateData
	{
		/// <summary>
		/// The only writable field; the others are fixed by the constructor.
		/// </summary>
		public XGUI.LayoutType LayoutType;
		
		public readonly string Name;
		public readonly string Author;
		public readonly string Description;
		public readonly string Path;
		
		public TemplateData(string name, XGUI.LayoutType layoutType, string author, string description, string path)
		{
			Name = name;
			LayoutType = layoutType;
			Author = author;
			Description = description;
			Path = path;
		}
	}
	
	public class TemplateManager
	{
		protected static TemplateManager _Self;
		public static TemplateManager Instance
		{
			get
			{
				// The scan runs only on this first access, so template files added later are not
				// seen.
				if (_Self == null)
					_Self = new TemplateManager();
				return (_Self);
			}
		}
		
		public List<TemplateData> TemplateList { get { return (_TemplateList); } }
		protected List<TemplateData> _TemplateList = new List<TemplateData>();
		
		private TemplateManager()
		{
			// Searches the project's Assets tree, including all subfolders.
			string[] templateFiles = Directory.GetFiles(Application.dataPath, "*.xtemplate", SearchOption.AllDirectories);
			
			List<string> fileContents = null;
			
			for (int findex = 0; findex < templateFiles.Length; findex++)
			{
				fileContents = new List<string>(File.ReadAllLines(templateFiles[findex]));
				
				// The First Line should be the identifier for a '.xtemplate' file
				if (fileContents.Count == 0 || !fileContents[0].StartsWith("/*XGUI_TEMPLATE_INFO*/"))
				{
					Debug.Log("Not a template: " + templateFiles[findex]);
					continue;
				}
				
				// The template header is 4 lines
				int endHeaderIndex = TemplateUtilities.findLineIndex(fileContents, "/*XGUI_END_TEMPLATE_INFO*/");
				
				if (endHeaderIndex != 4)
				{
					Debug.Log("Invalid template: " + templateFiles[findex]);
					continue;
				}
				
				// The file name gives the template name, e.g. "Basic.xtemplate" becomes "Basic".
				string templateName = Path.GetFileNameWithoutExtension(templateFiles[findex]);
				
				string author = "";
				string description = "";
				string type = "";

				if (!TemplateUtilities.ReadKeyValue(fileContents[1], "TYPE", out type))
				{
					Debug.Log("Invalid template: missing type data: " + templateFiles[findex]);
					continue;
				}
				if (!TemplateUtilities.ReadKeyValue(fileContents[2], "AUTHOR", out author))
				{
					Debug.Log("Invalid template: missing author data: " + templateFiles[findex]);
					continue;
				}
				if (!TemplateUtilities.ReadKeyValue(fileContents[3], "DESCRIPTION", out description))
				{
					Debug.Log("Invalid template: missing description: " + templateFiles[findex]);
					continue;
				}
				
				XGUI.LayoutType templateType;
				// TryParse is case-sensitive here and also takes numbers, so a TYPE of "2" gives
				// Inspector.
				if (!Enum.TryParse(type, out templateType))
				{
					Debug.Log("Invalid template: unknown type: " + templateFiles[findex]);
					continue;
				}
				TemplateData template = new TemplateData(templateName, templateType, author, description, templateFiles[findex]);
				
				_TemplateList.Add(template);
			}
		}
	}
	public class XGUIUtilities
	{	
		public static GUISkin[] FindAllSkins()
		{
			return (Resources.FindObjectsOfTypeAll<GUISkin>());
		}
		
		public static GUISkin FindSkinByName(string name)
		{
			GUISkin[] availableSkins = FindAllSkins();
			// Exact, case-sensitive name match; null when no loaded skin has it.
			return (availableSkins.FirstOrDefault(skin => skin.name == name));
		}
		
		public static string GetLayoutFolder(XProjectSettings settings)
		{
			// Spaces become underscores: ParentFolder "Assets/UI" with Name "My Panel" gives
			// "Assets/UI/My_Panel".
			string baseName = settings.Name.Replace(" ", "_");
			string folderName = (settings.ParentFolder + "/" + baseName);
			return (folderName);
		}

		public static string GetResourcesFolder(XProjectSettings settings)
		{
			string baseName = settings.Name.Replace(" ", "_");
			string folderName = (settings.ParentFolder + "/" + baseName + "/Resources");
			return (folderName);
		}

		public static string GetImagesFolder(XProjectSettings settings)
		{
			string baseName = settings.Name.Replace(" ", "_");
			Debug.Log(settings.ParentFolder);
			// No separator is inserted, so this path is only well-formed when ParentFolder already
			// ends in '/', as CreateLayoutFolderStructure makes it.
			string folderName = (settings.ParentFolder + baseName + "/Resources/Images");
			return (folderName);
		}

		public static string GetSourceFolder(XProjectSettings settings)
		{
			string baseName = settings.Name.Replace(" ", "_");
			string folderName = (settings.ParentFolder + "/" + baseName + "/Source");
			return (folderName);
		}
		
		public static string GetEditorSourceFolder(XProjectSettings settings)
		{
			string baseName = settings.Name.Replace(" ", "_");
			string folderName = (settings.ParentFolder + "/" + baseName + "/Source/Editor");
			return (folderName);
		}
		
		/// <summary>
		/// Rewrites ParentFolder in place: "Assets/UI" becomes Application.dataPath + "/UI/".
		/// Folders are created only if that parent exists; otherwise nothing is created and
		/// SaveFile keeps its old value.
		/// </summary>
		public static void CreateLayoutFolderStructure(XProjectSettings layoutSettings)
		{
			if (layoutSettings.ParentFolder.StartsWith("Assets/"))
				layoutSettings.ParentFolder = Application.dataPath + layoutSettings.ParentFolder.Replace("Assets/", "/");
			
			// pop the last '/' for folder consistency
			layoutSettings.ParentFolder = layoutSettings.ParentFolder.TrimEnd('/') + "/";
	
			string baseFolderName = layoutSettings.Name.Replace(" ", "_");
			
			// folder for the layout
			string folderName = (layoutSettings.ParentFolder + "/" + baseFolderName);
			if (Directory.Exists(layoutSettings.ParentFolder))
			{
				if (!Directory.Exists(folderName))
					Directory.CreateDirectory(folderName);
				
				// Resources folder for the layout
				string resourcesFolder = (layoutSettings.ParentFolder + "/" + baseFolderName + "/Resources" + "/Images");
				// CreateDirectory also makes the missing Resources folder on the way to Images.
				if (!Directory.Exists(resourcesFolder))
					Directory.CreateDirectory(resourcesFolder);

				// Source folder for the layout
				string sourceFolder = (layoutSettings.ParentFolder + "/" + baseFolderName + "/Source");
				if (!Directory.Exists(sourceFolder))
					Directory.CreateDirectory(sourceFolder);

				// Editor source folder for the layout
				string sourceEditorFolder = (layoutSettings.ParentFolder + "/" + baseFolderName + "/Source/Editor");
				if (!Directory.Exists(sourceEditorFolder))
					Directory.CreateDirectory(sourceEditorFolder);
				
				// For Name "My Panel" this ends in "My_Panel/My_Panel.xgui".
				layoutSettings.SaveFile = folderName + "/" + baseFolderName + "." + XGUI.LAYOUT_EXTENSION;
			}
		}
		
		public static int FindStyleIndexByName(GUISkin skin, string name)
		{
			// Returns the first matching index among customStyles, or -1 if none.
			for (int s = 0; s < skin.customStyles.Length; s++)
			{
				if (skin.customStyles[s].name == name)
					return (s);
			}
			return (-1);
		}
		
		public static string GetValueCodeOutput(object value)
		{
			if (value == null)
				return ("null");
			
			// Strings are wrapped in double quotes as they are, so hello becomes "hello"; other
			// values use ToString.
			if (value.GetType() == typeof(string) || value.GetType() == typeof(System.String))
				return ("\"" + value.ToString() + "\"");
			
			return (value.ToString());
		}
		
		public static string GetTypeAsMenuPath(System.Type type)
		{
			if (type == null)
				return ("");
			
			if (type.Namespace == null)
				return (type.Name);
			
			// "UnityEngine.GUISkin" becomes "UnityEngine/GUISkin"; a type without a namespace
			// gives just its name.
			return (type.Namespace.Replace(".", "/") + "/" + type.Name);
		}
		
		/// <summary>
		/// Returns the source code path of this type including its containing type.
		/// </summary>
		/// <param name="targetType"></param>
		/// <returns>Source path</returns>
		public static string GetTypeCodePath(System.Type targetType)
		{
			string typePath = "";
			
			// Only the immediate declaring type is prefixed, so C nested in B nested in A gives
			// "B.C".
			if (targetType.IsNested)
				typePath = targetType.DeclaringType.Name + ".";
			
			return (typePath + targetType.Name);
		}

		/// <summary>
		/// Returns all public instance fields in a type that are marked with SerializeField
		/// </summary>
		/// <param name="target">Target Type</param>
		/// <returns>List of Serializable Fields</returns>
		public static FieldInfo[] GetTypeSerializedFields(Type target)
		{
			if (target == null)
				return (null);
			return(target.GetFields(BindingFlags.Instance | BindingFlags.Public).Where(f => Attribute.IsDefined(f, typeof(SerializeField))).ToArray());
		}
		
		public static string SanitizeName(string input)
		{
			return (SanitizePattern(input, sanitizeNamePattern));
		}
		
		public static string SanitizeMenu(string input)
		{
			return (SanitizePattern(input, sanitizeMenuPattern));
		}
		
		public static string SanitizePattern(string input, string pattern)
		{
				if(input == null)
				{
						return null;
				}

				// Removes every character matching the pattern: SanitizeName("My-Panel 2!") gives
				// "MyPanel 2", SanitizeMenu("Tools/My-Menu") gives "Tools/MyMenu".
				Regex regEx = new Regex(pattern);
				return(regEx.Replace(input,""));	 
		}
		
		/// <summary>
		/// Public and mutable, so a change affects every later call of SanitizeName or
		/// SanitizeMenu.
		/// </summary>
		public static string sanitizeNamePattern = "[^0-9a-zA-Z_ ]";
		public static string sanitizeMenuPattern = "[^0-9a-zA-Z_ /]";
	}
}
