/*
 * On-screen stick read by PlayerController. A press marks the centre; dragging sets direction to
 * the offset from it over handleRange pixels, clamped to length 1; releasing sets it to zero.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class Joystick : MonoBehaviour, IPointerDownHandler, IDragHandler, IPointerUpHandler
{
    public float handleRange = 100;
    [HideInInspector] public Vector2 direction;
    private Vector2 center;

    public void OnPointerDown(PointerEventData eventData)
    {
        center = eventData.position;
    }

    public void OnDrag(PointerEventData eventData)
    {
        Vector2 offset = (eventData.position - center) / handleRange;
        direction = offset.magnitude > 1 ? offset.normalized : offset;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        direction = Vector2.zero;
    }
}
