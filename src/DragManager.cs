using UnityEngine;

/// <summary>
/// The scene's drag manager, if it has one. IsDragging is set by whatever drags an item.
/// </summary>
public class DragManager : MonoBehaviour
{
    public bool IsDragging { get; set; }

    public static DragManager GetInstance()
    {
        return FindObjectOfType<DragManager>();
    }
}
