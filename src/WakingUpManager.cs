using UnityEngine;

/// <summary>
/// Whether the character sleeps or is up.
/// </summary>
public class WakingUpManager : MonoBehaviour
{
    public enum SleepingState
    {
        Awake,
        Sleeping
    }

    [SerializeField]
    private SleepingState m_state = SleepingState.Awake;

    public SleepingState State
    {
        get { return m_state; }
    }

    public void SetSleepingState(SleepingState state)
    {
        m_state = state;
    }
}
