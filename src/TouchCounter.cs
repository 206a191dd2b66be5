/*
 * Shows stateBusy while the primary button or touch is held, and stateFree once interval seconds
 * pass without one. timer counts the time since the last press; mIsPause freezes both the timer
 * and the shown state.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class TouchCounter : MonoBehaviour
{
	[SerializeField] GameObject stateBusy;
	[SerializeField] GameObject stateFree;

	[SerializeField] float interval = 5;

	float timer;

	public bool mIsPause;
	void Update()
	{
		if(mIsPause)
		{
			return;
        }

		timer += Time.deltaTime;

        if (Input.GetMouseButton(0))
		{
			timer = 0;
			SetState(true);
        }
        else
		{
			// Before any press, neither state is set until interval has passed.
			if(timer > interval)
			{
				SetState(false);
            }
        }
    }

	void SetState(bool isBusy)
	{
		if (isBusy)
        {
			if (stateBusy != null)
			{
				stateBusy.SetActive(true);
			}
			if (stateFree != null)
			{
				stateFree.SetActive(false);
			}
        }
        else
        {
			if (stateBusy != null)
			{
				stateBusy.SetActive(false);
			}
			if (stateFree != null)
			{
				stateFree.SetActive(true);
			}
        }
    }
}
