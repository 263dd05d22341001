// Stands in for UnityEngine.Behaviour: a component that can be enabled and disabled.
using System;

namespace UnityEngine
{
	public class Behaviour : Component
	{
		[SerializeField] bool m_Enabled = true;
		/// OnEnable was sent and OnDisable not yet.
		[NonSerialized] internal bool live;

		public bool enabled
		{
			get { return m_Enabled; }
			set
			{
				if (m_Enabled == value)
					return;
				m_Enabled = value;
				if (go != null && go.activeInHierarchy)
				{
					if (value)
						Enable();
					else
						Disable();
				}
			}
		}
		public bool isActiveAndEnabled { get { return live; } }

		internal override void Activate() { if (m_Enabled) Enable(); }
		internal override void Deactivate() { if (live) Disable(); }
		internal virtual void Enable() { live = true; }
		internal virtual void Disable() { live = false; }
	}
}
