/*
 * Holds one set of equipment readings and renders them as a one-line summary or a Markdown block,
 * both showing runningTime as minutes and seconds.
 */
using System;

namespace BleConnectionManager
{
    /// <summary>
    /// Equipment info class. Contains all equipment info.
    /// </summary>
    public class EquipmentInfo : WearableBaseData
    {
        public double kph;
        public double runningTime;
        public double distance;
        public double incline;
        public double resistance;
        public double calories;

        public EquipmentInfo()
        {
        }

        /// <summary>
        /// runningTime is treated as seconds: it is rounded, then split into minutes and
        /// zero-padded seconds, e.g. 125.4 gives 2:05. Math.Round rounds halves to even, so 60.5
        /// gives 60, shown as 1:00.
        /// </summary>
        public String FormattedString()
        {
            return String.Format("{0:0.00} kph, {1:0.00} distance, {2}:{3:D2} time, {4:0.00} resistance, {5:0.00} incline, {6:0.00} cals", 
                this.kph, this.distance, (int)Math.Round(this.runningTime) / 60, (int)Math.Round(this.runningTime) % 60, this.resistance, this.incline, this.calories);
        }

        /// <summary>
        /// Unlike FormattedString, values other than calories use default number formatting;
        /// calories show one decimal.
        /// </summary>
        public override string Markdown()
        {
            string result = "### Equipment Results\n\n" +
                            "* Kph: " + this.kph + "\n" +
                            "* Distance: " + this.distance + "\n" +
                            "* Time: " + (int)Math.Round(this.runningTime) / 60 + ":" + String.Format("{0:D2}", (int)Math.Round(this.runningTime) % 60) + "\n" +
                            "* Resistance: " + this.resistance + "\n" +
                            "* Incline: " + this.incline + "\n" +
                            "* Cals: " + String.Format("{0:0.0}", this.calories)
                ;

            return result;
        }
    }
}
