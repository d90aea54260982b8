// Stand-in for Unity Analytics (UnityEngine.Analytics), for the .NET build: a custom event is
// printed as one line "Analytics: <name> {key=value, ...}" on Console.Out instead of being sent.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Analytics {
	public enum AnalyticsResult { Ok }

	public static class Analytics {
		public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData) {
			var values = eventData == null ? "" : string.Join(", ", eventData.Select(p => p.Key + "=" + p.Value));
			Console.Out.WriteLine("Analytics: " + customEventName + " {" + values + "}");
			return AnalyticsResult.Ok;
		}
	}
}
