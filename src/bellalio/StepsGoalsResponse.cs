namespace bellalio
{
    public class StepsGoalsResponse
    {
		public StepsGoalsResponse ()
		{
		}
		
		/// <summary>
		/// Recommended daily steps.
		/// </summary>
		/// <value>The recommended steps.</value>
		public int recommended_steps { get; set; }
		
		/// <summary>
		/// Average steps taken per day.
		/// </summary>
		/// <value>The average steps.</value>
		public int average_steps { get; set; }
    }
}
