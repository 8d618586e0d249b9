/*
 * Holds the daily resting metabolic rate as a whole number.
 */
namespace bellalio
{
	public class UserRestingMetabolicRateResponse : FenrevioResponse
	{
		public UserRestingMetabolicRateResponse ()
		{
		}

		public int daily_resting_metabolic_rate { get; set; }
	}
}
