using UnityEngine;

/// <summary>
/// The screen-fade object that lives across scenes.
/// </summary>
public class ScreenTransitionManager : Singleton<ScreenTransitionManager>
{
    private void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }
}
