using UnityEngine;

/// <summary>
/// Whether the world takes the player's taps.
/// </summary>
public class WorldInteractionManager : MonoBehaviour
{
    /// <summary>While set, tapped world objects (PressableObject) ignore the taps.</summary>
    public bool SuspendInput { get; set; }

    public static WorldInteractionManager GetInstance()
    {
        return FindObjectOfType<WorldInteractionManager>();
    }
}
