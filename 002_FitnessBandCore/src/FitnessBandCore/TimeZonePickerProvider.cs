using System;
using System.Collections.Generic;
using bellalio;

namespace FitnessBandCore
{
    public class TimeZonePickerProvider : PickerProvider
    {
        private List<IfitTimeZone> timeZones;

        public TimeZonePickerProvider()
        {
            timeZones = IfitTimeZone.SupportedTimeZones();
        }

        public int StartTimeZoneHourOffset { get; set; }

        public override int GetComponentCount()
        {
            return 1;
        }

        public override int GetRowCount(int component)
        {
            return timeZones.Count;
        }

        public override String GetTitleForRow(int component, int row)
        {
            return timeZones[row].Name;
        }

        public override int GetStartingIndexForComponent(int component)
        {
            return IndexOfTimeZone(StartTimeZoneHourOffset);
        }

        private int IndexOfTimeZone(int hourOffset)
        {
            List<IfitTimeZone> timeZones = IfitTimeZone.SupportedTimeZones();
            for (int i = 0; i < timeZones.Count; i++)
            {
                if (hourOffset == timeZones[i].HourOffset)
                {
                    return (i);
                }
            }

            return (-1);
        }

        public IfitTimeZone TimeZoneAtRow(int row)
        {
            return timeZones[row];
        }

        public override string GetFormatForComponent (int component)
        {
            return null;
        }
    }
}
