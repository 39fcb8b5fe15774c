using UnityEngine;

/// <summary>
/// The remote-configuration object that lives across scenes.
/// </summary>
public class STRemoteConfig : MonoBehaviour
{
    public static STRemoteConfig instance;

    private void Awake()
    {
        instance = this;
        DontDestroyOnLoad(gameObject);
    }
}
