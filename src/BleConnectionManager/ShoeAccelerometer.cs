/*
 * Holds one accelerometer stream packet, made of a counter plus three X/Y/Z samples, and renders
 * it as text with each axis value right-aligned to five characters.
 */
using System;
using System.Text;

namespace BleConnectionManager
{
	//UART -> 0x0102 0x50 Accelerometer Stream
	public class ShoeAccelerometer : ShoeBaseData
	{
		public int Counter;
		public int X1,Y1,Z1;
		public int X2,Y2,Z2;
		public int X3,Y3,Z3;

		public ShoeAccelerometer()
		{

		}

		public override string PrettyString()
		{
			StringBuilder builder = new StringBuilder();

			builder.Append(String.Format("###ShoeAccelerometer: Counter: {0}",Counter))
				.Append(String.Format("\n\n* X1: {0,5}, Y1: {1,5}, Z1: {2,5}",X1,Y1,Z1))
				.Append(String.Format("\n* X2: {0,5}, Y2: {1,5}, Z2: {2,5}",X2,Y2,Z2))
				.Append(String.Format("\n* X3: {0,5}, Y3: {1,5}, Z3: {2,5}",X3,Y3,Z3));
			
			return builder.ToString ();
		}
	}
}
