// Stand-in for the game's STRemoteConfig: the remote-configuration object that lives across scenes.
using UnityEngine;

public class STRemoteConfig : MonoBehaviour
{
    public static STRemoteConfig instance;

    private void Awake()
    {
        instance = this;
        DontDestroyOnLoad(gameObject);
    }
}
