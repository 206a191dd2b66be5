/*
 * Base component that lets subclasses choose, through scaledTime, whether frame deltas and waits
 * follow Time.timeScale or real time. WaitForSeconds is an iterator, so it has an effect only when
 * yielded from a coroutine or passed to StartCoroutine.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;

public class TimeScaleAdaptor : MonoBehaviour
{
    /// <summary>
    /// 缩放时间影响生命周期
    /// </summary>
    public bool scaledTime = true;

    protected float DeltaTime
    {
        get
        {
            return (scaledTime ? Time.deltaTime : Time.unscaledDeltaTime);
        }
    }

    protected IEnumerator WaitForSeconds(float sec)
    {
        if (scaledTime)
            yield return new WaitForSeconds(sec);
        else
            yield return new WaitForSecondsRealtime(sec);
    }
}
