// Stand-in for the game's STRemoteConfig: the remote-configuration object that lives across scenes.
using UnityEngine;

public class STRemoteConfig : MonoBehaviour
{
    public static STRemoteConfig instance;

    private void Awake()
    {
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(gameObject);
    }
}
