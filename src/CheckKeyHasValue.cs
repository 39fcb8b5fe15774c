/*
 * True when the string stored under Key is non-empty, inverted if Invert is set.
 */
using UnityEngine;

[FunctionLibrary]
public class CheckKeyHasValue : CheckExpression
{
    public override bool Evaluate(UnlockManager manager)
    {
		var value = manager.GetString(Key);
		var ret = !string.IsNullOrEmpty(value);
		return InvertValue(ret);
	}
}
