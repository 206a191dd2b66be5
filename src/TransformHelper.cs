/*
 * Transform helpers: a UI object's transform as its RectTransform, and a coroutine that moves a
 * RectTransform's anchored position in a straight line over a duration, then calls back.
 */
using System;
using System.Collections;
using UnityEngine;

public static class TransformHelper
{
    public static RectTransform rectTransform(this Transform transform)
    {
        return transform as RectTransform;
    }

    public static IEnumerator MoveTo2D(RectTransform target, Vector2 to, float duration, Action callback = null)
    {
        Vector2 from = target.anchoredPosition;
        for (float time = 0; time < duration; time += Time.deltaTime)
        {
            target.anchoredPosition = Vector2.Lerp(from, to, time / duration);
            yield return null;
        }
        target.anchoredPosition = to;
        callback?.Invoke();
    }
}
