using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Delays in real time, which Time.timeScale does not slow down.
/// </summary>
public class UnScaledTime : CustomUnitySingleton<UnScaledTime>
{
    public void setDelay(float seconds, Action action)
    {
        StartCoroutine(delay(seconds, action));
    }

    private IEnumerator delay(float seconds, Action action)
    {
        for (float time = 0f; time < seconds; time += Time.unscaledDeltaTime)
            yield return null;
        action();
    }
}
