using UnityEngine;

/// <summary>
/// The painting scene's design choice item (prefab type only).
/// </summary>
public class PaintingDesignSelection : MonoBehaviour
{
}
