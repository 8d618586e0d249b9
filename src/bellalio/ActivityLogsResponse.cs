/*
 * Deserialization target for one activity log returned by the activity-logs API, with property
 * names matching the JSON fields. Stats holds per-metric time series, each point an offset and
 * value pair; the empty Property subclasses only give each series its own type. Summary holds
 * per-log totals and averages, where only total_steps is an integer.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace bellalio
{
	public class ActivityLogsResponse : BaseResponse
	{
		public class Stats
		{
			public class Property 
			{
				/// <summary>
				/// Doubles accept fractional JSON numbers, while the request side sends offsets as
				/// 64-bit integers.
				/// </summary>
				public double offset { get; set; }

				public double value { get; set; }
			}

			public class Bpm : Property {}

			public class Calories : Property {}

			public class Elevation : Property {}
					
			public class Meters : Property {}

			public class Mps : Property {}

			public class Resistance : Property {}

			public class Rpm : Property {}

			public class Steps : Property {}

			public class Watts : Property {}

			public List<Bpm> bpm { get; set; }

			public List<Calories> calories { get; set; }    

			public List <Elevation> elevation { get; set; }

			public List <Meters> meters { get; set; }

			public List <Mps> mps { get; set; }

			public List<Resistance> resistance { get; set; }

			public List <Rpm> rpm { get; set; }

			public List <Steps> steps { get; set; }

			public List <Watts> watts { get; set; }
		}
			
		public class Summary
		{
			public double average_bpm { get; set; }
			
			public double max_bpm { get; set; }     	
			
			public double total_calories { get; set; }  
			
			public double total_elevation_gain { get; set; }
			
			public double total_meters { get; set; }

			public int total_steps { get; set; }  

			public double total_movements { get; set; }
		}
			
		public ActivityLogsResponse ()
		{
		}

		/// <summary>
		/// Times are doubles here, although ActivityLogsRequest sends duration and end as 64-bit
		/// integers.
		/// </summary>
		public double duration { get; set; }
		
		public double end { get; set; }

		public string id {get;set;}
		
		public double start { get; set; }
		
		public string type { get; set; }

		public string user_id { get; set; }

		public string workout_id {get;set;}

		public string list_workout_id {get;set;}

		public List<string> completed_movements {get;set;}
		
		public Stats stats { get; set; }

		public Summary summary { get; set; }
	}
}
