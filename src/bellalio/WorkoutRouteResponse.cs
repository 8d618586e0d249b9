/*
 * Maps a route reply: an id, then a path object with average grade, elevation totals, distance and
 * date, start and end points, and the list of path segments. The inner list shares the name "path"
 * with its parent property, following the JSON nesting.
 */
using System;
using System.Collections.Generic;

using Newtonsoft.Json;
using RestSharp;

namespace bellalio
{

	public class WorkoutRouteResponse : FenrevioResponse
	{
		public WorkoutRouteResponse ()
		{
		}

		[JsonProperty]
		public String _id { get; set; }

		[JsonProperty]
		public Path path { get; set; }

		public class Path {
			public Path () {}

			[JsonProperty]
			public double averageGrade {
				get;
				set;
			}

			[JsonProperty]
			public double totalElevationLoss {
				get;
				set;
			}

			[JsonProperty]
			public double totalElevationGain {
				get;
				set;
			}

			[JsonProperty]
			public double distance {
				get;
				set;
			}

			[JsonProperty]
			public string date {
				get;
				set;
			}

			/// <summary>
			/// start and end are lists of strings, not numbers.
			/// </summary>
			[JsonProperty]
			public List<string> start {
				get;
				set;
			}

			[JsonProperty]
			public List<string> end {
				get;
				set;
			}

			[JsonProperty]
			public List<PathSegment> path {
				get;
				set;
			}

			/// <summary>
			/// One point on the route with grade, coordinates, elevation and two distance fields,
			/// tdist and dist, both mapped as given.
			/// </summary>
			public class PathSegment {
				public PathSegment () {}

				[JsonProperty]
				public double grade {
					get;
					set;
				}

				[JsonProperty]
				public double lat {
					get;
					set;
				}

				[JsonProperty]
				public double lng {
					get;
					set;
				}

				[JsonProperty]
				public double elev {
					get;
					set;
				}

				[JsonProperty]
				public double tdist {
					get;
					set;
				}

				[JsonProperty]
				public double dist {
					get;
					set;
				}

				[JsonProperty]
				public string _id {
					get;
					set;
				}
			}
		}
	}
}
