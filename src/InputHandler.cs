// Missing game class rebuilt from its callers: the world's input receiver, switched off under dialogs.
using UnityEngine;

/// <summary>
/// The scene's input handler, if it has one; dialogs disable it while they are open.
/// </summary>
public class InputHandler : MonoBehaviour
{
    private static InputHandler instance;

    public static InputHandler GetInstance()
    {
        return instance;
    }

    void Awake()
    {
        instance = this;
    }

    void OnDestroy()
    {
        if (instance == this)
            instance = null;
    }
}
