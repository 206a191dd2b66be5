// Stand-in for UnityEngine.Camera and RectTransformUtility (Unity engine, not available here).
// Nothing is rendered. UI canvases are screen-space overlay, where world positions are screen
// pixels, so the camera conversions here are the identity.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        static readonly List<Camera> s_Cameras = new List<Camera>();

        [SerializeField] float m_OrthographicSize = 5;

        // The first enabled camera on an active object tagged "MainCamera".
        public static Camera main
        {
            get { return s_Cameras.Find(c => c.CompareTag("MainCamera")); }
        }

        public float orthographicSize
        {
            get { return m_OrthographicSize; }
            set { m_OrthographicSize = value; }
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            return position;
        }

        void OnEnable()
        {
            s_Cameras.Add(this);
        }

        void OnDisable()
        {
            s_Cameras.Remove(this);
        }
    }

    public static class RectTransformUtility
    {
        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint)
        {
            return worldPoint;
        }

        // The point in rect's local space (relative to its pivot); always on the rect's plane.
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = rect.InverseTransformPoint(screenPoint);
            return true;
        }
    }
}
