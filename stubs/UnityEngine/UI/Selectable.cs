// Stand-in for Unity's UnityEngine.UI.Selectable, Button, Slider, Scrollbar and InputField (the engine
// is not on this machine). They keep their values and raise their events; nothing is drawn.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour
    {
        public enum Transition
        {
            None,
            ColorTint,
            SpriteSwap,
            Animation
        }

        public bool interactable { get; set; } = true;

        public Transition transition { get; set; } = Transition.ColorTint;
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick
        {
            get { return m_OnClick; }
            set { m_OnClick = value; }
        }

        // A click counts only on an active, enabled and interactable button, as in Unity.
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (!enabled || !gameObject.activeInHierarchy || !interactable)
                return;
            m_OnClick.Invoke();
        }
    }

    public class Slider : Selectable
    {
        [Serializable]
        public class SliderEvent : UnityEvent<float>
        {
        }

        private float m_MinValue;
        private float m_MaxValue = 1f;
        private float m_Value;

        public SliderEvent onValueChanged { get; set; } = new SliderEvent();

        public float minValue
        {
            get { return m_MinValue; }
            set { m_MinValue = value; Set(m_Value); }
        }

        public float maxValue
        {
            get { return m_MaxValue; }
            set { m_MaxValue = value; Set(m_Value); }
        }

        // Kept within minValue..maxValue; onValueChanged is raised only when the value changes.
        public float value
        {
            get { return m_Value; }
            set { Set(value); }
        }

        private void Set(float input)
        {
            float newValue = Mathf.Clamp(input, m_MinValue, m_MaxValue);
            if (m_Value == newValue)
                return;
            m_Value = newValue;
            onValueChanged.Invoke(newValue);
        }
    }

    public class Scrollbar : Selectable
    {
        private float m_Value;

        public float value
        {
            get { return m_Value; }
            set { m_Value = Mathf.Clamp(value, 0f, 1f); }
        }
    }

    public class InputField : Selectable
    {
        [Serializable]
        public class SubmitEvent : UnityEvent<string>
        {
        }

        [SerializeField]
        private Text m_TextComponent;

        private string m_Text = string.Empty;

        public Text textComponent
        {
            get { return m_TextComponent; }
            set { m_TextComponent = value; }
        }

        public SubmitEvent onEndEdit { get; set; } = new SubmitEvent();

        // The text component shows the text, as Unity's label does while the field is not being edited.
        public string text
        {
            get { return m_Text; }
            set
            {
                m_Text = value ?? string.Empty;
                if (m_TextComponent != null)
                    m_TextComponent.text = m_Text;
            }
        }
    }
}
