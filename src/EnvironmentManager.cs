// Stand-in for the game's EnvironmentManager: which place of the world is shown, and the moves between them.
using System;
using System.Collections;
using UnityEngine;

public class EnvironmentTransitionEventArgs : EventArgs
{
    public Environment Environment { get; private set; }

    public EnvironmentTransitionEventArgs(Environment environment)
    {
        Environment = environment;
    }
}

public class EnvironmentManager : MonoBehaviour
{
    public event Action<EnvironmentTransitionEventArgs> BeginTransition;
    public event Action EndTransition;

    /// <summary>Seconds between the begin and the end of a transition.</summary>
    private const float TransitionTime = 0.5f;

    [SerializeField]
    private Environment m_currentEnvironment;

    public Environment CurrentEnvirontment
    {
        get { return m_currentEnvironment; }
    }

    public static EnvironmentManager GetInstance()
    {
        return FindObjectOfType<EnvironmentManager>();
    }

    /// <summary>
    /// Makes the environment current, raising BeginTransition at once and EndTransition once the
    /// transition time has passed.
    /// </summary>
    public void SetCurrentEnvironment(Environment environment)
    {
        StopAllCoroutines();
        m_currentEnvironment = environment;
        if (BeginTransition != null)
            BeginTransition(new EnvironmentTransitionEventArgs(environment));
        StartCoroutine(FinishTransition());
    }

    private IEnumerator FinishTransition()
    {
        yield return new WaitForSeconds(TransitionTime);
        if (EndTransition != null)
            EndTransition();
    }
}
