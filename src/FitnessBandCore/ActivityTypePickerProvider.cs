/*
 * Supplies a one-column picker whose rows are the names of the activity list given to the
 * constructor. The list is stored by reference, so row counts and titles follow whatever that list
 * holds when the picker asks. InitialType picks the starting row by name, and GetTypeAtRow turns a
 * chosen row back into its activity.
 */
using System;
using System.Collections.Generic;
using bellalio;

namespace FitnessBandCore
{
    public class ActivityTypePickerProvider : PickerProvider
    {
        List<PossibleActivitiesResponse> ActivityTypes;

        public PossibleActivitiesResponse InitialType { get; set; }

        public ActivityTypePickerProvider(List<PossibleActivitiesResponse> activities)
        {
            ActivityTypes = activities;
        }

        public override int GetComponentCount()
        {
            return 1;
        }

        public override int GetRowCount(int component)
        {
            return ActivityTypes.Count;
        }

        public override String GetTitleForRow(int component, int row)
        {
            return ActivityTypes[row].name;
        }

        public override int GetStartingIndexForComponent(int component)
        {
            //return the initial state of Activity type
            for (int i = 0; i < ActivityTypes.Count; i++)
            {
                PossibleActivitiesResponse pActivity = ActivityTypes[i];
                // Matches by ordinal string equality on name and the first match wins. InitialType
                // must be set before this runs. If no name matches, the loop falls through to row
                // 0.
                if (pActivity.name.Equals(InitialType.name))
                {
                    return i;
                }
            }
            //this should never happen
            return 0;
        }

        public PossibleActivitiesResponse GetTypeAtRow(int row)
        {
            // Unlike GetTitleForRow, this checks bounds. It returns null for a missing list or a
            // row outside 0..Count-1, so callers must handle null.
            if (ActivityTypes == null || row >= ActivityTypes.Count || row < 0)
                return null;
            
            return ActivityTypes [row];
        }

        public override string GetFormatForComponent (int component)
        {
            return null;
        }
    }
}
