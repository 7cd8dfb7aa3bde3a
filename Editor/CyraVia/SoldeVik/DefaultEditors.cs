/*
 * Draws Unity inspector-style editors for values chosen by their runtime type, and maps types to
 * XGUI editor element types. ShowDefaultEditor is immediate mode: each call during an editor GUI
 * pass draws a control and replaces the passed value with what the control returns, so callers
 * must write it back, as the FieldInfo overload does. Lists and dictionaries recurse into
 * ShowDefaultEditor for each item or value through two private helpers. Matching goes by
 * Type.Name, so typeof(int) is found under "Int32". CreateEditorFromControlVariable instead adds a
 * UI element to a project and binds its Value to the variable's property through a DataSource.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEditor;
using UnityEngine;

namespace CyraVia.SoldeVik
{	/// <summary>
	/// Provides functions for creating an inspector like element display.
	/// </summary>
	public static class DefaultEditors
	{
		/// <summary>
		/// Overload taking a FieldInfo object and displaying an editor for the object stored in that field.
		/// </summary>
		/// <param name="obj"></param>
		/// <param name="field"></param>
		public static void ShowDefaultEditor(object obj, FieldInfo field)
		{
			// The value is read, edited through the ref overload and always written back, even
			// when no control matched its type.
			var value = field.GetValue(obj);
			ShowDefaultEditor(field.FieldType, ref value);
			field.SetValue(obj, value);
		}
		/// <summary>
		/// Create an XGUI Variable Editor for the provided variable.
		/// </summary>
		/// <param name="project"></param>
		/// <param name="control"></param>
		public static void CreateEditorFromControlVariable(IProject project, ControlVariable control)
		{
			// Each supported case adds one element to the project, builds a DataSource rooted at
			// "this" with a child for the variable's property, and sets it as the getter of the
			// element's Value; unsupported types only log and add nothing.
			DataSource dataSource = null;
			Type t = control.Type;

			if (t == null)
			{
				Debug.Log("CreaetEditorFromControlVariable: type==null");
				return;
			}

			if (t.IsGenericType)
			{
				Debug.Log("CreaetEditorFromControlVariable: type.IsGenericType");
				return;
			}

			if (t.IsEnum)
			{
				var cell = (GUIEnumPopup)project.AddUIElement(typeof(GUIEnumPopup));
				dataSource = new DataSource(project, cell, "this", null, DataSource.DataSourceLinkType.Property, DataSource.DataSourceLocations.Local);
				dataSource.AddChild(new DataSourceChild(dataSource, control.PropertyName, control.Type, DataSource.DataSourceLinkType.Property));
				cell.Value.DataSource_Get = dataSource;
				return;
			}

			GUIToggle toggle = null;
			GUIIntField intEditor = null;

			switch (t.Name)
			{
				case "bool":
				case "Boolean":
					toggle = (GUIToggle)project.AddUIElement(typeof(GUIToggle));
					dataSource = new DataSource(project, toggle, "this", null, DataSource.DataSourceLinkType.Property, DataSource.DataSourceLocations.Local);
					dataSource.AddChild(new DataSourceChild(dataSource, control.PropertyName, control.Type, DataSource.DataSourceLinkType.Property));
					toggle.Value.DataSource_Get = dataSource;
					return;

				case "Byte":
				case "Sbyte":
				case "uint":
				case "UInt32":
				case "int":
				case "Int32":

					intEditor = (GUIIntField)project.AddUIElement(typeof(GUIIntField));
					dataSource = new DataSource(project, intEditor, "this", null, DataSource.DataSourceLinkType.Property, DataSource.DataSourceLocations.Local);
					dataSource.AddChild(new DataSourceChild(dataSource, control.PropertyName, control.Type, DataSource.DataSourceLinkType.Property));
					intEditor.Value.DataSource_Get = dataSource;
					return;
				default: break;
			}


			Debug.Log("CreaetEditorFromControlVariable: no type found");
		}
		/// <summary>
		/// Get the default editor type for a type.
		/// </summary>
		/// <param name="type"></param>
		/// <returns></returns>
		public static Type GetEditorForType(Type type)
		{
			// Returns the XGUI element type used to edit a value of the given type, or null for
			// null, generic or unlisted types; for example Int64 and UInt64 both map to
			// GUILongField, and Decimal maps to GUIDoubleField.
			if (type == null)
				return null;

			if (type.IsGenericType)
				return null;

			if (type.IsEnum)
				return typeof(GUIEnumPopup);

			switch (type.Name)
			{
				case "bool":
				case "Boolean":
					return typeof(GUIToggle);

				case "Byte":
				case "Sbyte":
					return typeof(GUIIntField);

				case "Decimal":
					return typeof(GUIDoubleField);

				case "Double":
					return typeof(GUIDoubleField);

				case "float":
				case "Single":
					return typeof(GUIFloatField);

				case "int":
				case "Int32":
					return typeof(GUIIntField);

				case "uint":
				case "UInt32":
					return typeof(GUIIntField);


				case "long":
				case "Int64":
					return typeof(GUILongField);

				case "ulong":
				case "UInt64":
					return typeof(GUILongField);

				case "string":
				case "String":
					return typeof(GUITextField);

				case "Color":
					return typeof(GUIColorField);

				case "Color32":
					return typeof(GUIColorField);

				case "Vector2":
					return typeof(GUIVector2Field);

				case "Vector3":
					return typeof(GUIVector3Field);

				case "Vector4":
					return typeof(GUIVector4Field);
			}

			return null;
		}
		
		/// <summary>
		/// Display an editor for the provided value.
		/// </summary>
		/// <param name="type"></param>
		/// <param name="value"></param>
		public static void ShowDefaultEditor(Type type, ref object value)
		{
			// Must run inside an editor GUI pass because it draws layout controls; value is both
			// input and output.
			if (type == null)
			{
				Debug.Log("Null Type");
				return;
			}

			if (type.IsGenericType)
			{
				Type gt;

				if (!type.IsGenericTypeDefinition)
					gt = type.GetGenericTypeDefinition();
				else
					gt = type;

				// A null collection is created so the helpers have something to add to, and the
				// new instance reaches the caller through the ref value.
				if (value == null)
					value = Activator.CreateInstance(type);

				var targs = type.GetGenericArguments();
				// For List<int>, gt is List<> and targs[0] is Int32, so each item gets an int
				// field.
				if (gt == typeof(List<>))
				{

					displayListEditor(targs[0], value as IList);
					return;
				}
				if (gt == typeof(Dictionary<,>))
				{
					displayDictionaryEditor(targs[0], targs[1], value as IDictionary);
					return;
				}
			}

			// Generic types other than List and Dictionary fall through to the checks below; a
			// null enum value becomes the enum's zero value before the popup draws.
			if (type.IsEnum)
			{
				if (value == null)
					value = Activator.CreateInstance(type);

				value = EditorGUILayout.EnumPopup("", (Enum)value, "InspectorPopup");
				return;
			}

			switch (type.Name)
			{
				case "bool":
				case "Boolean":
					{
						var v = value != null && (bool)value;
						value = EditorGUILayout.Toggle(v);
						return;
					}

				case "Byte":
					{
						// The byte is widened to int for the field and narrowed back, so in an
						// unchecked context an entry of 300 is stored as 44.
						var v = value == null ? (byte)0 : (byte)value;
						value = (byte)EditorGUILayout.IntField(v);
						return;
					}

				case "Sbyte":
					{
						var v = value == null ? (sbyte)0 : (sbyte)value;
						value = (byte)EditorGUILayout.IntField(v);
						return;
					}

				case "Decimal":
					{
						var v = value == null ? 0M : (decimal)value;
						value = (decimal)EditorGUILayout.DoubleField((double)v);
						return;
					}

				case "Double":
					{
						var v = value == null ? 0d : (double)value;
						value = EditorGUILayout.DoubleField(v);
						return;
					}

				case "float":
				case "Single":
					{
						var v = value == null ? 0f : (float)value;
						value = EditorGUILayout.FloatField(v);

						return;
					}

				case "int":
				case "Int32":
					value = EditorGUILayout.IntField(value == null ? 0 : (int)value);

					return;

				case "uint":
				case "UInt32":
					{
						// A uint above int.MaxValue shows as negative: 4294967295 appears as -1,
						// and an entered -1 is stored back as 4294967295.
						var v = value == null ? (uint)0 : (uint)value;
						value = (uint)EditorGUILayout.IntField((int)v);

						return;
					}
				case "long":
				case "Int64":
					{
						var v = value == null ? (long)0 : (long)value;
						value = EditorGUILayout.LongField(v);

						return;
					}

				case "ulong":
				case "UInt64":
					{
						var v = value == null ? (ulong)0 : (ulong)value;
						value = (ulong)EditorGUILayout.LongField((long)v);

						return;
					}

				case "short":
				case "Int16":
					{
						return;
					}

				case "ushort":
				case "UInt16":
					{
						return;
					}

				case "string":
				case "String":
					{
						var v = value == null ? "" : (string)value;
						value = EditorGUILayout.TextField("", v);

						return;
					}

				case "Color":
					var c = value == null ? new Color() : (Color)value;
					value = EditorGUILayout.ColorField(c);

					return;

				case "Color32":
					{

						var c32 = value == null ? new Color32() : (Color32)value;
						// Color32 is shown through a Color field and converted back, so its
						// channels pass through the 0 to 1 float range.
						value = (Color32)EditorGUILayout.ColorField((Color)c32);

						return;
					}

				case "Vector2":
					{
						var v = value == null ? new Vector2() : (Vector2)value;
						value = EditorGUILayout.Vector2Field("", v);

						return;
					}

				case "Vector3":
					{
						var v = value == null ? new Vector3() : (Vector3)value;
						value = EditorGUILayout.Vector3Field("", v);

						return;
					}

				case "Vector4":
					{
						var v = value == null ? new Vector4() : (Vector4)value;
						value = EditorGUILayout.Vector4Field("", v);

						return;
					}

				case "AnimationCurve":
					var cur = value == null ? new AnimationCurve() : (AnimationCurve)value;
					value = EditorGUILayout.CurveField(cur);

					return;
			}

			// Any UnityEngine.Object type gets an object picker that accepts scene objects; types
			// matching nothing here draw nothing and leave value as it was.
			if (typeof(UnityEngine.Object).IsAssignableFrom(type))
			{
				value = EditorGUILayout.ObjectField((UnityEngine.Object)value, type, true);
				return;
			}


		}

		private static void displayListEditor(Type listType, IList value)
		{
			// An empty list shows a label; otherwise each item is copied out, edited and written
			// back by index, because ShowDefaultEditor replaces the value instead of changing it
			// in place.
			if (value.Count == 0)
			{
				GUILayout.Label("No Items in list");

			}
			else
			{
				for (var j = 0; j < value.Count; j++)
				{
					object valueI = value[j];
					ShowDefaultEditor(listType, ref valueI);
					value[j] = valueI;
				}
			}
			GUILayout.BeginVertical();
			if (GUILayout.Button("Add Entry"))
			{
				// Strings get "" because string has no parameterless constructor for
				// Activator.CreateInstance; other types get a default instance, so a reference
				// element type needs a public parameterless constructor.
				if (listType == typeof(string))
					value.Add("");
				else
					value.Add(Activator.CreateInstance(listType));
			}


			GUILayout.EndVertical();
		}

		private static void displayDictionaryEditor(Type KeyType, Type valueType, IDictionary value)
		{
			if (value.Keys.Count == 0)
			{
				GUILayout.Label("No Items in Dictionary", EditorStyles.centeredGreyMiniLabel);


			}
			else
			{
				// Keys are copied into an ArrayList so they can be read by index; the indexer
				// writes change values only, so the key set and its count stay fixed during the
				// loop.
				var keys = new ArrayList(value.Keys);
				for (var j = 0; j < value.Keys.Count; j++)
				{
					GUILayout.BeginHorizontal();
					object k = keys[j];
					// Keys are shown as plain labels and cannot be edited; only values go through
					// ShowDefaultEditor.
					GUILayout.Label(k.ToString());
					object val = value[k];
					ShowDefaultEditor(valueType, ref val);
					value[k] = val;
					GUILayout.EndHorizontal();
				}
			}
		}
	}
}
