/*
 * Turns four marker transforms into a screen rectangle measured from the top-left and registers
 * native ads against it through the ads manager. Registration is dropped when the list is disabled
 * or scrolled. It comes back on enable, or half a second after the last scroll event that arrives
 * while no drag is in progress.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;

public class NativeAdList : MonoBehaviour, IBeginDragHandler, IEndDragHandler
{
	[SerializeField] private Transform left;
	[SerializeField] private Transform top;
	[SerializeField] private Transform right;
	[SerializeField] private Transform bottom;
	private RectInt listRect;
	private void Start()
	{
		var leftPoint = RectTransformUtility.WorldToScreenPoint(Camera.main, left.position);
		// Subtracting from (0, Screen.height) flips y to count down from the top: a marker at y
		// 1000 on a 1280-high screen gives 280.
		var topPoint = new Vector2Int(0, Screen.height) - RectTransformUtility.WorldToScreenPoint(Camera.main, top.position);
		var bottomPoint = new Vector2Int(0, Screen.height) - RectTransformUtility.WorldToScreenPoint(Camera.main, bottom.position);
		var rightPoint = RectTransformUtility.WorldToScreenPoint(Camera.main, right.position);

		// Height is bottom minus top in the flipped coordinates, so it is positive when the bottom
		// marker lies below the top one.
		listRect = new RectInt((int) leftPoint.x, (int) topPoint.y, (int) (rightPoint.x - leftPoint.x), (int) (bottomPoint.y - topPoint.y));
		RegisterAll();
	}

	private bool isDragging;
	void IBeginDragHandler.OnBeginDrag(PointerEventData eventData)
	{
		isDragging = true;
	}

	void IEndDragHandler.OnEndDrag(PointerEventData eventData)
	{
		isDragging = false;
	}

	/// <summary>
	/// OnEnable runs before Start, so this first registration uses an empty rectangle; Start
	/// registers again with the measured one.
	/// </summary>
	private void OnEnable()
	{
		RegisterAll();
	}

	private void OnDisable()
	{
		UnRegisterAll();
	}

	private void RegisterAll()
	{
		Singleton<AdsManager>.Instance.RegisterAll(listRect);
	}

	private void UnRegisterAll()
	{
		Singleton<AdsManager>.Instance?.UnRegisterAll();
	}

	private Coroutine endScroll;
	private IEnumerator DoEndScroll()
	{
		yield return new WaitForSeconds(.5f);
		RegisterAll();
	}

	public void OnScrollEvent(Vector2 move)
	{
		if (isDragging == false)
		{
			UnRegisterAll();
			if (endScroll != null)
			{
				StopCoroutine(endScroll);
			}

			// Each call restarts the delay, so registration returns only 0.5 s after the last
			// scroll event.
			endScroll = StartCoroutine(DoEndScroll());
		}
	}
}
