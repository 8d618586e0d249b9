/*
 * Holds one program decoded from the v1/programs list; workouts is a list of plain strings, while
 * controls holds nested entries, each with at, value and type.
 */
using System.Collections.Generic;

namespace bellalio
{
	public class NewProgramsResponse : BaseResponse
	{
		public class Control {
			public Control() {
			}

			public double at { get; set; }

			public double value { get; set; }

			public string type { get; set; }
		}
		public NewProgramsResponse() {
		}
		public string id { get; set; }
		public string type { get; set; }
		public string title { get; set; }
		public string description { get; set; }
		public int difficulty { get; set; }
		public string image_uri { get; set; }
		public List<string> workouts { get; set; }
		public List<Control> controls { get; set; }
		public string target_type { get; set; }
		public double target_value { get; set; }
	}
}
