// Stand-in for the game's WorldInteractionManager: whether the world takes the player's taps.
using UnityEngine;

public class WorldInteractionManager : MonoBehaviour
{
    /// <summary>While set, tapped world objects (PressableObject) ignore the taps.</summary>
    public bool SuspendInput { get; set; }

    public static WorldInteractionManager GetInstance()
    {
        return FindObjectOfType<WorldInteractionManager>();
    }
}
