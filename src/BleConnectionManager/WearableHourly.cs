/*
 * Models hourly totals. Each WearableHour is a totals record tagged with an hour indicator, and
 * WearableHours collects them for one date and renders them as a Markdown section.
 */
using System.Collections.Generic;

namespace BleConnectionManager
{
    public class WearableHour : WearableTotals
    {
        public int hourIndicator;

        public WearableHour()
        {

        }

        public override string FormattedString()
        {
            return string.Format("hour:{0} {1}", hourIndicator, base.FormattedString());
        }
    }

    public class WearableHours : WearableBaseData
    {
        public List<WearableHour> hours;
        public int day; //current last hour response day
        public int month; //current last hour response month
        public int year; //current last hour response year

        public WearableHours()
        {
            // The list starts empty, so hours can be appended and Markdown works before any hour
            // has been added.
            hours = new List<WearableHour>();
        }

        public override string Markdown()
        {
            string returnString = "## Hour Results:\n\n###Date: " + month + "/" + day + "/" + year + "\n\n";
            for (int count = 0; count < hours.Count; count++)
            {
                // The heading number is the position in the list, not hourIndicator.
                returnString += "#### Hour " + count + ":\n\n" + hours[count].MarkdownNoTitle() + "\n\n";
            }
            return returnString;
        }
    }
}
