// Missing game class rebuilt from its callers: holds the touch type passed to IInteractable.
using UnityEngine;

public static class InputManager
{
    /// <summary>
    /// One touch handed to an IInteractable: its finger and screen position.
    /// </summary>
    public class MyTouch
    {
        public int fingerId;
        public Vector2 position;
    }
}
