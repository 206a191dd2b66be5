/*
 * On start, divides the screen height by the attached camera's orthographic size to get pixels per
 * world unit.
 */
using UnityEngine;

public class Adapter2D : MonoBehaviour
{
	float designRate = 720.0f / 1280.0f;

	void Start()
	{
		float pixelsPerUnit = Screen.height / GetComponent<Camera>().orthographicSize;
		float currOrtSize = Screen.width / pixelsPerUnit;


	}
}
