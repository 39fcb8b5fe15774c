// Stand-in for the game's ScreenTransitionManager: the screen-fade object that lives across scenes.
using UnityEngine;

public class ScreenTransitionManager : Singleton<ScreenTransitionManager>
{
    private void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }
}
