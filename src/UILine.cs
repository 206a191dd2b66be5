/*
 * Stretches this RectTransform into a line between two UI elements. It is placed at pA and rotated
 * so its local up points at pB. Its height becomes the distance between anchored positions.
 */
using UnityEngine;

public class UILine : MonoBehaviour
{
	public void DrawLine (RectTransform pA, RectTransform pB, int lineWidth = -1)
	{
		RectTransform rt = this.transform as RectTransform;
		rt.transform.position = pA.position;
		rt.transform.localRotation = Quaternion.AngleAxis (Vector2.SignedAngle (Vector2.up, pB.position - pA.position), Vector3.forward);
		// A lineWidth of zero or less keeps the current width.
		rt.sizeDelta = new Vector2 (lineWidth > 0 ? lineWidth : rt.sizeDelta.x, System.Math.Max(0f, Vector2.Distance (pB.anchoredPosition, pA.anchoredPosition)));
	}

	/// <summary>
	/// Same as above, but the length is measured from anchoredA instead of pA's anchored position.
	/// </summary>
	public void DrawLine (Vector2 anchoredA, RectTransform pA, RectTransform pB, int lineWidth = -1)
	{
		RectTransform rt = this.transform as RectTransform;
		rt.transform.position = pA.position;
		rt.transform.localRotation = Quaternion.AngleAxis (Vector2.SignedAngle (Vector2.up, pB.position - pA.position), Vector3.forward);
		rt.sizeDelta = new Vector2 (lineWidth > 0 ? lineWidth : rt.sizeDelta.x, System.Math.Max(0f, Vector2.Distance (pB.anchoredPosition, anchoredA)));
	}

}
