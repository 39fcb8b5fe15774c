/*
 * Plays a rain particle effect while the weather manager reports Rain and stops it for any other
 * state. It follows StateChanged from Start until destroyed.
 */
using UnityEngine;

public class RainfallBehaviour : MonoBehaviour
{
    [SerializeField]
    private WeatherManager m_weatherManager;

    [SerializeField]
    private ParticleSystem m_particleSystem;

    private void Start()
    {
        // Applies the current state before subscribing, so the effect matches even if no change
        // event follows.
        SetState(m_weatherManager.State);
        m_weatherManager.StateChanged += SetState;
    }

    private void OnDestroy()
    {
        m_weatherManager.StateChanged -= SetState;
    }

    void SetState(WeatherState state)
    {
        switch(state)
        {
        case WeatherState.Rain:
            m_particleSystem.Play();
            break;
        case WeatherState.Sun:
        default:
            m_particleSystem.Stop();
            break;
        }
    }
}
