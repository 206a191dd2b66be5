// Stand-in for UnityEngine.EventSystems.EventSystem (Unity UI, not available here): `current` is the
// first enabled event system; RaycastAll hits the UI graphics under a screen point, topmost first.
// Turning input into pointer events is the host's part here.
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public class EventSystem : UIBehaviour
    {
        static readonly List<EventSystem> s_Systems = new List<EventSystem>();

        public static EventSystem current
        {
            get { return s_Systems.Count > 0 ? s_Systems[0] : null; }
            set
            {
                s_Systems.Remove(value);
                s_Systems.Insert(0, value);
            }
        }

        protected override void OnEnable()
        {
            s_Systems.Add(this);
        }

        protected override void OnDisable()
        {
            s_Systems.Remove(this);
        }

        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            GraphicRaycaster.RaycastGraphics(eventData.position, null, raycastResults);
        }
    }
}
