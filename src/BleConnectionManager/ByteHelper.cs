/*
 * Bounds-checked helpers for copying, filling, comparing and joining byte arrays.
 */
using System;

namespace BleConnectionManager
{
    public static class ByteHelper
	{

		/// <summary>
		/// Checks that num bytes fit both after dest_index in dest and after src_index in src,
		/// throwing otherwise, then copies and returns dest.
		/// </summary>
		public static byte[] MemCopy(byte[] dest, int dest_index, byte[] src, int src_index, int num)
		{
			if (dest == null)
			{
				throw new ArgumentNullException("dest");
			}
			if (src == null)
			{
				throw new ArgumentNullException("src");
			}
			else if (((dest.Length - dest_index) < num))
			{
				throw new ArgumentException("Requested Copy Goes Beyond the Destination");
			}
			else if (((src.Length - src_index) < num))
			{
				throw new ArgumentException("Requested Copy Goes Beyond the Source");
			}
			Buffer.BlockCopy(src, src_index, dest, dest_index, num);
			return dest;
		}

		public static void FillArray(byte[] dest, byte val)
		{
			if (dest == null)
			{
				throw new ArgumentNullException("dest");
			}
			for (int i = 0; (i < dest.Length); i++)
			{
				dest[i] = val;
			}
		}

		/// <summary>
		/// Compares the first num bytes and returns the difference of the first unequal pair, so 5
		/// against 3 gives 2 and 3 against 5 gives -2. 0 means the range is equal.
		/// </summary>
		public static int MemCompare(byte[] one, byte[] two, int num)
		{
			if ((num > one.Length) || (num > two.Length))
			{
				throw new ArgumentException("Byte Comparison goes Out of Range");
			}
			for (int i = 0; (i < num); i++)
			{
				int val = (one[i] - two[i]);
				if (val != 0)
				{
					return val;
				}
			}
			return 0;
		}

		/// <summary>
		/// Returns a new array holding one's bytes followed by two's; neither input is changed.
		/// </summary>
		public static byte[] ByteConcat(byte[] one, byte[] two)
		{
			if (one == null)
			{
				throw new ArgumentNullException("one");
			}
			if (two == null)
			{
				throw new ArgumentNullException("two");
			}
			byte[] ret = new byte[(one.Length + two.Length)];
            Buffer.BlockCopy(one, 0, ret, 0, one.Length);
			Buffer.BlockCopy(two, 0, ret, one.Length, two.Length);
			return ret;
		}
	}
}
