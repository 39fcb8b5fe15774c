using UnityEngine;

/// <summary>
/// The scene's input handler, if it has one; dialogs disable it while they are open.
/// </summary>
public class InputHandler : MonoBehaviour
{
    public static InputHandler GetInstance()
    {
        return FindObjectOfType<InputHandler>();
    }
}
