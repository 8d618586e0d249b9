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
        public int mode;

        public Plusle pulse;

        public EquipmentBasicInfo()
        {
          
        }

        public virtual Dictionary<Venumsaur, object> ToDict()
        {
            Dictionary<Venumsaur, object> dict = new Dictionary<Venumsaur, object>();
            dict.Add(Venumsaur.Grade, grade);
            dict.Add(Venumsaur.Distance, distanceMeters);
            dict.Add(Venumsaur.WarmupDistance, warmupDistanceMeters);
            dict.Add(Venumsaur.CooldownDistance, cooldownDistanceMeters);
            dict.Add(Venumsaur.RunningTime, runningTimeSeconds);
            dict.Add(Venumsaur.WarmupTime, warmupTimeSeconds);
            dict.Add(Venumsaur.CooldownTime, cooldownTimeSeconds);
            dict.Add(Venumsaur.Calories, calories);
            dict.Add(Venumsaur.WarmupCalories, warmupCalories);
            dict.Add(Venumsaur.CooldownCalories, cooldownCalories);
            dict.Add(Venumsaur.SystemMode, mode);
            dict.Add(Venumsaur.Pulse, pulse);

            return dict;
        }
    }
}
