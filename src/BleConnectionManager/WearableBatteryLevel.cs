/*
 * Parses a one-byte battery report into a percentage and renders it as markdown.
 */
using System;

namespace BleConnectionManager
{
	public class WearableBatteryLevel : WearableBaseData
	{
		public int batteryLevel;

		public WearableBatteryLevel()
		{
		}

		public static WearableBatteryLevel CreateFromBytesReceived (byte[] bytes)
		{
			// Any payload other than exactly one byte is rejected; a byte of 0x40 becomes 64 and
			// is shown as "64%".
			if (bytes == null || bytes.Length != 1)
			{
				throw new ArgumentException("Parameter \"bytes\" not formatted as expected");
			}

			return new WearableBatteryLevel
			{
				batteryLevel = bytes[0],
			};
		}

		public override string Markdown()
		{
			var returnString = "### Battery Level\n\n" +
				"* " + batteryLevel + "%";

			return returnString;
		}
	}
}
