/*
 * Holds a workout summary from a wearable, with start and end times, totals, average and maximum
 * speed, and per-minute speed and heart-rate lists, and renders it as a Markdown bullet list.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BleConnectionManager
{
    public class WearableWorkout : WearableBaseData
    {
        public int startYear;
        public int startMonth;
        public int startDay;
        public int startHour;
        public int startMinute;
        public int startSecond;

        public int endYear;
        public int endMonth;
        public int endDay;
        public int endHour;
        public int endMinute;
        public int endSecond;

        public int totalSteps;
        public int totalDistance;
        public int totalCaloriesBurned;

        public double averageSpeedKph;
        public double maxSpeedKph;
        public List<double> kphByMinute;
        public List<int> bpmByMinute;

        public WearableWorkout()
        {
        }

        public override string Markdown()
        {
            string markdown = "### Workout Results: ";

            // D2 sets a minimum of two digits, so a four-digit year prints in full while month 3
            // prints as 03.
            markdown += string.Format("\n* start: {0:D2}/{1:D2}/{2:D2} {3:D2}:{4:D2}:{5:D2}", startMonth, startDay, startYear, startHour, startMinute, startSecond);
            markdown += string.Format("\n* end: {0:D2}/{1:D2}/{2:D2} {3:D2}:{4:D2}:{5:D2}", endMonth, endDay, endYear, endHour, endMinute, endSecond);

            markdown += "\n* steps: " + totalSteps;
            markdown += "\n* distance: " + totalDistance;
            markdown += "\n* cals burned: " + totalCaloriesBurned;

            // Doubles use default formatting, so the decimal separator and digit count follow the
            // current culture and value.
            markdown += "\n* average kph: " + averageSpeedKph;
            markdown += "\n* max kph: " + maxSpeedKph;

            markdown += "\n" + "\n" + "* minute breakdown below:";

            // When either list is null, no minute lines are written, although the breakdown
            // heading above still appears.
            if (kphByMinute != null && bpmByMinute != null)
            {
                // Runs to the length of the longer list. For example, with 3 speeds and 5 heart
                // rates, the last two lines hold only the bpm part, with a leading space.
                for (int i = 0; (i < kphByMinute.Count) || (i < bpmByMinute.Count); i++)
                {
                    markdown += "\n* ";

                    if (i < kphByMinute.Count)
                        markdown += kphByMinute[i] + " kph";
                    
                    if (i < bpmByMinute.Count)
                        markdown += " " + bpmByMinute[i] + " bpm";

                }
            }

            return markdown;
        }


    }
}
