/*
 * One activity type in the list reply: name, calorie rate and type.
 */
namespace bellalio
{
	public class PossibleActivitiesResponse: BaseResponse
	{
		public PossibleActivitiesResponse()
		{
		}

		public string name { get; set; }

		public double calorieRate { get; set; }

		public string type { get; set; }
	}
}
