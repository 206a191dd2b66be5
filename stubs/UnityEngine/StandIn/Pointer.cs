// Stand-in for a player's finger on the touch screen (Unity engine, not available here): part of
// the stand-in's host API, used by examples/Host and the tests. Objects are named by the end of
// their hierarchy path ("Canvas/ButtonStart", "ButtonStart"); of several matches the frontmost
// (highest canvas sorting order, then last drawn) is taken.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine.StandIn
{
    public static class Pointer
    {
        public static string PathOf(Transform t)
        {
            return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
        }

        /// <summary>Active objects whose path ends with the given one, frontmost first.</summary>
        public static IEnumerable<GameObject> FindAll(string path)
        {
            var drawn = new List<GameObject>();
            foreach (GameObject go in Engine.AllObjects())
            {
                if (go.transform.parent == null)
                    Walk(go.transform, drawn);
            }
            return drawn.Where(go => go.activeInHierarchy && ("/" + PathOf(go.transform)).EndsWith("/" + path))
                .Select((go, i) => (go, i)).OrderByDescending(x => x.go.GetComponentInParent<Canvas>()?.sortingOrder ?? 0)
                .ThenByDescending(x => x.i).Select(x => x.go);
        }

        static void Walk(Transform t, List<GameObject> drawn)
        {
            drawn.Add(t.gameObject);
            foreach (Transform child in t)
                Walk(child, drawn);
        }

        static Vector2 Centre(GameObject go)
        {
            return go.transform is RectTransform rt ? (Vector2)rt.TransformPoint(rt.rect.center) : (Vector2)go.transform.position;
        }

        static PointerEventData Press(GameObject go)
        {
            Vector2 at = Centre(go);
            Engine.SetPointer(at, true);
            return new PointerEventData(EventSystem.current) { position = at, pressPosition = at };
        }

        // As Unity's event system does, a handler's exception is logged and the others still run.
        static void Handle(Action handler)
        {
            try
            {
                handler();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        /// <summary>Presses and releases the frontmost active button at the path.</summary>
        public static bool Tap(string path)
        {
            GameObject go = FindAll(path).FirstOrDefault(o => o.GetComponent<Button>() != null);
            if (go == null)
                return false;
            PointerEventData data = Press(go);
            foreach (var h in go.GetComponents<IPointerDownHandler>())
                Handle(() => h.OnPointerDown(data));
            Engine.SetPointer(data.position, false);
            foreach (var h in go.GetComponents<IPointerUpHandler>())
                Handle(() => h.OnPointerUp(data));
            foreach (var h in go.GetComponents<IPointerClickHandler>())
                Handle(() => h.OnPointerClick(data));
            return true;
        }

        /// <summary>Drags from the object's centre by delta over the given time, calling frame once a frame.</summary>
        public static bool Drag(string path, Vector2 delta, float seconds, Action frame)
        {
            GameObject go = FindAll(path).FirstOrDefault(o => o.GetComponent<IDragHandler>() != null || o.GetComponent<IPointerDownHandler>() != null);
            if (go == null)
                return false;
            PointerEventData data = Press(go);
            Vector2 start = data.position;
            foreach (var h in go.GetComponents<IPointerDownHandler>())
                Handle(() => h.OnPointerDown(data));
            foreach (var h in go.GetComponents<IBeginDragHandler>())
                Handle(() => h.OnBeginDrag(data));
            int frames = Math.Max(1, (int)Math.Round(seconds * 30));
            for (int i = 1; i <= frames; i++)
            {
                Vector2 at = start + delta * ((float)i / frames);
                data.delta = at - data.position;
                data.position = at;
                Engine.SetPointer(at, true);
                foreach (var h in go.GetComponents<IDragHandler>())
                    Handle(() => h.OnDrag(data));
                frame();
            }
            foreach (var h in go.GetComponents<IEndDragHandler>())
                Handle(() => h.OnEndDrag(data));
            Engine.SetPointer(data.position, false);
            foreach (var h in go.GetComponents<IPointerUpHandler>())
                Handle(() => h.OnPointerUp(data));
            return true;
        }
    }
}
