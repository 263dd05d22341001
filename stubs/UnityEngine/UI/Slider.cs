// Stands in for UnityEngine.UI.Slider: a value between min and max.

namespace UnityEngine.UI
{
	public class Slider : Selectable
	{
		public float minValue;
		public float maxValue = 1f;
		[SerializeField] float m_Value;

		public float value
		{
			get { return m_Value; }
			set { m_Value = Mathf.Clamp(value, minValue, maxValue); }
		}
	}
}
