/*
 * Compares UUID strings by their four identifying characters, so a full UUID string can match a
 * short one.
 */
using Android.OS;
using System;

namespace BleConnectionManager
{

    public class BluetoothUtils
    {

        public BluetoothUtils()
        {
        }
        
        /// <summary>
        /// Null on either side never matches, and exactly equal strings match. Otherwise, strings
        /// longer than 8 characters are cut to characters 4 to 7 and compared lower-cased, so
        /// 31545801-... matches 5801.
        /// </summary>
        public static bool UuidsMatch(string uuid1, string uuid2)
        {
            if (uuid1 == null || uuid2 == null)
            {
                return false;
            }
            else if(uuid1.Equals(uuid2))
            {
                return true;
            }
            if (uuid1.Length > 8)
            {
                uuid1 = uuid1.Substring(4, 4);
            }
            if (uuid2.Length > 8)
            {
                uuid2 = uuid2.Substring(4, 4);
            }
            uuid1 = uuid1.ToLower();
            uuid2 = uuid2.ToLower();
            return uuid1.Equals(uuid2);
        }
    }

}
