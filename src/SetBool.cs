/*
 * Writes Value under Key in the manager when evaluated and returns true. Value is serialized
 * before the base Key.
 */
using UnityEngine;

public class SetBool : KeyedExpression
{
    public bool Value = false;

    public override bool Evaluate(UnlockManager manager)
    {
        manager.Set(Key, Value);
        return true;
    }

    public override void Deserialize(IDataReader reader)
    {
        reader.ReadProperty("Value", ref Value);
        base.Deserialize(reader);
    }

    public override void Serialize(IDataWriter writer)
    {
        writer.WriteProperty("Value", Value);
        base.Serialize(writer);
    }
}
