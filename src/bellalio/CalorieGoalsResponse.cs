namespace bellalio
{
	public class CalorieGoalsResponse
	{
		public CalorieGoalsResponse ()
		{
		}
		
		/// <summary>
		/// Calorie Burn Goal
		/// </summary>
		/// <value>The burn.</value>
		public Burn burn { get; set; }
		/// <summary>
		/// Calorie Gain Goal
		/// </summary>
		/// <value>The intake.</value>
		public Intake intake { get; set; }
		
		/// <summary>
		/// Max calories burned per day to reach weight goal (calorie burn min - calorie gain max).
		/// </summary>
		/// <value>The allowed deficit.</value>
		public int allowed_deficit { get; set; }
		
		/// <summary>
		/// Calories to reach weight goal (calorie burn target - calorie gain target).
		/// </summary>
		/// <value>The max deficit.</value>
		public int max_deficit { get; set; }
		
		public class Burn
		{
			public Burn ()
			{
			}
			
			/// <summary>
			/// Min calories burned per day.
			/// </summary>
			/// <value>The minimum.</value>
			public int min { get; set; }
			
			/// <summary>
			/// Max calories burned per day.
			/// </summary>
			/// <value>The max.</value>
			public int max { get; set; }
			
			/// <summary>
			/// Estimated calories burned per day to reach goal.
			/// </summary>
			/// <value>The target.</value>
			public int target { get; set; }
		}
		
		public class Intake
		{
			public Intake ()
			{
			}
			
			/// <summary>
			/// Min calories gained per day.
			/// </summary>
			/// <value>The minimum.</value>
			public int min { get; set; }
			
			/// <summary>
			/// Max calories gained per day.
			/// </summary>
			/// <value>The max.</value>
			public int max { get; set; }
			
			/// <summary>
			/// Estimated calories gained per day to reach goal.
			/// </summary>
			/// <value>The target.</value>
			public int target { get; set; }
		}
	}
}
