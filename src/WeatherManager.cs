/*
 * Keeps one weather state, starting at Sun or the serialized value, and raises StateChanged with
 * the new value only when an assignment to State changes it.
 */
using System;
using UnityEngine;

/// <summary>
/// Holds the weather and announces its changes.
/// </summary>
public class WeatherManager : MonoBehaviour
{
    public event Action<WeatherState> StateChanged;

    [SerializeField]
    private WeatherState m_state = WeatherState.Sun;

    public WeatherState State
    {
        get { return m_state; }
        set
        {
            if (m_state == value)
                return;
            m_state = value;
            if (StateChanged != null)
                StateChanged(value);
        }
    }
}
