/*
 * Static helpers that validate email and promo-code strings and format numbers, dates and ordinals
 * for display.
 */
using System;
using System.Text.RegularExpressions;
using System.Globalization;

namespace FitnessBandCore
{
	public class StringUtils
	{
		public StringUtils ()
		{
		}

		/// <summary>
		/// The local part is either a quoted string or allowed characters with no leading, doubled
		/// or trailing dot. The domain must start and end alphanumeric and end in letters.
		/// </summary>
		public static readonly string EMAIL_PATTERN = @"^(?!\.)(""([^""\r\\]|\\[""\r\\])*""|([-a-z0-9!#$%&'*+/=?^_`{|}~]|(?<!\.)\.)*)(?<!\.)@[a-z0-9][\w\.-]*[a-z0-9]\.[a-z][a-z\.]*[a-z]$";
		/// <summary>
		/// The pattern is four hyphen-separated groups of four letters. It is unanchored, so
		/// IsMatch succeeds when the groups appear anywhere within a longer string.
		/// </summary>
		public static readonly string PROMO_CODE_PATTERN = @"([a-z|A-Z]{4})-([a-z|A-Z]{4})-([a-z|A-Z]{4})-([a-z|A-Z]{4})";

		public static bool ValidEmail (string email)
		{
			Regex regex = new Regex (EMAIL_PATTERN, RegexOptions.IgnoreCase); 
			bool isMatch = regex.IsMatch (email); 
			return isMatch;
		}

		public static bool ValidPromoCode (string code)
		{
			Regex regex = new Regex (PROMO_CODE_PATTERN, RegexOptions.IgnoreCase); 
			bool isMatch = regex.IsMatch (code); 
			return isMatch;
		}

		public static string FormatInt (int num)
		{
			// n0 adds group separators and no decimals in the current culture, e.g. 12345 becomes
			// "12,345" in en-US.
			return string.Format ("{0:n0}", num);
		}

		public static string FormatFloat (float num)
		{
			// The float is rounded to a whole number, e.g. 1234.6 becomes "1,235".
			return string.Format ("{0:n0}", num);
		}

		public static bool IsUrl (string str)
		{
			// The ordinal comparison is case-sensitive: "https" matches, "HTTP" does not.
			if (str.StartsWith ("http", StringComparison.Ordinal))
				return true;
			return false;
		}

		public static string MonthDayTimeFormat (DateTime date, string locale=null)
		{
			// let's use the current "locale"
			CultureInfo locDateTimeCulture = null;
			// A null culture makes ToString use the current culture.
			if (!string.IsNullOrEmpty (locale))  {
				locDateTimeCulture = CultureInfo.CreateSpecificCulture (locale);
			}

			DateTime now = DateTime.Now;
			bool isTwelveHourClock = BusinessLayer.Instance.GetFitnessBandSetting ().IsTwelveHourClock;
			string str = String.Empty;

			// Compares against the local date, so only today's timestamps get the "Today" prefix.
			if (now.Year == date.Year && now.Month == date.Month && now.Day == date.Day) {
				str = Vernacular.Catalog.GetString ("Today", "Used to show that a given date is today. ie. \"Aug 15 12:30 pm\" -> \"Today 12:30 pm\" if the actual current date is Aug 15.");
				if (isTwelveHourClock) {
					str += date.ToString (" h:mm", locDateTimeCulture);
				} else {
					str += date.ToString (" HH:mm", locDateTimeCulture); 
				}
			} else if (isTwelveHourClock) {
				str = date.ToString ("MMM d h:mm", locDateTimeCulture);
			} else {
				str = date.ToString ("MMM d HH:mm", locDateTimeCulture);
			}

			if (isTwelveHourClock) {
				// Both branches get the lowercased designator, giving e.g. "Today 3:05 pm" or "Aug
				// 15 3:05 pm".
				str += date.ToString (" tt", locDateTimeCulture).ToLower ();
			}

			return str;
		}

		public static string ConvertCardinalNumberToOrdinalString (int num)
		{
			// Zero and negatives come back as plain digits.
			if (num <= 0)
				return num.ToString ();

			// The endings 11 to 13 take "th", so 112 gives "112th" rather than "112nd".
			switch (num % 100) 
			{
			case 11:
			case 12:
			case 13:
				return num + "th";
			}

			// Otherwise the last digit decides, so 22 gives "22nd" and 101 gives "101st".
			switch (num % 10) 
			{
			default:
				return num + "th";
			case 1:
				return num + "st";
			case 2:
				return num + "nd";
			case 3:
				return num + "rd";

			}
		}

	}
}
