// Stand-in for Prime31's Flurry analytics plug-in: it prints each session start and event.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.StandIn;

namespace Prime31
{
	public static class FlurryAnalytics
	{
		/// <summary>
		/// apiKey is ignored here; the real plug-in starts a Flurry session with it.
		/// </summary>
		public static void startSession(string apiKey, bool enableLogging = false)
		{
			Engine.Out.WriteLine("Flurry: session started");
		}

		public static void logEvent(string eventName, bool isTimed)
		{
			Engine.Out.WriteLine("Flurry: event " + eventName + (isTimed ? " (timed)" : ""));
		}

		public static void logEvent(string eventName, Dictionary<string, string> parameters, bool isTimed)
		{
			Engine.Out.WriteLine("Flurry: event " + eventName + " {" + string.Join(", ", parameters.Select(p => p.Key + "=" + p.Value)) + "}" + (isTimed ? " (timed)" : ""));
		}

		public static void endTimedEvent(string eventName)
		{
			Engine.Out.WriteLine("Flurry: end " + eventName);
		}
	}
}
