/*
 * Holds a list of per-day results and renders them as one Markdown section, appending each day's
 * own Markdown followed by a blank line.
 */
using System.Collections.Generic;

namespace BleConnectionManager
{
    public class WearableDailyDays : WearableBaseData
    {
        public List<WearableDay> days;
        public WearableDailyDays(){}

        public override string Markdown()
        {
            string total = "## Day Results:\n\n";

            // The constructor leaves days unassigned, so it must be set before Markdown is called.
            for (int count = 0; count < days.Count; count++)
            {
                total += days[count].Markdown() + "\n\n";
            }

            return total;
        }
    }
}
