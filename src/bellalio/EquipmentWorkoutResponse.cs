/*
 * Holds one workout as returned by the service: identity, owner, image and video references, a
 * target given as a type plus a value, and a creation time. Nested types carry lists of timed
 * controls and media and an optional geographic path. Property names keep the service's snake_case
 * field names, which the deserializer matches.
 */
using System.Collections.Generic;

namespace bellalio
{
	public class EquipmentWorkoutResponse : FenrevioResponse
	{
		public EquipmentWorkoutResponse ()
		{
		}

		public string id { get; set; }

		public string type { get; set; }

		public string owner_id { get; set; }

		public string image_uri { get; set; }

		public string title { get; set; }

		public string description { get; set; }

		public string video_id { get; set; }

		public string target_type { get; set; }

		public double target_value { get; set; }

		public long created { get; set; }

		public List<Control> controls { get; set; }

		public List<Medium> media { get; set; }

		public Geo geo { get; set; }

		/// <summary>
		/// Each control pairs a kind and a value with the point, "at", where it applies.
		/// </summary>
		public class Control
		{
			public Control ()
			{
			}

			public string type { get; set; }

			public double value { get; set; }

			public double at { get; set; }
		}

		public class Medium
		{
			public Medium ()
			{
			}

			public string media_id { get; set; }

			public string media_type { get; set; }

			public int at { get; set; }
		}

		/// <summary>
		/// Path holds a geometry type and its coordinates as nested lists of numbers.
		/// </summary>
		public class Path
		{
			public Path ()
			{
			}

			public string type { get; set; }

			// coordinates is an array of coordinate arrays
			public List<List<double>> coordinates { get; set; }
		}

		public class Geo
		{
			public Geo ()
			{
			}

			public Path path { get; set; }
		}
	}
}
