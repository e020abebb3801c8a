/*
 * Wraps FlurryAnalytics calls in static methods for starting a session, logging plain, timed and
 * parameterized events, and ending timed events. Parameters arrive as parallel key and value
 * arrays, which are turned into a dictionary before logging.
 */
using UnityEngine;
using System.Collections.Generic;
using Prime31;

public class AnalyticsController : MonoBehaviour
{

		public static void startSession ()
		{
				FlurryAnalytics.startSession ("YOUR_FLURRY_API_KEY", false);
				ProdDebug.Log ("Analytics Session Started", LogMode.Prod);
		}

		public static void endSession ()
		{
		}

		public static void LogEvent (string eventId)
		{
				FlurryAnalytics.logEvent (eventId, false);
		}
		
		/// <summary>
		/// With isTimed set to true, the event stays open until EndTimedEvent is called with the
		/// same eventId.
		/// </summary>
		public static void LogEvent (string eventId, bool isTimed)
		{
				FlurryAnalytics.logEvent (eventId, isTimed);
		}
		
		public static void LogEventWithDictionary (string eventId, string[] keys, string[] values)
		{
				FlurryAnalytics.logEvent (eventId, getDictionaryFromStringArrays (keys, values), false);
		}
		
		public static void EndTimedEvent (string eventId)
		{
				FlurryAnalytics.endTimedEvent (eventId);
		}
		
		/// <summary>
		/// Ends the timed event; the parameters were given when it started.
		/// </summary>
		public static void EndTimedEvent (string eventId, string[] keys, string[] values)
		{
				FlurryAnalytics.endTimedEvent (eventId);
		}

		public static void LogEventWithDictionary (string eventId, string[] keys, string[] values, bool timed)
		{
				FlurryAnalytics.logEvent (eventId, getDictionaryFromStringArrays (keys, values), timed);
		}
		
		/// <summary>
		/// Pairs the keys with the values by index. A key without a matching value, because values
		/// is null or shorter, gets the key itself as its value. A duplicate key makes
		/// Dictionary.Add throw, and a null keys array throws on Length.
		/// </summary>
		private static Dictionary<string, string> getDictionaryFromStringArrays (string[] keysStringArray, string[] valuesStringArray)
		{
				Dictionary<string, string> dictionaryAdded = new Dictionary<string, string> ();
				for (int iter = 0; iter < keysStringArray.Length; iter++) {
						string value = (valuesStringArray != null && iter < valuesStringArray.Length) ? valuesStringArray [iter] : keysStringArray [iter];
						dictionaryAdded.Add (keysStringArray [iter], value);
				}
				return dictionaryAdded;
		}
}
