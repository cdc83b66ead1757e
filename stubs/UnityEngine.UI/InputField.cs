// Stand-in for UnityEngine.UI.InputField: setting text raises onValueChanged when it changes and shows it in the
// text component; ActivateInputField gives it the focus and DeactivateInputField takes the focus away, raising
// onEndEdit. No keyboard is read.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class InputField : Selectable
    {
        [Serializable]
        public class SubmitEvent : UnityEvent<string> { }

        [Serializable]
        public class OnChangeEvent : UnityEvent<string> { }

        [SerializeField] protected Text m_TextComponent;
        [SerializeField] private int m_CharacterLimit = 0;
        [SerializeField] private bool m_MultiLine = false;
        [SerializeField] private SubmitEvent m_OnEndEdit = new SubmitEvent();
        [SerializeField] private OnChangeEvent m_OnValueChanged = new OnChangeEvent();
        [SerializeField] protected string m_Text = string.Empty;

        private bool m_AllowInput;

        public bool isFocused
        {
            get { return m_AllowInput; }
        }

        public SubmitEvent onEndEdit
        {
            get { return m_OnEndEdit; }
            set { m_OnEndEdit = value; }
        }

        public OnChangeEvent onValueChanged
        {
            get { return m_OnValueChanged; }
            set { m_OnValueChanged = value; }
        }

        public string text
        {
            get { return m_Text; }
            set { SetText(value); }
        }

        private void SetText(string value)
        {
            if (this.text == value)
                return;
            if (value == null)
                value = "";
            value = value.Replace("\0", string.Empty);
            if (!m_MultiLine)
                value = value.Replace("\n", "").Replace("\t", "");

            // Unity's field also filters the characters through its content-type validation here;
            // this stub keeps every character.
            m_Text = m_CharacterLimit > 0 && value.Length > m_CharacterLimit ? value.Substring(0, m_CharacterLimit) : value;

            m_OnValueChanged.Invoke(m_Text);
            UpdateLabel();
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            if (m_Text == null)
                m_Text = string.Empty;
            UpdateLabel();
        }

        protected override void OnDisable()
        {
            DeactivateInputField();
            base.OnDisable();
        }

        // 把文字显示到文本组件上
        private void UpdateLabel()
        {
            if (m_TextComponent != null)
                m_TextComponent.text = m_Text;
        }

        public void ActivateInputField()
        {
            if (m_TextComponent == null || !IsActive() || !IsInteractable())
                return;
            // Unity's field takes the focus on its next update, so isFocused turns true a frame
            // later; here it turns true at once.
            m_AllowInput = true;
        }

        public void DeactivateInputField()
        {
            if (!m_AllowInput)
                return;
            m_AllowInput = false;
            m_OnEndEdit.Invoke(m_Text);
        }
    }
}
