using System.Collections.Generic;

namespace FitnessBandCore
{
	/// <summary>
	/// UI level custom class. Represents a single day's worth of calorie data.
	/// </summary>
	public class CalorieData
	{
		/// <summary>
		/// UI level custom class. Represents a single 5min's worth of calorie data.
		/// </summary>
		public class MinuteData{
			public MinuteData(){}
			/// <summary>
			/// Resting + daily + sleeping calories.
			/// </summary>
			public int MetabolicCalories { get; set; }
			/// <summary>
			/// Exercise or heart rate calories.
			/// </summary>
			public int ExciseCalories { get; set; }
			/// <summary>
			/// Activity calories.
			/// </summary>
			public int ActiveCalories{ get; set; }
			/// <summary>
			/// Minute of day this data represents.
			/// </summary>
			public int Minute{ get; set; }
		}

		public CalorieData(){
			CaloriesPer5Mins = new List<MinuteData>();
		}
		public int Day { get; set; }
		public int Month { get; set; }
		public int Year { get; set; }
		public int MetabolicCalories { get; set; }
		public int ExciseCalories { get; set; }
		public int ActiveCalories { get; set; }
		public List<MinuteData> CaloriesPer5Mins{ get; set; }
	}
}
