// Stand-in for UnityEngine.UI.Toggle and ToggleGroup: setting isOn raises onValueChanged when the value changes;
// in a group, switching one toggle on switches the others off, and the last one on can't be switched off unless
// allowSwitchOff.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Toggle : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ToggleEvent : UnityEvent<bool> { }

        public ToggleEvent onValueChanged = new ToggleEvent();

        [SerializeField] private ToggleGroup m_Group;
        [SerializeField] private bool m_IsOn;

        public bool isOn
        {
            get { return m_IsOn; }
            set { SetValue(value, true); }
        }

        public ToggleGroup group
        {
            get { return m_Group; }
            set
            {
                Leave();
                m_Group = value;
                Join();
            }
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            Join();
        }

        protected override void OnDisable()
        {
            Leave();
            base.OnDisable();
        }

        // 启用的开关才在组里；开着的开关进组时把组里别的关掉
        private void Join()
        {
            if (m_Group == null || !IsActive())
                return;
            m_Group.Add(this);
            if (m_IsOn)
                m_Group.SwitchOthersOff(this, true);
        }

        private void Leave()
        {
            if (m_Group != null)
                m_Group.Remove(this);
        }

        internal void SetValue(bool value, bool notify)
        {
            if (m_IsOn == value)
                return;
            m_IsOn = value;
            if (m_Group != null && m_Group.IsActive() && IsActive())
            {
                if (m_IsOn)
                    m_Group.SwitchOthersOff(this, notify);
                else if (!m_Group.allowSwitchOff && !m_Group.AnyOn())
                    m_IsOn = true; // 组里最后一个开着的关不掉
            }
            // Unity also fades the toggle's check graphic in or out at this point; this stub has
            // no graphic to fade.
            if (notify)
                onValueChanged.Invoke(m_IsOn);
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left || !IsActive() || !IsInteractable())
                return;
            isOn = !isOn;
        }
    }

    public class ToggleGroup : UIBehaviour
    {
        [SerializeField] private bool m_AllowSwitchOff;

        // 组里启用着的开关
        private readonly List<Toggle> m_Members = new List<Toggle>();

        public bool allowSwitchOff
        {
            get { return m_AllowSwitchOff; }
            set { m_AllowSwitchOff = value; }
        }

        // 开始时：不许全关就恰好开着一个
        protected override void Start()
        {
            Toggle on = m_Members.Find(t => t.isOn);
            if (on == null && !m_AllowSwitchOff && m_Members.Count > 0)
            {
                on = m_Members[0];
                on.isOn = true;
            }
            if (on != null)
                SwitchOthersOff(on, true);
            base.Start();
        }

        internal void Add(Toggle toggle)
        {
            if (!m_Members.Contains(toggle))
                m_Members.Add(toggle);
        }

        internal void Remove(Toggle toggle)
        {
            m_Members.Remove(toggle);
        }

        internal bool AnyOn()
        {
            return m_Members.Exists(t => t.isOn);
        }

        internal void SwitchOthersOff(Toggle on, bool notify)
        {
            foreach (Toggle t in m_Members.ToArray())
            {
                if (t != on)
                    t.SetValue(false, notify);
            }
        }

        public void SetAllTogglesOff(bool sendCallback = true)
        {
            bool allow = m_AllowSwitchOff;
            m_AllowSwitchOff = true;
            foreach (Toggle t in m_Members.ToArray())
                t.SetValue(false, sendCallback);
            m_AllowSwitchOff = allow;
        }
    }
}
