/*
 * Holds a device clock reading as separate fields, with the year kept as an offset from 2000, and
 * renders it as text or Markdown.
 */
using System;

namespace BleConnectionManager
{
    public class WearableTime : WearableBaseData
    {
        public int day;
        public int month;
        public int year;
        public int hour;
        public int minute;
        public int second;

        public WearableTime() : base()
        {
        }

        public static WearableTime FromDateTime(DateTime date)
        {
            WearableTime ret = new WearableTime();
            ret.day = date.Day;
            ret.month = date.Month;
            // Years are stored relative to 2000, so 2000 + N becomes N, and years before 2000 give
            // negative values.
            ret.year = date.Year - 2000;
            ret.hour = date.Hour;
            ret.minute = date.Minute;
            ret.second = date.Second;
            return ret;
        }

        public string FormattedString()
        {
            // Adds 2000 back and prints month before day, with two-digit padded parts and a
            // four-digit year.
            return String.Format("{0:D2}/{1:D2}/{2:D4} {3:D2}:{4:D2}:{5:D2}", month, day, 2000+year, hour, minute, second);
        }

        public override string Markdown()
        {
            string resultsString = "### Time Results\n\n"+
                                   "* Date: "+day+"\n"+
                                   "* Month: "+month+"\n"+
                                   "* Year: "+(2000+year)+"\n"+
                                   "* Hour: "+(hour)+"\n"+
                                   "* Minute: "+(minute)+"\n"+
                                   "* Second: "+(second);
            return resultsString;
        }
    }
}
