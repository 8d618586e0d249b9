/*
 * Converts between metric and imperial distance, speed, mass and time units, and between degrees,
 * radians and compass bearing. Each conversion is a plain multiplication or division by the
 * constants at the top. The pace helpers return 0 for a zero speed instead of dividing by it, and
 * the m/s versions route through the km/h or mph ones. HoursToHoursMinutesConverter formats
 * fractional hours as localized hour-and-minute text through Vernacular's Catalog, using two
 * private helpers that round to whole minutes first.
 */
using System;
using Vernacular;

namespace bellalio
{
	public static class UnitConversions
	{
		public const double METERS_PER_MILE = 1609.344;
		public const double FEET_PER_METER = 3.28084;
		public const double INCHES_PER_METER = 39.3701;
		public const double INCHES_PER_CM = 0.393701;
		public const double CM_PER_INCH = 2.54;
		public const double MILES_PER_METER = 0.0006213711922373339;
		/// <summary>
		/// These carry float literals, but 1000, 60 and 3600 are exact as floats, so the double
		/// values stay exact.
		/// </summary>
		public const double METERS_PER_KM = 1000.0f;
		public const double MINUTES_PER_HOUR = 60.0f;
		public const double SECONDS_PER_HOUR = 3600.0f;
		public const double MILLISECONDS_PER_SECOND = 1000.0f;
		public const double MILLISECONDS_PER_MINUTE = 1000.0 * 60.0;
		public const double MILLISECONDS_PER_HOUR = 1000.0 * 60.0 * 60.0;
		public const double LBS_PER_KG = 2.20462;

		// meters per second to kilometers per hour
		public static double MPStoKPH (double mps)
		{
			// e.g. 10 m/s * 3600 / 1000 = 36 km/h.
			return ((mps * SECONDS_PER_HOUR) / METERS_PER_KM);
		}

		// meters per second to miles per hour
		public static double MPStoMPH (double mps)
		{
			// e.g. 10 m/s gives about 22.37 mph.
			return (mps * MILES_PER_METER * SECONDS_PER_HOUR);
		}

		// miles per hour to meters per second
		public static double MPHtoMPS (double mph)
		{
			// e.g. 60 mph * 1609.344 / 3600 = 26.8224 m/s.
			return (mph * METERS_PER_MILE / SECONDS_PER_HOUR);
		}
		
		public static double metersToMiles (double meters)
		{
			return meters * MILES_PER_METER;
		}
		
		public static double metersToKilometers (double meters)
		{
			return meters / 1000.0f;
		}
		
		public static double KilometersToMeters (double km)
		{
			return km * 1000.0f;
		}
		
		public static double milesToMeters (double miles)
		{
			return miles * METERS_PER_MILE;
		}
		
		public static double metersToFeet (double meters)
		{
			return meters * FEET_PER_METER;
		}

		public static double kilometersToMiles (double km)
		{
			// Goes through meters: 5 km gives about 3.107 miles.
			return km * MILES_PER_METER * 1000;
		}

		public static double MillisecondsToHours (double milliseconds)
		{
			return milliseconds / MILLISECONDS_PER_HOUR; 
		}
		
		public static double MillisecondsToMinutes (double milliseconds)
		{
			return milliseconds / MILLISECONDS_PER_MINUTE; 
		}

		public static double MillisecondsToSeconds (double milliseconds)
		{
			return milliseconds / MILLISECONDS_PER_SECOND; 
		}

		// take a speed in kph and convert it to pace (seconds per kilometer)
		public static double KPHToSecondsPerKilometer (double kph)
		{
			// A zero speed returns 0 instead of infinity; e.g. 12 km/h gives 3600 / 12 = 300 s per
			// km.
			return kph == 0.0
				? 0.0
				: UnitConversions.SECONDS_PER_HOUR / kph;
		}

		// take a speed in mph and convert it to pace (seconds per mile)
		public static double MPHToSecondsPerMile (double mph)
		{
			return mph == 0.0
				? 0.0
				: UnitConversions.SECONDS_PER_HOUR / mph;
		}

		// take a speed in meters per second and convert it to pace (seconds per kilometer)
		public static double MPSToSecondsPerKilometer (double mps)
		{
			// e.g. 2.5 m/s is 9 km/h, giving 400 s per km.
			return mps == 0.0
				? 0.0
				: KPHToSecondsPerKilometer (MPStoKPH (mps));
		}

		// take a speed in meters per second and convert it to pace (seconds per mile)
		public static double MPStoSecondsPerMile (double mps)
		{
			return mps == 0.0
				? 0.0
				: MPHToSecondsPerMile (MPStoMPH (mps));
		}

		public static double LbsToKg (double weight)
		{
			// e.g. 220.462 lb gives 100 kg.
			return weight / LBS_PER_KG;
		}

		public static double KgToLbs (double mass)
		{
			return mass * LBS_PER_KG;
		}

		public static double DegreesToRadians (double degrees)
		{
			const double degreesToRadians = Math.PI / 180.0;
			return degreesToRadians * degrees;
		}


		public static double RadiansToDegrees (double radians)
		{
			const double radiansToDegrees = 180.0 / Math.PI;
			return radiansToDegrees * radians;
		}

		public static double RadiansToBearing (double radians)
		{
			// e.g. 0 radians gives -90, wrapped to 270; pi/2 gives 180; pi gives 90.
			double degreeBearing = -(90.0 + RadiansToDegrees (radians));
			// At most one 360 is added, so the result lies in [0, 360) only for angles above -450
			// and up to 270 degrees; exactly -450 yields 360.
			return degreeBearing < 0.0 ? degreeBearing + 360.0 : degreeBearing;
		}
			
		/// <summary>
		/// value must box a double, since the unboxing cast throws for a boxed int or float; e.g.
		/// 1.75 gives "1h 45m", and with split true "1 h 45 m", before localization.
		/// </summary>
		public static string HoursToHoursMinutesConverter (object value, bool split = false)
		{
			string hourAbbreviation = split ? Catalog.GetString (" h", "hour abbreviation") : Catalog.GetString ("h", "hour abbreviation");
			string minuteAbbreviation = split ? Catalog.GetString (" m", "minute abbreviation") : Catalog.GetString ("m", "minute abbreviation");
			return String.Format ("{0}{1} {2}{3}", HoursFromTime ((double)value), hourAbbreviation, MinutesFromTime ((double)value), minuteAbbreviation);
		}

		static int HoursFromTime (double hours)
		{
			// Hours come from the rounded minute total so they agree with MinutesFromTime: 1.999 h
			// rounds to 120 minutes, giving 2 h 0 m rather than 1 h 60 m.
			int h = (int)Math.Floor (Math.Round (hours * MINUTES_PER_HOUR) / MINUTES_PER_HOUR);
			return h;
		}
		
		static int MinutesFromTime (double hours)
		{
			double totalMinutes = Math.Round (hours * MINUTES_PER_HOUR);
			// Minutes left after whole hours: 105 rounded minutes give 105 - 60 = 45.
			int m = (int)(totalMinutes - Math.Floor (totalMinutes / MINUTES_PER_HOUR) * MINUTES_PER_HOUR);
			return m;
		}

		public static float DistanceInMetersFromSteps (int steps)
		{
			// Multiplies by a fixed length per step: 1000 steps give 804.67 m.
			return (float)((double)steps * 0.80467);
		}

	}
}
