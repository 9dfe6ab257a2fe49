using System;
using UnityEngine;
using DG.Tweening;

public static class Utils
{
    private const float tweenDuration = 0.3f;

    /// <summary>
    /// Shows (scales in from 0) or hides (scales out, then deactivates) after delay, then calls
    /// onComplete with the object.
    /// </summary>
    public static void playTween(GameObject go, bool show = true, float delay = 0f, Action<GameObject> onComplete = null)
    {
        if (show)
        {
            go.SetActive(true);
            go.transform.localScale = new Vector3(0f, go.transform.localScale.y, go.transform.localScale.z);
        }

        go.transform.DOScaleX(show ? 1f : 0f, tweenDuration).SetDelay(delay).OnComplete(() =>
        {
            if (!show)
                go.SetActive(false);
            if (onComplete != null)
                onComplete(go);
        });
    }

    /// <summary>
    /// Shows or hides at once.
    /// </summary>
    public static void setVisible(GameObject go, bool visible = true)
    {
        go.SetActive(visible);
        go.transform.localScale = new Vector3(1f, 1f, 1f);
    }
}
