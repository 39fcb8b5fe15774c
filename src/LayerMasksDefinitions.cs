// Stand-in for the game's LayerMasksDefinitions: the scene's layer masks.
using UnityEngine;

public class LayerMasksDefinitions : MonoBehaviour
{
    private static LayerMasksDefinitions s_instance;

    public LayerMask floorLayerMask;

    public static LayerMasksDefinitions GetInstance()
    {
        if (s_instance == null)
            s_instance = FindObjectOfType<LayerMasksDefinitions>();
        return s_instance;
    }

    private void Awake()
    {
        s_instance = this;
    }
}
