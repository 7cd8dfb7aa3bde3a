/*
 * Method attribute that stores the window type passed to its constructor.
 */
using System;

[AttributeUsage(AttributeTargets.Method)]
public class RegisterDropFunction : Attribute
{
    public Type PreviewWindowType;

    public RegisterDropFunction(Type windowType)
    {
        PreviewWindowType = windowType;
    }
}
