/*
 * Base for unlock expressions, which evaluate against an UnlockManager. The serialization hooks do
 * nothing here, and ExpressionOp converts to and from its stored text.
 */
using System;
using UnityEngine;

public enum ExpressionOp
{
    Equal,
    Greater,
    Less,
}

public abstract class ScriptExpression
{
    public abstract bool Evaluate(UnlockManager manager);

    public virtual void Serialize(IDataWriter writer)
    {
    }

    public virtual void Deserialize(IDataReader reader)
    {
    }

    /// <summary>
    /// Equal is stored as "Equals", not "Equal"; any value outside the three operators throws.
    /// </summary>
    public static string ToString(ExpressionOp op)
    {
        switch (op)
        {
            case ExpressionOp.Equal:
                return "Equals";
            case ExpressionOp.Greater:
                return "Greater";
            case ExpressionOp.Less:
                return "Less";
            default:
                throw new ArgumentOutOfRangeException("op");
        }
    }

    /// <summary>
    /// Matching is exact and case-sensitive, so "equals" or null throws
    /// ArgumentOutOfRangeException.
    /// </summary>
    public static ExpressionOp FromString(string value)
    {
        switch (value)
        {
            case "Equals":
                return ExpressionOp.Equal;
            case "Greater":
                return ExpressionOp.Greater;
            case "Less":
                return ExpressionOp.Less;
            default:
                throw new ArgumentOutOfRangeException("value");
        }
    }
}
