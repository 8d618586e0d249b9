/*
 * Holds one processed reading from a single shoe: contact time and force, strike, pronation,
 * activity, cadence, speed, incline and battery level. It also provides a labelled text formatter.
 */
using System;
using System.Text;

namespace BleConnectionManager
{
	//UART -> 0x0102 0x30-Walk  0x34-Run  Processed single foot shoe data
	public class ShoeSingleProcessedData : ShoeBaseData
	{
		public int Counter;
		public int GroundContactTime;
		public int ContactForce;
		public FootStrikePosition FootStrike;
		public PronationValue Pronation;
		public ActivityValue Activity;
		public int StepCadence;
		public int Speed;
		public int Incline;
		public int BatteryPercentage;

		public ShoeSingleProcessedData()
		{

		}

		/// <summary>
		/// Prints every field after the counter header except BatteryPercentage; the enum fields
		/// print by member name.
		/// </summary>
		public override string PrettyString()
		{
			StringBuilder builder = new StringBuilder();

			builder.Append(String.Format("###ShoeSingleProcessedData: Counter: {0}",Counter))
				.Append(String.Format("\n\n* GroundContactTime: {0}",GroundContactTime))
				.Append(String.Format("\n* ContactForce: {0}",ContactForce))
				.Append(String.Format("\n* FootStrike: {0}",FootStrike))
				.Append(String.Format("\n* Pronation: {0}",Pronation))
				.Append(String.Format("\n* Activity: {0}",Activity))
				.Append(String.Format("\n* StepCadence: {0}",StepCadence))
				.Append(String.Format("\n* Speed: {0}",Speed))
				.Append(String.Format("\n* Incline: {0}",Incline));
			
			return builder.ToString ();
		}
	}
}
