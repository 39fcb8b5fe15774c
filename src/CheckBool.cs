/// <summary>
/// Compares the manager's boolean under Key with Value, then applies Invert.
/// </summary>
[FunctionLibrary]
public class CheckBool : CheckExpression
{
    public bool Value = true;

    public override bool Evaluate(UnlockManager manager)
    {
        return InvertValue(manager.GetBoolean(Key) == Value);
    }
}
