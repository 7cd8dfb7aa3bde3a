/*
 * Adds Type extension methods that detect Nullable<T> and the built-in numeric types.
 */
using System;

public static class ReflectionExtensions
{
    public static bool IsNullable(this Type type)
    {
        return type != null && type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Nullable<>);
    }

    public static bool IsNumeric(this Type type)
    {
        // Enums are rejected first because Type.GetTypeCode reports an enum's underlying integer
        // code and would otherwise match below.
        if (type == null || type.IsEnum)
            return false;

        // Example: int? unwraps to int and returns true.
        if (IsNullable(type))
            return IsNumeric(Nullable.GetUnderlyingType(type));

        switch (Type.GetTypeCode(type))
        {
            case TypeCode.SByte:
            case TypeCode.Byte:
            case TypeCode.Decimal:
            case TypeCode.Double:
            case TypeCode.Int16:
            case TypeCode.Int32:
            case TypeCode.Int64:
            case TypeCode.UInt16:
            case TypeCode.UInt32:
            case TypeCode.UInt64:
            case TypeCode.Single:
                return true;
            // Char, Boolean and every non-primitive type land here and return false.
            default:
                return false;
        }
    }
}
