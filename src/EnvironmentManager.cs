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
    private static EnvironmentManager s_instance;

    public event Action<EnvironmentTransitionEventArgs> BeginTransition;
    public event Action EndTransition;

    [SerializeField]
    private Environment m_currentEnvironment;

    /// <summary>Seconds between the begin and the end of a transition.</summary>
    [SerializeField]
    private float m_transitionTime = 0.5f;

    public Environment CurrentEnvirontment
    {
        get { return m_currentEnvironment; }
    }

    public static EnvironmentManager GetInstance()
    {
        if (s_instance == null)
            s_instance = FindObjectOfType<EnvironmentManager>();
        return s_instance;
    }

    private void Awake()
    {
        s_instance = this;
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
        if (m_transitionTime > 0)
            StartCoroutine(FinishTransition());
        else if (EndTransition != null)
            EndTransition();
    }

    private IEnumerator FinishTransition()
    {
        yield return new WaitForSeconds(m_transitionTime);
        if (EndTransition != null)
            EndTransition();
    }
}
