/*
 * Converts times and counts to int seconds; int products overflow, e.g. WeeksToSeconds above 3550
 * weeks.
 */
namespace UTNotifications
{
	public sealed class TimeUtils
	{
		/// <summary>
		/// Negative for past times; measured against local DateTime.Now and truncated toward zero.
		/// </summary>
		public static int ToSecondsFromNow(System.DateTime dateTime)
		{
			return (int) (dateTime - System.DateTime.Now).TotalSeconds;
		}

		public static int MinutesToSeconds(int minutes)
		{
			return minutes * 60;
		}

		public static int HoursToSeconds(int hours)
		{
			return hours * 60 * 60;
		}

		public static int DaysToSeconds(int days)
		{
			return days * 24 * 60 * 60;
		}

		public static int WeeksToSeconds(int weeks)
		{
			return weeks * 7 * 24 * 60 * 60;
		}
	}
}
