/*
 * Finds extension methods for a type by reflecting over every loaded assembly. GetExtensionMethod
 * repeats that full scan on each call and then filters by name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;


public static class TypeExtension
{
    public static MethodInfo[] GetExtensionMethods(this Type t)
    {
        //make a list of types
        List<Type> ListType = new List<Type>();
        foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
        {
            ListType.AddRange(assembly.GetTypes());
        }
        //query it, this line is LINQ
        var query = from type in ListType
                    where type.IsSealed && !type.IsGenericType && !type.IsNested
                    from method in type.GetMethods(BindingFlags.Static
                        | BindingFlags.Public | BindingFlags.NonPublic)
                    where method.IsDefined(typeof(ExtensionAttribute), false)
                    where method.GetParameters()[0].ParameterType == t
                    select method;
        return query.ToArray<MethodInfo>();
    }

    public static MethodInfo GetExtensionMethod(this Type t, string methodName)
    {
        var extensionMethods = t.GetExtensionMethods();

        var query = extensionMethods.Where((method) => { return method.Name == methodName; });

        // Returns null when nothing matches; with overloads, only the first found is returned.
        if (query.Count() < 1) return null;

        return query.First();
    }
}
