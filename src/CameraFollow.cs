/*
 * Keeps the camera at a fixed height above and distance behind camTarget, easing toward that point
 * after each frame's movement.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour {

    public float distance;
    public float height;
    public float smoothness;
    public Transform camTarget;
    private Vector3 velocity;

    private void LateUpdate () {
        if(!camTarget) {
            return;
        }
        Vector3 v = Vector3.zero;
        v.x = camTarget.position.x;
        v.y = camTarget.position.y + height;
        v.z = camTarget.position.z - distance;
        // SmoothDamp keeps velocity across frames, and smoothness sets roughly how long the
        // catch-up takes.
        transform.position = Vector3.SmoothDamp(transform.position, v, ref velocity, smoothness);
    }
}
