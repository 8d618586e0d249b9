/*
 * Holds activity goals and the move-alert window for the wearable and renders them as a log line
 * or Markdown. Move time counts as enabled whenever its minute count is above zero, so no separate
 * flag is stored.
 */
using System;

namespace BleConnectionManager
{
    public class WearableGoal : WearableBaseData
    {
        /// <summary>
        /// Step goals are kept overall and per activity; nothing here makes the per-activity values
        /// add up to goalSteps.
        /// </summary>
        public int goalSteps;
        public int goalStepsWalk;
        public int goalStepsRun;
        public int goalStepsCycle;
        public int goalDistanceMeters;
        public int goalCaloriesConsumed;
        public int goalCaloriesBurned;
        /// <summary>
        /// Zero or a negative value means the move alert is off, as isMoveTimeEnabled reads it.
        /// </summary>
        public int moveTimeMinutes;
        /// <summary>
        /// The window's start and end are separate hour and minute values. Markdown pads only the
        /// minute, so hour 9 minute 5 shows as 9:05.
        /// </summary>
        public int moveAlertStartHour;
        public int moveAlertStartMinute;
        public int moveAlertEndHour;
        public int moveAlertEndMinute;

        public WearableGoal() : base()
        {
        }

        public bool isMoveTimeEnabled
        {
            get
            {
                return moveTimeMinutes > 0;
            }
        }

        public string FormattedString()
        {
            return String.Format("goalSteps:{0} goalStepsWalk:{1} goalStepsRun:{2} goalStepsCycle:{3} goalDistanceMeters:{4} goalCaloriesConsumed:{5} goalCaloriesBurned:{6} moveTimeMinutes:{7} moveAlertStartHour:{8} moveAlertStartMinute:{9} moveAlertEndHour:{10} moveAlertEndMinute:{11}", goalSteps, goalStepsWalk, goalStepsRun, goalStepsCycle, goalDistanceMeters, goalCaloriesConsumed, goalCaloriesBurned, moveTimeMinutes, moveAlertStartHour, moveAlertStartMinute, moveAlertEndHour, moveAlertEndMinute);
        }

        public override string Markdown()
        {
            string resultsString = "###Goal Results:\n" +
                                    "* Total Steps: " + goalSteps + "\n" +
                                    "* Walk Steps: " + goalStepsWalk + "\n" +
                                    "* Run Steps: " + goalStepsRun + "\n" +
                                    "* Cycle Steps: " + goalStepsCycle + "\n" +
                                    "* Distance(m): " + goalDistanceMeters + "\n" +
                                    "* Cals Consumed: " + goalCaloriesConsumed + "\n" +
                                    "* Cals Burned: " + goalCaloriesBurned + "\n" +
                                    "* Move Time Enabled: " + isMoveTimeEnabled  + "\n" + 
                                    "* Move Time Minutes: " + moveTimeMinutes + "\n" +
                                    "* Move Alert Start: " + moveAlertStartHour + ":" + String.Format("{0:D2}", moveAlertStartMinute) + "\n" +
                                    "* Move Alert End: " + moveAlertEndHour + ":" + String.Format("{0:D2}", moveAlertEndMinute);
            return resultsString;
        }
    }
}
