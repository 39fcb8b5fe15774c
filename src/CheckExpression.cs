using UnityEngine;

#if UNITY_EDITOR
using UnityEditor;
#endif

public abstract class CheckExpression : KeyedExpression
{
    public bool Invert = false;

    protected bool InvertValue(bool value)
    {
        if (Invert)
            return !value;
        return value;
    }

    public override void Deserialize(IDataReader reader)
    {
        reader.ReadProperty("Invert", ref Invert);
        base.Deserialize(reader);
    }

    public override void Serialize(IDataWriter writer)
    {
        writer.WriteProperty("Invert", Invert);
        base.Serialize(writer);
    }
}
