// Stand-in for Unity's UI components (Image, Text, Slider, Toggle, ToggleGroup, InputField, CanvasScaler) and
// UnityEvent. They hold their values; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) => listeners.Add(call);
        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in listeners.ToArray()) call(arg0);
        }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Image : Behaviour
    {
        public Color color = Color.white;
        public Sprite sprite;
        public RectTransform rectTransform => (RectTransform)transform;
    }

    public class Text : Behaviour
    {
        public string text = "";
        public int fontSize = 14;
    }

    public class Slider : Behaviour
    {
        [SerializeField] private float m_Value;
        public UnityEvent<float> onValueChanged = new UnityEvent<float>();

        /// <summary>Kept between 0 and 1; a change calls onValueChanged.</summary>
        public float value
        {
            get => m_Value;
            set
            {
                float v = Mathf.Clamp01(value);
                if (v == m_Value) return;
                m_Value = v;
                onValueChanged.Invoke(v);
            }
        }
    }

    /// <summary>A left click flips it. In a group, switching it on switches the others off, and the one that is on stays on.</summary>
    public class Toggle : Behaviour, EventSystems.IPointerClickHandler
    {
        [SerializeField] private bool m_IsOn;
        private ToggleGroup m_Group;
        public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();

        public ToggleGroup group
        {
            get => m_Group;
            set
            {
                m_Group?.toggles.Remove(this);
                m_Group = value;
                m_Group?.toggles.Add(this);
            }
        }

        public bool isOn
        {
            get => m_IsOn;
            set
            {
                if (value == m_IsOn || (!value && m_Group != null)) return;
                m_IsOn = value;
                if (value && m_Group != null)
                {
                    foreach (Toggle other in m_Group.toggles.ToArray()) if (other != this && other.m_IsOn) other.SwitchOff();
                }
                onValueChanged.Invoke(value);
            }
        }

        private void SwitchOff()
        {
            m_IsOn = false;
            onValueChanged.Invoke(false);
        }

        public void OnPointerClick(EventSystems.PointerEventData eventData)
        {
            if (eventData.pointerId == -1) isOn = !isOn;
        }
    }

    /// <summary>Toggles of which at most one is on; once one is on, none can be switched off.</summary>
    public class ToggleGroup : Behaviour
    {
        internal readonly List<Toggle> toggles = new List<Toggle>();
    }

    public class InputField : Behaviour
    {
        public string text = "";
        public UnityEvent<string> onEndEdit = new UnityEvent<string>();
    }

    public class CanvasScaler : Behaviour
    {
        public Vector2 referenceResolution = new Vector2(800, 600);
    }
}
