/*
 * Represents one day's totals tagged with its calendar date; the text and Markdown forms put
 * month/day/year in front of the base totals output.
 */
namespace BleConnectionManager
{
    public class WearableDay : WearableTotals
    {
        public int month;
        public int day;
        public int year;
        public int weekday;

        public bool foundHours;

        public WearableDay()
        {
            foundHours = false;
        }

        public override string FormattedString()
        {
            return string.Format("{0}/{1}/{2} {3}", month, day, year, base.FormattedString());
        }

        public override string Markdown()
        {
            // Numbers are written without padding, e.g. month 3, day 7 and year 24 give "3/7/24".
            string returnString = "#### Day: " + month + "/" + day + "/" + year;
            returnString += "\n" + base.MarkdownNoTitle();
            return returnString;
        }
    }
}
