/*
 * Singleton helper that schedules callbacks through coroutines on its own instance or on a
 * caller's MonoBehaviour. After load it starts a once-per-second check that emits "NextDate"
 * through CustomEvent whenever the adjusted date changes day. Delays use scaled time unless the
 * Unscale variant is called, and CallLoop repeats until the returned Coroutine is stopped on
 * Instance.
 */
using System;
using System.Collections;
using UnityEngine;

public class TimerHelper : Singleton<TimerHelper>
{
    [RuntimeInitializeOnLoadMethod]
    static void AutoInterval()
    {
        // Runs automatically after the first scene loads, creating the singleton by touching
        // Instance.
        Instance.StartCoroutine(Instance.DoAutoInterval());
    }

    DateTime oldDate;
    IEnumerator DoAutoInterval()
    {
        while (true)
        {
            // The date is sampled before the one-second wait and compared after it, so a midnight
            // crossing is caught within a second; the wait is scaled, so the check pauses while
            // Time.timeScale is 0.
            oldDate = TimeHelper.NowDate;
            yield return new WaitForSeconds(1);
            if (TimeHelper.NotSameDay(oldDate, TimeHelper.NowDate))
            {
                CustomEvent.Instance.Emit("NextDate", null);
            }
        }
    }

	public static void CallDelay(float delay, Action action)
	{
		Instance.StartCoroutine(Instance.DelayAction(delay, action));
	}

    public static void CallDelay(MonoBehaviour self, float delay, Action action)
    {
        // The coroutine runs on self, so it stops with self if that object is destroyed or
        // deactivated; the iterator itself still comes from Instance.
        self.StartCoroutine(Instance.DelayAction(delay, action));
    }

	public static void CallUnscaleDelay(float delay, Action action)
	{
		Instance.StartCoroutine(Instance.UnscaleDelayAction(delay, action));
	}

	IEnumerator UnscaleDelayAction(float delay, Action action)
	{
		yield return new WaitForSecondsRealtime(delay);
		action();
	}

	IEnumerator DelayAction(float delay, Action action)
    {
        yield return new WaitForSeconds(delay);
        action();
    }

    public static void CallNextFrame(Action action)
    {
        Instance.StartCoroutine(Instance.DelayFrameAction(action));
    }

    public static void CallNextFrame(MonoBehaviour self, Action action)
    {
        self.StartCoroutine(Instance.DelayFrameAction(action));
    }

    IEnumerator DelayFrameAction(Action action)
    {
        // Resumes at the end-of-frame point after rendering, then invokes the action.
        yield return new WaitForEndOfFrame();
        action();
    }

    public static Coroutine CallLoop(float interval, Action action)
    {
        // The first call happens one interval after starting, not immediately.
        return Instance.StartCoroutine(Instance.LoopAction(interval, action));
    }

    IEnumerator LoopAction(float interval, Action action)
    {
        while(true)
        {
            yield return new WaitForSeconds(interval);
            action();
        }
    }
}
