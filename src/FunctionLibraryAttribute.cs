// Missing game class rebuilt from its callers: marks the expression classes that form the function library.
using System;

[AttributeUsage(AttributeTargets.Class, Inherited = false)]
public class FunctionLibraryAttribute : Attribute
{
}
