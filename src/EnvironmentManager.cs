using System;
using UnityEngine;

public class EnvironmentTransitionEventArgs : EventArgs
{
    public Environment Environment { get; private set; }

    public EnvironmentTransitionEventArgs(Environment environment)
    {
        Environment = environment;
    }
}

/// <summary>
/// Which place of the world is shown, and the moves between them.
/// </summary>
public class EnvironmentManager : MonoBehaviour
{
    public event Action<EnvironmentTransitionEventArgs> BeginTransition;
    public event Action EndTransition;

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
    /// Makes the environment current, raising BeginTransition and then EndTransition.
    /// </summary>
    public void SetCurrentEnvironment(Environment environment)
    {
        m_currentEnvironment = environment;
        if (BeginTransition != null)
            BeginTransition(new EnvironmentTransitionEventArgs(environment));
        if (EndTransition != null)
            EndTransition();
    }
}
