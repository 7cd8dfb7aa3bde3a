/*
 * Static helpers for code generation. They rewrite a field declaration's initializer with a regex,
 * check names, map a type name to its C# alias, give symbols for XGUI.EqualityOperators and build
 * indentation.
 */
using UnityEngine;
using System;
using System.Linq;

namespace CyraVia.SoldeVik
{
    public static class GenerationUtilities
    {

        /// <summary>
        /// Groups are 1 the declaration, 2 an optional access modifier, 3 the type word, 4 the
        /// field name, 5 ';' or '=', and 6 any trailing text ending in ';'. The replacements
        /// rebuild groups 2 to 4 and drop the old value. For field speed with value "10f", "public
        /// float speed = 5f;" becomes "public float speed = 10f;".
        /// </summary>
        public const string FieldCapture_Find = @"((public|protected|private){0,1}\s(\w*)\s($FIELD_NAME$))\s*(;|=)(.*;)*";
        public const string FieldCapture_ReplaceWValue = "$2 $3 $4 = {0};";
        public const string FieldCapture_ReplaceNoValue = "$2 $3 $4;";

        public static string ReplaceField(string fieldName, string code, string value = null)
        {
            string _FieldCapture = FieldCapture_Find.Replace("$FIELD_NAME$", fieldName);
            System.Text.RegularExpressions.Regex r = new System.Text.RegularExpressions.Regex(_FieldCapture);

            // With no value, the initializer is removed: for field count, "private int count = 3;"
            // becomes "private int count;".
            if (value == null)
            {
                code = r.Replace(code, FieldCapture_ReplaceNoValue);
            }
            else
            {
                // The value is spliced into the replacement pattern, so Regex.Replace reads any
                // '$' in it as a group reference.
                code = r.Replace(code, FieldCapture_ReplaceWValue.Replace("{0}", value));
            }
            return code;
        }

        public static bool IsValidFieldName(string name)
        {
            // Passes only names made of letters and digits. Null, empty and underscored names
            // fail, while "1abc" passes.
            if (name.IsAlphaNumeric() == false)
                return false;

            return true;
        }

        public static bool IsAlphaNumeric(this string str)
        {
            if (string.IsNullOrEmpty(str))
                return false;

            return str.ToCharArray().All(c => char.IsLetter(c) || char.IsNumber(c));
        }
        
        public static string GetProperTypeName(string typeName)
        {
            // Only Int32 is mapped to its keyword; any other name, such as Single or Boolean, is
            // returned unchanged.
            switch (typeName)
            {
                case "Int32":
                    return "int";
                default:
                    return typeName;
            }
        }

        public static string GetEqualityCode(XGUI.EqualityOperators op)
        {
            switch (op)
            {
                case XGUI.EqualityOperators.EQ:
                    return "==";

                case XGUI.EqualityOperators.GT:
                    return ">";

                case XGUI.EqualityOperators.GTEQ:
                    return ">=";

                case XGUI.EqualityOperators.LT:
                    return "<";

                case XGUI.EqualityOperators.LTEQ:
                    return "<=";

                case XGUI.EqualityOperators.NE:
                    return "!=";

                default:
                    throw new Exception("GetEqualityCode: Invalid op value");
            }
        }

        public static string GetCodeDepthPadding(int codeDepth)
        {
            // Four spaces per level: depth 2 gives 8 spaces. A negative depth makes the string
            // constructor throw.
            return new string(' ', codeDepth*4);
        }

    }
}
