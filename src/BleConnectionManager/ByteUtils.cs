/*
 * Reads up to four bytes as an integer, little-endian when reversed is true and big-endian
 * otherwise; the signed variant then applies two's complement to that result.
 */
using System;

namespace BleConnectionManager
{
	public class ByteUtils
	{
		public ByteUtils ()
		{
		}

		public static int GetIntFromBytes(byte[] bytes, int index, int length, 
			bool reversed=true)
		{
			length = Math.Min (length, 4);
			int total = 0;
			for (int i = 0; i < length; i++) {
				int add = bytes [index + i];
				if (reversed) {
					total += add << (8 * i);
				} else {
					for (int j = 0; j < length - i - 1; j++) {
						add *= 256;
					}
					total += add;
				}
			}
			return total;
		}

		public static int GetSignedIntFromBytes(byte[] bytes, int index, int length, 
			bool reversed=true)
		{
			// For length 1, byte 0xFF reads as 255, which is above the limit of 127, so 256 is
			// subtracted to give -1.
			long difference = (long)Math.Pow(2, length*8)/2 - 1;
			int unsigned = GetIntFromBytes (bytes, index, length, reversed);
			if (unsigned > difference) {
				unsigned -= (int)Math.Pow (2, length * 8);
			}
			return unsigned;
		}

	}
}
