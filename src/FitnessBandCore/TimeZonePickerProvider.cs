/*
 * One-column picker over FenrevioTimeZone.SupportedTimeZones, which are loaded once in the
 * constructor and shown by Name. The starting row is the first zone whose HourOffset equals
 * StartTimeZoneHourOffset. TimeZoneAtRow maps a chosen row back to its zone.
 */
using System;
using System.Collections.Generic;
using bellalio;

namespace FitnessBandCore
{
    public class TimeZonePickerProvider : PickerProvider
    {
        private List<FenrevioTimeZone> timeZones;

        public TimeZonePickerProvider()
        {
            timeZones = FenrevioTimeZone.SupportedTimeZones();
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
            // This local shadows the field and comes from a fresh call. The index matches the
            // displayed rows only while both calls list zones in the same order.
            List<FenrevioTimeZone> timeZones = FenrevioTimeZone.SupportedTimeZones();
            for (int i = 0; i < timeZones.Count; i++)
            {
                // Compares whole-hour ints and the first match wins. Zones sharing an offset all
                // lead to the earliest one, and the default offset of 0 selects the first
                // zero-offset zone.
                if (hourOffset == timeZones[i].HourOffset)
                {
                    return (i);
                }
            }

            // Returns -1 when no zone has the requested offset.
            return (-1);
        }

        public FenrevioTimeZone TimeZoneAtRow(int row)
        {
            // Has no bounds check; an out-of-range row throws from the list indexer.
            return timeZones[row];
        }

        public override string GetFormatForComponent (int component)
        {
            return null;
        }
    }
}
