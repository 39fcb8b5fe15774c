using System.Collections;
using UnityEngine;

/// <summary>
/// Starts the in-game day; lives across scenes.
/// </summary>
public class TimeController : Singleton<TimeController>
{
    /// <summary>Seconds from StartDayDelayed to the start of the day.</summary>
    private const float StartDelay = 2f;

    public bool IsDayStarted { get; private set; }

    private void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

    public void StartDayDelayed()
    {
        IsDayStarted = false;
        StopAllCoroutines();
        StartCoroutine(StartDay());
    }

    private IEnumerator StartDay()
    {
        yield return new WaitForSeconds(StartDelay);
        IsDayStarted = true;
    }
}
