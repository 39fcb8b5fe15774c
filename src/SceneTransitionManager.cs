using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Carries a SceneTransitionContext over scene loads.
/// </summary>
public class SceneTransitionManager : Singleton<SceneTransitionManager>
{
    /// <summary>The main scene, where the world a context restores lives (SGUSDKCallback.MAIN_SCENE).</summary>
    private const string MAIN_SCENE = "MiffysDay";

    private SceneTransitionContext m_context;

    private void Awake()
    {
        DontDestroyOnLoad(gameObject);
        SceneManager.sceneLoaded += OnSceneLoaded;
    }

    private void OnDestroy()
    {
        SceneManager.sceneLoaded -= OnSceneLoaded;
    }

    /// <summary>
    /// Keeps the context until the main scene is next loaded, then applies it once, in the frame
    /// after the load so that the scene's objects are set up. Set before a scene change (to the
    /// painting scene, or back to the splash scene on logout).
    /// </summary>
    public void SetContext(SceneTransitionContext context)
    {
        m_context = context;
    }

    private void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        if (scene.name == MAIN_SCENE && m_context != null)
            StartCoroutine(ApplyContext());
    }

    private IEnumerator ApplyContext()
    {
        yield return null;
        SceneTransitionContext context = m_context;
        m_context = null;
        if (context != null)
            context.Apply();
    }
}
