/*
 * Stores a heart-rate log as a start date and time plus groups of readings, where each group has
 * its own op code, start time and interval. It renders the whole log as markdown with one line per
 * reading.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace BleConnectionManager
{
	public class WearableHeartRate : WearableBaseData
	{
		public int day, month, year;
		public int hour, minute;

		public int timeBetweenEntries;
		public int initialOpCode;

		public List<HeartRateGroup> heartRateGroups = new List<HeartRateGroup>();

		public WearableHeartRate()
		{
		}

		public override string Markdown()
		{
			StringBuilder builder = new StringBuilder();

			// Format:
			// month/day/year hour:minute
			builder.Append (String.Format ("## Heart Rate Results:\n\n" +
				"###Date: {0}/{1}/{2} {3}:{4}\n\n",
				month, day, year,
				hour, minute));

			builder.Append(String.Format(
				"\n* initialOpCode: {0}",initialOpCode));
			builder.Append(String.Format(
				"\n* timeBetweenEntries: {0}",timeBetweenEntries));

			heartRateGroups.ForEach (x => builder.Append("\n* ")
				.Append(x.ToString()));

			return builder.ToString ();
		}
	}

	public class HeartRateGroup
	{
		public int day, month, year;
		public int hour, minute;
		public HeartRateOpCode opCode;
		public int interval;
		public List<int> heartRates;

		public HeartRateGroup ()
		{
			heartRates = new List<int> ();
		}

		/// <summary>
		/// Copies only the date and op code from the parent; hour, minute and interval stay zero
		/// until set.
		/// </summary>
		public HeartRateGroup (WearableHeartRate wearableHeartRate,
			HeartRateOpCode opCode)
		{
			this.day = wearableHeartRate.day;
			this.month = wearableHeartRate.month;
			this.year = wearableHeartRate.year;
			this.opCode = opCode;
			heartRates = new List<int> ();
		}

		public override string ToString ()
		{

			StringBuilder builder = new StringBuilder ();
			builder.Append(String.Format(
				"\n\n**Op Code:** {0} {1}/{2}/{3} {4}:{5}" +
				"\n\n **Interval:** {6}" +
				"\n\n**Hour {7}** Heart Rates:\n\n",
				opCode, month,
				day, year,
				hour, minute,
				interval,
				hour));

			// Works on copies, so formatting leaves the group's own time fields unchanged.
			int tmpHour = hour, tmpMinute = minute;

			heartRates.ForEach (x => { 
				builder.Append(String.Format("{0}: {1}\n\n", tmpMinute, x));
				// The interval is in seconds and is divided with integer division, so 90 advances
				// one minute and anything under 60 advances none. With minute 50 and interval 300,
				// the readings show 50 and 55, then the minute wraps to 0 and a new hour heading
				// is printed; the hour itself keeps counting past 23.
				tmpMinute += interval/60;
				if(tmpMinute >= 60){
					tmpMinute %= 60;
					tmpHour++;
					builder.Append(String.Format(
						"\n\n**Hour {0}:** Heart Rates:\n\n",tmpHour));
				}
			});

			return builder.ToString ();
		}
	}

}
