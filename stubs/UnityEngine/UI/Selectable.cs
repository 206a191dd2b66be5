// Stand-in for UnityEngine.UI.Selectable, Button, Toggle, Slider and ScrollRect (Unity UI, not
// available here). Pointer handlers are called by whoever delivers pointer events; a click, or a
// press or drag on a slider, acts only while the control is active and interactable. Nothing is drawn.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>
    /// Mimics Unity's selectable controls for pointer events sent by the test harness: a click
    /// fires a Button's onClick or flips a Toggle, and a press or drag sets a Slider from the
    /// pointer's x across its rect. Each acts only while the control is active and interactable.
    /// </summary>
    public class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        [SerializeField] bool m_Interactable = true;

        protected Selectable()
        {
        }

        public bool interactable
        {
            get { return m_Interactable; }
            set { m_Interactable = value; }
        }

        /// <summary>
        /// Reads only the flag, unlike Unity, which also gives false when a parent CanvasGroup
        /// turns off interaction.
        /// </summary>
        public virtual bool IsInteractable()
        {
            return m_Interactable;
        }

        public virtual void OnPointerDown(PointerEventData eventData)
        {
        }

        public virtual void OnPointerUp(PointerEventData eventData)
        {
        }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        [SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        protected Button()
        {
        }

        public ButtonClickedEvent onClick
        {
            get { return m_OnClick; }
            set { m_OnClick = value; }
        }

        /// <summary>
        /// Any pointer button clicks here, unlike Unity's Button, which answers only the left one.
        /// </summary>
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (IsActive() && IsInteractable())
                m_OnClick.Invoke();
        }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        [SerializeField] bool m_IsOn;

        protected Toggle()
        {
        }

        public bool isOn
        {
            get { return m_IsOn; }
            set { m_IsOn = value; }
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (IsActive() && IsInteractable())
                isOn = !isOn;
        }
    }

    public class Slider : Selectable, IDragHandler
    {
        [Serializable]
        public class SliderEvent : UnityEvent<float>
        {
        }

        [SerializeField] float m_MinValue;
        [SerializeField] float m_MaxValue = 1;
        [SerializeField] float m_Value;
        [SerializeField] bool m_WholeNumbers;
        [SerializeField] SliderEvent m_OnValueChanged = new SliderEvent();

        protected Slider()
        {
        }

        public virtual float value
        {
            get { return m_Value; }
            set
            {
                float v = Mathf.Clamp(value, m_MinValue, m_MaxValue);
                if (m_Value == v)
                    return;
                m_Value = v;
                m_OnValueChanged.Invoke(v);
            }
        }

        public SliderEvent onValueChanged
        {
            get { return m_OnValueChanged; }
            set { m_OnValueChanged = value; }
        }

        public override void OnPointerDown(PointerEventData eventData)
        {
            OnDrag(eventData);
        }

        // The pointer's place along the rect sets the value: left edge minValue, right edge maxValue.
        public virtual void OnDrag(PointerEventData eventData)
        {
            if (!IsActive() || !IsInteractable())
                return;
            var rt = (RectTransform)transform;
            RectTransformUtility.ScreenPointToLocalPointInRectangle(rt, eventData.position, null, out Vector2 local);
            float v = Mathf.Lerp(m_MinValue, m_MaxValue, (local.x - rt.rect.xMin) / rt.rect.width);
            value = m_WholeNumbers ? (float)Math.Round(v) : v;
        }
    }

    // Keeps the normalized scroll positions (0..1; vertical 1 is the top) without moving content.
    public class ScrollRect : UIBehaviour
    {
        [SerializeField] float m_VerticalNormalizedPosition = 1;
        [SerializeField] float m_HorizontalNormalizedPosition;

        protected ScrollRect()
        {
        }

        public float verticalNormalizedPosition
        {
            get { return m_VerticalNormalizedPosition; }
            set { m_VerticalNormalizedPosition = Mathf.Clamp01(value); }
        }

        public float horizontalNormalizedPosition
        {
            get { return m_HorizontalNormalizedPosition; }
            set { m_HorizontalNormalizedPosition = Mathf.Clamp01(value); }
        }
    }
}
