/*
 * Expression with a shared Instance whose Evaluate only logs a message and returns true.
 */
using UnityEngine;

public class NullExpression : ScriptExpression
{
	public static readonly NullExpression Instance = new NullExpression();

    public override bool Evaluate(UnlockManager manager)
    {
        Debug.Log("An attempt was made to Evaluate a NullExpression");
        return true;
    }
}
