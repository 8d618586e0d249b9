/*
 * Models the console description returned by the console lookup, including its workouts and a
 * nested Limits object of device bounds.
 */
using System;
using System.Collections.Generic;

namespace bellalio
{
	public class NewConsoleGetResponse : BaseResponse
	{
		public NewConsoleGetResponse ()
		{
		}

		#region Properties

		public double stride_length {get;set;}
		public bool has_wifi {get;set;}

		public String software_number { get; set; }
		public String name { get; set; }
		public String part_number { get; set; }
		public Dictionary<string, List<string> > workouts;
		public Limits limits;

		#endregion

		#region Inner Limits class

		/// <summary>
		/// Groups the need_ flags and the minimum and maximum bounds the console reports; a freshly
		/// constructed Limits has every flag false and every bound 0 until values are assigned.
		/// </summary>
		public class Limits
		{
			public Limits(){}

			public bool need_speed { get; set; }
			public bool need_incline { get; set; }

			public bool need_watts { get; set; }
			public Double max_speed_mps { get; set; }
			public Double min_incline { get; set; }
			public Double max_incline { get; set; }
			public Double max_resistance { get; set; }
			public Double min_ramp { get; set; }
			public Double max_ramp { get; set; }
			public Double min_vibrations_hertz { get; set; }
			public Double max_vibrations_hertz { get; set; }
			public Double min_stride_length { get; set; }
			public Double max_stride_length { get; set; }
		}

		#endregion
	}
}
