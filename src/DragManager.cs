using UnityEngine;

/// <summary>
/// The scene's drag manager, if it has one, and whether an item is being dragged.
/// </summary>
public class DragManager : MonoBehaviour
{
    public bool IsDragging { get; }

    public static DragManager GetInstance()
    {
        return FindObjectOfType<DragManager>();
    }
}
