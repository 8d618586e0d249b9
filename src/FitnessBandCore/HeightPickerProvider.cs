/*
 * Two-column height pickers, one per unit system. Each takes a starting height in meters and
 * reports the picked height in meters through HeightPickerCallbacks. The abstract base fixes the
 * column count at two and holds the callbacks and InitialHeightMeters. The metric subclass shows
 * whole meters then centimeters; the imperial one shows feet then inches and converts through
 * Converter. A UI reads row counts, titles and starting indexes from a subclass, then passes the
 * two selected row indexes to SelectedHeight. In both subclasses those indexes are the values
 * shown on the rows.
 */
using System;
using Android.Graphics;
using FitnessBandCore;

namespace FitnessBandCore
{
    // centimeters (metric), inches (imperial)
    public abstract class HeightPickerProvider : PickerProvider
    {
        /// <summary>
        /// May be null; SelectedHeight then computes the height but reports it nowhere.
        /// </summary>
        public HeightPickerCallbacks Callbacks;
        public HeightPickerProvider() : base() { }

        public HeightPickerProvider(HeightPickerCallbacks callbacks)
        {
            Callbacks = callbacks;
        }

        public double InitialHeightMeters { get; set; }

        public override int GetComponentCount()
        {
            return 2;
        }

        public abstract void SelectedHeight(int major, int minor);
    }

    public class MetricHeightPickerProvider : HeightPickerProvider 
    {
        public MetricHeightPickerProvider() : base() { }

        public MetricHeightPickerProvider(HeightPickerCallbacks callbacks) : base(callbacks) { }

        public override int GetStartingIndexForComponent(int component) 
        {
            switch (component) {
                case 0:
                    // Whole meters by truncation. For 1.5 m, column 0 gets row 1 and column 1 gets
                    // (int)(150.0) % 100 = 50.
                    return((int)InitialHeightMeters);
                case 1:
                    return((int)(InitialHeightMeters * 100) % 100);
                default:
                    return(0);
            }
        }

        public override int GetRowCount(int component) 
        {
            switch (component) {
                case 0:
                    // Meter rows are 0–3 and centimeter rows 0–99.
                    return(4);
                case 1:
                    return(100);
                default:
                    return(0);
            }
        }

        public override String GetTitleForRow(int component, int row) 
        {
            // The row index is the displayed number. For example, component 1 row 7 gives "7 "
            // plus the localized centimeter abbreviation.
            return(String.Format(GetFormatForComponent(component), row));
        }

        public override String GetFormatForComponent(int component) 
        {
            switch (component) {
                case 0:
                    return("{0} " + FitnessBandCore.Vernacular.Catalog.GetString("m", "meters abbreviation"));
                case 1:
                    return("{0} " + FitnessBandCore.Vernacular.Catalog.GetString("cm", "centimeters abbreviation"));
                default:
                    return(String.Empty);
            }
        }

        public override void SelectedHeight(int m, int cm)
        {
            // Recombines as (m*100 + cm)/100. For example, m = 1 and cm = 50 gives 1.5 m.
            double heightMeters = ((double)m * 100 + (double)cm) / 100;
            if (Callbacks != null)
                Callbacks.HeightPickedMeters(heightMeters);
        }
    }

    public class ImperialHeightPickerProvider : HeightPickerProvider 
    {

        public ImperialHeightPickerProvider() : base() { }

        public ImperialHeightPickerProvider(HeightPickerCallbacks callbacks) : base(callbacks) { }

        public override int GetStartingIndexForComponent(int component)
        {
            // Converts meters to centimeters, then to inches, and truncates to whole inches before
            // splitting. If the conversion gives 70.9, that becomes 70 in, which is row 5 for feet
            // and row 10 for inches.
            int heightIn = (int)Converter.CmToIn(InitialHeightMeters * 100);
            switch (component) {
                case 0:
                    return(heightIn / 12);
                case 1:
                    return(heightIn % 12);
                default:
                    return(0);
            }
        }

        public override int GetRowCount(int component) 
        {
            switch (component) {
                case 0:
                    // Feet rows are 0–9 and inch rows 0–11.
                    return(10);
                case 1:
                    return(12);
                default:
                    return(0);
            }
        }

        public override String GetTitleForRow(int component, int row) 
        {
            return(String.Format(GetFormatForComponent(component), row));
        }

        public override String GetFormatForComponent(int component) 
        {
            switch (component) {
                case 0:
                    return("{0} " + FitnessBandCore.Vernacular.Catalog.GetString("ft", "feet abbreviation"));
                case 1:
                    return("{0} " + FitnessBandCore.Vernacular.Catalog.GetString("in", "inches abbreviation"));
                default:
                    return(String.Empty);
            }
        }

        public override void SelectedHeight(int ft, int inches)
        {
            // Combines into total inches (5 ft 10 in is 70), converts to centimeters and divides
            // by 100 to get meters.
            int tmpIn = (ft * 12) + inches;
            double heightMeters = Converter.InToCm(tmpIn) / 100;
            if (Callbacks != null)
                Callbacks.HeightPickedMeters(heightMeters);
        }
    }
}
