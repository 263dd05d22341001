// Stands in for UnityEngine.UI.Slider: a value between min and max; a change calls onValueChanged.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public class Slider : Selectable
	{
		[Serializable]
		public class SliderEvent : UnityEvent<float> { }

		public float minValue;
		public float maxValue = 1f;
		[SerializeField] float m_Value;
		public SliderEvent onValueChanged = new SliderEvent();

		public float value
		{
			get { return m_Value; }
			set
			{
				float v = Mathf.Clamp(value, minValue, maxValue);
				if (v == m_Value)
					return;
				m_Value = v;
				onValueChanged.Invoke(v);
			}
		}
	}
}
