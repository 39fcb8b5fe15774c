// Missing game class rebuilt from its callers: holds the touch type passed to IInteractable.
public static class InputManager
{
    /// <summary>
    /// One touch handed to an IInteractable.
    /// </summary>
    public class MyTouch
    {
    }
}
