/*
 * Writes and reads XML-backed data. XMLElementOutput builds an element tree in memory and renders
 * it to an XML string with attribute values escaped. XMLUtilities keeps static per-type tables of
 * serializer and deserializer delegates and turns values into strings and back through them,
 * falling back to ToString and Convert.ChangeType. It also reads typed attributes from XmlNode
 * objects, builds opening tags by hand, and provides colon-separated Vector2/3/4 converters whose
 * signatures match the delegate types.
 */
using System;
using XGUICore.UI;
using XGUICore.MathEval;
using System.Collections.Generic;
using System.Text;

using System.Xml.Schema;
using UnityEngine;
using CyraVia.SoldeVik;
using System.Xml;
using CyraVia.XGUI;
using System.Linq;

#pragma warning disable 0219
#pragma warning disable 0162
public class XMLElementOutput
{
    public string Name = "";
    /// <summary>
    /// attributeNames and attributeValues are parallel lists; addAttribute appends to both so index
    /// i pairs a name with its value.
    /// </summary>
    public List<string> attributeNames = new List<string>();
    public List<object> attributeValues = new List<object>();
    public List<XMLElementOutput> children = new List<XMLElementOutput>();
    /// <summary>
    /// Appended after the children and without escaping; use EncodeToInnerText when the text may
    /// hold XML special characters.
    /// </summary>
    public string InnerText = "";

    public XMLElementOutput()
    {

    }

    public XMLElementOutput(string name, string innerText)
    {
        Name = name;
        InnerText = innerText;
    }

    public XMLElementOutput CreateChild(string name, string innerText)
    {
        XMLElementOutput newChild = new XMLElementOutput(name, innerText);
        children.Add(newChild);
        return newChild;
    }

    public void addAttribute(string name, object value)
    {
        attributeNames.Add(name);
        attributeValues.Add(value);
    }



    public override string ToString()
    {
        StringBuilder xml = new StringBuilder();

        // Example: Name "Panel" with width=10 and no children renders as <Panel width="10"  />,
        // the extra space coming from the trailing space after each attribute.
        xml.AppendFormat("<{0} ", XMLEncodeString(Name));

        for (int i = 0; i < attributeNames.Count; i++)
        {

            // A null name is logged and skipped; a null value is skipped silently, so that
            // attribute is left out.
            if (attributeNames[i] == null)
            {
                Debug.Log("Null attribute name!!!");
                continue;
            }
            if (attributeValues[i] == null)
            {
                continue;
            }

            xml.AppendFormat("{0}=\"{1}\" ", XMLEncodeString(attributeNames[i]), XMLEncodeString( attributeValues[i].ToString() ) );
        }


        // An element with neither inner text nor children is written self-closing.
        if (InnerText.Length == 0 && children.Count == 0)
            xml.Append(" />");
        else
        {
            xml.Append(" >");

            for (int i = 0; i < children.Count; i++)
            {
                // Children are rendered recursively, in insertion order, ahead of InnerText.
                xml.Append(children[i].ToString());
            }

            xml.Append(InnerText);

            xml.AppendFormat("</{0}>", XMLEncodeString(Name));
        }


        return xml.ToString();
    }

    public void EncodeToInnerText(string text)
    {
        // Appends, so repeated calls concatenate the escaped pieces.
        InnerText += XMLEncodeString(text);
    }

    public static string XMLEncodeString(string data)
    {
        System.Text.StringBuilder sb = new StringBuilder();

        // Replaces the five XML special characters: a<b & "c" becomes a&lt;b &amp; &quot;c&quot;.
        for (int i = 0; i < data.Length; i++)
        {
            if (data[i] == '&')
                sb.Append("&amp;");
            else if (data[i] == '<')
                sb.Append("&lt;");
            else if (data[i] == '>')
                sb.Append("&gt;");
            else if (data[i] == '"')
                sb.Append("&quot;");
            else if (data[i] == '\'')
                sb.Append("&apos;");
            else
                sb.Append(data[i]);
        }

        return sb.ToString();
    }
}

public static class XMLUtilities
{
    public delegate string SerializerDelegate(object data);
    public delegate object DeserializerDelegate(string data);

    /// <summary>
    /// Both tables are keyed by exact Type, so a delegate registered for a base type is not used
    /// for a derived one.
    /// </summary>
    public static Dictionary<Type, SerializerDelegate> TypeSerializers = new Dictionary<Type, SerializerDelegate>();

    public static Dictionary<Type, DeserializerDelegate> TypeDeserializers = new Dictionary<Type, DeserializerDelegate>();


    public static string SerializeData<T>(T data)
    {
        // Looks up by the compile-time T, unlike the object overload, which uses the runtime type;
        // with T as object, a registered Vector2 serializer is not found.
        if (TypeSerializers.ContainsKey(typeof(T)))
        {
            return TypeSerializers[typeof(T)](data);
        }
        else
        {
            return data.ToString();
        }
    }

    public static string SerializeData(object data)
    {
        // Null becomes an empty string, and otherwise a registered serializer wins over ToString.
        if (data == null) return "";

        Type _DataType = data.GetType();

        if (TypeSerializers.ContainsKey(_DataType))
        {
            return TypeSerializers[_DataType](data);
        }
        else
        {
            return data.ToString();
        }
    }




    public static T DeserializeData<T>(string data)
    {
        // Order of attempts: registered deserializer, then Enum.Parse for enums, then
        // XGUI.FindType when T is Type, then Convert.ChangeType; for example T int and "42" gives
        // 42 through the last step.
        if (TypeDeserializers.ContainsKey(typeof(T)))
        {
            return (T)TypeDeserializers[typeof(T)](data);
        }
        else if (typeof(T).IsEnum)
            return (T)Enum.Parse(typeof(T), data);
        else
        {
            if (typeof(T) == typeof(Type))
            {
                try
                {
                    // A type name that is not found gives null; any other failure is only logged,
                    // then falls through to the general conversion below.
                    return (T)(object)XGUI.FindType(data);
                }
                catch
                {
                    Debug.Log("Failed to convert " + data);
                }

            }

            // Also reached when the FindType call above throws; Convert.ChangeType throws when the
            // string cannot be converted.
            return (T)Convert.ChangeType(data, typeof(T));
        }
    }


    public static object DeserializeData(string data, Type toType)
    {
        // Has no enum or Type branch: only a registered deserializer or Convert.ChangeType decide
        // the result.
        if (TypeDeserializers.ContainsKey(toType))
        {
            return TypeDeserializers[toType](data);
        }
        else
        {
            return Convert.ChangeType(data, toType);
        }
    }


    public static T ReadAttribute<T>(System.Xml.XmlNode node, string name, T defaultValue)
    {
        // The default covers only a missing node, attribute collection or attribute; a present
        // value that fails to convert lets the exception from DeserializeData propagate.
        if (node == null)
            return defaultValue;

        if (node.Attributes == null)
            return defaultValue;

        if (node.Attributes[name] == null)
            return defaultValue;


        T returnValue = defaultValue;



        string data = node.Attributes[name].Value;

        //attempt to deserializead data from file

        returnValue = DeserializeData<T>(data);



        return returnValue;
    }


    public static Type ReadTypeAttribute(System.Xml.XmlNode node, string name, Type defaultValue)
    {
        if (node == null)
            return defaultValue;

        if (node.Attributes == null)
            return defaultValue;

        if (node.Attributes[name] == null)
            return defaultValue;

        // Once the attribute exists, whatever XGUI.FindType returns is the result; defaultValue is
        // not used as a fallback.
        string data = node.Attributes[name].Value;

        return XGUI.FindType(data);
    }








    #region partial data manipulation

    /// <summary>
    /// Parallel arrays, read by index over attributeNames; unlike XMLElementOutput, a null value is
    /// not skipped and fails on ToString.
    /// </summary>
    public static string CreateXMLElement(string name, string[] attributeNames, object[] attributeValues, bool closeElement = true)
    {
        StringBuilder strBuilder = new StringBuilder();

        strBuilder.AppendFormat("<{0} ", XMLEncodeString(name));

        for (int i = 0; i < attributeNames.Length; i++)
        {
            strBuilder.AppendFormat("{0}=\"{1}\" ", XMLEncodeString(attributeNames[i]), XMLEncodeString( attributeValues[i].ToString()) );
        }

        // Example: ("Item", ["id"], [3], false) gives <Item id="3"  > and leaves the element open
        // for the caller to add content and the closing tag.
        if (closeElement)
            strBuilder.Append(" />");
        else
            strBuilder.Append(" >");

        return strBuilder.ToString();
    }




    #endregion


    #region Encoding

    public static string XMLEncodeString(string data)
    {
        System.Text.StringBuilder sb = new StringBuilder();

        for (int i = 0; i < data.Length; i++)
        {
            // Same five-character escaping as XMLElementOutput.XMLEncodeString.
            if (data[i] == '&')
                sb.Append("&amp;");
            else if (data[i] == '<')
                sb.Append("&lt;");
            else if (data[i] == '>')
                sb.Append("&gt;");
            else if (data[i] == '"')
                sb.Append("&quot;");
            else if (data[i] == '\'')
                sb.Append("&apos;");
            else
                sb.Append(data[i]);
        }

        return sb.ToString();
    }

    #endregion

    #region special writers

    public static object StringToFloat(string data)
    {
        // Returns a boxed float so it fits DeserializerDelegate; float.Parse uses the current
        // culture and throws FormatException on bad text.
        return (float.Parse(data));
    }

    #region vector

    /// <summary>
    /// Format is colon-separated, such as "1.5:2" giving (1.5, 2), matching SerializeVector2 output.
    /// </summary>
    public static object DeserializeVector2(string data)
    {
        string[] parts = data.Split(':');

        // Split on ':' must give exactly two parts, so "1:2:3" is rejected here.
        if (parts.Length != 2)
            throw new Exception("DeserializeVector2: invalid data count");

        float x, y;

        if (float.TryParse(parts[0], out x))
        {
            if (float.TryParse(parts[1], out y))
            {
                return new Vector2(x, y);

            }
        }

        // Reached when either part fails float.TryParse.
        throw new Exception("DeserializeVector2: invalid data values");

    }

    public static object DeserializeVector3(string data)
    {
        // Expects three colon-separated floats, such as "1:2:3".
        string[] parts = data.Split(':');

        if (parts.Length != 3)
            throw new Exception("DeserializeVector2: invalid data count");

        float x, y, z;

        if (float.TryParse(parts[0], out x))
        {
            if (float.TryParse(parts[1], out y))
            {
                if (float.TryParse(parts[2], out z))
                {
                    return new Vector3(x, y, z);
                }
            }
        }

        throw new Exception("DeserializeVector2: invalid data values");

    }

    public static object DeserializeVector4(string data)
    {
        string[] parts = data.Split(':');

        // Expects four colon-separated floats, such as "1:2:3:4".
        if (parts.Length != 4)
            throw new Exception("DeserializeVector2: invalid data count");



        float x, y, z, w;

        if (float.TryParse(parts[0], out x))
        {
            if (float.TryParse(parts[1], out y))
            {
                if (float.TryParse(parts[2], out z))
                {
                    if (float.TryParse(parts[3], out w))
                    {
                        return new Vector4(x, y, z, w);
                    }
                }
            }
        }

        throw new Exception("DeserializeVector2: invalid data values");
    }

    public static string SerializeVector2(object value)
    {
        // Unboxes to Vector2, so any other boxed type throws InvalidCastException.
        Vector2 vec = (Vector2)value;
        // String.Format renders floats with the current culture; the colon separator keeps a
        // decimal comma from colliding with the part split.
        return System.String.Format("{0}:{1}", vec.x, vec.y);

    }

    public static string SerializeVector3(object value)
    {
        Vector3 vec = (Vector3)value;
        // Produces "x:y:z", the form DeserializeVector3 splits.
        return System.String.Format("{0}:{1}:{2}", vec.x, vec.y, vec.z);
    }

    public static string SerializeVector4(object value)
    {
        Vector4 vec = (Vector4)value;
        // Produces "x:y:z:w", the form DeserializeVector4 splits.
        return System.String.Format("{0}:{1}:{2}:{3}", vec.x, vec.y, vec.z, vec.w);
    }


    #endregion vector

    #endregion




}
