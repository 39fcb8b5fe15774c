/*
 * Version check whose Evaluate returns true, ignoring Key and Invert.
 */
using UnityEngine;

[FunctionLibrary]
public class CheckAppVersion : CheckExpression
{
	
	public override bool Evaluate(UnlockManager manager)
	{
        return true;
    }
}
