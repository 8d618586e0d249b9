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

        public override Dictionary<Venumsaur, object> ToDict()
        {
            Dictionary<Venumsaur, object> dict = base.ToDict();
            dict[Venumsaur.Kph] = kph;
            dict[Venumsaur.VerticalMetersGain] = verticalMetersGain;
            dict[Venumsaur.VerticalMetersNet] = verticalMetersNet;

            return dict;
        }
    }
}
