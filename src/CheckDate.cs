/*
 * Compares Date with today's date using Operator, with no key lookup and no inversion. The
 * operator is written as its text name and read back through FromString.
 */
using System;
using UnityEngine;

public class CheckDate : ScriptExpression
{
    public ExpressionOp Operator = ExpressionOp.Equal;
    public DateTime Date;

    /// <summary>
    /// Greater means Date is after today, so tomorrow's date with Greater gives true; an unknown
    /// operator gives false.
    /// </summary>
    public override bool Evaluate(UnlockManager manager)
    {
        switch (Operator)
        {
            case ExpressionOp.Equal:
                return Date == DateTime.Now.Date;
            case ExpressionOp.Greater:
                return Date > DateTime.Now.Date;
            case ExpressionOp.Less:
                return Date < DateTime.Now.Date;
            default:
                return false;
        }
    }

    public override void Serialize(IDataWriter writer)
    {
        writer.WriteProperty("Date", Date);        
        writer.WriteProperty("Operator", new Func<string>(() =>
        {
            return ToString(Operator);
        }));
        
        base.Serialize(writer);
    }

    public override void Deserialize(IDataReader reader)
    {
        reader.ReadProperty("Date", ref Date);
        // An unrecognised operator string makes FromString throw ArgumentOutOfRangeException when
        // this action runs.
        reader.ReadProperty("Operator", new Action<string>((string str) =>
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
