/// <summary>
/// Tests whether the string stored under Key equals Value using ordinal equality, then applies
/// Invert inline. A null Value matches only a null stored string.
/// </summary>
[FunctionLibrary]
public class CheckString : CheckExpression
{
    public string Value = null;

    public override bool Evaluate(UnlockManager manager)
    {
        var ret = manager.GetString(Key) == Value;
        return Invert ? !ret : ret;
    }

    public override void Serialize(IDataWriter writer)
    {
        writer.WriteProperty("Value", Value);
        base.Serialize(writer);
    }

    public override void Deserialize(IDataReader reader)
    {
        reader.ReadProperty("Value", ref Value);
        base.Deserialize(reader);
    }
}
