/*
 * Compares the manager's integer under Key with Value using Operator, then applies Invert. Value
 * and the operator's text name are serialized before the base fields.
 */
using System;
using UnityEngine;

public class CheckInt : CheckExpression
{
    public int Value;
    public ExpressionOp Operator = ExpressionOp.Equal;

    public override bool Evaluate(UnlockManager manager)
    {
        var storedValue = manager.GetInt32(Key);
        // Greater means stored > Value, so stored 5 with Value 3 gives true, or false with Invert.
        // An unknown operator returns false without inversion.
        switch (Operator)
        {
            case ExpressionOp.Greater:
                return InvertValue(storedValue > Value);
            case ExpressionOp.Equal:
                return InvertValue(storedValue == Value);
            case ExpressionOp.Less:
                return InvertValue(storedValue < Value);
            default:
                return false;
        }
    }

    public override void Serialize(IDataWriter writer)
    {
        writer.WriteProperty("Value", Value);
        writer.WriteProperty("Operator", new Func<string>(() => {
            return ToString(Operator);
        }));
        base.Serialize(writer);
    }
    
    public override void Deserialize(IDataReader reader)
    {
        reader.ReadProperty("Value", ref Value);
        // An unknown name makes FromString throw ArgumentOutOfRangeException.
        reader.ReadProperty("Operator", new Action<string>((str) =>
        {
            Operator = FromString(str);
        }));
        base.Deserialize(reader);
    }

    void SetOperatorFromString(string str)
    {
        Operator = FromString(str);
    }
}
