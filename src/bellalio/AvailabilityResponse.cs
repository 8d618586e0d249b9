/*
 * Reply carrying a single available flag read from the JSON response.
 */
namespace bellalio
{
	public class AvailabilityResponse : FenrevioResponse
	{
		public AvailabilityResponse ()
		{
		}

		public bool available {
			get;
			set;
		}
	}
}
