/*
 * Moves this object along a list of Transforms at a fixed speed, one waypoint at a time. Activate
 * snaps it to the first point, and Update calls NextStep on each arrival. At the last point, Once
 * stops, LoopSingle jumps back to the start, and LoopDouble travels back; every mode calls
 * OnComplete.
 */
using System.Collections.Generic;
using UnityEngine;

public class TrackAction : MonoBehaviour
{
	public enum ActionType
	{
		LoopSingle,
		LoopDouble,
		Once,
	}

	List<Transform> track;

	int currentStep;
    float currentSpeed;
    Vector3 currentTarget;
	ActionType actionType;

	System.Action OnComplete;

	int passSteps;

	bool _IsActive;
	public bool IsActive {
		get {
			return _IsActive;
		}
		set {
			_IsActive = value;
			// Deactivating zeroes the speed, which stops Update; setting true again does not
			// restore the speed, only Activate does.
			if (!value)
			{
				currentSpeed = 0;
            }
		}
	}

	public void Activate(float speed, List<Transform> steps, ActionType type = ActionType.LoopSingle, System.Action oncomplete = null)
	{
		passSteps = 0;
		currentStep = -1;
		currentSpeed = speed;
		track = steps;
		actionType = type;

		IsActive = true;

		OnComplete = oncomplete;

		if(speed > 0)
		{
			transform.position = track[0].position;
			NextStep();
		}
    }

	void NextStep()
	{
		// For LoopDouble the callback fires on arriving back at the first point; requiring
		// passSteps above 1 keeps the first arrival after Activate from counting.
		if(currentStep == 0 && passSteps > 1 && actionType == ActionType.LoopDouble)
		{
			OnComplete?.Invoke();
        }

		passSteps += 1;

		currentStep += 1;
		currentTarget = track[currentStep].position;
    }

    void Update()
    {
		if(currentSpeed > 0)
		{
			transform.position = Vector3.MoveTowards(transform.position, currentTarget, currentSpeed * Time.deltaTime);

			if(transform.position == currentTarget)
			{
				//末班车
				if(currentStep >= track.Count -1)
				{
					if(actionType == ActionType.Once)
                    {
						OnComplete?.Invoke();

						currentSpeed = 0;
						return;
                    }
					currentStep = -1;
					if(actionType == ActionType.LoopSingle)
                    {
						transform.position = track[0].position;
						OnComplete?.Invoke();
                    }
					NextStep();
                } 
				else
                {
					NextStep();
				}
			}
		}
	}
}
