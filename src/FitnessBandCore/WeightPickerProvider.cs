/*
 * One-column weight pickers in kilograms (metric) or pounds (imperial). Each takes a starting
 * weight in kilograms and reports the pick in kilograms through WeightPickerCallbacks. ShowFives
 * switches a subclass between one row per unit and one row per five units. Row count, titles,
 * starting index and the row-to-weight mapping all read it, so after ToggleFives the picker's rows
 * and selection have to be read again to stay consistent. The imperial subclass converts in both
 * directions through Converter.
 */
using System;
using FitnessBandCore;

namespace FitnessBandCore
{
    public abstract class WeightPickerProvider : PickerProvider
    {
        /// <summary>
        /// May be null; the picked weight is then computed but not reported.
        /// </summary>
        public WeightPickerCallbacks Callbacks;

        public WeightPickerProvider() : base() { }

        public WeightPickerProvider(WeightPickerCallbacks callbacks)
        {
            Callbacks = callbacks;
            // Only this constructor assigns ShowFives, and false is also the bool default.
            ShowFives = false;
        }

        public double InitialWeightKg { get; set; }

        public bool ShowFives { get; set; }

        public override int GetComponentCount()
        {
            return 1;
        }

        public void ToggleFives()
        {
            ShowFives = !ShowFives;
        }

        public abstract void SelectedWeightAtRow(int row);
    }

    public class MetricWeightPickerProvider : WeightPickerProvider
    {
        public MetricWeightPickerProvider() : base() { }

        public MetricWeightPickerProvider(WeightPickerCallbacks callbacks) : base(callbacks) { }

        public override int GetStartingIndexForComponent(int component)
        {
            if (ShowFives)
            {
                // Rounds first, then integer-divides. For example, 72.6 kg becomes 73, which is
                // row 14 in fives mode and displays as 70 kg.
                return (int)Math.Round(InitialWeightKg) / 5;
            }
            return (int)Math.Round(InitialWeightKg);
        }

        public override int GetRowCount(int component) 
        {
            if (ShowFives) {
                // e.g., number of rows needed for even multiples of 5 up to 230 
                return(47);
            }
            // Whole-unit mode covers 0–230 kg in 231 rows. Fives mode uses 47 rows for 0, 5, …,
            // 230.
            return(231);
        }

        public override String GetTitleForRow(int component, int row) 
        {
            if (ShowFives) {
                // Fives mode shows row*5, so row 14 displays "70 kg".
                return(String.Format(GetFormatForComponent(component), row * 5));
            }
            return(String.Format(GetFormatForComponent(component), row));
        }

        public override String GetFormatForComponent(int component) 
        {
            return("{0} kg");
        }

        public override void SelectedWeightAtRow(int row)
        {
            double weightKg = 0.0;
            if (ShowFives) {
                // The reported weight equals the shown value. Row 14 in fives mode gives 70 kg;
                // row 73 in whole-unit mode gives 73 kg.
                weightKg = row*5;
            }
            else {
                weightKg = row;
            }
            if (Callbacks != null)
                Callbacks.WeightPickedKg(weightKg);
        }
    }

    public class ImperialWeightPickerProvider : WeightPickerProvider 
    {
        public ImperialWeightPickerProvider() : base() { }

        public ImperialWeightPickerProvider(WeightPickerCallbacks callbacks) : base(callbacks) { }

        public override int GetStartingIndexForComponent(int component)
        {
            if (ShowFives)
            {
                // Converts kilograms to pounds and rounds before dividing by five, so the index is
                // in pound steps.
                return (int)Math.Round(Converter.KgToLbs(InitialWeightKg)) / 5;
            }
            return (int)Math.Round(Converter.KgToLbs(InitialWeightKg));
        }

        public override int GetRowCount(int component) 
        {
            if (ShowFives) {
                // e.g., number of rows needed for even multiples of 5 up to 500 
                return(101);
            }
            // Whole-unit mode covers 0–500 lbs in 501 rows. Fives mode uses 101 rows for 0, 5, …,
            // 500.
            return(501);
        }

        public override String GetTitleForRow(int component, int row) 
        {
            if (ShowFives) {
                return(String.Format(GetFormatForComponent(component), row * 5));
            }
            return(String.Format(GetFormatForComponent(component), row));
        }

        public override String GetFormatForComponent(int component) 
        {
            return("{0} lbs");
        }

        public override void SelectedWeightAtRow(int row)
        {
            double weightKg = 0.0;
            if (ShowFives) {
                // The pounds shown on the row are converted back to kilograms, so the reported
                // weight is generally not a whole number of kilograms.
                weightKg = Converter.LbsToKg(row*5);
            }
            else {
                weightKg = Converter.LbsToKg(row);
            }
            if (Callbacks != null)
                Callbacks.WeightPickedKg(weightKg);
        }

    }
}
