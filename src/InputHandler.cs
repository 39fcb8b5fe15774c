// Missing game class rebuilt from its callers: the world's input receiver, switched off under dialogs.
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
