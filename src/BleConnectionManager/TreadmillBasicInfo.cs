/*
 * Adds a treadmill's speed and vertical gain to the shared console snapshot, and writes them into
 * the dictionary the base class builds.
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
    public class TreadmillBasicInfo : EquipmentBasicInfo
    {
        public double kph;
        public double verticalMetersGain;
        public double verticalMetersNet;

        public TreadmillBasicInfo()
        {
         
        }

        public override Dictionary<ConsoleField, object> ToDict()
        {
            Dictionary<ConsoleField, object> dict = base.ToDict();
            // These writes use the indexer rather than Add, so a key the base had already set
            // would be overwritten instead of throwing.
            dict[ConsoleField.Kph] = kph;
            dict[ConsoleField.VerticalMetersGain] = verticalMetersGain;
            dict[ConsoleField.VerticalMetersNet] = verticalMetersNet;

            return dict;
        }
    }
}
