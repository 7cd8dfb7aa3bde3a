/*
 * Declares field attributes that mark controls; each carries a sort order and the name of a change
 * callback, and exposes the order through IOrderableControl.
 */
using UnityEngine;
using System;


[AttributeUsage(AttributeTargets.Field)]
public class ElementControlField : Attribute, IOrderableControl
{
    /// <summary>
    /// Fields that do not set Order get 1000.
    /// </summary>
    public int Order = 1000;

    public string ChangeCallback = "";

    public ElementControlField()
    {
    }

    public int GetOrder()
    {
        return Order;
    }
}

[AttributeUsage(AttributeTargets.Field)]
public class ElementSelector : Attribute, IOrderableControl
{
    public int Order = 1000;
    public string ChangeCallback = "";

    public ElementSelector()
    {
    }

    public int GetOrder()
    {
        return Order;
    }
}

[AttributeUsage(AttributeTargets.Field)]
public class VariableListControlField : Attribute, IOrderableControl
{
    public int Order = 1000;
    public string ChangeCallback = "";
    /// <summary>
    /// Holds a method field name as a string, like ChangeCallback.
    /// </summary>
    public string MethodFieldName = "";
    public VariableListControlField()
    {
    }

    public int GetOrder()
    {
        return Order;
    }
}

/// <summary>
/// Has no AttributeUsage, so the attribute defaults apply.
/// </summary>
public class MethodParameters : System.Attribute
{

}
