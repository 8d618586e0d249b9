/*
 * Date and time helpers of the app: Unix time (UTC seconds, or milliseconds) to and from DateTime,
 * the first and last second of a day in the phone's time zone, day/week/month arithmetic, and the
 * birthday string of the user's profile. A DateTime of unspecified kind counts as local time.
 */
using System;
using System.Globalization;

namespace bellalio
{
	public static class DateTimeUtils
	{
		public const int SECONDS_PER_HOUR = 3600;
		public const int HoursInDay = 24;

		private const string BirthdayFormat = "yyyy-MM-dd";
		private static readonly DateTime UnixEpoch = new DateTime (1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

		public static int DateTimeToUnixTime (this DateTime date)
		{
			return (int)Math.Floor ((date.ToUniversalTime () - UnixEpoch).TotalSeconds);
		}

		public static long DateTimeToUnixTimeMilli (DateTime date)
		{
			return (long)Math.Floor ((date.ToUniversalTime () - UnixEpoch).TotalMilliseconds);
		}

		// the returned time is UTC
		public static DateTime UnixTimeToDateTime (this int unixTime)
		{
			return UnixEpoch.AddSeconds (unixTime);
		}

		public static DateTime UnixTimeMilliToDateTime (double unixTimeMilli)
		{
			return UnixEpoch.AddMilliseconds (unixTimeMilli);
		}

		public static int UnixTimeNow ()
		{
			return DateTimeToUnixTime (DateTime.UtcNow);
		}

		private static DateTime ToLocal (DateTime date)
		{
			return date.Kind == DateTimeKind.Utc ? date.ToLocalTime () : date;
		}

		// local midnight that starts the (local) day of date
		public static DateTime BeginningOfDayDateTime (DateTime date)
		{
			return DateTime.SpecifyKind (ToLocal (date).Date, DateTimeKind.Local);
		}

		// last second of the (local) day of date
		public static DateTime EndOfDayDateTime (DateTime date)
		{
			return BeginningOfDayDateTime (date).AddDays (1).AddSeconds (-1);
		}

		public static int BeginningOfDayLocal (this DateTime date)
		{
			return DateTimeToUnixTime (BeginningOfDayDateTime (date));
		}

		public static int EndOfDayLocal (this DateTime date)
		{
			return DateTimeToUnixTime (EndOfDayDateTime (date));
		}

		public static bool IsSameDate (DateTime date1, DateTime date2)
		{
			return ToLocal (date1).Date == ToLocal (date2).Date;
		}

		public static bool IsTodayLocal (this int unixTime)
		{
			return IsSameDate (UnixTimeToDateTime (unixTime), DateTime.Now);
		}

		public static DateTime Max (DateTime date1, DateTime date2)
		{
			return date1 > date2 ? date1 : date2;
		}

		public static DateTime DatePlusDays (this DateTime date, int days)
		{
			return date.AddDays (days);
		}

		public static DateTime DatePlusWeeks (DateTime date, int weeks)
		{
			return date.AddDays (7 * weeks);
		}

		public static DateTime DatePlusMonths (DateTime date, int months)
		{
			return date.AddMonths (months);
		}

		// e.g. "Wednesday, June 10"
		public static string WkdayMonthDay (DateTime date)
		{
			return date.ToString ("dddd, MMMM d");
		}

		// The profile's birthday is a date ("1990-05-12", or with a time as the web sends it); the
		// date is taken as written, without a time-zone shift. MinValue when there is none.
		public static DateTime BirthdayParse (string birthday)
		{
			DateTime date;
			if (DateTime.TryParse (birthday, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal, out date)
				|| DateTime.TryParse (birthday, CultureInfo.CurrentCulture, DateTimeStyles.AdjustToUniversal, out date)) {
				return date.Date;
			}
			return DateTime.MinValue;
		}

		public static string BirthdayToString (DateTime birthday)
		{
			return birthday.ToString (BirthdayFormat, CultureInfo.InvariantCulture);
		}
	}
}
