/*
 * Results container for a time stress test: delay and year/month/day statistics, packet counts,
 * notes and the collected WearableTime samples, rendered together as Markdown.
 */
using System;
using System.Collections.Generic;

namespace BleConnectionManager
{
    public class TimeStressTestResults : WearableBaseData
    {
        public int NumberOfGetTimes;

        public double MinDelay;
        public double MaxDelay;
        public double AvgDelay;

        public double AvgYear;
        public double AvgMonth;
        public double AvgDay;

        public int MinYear;
        public int MaxYear;

        public int MinMonth;
        public int MaxMonth;

        public int MinDay;
        public int MaxDay;

        /// <summary>
        /// Counts samples whose date came back as 0/0/0; it is shown as its own note only when
        /// non-zero.
        /// </summary>
        public int NumDateAllZero;

        public int NumPacketsSent;
        public int NumPacketsReturned;

        public List<string> Notes = new List<string>();
        public List<WearableTime> Times = new List<WearableTime>();

        public TimeStressTestResults()
        {
            // Min fields start at their type's maximum so the first sample always replaces them;
            // Max fields keep the default 0.
            MinDelay = double.MaxValue;

            MinYear = Int32.MaxValue;
            MinMonth = Int32.MaxValue;
            MinDay = Int32.MaxValue;
        }

        public override string Markdown()
        {
            string result = "### Time Stress Test Results:\n";
            foreach (string note in Notes)
            {
                result += "\n* " + note;
            }

            if (NumDateAllZero > 0)
            {
                result += "\n* date was 0/0/0 " + NumDateAllZero + " times";
            }

            result += "\n\n**Stats min/avg/max:**\n";
            result += string.Format("\n* {0:0.00}/{1:0.00}/{2:0.00} Delay", MinDelay, AvgDelay, MaxDelay);
            // Year, month and day use default formatting, so the double averages may print many
            // decimals while the min and max print as integers.
            result += string.Format("\n* {0}/{1}/{2} Year", MinYear, AvgYear, MaxYear);
            result += string.Format("\n* {0}/{1}/{2} Month", MinMonth, AvgMonth, MaxMonth);
            result += string.Format("\n* {0}/{1}/{2} Day", MinDay, AvgDay, MaxDay);
            // Reports NumberOfGetTimes, the number of GetTime() calls.
            result += string.Format("\n* {0} GetTime() calls", NumberOfGetTimes);

            result += "\n\n### Times:\n";
            // Each collected sample is appended using its own Markdown.
            foreach (WearableTime time in Times)
            {
                result += "\n" + time.Markdown();
            }

            return result;
        }
    }
}
