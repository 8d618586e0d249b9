/*
 * Converts between metric and imperial units for distance, length and weight. Each method
 * multiplies its argument by one fixed factor, and no input is checked, so negative, zero or NaN
 * values pass straight through.
 */
#region Using
using System;
#endregion

namespace FitnessBandCore
{
    public class Converter
    {
        /// <summary>
        /// Each factor in a pair is rounded on its own, so a round trip is not exact:
        /// FeetToMeters(1) gives 0.3048, and MetersToFeet of that gives 0.99998784.
        /// </summary>
        public static readonly double FEET_TO_METERS_CONVERSION = 0.3048;
        public static readonly double METERS_TO_FEET_CONVERSION = 3.2808;
        public static readonly double MILES_TO_METERS_CONVERSION = 1609.2694;
        public static readonly double METERS_TO_MILES_CONVERSION = 0.0006214;
        public static readonly double KG_TO_LB_CONVERSION = 2.20462;
        public static readonly double LB_TO_KG_CONVERSION = 0.453592;
        public static readonly double CM_TO_IN_CONVERSION = 0.393701;
        public static readonly double IN_TO_CM_CONVERSION = 2.54;

        /// <summary>
        /// For example, 2 miles gives 2 × 1609.2694 = 3218.5388 meters.
        /// </summary>
        public static double MilesToMeters(double miles)
        {
            return miles * MILES_TO_METERS_CONVERSION;
        }

        public static double MetersToMiles(double meters)
        {
            return meters * METERS_TO_MILES_CONVERSION;
        }

        public static double FeetToMeters(double feet)
        {
            return feet * FEET_TO_METERS_CONVERSION;
        }

        public static double MetersToFeet(double meters)
        {
            return meters * METERS_TO_FEET_CONVERSION;
        }

        public static double KgToLbs(double kg)
        {
            return kg * KG_TO_LB_CONVERSION;
        }

        public static double LbsToKg(double lbs)
        {
            return lbs * LB_TO_KG_CONVERSION;
        }

        public static double CmToIn(double cm)
        {
            return cm * CM_TO_IN_CONVERSION;
        }

        /// <summary>
        /// For example, 12 inches gives 30.48 cm.
        /// </summary>
        public static double InToCm(double inch)
        {
            return inch * IN_TO_CM_CONVERSION;
        }
    }
}
