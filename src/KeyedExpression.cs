/*
 * Adds the Key that subclasses read or write in the manager, serializing it before the base
 * expression's properties.
 */
using UnityEngine;

public abstract class KeyedExpression : ScriptExpression
{
    public string Key;
    
    public override void Deserialize(IDataReader reader)
    {
        reader.ReadProperty("Key", ref Key);
        base.Deserialize(reader);
    }

    public override void Serialize(IDataWriter writer)
    {
        writer.WriteProperty("Key", Key);
        base.Serialize(writer);
    }
}
