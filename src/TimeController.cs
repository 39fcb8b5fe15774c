// Stand-in for the game's TimeController: starts the in-game day; lives across scenes.
using System;
using System.Collections;
using UnityEngine;

public class TimeController : Singleton<TimeController>
{
    public event Action DayStarted;

    /// <summary>Seconds from StartDayDelayed to the start of the day.</summary>
    [SerializeField]
    private float m_startDelay = 2f;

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
        yield return new WaitForSeconds(m_startDelay);
        IsDayStarted = true;
        if (DayStarted != null)
            DayStarted();
    }
}
