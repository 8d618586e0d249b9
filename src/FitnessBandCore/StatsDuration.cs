namespace FitnessBandCore
{
	/*
	 * 
	 *  Day for hourly stats view
	 *  Week for daily stats view
	 *  Month for weekly stats view
	 *
	 */

	public enum StatsDuration
	{
		Day,
		Week,
		Month
	}
}
