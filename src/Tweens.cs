using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Moves transforms over time with easing.
/// </summary>
public static class Tweens
{
    public enum EasingMode
    {
        outQuad
    }

    /// <summary>Runs the tweens of one object, so they stop with it.</summary>
    public class TweenRunner : MonoBehaviour
    {
    }

    public static void PlayTweenPosition(Transform target, Vector3 to, float duration, EasingMode easing, Action onComplete = null)
    {
        PlayTweenPosition(target, to, 0, duration, easing, onComplete);
    }

    /// <summary>
    /// Moves target to the position after delay seconds, over duration seconds, then calls
    /// onComplete.
    /// </summary>
    public static void PlayTweenPosition(Transform target, Vector3 to, float delay, float duration, EasingMode easing, Action onComplete = null)
    {
        TweenRunner runner = target.GetComponent<TweenRunner>();
        if (runner == null)
            runner = target.gameObject.AddComponent<TweenRunner>();
        runner.StartCoroutine(MovePosition(target, to, delay, duration, onComplete));
    }

    /// <summary>Eases out (outQuad, the only easing mode).</summary>
    private static IEnumerator MovePosition(Transform target, Vector3 to, float delay, float duration, Action onComplete)
    {
        if (delay > 0)
            yield return new WaitForSeconds(delay);

        Vector3 from = target.position;
        for (float t = 0; t < duration; t += Time.deltaTime)
        {
            float k = t / duration;
            target.position = Vector3.LerpUnclamped(from, to, k * (2 - k));
            yield return null;
        }

        target.position = to;
        if (onComplete != null)
            onComplete();
    }
}
