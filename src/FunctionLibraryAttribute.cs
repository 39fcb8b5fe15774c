using System;

/// <summary>
/// Marks the expression classes that form the function library.
/// </summary>
[AttributeUsage(AttributeTargets.Class, Inherited = false)]
public class FunctionLibraryAttribute : Attribute
{
}
