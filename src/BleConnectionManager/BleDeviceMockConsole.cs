using System;
using System.Text.RegularExpressions;

namespace BleConnectionManager
{
    public class BleDeviceMockConsole : BleDevice
    {
        private readonly string DeviceName;

        public BleDeviceMockConsole(BleDeviceType deviceType) : base(null, 0, null, deviceType, string.Empty)
        {
            // Puts a space before each capital letter and trims the leading one, so an enum name
            // such as FooBar becomes "Foo Bar".
            DeviceName = Regex.Replace(deviceType.ToString(), "([A-Z])", " $1", RegexOptions.Compiled).Trim();
        }

        public override string Name
        {
            get{ return DeviceName; } 
        }

        public override string ToString()
        {
            return DeviceName;
        }
    }
}
