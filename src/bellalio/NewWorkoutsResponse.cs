/*
 * A workout as v1/workouts returns it. A workout's controls are timed settings: at is the second
 * into the workout, value the setting and type its kind, MPS for a speed in metres per second.
 */
using Newtonsoft.Json;

namespace bellalio
{
	public class NewWorkoutsResponse : BaseResponse
	{
		public NewWorkoutsResponse () { }

		public class Control {

			public const string MPS = "mps";

			public Control () {}

			[JsonProperty]
			public string type { get; set; }

			[JsonProperty]
			public double at { get; set; }

			[JsonProperty]
			public double value { get; set; }
		}
	}
}
