/*
 * Response for the workout-recommendation request, adding no fields to FenrevioResponse.
 */
namespace bellalio
{
	public class ManualWorkoutGenerationResponse: FenrevioResponse
	{
		public ManualWorkoutGenerationResponse()
		{
		}
	}
}
