/*
 * Supplies a single-column picker of heart-rate measuring intervals from 1 to 60 minutes. The
 * constructor fills a list that maps rows to minutes for titles and lookups.
 */
using System.Collections.Generic;

namespace FitnessBandCore
{
    public class HeartRateIntervalPickerProvider : PickerProvider
    {
        List<int> heartRateIntervals;
        public HeartRateIntervalPickerProvider():base()
        {
            heartRateIntervals = new List<int>();
            // Here i runs from 1 to 60, so row r holds r+1 minutes: row 0 is 1 minute and row 59
            // is 60.
            for(int i = 1; i < 61; i++)
            {
                heartRateIntervals.Add(i);
            }
        }

        public override int GetComponentCount()
        {
            return 1;
        }

        public override int GetRowCount(int component)
        {
            return heartRateIntervals.Count;
        }

        public override string GetTitleForRow(int component, int row)
        {
            return heartRateIntervals[row] + " minutes";
        }

        public override int GetStartingIndexForComponent(int component)
        {
           // Returns the value stored at the component's position, so for the single component 0
           // it returns 1.
           return heartRateIntervals[component] ;
        }

        public override string GetFormatForComponent(int component)
        {
            return "{0} minutes";
        }

        /// <summary>
        /// Converts a selected row back to minutes, so row 4 gives 5. Rows outside 0 to 59 throw
        /// from the list indexer.
        /// </summary>
        public int HeartRateIntervalAtRow(int row)
        {
            return heartRateIntervals[row];
        }
    }
}
