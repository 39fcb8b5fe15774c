// Stand-in for the game's LayerMasksDefinitions: the scene's layer masks.
using UnityEngine;

public class LayerMasksDefinitions : MonoBehaviour
{
    public LayerMask floorLayerMask;

    public static LayerMasksDefinitions GetInstance()
    {
        return FindObjectOfType<LayerMasksDefinitions>();
    }
}
