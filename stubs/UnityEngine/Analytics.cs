// Stands in for UnityEngine.Analytics.AnalyticsEvent: records the custom events it is given.
using System.Collections.Generic;

namespace UnityEngine.Analytics
{
	public enum AnalyticsResult { Ok, NotInitialized, AnalyticsDisabled }

	public static class AnalyticsEvent
	{
		/// Every event sent since the last EngineHost.Reset: its name and data (null when none).
		public static readonly List<KeyValuePair<string, IDictionary<string, object>>> sent = new List<KeyValuePair<string, IDictionary<string, object>>>();

		static AnalyticsEvent() { EngineHost.onReset += sent.Clear; }

		public static AnalyticsResult Custom(string _eventName) { return Custom(_eventName, null); }
		public static AnalyticsResult Custom(string _eventName, IDictionary<string, object> _eventData)
		{
			sent.Add(new KeyValuePair<string, IDictionary<string, object>>(_eventName, _eventData));
			return AnalyticsResult.Ok;
		}
	}
}
