/*
 * Supplies the fixed set of time zones accepted by the fitness service's requests as display names
 * with whole-hour offsets from UTC, built fresh on every call.
 */
using System.Collections.Generic;

namespace bellalio
{
	/// <summary>
	/// Used for requests that require a timezone
	/// </summary>
	public class FenrevioTimeZone
	{
		/// <summary>
		/// HourOffset is an int, so zones with half-hour or quarter-hour offsets cannot be
		/// represented.
		/// </summary>
		public FenrevioTimeZone(string name, int hourOffset)
		{
			this.Name = name;
			this.HourOffset = hourOffset;
		}
		
		/// <summary>
		/// The "pretty" name of the timezone
		/// </summary>
		/// <value>The name.</value>
		public string Name { get; set; }
		/// <summary>
		/// The hour offset.
		/// </summary>
		/// <value>The hour offset.</value>
		public int HourOffset { get; set; }
	
		/// <summary>
		/// Returns a list of supported timezones that can be used in fenreVio requests.
		/// </summary>
		/// <returns>The time zones.</returns>
		public static List<FenrevioTimeZone> SupportedTimeZones() {
			// The zones are ordered by offset from -10 to +12, with one zone per offset and no
			// entry for -2 or -1. A new list is returned on every call, so callers may change it
			// freely.
			List<FenrevioTimeZone> zones = new List<FenrevioTimeZone>();
			zones.Add(new FenrevioTimeZone("Hawaii Standard Time", -10));
			zones.Add(new FenrevioTimeZone("Alaska Standard Time", -9));
			zones.Add(new FenrevioTimeZone("Pacific Standard Time", -8));
			zones.Add(new FenrevioTimeZone("Mountain Standard Time", -7));
			zones.Add(new FenrevioTimeZone("Central Standard Time", -6));
			zones.Add(new FenrevioTimeZone("Eastern Standard Time", -5));
			zones.Add(new FenrevioTimeZone("Atlantic Standard Time", -4));
			zones.Add(new FenrevioTimeZone("Brazil Eastern Time", -3));
			zones.Add(new FenrevioTimeZone("Western European Time", 0));
			zones.Add(new FenrevioTimeZone("Central European Time", 1));
			zones.Add(new FenrevioTimeZone("Eastern European Time", 2));
			zones.Add(new FenrevioTimeZone("Moscow Standard Time", 3));
			zones.Add(new FenrevioTimeZone("Gulf Standard Time", 4));
			zones.Add(new FenrevioTimeZone("Pakistan Lahore Time", 5));
			zones.Add(new FenrevioTimeZone("Bangladesh Standard Time", 6));
			zones.Add(new FenrevioTimeZone("Vietnam Standard Time", 7));
			zones.Add(new FenrevioTimeZone("Chinese Standard Time", 8));
			zones.Add(new FenrevioTimeZone("Japan Standard Time", 9));
			zones.Add(new FenrevioTimeZone("Australia Eastern Time", 10));
			zones.Add(new FenrevioTimeZone("Soloman Standard Time", 11));
			zones.Add(new FenrevioTimeZone("New Zealand Standard Time", 12));
			return zones;		
		}
	}
}
