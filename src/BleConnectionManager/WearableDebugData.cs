/*
 * Keeps raw debug bytes and renders them as hyphen-separated hex, such as "0A-FF", under a
 * markdown heading.
 */
using System;
using Blob = System.Byte;

namespace BleConnectionManager
{
	public class WearableDebugData : WearableBaseData
	{
		public byte[] DebugBytes;

		public WearableDebugData()
		{
			DebugBytes = new Byte[0];
		}

		public override string Markdown()
		{
			var returnString = "## Debug Data" +
				"\n\n" +
				BitConverter.ToString(DebugBytes);

			return returnString;
		}
	}
}
