// Stand-in for UnityEngine.Canvas and UnityEngine.UI.CanvasScaler / GraphicRaycaster (Unity, not
// available here). Every canvas at the top of a UI tree is a screen overlay covering the screen: its
// RectTransform is Screen.width x Screen.height, centred, scale 1, so UI world positions are screen
// pixels. Raycasts hit raycast-target graphics by their screen rect (rotation ignored).
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    public sealed class Canvas : Behaviour
    {
        internal static readonly List<Canvas> s_Canvases = new List<Canvas>();

        [SerializeField] Camera m_Camera;
        [SerializeField] int m_SortingOrder;

        public Camera worldCamera
        {
            get { return m_Camera; }
            set { m_Camera = value; }
        }

        public int sortingOrder
        {
            get { return m_SortingOrder; }
            set { m_SortingOrder = value; }
        }

        void OnEnable()
        {
            s_Canvases.Add(this);
            FitScreen();
        }

        void OnDisable()
        {
            s_Canvases.Remove(this);
        }

        internal void FitScreen()
        {
            if (transform.parent != null && transform.parent.GetComponentInParent<Canvas>() != null)
                return;
            var rt = transform as RectTransform ?? gameObject.AddComponent<RectTransform>();
            rt.sizeDelta = new Vector2(Screen.width, Screen.height);
            rt.pivot = new Vector2(0.5f, 0.5f);
            rt.localScale = Vector3.one;
            rt.position = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
        }
    }
}

namespace UnityEngine.UI
{
    public class CanvasScaler : UIBehaviour
    {
        [SerializeField] Vector2 m_ReferenceResolution = new Vector2(800, 600);

        public Vector2 referenceResolution
        {
            get { return m_ReferenceResolution; }
            set { m_ReferenceResolution = value; }
        }
    }

    public class GraphicRaycaster : UIBehaviour
    {
        public void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
        {
            RaycastGraphics(eventData.position, GetComponent<Canvas>(), resultAppendList);
        }

        // Appends the graphics under pos (of one canvas, or all when null), topmost first: higher
        // root canvas sortingOrder first, then later in hierarchy draw order.
        internal static void RaycastGraphics(Vector2 pos, Canvas only, List<RaycastResult> results)
        {
            foreach (Canvas c in Canvas.s_Canvases)
                c.FitScreen();
            var hits = new List<(int order, List<int> path, Graphic g)>();
            foreach (Graphic g in Graphic.s_Graphics)
            {
                if (g.raycastTarget && g.isActiveAndEnabled && (only == null || g.canvas == only) && g.Contains(pos))
                    hits.Add((RootOrder(g.transform), DrawPath(g.transform), g));
            }
            hits.Sort((a, b) => a.order != b.order ? b.order - a.order : ComparePaths(b.path, a.path));
            foreach (var hit in hits)
                results.Add(new RaycastResult { gameObject = hit.g.gameObject, screenPosition = pos });
        }

        static int RootOrder(Transform t)
        {
            int order = 0;
            for (; t != null; t = t.parent)
            {
                Canvas c = t.GetComponent<Canvas>();
                if (c != null)
                    order = c.sortingOrder;
            }
            return order;
        }

        static List<int> DrawPath(Transform t)
        {
            var path = new List<int>();
            for (; t != null; t = t.parent)
                path.Insert(0, t.GetSiblingIndex());
            return path;
        }

        static int ComparePaths(List<int> a, List<int> b)
        {
            for (int i = 0; i < a.Count && i < b.Count; i++)
            {
                if (a[i] != b[i])
                    return a[i] - b[i];
            }
            return a.Count - b.Count;
        }
    }
}
