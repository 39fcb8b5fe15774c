/// <summary>
/// Holds the touch type passed to IInteractable.
/// </summary>
public static class InputManager
{
    /// <summary>
    /// One touch handed to an IInteractable.
    /// </summary>
    public class MyTouch
    {
    }
}
