/*
 * Abstract base for activity totals from the wearable: calories, steps and distance split by
 * activity, and heart rate. The current and offset totals subclasses share these fields and
 * renderers unchanged. Markdown is the heading followed by MarkdownNoTitle, so callers can print
 * the same list under their own heading.
 */
using System;

namespace BleConnectionManager
{
    public abstract class WearableTotals : WearableBaseData
    {
        public int caloriesConsumed;
        public int caloriesBurned;

        /// <summary>
        /// stepsTotal is stored as given; nothing here computes it from the per-activity counts,
        /// and distance has no cycle or other split.
        /// </summary>
        public int stepsTotal;
        public int stepsWalk;
        public int stepsRun;
        public int stepsCycle;
        public int stepsOther;

        public int distanceMetersTotal;
        public int distanceMetersWalk;
        public int distanceMetersRun;

        public int heartRateBpm;
        public WearableTotals() : base()
        {
        }

        /// <summary>
        /// Virtual so a subclass can extend the one-line form; neither subclass overrides it.
        /// </summary>
        public virtual string FormattedString()
        {
            return String.Format("caloriesConsumed:{0} caloriesBurned:{1} stepsTotal:{2} stepsWalk:{3} stepsRun:{4} stepsCycle:{5} stepsOther:{6} distanceMetersTotal:{7} distanceMetersWalk:{8} distanceMetersRun:{9} heartRateBpm:{10}", caloriesConsumed, caloriesBurned, stepsTotal, stepsWalk, stepsRun, stepsCycle, stepsOther, distanceMetersTotal, distanceMetersWalk, distanceMetersRun, heartRateBpm);
        }

        public override string Markdown()
        {
            string resultsString = "## Totals Results" +
                                    MarkdownNoTitle();
            return resultsString;
        }

        public override string MarkdownNoTitle()
        {
            // Starts with a blank line so the list follows a heading directly, whether the
            // built-in one or a caller's.
            string resultsString = "\n\n" +
                                    "* Calories Consumed: " + caloriesConsumed + "\n" +
                                    "* Calories Burned: " + caloriesBurned + "\n" +
                                    "* Steps Total: " + stepsTotal + "\n" +
                                    "* Steps Walked: " + stepsWalk + "\n" +
                                    "* Steps Ran: " + stepsRun + "\n" +
                                    "* Steps Cycled: " + stepsCycle + "\n" +
                                    "* Steps Other: " + stepsOther + "\n" +
                                    "* Distance Meters Totals: " + distanceMetersTotal + "\n" +
                                    "* Distance Meters Walk: " + distanceMetersWalk + "\n" +
                                    "* Distance Meters Run: " + distanceMetersRun + "\n" +
                                    "* Heart Rate BPM: " + heartRateBpm;
            return resultsString;
        }
    }
}
