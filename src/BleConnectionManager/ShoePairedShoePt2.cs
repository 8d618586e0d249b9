/*
 * Carries the second part of a dual-foot reading: forward and climb distances, activity, step
 * cadence and speed. It formats them as a labelled text block.
 */
using System;
using System.Text;


namespace BleConnectionManager
{
	//UART -> 0x0102 0x31-Walk  0x35-Run Processed dual foot shoe data
	public class ShoePairedShoePt2 : ShoeBaseData
	{
		public int Counter;
		public int ForwardDistance;
		public int PositiveClimbDistance;
		public int NegativeClimbDistance;
		public ActivityValue Activity;
		public int StepCadence;
		public int Speed;

		public ShoePairedShoePt2()
		{

		}

		/// <summary>
		/// Activity is an enum and prints by member name; the numeric fields print as plain
		/// integers with no unit.
		/// </summary>
		public override string PrettyString()
		{
			StringBuilder builder = new StringBuilder();

			builder.Append(String.Format("###ShoePairedShoePt2: Counter: {0}",Counter))
				.Append(String.Format("\n\n* ForwardDistance: {0}",ForwardDistance))
				.Append(String.Format("\n* PositiveClimbDistance: {0}",PositiveClimbDistance))
				.Append(String.Format("\n* NegativeClimbDistance: {0}",NegativeClimbDistance))
				.Append(String.Format("\n* Activity: {0}",Activity))
				.Append(String.Format("\n* StepCadence: {0}",StepCadence))
				.Append(String.Format("\n* Speed: {0}",Speed));
			
			return builder.ToString ();
		}
	}
}
