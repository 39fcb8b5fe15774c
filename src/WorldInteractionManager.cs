// Stand-in for the game's WorldInteractionManager: whether the world takes the player's taps.
using UnityEngine;

public class WorldInteractionManager : MonoBehaviour
{
    private static WorldInteractionManager s_instance;

    /// <summary>While set, tapped world objects (PressableObject) ignore the taps.</summary>
    public bool SuspendInput { get; set; }

    public static WorldInteractionManager GetInstance()
    {
        if (s_instance == null)
            s_instance = FindObjectOfType<WorldInteractionManager>();
        return s_instance;
    }

    private void Awake()
    {
        s_instance = this;
    }
}
