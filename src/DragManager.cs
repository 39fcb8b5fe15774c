// Missing game class rebuilt from its callers: tracks whether an item is being dragged.
using UnityEngine;

/// <summary>
/// The scene's drag manager, if it has one. IsDragging is set by whatever drags an item.
/// </summary>
public class DragManager : MonoBehaviour
{
    private static DragManager instance;

    public bool IsDragging { get; set; }

    public static DragManager GetInstance()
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
