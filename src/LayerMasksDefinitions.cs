using UnityEngine;

/// <summary>
/// The scene's layer masks.
/// </summary>
public class LayerMasksDefinitions : MonoBehaviour
{
    public LayerMask floorLayerMask;

    public static LayerMasksDefinitions GetInstance()
    {
        return FindObjectOfType<LayerMasksDefinitions>();
    }
}
