/*
 * Writes an integer under Key when evaluated and returns true.
 */
using UnityEngine;

public class SetInt : KeyedExpression
{
    public int Value = 0;
    public bool Increment = true;

    public override bool Evaluate(UnlockManager manager)
    {
        // With Increment set, Value is ignored and the stored number goes up by one, so 4 becomes
        // 5. Otherwise Value replaces it.
        if (Increment)
        {
            manager.Set(Key, manager.GetInt32(Key) + 1);
        }
        else
        {
            manager.Set(Key, Value);
        }
        return true;
    }

    public override void Deserialize(IDataReader reader)
    {
        reader.ReadProperty("Increment", ref Increment);
        reader.ReadProperty("Value", ref Value);
        base.Deserialize(reader);
    }

    public override void Serialize(IDataWriter writer)
    {
        writer.WriteProperty("Increment", Increment);
        writer.WriteProperty("Value", Value);
        base.Serialize(writer);
    }
}
