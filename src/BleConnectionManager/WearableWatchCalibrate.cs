/*
 * The band's WATCH_CALIBRATE file: where the watch hands stand (hour, minute, second).
 */
using System;

namespace BleConnectionManager
{
    public class WearableWatchCalibrate : WearableBaseData
    {
        public int hour;
        public int minute;
        public int second;

        public WearableWatchCalibrate()
        {
        }

        public string FormattedString()
        {
            return String.Format("hour:{0} minute:{1} second:{2}", hour, minute, second);
        }
    }
}
