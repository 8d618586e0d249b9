/*
 * The values of the standard Running Speed and Cadence service (0x1814) as the band sends them:
 * the feature bits (0x2A54), the sensor location (0x2A5D) and a measurement (0x2A53), each read
 * from the characteristic's little-endian bytes.
 */
using System;

namespace Bluetooth
{
	public class RscFeatures
	{
		public RscFeatures (byte[] bytes)
		{
			int flags = bytes [0] | (bytes.Length > 1 ? bytes [1] << 8 : 0);
			StrideLengthSupported = (flags & 0x01) != 0;
			TotalDistanceSupported = (flags & 0x02) != 0;
			WalkRunStatusSupported = (flags & 0x04) != 0;
		}

		public bool StrideLengthSupported { get; private set; }
		public bool TotalDistanceSupported { get; private set; }
		public bool WalkRunStatusSupported { get; private set; }
	}

	public class SensorLocation
	{
		public SensorLocation (byte[] bytes)
		{
			Location = bytes [0];
		}

		public int Location { get; private set; }
	}

	public class RscMeasurement
	{
		public RscMeasurement (byte[] bytes)
		{
			byte flags = bytes [0];
			StrideLengthPresent = (flags & 0x01) != 0;
			TotalDistancePresent = (flags & 0x02) != 0;
			WalkRunStatus = (flags & 0x04) != 0 ? "Running" : "Walking";
			Speed = BitConverter.ToUInt16 (bytes, 1) / 256.0;
			Cadence = bytes [3];
			int index = 4;
			if (StrideLengthPresent) {
				StrideLength = BitConverter.ToUInt16 (bytes, index);
				index += 2;
			}
			if (TotalDistancePresent) {
				TotalDistance = BitConverter.ToUInt32 (bytes, index);
			}
		}

		public bool StrideLengthPresent { get; private set; }
		public bool TotalDistancePresent { get; private set; }
		public string WalkRunStatus { get; private set; }
		/// <summary>Metres per second.</summary>
		public double Speed { get; private set; }
		/// <summary>Steps per minute.</summary>
		public int Cadence { get; private set; }
		/// <summary>Centimetres.</summary>
		public int StrideLength { get; private set; }
		/// <summary>Decimetres.</summary>
		public long TotalDistance { get; private set; }
	}
}
