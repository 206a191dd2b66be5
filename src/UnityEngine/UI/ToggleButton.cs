/*
 * A Button with an on/off state that shows one of two graphics, plus a group that keeps toggles
 * mutually exclusive. Toggles register with their group while enabled and leave it when disabled.
 * Turning one on makes the group switch every other member off and raise its own event. Unless the
 * group allows all off, it switches a toggle back on whenever none would remain on.
 */
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine.UI
{
    [AddComponentMenu("UI/Toggle Button")]
    public class ToggleButton : Button
    {
        #region 属性

        /// <summary>
        /// Also sets Selectable.interactable; the serialized default is false, so clicks are
        /// ignored until this is turned on.
        /// </summary>
        public bool TouchEnabled
        {
            get { return touchEnabled; }
            set
            {
                touchEnabled = value;
                interactable = value;
            }
        }

        public bool IsOn
        {
            get { return isOn; }
            // AnyTogglesOn runs after isOn was cleared, so this toggle is not counted. Example: in
            // a group without toggle-off where A is the only toggle on, setting A.IsOn = false
            // finds none on, forces A back on and re-notifies the group. Outside a group, or while
            // inactive, the new value simply sticks.
            set
            {
                if (isOn == value)
                    return;

                isOn = value;

                if (group != null && IsActive())
                {
                    if (isOn || !group.AnyTogglesOn())
                    {
                        isOn = true;
                        group.NotifyToggleOn(this);
                    }
                }

                SyncDisplay();
            }
        }
        
        /// <summary>
        /// The group that the toggle belongs to.
        /// </summary>
        public ToggleButtonGroup Group
        {
            get { return group; }
            set
            {
                SetToggleGroup(value, true);
            }
        }
        #endregion

        #region 序列化

        [SerializeField]
        bool touchEnabled;

        public Graphic onSourceImage;

        public Graphic offSourceImage;
        
        [SerializeField]
        private bool isOn = true;
        
        [SerializeField]
        private ToggleButtonGroup group;
        #endregion

        #region UI 事件

        [Serializable]
        public class ToggleClickedEvent : UnityEvent<bool>
        {
        }

        [SerializeField]
        private ToggleClickedEvent toggleClickEvent = new ToggleClickedEvent();
        #endregion

        protected ToggleButton()
        {
        }
        
        protected override void OnEnable()
        {
            base.OnEnable();
            // Passing false keeps the serialized group field and only re-registers, notifying the
            // group if this toggle starts on.
            SetToggleGroup(group, false);
        }

        protected override void OnDisable()
        {
            // Unregisters but leaves the group field set, so the next OnEnable rejoins the same
            // group.
            SetToggleGroup(null, false);
            base.OnDisable();
        }

        #region UI 事件

        public ToggleClickedEvent onToggleClick
        {
            get { return toggleClickEvent; }
            set { toggleClickEvent = value; }
        }

        /// <summary>
        /// base fires onClick first; the group may override the flip, and the event reports the
        /// resulting state. Example: clicking the only toggle that is on, in a group without
        /// toggle-off, sets false, the setter forces true, and the event receives true.
        /// </summary>
        public override void OnPointerClick(PointerEventData eventData)
        {
            if (!TouchEnabled)
                return;

            base.OnPointerClick(eventData);
            IsOn = !IsOn;
            toggleClickEvent.Invoke(IsOn);
        }

        #endregion

        /// <summary>
        /// Fires the toggle event with false only if this toggle was on, so members already off
        /// stay silent.
        /// </summary>
        public void TurnOffByGroup()
        {
            if (IsOn)
            {
                toggleClickEvent.Invoke(false);
            }
            IsOn = false;
        }

        public void SyncDisplay()
        {
            if (onSourceImage != null)
            {
                onSourceImage.gameObject.SetActive(IsOn);
            }
            if (offSourceImage != null)
            {
                offSourceImage.gameObject.SetActive(!IsOn);
            }
        }

        /// <summary>
        /// Always leaves the current group first, so repeating the same group never registers
        /// twice. The registration test parses as newGroup != null &amp;&amp; (IsActive() |
        /// setMemberValue), so the Group setter registers even an inactive toggle.
        /// </summary>
        private void SetToggleGroup(ToggleButtonGroup newGroup, bool setMemberValue)
        {
            // Sometimes IsActive returns false in OnDisable so don't check for it.
            // Rather remove the toggle too often than too little.
            if (group != null)
                group.UnregisterToggle(this);

            // At runtime the group variable should be set but not when calling this method from OnEnable or OnDisable.
            // That's why we use the setMemberValue parameter.
            if (setMemberValue)
                group = newGroup;

            // Only register to the new group if this Toggle is active.
            if (newGroup != null && IsActive() | setMemberValue)
            {                
                newGroup.RegisterToggle(this);
                // If we are in a new group, and this toggle is on, notify group.
                // Note: Don't refer to group as it may be different now if
                // setMemberValue was not allowed.
                // Note: the group setter can also cause a NotifyToggleOn
                if (isOn)
                    newGroup.NotifyToggleOn(this);
            }
        }

        /// <summary>
        /// 设置toggle状态
        /// </summary>
        /// <param name="isOn"> toggle是否开启</param>
        public void SetToggle(bool isOn)
        {
            // The event receives the requested value, which can differ from IsOn when the group
            // forces the toggle back on.
            IsOn = isOn;
            onToggleClick.Invoke(isOn);
        }

    }

    [AddComponentMenu("UI/Toggle Button Group")]
    public class ToggleButtonGroup : UIBehaviour
    {
        #region 序列化

        /// <summary>
        /// When true, AnyTogglesOn always reports true and NotifyToggleOn never forces a toggle on,
        /// so a group may have none on.
        /// </summary>
        [SerializeField]
        private bool isAllowToggleOff;        
        #endregion

        #region UI 事件

        [Serializable]
        public class ToggleGroupClickedEvent : UnityEvent<ToggleButton>
        {
        }

        public ToggleGroupClickedEvent onToggleClick
        {
            get { return toggleGroupClickEvent; }
            set { toggleGroupClickEvent = value; }
        }

        [SerializeField]
        private ToggleGroupClickedEvent toggleGroupClickEvent = new ToggleGroupClickedEvent();

        #endregion
        
        private List<ToggleButton> toggles = new List<ToggleButton>();

        /// <summary>
        /// Set when a toggle joins; GetToggles then re-sorts the list in place by sibling index.
        /// </summary>
        private bool dirty;

        protected ToggleButtonGroup()
        { }
        
        protected override void Awake()
        {
            base.Awake();
            // If no registered toggle is on, GetOnToggle gives null, which matches no member.
            // NotifyToggleOn then turns every member off and, unless toggle-off is allowed,
            // switches the first one in the list on.
            ToggleButton onT = GetOnToggle();
            NotifyToggleOn(onT);
        }

        public List<ToggleButton> GetToggles()
        {
            if (dirty)
            {
                toggles.Sort((t1, t2) => { return t1.transform.GetSiblingIndex() - t2.transform.GetSiblingIndex(); });
                dirty = false;
            }
            return toggles;
        }

        /// <summary>
        /// When the given toggle is already on, each TurnOffByGroup setter call still finds a
        /// toggle on, so no member forces itself back on.
        /// </summary>
        public void NotifyToggleOn(ToggleButton toggle)
        {
            bool anyon = false;
            for (int i = 0; i < toggles.Count; i++)
            {
                if (toggles[i] == toggle)
                {
                    anyon = true;
                    toggleGroupClickEvent.Invoke(toggle);
                }
                else
                {
                    toggles[i].TurnOffByGroup();
                }
            }

            if (!anyon && toggles.Count > 0 && !isAllowToggleOff)
            {
                // This is the first toggle in list order, which matches sibling order only if
                // GetToggles has sorted the list since the last registration.
                toggles[0].IsOn = true;
            }
        }

        public void UnregisterToggle(ToggleButton toggle)
        {
            if (toggles.Contains(toggle))
                toggles.Remove(toggle);
        }

        public void RegisterToggle(ToggleButton toggle)
        {
            if (!toggles.Contains(toggle))
            {
                dirty = true;
                toggles.Add(toggle);
            }
        }

        public bool AnyTogglesOn()
        {
            return isAllowToggleOff ? true : toggles.Find(x => x.IsOn) != null;
        }

        public ToggleButton GetOnToggle()
        {
            for(int i=0; i<toggles.Count; i++)
            {
                if (toggles[i].IsOn)
                {
                    return toggles[i];
                }
            }
            return null;
        }
    }
}
