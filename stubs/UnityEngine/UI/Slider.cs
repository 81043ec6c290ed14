// Stand-in for UnityEngine.UI.Slider: a value kept within [minValue, maxValue], onValueChanged on each change.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Slider : Selectable
    {
        [System.Serializable]
        public class SliderEvent : UnityEvent<float> { }

        [field: SerializeField] public SliderEvent onValueChanged { get; set; } = new SliderEvent();

        float m_MinValue = 0f;
        float m_MaxValue = 1f;
        float m_Value;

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

        public virtual float value
        {
            get { return m_Value; }
            set { Set(value); }
        }

        /// <summary>
        /// Only clamps; Unity's slider also rounds here when wholeNumbers is on, which this stub
        /// lacks.
        /// </summary>
        void Set(float input)
        {
            float v = System.Math.Min(System.Math.Max(input, m_MinValue), m_MaxValue);
            if (v == m_Value) return;
            m_Value = v;
            onValueChanged.Invoke(v);
        }
    }
}
