/*
 * Carries one processed reading that covers both feet: contact time, impact strength, strike
 * position, pronation, left/right balance and each shoe's battery level. It formats all of these
 * as a labelled text block.
 */
using System;
using System.Text;

namespace BleConnectionManager
{
	//UART -> 0x0102 0x31-Walk  0x35-Run  Processed dual foot shoe data
	public class ShoePairedShoePt1 : ShoeBaseData
	{
		public int Counter;
		public int RightFootContactTime;
		public int LeftFootContactTime;
		public int RightFootImpactStrength;
		public int LeftFootImpactStrength;
		/// <summary>
		/// Strike, pronation and balance are enum values, so PrettyString prints their member
		/// names, or the bare number when a value matches no member.
		/// </summary>
		public FootStrikePosition RightFootStrike;
		public FootStrikePosition LeftFootStrike;
		public PronationValue RightFootPronation;
		public PronationValue LeftFootPronation;
		public FootBalance LeftRightFootBalance;
		public int LeftBatteryPercent;
		public int RightBatteryPercent;

		public ShoePairedShoePt1()
		{

		}

		/// <summary>
		/// Prints each field on its own line after a header that carries the counter; the raw Bytes
		/// inherited from the base class are not printed.
		/// </summary>
		public override string PrettyString()
		{
			StringBuilder builder = new StringBuilder();

			builder.Append(String.Format("###ShoePairedShoePt1: Counter: {0}",Counter))
				.Append(String.Format("\n\n* RightFootContactTime: {0}",RightFootContactTime))
				.Append(String.Format("\n* LeftFootContactTime : {0}",LeftFootContactTime))
				.Append(String.Format("\n* RightFootImpactStrength: {0}",RightFootImpactStrength))
				.Append(String.Format("\n* LeftFootImpactStrength : {0}",LeftFootImpactStrength))
				.Append(String.Format("\n* RightFootStrike: {0}",RightFootStrike))
				.Append(String.Format("\n* LeftFootStrike : {0}",LeftFootStrike))
				.Append(String.Format("\n* RightFootPronation: {0}",RightFootPronation))
				.Append(String.Format("\n* LeftFootPronation : {0}",LeftFootPronation))
				.Append(String.Format("\n* LeftRightFootBalance: {0}",LeftRightFootBalance))
				.Append(String.Format("\n* LeftBatteryPercent : {0}",LeftBatteryPercent))
				.Append(String.Format("\n* RightBatteryPercent: {0}",RightBatteryPercent));
			
			return builder.ToString ();
		}
	}
}
