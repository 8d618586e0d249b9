/*
 * Declares an empty BleConnectionManager class with no state and only a parameterless constructor.
 */
using Android.Bluetooth;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Util;
using Java.Util;
using Newtonsoft.Json;


namespace BleConnectionManager
{
    public class BleConnectionManager
    {
        public BleConnectionManager()
        {
        }
    } 

   
}
