/*
 * Shows a progress value on an optional fill image and slider, and switches on each StageToggle
 * marker once progress reaches its mValue. Setting mProgress jumps straight to a value and cancels
 * any running animation. ProgressTo climbs toward a target over frames and reports each newly lit
 * stage by index. currentStage counts the stages already reported until ResetProgress.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class StageBar : MonoBehaviour
{
	[SerializeField] Image bar;
	[SerializeField] Slider slider;
	[SerializeField] StageToggle[] stages;

	Coroutine progressCoroutine;

	int currentStage;

	private float progress;
	public float mProgress {
		get {
			return progress;
		}
		set {
			if (progressCoroutine != null) {
								StopCoroutine(progressCoroutine);
			}
			SetProgress(value);
			RefreshStages();
		}
	}

	void Awake()
	{
		ResetProgress();
	}

	void RefreshStages()
	{
		foreach (var item in stages)
		{
			// Lights markers by threshold alone; unlike DoProgressTo it neither calls onStage nor
			// advances currentStage.
			item.mIsOn = progress >= item.mValue;
		}
    }

	void SetProgress(float value)
	{
		progress = value;
		if(bar)
		{
			bar.fillAmount = value;
        }
		if(slider)
		{
			slider.value = value;
        }
    }

	public void ResetProgress()
	{
		mProgress = 0;

		currentStage = 0;
		foreach (var item in stages)
		{
			item.mIsOn = false;
        }
	}

	public void ProgressTo(float target, Action<int> onStage, Action callback, float speed = 2.0f)
	{
		if (progressCoroutine != null) {
			StopCoroutine(progressCoroutine);
		}
		progressCoroutine = StartCoroutine(DoProgressTo(target, onStage, callback, speed));
	}

	IEnumerator DoProgressTo(float target, Action<int> onStage, Action callback, float speed = 2.0f)
	{
		// If target is not above progress the loop never runs, and callback fires at once inside
		// ProgressTo.
		while(progress < target)
		{
			SetProgress(Mathf.Min(progress + speed * Time.deltaTime, target));
			// Searches from currentStage and lights at most one stage per frame, so mValue
			// thresholds should ascend; speed 2 at 60 fps adds about 0.033 per frame.
			for (int i = currentStage; i < stages.Length; i++)
			{
				if (progress >= stages[i].mValue)
				{
					stages[i].mIsOn = true;
					currentStage = i+1;
					onStage(i);
					break;
                }
            }
			yield return new WaitForEndOfFrame();
        }
		progressCoroutine = null;
		callback?.Invoke();
    }
}
