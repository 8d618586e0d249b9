/*
 * Carries one snapshot of a console's workout values in public fields and flattens them into a
 * dictionary keyed by ConsoleField. TreadmillBasicInfo extends both the fields and the dictionary
 * with treadmill values.
 */
using Android.Bluetooth;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using System.Collections.Generic;

namespace BleConnectionManager
{
    public class EquipmentBasicInfo
    {
        public double grade;
        public double avgGrade;
        public double distanceMeters;
        public double warmupDistanceMeters;
        public double cooldownDistanceMeters;

        public double runningTimeSeconds;
        public double warmupTimeSeconds;
        public double cooldownTimeSeconds;

        public double watts;
        public double calories;
        public double warmupCalories;
        public double cooldownCalories;
        /// <summary>
        /// Holds the system mode as a plain int, so ToDict boxes an int here and not a
        /// ConsoleSystemMode.
        /// </summary>
        public int mode;

        /// <summary>
        /// Stays null until something assigns it, and ToDict then stores null under
        /// ConsoleField.Pulse.
        /// </summary>
        public ConsolePulse pulse;

        public EquipmentBasicInfo()
        {
          
        }

        /// <summary>
        /// Each key goes in with Add on a fresh dictionary, so no key repeats. Being virtual, it
        /// lets a subclass call it first and then add its own entries. Every value is boxed as a
        /// double, except the int mode and the ConsolePulse, so a reader must unbox with the
        /// matching type: for example, (double)dict[ConsoleField.Grade].
        /// </summary>
        public virtual Dictionary<ConsoleField, object> ToDict()
        {
            Dictionary<ConsoleField, object> dict = new Dictionary<ConsoleField, object>();
            dict.Add(ConsoleField.Grade, grade);
            dict.Add(ConsoleField.Distance, distanceMeters);
            dict.Add(ConsoleField.WarmupDistance, warmupDistanceMeters);
            dict.Add(ConsoleField.CooldownDistance, cooldownDistanceMeters);
            dict.Add(ConsoleField.RunningTime, runningTimeSeconds);
            dict.Add(ConsoleField.WarmupTime, warmupTimeSeconds);
            dict.Add(ConsoleField.CooldownTime, cooldownTimeSeconds);
            dict.Add(ConsoleField.Calories, calories);
            dict.Add(ConsoleField.WarmupCalories, warmupCalories);
            dict.Add(ConsoleField.CooldownCalories, cooldownCalories);
            dict.Add(ConsoleField.SystemMode, mode);
            dict.Add(ConsoleField.Pulse, pulse);

            return dict;
        }
    }
}
